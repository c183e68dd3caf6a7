/*
 * Drives the phone app end to end on a simulated device. Each test builds a Phone, which starts
 * the app at its launcher next to a test Desktop whose LocalNetworkServer plays the desktop side.
 * The test then taps views by id, feeds camera frames, picker results and dialog answers, and
 * waits with Device.Until until the expected activity is on top. Pairing always goes through a QR
 * frame holding "address:port", written by the same QrFrame writer the desktop program uses.
 * Assertions read view text, the bytes of files on both sides, and the Desktop's tasks and
 * counters.
 */
using Android.App;
using Android.Widget;
using Sydalin.Share.Droid.Activities;
using Sydalin.Share.Model;
using Sydalin.Share.Networking;
using Sydalin.Share.Tools;
using Xunit;
using static Sydalin.Share.Tests.Helpers;

namespace Sydalin.Share.Tests
{
    /// <summary>
    /// The phone app started by the stand-in device at its launcher, with the project's
    /// LocalNetworkServer as the desktop.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        /// <summary>
        /// Each Phone owns its own Desktop, so the pairing text in Paired points at this instance's
        /// Port and Dispose stops only this server.
        /// </summary>
        public readonly Desktop Desktop = new Desktop();
        /// <summary>
        /// Starts the app from the assembly that holds SplashActivity; the first test shows that
        /// ConnectActivity is on top right after this.
        /// </summary>
        public readonly Device Device = Device.Start(typeof(SplashActivity).Assembly);

        /// <summary>The frame that the desktop program shows for this pairing text.</summary>
        public static string Qr(string text)
        {
            var path = TempFolder() + "qr.pgm";
            Share.Desktop.QrFrame.Write(text, path);
            return path;
        }

        /// <summary>
        /// Permission is granted before the frame is shown because, as the denied-camera test
        /// shows, ShowCameraFrame throws InvalidOperationException without it. Returns this so that
        /// tests can write new Phone().Paired().
        /// </summary>
        public Phone Paired()
        {
            Device.AnswerPermission(true);
            Device.ShowCameraFrame(Qr($"127.0.0.1:{Desktop.Port}"));
            Device.Until(() => Device.Top is MainActivity);
            return this;
        }

        private List<Android.Views.View> Shown(string id) => Device.Run(() => Device.Shown(id));

        /// <summary>
        /// Gives null when fewer than index + 1 views with this id are shown or the view is not a
        /// TextView. Count gives 0 when none is shown, which the gallery test uses to check that a
        /// button is gone.
        /// </summary>
        public string Text(string id, int index = 0) => (Shown(id).ElementAtOrDefault(index) as TextView)?.Text;

        public int Count(string id) => Shown(id).Count;

        /// <summary>
        /// Pushes files from the desktop to the phone in one SendingTransfer whose file list is an
        /// already finished task. The bool from Wait(10000) is not checked; callers rely on the
        /// later view counts. The phone is back on MainActivity once the loader has closed.
        /// </summary>
        public void Receive(params SendingFile[] files)
        {
            Desktop.Server.Send(new SendingTransfer(Guid.NewGuid().ToString(), Task.FromResult(files.ToList()))).Wait(10000);
            Device.Until(() => Device.Top is MainActivity);
        }

