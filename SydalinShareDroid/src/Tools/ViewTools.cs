/*
 * Converts between dp and pixels and reads the system status and navigation bar heights from
 * platform resources. The status bar height has a stored top inset subtracted from it.
 */
using Android.Content.Res;
using Android.Util;

namespace Sydalin.Share.Droid.Tools
{
    public static class ViewTools
    {
        /// <summary>
        /// Stored by SetTopInsets and subtracted in GetStatusBarHeight; it is 0 until set.
        /// </summary>
        static int topInsets;

        public static void SetTopInsets(int top)
        {
            topInsets = top;
        }

        /// <summary>
        /// The density argument is a dpi value: at 480 dpi, 10 dp gives 10 × 480 / 160 = 30 px.
        /// </summary>
        public static float ConvertToPx(float density, float dp)
        {
            float baselineDpi = 160F;
            return dp * (density / baselineDpi);
        }

        public static float ConvertToDp(float density, float px)
        {
            float baselineDpi = 160F;
            return px / (density / baselineDpi);
        }

        public static int GetStatusBarHeight(Resources res)
        {
            int result = 0;
            // GetIdentifier returns 0 when the platform has no such resource, and the method then
            // returns 0.
            int resourceId = res.GetIdentifier("status_bar_height", "dimen", "android");

            if (resourceId > 0)
            {
                // The result can be negative if the stored inset exceeds the resource height.
                result = res.GetDimensionPixelSize(resourceId) - topInsets;
            }

            return result;
        }

        public static int GetNavigationBarHeight(Resources res)
        {
            int result = 0;
            int resourceId = res.GetIdentifier("navigation_bar_height", "dimen", "android");

            if (resourceId > 0)
            {
                result = res.GetDimensionPixelSize(resourceId);
            }

            return result;
        }
    }
}
