/*
 * Pairs the phone side with a real LocalNetworkServer over loopback and checks pairing, disconnect
 * detection both ways, failed connects, file transfers each way, mirroring, resuming after a cut,
 * aborting and the demo host. Each test builds its own Desktop on a fresh port and folder and
 * pairs through the Helpers. It waits on one-shot signals through Within, so a hang fails after
 * ten seconds instead of blocking. It ends with Unpair, so the single LocalNetworkManager.Instance
 * is disconnected before the next test starts.
 */
using System.Net;
using System.Net.Sockets;
using Nito.AsyncEx;
using Sydalin.Share.Model;
using Sydalin.Share.Networking;
using Sydalin.Share.Tools;
using Xunit;
using static Sydalin.Share.Tests.Helpers;

namespace Sydalin.Share.Tests
{
    public class NetworkingTests
    {
        /// <summary>
        /// Bare delegate for LocalNetworkClient that records only the disconnect. It returns null
        /// for incoming transfers and does nothing on the other callbacks, so tests that use it
        /// send no files.
        /// </summary>
        class ClientDelegate : IClientDelegate
        {
            /// <summary>
            /// TrySetResult lets a repeated disconnect call pass without throwing; only the first
            /// one resolves the signal.
            /// </summary>
            public readonly TaskCompletionSource<bool> Disconnected = Signal<bool>();
            public void OnDisconnected() => Disconnected.TrySetResult(true);
            public void SendingResumed(SendingTransferBase transfer) { }
            public void ReceivingResumed(ReceivingTransferBase transfer) { }
            public ReceivingTransferBase OnFilesReceivingStarted(string id, int fileCount, long totalSize) => null;
            public ReceivingTransferBase MirroringStarted(string id, long totalSize, bool isPaused, bool isShare) => null;
            public void MirroringEnded() { }
            public void DesktopDataReceived(string desktopUid, string desktopBundleId, string connectionId) { }
            public void Reconnected() { }
        }

        [Fact]
        public async Task Pairing_AnswersWithTheDesktopsIdentityAndTellsItTheDeviceName()
        {
            var desktop = new Desktop();
            var phone = new ClientDelegate();
            var client = new LocalNetworkClient(phone, new Logger());

            // The expected tuple is the uid and bundle id that Desktop passes to its server's
            // constructor, plus the id that it passes to Listen.
            var response = await client.Connect("127.0.0.1", desktop.Port, "Test Phone").Within();

            Assert.Equal(("desktop-uid", "desktop.bundle", "connection-1"), (response.DesktopUID, response.DesktopBundleId, response.ConnectionId));
            // The device name given to Connect must reach the desktop's OnConnected.
            Assert.Equal("Test Phone", await desktop.Connected.Task.Within());
            Assert.True(client.IsConnected);

            // Disconnect detection both ways: the phone closing reaches the desktop's delegate,
            // and the desktop stopping reaches the phone's.
            client.DisconnectClient();
            await desktop.Disconnected.Task.Within();

            // A new desktop, delegate and client, so the phone's Disconnected signal below can
            // only come from StopServer.
            var second = new Desktop();
            phone = new ClientDelegate();
            client = new LocalNetworkClient(phone, new Logger());
            await client.Connect("127.0.0.1", second.Port, "Test Phone").Within();
            // Stopping the server is the desktop-side close: the phone's delegate must hear it,
            // and IsConnected must turn false.
            second.Server.StopServer();
            await phone.Disconnected.Task.Within();
            Assert.False(client.IsConnected);

            // A desktop that listens from a thread with a synchronization context, such as its UI
            // thread, goes on reading after the pairing.
            using var ui = new AsyncContextThread();
            var third = await ui.Factory.StartNew(() => new Desktop());
            client = new LocalNetworkClient(new ClientDelegate(), new Logger());
            await client.Connect("127.0.0.1", third.Port, "Test Phone").Within();
            client.DisconnectClient();
            await third.Disconnected.Task.Within();
        }

