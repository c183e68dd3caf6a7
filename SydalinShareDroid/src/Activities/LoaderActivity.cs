/*
 * Shows the progress of one file transfer, sending or receiving, and closes once it ends. OnCreate
 * takes the pending transfer and starts it, or else takes the current one. It then subscribes to
 * the transfer's progress and completion events. Progress updates the bar and a percentage label.
 * The label's width is frozen on first layout so the number can change without the text shifting.
 * The screen closes on completion, when the client disconnects while it is visible, or right away
 * if there is nothing to follow. OnDestroy then reports the outcome once.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using AndroidX.Core.View;
using Google.Android.Material.Button;
using Google.Android.Material.Dialog;
using Sydalin.Share.Droid.Views;
using Sydalin.Share.Model;
using Sydalin.Share.Networking;
using Sydalin.Share.Tools;
using System;

namespace Sydalin.Share.Droid.Activities
{
    /// <summary>
    /// SingleTop reuses the instance already at the top of the stack instead of stacking a second
    /// loader; the screen is locked to portrait.
    /// </summary>
    [Activity(Theme = "@style/AppTheme", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
    public class LoaderActivity : Activity, ViewTreeObserver.IOnGlobalLayoutListener
    {
        /// <summary>
        /// Percentage label; its width is fixed in OnGlobalLayout.
        /// </summary>
        private TextView sent;
        private Sydalin.Share.Droid.Views.ProgressBar progressBar;
        private TransferBase transfer;
        /// <summary>
        /// Fraction from 0 to 1 as reported by the transfer; OnDestroy reports the send as finished
        /// only when it equals exactly 1.
        /// </summary>
        private double progress = 0;
        /// <summary>
        /// File count of the followed transfer. It stays 0 when the screen finishes before a
        /// transfer is attached, which makes OnDestroy skip reporting.
        /// </summary>
        private int count = 0;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.LoaderActivity);

            // Lets the content draw behind the system bars instead of being inset by them.
            WindowCompat.SetDecorFitsSystemWindows(Window, false);

            var abort = FindViewById<MaterialButton>(Resource.Id.abort);
            abort.Click += Abort_Click;

            var countText = FindViewById<TextView>(Resource.Id.count);
            sent = FindViewById<TextView>(Resource.Id.sent);
            sent.ViewTreeObserver.AddOnGlobalLayoutListener(this);
            progressBar = FindViewById<Sydalin.Share.Droid.Views.ProgressBar>(Resource.Id.progressBar);
            var icon = FindViewById<ImageView>(Resource.Id.icon);

            // A pending transfer that has not completed is started from here. Once started it is no
            // longer pending: a loader that opens again follows it as the current transfer.
            if (LocalNetworkManager.Instance.PendingTransfer != null && !LocalNetworkManager.Instance.PendingTransfer.IsCompleted)
            {
                transfer = LocalNetworkManager.Instance.PendingTransfer;
                LocalNetworkManager.Instance.Send(LocalNetworkManager.Instance.PendingTransfer);
                LocalNetworkManager.Instance.PendingTransfer = null;
            }
            else
            {
                transfer = LocalNetworkManager.Instance.GetCurrentTransfer();
            }

            // Finish only schedules the close, so the return is needed to keep the code below from
            // using a null transfer.
            if (transfer == null || transfer.IsCompleted)
            {
                Finish();
                return;
            }

            count = transfer.FileCount;

            transfer.OnProgress += OnProgress;

            switch (transfer)
            {
                case SendingTransfer sendingTransfer:
                    countText.Text = GetString(Resource.String.loaderSendCount, transfer.FileCount);
                    abort.Visibility = ViewStates.Visible;
                    sendingTransfer.OnCompleted += Sending_Completed;
                    // The label is first filled with 100% so the first layout measures the widest
                    // value; OnGlobalLayout freezes that width.
                    sent.Text = GetString(Resource.String.loaderSendProgress, 100);
                    icon.SetImageDrawable(GetDrawable(Resource.Drawable.outline_outbox_24));
                    break;
                case ReceivingTransfer receivingTransfer:
                    countText.Text = GetString(Resource.String.loaderReceiveCount, transfer.FileCount);
                    receivingTransfer.OnCompleted += Receiving_Completed;
                    abort.Visibility = ViewStates.Gone;
                    sent.Text = GetString(Resource.String.loaderReceiveProgress, 100);
                    icon.SetImageDrawable(GetDrawable(Resource.Drawable.outline_inbox_24));
                    break;
            }

            // A transfer that completed before its handler was attached has raised its event already.
            if (transfer.IsCompleted)
            {
                Finish();
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Cleared on every resume, not just on the first launch.
            LocalNetworkManager.Instance.IsLoaderScreenNeeded = false;
            // Subscribed on resume and removed on pause, so a disconnect closes only a loader that
            // is in the foreground.
            LocalNetworkManager.Instance.OnClientDisconnected += OnClientDisconnected;
        }

        protected override void OnPause()
        {
            base.OnPause();
            LocalNetworkManager.Instance.OnClientDisconnected -= OnClientDisconnected;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Reported once, when the screen goes, however often the user left it and came back; a
            // screen that closed at once, with no transfer to show, reports nothing.
            if (count > 0)
            {
                // progress == 1 is an exact comparison, so a transfer that stopped at 0.999 counts
                // as unfinished.
                LocalNetworkManager.Instance.Analytics.PreviewSend(progress == 1, count);
            }
        }

        private void OnClientDisconnected()
        {
            RunOnUiThread(() => Finish());
        }

        private void Receiving_Completed(ReceivingTransfer transfer)
        {
            // The handler unsubscribes before closing, so each completion event closes the screen
            // only once.
            transfer.OnCompleted -= Receiving_Completed;
            Finish();
        }

        private void Sending_Completed(SendingTransfer transfer)
        {
            transfer.OnCompleted -= Sending_Completed;
            Finish();
        }

        private void Abort_Click(object sender, EventArgs e)
        {
            new MaterialAlertDialogBuilder(this, Resource.Style.MaterialAlertDialog_Material3)
                .SetMessage(GetString(Resource.String.loaderDialogMessage))
                .SetNegativeButton(GetString(Resource.String.cancel), new EventHandler<global::Android.Content.DialogClickEventArgs>((s, e) => { return; }))
                .SetPositiveButton(GetString(Resource.String.loaderDialogPositveButton), new EventHandler<global::Android.Content.DialogClickEventArgs>((s, e) =>
                {
                    // Only sending transfers can be aborted; the abort button is hidden for
                    // receiving ones.
                    if (transfer is SendingTransfer sending)
                    {
                        sending.Abort();
                    }
                }))
                .Show();
        }

        private void OnProgress(double progress)
        {
            // Stored before the UI update is posted, so OnDestroy sees the latest value even if
            // the post has not run yet.
            this.progress = progress;

            RunOnUiThread(() =>
            {
                progressBar.SetProgress(progress);
                // The cast truncates, so 0.999 shows as 99 and 100 appears only at exactly 1.
                sent.Text = GetString(transfer is SendingTransfer ? Resource.String.loaderSendProgress : Resource.String.loaderReceiveProgress, (int)(100 * progress));
            });
        }

        public void OnGlobalLayout()
        {
            // Removed first, so the width is frozen once and not on every later layout pass.
            sent.ViewTreeObserver.RemoveOnGlobalLayoutListener(this);

            var width = sent.Width;

            // Freezes the width measured for the 100% text, so shorter values such as 5% do not
            // shrink the view.
            sent.LayoutParameters = new LinearLayout.LayoutParams(width, ViewGroup.LayoutParams.WrapContent);

            var text = GetString(Resource.String.loaderSendProgress);

            // True when text follows the last '%' or there is no '%' at all; the label is then
            // right-aligned, and otherwise left-aligned.
            if (text.LastIndexOf("%") < text.Length - 1)
            {
                sent.Gravity = GravityFlags.Right;
            }
            else
            {
                sent.Gravity = GravityFlags.Left;
            }

            sent.Text = GetString(transfer is SendingTransfer ? Resource.String.loaderSendProgress : Resource.String.loaderReceiveProgress, 0);
            // Full opacity is set only after the width is fixed and the text is reset to 0.
            sent.Alpha = 1;
        }
    }
}