        /// <summary>
        /// LocalNetworkManager.Instance is a static singleton that every test shares, so it is
        /// disconnected first and the next Phone starts unpaired; the device is stopped next, then
        /// the server.
        /// </summary>
        public void Dispose()
        {
            LocalNetworkManager.Instance.Disconnect();
            Device.Stop();
            Desktop.Server.StopServer();
        }
    }

    public class AppTests
    {
        [Fact]
        public void Start_ScanningTheDesktopsCodeOpensTheMainScreen()
        {
            using var phone = new Phone();
            Assert.IsType<ConnectActivity>(phone.Device.Top);
            Assert.Contains("android.permission.CAMERA", phone.Device.Screen());

            phone.Paired();

            // The name that the desktop's Connected task receives from the phone must equal
            // Build.Model.
            Assert.Equal(Android.OS.Build.Model, phone.Desktop.Connected.Task.Result);
            Assert.Equal("Send photos", phone.Text("main_send"));
        }

        [Fact]
        public void Start_ADeniedCameraShowsTheMessage()
        {
            using var phone = new Phone();

            phone.Device.AnswerPermission(false);

            Assert.Equal("Allow the camera in the settings to scan the code.", phone.Text("connect_status"));
            Assert.Throws<InvalidOperationException>(() => phone.Device.ShowCameraFrame(Phone.Qr($"127.0.0.1:{phone.Desktop.Port}")));
        }

        [Fact]
        public void Start_ACodeWhereNothingListensFailsAndTheScreenScansOn()
        {
            using var phone = new Phone();
            phone.Device.AnswerPermission(true);

            phone.Device.ShowCameraFrame(Phone.Qr($"127.0.0.1:{FreePort()}"));
            phone.Device.Until(() => phone.Text("connect_status") == "Could not connect. Scan the code again.");
            Assert.IsType<ConnectActivity>(phone.Device.Top);

            phone.Device.ShowCameraFrame(Phone.Qr($"127.0.0.1:{phone.Desktop.Port}"));
            phone.Device.Until(() => phone.Device.Top is MainActivity);
        }

        [Fact]
        public void SendPhotos_PickedPhotosArriveWholeAtTheDesktop()
        {
            using var phone = new Phone().Paired();
            var source = new Desktop();
            // The third has the first one's name, from another folder.
            var namesake = TempFolder() + "beach.jpg";
            File.WriteAllBytes(namesake, Bytes(4000, 3));
            var photos = new[] { source.File("beach.jpg", 300_000).Path, source.File("hills.png", 5000).Path, namesake };

            phone.Device.Tap("main_send");
            Assert.Contains("GET_CONTENT image/*", phone.Device.Screen());
            phone.Device.Pick(photos);
            phone.Device.Until(() => phone.Device.Top is PreviewActivity && phone.Count("image") == 3);
            Assert.Equal("3 photos selected", phone.Text("selectedPhotos"));

            // Resetting FileHeaderGate holds the desktop before it reads a file, which keeps
            // LoaderActivity on top long enough to catch it; Set releases the transfer.
            phone.Desktop.FileHeaderGate.Reset();
            phone.Device.Tap("sendPhotosButton");
            phone.Device.Until(() => phone.Device.Top is LoaderActivity);
            // The loader is kept because MainActivity is on top by the time the transfer ends; its
            // final "100% sent" text is read from this instance.
            var loader = phone.Device.Top;
            phone.Desktop.FileHeaderGate.Set();
            Assert.True(phone.Desktop.Received.Task.Wait(10000) && phone.Desktop.Received.Task.Result.IsCompleted);
            phone.Device.Until(() => phone.Device.Top is MainActivity);
            Assert.Equal("100% sent", phone.Device.Run(() => loader.FindViewById<TextView>(Droid.Resource.Id.sent).Text));
            Assert.Equal(File.ReadAllBytes(photos[0]), File.ReadAllBytes(phone.Desktop.Folder + "beach.jpg"));
            Assert.Equal(File.ReadAllBytes(photos[1]), File.ReadAllBytes(phone.Desktop.Folder + "hills.png"));
            Assert.Equal(File.ReadAllBytes(photos[2]), File.ReadAllBytes(phone.Desktop.Folder + "beach_1.jpg"));
        }

        [Fact]
        public void SendPhotos_CancellingThePickerSendsNothingAndAbortEndsTheTransfer()
        {
            using var phone = new Phone().Paired();
            var source = new Desktop();

            phone.Device.Tap("main_send");
            // A cancelled picker must leave MainActivity in place and leave no PendingTransfer
            // behind.
            phone.Device.AnswerOtherApp(Result.Canceled, null);
            Assert.IsType<MainActivity>(phone.Device.Top);
            Assert.Null(LocalNetworkManager.Instance.PendingTransfer);

            phone.Desktop.FileHeaderGate.Reset();
            phone.Device.Tap("main_send");
            phone.Device.Pick(source.File("first.jpg", 200_000).Path, source.File("second.jpg", 1000).Path);
            phone.Device.Until(() => phone.Device.Top is PreviewActivity && phone.Count("image") == 2);
            phone.Device.Tap("sendPhotosButton");
            phone.Device.Until(() => phone.Device.Top is LoaderActivity);
            Assert.Equal("Sending 2 files", phone.Text("count"));
            // Abort is confirmed while the desktop is still held at the gate, so the release that
            // follows meets a transfer that is already aborted. The received transfer must end
            // incomplete, and second.jpg must never be written.
            phone.Device.Tap("abort");
            phone.Device.AnswerDialog(true);
            phone.Desktop.FileHeaderGate.Set();

            Assert.False(phone.Desktop.Received.Task.Result.IsCompleted);
            phone.Device.Until(() => phone.Device.Top is MainActivity);
            Assert.False(File.Exists(phone.Desktop.Folder + "second.jpg"));
        }

        [Fact]
        public void Resume_ASendCutBeforeTheLastFilesConfirmationEndsOnceAt100PercentInTheLoaderAfterTheNextScan()
        {
            using var phone = new Phone().Paired();
            var source = new Desktop();
            var photos = new[] { source.File("first.jpg", 200_000), source.File("second.jpg", 3000) };
            phone.Device.Tap("main_send");
            phone.Device.Pick(photos.Select(p => p.Path).ToArray());
            phone.Device.Until(() => phone.Device.Top is PreviewActivity && phone.Count("image") == 2);

            // The first file is confirmed; the cut comes before the last file's confirmation.
            phone.Desktop.FileCompleted = phone.Desktop.DropAfterNextFile;
            phone.Device.Tap("sendPhotosButton");
            phone.Device.Until(() => phone.Device.Top is ConnectActivity);
            // ListenAgain lets the same Desktop, with the same Port and folder, accept the phone's
            // new connection; without it the rescan below would have nothing to reach.
            phone.Desktop.ListenAgain();
            phone.Desktop.FileHeaderGate.Reset();
            phone.Device.ShowCameraFrame(Phone.Qr($"127.0.0.1:{phone.Desktop.Port}"));
            phone.Device.Until(() => phone.Device.Top is LoaderActivity);
            var loader = phone.Device.Top;
            phone.Desktop.FileHeaderGate.Set();

            Assert.True(phone.Desktop.Received.Task.Wait(10000));
            phone.Device.Until(() => phone.Device.Top is MainActivity);
            Assert.Equal("100% sent", phone.Device.Run(() => loader.FindViewById<TextView>(Droid.Resource.Id.sent).Text));
            // The resumed send must continue the first receiving transfer: one ReceivingStarted,
            // and both files whole in the folder.
            Assert.Equal(1, phone.Desktop.ReceivingStarted);
            Assert.Equal(File.ReadAllBytes(photos[0].Path), File.ReadAllBytes(phone.Desktop.Folder + "first.jpg"));
            Assert.Equal(File.ReadAllBytes(photos[1].Path), File.ReadAllBytes(phone.Desktop.Folder + "second.jpg"));
        }

        [Fact]
        public void Stall_OfTheDesktopLeavesTheMainScreenWhichComesBackWithTheLink()
        {
            using var phone = new Phone().Paired();
            var transfer = new SendingTransfer("stalled", Task.FromResult(new List<SendingFile> { phone.Desktop.File("one.jpg", 150_000) }));
            var held = new ManualResetEventSlim();
            // Blocking OnProgress holds the server's send for up to 10 s. The phone must treat the
            // silence as a lost link and show ConnectActivity.
            transfer.OnProgress += _ => held.Wait(10000);

            var sending = phone.Desktop.Server.Send(transfer);
            phone.Device.Until(() => phone.Device.Top is ConnectActivity);
            // Once the send is released and completes, the phone must return to MainActivity by
            // itself, with no new scan.
            held.Set();
            Assert.True(sending.Wait(10000));
            phone.Device.Until(() => phone.Device.Top is MainActivity);
        }

        [Fact]
        public void ReceiveFiles_TheLoaderFollowsThemAndTheGalleryListsThem()
        {
            using var phone = new Phone().Paired();
            var files = new List<SendingFile> { phone.Desktop.File("one.jpg", 150_000), phone.Desktop.File("two.jpg", 2000) };
            var transfer = new SendingTransfer("incoming", Task.FromResult(files));
            var held = new ManualResetEventSlim();
            // Each progress step waits up to 2 s, so the loader stays up long enough to read
            // "Receiving 2 files".
            transfer.OnProgress += _ => held.Wait(2000);

            var sending = phone.Desktop.Server.Send(transfer);
            phone.Device.Until(() => phone.Device.Top is LoaderActivity);
            Assert.Equal("Receiving 2 files", phone.Text("count"));
            held.Set();
            sending.Wait(10000);
            phone.Device.Until(() => phone.Device.Top is MainActivity);

            phone.Device.Tap("main_gallery");
            // Both files land in one gallery group titled "now", saved under the app's external
            // Pictures/storage folder.
            Assert.Equal(1, phone.Count("title_text"));
            Assert.Equal("now", phone.Text("title_text"));
            var folder = Path.Combine(phone.Device.ExternalFilesFolder, "Pictures", "storage");
            Assert.Equal(File.ReadAllBytes(files[0].Path), File.ReadAllBytes(Path.Combine(folder, "one.jpg")));
            Assert.Contains(Path.Combine(folder, "two.jpg"), phone.Device.Screen());
            Assert.Equal(2, phone.Count("photo_image"));
        }

        [Fact]
        public void Gallery_SelectsSharesDeletesAndPreviews()
        {
            using var phone = new Phone().Paired();
            phone.Receive(phone.Desktop.File("a.jpg", 100), phone.Desktop.File("b.jpg", 100), phone.Desktop.File("c.jpg", 100));
            phone.Device.Tap("main_gallery");
            Assert.Equal(3, phone.Count("photo_image"));
            // This is the toolbar line of Device.Screen(). Selection mode hides it, so it shows
            // whether the gallery is in selection mode.
            const string toolbar = "gallery_toolbar Toolbar \"Imported images\" navigation ic_arrow_back";
            Assert.Contains(toolbar, phone.Device.Screen());

            // Deselecting the only selected photo leaves selection mode and brings the toolbar back.
            phone.Device.Tap("gallery_select");
            Assert.DoesNotContain(toolbar, phone.Device.Screen());
            // Tapping the same photo twice selects it and then deselects it; with nothing
            // selected, selection mode ends.
            phone.Device.Tap("photo_image", 1);
            phone.Device.Tap("photo_image", 1);
            Assert.Contains(toolbar, phone.Device.Screen());

            phone.Device.Tap("gallery_select");
            phone.Device.Tap("photo_image", 1);
            // Sharing one selected photo opens PreviewActivity with that single image. Its send
            // button opens a SEND_MULTIPLE chooser with a content URI for storage/b.jpg.
            phone.Device.Tap("gallery_share");
            Assert.IsType<PreviewActivity>(phone.Device.Top);
            Assert.Equal(1, phone.Count("image"));
            phone.Device.Tap("sendPhotosButton");
            var shared = phone.Device.Run(() => phone.Device.OtherApp.Describe());
            Assert.Matches("^chooser for android.intent.action.SEND_MULTIPLE image/jpeg content://com.evderia.sydalinshare/external_files/Pictures/storage/b.jpg$", shared);
            phone.Device.AnswerOtherApp(Result.Canceled, null);
            phone.Device.Back();
            Assert.Contains(toolbar, phone.Device.Screen());

            phone.Device.Tap("gallery_select");
            // Deletes a.jpg from disk. The remaining photos move up, so index 0 is now b.jpg.
            phone.Device.Tap("photo_image", 0);
            phone.Device.Tap("gallery_delet");
            Assert.Equal(2, phone.Count("photo_image"));
            Assert.False(File.Exists(Path.Combine(phone.Device.ExternalFilesFolder, "Pictures", "storage", "a.jpg")));

            // Outside selection mode, tapping a photo opens PreviewActivity for that photo alone.
            // Its deleteButton removes the photo and returns to the gallery.
            phone.Device.Tap("photo_image", 0);
            Assert.IsType<PreviewActivity>(phone.Device.Top);
            phone.Device.Tap("sendPhotosButton");
            Assert.EndsWith("storage/b.jpg", phone.Device.Run(() => phone.Device.OtherApp.Describe()));
            phone.Device.AnswerOtherApp(Result.Canceled, null);
            phone.Device.Tap("deleteButton");
            phone.Device.Until(() => phone.Device.Top is GalleryActivity);
            Assert.Equal(1, phone.Count("photo_image"));

            phone.Device.Tap("photo_image", 0);
            phone.Device.Tap("deleteButton");
            phone.Device.Until(() => phone.Device.Top is GalleryActivity);
            // Deleting the last photo shows the empty text and removes the select button, so its
            // count is 0.
            Assert.Equal("No imported images yet", phone.Text("gallery_empty"));
            Assert.Equal(0, phone.Count("gallery_select"));
        }

        [Fact]
        public void Mirror_ShowsSharesPausesResumesAndStops()
        {
            using var phone = new Phone().Paired();
            var image = phone.Desktop.File("screen.jpg", 3000);
            // Sends one MirroringTransfer of the same image and waits up to 10 s; isShare marks
            // the desktop's answer to a share request.
            void Mirror(bool isShare = false) => phone.Desktop.Server.Send(new Networking.MirroringTransfer(Guid.NewGuid().ToString(), image, isShare)).Wait(10000);

            Mirror();
            // The first mirror opens MirrorActivity with exactly one image and no message view.
            phone.Device.Until(() => phone.Device.Top is MirrorActivity && phone.Count("image") == 1);
            Assert.Equal(0, phone.Count("message"));

            phone.Device.Tap("share");
            // The test sends another mirror after the share tap and only then waits for
            // ShareRequested, so the desktop learns of the tap during a mirror exchange.
            Mirror();
            Assert.True(phone.Desktop.ShareRequested.Task.Wait(5000));
            // The share answer is saved under Pictures/cache and offered through a SEND chooser;
            // the bytes must match the desktop's image.
            Mirror(isShare: true);
            phone.Device.Until(() => phone.Device.OtherApp != null);
            var shared = phone.Device.Run(() => phone.Device.OtherApp.Describe());
            Assert.Matches("^chooser for android.intent.action.SEND image/jpeg content://com.evderia.sydalinshare/external_files/Pictures/cache/.*\\.jpg$", shared);
            Assert.Equal(File.ReadAllBytes(image.Path), File.ReadAllBytes(Path.Combine(phone.Device.ExternalFilesFolder, "Pictures", "cache", Path.GetFileName(shared))));
            phone.Device.AnswerOtherApp(Result.Canceled, null);
            // Cancelling the chooser makes the phone ask for mirroring again. Until from Helpers
            // returns a task, and Wait blocks on it until MirrorRequests reaches 1.
            Until(() => phone.Desktop.MirrorRequests == 1).Wait();

            phone.Device.Back();
            Assert.IsType<MainActivity>(phone.Device.Top);
            // With the phone back on MainActivity, a new mirror leaves the server paused until
            // main_mirror asks for mirroring again, which is request 2.
            Mirror();
            Assert.True(phone.Desktop.Server.IsMirroringPaused);
            phone.Device.Tap("main_mirror");
            Until(() => phone.Desktop.MirrorRequests == 2).Wait();
            Assert.False(phone.Desktop.Server.IsMirroringPaused);

            // Stopping the mirror from the desktop must bring the phone back to MainActivity.
            phone.Desktop.Server.StopMirror().Wait();
            phone.Device.Until(() => phone.Device.Top is MainActivity);
        }

        [Fact]
        public void ReviewMode_ShowsTheDemoFilesWithoutANetworkUntilBack()
        {
            using var phone = new Phone();
            phone.Device.AnswerPermission(true);

            // The pairing text "test.review:0" opens MainActivity with no network. Connected
            // neither completes nor faults, and the gallery shows three demo assets.
            phone.Device.ShowCameraFrame(Phone.Qr("test.review:0"));
            phone.Device.Until(() => phone.Device.Top is MainActivity);
            Assert.Null(phone.Desktop.Connected.Task.Exception);
            Assert.False(phone.Desktop.Connected.Task.IsCompleted);
            phone.Device.Tap("main_gallery");
            Assert.Equal(3, phone.Count("photo_image"));
            Assert.Contains("file:///android_asset/demo3.jpg", phone.Device.Screen());

            // Two Backs leave review mode for ConnectActivity, with no connection and no saved
            // file groups left in the shared manager.
            phone.Device.Back();
            phone.Device.Back();
            Assert.IsType<ConnectActivity>(phone.Device.Top);
            Assert.False(LocalNetworkManager.Instance.IsConnected);
            Assert.Empty(LocalNetworkManager.Instance.ReceivedFilesManager.SavedFilesGroups);
        }

        [Fact]
        public void Disconnect_TheDesktopStoppingReturnsToTheConnectScreenWhichScansAgain()
        {
            using var phone = new Phone().Paired();

            // Stopping the server must send the phone back to ConnectActivity.
            phone.Desktop.Server.StopServer();
            phone.Device.Until(() => phone.Device.Top is ConnectActivity);

            // A second Desktop with its own port shows that scanning works again after a
            // disconnect. It is stopped by hand because Phone.Dispose stops only its own Desktop's
            // server.
            var desktop = new Desktop();
            phone.Device.ShowCameraFrame(Phone.Qr($"127.0.0.1:{desktop.Port}"));
            phone.Device.Until(() => phone.Device.Top is MainActivity);
            Assert.Equal(Android.OS.Build.Model, desktop.Connected.Task.Result);
            desktop.Server.StopServer();
        }
    }
}
