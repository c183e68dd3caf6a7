using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using Android.OS;
using Android.Webkit;
using AndroidX.Core.Content;
using Java.IO;
using Sydalin.Share.Networking;
using File = Java.IO.File;
using Uri = Android.Net.Uri;

namespace Sydalin.Share.Droid.Tools
{
    /// <summary>
    /// Copies shared or picked files into app storage for sending, and builds share intents for
    /// photos. Picked content URIs are copied into a cache folder under the app's external Pictures
    /// directory, each under a unique id, and wrapped as SendingFile records with extension, path
    /// and size. Asset paths starting with "demo" are copied into the same cache before sharing.
    /// Cleanup empties the cache folder but leaves the storage folder alone.
    /// </summary>
    public class StorageHelper
    {
        public static readonly int ShareRequest = 99;

        static string GetPrivateCacheFolder(Context context)
        {
            // Each call creates the folder when it is missing, so callers never need to check for
            // it first.
            string path = context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures).AbsolutePath + Java.IO.File.Separator + "cache" + Java.IO.File.Separator;

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }
        public static string GetPrivateStorageFolder(Context context)
        {
            string path = context.GetExternalFilesDir(Android.OS.Environment.DirectoryPictures).AbsolutePath + Java.IO.File.Separator + "storage" + Java.IO.File.Separator;

            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        /// <summary>
        /// Each file is tried in turn and failures are swallowed, so the result keeps the input
        /// order but may be shorter than the input.
        /// </summary>
        public static async Task<List<SendingFile>> CreateSendingFiles(Context context, List<Uri> files)
        {
            List<SendingFile> cachedFiles = new List<SendingFile>();

            foreach (var file in files)
            {
                try
                {
                    var sendingFile = await CreateSendingFile(context, file);
                    if (sendingFile!= null)
                    {
                        cachedFiles.Add(sendingFile);
                    }
                }
                catch
                {
                }
            }

            return cachedFiles;
        }

        static async Task<SendingFile> CreateSendingFile(Context context, Uri file)
        {
            // The extension comes from the content's MIME type, for example image/jpeg gives jpg,
            // and falls back to "unknown".
            string extension = MimeTypeMap.Singleton.GetExtensionFromMimeType(context.ContentResolver.GetType(file)) ?? "unknown";

            string id = Guid.NewGuid().ToString();

            if (file.Scheme == "content")
            {
                var selection = context.ContentResolver.Query(file, null, null, null, null);
                try
                {
                    if (selection != null && selection.MoveToFirst())
                    {
                        // The display name without its extension becomes the cache file name.
                        id = System.IO.Path.GetFileName(selection.GetString(selection.GetColumnIndex("_display_name")));
                        // With no dot in the name, Substring throws, the catch below swallows it
                        // and id keeps the whole display name.
                        string ext = id.Substring(id.LastIndexOf("."));
                        if (ext != null)
                            id = id.Substring(0, id.Length - ext.Length);
                    }
                }
                catch (Exception) { }
                finally
                {
                    selection?.Close();
                }
            }

            // A name that is taken in the cache gets _1, _2 and so on, so two picks with the same
            // name keep their own files and ids.
            var name = id;
            // For example, if "photo" is taken the loop tries "photo_1", then "photo_2". Cache
            // files carry no extension, so the check uses the bare id.
            for (var i = 1; System.IO.File.Exists(GetPrivateCacheFolder(context) + id); i++)
            {
                id = $"{name}_{i}";
            }

            var newFile = await SaveToTemp(file, id, context);
            return new SendingFile(id, extension, newFile.Path, GetSize(newFile.Path));
        }

        static async Task<Uri> SaveToTemp(Uri file, string id, Context context)
        {
            using (Stream stream = context.ContentResolver.OpenInputStream(file))
            {
                return await SaveToTemp(stream, id, context);
            }
        }

        /// <summary>
        /// This overload reads from the app's assets rather than from a content URI.
        /// </summary>
        static async Task<Uri> SaveToTemp(string file, string id, Context context)
        {
            using (Stream stream = context.Assets.Open(file))
            {
                return await SaveToTemp(stream, id, context);
            }
        }

        static async Task<Uri> SaveToTemp(Stream stream, string id, Context context)
        {
            string cacheFolder = System.IO.Path.GetFullPath(GetPrivateCacheFolder(context));
            string destinationFile = System.IO.Path.GetFullPath(cacheFolder + id);
            // The resolved path must sit strictly inside the cache folder, so an id such as "../x"
            // or an empty id throws instead of writing elsewhere.
            if (!destinationFile.StartsWith(cacheFolder, StringComparison.Ordinal) || destinationFile.Length <= cacheFolder.Length)
                throw new System.IO.IOException("Invalid file name: " + id);
            // The file is created first and then written through its FileProvider URI.
            var destination = CreateFile(context, destinationFile);
            using (Stream to = context.ContentResolver.OpenOutputStream(destination))
            {
                await stream.CopyToAsync(to);
                // The returned URI is a plain file URI whose Path is the cache path, which callers
                // use as a file system path.
                using (var file = new File(GetPrivateCacheFolder(context) + destination.LastPathSegment))
                {
                    return Uri.FromFile(file);
                }
            }
        }

        public static void Cleanup(Activity context)
        {
            var dir = new DirectoryInfo(GetPrivateCacheFolder(context));
            foreach (var file in dir.GetFiles())
            {
                file.Delete();
            }
        }

        public static async Task SharePhoto(Activity activity, string path, bool withResult = false)
        {
            // Paths starting with "demo" are read as asset names and copied into the cache under a
            // fresh GUID, because the FileProvider below needs a real file.
            if (path.StartsWith("demo"))
            {
                var newPath = await SaveToTemp(path, Guid.NewGuid().ToString(), activity);
                path = newPath.Path;
            }

            Uri uri = FileProvider.GetUriForFile(activity, "com.evderia.sydalinshare", new File(path));

            Intent intent = new Intent(Intent.ActionSend).SetType("image/jpeg");
            intent.PutExtra(Intent.ExtraStream, uri);
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            var shareIntent = Intent.CreateChooser(intent, "Share");
            // With withResult, the chooser result comes back under request code ShareRequest.
            if (withResult)
                activity.StartActivityForResult(shareIntent, ShareRequest);
            else
                activity.StartActivity(shareIntent);
        }

        /// <summary>
        /// The bytes are written to a GUID-named cache file with the given extension, and that file
        /// is then shared by path.
        /// </summary>
        public static async Task SharePhoto(Activity activity, byte[] photoBitmap, string extension, bool withResult = false)
        {
            var imageId = Guid.NewGuid().ToString();
            string path = GetPrivateCacheFolder(activity) + imageId + "." + extension;

            using (var stream = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                await stream.WriteAsync(photoBitmap, 0, photoBitmap.Length);
            }

            await SharePhoto(activity, path, withResult);
        }

        public static async Task SharePhoto(Activity activity, string[] files, bool withResult = false)
        {
            Intent intent = new Intent(Intent.ActionSendMultiple).SetType("image/jpeg");

            List<IParcelable> uris = new List<IParcelable>();
            foreach (var file in files)
            {
                var path = file;

                if (file.StartsWith("demo"))
                {
                    var newPath = await SaveToTemp(file, Guid.NewGuid().ToString(), activity);
                    path = newPath.Path;
                }

                uris.Add(FileProvider.GetUriForFile(activity, "com.evderia.sydalinshare", new File(path)));
            }

            // Each path, including demo assets copied to the cache, becomes one content URI in a
            // single multi-item share.
            intent.PutParcelableArrayListExtra(Intent.ExtraStream, uris.ToArray());
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            var shareIntent = Intent.CreateChooser(intent, "Share");
            if (withResult)
                activity.StartActivityForResult(shareIntent, ShareRequest);
            else
                activity.StartActivity(shareIntent);
        }

        /// <summary>
        /// CreateNewFile leaves an existing file in place, and the URI uses the package name as the
        /// FileProvider authority.
        /// </summary>
        static Uri CreateFile(Context context, string path)
        {
            using (var file = new Java.IO.File(path))
            {
                file.CreateNewFile();
                return FileProvider.GetUriForFile(context, context.PackageName, file);
            }
        }

        static long GetSize(string path)
        {
            return new FileInfo(path).Length;
        }
    }
}
