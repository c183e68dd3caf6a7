/*
 * Shared test doubles and helpers. Desktop wraps a real LocalNetworkServer on loopback and turns
 * each delegate callback into a counter or a one-shot signal. It hands the server a GatedTransfer
 * for incoming files, so a test can hold file headers or cut the connection after a file. Helpers
 * makes temp folders, free ports, seeded data, asynchronous signals and timeouts, and prepares the
 * single LocalNetworkManager. The assembly attribute turns off parallel runs, because every test
 * shares that manager and isolated storage.
 */
using System.IO.IsolatedStorage;
using System.Net;
using System.Net.Sockets;
using Sydalin.Share.Model;
using Sydalin.Share.Networking;
using Sydalin.Share.Tools;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Sydalin.Share.Tests
{
    /// <summary>
    /// The desktop's side as the tests drive it: the project's LocalNetworkServer on 127.0.0.1 with
    /// the delegate that the desktop program hands it.
    /// </summary>
    public class Desktop : IServerDelegate
    {
        /// <summary>
        /// Each Desktop has its own folder and port, so several can exist in one test.
        /// </summary>
        public readonly string Folder = Helpers.TempFolder();
        public readonly int Port = Helpers.FreePort();
        public readonly LocalNetworkServer Server;
        public readonly TaskCompletionSource<string> Connected = Helpers.Signal<string>();
        public readonly TaskCompletionSource<bool> Disconnected = Helpers.Signal<bool>();
        public readonly TaskCompletionSource<bool> ShareRequested = Helpers.Signal<bool>();
        public readonly TaskCompletionSource<ReceivingTransfer> Received = Helpers.Signal<ReceivingTransfer>();
        public int MirrorRequests;
        public int ReceivingStarted;
        /// <summary>
        /// The task that Listen returns runs as long as the session does, and ListenAgain waits on
        /// it.
        /// </summary>
        public Task Listening;

        /// <summary>Runs when the desktop has written a file's last chunk, before it confirms it.</summary>
        public Action FileCompleted;

        /// <summary>Holds the desktop at each file header that it receives while reset.</summary>
        public readonly ManualResetEventSlim FileHeaderGate = new ManualResetEventSlim(true);

        public Desktop()
        {
            // The uid and bundle id given here are what pairing reports to the phone.
            Server = new LocalNetworkServer(IPAddress.Loopback, Port, "desktop-uid", "desktop.bundle", this, new Logger());
            Listening = Server.Listen("connection-1");
        }

        /// <summary>The next file that the desktop writes whole cuts the connection before its confirmation.</summary>
        public void DropAfterNextFile() => FileCompleted = () =>
        {
            // Cleared first, so only one file stops the server.
            FileCompleted = null;
            Server.StopServer();
        };

        /// <summary>Listens again once the cut connection has ended, as the desktop program does.</summary>
        public void ListenAgain()
        {
            // The previous session must end within ten seconds before a new Listen on the same
            // port.
            Assert.True(Listening.Wait(10000));
            Listening = Server.Listen("connection-1");
        }

        /// <summary>
        /// TrySetResult keeps only the first call. Interlocked is used because callbacks arrive on
        /// the server's threads.
        /// </summary>
        public void OnConnected(string deviceName) => Connected.TrySetResult(deviceName);
        public void OnDisconnected() => Disconnected.TrySetResult(true);
        public void OnShareMirrorRequested() => ShareRequested.TrySetResult(true);
        public void OnMirroringRequested() => Interlocked.Increment(ref MirrorRequests);

        public ReceivingTransferBase OnFilesReceivingStarted(string id, int fileCount, long totalSize)
        {
            Interlocked.Increment(ref ReceivingStarted);
            // Every receiving transfer reports into the same Received signal, so only the first
            // completion is kept.
            var transfer = new GatedTransfer(this, Folder, id, fileCount, totalSize);
            transfer.OnCompleted += t => Received.TrySetResult(t);
            return transfer;
        }

        public SendingFile File(string name, int size)
        {
            var path = Folder + name;
            // The seed is the name's length, so the content depends on it: "first.jpg" has 9
            // characters and gets seed 9.
            System.IO.File.WriteAllBytes(path, Helpers.Bytes(size, name.Length));
            // Splits "first.jpg" into the name "first" and the extension "jpg", without the dot.
            return new SendingFile(System.IO.Path.GetFileNameWithoutExtension(name), System.IO.Path.GetExtension(name).TrimStart('.'), path, size);
        }
    }

    public class GatedTransfer : ReceivingTransfer
    {
        private readonly Desktop desktop;

        public GatedTransfer(Desktop desktop, string folder, string id, int fileCount, long totalSize) : base(folder, id, fileCount, totalSize) => this.desktop = desktop;

        protected override string CreateFilePath(string fileId, string extension)
        {
            // Waits at most 2.5 seconds and then goes on, so a gate left reset slows the transfer
            // but cannot hang it.
            desktop.FileHeaderGate.Wait(2500);
            return base.CreateFilePath(fileId, extension);
        }

        /// <summary>
        /// Runs the test's hook in place of the base step; the base FileCompleted is not called.
        /// </summary>
        protected override void FileCompleted(string filePath) => desktop.FileCompleted?.Invoke();
    }

    public static class Helpers
    {
        public static string TempFolder()
        {
            // A Guid makes each folder unique, and the trailing slash lets callers append file
            // names.
            var folder = Path.Combine(Path.GetTempPath(), "sydalin-tests", Guid.NewGuid().ToString("N")) + "/";
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose; stopping the listener frees the port for the test to
            // use.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static byte[] Bytes(int size, int seed)
        {
            var data = new byte[size];
            // A seeded Random gives the same bytes for the same seed and size.
            new Random(seed).NextBytes(data);
            return data;
        }

        /// <summary>
        /// RunContinuationsAsynchronously keeps TrySetResult, when called on a network thread, from
        /// running the test's continuation inline there.
        /// </summary>
        public static TaskCompletionSource<T> Signal<T>() => new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);

        public static async Task<T> Within<T>(this Task<T> task, int milliseconds = 10000)
        {
            // If the delay finishes first, Assert.Same fails the test, though the task itself
            // keeps running. Otherwise, awaiting the task returns its result or rethrows its
            // exception.
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(milliseconds)));
            return await task;
        }

        public static async Task Within(this Task task, int milliseconds = 10000)
        {
            Assert.Same(task, await Task.WhenAny(task, Task.Delay(milliseconds)));
            await task;
        }

        public static async Task Until(Func<bool> condition, int milliseconds = 10000)
        {
            // Polls every 20 ms until the condition holds or the deadline passes.
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                await Task.Delay(20);
            }
        }

        /// <summary>Gives the phone's LocalNetworkManager what the app's Application class sets on it.</summary>
        public static LocalNetworkManager Phone(string folder = null)
        {
            // Deletes the JSON files kept in isolated storage, so state saved by an earlier test
            // does not reach the next one.
            var storage = IsolatedStorageFile.GetUserStoreForApplication();
            foreach (var name in storage.GetFileNames("*.json"))
            {
                storage.DeleteFile(name);
            }
            // Instance is a single shared object, so every test reuses one manager. Only its
            // folder is replaced, and the Analytics is created only the first time.
            var manager = LocalNetworkManager.Instance;
            manager.ReceivedFilesManager = new ReceivedFilesManager(folder ?? TempFolder());
            manager.Analytics ??= new Analytics("1.0", "com.evderia.sydalinshare", "device-1", manager.Logger);
            return manager;
        }

        public static async Task<LocalNetworkManager> PairedPhone(Desktop desktop, string folder = null)
        {
            var phone = Phone(folder);
            // The manager's Connect returns a bool, unlike the client's, which returns the
            // response.
            Assert.True(await phone.Connect("127.0.0.1", desktop.Port, "Test Phone"));
            await desktop.Connected.Task.Within();
            return phone;
        }

        public static async Task Unpair(LocalNetworkManager phone, Desktop desktop)
        {
            phone.Disconnect();
            // Disconnect may finish asynchronously, so the helper polls IsConnected before
            // stopping the server.
            await Until(() => !phone.IsConnected);
            desktop.Server.StopServer();
        }
    }
}
