/*
 * Shows a horizontal, snapping carousel of photos in one of two modes, picked once in OnCreate and
 * stored in isTransfer. In share mode the paths come from the launching intent. In download mode
 * they come from LocalNetworkManager's pending transfer, whose file list arrives asynchronously.
 * The send button starts disabled behind a progress bar, and SetupView enables it once at least
 * one photo is present. While resumed, the activity listens to LocalNetworkManager events so that
 * other network activity closes it. Item sizes come from the root and list dimensions read on the
 * first global layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using Bumptech.Glide;

using AndroidX.Core.Graphics.Drawable;
using AndroidX.Core.View;
using AndroidX.Core.Content;
using AndroidX.RecyclerView.Widget;

using Google.Android.Material.AppBar;
using Google.Android.Material.Button;

using Sydalin.Share.Droid.Views;
using Sydalin.Share.Droid.Tools;
using Sydalin.Share.Model;
using Sydalin.Share.Networking;
using Sydalin.Share.Tools;

using LocalNetworkManager = Sydalin.Share.Tools.LocalNetworkManager;
using MirroringTransfer = Sydalin.Share.Model.MirroringTransfer;

namespace Sydalin.Share.Droid.Activities
{
    [Activity(Theme = "@style/BlackAppTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTop)]
    public class PreviewActivity : Activity, View.IOnClickListener, ViewTreeObserver.IOnGlobalLayoutListener
    {
        /// <summary>
        /// Intent extra holding a transfer id; download mode starts only if it equals the id of
        /// LocalNetworkManager's current PendingTransfer.
        /// </summary>
        public static readonly string TransferIdExtra = "transferId";

        /// <summary>
        /// Intent extra holding a string array of file paths for share mode, read only when the
        /// transfer-id check fails.
        /// </summary>
        public static readonly string SelectedFiles = "selectedFiles";

        private RelativeLayout root;

        private TextView selectedPhotos;

        private RecyclerView photos;

        private AllignedButton sendButton;

        private MaterialButton deleteButton;

        private ProgressBar progressBar;

        private PhotosAdapter adapter;

        /// <summary>
        /// True in download mode; it decides what the send button does, whether a client disconnect
        /// closes the screen, and whether back presses are reported to analytics.
        /// </summary>
        private bool isTransfer;

        /// <summary>
        /// Kept as a field so SetupView can turn off scrolling when there is at most one photo.
        /// </summary>
        private LayoutManager layoutManager;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.PreviewActivity);

            // Content draws behind the system bars, so the bottom padding below and the header
            // height make room for them by hand.
            WindowCompat.SetDecorFitsSystemWindows(Window, false);

            root = FindViewById<RelativeLayout>(Resource.Id.root);
            selectedPhotos = FindViewById<TextView>(Resource.Id.selectedPhotos);
            photos = FindViewById<RecyclerView>(Resource.Id.photos);
            sendButton = FindViewById<AllignedButton>(Resource.Id.sendPhotosButton);
            deleteButton = FindViewById<MaterialButton>(Resource.Id.deleteButton);
            progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);

            // With an empty photo list, the button stays in this disabled state and the progress
            // bar stays visible.
            ConfigureUIForSendingNotAvailable();

            root.SetPadding(0, 0, 0, ViewTools.GetNavigationBarHeight(Resources) + (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16));
            // Registered so item sizes can be taken from the first real layout; OnGlobalLayout
            // removes it again.
            root.ViewTreeObserver.AddOnGlobalLayoutListener(this);

            sendButton.Click += Send_Click;

            var header = FindViewById<AppBarLayout>(Resource.Id.appbar);

            // The header height is set to the status bar height plus 64 dp, so the toolbar sits
            // below the status bar.
            header.LayoutParameters = new RelativeLayout.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewTools.GetStatusBarHeight(Resources) + (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 64));

            Android.Widget.Toolbar toolbar = FindViewById<Android.Widget.Toolbar>(Resource.Id.toolbar);
            toolbar.SetNavigationIcon(Resource.Drawable.arrow_white);
            DrawableCompat.SetTint(toolbar.NavigationIcon, ContextCompat.GetColor(this, Android.Resource.Color.White));
            toolbar.Title = GetString(Resource.String.SharePage);
            toolbar.SetTitleTextColor(new Color(GetColor(Android.Resource.Color.White)));
            SetActionBar(toolbar);
            // Navigation clicks go to OnClick.
            toolbar.SetNavigationOnClickListener(this);

            adapter = new PhotosAdapter(Resources);
            photos.SetAdapter(adapter);

            layoutManager = new LayoutManager(this, LinearLayoutManager.Horizontal, false);
            photos.SetLayoutManager(layoutManager);

            // Makes a fling settle with one photo centred.
            new LinearSnapHelper().AttachToRecyclerView(photos);

            if (Intent != null)
            {
                // If the id extra is present but does not match, or nothing is pending, control
                // falls through to the share-mode check and then to Finish.
                if (Intent.HasExtra(TransferIdExtra) && LocalNetworkManager.Instance.PendingTransfer != null && LocalNetworkManager.Instance.PendingTransfer.Id == Intent.GetStringExtra(TransferIdExtra))
                {
                    isTransfer = true;

                    // In download mode the delete button is hidden and DeleteButton_Click is never
                    // attached.
                    sendButton.SetText(GetString(Resource.String.Download));
                    sendButton.SetIcon(null);
                    deleteButton.Visibility = ViewStates.Gone;
                    deleteButton.Enabled = false;

                    // The task is not awaited, so OnCreate returns at once while the list is still
                    // empty. The progress bar from ConfigureUIForSendingNotAvailable stays visible
                    // until SetupView runs; if the files can't be had, the preview closes.
                    WaitForTransferFiles().ContinueWith(_ => GoBack(), TaskContinuationOptions.OnlyOnFaulted);
                }
                else if (Intent.HasExtra(SelectedFiles))
                {
                    isTransfer = false;

                    sendButton.SetText(GetString(Resource.String.Share));
                    sendButton.SetIcon(GetDrawable(Resource.Drawable.share));
                    selectedPhotos.Visibility = ViewStates.Gone;
                    deleteButton.Click += DeleteButton_Click;

                    adapter.Photos.AddRange(Intent.GetStringArrayExtra(SelectedFiles));
                    adapter.NotifyDataSetChanged();
                    SetupView();
                }
                else
                {
                    // Neither a matching transfer nor a path list was supplied, so there is
                    // nothing to preview.
                    Finish();
                }
            }
            else
            {
                Finish();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();

            // In download mode a connection lost while paused closes the preview at once;
            // otherwise a later disconnect will.
            if (isTransfer)
            {
                if (!LocalNetworkManager.Instance.IsConnected)
                {
                    GoBack();
                    return;
                }

                LocalNetworkManager.Instance.OnClientDisconnected += GoBack;
            }

            // When connected in either mode, a new incoming transfer, a finished mirror or an
            // activated transfer closes the preview, and an already active transfer closes it
            // right away.
            if (LocalNetworkManager.Instance.IsConnected)
            {
                LocalNetworkManager.Instance.OnReceivingStarted += GoBack;
                LocalNetworkManager.Instance.ReceivedFilesManager.OnMirrorCompleted += GoBack;
                LocalNetworkManager.Instance.OnTransferActivated += GoBack;

                if (LocalNetworkManager.Instance.IsTransferActive)
                {
                    GoBack();
                }
            }
        }

        /// <summary>
        /// Removes the handlers OnResume may have added; the three shared ones are removed even
        /// when OnResume skipped them because the connection was down.
        /// </summary>
        protected override void OnPause()
        {
            base.OnPause();

            if (isTransfer)
            {
                LocalNetworkManager.Instance.OnClientDisconnected -= GoBack;
            }

            LocalNetworkManager.Instance.OnReceivingStarted -= GoBack;
            LocalNetworkManager.Instance.OnTransferActivated -= GoBack;
            LocalNetworkManager.Instance.ReceivedFilesManager.OnMirrorCompleted -= GoBack;
        }

        /// <summary>
        /// Matches the OnMirrorCompleted handler signature and ignores the transfer passed in.
        /// </summary>
        private void GoBack(MirroringTransfer e)
        {
            GoBack();
        }

        /// <summary>
        /// Clearing PendingTransfer means a later launch with the same id fails the match in
        /// OnCreate. Finish is posted to the UI thread because callers include network event
        /// handlers and the faulted-task continuation from OnCreate.
        /// </summary>
        private void GoBack()
        {
            LocalNetworkManager.Instance.PendingTransfer = null;
            RunOnUiThread(Finish);
        }

        /// <summary>
        /// If FilesTask faults, the exception propagates out of this task and the OnlyOnFaulted
        /// continuation in OnCreate closes the preview.
        /// </summary>
        private async Task WaitForTransferFiles()
        {
            var files = await LocalNetworkManager.Instance.PendingTransfer.FilesTask;
            var paths = files.Select(f => f.Path).ToList();
            // The "selected photos" label is shown only when the transfer has at least one file.
            selectedPhotos.Visibility = files.Count > 0 ? ViewStates.Visible : ViewStates.Gone;

            RunOnUiThread(() =>
            {
                adapter.Photos.AddRange(paths);
                adapter.NotifyDataSetChanged();

                selectedPhotos.Text = GetString(Resource.String.SelectedPhotos, files.Count);
                SetupView();
            });
        }

        /// <summary>
        /// With more than one photo, 16 dp side padding lets neighbours peek in and top padding
        /// clears the status bar. With one or zero photos, horizontal scrolling is switched off
        /// instead. Sending is enabled only when the count is above zero: one photo gives a fixed,
        /// sendable view, while zero leaves the button disabled with the progress bar showing.
        /// </summary>
        private void SetupView()
        {
            var count = adapter.ItemCount;

            if (count > 1)
            {
                photos.SetPadding(
                   (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16),
                   ViewTools.GetStatusBarHeight(Resources),
                   (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16),
                   0);
            }
            else
            {
                layoutManager.ScrollEnabled = false;
            }

            if (count > 0)
            {
                ConfigureUIForSendingAvailable();
            }
        }

        private void ConfigureUIForSendingAvailable()
        {
            sendButton.Enabled = true;
            sendButton.Alpha = 1f;
            progressBar.Visibility = ViewStates.Gone;
        }

        private void ConfigureUIForSendingNotAvailable()
        {
            sendButton.Enabled = false;
            // Dims the button to a third of full opacity so its disabled state is visible.
            sendButton.Alpha = 0.33f;
            progressBar.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Share mode hands every path to StorageHelper.SharePhoto and stays open. Download mode
        /// opens LoaderActivity and calls Finish rather than GoBack, so PendingTransfer is left
        /// set.
        /// </summary>
        private void Send_Click(object sender, EventArgs e)
        {
            if (!isTransfer)
            {
                StorageHelper.SharePhoto(this, adapter.Photos.ToArray(), false);
                LocalNetworkManager.Instance.Analytics.PreviewShare(adapter.Photos.Count);
            }
            else
            {
                var intent = new Intent(this, typeof(LoaderActivity));
                StartActivity(intent);
                Finish();
            }
        }

        /// <summary>
        /// Reachable only in share mode; removes the shown files through ReceivedFilesManager
        /// before closing.
        /// </summary>
        private void DeleteButton_Click(object sender, EventArgs e)
        {
            LocalNetworkManager.Instance.ReceivedFilesManager.RemoveFiles(adapter.Photos);
            GoBack();
            LocalNetworkManager.Instance.Analytics.ImportedImagesDelete();
        }

        /// <summary>
        /// Calls the base class directly, skipping the override below, so toolbar navigation
        /// neither clears PendingTransfer nor records PreviewBack.
        /// </summary>
        public void OnClick(View v)
        {
            base.OnBackPressed();
        }

        /// <summary>
        /// A system back press clears the pending transfer in both modes but reports analytics only
        /// in download mode.
        /// </summary>
        public override void OnBackPressed()
        {
            base.OnBackPressed();
            LocalNetworkManager.Instance.PendingTransfer = null;
            if (isTransfer)
            {
                LocalNetworkManager.Instance.Analytics.PreviewBack();
            }
        }

        /// <summary>
        /// Until this runs, Width and Height are zero. It stores the root width and list height,
        /// rebinds every item so images load at the right size, then unregisters so it runs only
        /// once.
        /// </summary>
        public void OnGlobalLayout()
        {
            adapter.Width = root.Width;
            adapter.Height = photos.Height;

            adapter.NotifyDataSetChanged();

            root.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
        }

        /// <summary>
        /// Holds the photo paths in display order; ItemCount follows Photos, so callers must call
        /// NotifyDataSetChanged after changing the list.
        /// </summary>
        private class PhotosAdapter : RecyclerView.Adapter
        {
            private readonly Android.Content.Res.Resources resources;

            public int Width { get; set; }
            public int Height { get; set; }

            public List<string> Photos { get; } = new List<string>();

            public PhotosAdapter(Android.Content.Res.Resources resources)
            {
                this.resources = resources;
            }

            public override int ItemCount => Photos.Count;

            /// <summary>
            /// The width lost is 2 × (4 dp + 32 dp) = 72 dp when there are several items, and 2 × 4
            /// dp = 8 dp for a single item. The height always loses 2 × 32 dp = 64 dp. This keeps
            /// each image clear of the padding that SetupView applies.
            /// </summary>
            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                var width = Width - 2 * (int)ViewTools.ConvertToPx((int)resources.DisplayMetrics.DensityDpi, 4 + (ItemCount > 1 ? 32 : 0));
                var height = Height - 2 * (int)ViewTools.ConvertToPx((int)resources.DisplayMetrics.DensityDpi, 32);
                (holder as PhotoViewHolder).SetImage(Photos[position], width, height);
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                return new PhotoViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.ItemPreviewPhoto, parent, false));
            }
        }

        private class PhotoViewHolder : RecyclerView.ViewHolder
        {
            private readonly ImageView image;

            public PhotoViewHolder(View itemView) : base(itemView)
            {
                image = itemView.FindViewById<ImageView>(Resource.Id.image);
            }

            public void SetImage(string path, int width, int height)
            {
                if (path.StartsWith("demo"))
                {
                    Glide.With(image).Load(Android.Net.Uri.Parse("file:///android_asset/" + path)).Override(width, height).FitCenter().Into(image);
                }
                else
                {
                    Glide.With(image).Load(path).Override(width, height).FitCenter().Into(image);
                }
            }
        }

        /// <summary>
        /// Linear layout manager whose horizontal scrolling can be switched off; ScrollEnabled
        /// defaults to true.
        /// </summary>
        private class LayoutManager : LinearLayoutManager
        {
            public LayoutManager(Context context, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout)
            {
            }

            public bool ScrollEnabled { get; set; } = true;

            public override bool CanScrollHorizontally()
            {
                return ScrollEnabled;
            }
        }
    }
}
