/*
 * Shows the saved received files as a three-column grid in which each group starts with a
 * full-width title row. Users can select files to share through PreviewActivity or delete them.
 * PhotosAdapter flattens ReceivedFilesManager.SavedFilesGroups into one position list, and
 * CustomSpanLookup asks it how wide each row is. Selection state lives in the adapter:
 * SelectedFiles and IsSelectionEnabled. PhotoViewHolder reports taps and long presses through
 * adapter events to the activity, which updates that state and then calls UpdateButtons to show
 * the matching controls. OnResume rebuilds the grid and, while connected, subscribes to transfer
 * events that close the activity; OnPause removes those subscriptions.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using AndroidX.Core.Content;
using AndroidX.Core.Graphics.Drawable;
using AndroidX.Core.View;
using AndroidX.RecyclerView.Widget;
using Bumptech.Glide;
using Google.Android.Material.AppBar;
using Sydalin.Share.Droid.Tools;
using Sydalin.Share.Droid.Views;
using Sydalin.Share.Model;
using Sydalin.Share.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using Button = Google.Android.Material.Button.MaterialButton;

namespace Sydalin.Share.Droid.Activities
{
    /// <summary>
    /// SingleTop means that an intent for this activity while it is already on top reuses this
    /// instance instead of stacking a second copy.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class GalleryActivity : Activity, View.IOnClickListener, ViewTreeObserver.IOnGlobalLayoutListener
    {
        TextView noPhotos;
        RecyclerView photos;
        /// <summary>
        /// Replaced by every ReinitPhotoGrid call, so the selection state and event handlers belong
        /// only to the current instance.
        /// </summary>
        PhotosAdapter adapter;
        RelativeLayout root;
        AllignedButton shareButton;
        Button selectButton;
        Button deleteButton;
        Button cancelButton;
        Toolbar toolbar;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_gallery);

            // Content is drawn behind the system bars, which is why the app bar height below adds
            // the status bar height and the bottom insets add the navigation bar height.
            WindowCompat.SetDecorFitsSystemWindows(Window, false);

            root = FindViewById<RelativeLayout>(Resource.Id.gallery_root);

            // Fires after layout has given root a width; OnGlobalLayout uses that width to size
            // the photo cells.
            root.ViewTreeObserver.AddOnGlobalLayoutListener(this);

            AppBarLayout appbar = FindViewById<AppBarLayout>(Resource.Id.appbar);

            // The app bar height is the status bar height plus 64 passed through ConvertToPx with
            // the screen density, so the toolbar sits below the status bar.
            appbar.LayoutParameters = new RelativeLayout.LayoutParams(RelativeLayout.LayoutParams.MatchParent, ViewTools.GetStatusBarHeight(Android.App.Application.Context.Resources) + (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 64));

            toolbar = FindViewById<Toolbar>(Resource.Id.gallery_toolbar);

            // The toolbar is set up before it becomes the action bar; navigation taps go to
            // OnClick.
            ResetToolbar();
            SetActionBar(toolbar);
            toolbar.SetNavigationOnClickListener(this);

            noPhotos = FindViewById<TextView>(Resource.Id.gallery_empty);

            photos = FindViewById<RecyclerView>(Resource.Id.gallery_photos_recycler);            

            // The adapter has to exist here because its ItemCount is checked at the end of
            // OnCreate, even though OnResume builds it again.
            ReinitPhotoGrid();

            shareButton = FindViewById<AllignedButton>(Resource.Id.gallery_share);
            shareButton.Click += ShareButton_Click;
            (shareButton.LayoutParameters as RelativeLayout.LayoutParams).SetMargins(0, 0, 0, ViewTools.GetNavigationBarHeight(Application.Context.Resources) + (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16));

            selectButton = FindViewById<Button>(Resource.Id.gallery_select);
            selectButton.Click += SelectButton_Click;

            deleteButton = FindViewById<Button>(Resource.Id.gallery_delet);
            deleteButton.Click += DeleteButton_Click;
            // Delete and Cancel are only meaningful in selection mode, which starts off.
            deleteButton.Visibility = ViewStates.Gone;
            deleteButton.Enabled = false;

            cancelButton = FindViewById<Button>(Resource.Id.gallery_cancel);
            cancelButton.Click += CancelButton_Click;
            cancelButton.Visibility = ViewStates.Gone;
            cancelButton.Enabled = false;

            // ItemCount counts title rows as well, so it is zero only when there are no groups at
            // all; in that case the empty text replaces the Select button.
            if (adapter.ItemCount == 0)
            {
                noPhotos.Visibility = ViewStates.Visible;
                selectButton.Visibility = ViewStates.Gone;
                selectButton.Enabled = false;
            }
            else
            {
                noPhotos.Visibility = ViewStates.Gone;
            }
        }

        private void ReinitPhotoGrid()
        {
            // Each call reads the manager's current groups into a fresh adapter whose selection is
            // empty and off.
            adapter = new PhotosAdapter(LocalNetworkManager.Instance.ReceivedFilesManager);
            adapter.OnFileSelectionChanged += Adapter_OnFileSelectionChanged;
            adapter.OnFileSelectionRequest += Adapter_OnFileSelectionRequest;

            photos.SetAdapter(adapter);

            GridLayoutManager layoutManager = new GridLayoutManager(this, 3, GridLayoutManager.Vertical, false);
            // The lambda reads the adapter field when it runs, so it follows whichever adapter is
            // current; titles get all 3 spans and photos get 1.
            layoutManager.SetSpanSizeLookup(new CustomSpanLookup(position => adapter.GetSpanCount(position)));

            photos.SetLayoutManager(layoutManager);

            // Left, top and right padding is 16 dp; the bottom also adds the navigation bar height
            // so the last row can scroll clear of it.
            photos.SetPadding((int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16), (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16), (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16), ViewTools.GetNavigationBarHeight(Application.Context.Resources) + (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16));
        }

        protected override void OnResume()
        {
            base.OnResume();

            // Rebuilding here shows files added or removed while the activity was paused, for
            // example after returning from PreviewActivity.
            ReinitPhotoGrid();
            LocalNetworkManager.Instance.ReceivedFilesManager.IsNewFilesAvailable = false;
            // On the new adapter this value is already false, so the setter changes nothing;
            // UpdateButtons then shows the browse-mode controls.
            adapter.IsSelectionEnabled = false;
            UpdateButtons();

            if (LocalNetworkManager.Instance.IsConnected)
            {
                // Each event is bound to the GoBack overload that matches its signature; all of
                // them close the gallery.
                LocalNetworkManager.Instance.OnReceivingStarted += GoBack;
                LocalNetworkManager.Instance.ReceivedFilesManager.OnMirrorCompleted += GoBack;
                LocalNetworkManager.Instance.OnTransferActivated += GoBack;

                //Case that user open app from notification while app was in background
                if (LocalNetworkManager.Instance.IsTransferActive)
                {
                    GoBack();
                }
            }
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Removal is unconditional and mirrors the subscriptions that OnResume adds only while
            // connected.
            LocalNetworkManager.Instance.OnReceivingStarted -= GoBack;
            LocalNetworkManager.Instance.OnTransferActivated -= GoBack;
            LocalNetworkManager.Instance.ReceivedFilesManager.OnMirrorCompleted -= GoBack;
        }

        private void GoBack(MirroringTransfer e)
        {
            GoBack();
        }

        private void GoBack()
        {
            // Finish is posted through RunOnUiThread so that event handlers on any thread can
            // close the activity.
            RunOnUiThread(Finish);
        }

        private void SelectButton_Click(object? sender, EventArgs e)
        {
            // Turning selection on leaves SelectedFiles empty and animates the bound cells; with
            // zero selected, UpdateButtons shows only Cancel.
            adapter.IsSelectionEnabled = true;
            toolbar.NavigationIcon = null;
            toolbar.Title = string.Empty;
            UpdateButtons();
            LocalNetworkManager.Instance.Analytics.ImportedImagesSelect();
        }

        private void DeleteButton_Click(object? sender, EventArgs e)
        {
            // After removal, a new adapter resets selection to off; UpdateButtons then shows the
            // empty text or the Select button depending on what remains.
            LocalNetworkManager.Instance.ReceivedFilesManager.RemoveFiles(adapter.SelectedFiles);

            ReinitPhotoGrid();
            UpdateButtons();
            ResetToolbar();
            LocalNetworkManager.Instance.Analytics.ImportedImagesDelete();
        }

        private void CancelButton_Click(object? sender, EventArgs e)
        {
            // The setter clears SelectedFiles and animates the cells back to normal size before
            // the buttons are updated.
            adapter.IsSelectionEnabled = false;
            UpdateButtons();
            ResetToolbar();
            LocalNetworkManager.Instance.Analytics.ImportedImagesCancel();
        }

        private void ShareButton_Click(object? sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(PreviewActivity));
            // Passes the selected paths to PreviewActivity as a string array.
            intent.PutExtra(PreviewActivity.SelectedFiles, adapter.SelectedFiles.ToArray());
            StartActivity(intent);
            LocalNetworkManager.Instance.Analytics.ImportedImagesShare(adapter.SelectedFiles.Count);
        }

        public void OnClick(View? v)
        {
            // Calls the base implementation directly, so the Back analytics event logged in the
            // override is not sent for toolbar navigation taps.
            base.OnBackPressed();
        }

        public override void OnBackPressed()
        {
            base.OnBackPressed();
            LocalNetworkManager.Instance.Analytics.ImportedImagesBack();
        }

        public void OnGlobalLayout()
        {
            // Each cell image is decoded at a quarter of the root width, for example 1080 px wide
            // gives 270 px; the listener is then removed so this runs once.
            adapter.ImageSize = root.Width / 4;
            adapter.NotifyDataSetChanged();

            root.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);
        }


        /// <summary>
        /// Raised by a long press outside selection mode: the pressed file is added once, and
        /// selection mode turns on with that file already selected, so Share and Delete appear.
        /// </summary>
        private void Adapter_OnFileSelectionRequest(string path)
        {
            if (!adapter.SelectedFiles.Contains(path))
            {
                adapter.SelectedFiles.Add(path);
            }

            if (!adapter.IsSelectionEnabled)
            {
                adapter.IsSelectionEnabled = true;
                UpdateButtons();
            }
        }

        /// <summary>
        /// Raised by a tap on a cell. Outside selection mode, a newly selected path opens
        /// PreviewActivity for that file alone and selection stays off. Inside selection mode, taps
        /// add or remove paths. Example: with A and B selected, deselecting A leaves one and the
        /// mode stays on; deselecting B then empties the list and leaves selection mode.
        /// </summary>
        private void Adapter_OnFileSelectionChanged(string path, bool selected)
        {
            if (selected)
            {
                if (!adapter.SelectedFiles.Contains(path))
                {
                    adapter.SelectedFiles.Add(path);

                    if (!adapter.IsSelectionEnabled)
                    {
                        Intent intent = new Intent(this, typeof(PreviewActivity));
                        intent.PutExtra(PreviewActivity.SelectedFiles, new string[] { path });
                        StartActivity(intent);
                    }
                }
            }
            else
            {
                adapter.SelectedFiles.Remove(path);
            }

            if (adapter.SelectedFiles.Count == 0)
            {
                // The setter also refreshes the cells, so the check marks disappear.
                adapter.IsSelectionEnabled = false;
            }

            UpdateButtons();
        }

        private void ResetToolbar()
        {
            // Restores the white back arrow and the title that SelectButton_Click removed.
            toolbar.SetNavigationIcon(Resource.Drawable.ic_arrow_back);
            DrawableCompat.SetTint(toolbar.NavigationIcon, ContextCompat.GetColor(this, Android.Resource.Color.White));
            toolbar.Title = GetString(Resource.String.receive);
            toolbar.SetTitleTextColor(new Android.Graphics.Color(GetColor(Android.Resource.Color.White)));
        }

        /// <summary>
        /// Maps the current state to controls. In selection mode, Share and Delete show only when
        /// at least one file is selected, and Cancel always shows. Outside selection mode, Select
        /// shows when there are items and the empty text shows when there are none.
        /// </summary>
        private void UpdateButtons()
        {
            if (adapter.IsSelectionEnabled)
            {
                if (adapter.SelectedFiles.Count > 0)
                {
                    shareButton.Visibility = ViewStates.Visible;
                    shareButton.Enabled = true;

                    deleteButton.Visibility = ViewStates.Visible;
                    deleteButton.Enabled = true;

                    // With Share visible the bottom padding grows by another 16 dp plus the button
                    // height so the last row is not hidden behind it; the height is read once the
                    // button, shown just now, is laid out.
                    shareButton.Post(() => photos.SetPadding((int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16), (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16), (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16), ViewTools.GetNavigationBarHeight(Application.Context.Resources) + (2 * (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16)) + shareButton.Height));
                }
                else
                {
                    shareButton.Visibility = ViewStates.Gone;
                    shareButton.Enabled = false;


                    deleteButton.Visibility = ViewStates.Gone;
                    deleteButton.Enabled = false;
                    photos.SetPadding((int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16), (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16), (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16), ViewTools.GetNavigationBarHeight(Application.Context.Resources) + (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16));
                }

                selectButton.Visibility = ViewStates.Gone;
                selectButton.Enabled = false;


                cancelButton.Visibility = ViewStates.Visible;
                cancelButton.Enabled = true;
            }
            else
            {
                shareButton.Visibility = ViewStates.Gone;
                shareButton.Enabled = false;

                if (adapter.ItemCount == 0)
                {
                    noPhotos.Visibility = ViewStates.Visible;
                    selectButton.Visibility = ViewStates.Gone;
                    selectButton.Enabled = false;
                }
                else
                {
                    noPhotos.Visibility = ViewStates.Gone;
                    selectButton.Visibility = ViewStates.Visible;
                    selectButton.Enabled = true;
                }

                deleteButton.Visibility = ViewStates.Gone;
                deleteButton.Enabled = false;

                cancelButton.Visibility = ViewStates.Gone;
                cancelButton.Enabled = false;

                ResetToolbar();
                // Puts the bottom padding back to the navigation bar plus 16 dp now that Share is
                // hidden.
                photos.SetPadding((int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16), (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16), (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16), ViewTools.GetNavigationBarHeight(Application.Context.Resources) + (int)ViewTools.ConvertToPx((int)Resources.DisplayMetrics.DensityDpi, 16));
            }
        }

        /// <summary>
        /// Presents the groups as one flat list in which each group takes 1 + Files.Count
        /// positions: its title first, then its files in order.
        /// </summary>
        public class PhotosAdapter : RecyclerView.Adapter
        {
            public enum ItemType
            {
                Photo,
                Title
            }

            public int ImageSize { get; set; }
            public event Action<string, bool>? OnFileSelectionChanged;
            public event Action<string>? OnFileSelectionRequest;

            private bool isSelectionEnabled;
            public bool IsSelectionEnabled
            {
                set
                {
                    // Acts only on a real change; turning the mode off also clears SelectedFiles.
                    // Remembered cells are updated directly, with no data-set notification.
                    if (value != isSelectionEnabled)
                    {
                        isSelectionEnabled = value;

                        //clear all selected photos
                        if (!isSelectionEnabled)
                        {
                            SelectedFiles.Clear();
                        }

                        UpdateCells();
                    }
                }
                get => isSelectionEnabled;
            }

            public override int ItemCount
            {
                get
                {
                    int count = 0;
                    foreach (var group in receivedFilesManager.SavedFilesGroups)
                    {
                        // Example: groups with 2 and 3 files give 1 + 2 + 1 + 3 = 7 positions.
                        count += 1 + group.Files.Count;
                    }

                    return count;
                }
            }

            public List<string> SelectedFiles { get; } = new List<string>();
            private readonly ReceivedFilesManager receivedFilesManager;
            /// <summary>
            /// Every photo holder that has ever been bound, so UpdateCells can reach the cells on
            /// screen without rebinding.
            /// </summary>
            private List<PhotoViewHolder> viewHolders = new List<PhotoViewHolder>();

            public PhotosAdapter(ReceivedFilesManager receivedFilesManager)
            {
                this.receivedFilesManager = receivedFilesManager;
            }

            public int GetSpanCount(int position)
            {
                switch (GetItemViewType(position))
                {
                    case (int)ItemType.Photo:
                        return 1;
                    case (int)ItemType.Title:
                        return 3;
                }

                // Reached only when GetItemViewType returns -1 for a position past the end.
                return 0;
            }

            public override int GetItemViewType(int position)
            {
                // Walks the groups, subtracting each block's size until the position falls inside
                // a block. Example with groups of 2 and 3 files: position 3 becomes 0 in the
                // second group, a title; position 4 becomes 1 there, a photo.
                foreach (var group in receivedFilesManager.SavedFilesGroups)
                {
                    if (position == 0)
                    {
                        return (int)ItemType.Title;
                    }

                    if (position - 1 < group.Files.Count)
                    {
                        return (int)ItemType.Photo;
                    }
                    else
                    {
                        position -= 1 + group.Files.Count;
                    }
                }

                return -1;
            }

            /// <summary>
            /// Expects a photo position, as OnBindViewHolder supplies. The loop steps past each
            /// title and then indexes into the files. Example with groups of 2 and 3: position 4
            /// becomes 3, then 1, then 0, so the result is the second group's first file.
            /// </summary>
            SavedFile GetSavedFile(int position)
            {
                if (position > 0)
                {
                    foreach (var group in receivedFilesManager.SavedFilesGroups)
                    {
                        position--;
                        if (position < group.Files.Count)
                        {
                            return group.Files[position];
                        }
                        else
                        {
                            position -= group.Files.Count;
                        }
                    }
                }

                return null!;
            }

            /// <summary>
            /// Returns a group only when the position lands exactly on its title row, and null
            /// otherwise.
            /// </summary>
            SavedFilesGroup GetSavedFilesGroup(int position)
            {
                foreach (var group in receivedFilesManager.SavedFilesGroups)
                {
                    if (position == 0)
                    {
                        return group;
                    }
                    else
                    {
                        position -= 1 + group.Files.Count;
                    }
                }

                return null!;
            }

            public override void OnBindViewHolder(RecyclerView.ViewHolder holder, int position)
            {
                if (holder is PhotoViewHolder phvh)
                {
                    // The holder type already confirms this is a photo position; the current
                    // selection state and the callbacks are handed to the reused holder.
                    string path = GetSavedFile(position).Path!;
                    phvh.SetImage(path, ImageSize, SelectedFiles.Contains(path), IsSelectionEnabled, OnSelectionRequest, OnSelectionChanged);

                    // Holders are recycled and bound many times, so each one is stored only once.
                    if (!viewHolders.Contains(phvh))
                    {
                        viewHolders.Add(phvh);
                    }
                }
                else if (holder is TitleViewHolder tvh)
                {
                    SavedFilesGroup group = GetSavedFilesGroup(position);
                    tvh.SetText(group.Description);
                }
            }

            public override RecyclerView.ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType)
            {
                switch (viewType)
                {
                    case (int)ItemType.Photo:
                        return new PhotoViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_receive_gallery, parent, false));
                    case (int)ItemType.Title:
                        return new TitleViewHolder(LayoutInflater.From(parent.Context).Inflate(Resource.Layout.item_receive_title, parent, false));
                }

                // Unknown view types, such as -1, produce no holder.
                return null!;
            }

            private void OnSelectionChanged(String path, bool selected)
            {
                OnFileSelectionChanged?.Invoke(path, selected);
            }

            private void OnSelectionRequest(String path)
            {
                OnFileSelectionRequest?.Invoke(path);
            }

            private void UpdateCells()
            {
                // Holders that were never bound have a null Path and are shown as unselected.
                for (int i = 0; i < viewHolders.Count; i++)
                {
                    viewHolders[i].SelectionAvailabilityChanged(isSelectionEnabled, viewHolders[i].Path != null ? SelectedFiles.Contains(viewHolders[i].Path) : false);
                }
            }

        }

        /// <summary>
        /// A grid cell showing one file thumbnail and its selection check mark; it keeps its own
        /// copy of the mode and the selection, refreshed on each bind.
        /// </summary>
        public class PhotoViewHolder : RecyclerView.ViewHolder, View.IOnLongClickListener
        {
            public string? Path { get; private set; }

            readonly ImageView image;
            bool isSelected;
            bool isSelectionEnabled;
            Action<string, bool>? onSelectionChanged;
            Action<string>? onSelectionRequest;
            View root;
            ImageView selectedImage;

            public PhotoViewHolder(View itemView) : base(itemView)
            {
                itemView.FindViewById<SquareLayout>(Resource.Id.photo_layout)!.Base = SquareLayout.BaseDimension.Width;
                image = itemView.FindViewById<ImageView>(Resource.Id.photo_image)!;
                itemView.Click += ItemView_Click;

                itemView.LongClickable = true;
                itemView.SetOnLongClickListener(this);

                selectedImage = itemView.FindViewById<ImageView>(Resource.Id.photo_selection)!;
                // Looked up inside the item view, so this is the cell's own container, whose
                // background and outline clip the image.
                root = itemView.FindViewById<RelativeLayout>(Resource.Id.gallery_root)!;
            }

            private void ItemView_Click(object? sender, EventArgs e)
            {
                // Toggles outside selection mode too, where the check mark stays hidden; the
                // activity treats that case as opening the preview.
                isSelected = !isSelected;
                selectedImage.SetImageDrawable(selectedImage.Context!.GetDrawable(isSelected ? Resource.Drawable.ic_photo_checked : Resource.Drawable.ic_photo_unchecked));
                onSelectionChanged?.Invoke(Path!, isSelected);
            }

            public void SetImage(string path, int size, bool isSelected, bool isSelectionEnabled, Action<string> onSelectionRequest, Action<string, bool> onSelectionChanged)
            {
                Path = path;
                this.isSelected = isSelected;
                this.isSelectionEnabled = isSelectionEnabled;
                this.onSelectionRequest = onSelectionRequest;
                this.onSelectionChanged = onSelectionChanged;

                // Applies the frame and scale for the mode at once, because a recycled holder may
                // still show the previous mode.
                SetImageFrame();

                // Clears the previous bitmap so a recycled cell does not show the old image while
                // Glide loads the new one.
                image.SetImageBitmap(null);

                if (path.StartsWith("demo"))
                {
                    Glide.With(image)
                        .Load(Android.Net.Uri.Parse("file:///android_asset/" + path))
                        .CenterCrop()
                        .Override(size, size)
                        .Into(image);
                }
                else
                {
                    Glide.With(image)
                        .Load(path)
                        .CenterCrop()
                        .Override(size, size)
                        .Into(image);
                }

                selectedImage.SetImageDrawable(selectedImage.Context!.GetDrawable(isSelected ? Resource.Drawable.ic_photo_checked : Resource.Drawable.ic_photo_unchecked));
                selectedImage.Visibility = isSelectionEnabled ? ViewStates.Visible : ViewStates.Gone;
            }

            public void SelectionAvailabilityChanged(bool isSelectionEnabled, bool isSelected)
            {
                // On entering selection mode, the bordered background is set before the shrink
                // animation starts.
                if (!this.isSelectionEnabled)
                {
                    root.SetBackgroundResource(Resource.Drawable.round_corners_8_border);
                    root.OutlineProvider = ViewOutlineProvider.Background;
                    root.ClipToOutline = true;
                }

                this.isSelectionEnabled = isSelectionEnabled;
                this.isSelected = isSelected;

                //zoom image and change container's background
                if (isSelectionEnabled)
                {
                    // Shrinks the image to 90% around its center over 300 ms; FillAfter keeps the
                    // final scale after the animation ends.
                    var scale = new ScaleAnimation(1, 0.9f, 1, 0.9f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
                    scale.Duration = 300;
                    scale.FillAfter = true;

                    scale.AnimationEnd += Scale_AnimationEnd;

                    image.StartAnimation(scale);


                }
                else
                {
                    // Grows the image back from 90% to full size; the plain background is restored
                    // when the animation ends.
                    var scale = new ScaleAnimation(0.9f, 1, 0.9f, 1, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
                    scale.Duration = 300;
                    scale.FillAfter = true;

                    scale.AnimationEnd += Scale_AnimationEnd;

                    image.StartAnimation(scale);


                }

                selectedImage.SetImageDrawable(selectedImage.Context!.GetDrawable(isSelected ? Resource.Drawable.ic_photo_checked : Resource.Drawable.ic_photo_unchecked));
                selectedImage.Visibility = isSelectionEnabled ? ViewStates.Visible : ViewStates.Gone;
            }

            private void SetImageFrame()
            {
                if (isSelectionEnabled)
                {
                    root.SetBackgroundResource(Resource.Drawable.round_corners_8_border);
                    var scale = new ScaleAnimation(1, 0.9f, 1, 0.9f, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
                    // A zero duration with FillAfter sets the scale immediately, so newly bound
                    // cells match the mode without animating.
                    scale.Duration = 0;
                    scale.FillAfter = true;

                    image.StartAnimation(scale);
                }
                else
                {
                    root.SetBackgroundResource(Resource.Drawable.round_corners_8);
                    var scale = new ScaleAnimation(0.9f, 1, 0.9f, 1, Dimension.RelativeToSelf, 0.5f, Dimension.RelativeToSelf, 0.5f);
                    scale.Duration = 0;
                    scale.FillAfter = true;

                    image.StartAnimation(scale);
                }

                root.OutlineProvider = ViewOutlineProvider.Background;
                root.ClipToOutline = true;
            }

            private void Scale_AnimationEnd(object? sender, Animation.AnimationEndEventArgs e)
            {
                // Reads the field at the moment the animation ends, so if the mode flipped again
                // in between, the latest mode decides the background.
                if (!isSelectionEnabled)
                {
                    root.SetBackgroundResource(Resource.Drawable.round_corners_8);
                }
            }

            public bool OnLongClick(View? v)
            {
                // Returning true consumes the long press so that no click follows; in selection
                // mode it returns false and the normal tap toggles the cell.
                if (!isSelectionEnabled)
                {
                    onSelectionRequest?.Invoke(Path!);
                    return true;
                }

                return false;
            }
        }

        public class TitleViewHolder : RecyclerView.ViewHolder
        {
            readonly TextView text;

            public TitleViewHolder(View itemView) : base(itemView)
            {
                text = itemView.FindViewById<TextView>(Resource.Id.title_text)!;
            }

            public void SetText(string text)
            {
                this.text.Text = text;
            }
        }

        /// <summary>
        /// Lets GridLayoutManager ask the supplied function how many of the 3 columns a position
        /// takes.
        /// </summary>
        public class CustomSpanLookup : GridLayoutManager.SpanSizeLookup
        {
            private readonly Func<int, int> getSpanCountForPosition;

            public CustomSpanLookup(Func<int, int> getSpanCountForPosition)
            {
                this.getSpanCountForPosition = getSpanCountForPosition;
            }

            public override int GetSpanSize(int position)
            {
                return getSpanCountForPosition(position);
            }
        }
    }
}
