/*
 * Launcher entry point that immediately opens ConnectActivity.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Util;
using Android.Widget;
using Java.Nio;
using Java.Util;
using Sydalin.Share.Droid.Tools;
using Sydalin.Share.Tools;

namespace Sydalin.Share.Droid.Activities
{
    [Activity(MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTask, Theme = "@style/SplashTheme")]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            
            StartActivity(new Intent(this, typeof(ConnectActivity)));

            // Finishing removes the splash screen from the back stack, so Back from
            // ConnectActivity does not return to it.
            Finish();
        }
    }
}
