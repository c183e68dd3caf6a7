/*
 * Tracks an incoming multi-file transfer. ReceiveFile registers or restarts a file when its header
 * arrives, and ReceiveFileChunk appends data and reports progress across TotalSize. The transfer
 * completes once FileCount files have all finished; subclasses decide where files go and how to
 * react.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Sydalin.Share.Networking.Model;

namespace Sydalin.Share.Networking
{

    public abstract class ReceivingTransferBase : TransferBase<ReceivingTransferFile>
    {
        protected abstract string CreateFilePath(string fileId, string extension);
        public abstract void Aborted();

        protected ReceivingTransferBase(string id, int fileCount, long totalSize)
        {
            Id = id;
            FileCount = fileCount;
            TotalSize = totalSize;
            Type = TransferHeader.Types.TransferType.Default;
        }

        public virtual void ReceiveFile(string fileId, string extension, long size)
        {
            // A repeated header for a known Id truncates that file instead of adding a duplicate
            // entry, so a resent file starts over.
            var file = Files.FirstOrDefault(file => file.Id == fileId);
            if (file == null)
            {
                Files.Add(new ReceivingTransferFile(fileId, extension, CreateFilePath(fileId, extension), size));
            }
            else
            {
                file.Reset();
            }
        }

        public virtual async Task ReceiveFileChunk(string id, byte[] data)
        {
            var file = Files.FirstOrDefault(f => f.Id == id);
            // The exception reaches the worker's read loop, which disconnects.
            if (file == null) throw new Exception("No such file");

            long receivedFileSize = await file.Receive(data);
            if (file.IsCompleted)
            {
                FileCompleted(file.Path);
                file.Close();
            }
            // Example: with files of 100 and 300 bytes and TotalSize 400, the first done and 150
            // bytes of the second written, progress is (100 + 150) / 400 = 0.625.
            var receivedBefore = Files.Where(f => f.Id != file.Id && f.IsCompleted).Sum(f => f.Size);
            Progress((double)(receivedBefore + receivedFileSize) / TotalSize);
            // Also requiring Files.Count == FileCount keeps the transfer from completing before
            // every announced file has sent its header.
            if (Files.All(f => f.IsCompleted) &&  Files.Count == FileCount)
            {
                IsCompleted = true;
                Completed();
            }
        }

        public virtual void Abort()
        {
            IsCompleted = true;
            Aborted();
        }
    }
}
