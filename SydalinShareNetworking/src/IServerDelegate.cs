/*
 * Callbacks the server side raises on connection, mirror requests and incoming files.
 */
namespace Sydalin.Share.Networking
{
    public interface IServerDelegate : IWorkerDelegate
    {
        void OnConnected(string deviceName);
        void OnShareMirrorRequested();
        void OnMirroringRequested();
        ReceivingTransferBase OnFilesReceivingStarted(string id, int fileCount, long totalSize);
    }
}
