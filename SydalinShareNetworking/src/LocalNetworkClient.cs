/*
 * Runs the device side of a local-network link to a desktop: it opens a TCP connection, sends a
 * connection request and waits until the response arrives or the read loop ends. Incoming messages
 * and transfer headers are handled by the two overrides, which report to the IClientDelegate. A
 * ConnectionResponse may resume an interrupted transfer and also completes the pending connect
 * task. Keep-alives from the server are answered here, and a failed answer disconnects. Mirroring
 * is paused locally, and on resume either the pending mirror transfer is unpaused or the server is
 * asked to resume.
 */
using System.Net.Sockets;
using Sydalin.Share.Networking.Model;

namespace Sydalin.Share.Networking;

public class LocalNetworkClient : LocalNetworkWorker<IClientDelegate>
{
    private NetworkStream stream;
    /// <summary>
    /// Set per connect attempt; the ConnectionResponse handler completes it and then clears it.
    /// </summary>
    private TaskCompletionSource<ConnectionResponse> connectionTask;
    public LocalNetworkClient(IClientDelegate idelegate, ILogger logger) : base(idelegate, logger)
    {
    }

    private TcpClient client;
    public async Task<ConnectionResponse> Connect(string ip, int port, string deviceName)
    {
        // A new connection always starts with mirroring unpaused.
        IsMirroringPaused = false;
        return await ConnectInternal(ip, port, deviceName);
    }

    private async Task<ConnectionResponse?> ConnectInternal(string ip, int port, string deviceName)
    {
        try
        {
            // Only one socket is held at a time, so any earlier client is disposed before a new
            // one replaces it.
            client?.Dispose();
            client = new TcpClient();
            await client.ConnectAsync(ip, port);
            if (client.Connected)
            {
                stream = client.GetStream();
                // The local copy lets the continuation complete this attempt's source even after
                // the field has been cleared or replaced.
                var connection = connectionTask = new TaskCompletionSource<ConnectionResponse>();
                // A connection that ends before its response ends the pairing with no answer.
                Read(stream).ContinueWith(_ => connection.TrySetResult(null));
                // The read loop is already running when the request goes out, so the response
                // reaches OnMessageReceived, which completes the source; TrySetResult lets
                // whichever comes first win.
                await SendConnection(stream, deviceName);
                return await connection.Task;
            }
        }
        catch (Exception e)
        {
            Logger.LogException(e, nameof(ConnectInternal));
            // Any waiting connect task is released with a null result instead of being left
            // pending.
            connectionTask?.TrySetResult(null);
        }

        return null;
    }

    public void SetDemoMode()
    {
        // Marks the client connected without a socket or stream; DisconnectClient recognises this
        // case by the null stream.
        IsConnected = true;
    }

    public void DisconnectClient()
    {
        if (IsConnected && stream == null)
        {
            // Demo mode has no socket to close.
            Disconnect();
        }
        else if (IsConnected)
        {
            // With a real socket only the stream is disposed and cleared; IsConnected is not
            // changed here.
            stream.Dispose();
            stream = null;
        }
    }

    public Task Send(SendingTransferBase transfer)
    {
        Delegate.SendingResumed(transfer);
        return SendFiles(stream, transfer);
    }

    public void PauseMirror()
    {
        // The flag is passed to MirroringStarted for each mirror transfer that starts later.
        if (!IsMirroringPaused)
        {
            IsMirroringPaused = true;
        }
    }

    public async Task ResumeMirror()
    {
        if (IsMirroringPaused)
        {
            IsMirroringPaused = false;
            // An incomplete mirror transfer that is still pending is only unpaused locally;
            // otherwise the server is asked to resume, which it reports as a mirroring request.
            if (PendingReceivingTransfer is MirrorReceivingTransferBase mirrorReceivingTransfer && !mirrorReceivingTransfer.IsCompleted)
            {
                mirrorReceivingTransfer.IsPaused = false;
            }
            else
            {
                await SendMirrorResume(stream);
            }
        }
    }

    public void ShareMirror()
    {
        IsMirroringShareRequested = true;
    }

    protected override ReceivingTransferBase? OnFileReceivingStarted(TransferHeader transferHeader)
    {
        switch (transferHeader.Type)
        {
            case TransferHeader.Types.TransferType.Default:
                return Delegate.OnFilesReceivingStarted(transferHeader.Id, transferHeader.FileCount, transferHeader.TotalSize);
            case TransferHeader.Types.TransferType.MirrorShare:
                return Delegate.MirroringStarted(transferHeader.Id, transferHeader.TotalSize, IsMirroringPaused, true);
            case TransferHeader.Types.TransferType.Mirror:
                return Delegate.MirroringStarted(transferHeader.Id, transferHeader.TotalSize, IsMirroringPaused, false);
            // Unknown transfer types yield no receiving transfer.
            default: return null;
        }
    }
    
    protected override async Task OnMessageReceived(Message message)
    {
        switch (message.Type)
        {
            case Message.Types.MessageType.ConnectionResponse:
                IsConnected = true;
                if (message.ConnectionResponsePayload.AcceptInterruptedTransfer)
                {
                    // A pending outgoing transfer takes precedence; only without one is a pending
                    // incoming transfer reported as resumed.
                    if (PendingSendingTransfer != null)
                    {
                        Delegate.SendingResumed(PendingSendingTransfer);
                        ResumeFiles(stream,PendingSendingTransfer);
                    }
                    else if (PendingReceivingTransfer != null)
                    {
                        Delegate.ReceivingResumed(PendingReceivingTransfer);
                    }
                }

                Delegate.DesktopDataReceived(message.ConnectionResponsePayload.DesktopUID, message.ConnectionResponsePayload.DesktopBundleId, message.ConnectionResponsePayload.ConnectionId);
                connectionTask?.TrySetResult(message.ConnectionResponsePayload);
                // Clearing the field means a later ConnectionResponse cannot complete an earlier
                // connect task.
                connectionTask = null;
                break;
            case Message.Types.MessageType.KeepAlive:
                await KeepAliveInternal();
                break;
            case Message.Types.MessageType.MirroringEnded:
                IsMirroringPaused = false;
                Delegate.MirroringEnded();
                break;
        }

        // Any message that arrives while disconnected counts as a reconnection; a
        // ConnectionResponse has already set IsConnected, so it never triggers Reconnected.
        if (!IsConnected)
        {
            IsConnected = true;
            Delegate.Reconnected();
        }
    }

    protected async Task KeepAliveInternal()
    {
        try
        {
            await SendKeepAlive(stream);
        }
        catch (Exception e)
        {
            Logger.LogException(e, "keep alive");
            // A keep-alive that cannot be written is treated as a lost connection.
            Disconnect();
        }
    }
}
