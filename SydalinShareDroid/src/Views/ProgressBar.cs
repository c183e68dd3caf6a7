/*
 * A bar whose foreground view is animated to a fraction of the full width. The full width is
 * measured once, at the first layout that gives the root a non-zero width. SetProgress then
 * animates the foreground from its current width to that fraction, and each animation frame writes
 * the new width into the foreground's layout parameters.
 */
using Android.Animation;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Sydalin.Share.Droid.Tools;

namespace Sydalin.Share.Droid.Views
{
    public class ProgressBar : RelativeLayout, ViewTreeObserver.IOnGlobalLayoutListener, ValueAnimator.IAnimatorUpdateListener
    {
        public ProgressBar(Context context) : base(context)
        {
            Initialize();
        }

        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Initialize();
        }

        public ProgressBar(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Initialize();
        }

        View root;
        /// <summary>
        /// Usable width: the root width less 2 dp, set once in OnGlobalLayout and 0 until then.
        /// </summary>
        int width;
        View foreground;

        void Initialize()
        {
            root = Inflate(Context, Resource.Layout.view_progress, this);
            root.ViewTreeObserver.AddOnGlobalLayoutListener(this);
            foreground = root.FindViewById(Resource.Id.progress_foreground);
        }

        /// <summary>
        /// Progress is a fraction of width: with width 294, a value of 0.5 animates to 147 px over
        /// 150 ms. Before the first layout the target is 0.
        /// </summary>
        public void SetProgress(double progress)
        {
            var animation = ValueAnimator.OfInt(foreground.Width, (int)(width * progress));
            animation.SetDuration(150);
            animation.AddUpdateListener(this);
            animation.Start();
        }

        public void OnGlobalLayout()
        {
            if (root.Width > 0)
            {
                root.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
                // The listener is removed, so later size changes do not update width. At 480 dpi,
                // 2 dp is 6 px, so a 300 px root gives 294.
                width = root.Width - (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 2);
            }
        }

        public void OnAnimationUpdate(ValueAnimator animation)
        {
            int val = (int)animation.AnimatedValue;
            // Changing the width and requesting layout on each frame resizes the foreground step
            // by step.
            foreground.LayoutParameters.Width = val;
            foreground.RequestLayout();
        }
    }
}
