/*
 * A LinearLayout that shows text and an icon in one of two inflated layouts, horizontal or
 * vertical, chosen by a custom XML attribute. The text, icon, text color and text size are read
 * from the same styled attributes when the view is built. SetText and SetIcon change them later.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Sydalin.Share.Droid;

namespace Sydalin.Share.Droid.Views
{
    public partial class AllignedButton : LinearLayout
    {
        /// <summary>
        /// No attributes reach Initialize here, so nothing is inflated and textView and imageView
        /// stay null.
        /// </summary>
        public AllignedButton(Context context) : base(context)
        {
            Initialize(null);
        }

        public AllignedButton(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize(attrs);
        }

        public AllignedButton(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Initialize(attrs);
        }

        TextView textView;
        ImageView imageView;

        /// <summary>
        /// Only the attribute path inflates the layout and finds the child views, so SetText and
        /// SetIcon depend on the view having been built with attributes.
        /// </summary>
        void Initialize(IAttributeSet attrs)
        {
            if (attrs != null)
            {
                TypedArray styledAttrs = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.Sydalin_Share_Droid_Views_AllignedButton, 0, 0);

                // An allign value of 0, the default, picks the horizontal layout; any other value
                // picks the vertical one.
                int orient = styledAttrs.GetInteger(Resource.Styleable.Sydalin_Share_Droid_Views_AllignedButton_button_allign, 0);
                View view = Inflate(Context, orient == 0 ? Resource.Layout.view_allignedButton_horizontaly : Resource.Layout.view_allignedButton_verticalaly, this);

                string text = styledAttrs.GetString(Resource.Styleable.Sydalin_Share_Droid_Views_AllignedButton_button_text);
                Drawable icon = styledAttrs.GetDrawable(Resource.Styleable.Sydalin_Share_Droid_Views_AllignedButton_button_icon);
                Color textColor = styledAttrs.GetColor(Resource.Styleable.Sydalin_Share_Droid_Views_AllignedButton_button_textColor, Color.White.ToArgb());
                // The default size is 16, and the TextSize property reads the value as scaled
                // pixels.
                int textSize = styledAttrs.GetInteger(Resource.Styleable.Sydalin_Share_Droid_Views_AllignedButton_button_textSize, 16);
                // The values are already copied out, so the typed array can be released before
                // they are applied.
                styledAttrs.Recycle();

                textView = view.FindViewById<TextView>(Resource.Id.allignedButton_text);
                textView.Text = text;
                textView.SetTextColor(textColor);
                textView.TextSize = textSize;

                imageView = view.FindViewById<ImageView>(Resource.Id.allignedButton_icon);
                imageView.SetImageDrawable(icon);
            }
        }

        public void SetText(string text)
        {
            textView.Text = text;
        }

        public void SetIcon(Drawable drawable)
        {
            imageView.SetImageDrawable(drawable);
        }
    }
}
