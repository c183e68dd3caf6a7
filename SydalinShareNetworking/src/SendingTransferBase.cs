/*
 * Sends a transfer's files in order through a caller-supplied callback and reports progress across
 * TotalSize. Abort is checked only between files. ResumeFiles skips files already completed, and
 * Completed is called once every file is done or after an abort.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Sydalin.Share.Networking
{
    public abstract class SendingTransferBase : TransferBase<SendingFile>
    {

        /// <summary>
        /// Checked between files only, so a file already being sent runs to its end before the
        /// abort takes effect.
        /// </summary>
        private bool isAborted;
        public delegate Task AbortOperation(SendingTransferBase transfer);
        public delegate Task SendFile(SendingFile file, Action<long> onSent);
        public delegate Task SendMemoryFile(SendingFile file, Action<long> onSent, Stream bitmapStream);
        public SendingTransferBase(string id, List<SendingFile> files)
        {
            Id = id;
            Files.AddRange(files);
            FileCount = files.Count;
            TotalSize = files.Sum(f => f.Size);
            Type = Model.TransferHeader.Types.TransferType.Default;
        }

        public Task ResumeFiles(SendFile sendFile, AbortOperation abort)
        {
            // The Where query is evaluated as SendFilesInternal iterates, so it sees the
            // completion state at that moment.
            var filesToSend = Files.Where(file => !file.IsCompleted);
            return SendFilesInternal(filesToSend, sendFile, abort);
        }

        public Task SendFiles(SendFile sendFile, AbortOperation abort)
        {
            return SendFilesInternal(Files, sendFile, abort);
        }

        public async Task SendFilesInternal(IEnumerable<SendingFile> files, SendFile sendFile, AbortOperation abort)
        {
            // The count starts from files already completed, so resumed progress continues where
            // it stopped. Example: with files of 200 and 800 bytes and the first done, 400 bytes
            // into the second gives 600 / 1000 = 0.6.
            var sentSize = Files.Where(f => f.IsCompleted).Sum(f => f.Size);
            foreach (var file in files)
            {
                if (isAborted) break;
                await sendFile(file, fileSent =>
                {
                    Progress((double)(sentSize + fileSent) / TotalSize);
                });

                // A file that stops early, such as after a rejected chunk, adds nothing to
                // sentSize.
                if (file.IsCompleted)
                {
                    FileCompleted(file.Path);
                    sentSize += file.Size;
                    Progress((double)sentSize / TotalSize);
                }
            }

            // The abort callback runs before the transfer is marked completed and Completed is
            // called.
            if (isAborted)
            {
                await abort(this);
                IsCompleted = true;
                Completed();
            }

            if (Files.All(f => f.IsCompleted))
            {
                IsCompleted = true;
                Completed();
            }
        }

        public void Abort()
        {
            isAborted = true;
        }
    }
}
