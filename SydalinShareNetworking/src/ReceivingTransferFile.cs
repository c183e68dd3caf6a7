/*
 * Writes one incoming file to disk. The stream opens on the first chunk or reset, which creates or
 * truncates Path. The file completes when the written length equals Size, and the stream stays
 * open until Close.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Sydalin.Share.Networking
{
    
    public class ReceivingTransferFile : TransferFile
    {
        private FileStream fileStream;
        public ReceivingTransferFile(string id, string extension, string path, long size): base(id, extension, path, size) { }
        public async Task<long> Receive(byte[] data)
        {
            if (fileStream == null) fileStream = new FileStream(Path, FileMode.Create, FileAccess.Write);
            await fileStream.WriteAsync(data, 0, data.Length);
            // The written length must match Size exactly; a file that receives more bytes than
            // Size is never marked complete.
            if (fileStream.Length == Size)
            {
                IsCompleted = true;
            }
            return fileStream.Length;
        }

        /// <summary>
        /// Truncates to zero, so a resent file is written again from its start.
        /// </summary>
        public void Reset()
        {
            IsCompleted = false;
            if (fileStream == null) fileStream = new FileStream(Path, FileMode.Create, FileAccess.Write);
            fileStream.SetLength(0);
        }

        public void Close()
        {
            fileStream?.Close();
            fileStream?.Dispose();
            fileStream = null;
        }
    }
}
