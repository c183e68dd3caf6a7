/*
 * Receives one file entirely into memory, growing a byte array chunk by chunk and raising
 * OnCompleted once the stored length equals the declared total size. ReceiveFile must come first,
 * because it records the file id that each later chunk is checked against. Progress is reported
 * after every chunk.
 */
using System;
using System.Threading.Tasks;
using Sydalin.Share.Networking;

namespace Sydalin.Share.Model
{
    public class MirroringTransfer : MirrorReceivingTransferBase
    {
        public event Action<MirroringTransfer> OnCompleted;

        public byte[] Data { get; private set; }
        public string Extension { get; private set; }

        string fileId;


        public MirroringTransfer(string id, long totalSize) : base(id, totalSize)
        {
            Data = Array.Empty<byte>();
        }

        public override void ReceiveFile(string fileId, string extension, long size)
        {
            // The announced size must match TotalSize, because completion is detected only by
            // comparing the accumulated length against TotalSize.
            if (TotalSize != size)
            {
                throw new Exception("`size` should be equal to `this.TotalSize`.");
            }
            this.Extension = extension;
            this.fileId = fileId;
        }

        public async override Task ReceiveFileChunk(string id, byte[] data)
        {
            if (fileId != id)
            {
                throw new Exception("Received data chunk from a different image.");
            }
            // AppendData builds a new array off the calling thread. For example, 3 stored bytes
            // plus a 2-byte chunk become a 5-byte array.
            await Task.Run(() => AppendData(data));
            // This reports a fraction, so 500 of 2000 bytes gives 0.25.
            Progress((double)Data.Length / TotalSize);
            IsCompleted = Data.Length == TotalSize;
            if (IsCompleted)
            {
                Completed();
            }
        }

        public override void Abort()
        {
            // Received bytes are discarded before the base abort runs.
            Data = Array.Empty<byte>();
            base.Abort();
        }

        protected override void Completed()
        {
            OnCompleted?.Invoke(this);
        }

        protected override string CreateFilePath(string fileId, string extension)
        {
            return "";
        }

        void AppendData(byte[] newData)
        {
            byte[] joined = new byte[Data.Length + newData.Length];
            Buffer.BlockCopy(Data, 0, joined, 0, Data.Length);
            Buffer.BlockCopy(newData, 0, joined, Data.Length, newData.Length);
            Data = joined;
        }
    }
}