        [Fact]
        public async Task Connect_ToAPortWhereNothingListensOrThatClosesUnanswered_FailsWithinTheLimit()
        {
            // FreePort stops its listener before returning, so nothing listens on that port and
            // the manager's Connect must return false.
            var phone = Phone();
            var started = DateTime.UtcNow;

            Assert.False(await phone.Connect("127.0.0.1", FreePort(), "Test Phone"));
            // The six-second bound checks that a refused connect gives up on its own, well inside
            // the ten seconds Within would allow.
            Assert.True(DateTime.UtcNow - started < TimeSpan.FromSeconds(6));
            Assert.False(phone.IsConnected);

            // A server that closes the connection before it answers.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            listener.AcceptTcpClientAsync().ContinueWith(accepted => accepted.Result.Close());
            Assert.Null(await new LocalNetworkClient(new ClientDelegate(), new Logger()).Connect("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port, "Test Phone").Within());
            listener.Stop();
        }

        [Fact]
        public async Task SendingFile_ThatEndsBeforeItsSizeOrWhoseChunkFailsIsNotCompleted()
        {
            // TempFolder ends in a slash, so file names are appended directly.
            var path = TempFolder() + "short.jpg";
            File.WriteAllBytes(path, Bytes(1000, 1));
            var sentChunks = new List<int>();

            // The declared size is 5000 but the file holds 1000 bytes. The callback records each
            // chunk's count, and only one 1000-byte chunk arrives, after which the data ends short
            // of its size. Task.Yield makes the callback finish asynchronously.
            var shorter = new SendingFile("short", "jpg", path, 5000);
            await shorter.Send(async (id, chunk, count) => { await Task.Yield(); sentChunks.Add(count); return true; }, null).Within();
            Assert.False(shorter.IsCompleted);
            Assert.Equal(new[] { 1000 }, sentChunks);

            // The size now matches the file, but the callback reports the chunk as not delivered
            // by returning false, so the file must not count as completed.
            var failing = new SendingFile("short", "jpg", path, 1000);
            await failing.Send((id, chunk, count) => Task.FromResult(false), null).Within();
            Assert.False(failing.IsCompleted);
        }

        [Fact]
        public async Task PhoneToDesktop_FilesArriveWholeWithProgressAndCompletionOnBothSides()
        {
            // The second Desktop, source, serves only as a folder that holds the outgoing files.
            // Its own server is never paired.
            var desktop = new Desktop();
            var phone = await PairedPhone(desktop);
            var source = new Desktop();
            var files = new List<SendingFile> { source.File("first.jpg", 250_000), source.File("second.png", 1234) };
            // The file list is handed over as a task, here one that has already finished.
            var transfer = new SendingTransfer("transfer-1", Task.FromResult(files));
            var progress = new List<double>();
            var sent = Signal<bool>();
            transfer.OnProgress += progress.Add;
            transfer.OnCompleted += _ => sent.TrySetResult(true);

            // Completion is checked through OnCompleted and the desktop's Received signal, because
            // each side reports it separately.
            await phone.Send(transfer);

            await sent.Task.Within();
            var received = await desktop.Received.Task.Within();
            Assert.True(received.IsCompleted);
            // Progress is a fraction that must end at exactly 1.
            Assert.Equal(1, progress.Last());
            // The desktop saves each file under its SendingFile name and extension, and the bytes
            // must match the source byte for byte.
            Assert.Equal(File.ReadAllBytes(files[0].Path), File.ReadAllBytes(desktop.Folder + "first.jpg"));
            Assert.Equal(File.ReadAllBytes(files[1].Path), File.ReadAllBytes(desktop.Folder + "second.png"));
            await Unpair(phone, desktop);
        }

        [Fact]
        public async Task DesktopToPhone_FilesLandInOneSavedGroupThatANewManagerReadsBack()
        {
            var desktop = new Desktop();
            // The folder already holds a photo.jpg, so the incoming photo.jpg collides with it.
            var folder = TempFolder();
            File.WriteAllText(folder + "photo.jpg", "taken");
            var phone = await PairedPhone(desktop, folder);
            var started = 0;
            // Counted once per transfer, not once per file.
            phone.OnReceivingStarted += () => started++;
            var files = new List<SendingFile> { desktop.File("photo.jpg", 150_000), desktop.File("other.jpg", 10) };

            // The assertions follow the desktop's Send with no signal in between, so they rely on
            // the phone having saved the group by the time the Send finishes.
            await desktop.Server.Send(new SendingTransfer("transfer-2", Task.FromResult(files))).Within();

            Assert.Equal(1, started);
            var group = Assert.Single(phone.ReceivedFilesManager.SavedFilesGroups);
            // Files keep their sending order. The colliding name gets a _1 suffix, and the
            // existing file keeps its content.
            Assert.Equal(new[] { folder + "photo_1.jpg", folder + "other.jpg" }, group.Files.Select(f => f.Path));
            Assert.Equal(File.ReadAllBytes(files[0].Path), File.ReadAllBytes(folder + "photo_1.jpg"));
            Assert.Equal("taken", File.ReadAllText(folder + "photo.jpg"));
            Assert.True(phone.ReceivedFilesManager.IsNewFilesAvailable);
            // A manager built anew on the same folder must read back the same group, so the group
            // outlives the manager that saved it.
            var reread = new ReceivedFilesManager(folder);
            Assert.Equal(group.Files.Select(f => f.Path), Assert.Single(reread.SavedFilesGroups).Files.Select(f => f.Path));
            await Unpair(phone, desktop);
        }

        [Fact]
        public async Task Mirror_ShowsPausesResumesSharesAndEnds()
        {
            var desktop = new Desktop();
            var phone = await PairedPhone(desktop);
            // Model.MirroringTransfer is what the phone shows (Data, Extension, IsShare).
            // Networking.MirroringTransfer is what the desktop sends.
            var shown = new List<Model.MirroringTransfer>();
            var ended = Signal<bool>();
            var mirroringStarted = 0;
            phone.ReceivedFilesManager.OnMirrorCompleted += shown.Add;
            phone.ReceivedFilesManager.OnMirrorEnded += () => ended.TrySetResult(true);
            phone.OnMirroringStarted += () => mirroringStarted++;
            var image = desktop.File("screen.jpg", 200_000);
            // Each call makes a new Guid id, so every send is a separate transfer of the same
            // image file.
            Networking.MirroringTransfer Mirror(bool isShare = false) => new Networking.MirroringTransfer(Guid.NewGuid().ToString(), image, isShare);

            await desktop.Server.Send(Mirror()).Within();
            var first = Assert.Single(shown);
            Assert.Equal(File.ReadAllBytes(image.Path), first.Data);
            Assert.Equal(("jpg", false), (first.Extension, first.IsShare));
            Assert.Equal(1, mirroringStarted);

            // A pause rides on the confirmation of the image in flight; after it the desktop sends
            // no more.
            await phone.PauseMirror();
            await desktop.Server.Send(Mirror()).Within();
            // The pause comes back with this send's confirmation, so the server is paused once the
            // send finishes.
            Assert.True(desktop.Server.IsMirroringPaused);
            // While the server is paused, this send shows nothing on the phone. The list still
            // holds only the first image, as the same object.
            await desktop.Server.Send(Mirror()).Within();
            Assert.Single(shown);
            Assert.Same(first, shown[0]);

            await phone.ResumeMirror();
            // The resume reaches the desktop as a mirroring request. Nothing signals it, so the
            // test polls until the counter reaches 1 and the pause flag clears.
            await Until(() => desktop.MirrorRequests == 1 && !desktop.Server.IsMirroringPaused);

            // A share request rides on the confirmation of the next image, and the desktop answers
            // with the image as a share.
            await phone.ShareMirror();
            await desktop.Server.Send(Mirror()).Within();
            // The share request arrives through OnShareMirrorRequested after the image sent just
            // before.
            await desktop.ShareRequested.Task.Within();
            await desktop.Server.Send(Mirror(isShare: true)).Within();
            // Three images are shown: the first, the one after the resume, and the share. The
            // images sent while paused are not among them.
            Assert.Equal(new[] { false, false, true }, shown.Select(t => t.IsShare));
            Assert.Equal(File.ReadAllBytes(image.Path), shown.Last().Data);

            // Stopping the mirror must raise OnMirrorEnded and leave no last completed mirror
            // behind.
            await desktop.Server.StopMirror();
            await ended.Task.Within();
            Assert.Null(phone.ReceivedFilesManager.GetLastCompletedMirror());
            await Unpair(phone, desktop);
        }

        [Fact]
        public async Task Resume_ADropBeforeTheLastFilesConfirmationSendsThatFileAgainAndEndsAtFullProgress()
        {
            var desktop = new Desktop();
            var phone = await PairedPhone(desktop);
            var source = new Desktop();
            var files = new List<SendingFile> { source.File("first.jpg", 250_000), source.File("second.png", 1234) };
            var transfer = new SendingTransfer("transfer-resumed", Task.FromResult(files));
            var sent = Signal<bool>();
            var progress = 0.0;
            transfer.OnProgress += p => progress = p;
            transfer.OnCompleted += _ => sent.TrySetResult(true);
            // The first file is confirmed; the cut comes before the last file's confirmation.
            desktop.FileCompleted = desktop.DropAfterNextFile;

            // Send returns with the connection cut, so the phone reports that it is not connected
            // while the transfer is still unfinished.
            await phone.Send(transfer).Within();
            Assert.False(phone.IsConnected);
            // ListenAgain waits for the old session to end, then listens on the same port with the
            // same connection id. After the reconnect, the phone resumes the transfer by itself,
            // with no second Send.
            desktop.ListenAgain();
            Assert.True(await phone.Connect("127.0.0.1", desktop.Port, "Test Phone"));

            await sent.Task.Within();
            // Progress ends at exactly 1, even though one file went out twice.
            Assert.Equal(1, progress);
            Assert.True((await desktop.Received.Task.Within()).IsCompleted);
            // The resumed transfer continues the desktop's existing receiving transfer instead of
            // starting a new one, so OnFilesReceivingStarted ran only once.
            Assert.Equal(1, desktop.ReceivingStarted);
            Assert.Equal(File.ReadAllBytes(files[0].Path), File.ReadAllBytes(desktop.Folder + "first.jpg"));
            Assert.Equal(File.ReadAllBytes(files[1].Path), File.ReadAllBytes(desktop.Folder + "second.png"));
            await Unpair(phone, desktop);
        }

        [Fact]
        public async Task Abort_DuringASend_EndsInTheReceiversAborted()
        {
            var desktop = new Desktop();
            var phone = await PairedPhone(desktop);
            var source = new Desktop();
            var files = new List<SendingFile> { source.File("big.jpg", 400_000), source.File("never.jpg", 1000) };
            var transfer = new SendingTransfer("transfer-3", Task.FromResult(files));
            // Abort runs on the first progress report, so the transfer is cut during the first
            // file.
            transfer.OnProgress += _ => transfer.Abort();

            await phone.Send(transfer).Within();

            var received = await desktop.Received.Task.Within();
            // The receiver ends its transfer as not completed, yet still reports it through
            // Received. The sender counts an aborted transfer as completed, and the second file is
            // never created.
            Assert.False(received.IsCompleted);
            Assert.True(transfer.IsCompleted);
            Assert.False(File.Exists(desktop.Folder + "never.jpg"));
            await Unpair(phone, desktop);
        }

        [Fact]
        public async Task ReviewHost_ConnectsWithoutANetworkToTheDemoFilesUntilDisconnect()
        {
            var phone = Phone();
            var disconnected = 0;
            phone.OnClientDisconnected += () => disconnected++;

            // The demo host connects with port 0 and no socket. The phone shows one saved group of
            // three demo files, listed by bare names.
            Assert.True(await phone.Connect("test.review", 0, "Test Phone"));
            Assert.True(phone.IsConnected);
            Assert.True(phone.IsReview);
            var demo = Assert.Single(phone.ReceivedFilesManager.SavedFilesGroups);
            Assert.Equal(new[] { "demo1.jpg", "demo2.jpg", "demo3.jpg" }, demo.Files.Select(f => f.Path));

            // Disconnecting clears the demo group and the flags, and raises OnClientDisconnected
            // exactly once.
            phone.Disconnect();
            Assert.Empty(phone.ReceivedFilesManager.SavedFilesGroups);
            Assert.False(phone.IsConnected);
            Assert.False(phone.IsReview);
            Assert.Equal(1, disconnected);
        }
    }
}
