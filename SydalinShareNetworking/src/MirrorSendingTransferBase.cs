/*
 * Sending side of a mirror transfer: it wraps a single file, and isShare picks MirrorShare or
 * Mirror as the header type. MirroringTransfer turns completion into an event for listeners.
 */
using System;
using System.Collections.Generic;
using Sydalin.Share.Networking.Model;

namespace Sydalin.Share.Networking
{
    public abstract class MirrorSendingTransferBase : SendingTransferBase
    {
        public MirrorSendingTransferBase(string id, SendingFile file, bool isShare = false): base(id, new List<SendingFile>()
        {
            file
        }) 
        { 
            Type = isShare ? TransferHeader.Types.TransferType.MirrorShare : TransferHeader.Types.TransferType.Mirror;
        }

        protected override void FileCompleted(string filePath) { }

    }

    public class MirroringTransfer : MirrorSendingTransferBase
    {
        public MirroringTransfer(string id, SendingFile file, bool isShare = false): base(id, file, isShare) { }

        public event Action<MirroringTransfer> OnCompleted;

        /// <summary>
        /// Called by SendFilesInternal when the file finishes and also when an abort is processed.
        /// </summary>
        protected override void Completed()
        {
            OnCompleted?.Invoke(this);
        }
    }

}
