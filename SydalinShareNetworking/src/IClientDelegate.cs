/*
 * Callbacks the client side raises for resumed transfers, incoming files, mirroring, desktop
 * details and reconnection; the receiving and mirroring calls return a transfer.
 */
namespace Sydalin.Share.Networking
{
    public interface IClientDelegate : IWorkerDelegate
    {
        void SendingResumed(SendingTransferBase transfer);
        void ReceivingResumed(ReceivingTransferBase transfer);
        ReceivingTransferBase OnFilesReceivingStarted(string id, int fileCount, long totalSize);
        ReceivingTransferBase MirroringStarted(string id, long totalSize, bool isPaused, bool isShare);
        void MirroringEnded();
        void DesktopDataReceived(string desktopUid, string desktopBundleId, string connectionId);
        void Reconnected();
    }
}
