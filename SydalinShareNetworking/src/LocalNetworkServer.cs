/*
 * Runs the desktop side of the link: it listens on one fixed address and port, accepts a single
 * client and serves it until the read loop ends or Disconnect fires. A keep-alive loop sends a
 * message every two seconds while no transfer is active and is stopped and restarted as transfer
 * status changes. The client's connection request is answered with the desktop identifiers and a
 * flag saying whether an interrupted transfer can resume. Files and mirror frames are sent over
 * the same stream, and mirror sends are skipped while mirroring is paused.
 */
using System.Net;
using System.Net.Sockets;
using Sydalin.Share.Networking;
using Sydalin.Share.Networking.Model;

namespace Sydalin.Share.Networking;

public class LocalNetworkServer : LocalNetworkWorker<IServerDelegate>
{
    private NetworkStream stream;
    private TcpListener tcpListener;
    private TcpClient tcpClient;
    private TaskCompletionSource<bool> connectionCompletion;
    private string connectionId;
    /// <summary>
    /// Owns the current keep-alive loop; cancelling it and replacing it with a new source stops
    /// that loop and starts another.
    /// </summary>
    private CancellationTokenSource? keepAliveCancellation;
    /// <summary>
    /// Raised with the file count for every incoming transfer header, including mirror headers.
    /// </summary>
    public event Action<int> FilesReceivingStarted;
    private readonly IPAddress iPAddress;
    private readonly int port;
    private readonly string desktopUid;
    private readonly string desktopBundleId;
    public LocalNetworkServer(IPAddress iPAddress, int port, string desktopUid, string desktopBundleId, IServerDelegate idelegate, ILogger logger) : base(idelegate, logger)
    {
        this.iPAddress = iPAddress;
        this.port = port;
        this.desktopUid = desktopUid;
        this.desktopBundleId = desktopBundleId;
    }

    /// <summary>
    /// Every call builds a new listener and accepts only one client; once that connection ends,
    /// StopServer closes everything, so Listen must be called again for the next connection.
    /// </summary>
    public async Task Listen(string connectionId)
    {
        this.connectionId = connectionId;
        IsMirroringPaused = false;
        tcpListener = new TcpListener(iPAddress, port);
        tcpListener.Start();
        
        tcpClient = null;

        try
        {
            tcpClient = await tcpListener.AcceptTcpClientAsync();
            stream = tcpClient.GetStream();
            
            keepAliveCancellation = new CancellationTokenSource();
            // Deliberately not awaited, so the keep-alive loop runs alongside the read loop.
            KeepAliveInternal(keepAliveCancellation.Token);

            connectionCompletion = new TaskCompletionSource<bool>();

            // Returns when the read loop ends or when Disconnect completes connectionCompletion
            // with false, whichever happens first.
            await Task.WhenAny(Read(stream), connectionCompletion.Task);
        }
        catch (Exception)
        {
        }
        finally
        {
            StopServer();
        }
    }

    public async Task StopMirror()
    {
        IsMirroringPaused = false;
        // On the client, MirroringEnded clears its pause flag and notifies its delegate.
        await SendMirrorEnd(stream);
    }

    public async Task Send(MirrorSendingTransferBase transfer)
    {
        if (IsMirroringPaused)
        {
            // Frames offered while paused are dropped, not queued.
            return;
        }
        
        await SendFiles(stream, transfer);
    }

    public void StopServer()
    {
        // Exceptions from closing are discarded, so StopServer can run from Listen's finally block
        // even after a failed connection.
        try
        {
            tcpClient?.Close();
            tcpListener?.Stop();
            tcpClient?.Dispose();
            tcpListener = null;
        }
        catch
        {
        }
    }

    protected override void Disconnect()
    {
        base.Disconnect();
        // Also completes connectionCompletion so that Listen stops waiting and shuts the server
        // down; clearing the field makes this happen only once.
        keepAliveCancellation?.Cancel();
        connectionCompletion?.TrySetResult(false);
        connectionCompletion = null;
    }

    public async Task Send(SendingTransferBase transfer)
    {
        await SendFiles(stream, transfer);
    }

    public async Task SendMirror(SendingTransferBase transfer, Stream bitmapStream)
    {
        if (IsMirroringPaused)
        {
            return;
        }
        
        await SendFiles(stream, transfer, bitmapStream);
    }

    protected override async Task OnMessageReceived(Message message)
    {
        switch (message.Type)
        {
            case Message.Types.MessageType.Connection:
                IsConnected = true;
                // Resumption is allowed only when the client's interrupted id matches: if the
                // pending incoming transfer has id 7 and the client reports 7, the flag is true
                // and the client resumes its own outgoing transfer.
                bool resumeInterrupted = PendingReceivingTransfer != null && message.ConnectionPayload.InterruptedTransferId == PendingReceivingTransfer.Id;
                
                await SendConnectionResponse(stream, resumeInterrupted, desktopUid, desktopBundleId, connectionId);

                // The response is written before any resumed outgoing data, so both use the same
                // stream in that order.
                if (PendingSendingTransfer != null && message.ConnectionPayload.InterruptedTransferId == PendingSendingTransfer.Id)
                {
                    ResumeFiles(stream, PendingSendingTransfer);
                }
                
                Delegate.OnConnected(message.ConnectionPayload.DeviceName);
                break;
            case Message.Types.MessageType.Confirmation:
                if (message.MirrorResponsePayload != null && message.MirrorResponsePayload.ShareMirror)
                {
                    Delegate.OnShareMirrorRequested();
                }
                break;
            case Message.Types.MessageType.MirroringResumed:
                Delegate.OnMirroringRequested();
                break;
            case Message.Types.MessageType.KeepAlive:
                // The client answers each keep-alive this server sends; such replies need no
                // further action.
                break;
        }
    }

    protected async Task KeepAliveInternal(CancellationToken token)
    {
        try
        {
            while (!token.IsCancellationRequested)
            {
                // The delay does not take the token, so a cancellation takes effect up to two
                // seconds late; the check below keeps a cancelled loop from sending once more.
                await Task.Delay(2000);

                if (token.IsCancellationRequested)
                {
                    break;
                }
                
                await SendKeepAlive(stream);
            }
        }
        catch (Exception)
        {
            // A send failure is treated as a lost connection.
            Disconnect();
        }
    }

    protected override ReceivingTransferBase? OnFileReceivingStarted(TransferHeader transferHeader)
    {
        FilesReceivingStarted?.Invoke(transferHeader.FileCount);
        if (transferHeader.Type == TransferHeader.Types.TransferType.Default)
        {
            return Delegate.OnFilesReceivingStarted(transferHeader.Id, transferHeader.FileCount, transferHeader.TotalSize);
        }
        
        // Mirror transfers from the client are not received here; only default file transfers
        // reach the delegate.
        return null;
    }

    protected override void OnTransferStatusChanged()
    {
        if (IsTransferActive)
        {
            // Keep-alives stop while a transfer is active and start again afterwards with a new
            // token; the old loop is always cancelled first so only one loop runs at a time.
            keepAliveCancellation?.Cancel();
            keepAliveCancellation = null;
        }
        else
        {
            keepAliveCancellation?.Cancel();
            keepAliveCancellation = new CancellationTokenSource();
            KeepAliveInternal(keepAliveCancellation.Token);
        }
    }
}
