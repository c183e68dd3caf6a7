// Stands in for the desktop program, which is not in this repo: its side around the project's
// LocalNetworkServer (the delegate, the files it saves and sends, the image it mirrors).
using System.Net;
using Sydalin.Share.Model;
using Sydalin.Share.Networking;
using Sydalin.Share.Tools;

namespace Sydalin.Share.Desktop
{
    public class Desktop : IServerDelegate
    {
        private readonly string folder;
        private readonly LocalNetworkServer server;
        private Task sending = Task.CompletedTask;
        private string mirrorImage;

        public Desktop(IPAddress address, int port, string folder)
        {
            this.folder = folder;
            server = new LocalNetworkServer(address, port, "sydalin-desktop-" + Environment.MachineName, "com.evderia.sydalinshare.desktop", this, new Logger());
        }

        public async Task ListenForever()
        {
            while (true)
            {
                await server.Listen(Guid.NewGuid().ToString());
            }
        }

        public void OnConnected(string deviceName) => Console.WriteLine($"connected: {deviceName}");

        public void OnDisconnected() => Console.WriteLine("disconnected");

        public ReceivingTransferBase OnFilesReceivingStarted(string id, int fileCount, long totalSize)
        {
            Console.WriteLine($"receiving {fileCount} file(s), {totalSize} bytes");
            return new FolderTransfer(folder, id, fileCount, totalSize);
        }

        public void OnMirroringRequested()
        {
            Console.WriteLine("mirror resumed by the phone");
            SendMirror(false);
        }

        public void OnShareMirrorRequested()
        {
            Console.WriteLine("the phone asks to share the mirror");
            SendMirror(true);
        }

        public Task Send(string[] paths)
        {
            var files = paths.Select(File).ToList();
            var transfer = new SendingTransfer(Guid.NewGuid().ToString(), Task.FromResult(files));
            transfer.OnCompleted += t => Console.WriteLine(t.Files.All(f => f.IsCompleted) ? $"sent {t.FileCount} file(s)" : "sending aborted");
            return Enqueue(() => server.Send(transfer));
        }

        public Task Mirror(string path)
        {
            mirrorImage = path;
            return SendMirror(false);
        }

        public Task StopMirror() => Enqueue(async () =>
        {
            await server.StopMirror();
            Console.WriteLine("mirror stopped");
        });

        public bool IsConnected => server.IsConnected;

        /// <summary>
        /// One transfer at a time: a request that comes in while one is on the wire waits for it.
        /// </summary>
        private Task SendMirror(bool isShare)
        {
            if (mirrorImage == null)
            {
                return Task.CompletedTask;
            }
            var transfer = new Networking.MirroringTransfer(Guid.NewGuid().ToString(), File(mirrorImage), isShare);
            return Enqueue(async () =>
            {
                await server.Send(transfer);
                Console.WriteLine(server.IsMirroringPaused && !transfer.IsCompleted ? "mirror paused by the phone" : $"mirrored {Path.GetFileName(mirrorImage)}{(isShare ? " as a share" : "")}");
            });
        }

        private Task Enqueue(Func<Task> work)
        {
            lock (this)
            {
                sending = sending.ContinueWith(_ => work()).Unwrap();
                return sending;
            }
        }

        private static SendingFile File(string path)
        {
            var info = new FileInfo(path);
            return new SendingFile(Path.GetFileNameWithoutExtension(path), info.Extension.TrimStart('.'), info.FullName, info.Length);
        }
    }

    /// <summary>
    /// Writes each file that the phone sends into the desktop's folder.
    /// </summary>
    public class FolderTransfer : ReceivingTransferBase
    {
        private readonly string folder;

        public FolderTransfer(string folder, string id, int fileCount, long totalSize) : base(id, fileCount, totalSize)
        {
            this.folder = folder;
        }

        protected override string CreateFilePath(string fileId, string extension) => Path.Combine(folder, Path.GetFileName(fileId + "." + extension));

        protected override void FileCompleted(string filePath) => Console.WriteLine($"received {filePath}");

        protected override void Completed() => Console.WriteLine($"received {FileCount} file(s)");

        public override void Aborted() => Console.WriteLine("receiving aborted");
    }
}
