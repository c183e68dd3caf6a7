/*
 * Shared state for transfers in both directions: identity, announced file count, total size, type,
 * completion and a progress event. The generic form adds the file list, and TransferFile holds
 * per-file metadata and a completion flag that its subclasses set.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Sydalin.Share.Networking
{
    public abstract class TransferBase
    {
        public bool IsCompleted { get; protected set; }
        public string Id { get; protected set; }
        public int FileCount { get; protected set; }
        public long TotalSize { get; protected set; }
        public Model.TransferHeader.Types.TransferType Type { get; protected set; }

        /// <summary>
        /// Receives the fraction of TotalSize transferred so far.
        /// </summary>
        public event Action<double> OnProgress;
        protected void Progress(double progress)
        {
            OnProgress?.Invoke(progress);
        }
        protected abstract void FileCompleted(string filePath);
        protected abstract void Completed();
    }

    public abstract class TransferBase<T>: TransferBase where T: TransferFile
    {
        /// <summary>
        /// Filled by the sending constructor or by ReceiveFile as headers arrive.
        /// </summary>
        public List<T> Files { get; } = new();
        protected TransferBase() {}
    }



    public class TransferFile
    {
        public string Id { get; }
        public string Extension { get; }
        public string Path { get; }
        public long Size { get; }

        public bool IsCompleted { get; protected set; }
        public TransferFile(string id, string extension, string path, long size)
        {
            Size = size;
            Id = id;
            Extension = extension;
            Path = path;
        }
    }
}
