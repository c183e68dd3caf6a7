/*
 * Saves incoming files into a given folder under collision-free names, and raises OnCompleted both
 * when the transfer finishes and when it is aborted.
 */
using System;
using System.IO;
using Sydalin.Share.Networking;

namespace Sydalin.Share.Model
{
    public class ReceivingTransfer : ReceivingTransferBase
    {
        public event Action<ReceivingTransfer> OnCompleted;

        private readonly string folder;

        public ReceivingTransfer(string folder, string id, int fileCount, long totalSize) : base(id, fileCount, totalSize)
        {
            this.folder = folder;
        }

        protected override string CreateFilePath(string fileId, string extension)
        {
            // Both parts are sanitized, so each stays a single file-name component.
            fileId = ToFileNamePart(fileId);
            extension = ToFileNamePart(extension);

            var name = fileId;
            var i = 1;
            // The folder is prefixed by plain concatenation, so it needs its own trailing
            // separator. If "a.jpg" exists, the loop tries "a_1.jpg", then "a_2.jpg", and so on.
            while (File.Exists(folder + name + "." + extension))
            {
                name = $"{fileId}_{i}";
                i++;
            }

            return folder + name + "." + extension;
        }

        private static string ToFileNamePart(string value)
        {
            // A null value becomes empty. Slashes, backslashes and platform-invalid characters
            // become underscores, so "x/y" turns into "x_y".
            var chars = (value ?? string.Empty).ToCharArray();
            var invalid = Path.GetInvalidFileNameChars();
            for (var c = 0; c < chars.Length; c++)
            {
                if (chars[c] == '/' || chars[c] == '\\' || Array.IndexOf(invalid, chars[c]) >= 0)
                {
                    chars[c] = '_';
                }
            }
            return new string(chars);
        }

        protected override void Completed()
        {
            OnCompleted?.Invoke(this);
        }

        protected override void FileCompleted(string filePath)
        {
        }

        /// <summary>
        /// An abort raises the same event as completion, so subscribers hear about either outcome.
        /// </summary>
        public override void Aborted()
        {
            OnCompleted?.Invoke(this);
        }
    }
}
