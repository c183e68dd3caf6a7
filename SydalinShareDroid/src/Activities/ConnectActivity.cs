/*
 * Asks for the camera permission when the screen is created and, once it is granted, starts a
 * preview whose QR analyser passes each decoded text to Connect on the UI thread. Connect splits
 * the text into a host and a port, awaits LocalNetworkManager.Connect and reports the outcome to
 * analytics; success opens MainActivity and failure shows the status line. The isConnecting flag
 * is set by Connect and cleared on failure and in OnResume, so only one attempt runs at a time.
 * Handlers on the shared permission and network managers are attached in OnResume and detached in
 * OnPause, so they act only while this screen is in front.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Camera.View;
using Google.Android.Material.Button;
using Sydalin.Share.Droid.Tools;
using Sydalin.Share.Model;
using Sydalin.Share.Tools;
using PermissionManager = Sydalin.Share.Droid.Tools.PermissionManager;
using System;

namespace Sydalin.Share.Droid.Activities
{
    /// <summary>
    /// Scans the desktop's QR code ("host:port") and connects to it; the main screen opens on
    /// success, and a failure leaves the camera scanning.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    public class ConnectActivity : AppCompatActivity
    {
        /// <summary>
        /// The line under the preview that shows errors; it is hidden again just before the main
        /// screen opens.
        /// </summary>
        private TextView status;
        /// <summary>
        /// True from the moment a scanned text is taken until that attempt fails; a success leaves
        /// it set until OnResume clears it.
        /// </summary>
        private bool isConnecting;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_connect);

            status = FindViewById<TextView>(Resource.Id.connect_status);
            FindViewById<MaterialButton>(Resource.Id.connect_buy).Click += Buy_Click;
            FindViewById<MaterialButton>(Resource.Id.connect_gallery).Click += Gallery_Click;

            PermissionManager.GetPermissionManager(this).RequestPermission(new PermissionManager.PermissionRequest
            {
                Type = Sydalin.Share.Tools.PermissionManager.PermissionType.Camera,
                Activity = this,
                OnResult = granted =>
                {
                    if (granted)
                    {
                        StartCamera();
                    }
                }
            });
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Clearing the flag here lets a new scan run after the user comes back from the main
            // screen, since a successful connect left it set.
            isConnecting = false;
            PermissionManager.GetPermissionManager(this).OnManualPermissionRequired += OnManualPermissionRequired;
            LocalNetworkManager.Instance.OnClientReconnected += OpenMain;
        }

        protected override void OnPause()
        {
            base.OnPause();
            PermissionManager.GetPermissionManager(this).OnManualPermissionRequired -= OnManualPermissionRequired;
            LocalNetworkManager.Instance.OnClientReconnected -= OpenMain;
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, [global::Android.Runtime.GeneratedEnum] Permission[] grantResults)
        {
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            // permissions and grantResults are parallel arrays, so entry i of one belongs to entry
            // i of the other.
            for (int i = 0; i < permissions.Length; i++)
            {
                PermissionManager.GetPermissionManager(this).OnPermissionResult(permissions[i], grantResults[i] == Permission.Granted);
            }
        }

        private void OnManualPermissionRequired(Sydalin.Share.Tools.PermissionManager.PermissionType type)
        {
            ShowStatus(GetString(Resource.String.cameraPermission));
        }

        private void StartCamera()
        {
            // Without a camera no analyser is created, so Connect is never reached from this
            // screen.
            if (!CameraManager.HasCamera(this))
            {
                ShowStatus(GetString(Resource.String.noCamera));
                return;
            }

            // Each decoded text is posted to the UI thread, so Connect and its isConnecting check
            // always run on one thread and cannot race.
            new CameraManager(this, this, FindViewById<PreviewView>(Resource.Id.preview), new QrAnalyser(text => RunOnUiThread(() => Connect(text)))).Start();
        }

        /// <summary>
        /// The analyser reports every frame that holds a code, so a scan that is already connecting
        /// ignores the rest.
        /// </summary>
        private async void Connect(string text)
        {
            if (isConnecting)
            {
                return;
            }
            isConnecting = true;

            // Example: "pc:8080" gives separator 2, host "pc" and port 8080; an earlier colon
            // stays in the host. A text with no colon (-1) or one starting with a colon (0) fails
            // separator > 0, and a non-numeric port fails TryParse; either way && stops before any
            // connection is tried.
            var separator = text.LastIndexOf(':');
            var connected = separator > 0 && int.TryParse(text.Substring(separator + 1), out var port)
                && await LocalNetworkManager.Instance.Connect(text.Substring(0, separator), port, Build.Model);

            // Reported for every taken scan, including texts that never reached a connection
            // attempt.
            LocalNetworkManager.Instance.Analytics.ScanResult(connected, false);

            if (connected)
            {
                OpenMain();
            }
            else
            {
                ShowStatus(GetString(Resource.String.connectFailed));
                // The flag is cleared only on failure, so the analyser's later frames cannot start
                // a second attempt while the main screen opens.
                isConnecting = false;
            }
        }

        /// <summary>
        /// Also follows a link that comes back by itself after a stall, which may be reported off
        /// the UI thread.
        /// </summary>
        private void OpenMain()
        {
            RunOnUiThread(() =>
            {
                status.Visibility = ViewStates.Gone;
                StartActivity(new Intent(this, typeof(MainActivity)));
            });
        }

        private void ShowStatus(string text)
        {
            status.Text = text;
            status.Visibility = ViewStates.Visible;
        }

        private void Buy_Click(object sender, EventArgs e)
        {
            StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(SharedConstants.SydalinPurchaseLink)));
            LocalNetworkManager.Instance.Analytics.ScanBuy();
        }

        private void Gallery_Click(object sender, EventArgs e)
        {
            StartActivity(new Intent(this, typeof(GalleryActivity)));
            LocalNetworkManager.Instance.Analytics.OnboardingGallery(false);
        }

        public override void OnBackPressed()
        {
            LocalNetworkManager.Instance.Analytics.ScanBack();
            base.OnBackPressed();
        }
    }
}
