/*
 * Wraps a single LocalNetworkClient behind a lazily created shared instance, forwarding connect,
 * send and mirroring commands to it and turning its delegate callbacks into events for the rest of
 * the app. Incoming file and mirror transfers are handed to ReceivedFilesManager. That manager has
 * to be assigned before the receiving callbacks or the demo path in Connect run, because those
 * paths use it without null checks. Connection state such as IsDisconnected, ConnectionId and
 * IsReview is updated from those callbacks.
 */
using System;
using Sydalin.Share.Model;
using Sydalin.Share.Networking;
using Sydalin.Share.Networking.Model;
using System.Threading.Tasks;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Sydalin.Share.Tools
{
    public class LocalNetworkManager : IClientDelegate, IWorkerDelegate
    {
        public ReceivedFilesManager ReceivedFilesManager { get; set; }

        /// <summary>
        /// Backing field for Instance, created on first access and then reused.
        /// </summary>
        private static LocalNetworkManager instance;

        public static LocalNetworkManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LocalNetworkManager();
                }
                return instance;
            }
        }

        public event Action OnClientDisconnected;

        public event Action OnClientReconnected;

        public event Action OnReceivingStarted;

        public event Action OnTransferActivated;

        public event Action OnMirroringStarted;

        public event Action OnServerPauseMirroring;

        /// <summary>
        /// Created once in the constructor and never replaced, so every command and state query
        /// goes to the same client.
        /// </summary>
        readonly LocalNetworkClient client;

        /// <summary>
        /// Comparing with true gives false when client is null, instead of a nullable bool.
        /// </summary>
        public bool IsConnected => client?.IsConnected == true;

        public bool IsTransferActive => client?.IsTransferActive == true;

        public SendingTransfer PendingTransfer { get; set; }

        public bool IsMirroringPaused => client.IsMirroringPaused;

        /// <summary>
        /// Set by OnDisconnected and cleared by Reconnected, so it reflects only the latest of
        /// those two callbacks.
        /// </summary>
        public bool IsDisconnected { get; private set; }

        public Logger Logger { get; }

        public Analytics Analytics { get; set; }

        public bool IsReview { get; private set; }

        public string ConnectionId { get; private set; }

        public bool IsLoaderScreenNeeded { get; set; }

        private LocalNetworkManager()
        {
            Logger = new Logger();
            // The client gets this manager as its delegate, which is how the callback methods
            // below are invoked.
            client = new LocalNetworkClient(this, Logger);
        }

        public async Task<bool> Connect(string ip, int port, string deviceName)
        {
            try
            {
                // This exact address skips the network entirely: the client switches to demo mode,
                // demo files are added and the call reports success.
                if (ip == "test.review")
                {
                    client.SetDemoMode();
                    IsReview = true;
                    ReceivedFilesManager.AddDemoFiles();
                    return true;
                }

                // Races the connect against a five-second timer. If the timer finishes first,
                // false is returned and the connect task is not awaited further.
                var delay = Task.Delay(5000);
                var connectTask = client.Connect(ip, port, deviceName);
                await Task.WhenAny(delay, connectTask);

                if (connectTask.IsCompleted)
                {
                    // A completed connect counts as success only when its result is non-null. A
                    // faulted connect throws here and reaches the catch, which returns false.
                    return (await connectTask) != null;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public void Disconnect()
        {
            client?.DisconnectClient();
            // Also undoes the demo setup, and runs even when no demo connection was made.
            ReceivedFilesManager?.RemoveDemoFiles();
            IsReview = false;
        }

        public async Task Send(SendingTransfer transfer)
        {
            try
            {
                // Exceptions from the client are logged and swallowed, so callers cannot tell from
                // the returned task whether sending failed.
                await client.Send(transfer);
            }
            catch (Exception e)
            {
                Logger.LogException(e, "send files");
            }
        }

        public TransferBase GetCurrentTransfer()
        {
            return client?.GetCurrentTransfer();
        }

        public void OnDisconnected()
        {
            IsDisconnected = true;
            OnClientDisconnected?.Invoke();
        }

        public ReceivingTransferBase OnFilesReceivingStarted(string id, int fileCount, long totalSize)
        {
            OnReceivingStarted?.Invoke();
            // The returned object is what the client uses to track this incoming transfer.
            return ReceivedFilesManager.ReceiveFiles(id, fileCount, totalSize);
        }

        public void OnServerRequestToPauseMirroring()
        {
            OnServerPauseMirroring?.Invoke();
        }

        /// <summary>
        /// Both resume callbacks ignore the transfer and behave like TransferActivated.
        /// </summary>
        public void SendingResumed(SendingTransferBase transfer) => TransferActivated();

        public void ReceivingResumed(ReceivingTransferBase transfer) => TransferActivated();

        public void TransferActivated()
        {
            // Set here and never cleared in this class; consumers reset it through the public
            // setter.
            IsLoaderScreenNeeded = true;
            OnTransferActivated?.Invoke();
        }

        public ReceivingTransferBase MirroringStarted(string id, long totalSize, bool isPaused, bool isShare = false)
        {
            // A mirror that starts paused is still registered, but raises no event. For example,
            // isPaused true raises nothing yet still calls ReceiveMirror(id, totalSize, true,
            // isShare).
            if (!isPaused)
            {
                OnMirroringStarted?.Invoke();
            }
            return ReceivedFilesManager.ReceiveMirror(id, totalSize, isPaused, isShare);
        }

        public void MirroringEnded()
        {
            ReceivedFilesManager.MirrorEnded();
        }

        public async Task PauseMirror()
        {
            try
            {
                // Pausing happens only once a completed mirror exists; otherwise the call does
                // nothing.
                if (ReceivedFilesManager.GetLastCompletedMirror() != null)
                {
                    client.PauseMirror();
                }
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public async Task ResumeMirror()
        {
            try
            {
                await client.ResumeMirror();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        public async Task ShareMirror()
        {
            try
            {
                client.ShareMirror();
            }
            catch
            {
                // ignored
            }
        }

        public void Reconnected()
        {
            IsDisconnected = false;
            OnClientReconnected?.Invoke();
        }

        public void DesktopDataReceived(string desktopUid, string desktopBundleId, string connectionId)
        {
            // Kept for later reads. Analytics must be assigned before this callback, since the
            // next line dereferences it.
            ConnectionId = connectionId;
            Analytics.OnConnected(desktopUid, desktopBundleId, connectionId);
        }
    }
}
