/*
 * Wires the connected screen's three buttons and subscribes to the shared LocalNetworkManager from
 * OnCreate to OnDestroy, so transfer, mirroring and disconnect events reach this activity even
 * while another screen covers it. Each event handler posts its work with RunOnUiThread. Sending
 * goes through the system picker: the chosen URIs become a SendingTransfer that is stored as the
 * manager's PendingTransfer, and only its id is handed to PreviewActivity. Pressing back
 * disconnects before closing.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Google.Android.Material.Button;
using Sydalin.Share.Droid.Tools;
using Sydalin.Share.Model;
using Sydalin.Share.Tools;
using System;
using System.Collections.Generic;

namespace Sydalin.Share.Droid.Activities
{
    /// <summary>
    /// The connected screen: sends photos, opens the mirror and the imported images, and follows
    /// the connection while it lives.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    public class MainActivity : Activity
    {
        /// <summary>
        /// Only marks the picker result for OnActivityResult; results with any other request code
        /// are passed over there.
        /// </summary>
        private const int PickPhotosRequest = 7;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_main);

            FindViewById<MaterialButton>(Resource.Id.main_send).Click += Send_Click;
            FindViewById<MaterialButton>(Resource.Id.main_mirror).Click += Mirror_Click;
            FindViewById<MaterialButton>(Resource.Id.main_gallery).Click += Gallery_Click;

            // Two events share OpenLoader, so either one opens the loader screen.
            LocalNetworkManager.Instance.OnReceivingStarted += OpenLoader;
            LocalNetworkManager.Instance.OnTransferActivated += OpenLoader;
            LocalNetworkManager.Instance.OnMirroringStarted += OpenMirror;
            LocalNetworkManager.Instance.OnClientDisconnected += OnClientDisconnected;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // A link that dropped again while this screen opened leaves it at once.
            if (!LocalNetworkManager.Instance.IsConnected)
            {
                Finish();
                return;
            }
            // The flag is cleared here too, since a loader that finds its transfer already done
            // closes before it resumes.
            if (LocalNetworkManager.Instance.IsLoaderScreenNeeded || LocalNetworkManager.Instance.IsTransferActive)
            {
                LocalNetworkManager.Instance.IsLoaderScreenNeeded = false;
                OpenLoader();
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            LocalNetworkManager.Instance.OnReceivingStarted -= OpenLoader;
            LocalNetworkManager.Instance.OnTransferActivated -= OpenLoader;
            LocalNetworkManager.Instance.OnMirroringStarted -= OpenMirror;
            LocalNetworkManager.Instance.OnClientDisconnected -= OnClientDisconnected;
        }

        private void OpenLoader()
        {
            RunOnUiThread(() => StartActivity(new Intent(this, typeof(LoaderActivity))));
        }

        private void OpenMirror()
        {
            RunOnUiThread(() => StartActivity(new Intent(this, typeof(MirrorActivity))));
        }

        private void OnClientDisconnected()
        {
            // Finish is posted to the UI thread, so the screen closes even when the disconnect is
            // reported from another thread.
            RunOnUiThread(Finish);
        }

        private void Send_Click(object sender, EventArgs e)
        {
            LocalNetworkManager.Instance.Analytics.SendPhotos();
            var intent = new Intent(Intent.ActionGetContent).SetType("image/*");
            intent.PutExtra(Intent.ExtraAllowMultiple, true);
            StartActivityForResult(intent, PickPhotosRequest);
        }

        protected override void OnActivityResult(int requestCode, [global::Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode != PickPhotosRequest)
            {
                return;
            }

            // A cancelled pick or a result without data counts as a cancel in analytics and sends
            // nothing.
            if (resultCode != Result.Ok || data == null)
            {
                LocalNetworkManager.Instance.Analytics.AddCancel();
                return;
            }

            // Multiple picks arrive in ClipData; when it yields no URIs the single Data URI is
            // used, so a one-image pick still gives a list of one.
            var uris = new List<Android.Net.Uri>();
            for (int i = 0; i < data.ClipData.ItemCount; i++)
            {
                uris.Add(data.ClipData.GetItemAt(i).Uri);
            }
            if (uris.Count == 0 && data.Data != null)
            {
                uris.Add(data.Data);
            }

            LocalNetworkManager.Instance.Analytics.Add(uris.Count);
            // The transfer gets a fresh Guid id. The transfer object itself reaches the preview
            // only through PendingTransfer, so that property is set before the preview starts.
            var transfer = new SendingTransfer(Guid.NewGuid().ToString(), StorageHelper.CreateSendingFiles(this, uris));
            LocalNetworkManager.Instance.PendingTransfer = transfer;
            var intent = new Intent(this, typeof(PreviewActivity));
            intent.PutExtra(PreviewActivity.TransferIdExtra, transfer.Id);
            StartActivity(intent);
        }

        private void Mirror_Click(object sender, EventArgs e)
        {
            LocalNetworkManager.Instance.Analytics.Mirror();
            StartActivity(new Intent(this, typeof(MirrorActivity)));
        }

        private void Gallery_Click(object sender, EventArgs e)
        {
            LocalNetworkManager.Instance.Analytics.Gallery();
            StartActivity(new Intent(this, typeof(GalleryActivity)));
        }

        public override void OnBackPressed()
        {
            // The link is dropped before the activity closes, so leaving this screen with back
            // always ends the connection.
            LocalNetworkManager.Instance.Disconnect();
            base.OnBackPressed();
        }
    }
}
