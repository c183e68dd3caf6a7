/*
 * Streams one outgoing file in 100 KiB chunks through a SendChunk callback, reading from disk or
 * from a given stream. Sending stops when the source runs out or a chunk is rejected; the file is
 * completed only when exactly Size bytes were sent.
 */
using System;
using System.IO;
using System.Threading.Tasks;

namespace Sydalin.Share.Networking
{
    
    public class SendingFile : TransferFile
    {

        public SendingFile(string id, string extension, string path, long size): base(id, extension, path, size) { }

        public async Task Send(SendChunk sendChunk, Action<long> onChunkSent)
        {
            // If Path does not exist, nothing is sent and the file stays incomplete.
            if (File.Exists(Path))
            {
                using (FileStream fileStream = new FileStream(Path, FileMode.Open, FileAccess.Read))
                {

                    long sent = 0;
                    byte[] buffer = new byte[100 * 1024];

                    // Example: for a Size of 250 KiB, the chunks are 100, 100 and 50 KiB, and
                    // onChunkSent receives the running total after each.
                    while (sent < Size)
                    {
                        int count = await fileStream.ReadAsync(buffer, 0, buffer.Length);
                        if (count == 0 || !await sendChunk(Id, buffer, count)) break;
                        sent += count;
                        onChunkSent?.Invoke(sent);
                    }

                    if (sent == Size) IsCompleted = true;
                }
            }
        }

        /// <summary>
        /// Reads from bitmapStream's current position and leaves the stream open for the caller.
        /// </summary>
        public async Task Send(SendChunk sendChunk, Action<long> onChunkSent, Stream bitmapStream)
        {

            long sent = 0;
            byte[] buffer = new byte[100 * 1024];

            while (sent < Size)
            {
                int count = await bitmapStream.ReadAsync(buffer, 0, buffer.Length);
                if (count == 0 || !await sendChunk(Id, buffer, count)) break;
                sent += count;
                onChunkSent?.Invoke(sent);
            }

            if (sent == Size) IsCompleted = true;
        }

        /// <summary>
        /// The callback returns false to stop the send loop after a rejected chunk.
        /// </summary>
        public delegate Task<bool> SendChunk(string fileId, byte[] chunk, int count);
    }
}
