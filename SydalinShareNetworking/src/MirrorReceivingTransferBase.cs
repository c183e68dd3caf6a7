/*
 * Receiving side of a mirror transfer: it always expects one file, is typed Mirror, and carries
 * pause and share flags that the worker sets. Aborts and file completion need no action here.
 */
using System;
using Sydalin.Share.Networking;
using Sydalin.Share.Networking.Model;

namespace Sydalin.Share.Networking
{
    public abstract class MirrorReceivingTransferBase: ReceivingTransferBase
    {
        /// <summary>
        /// The worker copies its pause state here before each mirror confirmation.
        /// </summary>
        public bool IsPaused { get; set; }
        public bool IsShare { get; set; }

        public MirrorReceivingTransferBase(string id, long totalSize): base(id, 1, totalSize) 
        {
            Type = TransferHeader.Types.TransferType.Mirror;
        }

        public override void Aborted() { }
        protected override void FileCompleted(string filePath) { }
    }
}
