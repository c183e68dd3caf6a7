/*
 * A LinearLayout that inflates view_message into itself from either constructor and fills its
 * image, title and text from a Data holder passed to SetData.
 */
using Android.Content;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Widget;

namespace Sydalin.Share.Droid.Views
{
    /// <summary>
    /// A placeholder message: an image over a title and a text.
    /// </summary>
    public class Message : LinearLayout
    {
        public Message(Context context) : base(context)
        {
            Initialize();
        }

        public Message(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        ImageView image;
        TextView title;
        TextView text;

        void Initialize()
        {
            // With this view as the root, the layout's children are attached here, so the lookups
            // below search them.
            var view = Inflate(Context, Resource.Layout.view_message, this);
            image = view.FindViewById<ImageView>(Resource.Id.message_image);
            title = view.FindViewById<TextView>(Resource.Id.message_title);
            text = view.FindViewById<TextView>(Resource.Id.message_text);
        }

        public void SetData(Data data)
        {
            // data must not be null; each call overwrites all three views, and a null Image clears
            // the picture.
            image.SetImageDrawable(data.Image);
            title.Text = data.Title;
            text.Text = data.Text;
        }

        public class Data
        {
            public Drawable Image { get; set; }
            public string Title { get; set; }
            public string Text { get; set; }
        }
    }
}
