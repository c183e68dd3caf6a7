/*
 * Shows the latest image mirrored from the connected peer and lets the user share it. On resume
 * the screen subscribes to the manager's mirror and connection events and resumes mirroring, and
 * on pause it unsubscribes. Until the first image arrives, the first layout pass shows a
 * placeholder message. Each completed mirror transfer is decoded and replaces that message. A
 * transfer flagged for sharing pauses mirroring and opens the share flow, and the share result
 * resumes it. A disconnect, a server pause or the end of mirroring closes the screen, and leaving
 * by back or by the toolbar arrow pauses mirroring.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.RecyclerView.Widget;
using Google.Android.Material.AppBar;
using Sydalin.Share.Droid.Tools;
using Sydalin.Share.Droid.Views;
using Sydalin.Share.Model;
using Sydalin.Share.Tools;

namespace Sydalin.Share.Droid.Activities
{
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class MirrorActivity : Activity, View.IOnClickListener, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private RelativeLayout frame;
        private ImageView image;
        private Sydalin.Share.Droid.Views.Message message;
        private AllignedButton share;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.MirrorActivity);

            AndroidX.Core.View.WindowCompat.SetDecorFitsSystemWindows(Window, false);

            var content = FindViewById<RelativeLayout>(Resource.Id.content);
            // Bottom padding is the navigation bar height plus 16 converted at the screen density,
            // so that content is not hidden under the bar once the decor no longer fits system
            // windows.
            content.SetPadding(0, 0, 0, ViewTools.GetNavigationBarHeight(Resources) + (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16));

            var layout = FindViewById<AppBarLayout>(Resource.Id.appLayout);
            // The app bar grows by the status bar height plus 64 converted at the screen density,
            // which keeps the toolbar itself below the status bar.
            layout.LayoutParameters = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewTools.GetStatusBarHeight(Resources) + (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 64));

            var toolbar = FindViewById<Toolbar>(Resource.Id.toolbar);
            toolbar.SetNavigationIcon(Resource.Drawable.baseline_arrow_back_24);
            // Tints the back arrow with the same colour that is used for the title.
            DrawableCompat.SetTint(toolbar.NavigationIcon, ContextCompat.GetColor(this, Resource.Color.mtrl_btn_text_color_selector));
            toolbar.Title = GetString(Resource.String.mirrorTitle);
            toolbar.SetTitleTextColor(new Android.Graphics.Color(GetColor(Resource.Color.mtrl_btn_text_color_selector)));

            SetActionBar(toolbar);
            // The toolbar arrow calls OnClick, which sends it down the back-press path.
            toolbar.SetNavigationOnClickListener(this);

            frame = FindViewById<RelativeLayout>(Resource.Id.frame);
            frame.ViewTreeObserver.AddOnGlobalLayoutListener(this);
            image = FindViewById<ImageView>(Resource.Id.image);
            message = FindViewById<Sydalin.Share.Droid.Views.Message>(Resource.Id.message);
            share = FindViewById<AllignedButton>(Resource.Id.share);
            share.Click += Share_Click;
        }

        private void Share_Click(object sender, System.EventArgs e)
        {
            // Asks the manager to share the current mirror.
            LocalNetworkManager.Instance.ShareMirror();
        }

        protected override void OnResume()
        {
            base.OnResume();
            LocalNetworkManager.Instance.ReceivedFilesManager.OnMirrorCompleted += ReceivedFilesManager_OnMirrorCompleted;
            LocalNetworkManager.Instance.ReceivedFilesManager.OnMirrorEnded += ReceivedFilesManager_OnMirrorEnded;
            LocalNetworkManager.Instance.OnClientDisconnected += Instance_OnClientDisconnected;
            LocalNetworkManager.Instance.OnServerPauseMirroring += Instance_OnServerPauseMirroring;

            // Runs on every resume, including the return from the share flow, after the handlers
            // above are attached.
            LocalNetworkManager.Instance.ResumeMirror();
        }

        protected override void OnPause()
        {
            base.OnPause();
            LocalNetworkManager.Instance.ReceivedFilesManager.OnMirrorCompleted -= ReceivedFilesManager_OnMirrorCompleted;
            LocalNetworkManager.Instance.ReceivedFilesManager.OnMirrorEnded -= ReceivedFilesManager_OnMirrorEnded;
            LocalNetworkManager.Instance.OnClientDisconnected -= Instance_OnClientDisconnected;
            LocalNetworkManager.Instance.OnServerPauseMirroring -= Instance_OnServerPauseMirroring;
        }

        private void Instance_OnClientDisconnected()
        {
            Finish();
        }

        private void Instance_OnServerPauseMirroring()
        {
            Finish();
        }

        private async void ReceivedFilesManager_OnMirrorCompleted(MirroringTransfer transfer)
        {
            // Decodes the full byte array of the transfer off the UI thread; the view changes are
            // then posted back to it.
            var imageBitmap = await BitmapFactory.DecodeByteArrayAsync(transfer.Data, 0, transfer.Data.Length);

            RunOnUiThread(() =>
            {
                message.Visibility = ViewStates.Gone;
                frame.Visibility = ViewStates.Visible;
                share.Visibility = ViewStates.Visible;
                image.SetImageBitmap(imageBitmap);

                // Mirroring is paused before the share flow opens, so no new frame replaces the
                // one being shared.
                if (transfer.IsShare)
                {
                    LocalNetworkManager.Instance.PauseMirror();
                    StorageHelper.SharePhoto(this, transfer.Data, transfer.Extension, true);
                }
            });
        }

        protected override void OnActivityResult(int requestCode, [global::Android.Runtime.GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only the result of the share request resumes mirroring; other requests leave it as
            // it is.
            if (requestCode == StorageHelper.ShareRequest)
            {
                LocalNetworkManager.Instance.ResumeMirror();
            }
        }

        private void ReceivedFilesManager_OnMirrorEnded()
        {
            Finish();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            // The base call finishes the screen, and mirroring is paused so the peer stops sending
            // frames.
            LocalNetworkManager.Instance.PauseMirror();
        }

        public void OnClick(View v)
        {
            OnBackPressed();
        }

        public void OnGlobalLayout()
        {
            // Runs once after the first layout; later layouts do not reset the views.
            frame.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);

            message.SetData(new Sydalin.Share.Droid.Views.Message.Data
            {
                Image = GetDrawable(Resource.Drawable.bg_intro3),
                Title = GetString(Resource.String.mirrorMessageTitle),
                Text = GetString(Resource.String.mirrorMessageText),
            });

            // The placeholder message stays visible, with the image and share button hidden, until
            // the first mirror transfer completes.
            message.Visibility = ViewStates.Visible;
            frame.Visibility = ViewStates.Gone;
            share.Visibility = ViewStates.Gone;
        }

        /// <summary>
        /// Wraps a .NET Action as a Java IRunnable so it can be handed to Android APIs that take a
        /// runnable; Run just calls the action.
        /// </summary>
        class End : Java.Lang.Object, Java.Lang.IRunnable
        {
            private readonly global::System.Action end;

            public End(global::System.Action end)
            {
                this.end = end;
            }

            public void Run()
            {
                this.end();
            }
        }
    }
}
