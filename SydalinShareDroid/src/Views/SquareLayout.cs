/*
 * A RelativeLayout forced square by measuring both sides with the same measure spec. Base picks
 * which side drives the other, width by default, and setting it re-runs layout.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Sydalin.Share.Droid;

namespace Sydalin.Share.Droid.Views
{
    public class SquareLayout : RelativeLayout
    {
        public SquareLayout(Context context) : base(context)
        {
        }

        public SquareLayout(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public SquareLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
        }

        public enum BaseDimension
        {
            Width,
            Height
        };

        BaseDimension baseDimension;
        public BaseDimension Base { get { return baseDimension; } set { baseDimension = value; RequestLayout(); } }

        /// <summary>
        /// Passing one spec for both sides makes the height follow the width, or the width follow
        /// the height, so both come out the same.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            if (baseDimension == BaseDimension.Width)
                base.OnMeasure(widthMeasureSpec, widthMeasureSpec);
            else
                base.OnMeasure(heightMeasureSpec, heightMeasureSpec);
        }
    }
}
