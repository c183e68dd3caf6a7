/*
 * An outgoing transfer whose file list arrives asynchronously. It starts with an empty list and,
 * once the supplied task finishes, fills in the files, count and total size.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Sydalin.Share.Networking;

namespace Sydalin.Share.Model
{
    public class SendingTransfer : SendingTransferBase
    {
        public event Action<SendingTransfer> OnCompleted;

        public Task<List<SendingFile>> FilesTask { get; private set; }

        public SendingTransfer(string id, Task<List<SendingFile>> filesTask) : base(id, new List<SendingFile>())
        {
            this.FilesTask = filesTask;
            // This is started without being awaited, so the constructor returns at once and the
            // file data appears later.
            WaitForFiles();
        }

        async Task WaitForFiles()
        {
            var result = await FilesTask;
            Files.AddRange(result);
            FileCount = result.Count;
            // For example, files of 100 and 250 bytes give a total of 350.
            TotalSize = result.Sum(f => f.Size);
        }

        protected override void Completed()
        {
            OnCompleted?.Invoke(this);
        }

        protected override void FileCompleted(string filePath)
        {
        }
    }
}
