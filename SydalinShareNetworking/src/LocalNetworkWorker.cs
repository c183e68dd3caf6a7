/*
 * Runs one side of a message protocol over a stream, where each protobuf Message is framed by a
 * 4-byte length prefix. Read loops over incoming frames, answers most of them with a Confirmation
 * and feeds file data into the current receiving transfer. The send paths frame each message under
 * a lock, and each transfer step waits for the peer's Confirmation before moving on. Sending and
 * reading share pendingConfirmation: a send step creates it and the read loop completes it. Every
 * send also arms a three-second watchdog that calls Disconnect unless some incoming message
 * cancels it first.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Google.Protobuf;
using Nito.AsyncEx;
using Sydalin.Share.Networking.Model;

namespace Sydalin.Share.Networking
{
    /// <summary>
    /// Notified when the worker's connection ends; Disconnect calls it at most once for each period
    /// in which IsConnected was true.
    /// </summary>
    public interface IWorkerDelegate
    {
        void OnDisconnected();
    }

    public abstract class LocalNetworkWorker<T> where T: IWorkerDelegate
    {
        protected T Delegate { get; }
        protected ILogger Logger { get; }
        /// <summary>
        /// SendMessage stamps this value on every outgoing message, including messages built
        /// without setting it.
        /// </summary>
        private const int ProtocolVersion = 0;
        /// <summary>
        /// Only subclasses can set this to true; Disconnect does nothing unless it is true and then
        /// sets it to false.
        /// </summary>
        public bool IsConnected { get; protected set; }
        /// <summary>
        /// Set from the peer's MirrorResponse in a Confirmation and cleared by MirroringResumed or
        /// MirroringEnded. It is echoed back in mirror confirmations and copied onto receiving
        /// mirror transfers.
        /// </summary>
        public bool IsMirroringPaused { get; protected set; }
        /// <summary>
        /// A one-shot flag: SendMirrorConfirmation sends it and then clears it, so a share request
        /// is reported in only one confirmation.
        /// </summary>
        public bool IsMirroringShareRequested { get; protected set; }
        /// <summary>
        /// Set by the TransferHeader handler and cleared when the last chunk completes or an Abort
        /// arrives.
        /// </summary>
        protected ReceivingTransferBase PendingReceivingTransfer { get; private set; }
        /// <summary>
        /// Stays set after an interrupted send so that SendConnection can report its Id and
        /// ResumeFiles can continue it; it is cleared only once the transfer is completed.
        /// </summary>
        protected SendingTransferBase PendingSendingTransfer { get; private set; }

        private bool isTransferActive;
        public bool IsTransferActive { 
            get => isTransferActive;

            // Each assignment calls OnTransferStatusChanged, even when the value does not change.
            private set 
            {
                isTransferActive = value;
                OnTransferStatusChanged();
            }
        }

        /// <summary>
        /// Serializes whole-frame writes, so the length prefix and body from one caller never
        /// interleave with another caller's frame.
        /// </summary>
        private AsyncLock sendLock = new AsyncLock();
        /// <summary>
        /// Makes Disconnect's check-and-clear of IsConnected atomic, so the read loop and the
        /// watchdog cannot both notify the delegate.
        /// </summary>
        private AsyncLock disconnectLock = new AsyncLock();

        /// <summary>
        /// Cancels the current Read loop; CancelRead cancels it before Read replaces it.
        /// </summary>
        private CancellationTokenSource readCancellation;
        /// <summary>
        /// A send step replaces this before writing, and the next incoming Confirmation completes
        /// it. Disconnect cancels it, which makes the awaiting sender throw.
        /// </summary>
        private TaskCompletionSource<Message> pendingConfirmation;
        /// <summary>
        /// A watchdog token shared by all sends made since the last received message. Any incoming
        /// message cancels it, and SendMessage creates a new one only after that.
        /// </summary>
        private CancellationTokenSource responseTimeoutSource;

        public LocalNetworkWorker(T idelegate, ILogger logger)
        {
            Delegate = idelegate;
            Logger = logger;
        }

        /// <summary>
        /// A sending transfer takes precedence over a receiving one; the result is null when
        /// neither exists.
        /// </summary>
        public TransferBase GetCurrentTransfer()
        {
            return (TransferBase) PendingSendingTransfer ?? PendingReceivingTransfer;
        }

        /// <summary>
        /// Any exception from reading, parsing or handling ends the loop and calls Disconnect, so a
        /// closed stream, a bad frame or a failing handler all drop the connection.
        /// </summary>
        protected async Task Read(Stream stream)
        {
            // Stops any earlier Read loop before starting a new one, so two loops do not compete
            // for the same stream.
            CancelRead();
            readCancellation = new CancellationTokenSource();
            try
            {
                while (!readCancellation.Token.IsCancellationRequested)
                {
                    var message = await ReadMessage(stream, readCancellation.Token);
                    // A null result means a zero-length frame or a cancelled read; continuing
                    // re-checks the cancellation flag.
                    if (message == null) continue;
                    // Any message from the peer counts as a reply, so this stops the pending
                    // no-response watchdog.
                    responseTimeoutSource?.Cancel();
                    responseTimeoutSource = null;
                    switch (message.Type)
                    {
                        case Message.Types.MessageType.ConnectionResponse:
                            await SendConfirmation(stream);
                            break;
                        case Message.Types.MessageType.Confirmation:
                            // TrySetResult ignores confirmations that arrive when no sender is
                            // waiting or after Disconnect has cancelled the waiter.
                            pendingConfirmation?.TrySetResult(message);
                            if (message.MirrorResponsePayload != null)
                            {
                                // When the peer reports a pause, the active-transfer flag is also
                                // dropped.
                                IsMirroringPaused = message.MirrorResponsePayload.PauseMirror;
                                if (IsMirroringPaused)
                                {
                                    IsTransferActive = false;
                                }
                            }
                            break;
                        case Message.Types.MessageType.TransferHeader:
                            // OnFileReceivingStarted creates the transfer. A mirror transfer is
                            // acknowledged with the local pause and share state; any other
                            // transfer gets a plain confirmation.
                            IsTransferActive = true;
                            PendingReceivingTransfer = OnFileReceivingStarted(message.TransferHeaderPayload);
                            if (PendingReceivingTransfer is MirrorReceivingTransferBase)
                            {
                                await SendMirrorConfirmation(stream);
                            }
                            else
                            {
                                await SendConfirmation(stream);
                            }                            
                            break;
                        case Message.Types.MessageType.FileHeader:
                            // Without a receiving transfer, the header is still confirmed, so the
                            // sender carries on and its data is dropped.
                            PendingReceivingTransfer?.ReceiveFile(message.FileHeaderPayload.Id,
                                message.FileHeaderPayload.Extension,
                                message.FileHeaderPayload.Size);
                            if (PendingReceivingTransfer is MirrorReceivingTransferBase mtransfer)
                            {
                                // The current pause state is copied onto the mirror transfer
                                // before each confirmation, so the sender learns of a pause on its
                                // next file or chunk.
                                mtransfer.IsPaused = IsMirroringPaused;
                                await SendMirrorConfirmation(stream);
                            }
                            else
                            {
                                await SendConfirmation(stream);
                            }
                            break;
                        case Message.Types.MessageType.FileDataChunk:
                            // With no receiving transfer, a completed task stands in, so the chunk
                            // is confirmed but not stored. An unknown file Id throws inside
                            // ReceiveFileChunk and ends the loop through Disconnect.
                            await (PendingReceivingTransfer?.ReceiveFileChunk(message.FileDataChunkPayload.Id,
                                message.FileDataChunkPayload.Data.ToByteArray()) ?? Task.CompletedTask);

                            if (PendingReceivingTransfer is MirrorReceivingTransferBase ptransfer)
                            {
                                ptransfer.IsPaused = IsMirroringPaused;
                                await SendMirrorConfirmation(stream);
                            }
                            else
                            {
                                await SendConfirmation(stream);
                            }

                            // The check runs after the confirmation is sent, so the peer gets a
                            // reply to the last chunk before the transfer is dropped.
                            if (PendingReceivingTransfer?.IsCompleted == true)
                            {
                                PendingReceivingTransfer = null;
                                IsTransferActive = false;
                            }
                            break;
                        case Message.Types.MessageType.Abort:
                            // The receiving transfer's Aborted hook runs and the transfer is
                            // discarded, so a later reconnect reports no receiving transfer.
                            PendingReceivingTransfer?.Aborted();
                            PendingReceivingTransfer = null;
                            IsTransferActive = false;
                            await SendConfirmation(stream);
                            break;
                        case Message.Types.MessageType.MirroringResumed:
                            IsMirroringPaused = false;
                            await SendConfirmation(stream);
                            break;
                        case Message.Types.MessageType.MirroringEnded:
                            IsMirroringPaused = false;
                            await SendConfirmation(stream);
                            break;
                    }

                    // The subclass hook runs for every parsed message, including types with no
                    // case above, and only after the built-in handling and reply.
                    await OnMessageReceived(message);
                }
            }
            catch (Exception)
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Reads one frame: 4 size bytes in BitConverter's byte order, then that many protobuf
        /// bytes. For example, a size of 12 followed by 12 bytes parses into one Message. A size of
        /// 0 or a cancelled read returns null. A negative size, or a stream that ends without
        /// cancellation, throws.
        /// </summary>
        protected async Task<Message?> ReadMessage(Stream stream, CancellationToken token)
        {
            byte[] messageSizeBytes = await ReadBytes(stream, 4, token);
            if (messageSizeBytes == null && !token.IsCancellationRequested)
            {
                throw new Exception("No size");
            }
            int messageSize = BitConverter.ToInt32(messageSizeBytes, 0);
            if (messageSize < 0)
            {
                throw new Exception("Invalid size");
            }
            if (messageSize == 0) return null;
            byte[] messageData = await ReadBytes(stream, messageSize, token);
            if (messageData == null && !token.IsCancellationRequested)
            {
                throw new Exception("No message");
            }

            // ReadBytes pads a cancelled read with zeros, so cancellation is checked here before
            // that data reaches the parser.
            if (token.IsCancellationRequested) return null;
            return Message.Parser.ParseFrom(messageData);
        }

        /// <summary>
        /// Task.Delay is not given the token, so the full three seconds always pass. Only then is
        /// the token checked, and Disconnect is called unless an incoming message cancelled it
        /// meanwhile.
        /// </summary>
        private async Task CatchNoResponse(CancellationToken cancellationToken)
        {
            await Task.Delay(3000);
            if (!cancellationToken.IsCancellationRequested)
            {
                Disconnect();
            }
        }

        /// <summary>
        /// Sends an empty keep-alive. Like every send, it arms the three-second watchdog, so some
        /// message must arrive from the peer within that time.
        /// </summary>
        protected async Task SendKeepAlive(Stream stream)
        {
            var msg = new Message()
            {
                Type = Message.Types.MessageType.KeepAlive,
                ProtocolVersion = ProtocolVersion,
                EmptyPayload = new Empty()
            };
            await SendMessage(stream, msg);
        }

        private async Task SendConfirmation(Stream stream)
        {
            var msg = new Message()
            {
                Type = Message.Types.MessageType.Confirmation,
                ProtocolVersion = ProtocolVersion,
                EmptyPayload = new Empty()
            };
            await SendMessage(stream, msg);
        }

        /// <summary>
        /// Reports the local pause and share state in a Confirmation; the read loop uses this for
        /// mirror transfers in place of a plain confirmation.
        /// </summary>
        private async Task SendMirrorConfirmation(Stream stream)
        {
            var msg = new Message()
            {
                Type = Message.Types.MessageType.Confirmation,
                ProtocolVersion = ProtocolVersion,
                MirrorResponsePayload = new MirrorResponse()
                {
                    PauseMirror = IsMirroringPaused,
                    ShareMirror = IsMirroringShareRequested
                }
            };
            // The share request is cleared once copied into the message, so it goes out in exactly
            // one confirmation.
            IsMirroringShareRequested = false;
            await SendMessage(stream, msg);
        }

        /// <summary>
        /// Offers the Id of any unfinished transfer, preferring the sending one, so the peer can
        /// accept resuming it; an empty string means there is nothing to resume.
        /// </summary>
        protected async Task SendConnection(Stream stream, string deviceName)
        {
            var msg = new Message()
            {
                Type = Message.Types.MessageType.Connection,
                ConnectionPayload = new Connection()
                {
                    DeviceName = deviceName,
                    InterruptedTransferId = (PendingSendingTransfer?.Id ?? PendingReceivingTransfer?.Id) ?? ""
                }
            };
            await SendMessage(stream, msg);
        }

        /// <summary>
        /// The acceptTransfer flag answers the InterruptedTransferId offered in the peer's
        /// Connection message.
        /// </summary>
        protected async Task SendConnectionResponse(Stream stream, bool acceptTransfer, string desktopUid, string desktopBundleId, string connectionId)
        {
            var msg = new Message()
            {
                Type = Message.Types.MessageType.ConnectionResponse,
                ProtocolVersion = ProtocolVersion,
                ConnectionResponsePayload = new ConnectionResponse()
                {
                    AcceptInterruptedTransfer = acceptTransfer,
                    DesktopUID = desktopUid,
                    DesktopBundleId = desktopBundleId,
                    ConnectionId = connectionId
                }
            };
            await SendMessage(stream, msg);
        }

        protected async Task SendMirrorEnd(Stream stream)
        {
            var msg = new Message()
            {
                Type = Message.Types.MessageType.MirroringEnded,
                ProtocolVersion = ProtocolVersion,
                EmptyPayload = new Empty()
            };
            await SendMessage(stream, msg);
        }

        protected async Task SendMirrorResume(Stream stream)
        {
            var msg = new Message()
            {
                Type = Message.Types.MessageType.MirroringResumed,
                ProtocolVersion = ProtocolVersion,
                EmptyPayload = new Empty()
            };
            await SendMessage(stream, msg);
        }

        /// <summary>
        /// Writes one frame under sendLock after arming the watchdog. CatchNoResponse is started
        /// without being awaited, so the write is not held up for three seconds. A 300-byte message
        /// goes out as 304 bytes: the 4-byte length from CalculateSize, then the body.
        /// </summary>
        private async Task SendMessage(Stream stream, Message message)
        {
            using (await sendLock.LockAsync())
            {
                var timeoutSource = responseTimeoutSource;
                // The live token is reused while it is uncancelled, so sends that come before any
                // reply all share one watchdog.
                if (timeoutSource == null || timeoutSource.IsCancellationRequested)
                {
                    responseTimeoutSource = timeoutSource = new CancellationTokenSource();
                }
                CatchNoResponse(timeoutSource.Token);
                message.ProtocolVersion = ProtocolVersion;
                var data = BitConverter.GetBytes(message.CalculateSize()).Concat(message.ToByteArray()).ToArray();
                await stream.WriteAsync(data, 0, data.Length);
            }

        }

        /// <summary>
        /// Collects exactly count bytes, reading at most 81920 bytes at a time; for count 100000
        /// the reads ask for 81920 and then 18080. It returns null if the stream ends early. If
        /// cancelled partway, it returns a zero-padded array of length count.
        /// </summary>
        protected async Task<byte[]> ReadBytes(Stream input, int count, CancellationToken token)
        {
            using var bytes = new MemoryStream();
            byte[] buffer = new byte[Math.Min(count, 81920)];
            int readCount = 0;

            while (readCount < count && !token.IsCancellationRequested)
            {
                int bytesRead = await input.ReadAsync(buffer, 0, Math.Min(buffer.Length, count - readCount), token);
                if (bytesRead == 0) return null;
                bytes.Write(buffer, 0, bytesRead);
                readCount += bytesRead;
            }
            if (readCount < count)
            {
                bytes.SetLength(count);
            }
            return bytes.ToArray();
        }

        /// <summary>
        /// Resumes an interrupted transfer without sending a new TransferHeader, sending only the
        /// files not yet completed. The transfer stays pending unless every file finishes.
        /// </summary>
        protected async Task ResumeFiles(Stream stream, SendingTransferBase transfer)
        {
            IsTransferActive = true;
            await transfer.ResumeFiles(async (file, onSent) =>
            {
                await SendFile(stream, file, onSent);
            }, async (transf) =>
            {
                await AbortTransfer(stream, transf);
            });
            if (transfer.IsCompleted)
            {
                PendingSendingTransfer = null;
            }
            IsTransferActive = false;
        }

        /// <summary>
        /// PendingSendingTransfer is set first, so a connection drop during the send leaves it
        /// available for SendConnection and ResumeFiles. The header must be confirmed before any
        /// file is sent.
        /// </summary>
        protected async Task SendFiles(Stream stream, SendingTransferBase transfer)
        {
            IsTransferActive = true;
            try
            {
                PendingSendingTransfer = transfer;
                var msg = new Message()
                {
                    Type = Message.Types.MessageType.TransferHeader,
                    ProtocolVersion = ProtocolVersion,
                    TransferHeaderPayload = new TransferHeader
                    {
                        Id = transfer.Id,
                        FileCount = transfer.FileCount,
                        Type = transfer.Type,
                        TotalSize = transfer.TotalSize
                    }
                };
                // The waiter is created before the write, so a fast confirmation cannot arrive
                // before anything is listening for it.
                pendingConfirmation = new TaskCompletionSource<Message>();
                await SendMessage(stream, msg);

                // If Disconnect cancels the waiter, this await throws; the finally block still
                // clears IsTransferActive.
                var confirmation = await pendingConfirmation.Task;
                if (confirmation != null && confirmation.Type == Message.Types.MessageType.Confirmation)
                {
                    await transfer.SendFiles(async (file, onSent) =>
                    {
                        await SendFile(stream, file, onSent);
                    }, async (transf) =>
                    {
                        await AbortTransfer(stream, transf);
                    });
                }
                if (transfer.IsCompleted)
                {
                    PendingSendingTransfer = null;
                }
            }
            finally
            {
                IsTransferActive = false;
            }
        }

        /// <summary>
        /// The same flow as the overload above, except that each file's bytes are read from
        /// bitmapStream instead of from the file on disk.
        /// </summary>
        protected async Task SendFiles(Stream stream, SendingTransferBase transfer, Stream bitmapStream)
        {
            IsTransferActive = true;
            try
            {
                PendingSendingTransfer = transfer;
                var msg = new Message()
                {
                    Type = Message.Types.MessageType.TransferHeader,
                    ProtocolVersion = ProtocolVersion,
                    TransferHeaderPayload = new TransferHeader
                    {
                        Id = transfer.Id,
                        FileCount = transfer.FileCount,
                        Type = transfer.Type,
                        TotalSize = transfer.TotalSize
                    }
                };
                pendingConfirmation = new TaskCompletionSource<Message>();
                await SendMessage(stream, msg);

                var confirmation = await pendingConfirmation.Task;
                if (confirmation != null && confirmation.Type == Message.Types.MessageType.Confirmation)
                {
                    await transfer.SendFiles(async (file, onSent) =>
                    {
                        await SendFile(stream, file, onSent, bitmapStream);
                    }, async (transf) =>
                    {
                        await AbortTransfer(stream, transf);
                    });
                }
                if (transfer.IsCompleted)
                {
                    PendingSendingTransfer = null;
                }
            }
            finally
            {
                IsTransferActive = false;
            }
        }

        /// <summary>
        /// Sends the file header and waits for the peer's confirmation. Only then does it stream
        /// the chunks, each of which also waits for its own confirmation.
        /// </summary>
        private async Task SendFile(Stream stream, SendingFile file, Action<long> onChunkSent)
        {
            var msg = new Message()
            {
                Type = Message.Types.MessageType.FileHeader,
                ProtocolVersion = ProtocolVersion,
                FileHeaderPayload = new FileHeader()
                {
                    Id = file.Id,
                    Extension = file.Extension,
                    Size = file.Size,
                }
            };

            pendingConfirmation = new TaskCompletionSource<Message>();
            await SendMessage(stream, msg);

            var confirmation = await pendingConfirmation.Task;
            if (confirmation != null && confirmation.Type == Message.Types.MessageType.Confirmation)
            {
                await file.Send(async (id, buffer, count) =>
                {
                    return await SendChunk(stream, id, buffer, count);
                }, onChunkSent);
            }
        }

        /// <summary>
        /// This variant passes bitmapStream to SendingFile.Send, so the data comes from that stream
        /// rather than from Path.
        /// </summary>
        private async Task SendFile(Stream stream, SendingFile file, Action<long> onChunkSent, Stream bitmapStream)
        {
            var msg = new Message()
            {
                Type = Message.Types.MessageType.FileHeader,
                ProtocolVersion = ProtocolVersion,
                FileHeaderPayload = new FileHeader()
                {
                    Id = file.Id,
                    Extension = file.Extension,
                    Size = file.Size,
                }
            };

            pendingConfirmation = new TaskCompletionSource<Message>();
            await SendMessage(stream, msg);

            var confirmation = await pendingConfirmation.Task;
            if (confirmation != null && confirmation.Type == Message.Types.MessageType.Confirmation)
            {
                await file.Send(async (id, buffer, count) =>
                {
                    return await SendChunk(stream, id, buffer, count);
                }, onChunkSent, bitmapStream);
            }

        }

        /// <summary>
        /// Returns false when the reply is missing or not a Confirmation; SendingFile.Send then
        /// stops sending that file. ByteString.CopyFrom copies the count bytes, so the caller can
        /// refill the buffer for the next chunk.
        /// </summary>
        private async Task<bool> SendChunk(Stream stream, string fileId, byte[] buffer, int count)
        {
            var msg = new Message()
            {
                Type = Message.Types.MessageType.FileDataChunk,
                ProtocolVersion = ProtocolVersion,
                FileDataChunkPayload = new FileDataChunk()
                {
                    Id = fileId,
                    Data = ByteString.CopyFrom(buffer, 0, count),
                }
            };

            pendingConfirmation = new TaskCompletionSource<Message>();
            await SendMessage(stream, msg);

            var confirmation = await pendingConfirmation.Task;
            if (confirmation == null || confirmation.Type != Message.Types.MessageType.Confirmation)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Tells the peer to discard its receiving transfer and waits for its confirmation before
        /// returning.
        /// </summary>
        private async Task AbortTransfer(Stream stream, SendingTransferBase transfer)
        {
            var msg = new Message()
            {
                Type = Message.Types.MessageType.Abort,
                ProtocolVersion = ProtocolVersion,
                TransferAbortPayload = new TransferAbort()
                {
                    Id = transfer.Id
                }
            };

            pendingConfirmation = new TaskCompletionSource<Message>();
            await SendMessage(stream, msg);

            await pendingConfirmation.Task;
        }

        private void CancelRead()
        {
            if (readCancellation != null && !readCancellation.IsCancellationRequested)
            {
                readCancellation.Cancel();
            }
        }

        /// <summary>
        /// Cancelling pendingConfirmation releases any send step blocked waiting for a reply.
        /// Exceptions thrown here, including those from the delegate, are swallowed.
        /// </summary>
        protected virtual void Disconnect()
        {
            try
            {
                using (disconnectLock.Lock())
                {
                    if (!IsConnected) return;

                    IsConnected = false;
                    pendingConfirmation?.TrySetCanceled();
                    Delegate?.OnDisconnected();
                }
            }
            catch { }
        }

        protected virtual void OnTransferStatusChanged() { }
        /// <summary>
        /// Called for every parsed message after the built-in handling and reply.
        /// </summary>
        protected abstract Task OnMessageReceived(Message message);
        /// <summary>
        /// The returned transfer becomes PendingReceivingTransfer. If the result is null, later
        /// file messages are still confirmed but not stored.
        /// </summary>
        protected abstract ReceivingTransferBase OnFileReceivingStarted(TransferHeader transferHeader);
    }
}
