// Stands in for Android's Java runtime and the libraries that the phone app binds: AndroidX (core,
// RecyclerView, CameraX), Material, Glide and ZXing (whose classes hand on to ZXing.Net).
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Camera.Core;
using AndroidX.Lifecycle;
using Java.Lang;
using Java.Util.Concurrent;

namespace Java.Lang
{
    public class Object : IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { }
        /// <summary>
        /// Does nothing here; in Xamarin.Android, Dispose releases the object's reference to its
        /// Java peer.
        /// </summary>
        public void Dispose() { }
    }

    public interface IRunnable
    {
        void Run();
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public static readonly string Separator = "/";

        public File(string path) => Path = path;

        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);

        public bool CreateNewFile()
        {
            if (System.IO.File.Exists(Path))
            {
                return false;
            }
            System.IO.File.Create(Path).Dispose();
            return true;
        }
    }
}

namespace Java.Nio
{
    public class ByteBuffer : Java.Lang.Object
    {
        private readonly byte[] data;
        private int position;

        public ByteBuffer(byte[] data) => this.data = data;

        public int Remaining() => data.Length - position;

        public ByteBuffer Get(byte[] dst, int offset, int length)
        {
            // Asking for more than Remaining() throws ArgumentException from Array.Copy here,
            // where Java's ByteBuffer throws BufferUnderflowException and moves nothing.
            Array.Copy(data, position, dst, offset, length);
            position += length;
            return this;
        }
    }
}

namespace Java.Util
{
    public class ArrayList : Java.Lang.Object
    {
        public ArrayList(System.Collections.ICollection c) => Items = c.Cast<object>().ToList();

        public List<object> Items { get; }
    }
}

namespace Java.Util.Concurrent
{
    public interface IExecutor
    {
        void Execute(IRunnable command);
    }

    public interface IExecutorService : IExecutor
    {
        void Shutdown();
    }

    public static class Executors
    {
        public static IExecutorService NewSingleThreadExecutor() => new SingleThreadExecutor();

        private class SingleThreadExecutor : IExecutorService
        {
            private Task last = Task.CompletedTask;

            /// <summary>
            /// Commands run on the thread pool one after another in the order given, and they are
            /// still accepted after Shutdown, whereas a Java executor then rejects them.
            /// </summary>
            public void Execute(IRunnable command)
            {
                lock (this)
                {
                    last = last.ContinueWith(_ => command.Run(), TaskScheduler.Default);
                }
            }

            /// <summary>The commands run on the thread pool, so there is no thread of its own to end.</summary>
            public void Shutdown() { }
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, IParcelable
    {
        private readonly string text;

        private Uri(string text) => this.text = text;

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        /// <summary>
        /// A text with no ':' throws here, while Android's Uri gives a null scheme for a relative
        /// reference.
        /// </summary>
        public string Scheme => text.Substring(0, text.IndexOf(':'));
        private string Rest => text.Substring(text.IndexOf("://") + 3);
        public string Authority => Rest.Substring(0, Rest.IndexOf('/'));
        public string Path => Rest.Substring(Rest.IndexOf('/'));
        public string LastPathSegment => Path.Substring(Path.LastIndexOf('/') + 1);

        public override string ToString() => text;
    }
}

namespace Android.Webkit
{
    public class MimeTypeMap
    {
        private static readonly Dictionary<string, string> Types = new Dictionary<string, string>
        {
            ["jpg"] = "image/jpeg", ["png"] = "image/png", ["gif"] = "image/gif", ["webp"] = "image/webp", ["bmp"] = "image/bmp", ["heic"] = "image/heic"
        };

        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>
        /// Only six image extensions are known here, and Android's map knows many more; a null
        /// extension throws here, while Android returns null.
        /// </summary>
        public string GetMimeTypeFromExtension(string extension) => Types.GetValueOrDefault(extension.ToLowerInvariant() == "jpeg" ? "jpg" : extension.ToLowerInvariant());

        public string GetExtensionFromMimeType(string mimeType) => Types.FirstOrDefault(t => t.Value == mimeType).Key;
    }
}

namespace AndroidX.Core.Content
{
    public static class ContextCompat
    {
        public static int GetColor(Context context, int id) => context.GetColor(id);

        public static IExecutor GetMainExecutor(Context context) => new MainExecutor();

        public static Permission CheckSelfPermission(Context context, string permission) => Device.Current.Granted.Contains(permission) ? Permission.Granted : Permission.Denied;

        private class MainExecutor : IExecutor
        {
            public void Execute(IRunnable command) => Device.Current.Post(command.Run);
        }
    }

    /// <summary>Serves the app's external files as content://AUTHORITY/external_files/PATH (Resources/xml/file_paths.xml).</summary>
    public class FileProvider
    {
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file)
        {
            var root = System.IO.Path.GetFullPath(Device.Current.ExternalFilesFolder) + "/";
            // Only an authority equal to the package name is served here; a real FileProvider
            // serves the authority its manifest entry declares.
            if (authority != context.PackageName || !file.AbsolutePath.StartsWith(root))
            {
                throw new ArgumentException($"no provider {authority} serves {file.AbsolutePath}");
            }
            return Android.Net.Uri.Parse($"content://{authority}/external_files/{file.AbsolutePath.Substring(root.Length)}");
        }
    }
}

namespace AndroidX.Core.App
{
    public static class ActivityCompat
    {
        /// <summary>True once the user has denied the permission and not granted it since.</summary>
        public static bool ShouldShowRequestPermissionRationale(Activity activity, string permission)
            => Device.Current.Denied.Contains(permission) && !Device.Current.Granted.Contains(permission);

        public static void RequestPermissions(Activity activity, string[] permissions, int requestCode) => Device.Current.RequestPermissions(activity, permissions, requestCode);
    }
}

namespace AndroidX.Core.View
{
    public static class WindowCompat
    {
        /// <summary>
        /// Does nothing here; on Android it decides whether the window's content is laid out inside
        /// or behind the system bars.
        /// </summary>
        public static void SetDecorFitsSystemWindows(Window window, bool decorFitsSystemWindows) { }
    }
}

namespace AndroidX.Core.Graphics.Drawable
{
    public static class DrawableCompat
    {
        public static void SetTint(Android.Graphics.Drawables.Drawable drawable, int tint) => drawable.Tint = tint;
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Activity, ILifecycleOwner
    {
    }
}

namespace AndroidX.Lifecycle
{
    public interface ILifecycleOwner
    {
    }
}

namespace AndroidX.RecyclerView.Widget
{
    /// <summary>Binds every item of its adapter when the adapter is set or its data changes.</summary>
    public class RecyclerView : ViewGroup
    {
        public RecyclerView(Context context) : base(context) { }
        public RecyclerView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        private Adapter adapter;
        private LayoutManager layoutManager;

        public void SetAdapter(Adapter adapter)
        {
            this.adapter = adapter;
            adapter.Views.Add(this);
            Bind();
        }

        /// <summary>
        /// The layout manager is kept but never read, so items are bound whether one is set or not,
        /// whereas RecyclerView lays out nothing without one.
        /// </summary>
        public void SetLayoutManager(LayoutManager layout) => layoutManager = layout;

        internal void Bind()
        {
            // Every bind drops the item views and makes and binds a fresh holder per item;
            // RecyclerView binds only what is on screen and recycles holders.
            RemoveAllViews();
            for (int position = 0; position < adapter.ItemCount; position++)
            {
                var holder = adapter.OnCreateViewHolder(this, adapter.GetItemViewType(position));
                adapter.OnBindViewHolder(holder, position);
                AddView(holder.ItemView);
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            internal List<RecyclerView> Views { get; } = new List<RecyclerView>();
            public abstract int ItemCount { get; }
            public virtual int GetItemViewType(int position) => 0;
            public abstract void OnBindViewHolder(ViewHolder holder, int position);
            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);
            public void NotifyDataSetChanged() => Views.Where(v => v.adapter == this).ToList().ForEach(v => v.Bind());
        }

        public class ViewHolder : Java.Lang.Object
        {
            public ViewHolder(Android.Views.View itemView) => ItemView = itemView;
            public Android.Views.View ItemView { get; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
        }
    }

    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Horizontal = 0;
        public const int Vertical = 1;

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout) => Orientation = orientation;

        public int Orientation { get; }

        public virtual bool CanScrollHorizontally() => Orientation == Horizontal;
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount, int orientation, bool reverseLayout) : base(context, orientation, reverseLayout) => SpanCount = spanCount;

        public int SpanCount { get; }
        public SpanSizeLookup Lookup { get; private set; }

        public void SetSpanSizeLookup(SpanSizeLookup spanSizeLookup) => Lookup = spanSizeLookup;

        public abstract class SpanSizeLookup : Java.Lang.Object
        {
            public abstract int GetSpanSize(int position);
        }
    }

    public class LinearSnapHelper
    {
        public void AttachToRecyclerView(RecyclerView recyclerView) { }
    }
}

namespace AndroidX.Camera.View
{
    public class PreviewView : Android.Views.View
    {
        public PreviewView(Context context) : base(context) { }
        public PreviewView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Preview.ISurfaceProvider SurfaceProvider { get; } = new Surface();

        private class Surface : Preview.ISurfaceProvider
        {
        }
    }
}

namespace AndroidX.Camera.Core
{
    public abstract class UseCase : Java.Lang.Object
    {
    }

    public interface ICamera
    {
    }

    public class Preview : UseCase
    {
        /// <summary>
        /// Does nothing here, so no preview is shown; in CameraX this connects the preview to the
        /// surface that displays camera frames.
        /// </summary>
        public void SetSurfaceProvider(ISurfaceProvider surfaceProvider) { }

        public interface ISurfaceProvider
        {
        }

        public class Builder
        {
            public Preview Build() => new Preview();
        }
    }

    public class CameraSelector : Java.Lang.Object
    {
        public const int LensFacingBack = 1;

        public class Builder
        {
            public Builder RequireLensFacing(int lensFacing) => this;
            public CameraSelector Build() => new CameraSelector();
        }
    }

    /// <summary>Hands the camera's frames to its analyzer on the analyzer's executor.</summary>
    public class ImageAnalysis : UseCase
    {
        public const int StrategyKeepOnlyLatest = 0;

        private IExecutor executor;
        private IAnalyzer analyzer;

        public void SetAnalyzer(IExecutor executor, IAnalyzer analyzer) => (this.executor, this.analyzer) = (executor, analyzer);

        internal void Show(IImageProxy image) => executor.Execute(new Frame(() => analyzer.Analyze(image)));

        private class Frame : Java.Lang.Object, IRunnable
        {
            private readonly Action run;
            public Frame(Action run) => this.run = run;
            public void Run() => run();
        }

        public interface IAnalyzer
        {
            void Analyze(IImageProxy image);
        }

        public class Builder
        {
            /// <summary>
            /// Resolution and backpressure strategy are ignored here, so frames keep their own
            /// size.
            /// </summary>
            public Builder SetTargetResolution(Size resolution) => this;
            public Builder SetBackpressureStrategy(int strategy) => this;
            public ImageAnalysis Build() => new ImageAnalysis();
        }
    }

    public interface IImageProxy
    {
        int Format { get; }
        int Width { get; }
        int Height { get; }
        IPlaneProxy[] GetPlanes();
        void Close();
    }

    public interface IPlaneProxy
    {
        Java.Nio.ByteBuffer Buffer { get; }
        int RowStride { get; }
    }

    /// <summary>
    /// A greyscale frame as the camera gives it: a Y plane in Yuv420888, each row padded to a
    /// multiple of 64 bytes.
    /// </summary>
    internal class ImageProxy : IImageProxy, IPlaneProxy
    {
        private readonly byte[] luminance;

        private ImageProxy(int width, int height, byte[] luminance) => (Width, Height, this.luminance) = (width, height, luminance);

        /// <summary>Reads a binary PGM (P5, 8 bits).</summary>
        public static ImageProxy FromPgm(byte[] pgm)
        {
            var fields = new List<string>();
            var position = 0;
            while (fields.Count < 4)
            {
                while (char.IsWhiteSpace((char)pgm[position])) position++;
                if (pgm[position] == '#')
                {
                    while (pgm[position] != '\n') position++;
                    continue;
                }
                var start = position;
                while (!char.IsWhiteSpace((char)pgm[position])) position++;
                fields.Add(System.Text.Encoding.ASCII.GetString(pgm, start, position - start));
            }
            if (fields[0] != "P5")
            {
                throw new InvalidDataException("not a binary PGM file");
            }
            int width = int.Parse(fields[1]), height = int.Parse(fields[2]);
            var stride = (width + 63) / 64 * 64;
            var plane = new byte[stride * height];
            for (int row = 0; row < height; row++)
            {
                Array.Copy(pgm, position + 1 + row * width, plane, row * stride, width);
            }
            return new ImageProxy(width, height, plane);
        }

        public int Format => (int)ImageFormatType.Yuv420888;
        public int Width { get; }
        public int Height { get; }
        public Java.Nio.ByteBuffer Buffer => new Java.Nio.ByteBuffer(luminance);
        public int RowStride => luminance.Length / Height;
        /// <summary>
        /// Only the Y plane is given, serving as its own plane; CameraX's Yuv420888 images carry
        /// three planes, Y, U and V.
        /// </summary>
        public IPlaneProxy[] GetPlanes() => new IPlaneProxy[] { this };
        /// <summary>
        /// Does nothing here; in CameraX the analyzer must close each image before another frame is
        /// handed to it.
        /// </summary>
        public void Close() { }
    }
}

namespace AndroidX.Camera.Lifecycle
{
    public class ProcessCameraProvider : Java.Lang.Object
    {
        public static Google.Common.Util.Concurrent.IListenableFuture GetInstance(Context context) => new Google.Common.Util.Concurrent.Done(new ProcessCameraProvider());

        /// <summary>The device has one camera, at the back.</summary>
        public bool HasCamera(CameraSelector cameraSelector) => true;

        /// <summary>
        /// Exactly one ImageAnalysis must be among the use cases or Single throws, and the camera
        /// returned is null; CameraX binds any mix and returns the Camera.
        /// </summary>
        public ICamera BindToLifecycle(ILifecycleOwner lifecycleOwner, CameraSelector cameraSelector, params UseCase[] useCases)
        {
            Device.Current.BindCamera(lifecycleOwner, useCases.OfType<ImageAnalysis>().Single());
            return null;
        }

        public void UnbindAll() { }

        public void Shutdown() { }
    }
}

namespace Google.Common.Util.Concurrent
{
    public interface IListenableFuture
    {
        void AddListener(IRunnable listener, IExecutor executor);
        Java.Lang.Object Get();
    }

    internal class Done : IListenableFuture
    {
        private readonly Java.Lang.Object value;
        public Done(Java.Lang.Object value) => this.value = value;
        public void AddListener(IRunnable listener, IExecutor executor) => executor.Execute(listener);
        public Java.Lang.Object Get() => value;
    }
}

namespace Google.Android.Material.Button
{
    public class MaterialButton : TextView
    {
        public MaterialButton(Context context) : base(context) { }
        public MaterialButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Google.Android.Material.AppBar
{
    public class AppBarLayout : LinearLayout
    {
        public AppBarLayout(Context context) : base(context) { }
        public AppBarLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Google.Android.Material.Dialog
{
    /// <summary>Shows a dialog that the device answers, positive or negative.</summary>
    public class MaterialAlertDialogBuilder
    {
        private EventHandler<DialogClickEventArgs> positive;
        private EventHandler<DialogClickEventArgs> negative;

        public MaterialAlertDialogBuilder(Context context, int overrideThemeResId) { }

        public string Message { get; private set; }
        public string PositiveText { get; private set; }
        public string NegativeText { get; private set; }

        public MaterialAlertDialogBuilder SetMessage(string message)
        {
            Message = message;
            return this;
        }

        public MaterialAlertDialogBuilder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
        {
            (PositiveText, positive) = (text, handler);
            return this;
        }

        public MaterialAlertDialogBuilder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
        {
            (NegativeText, negative) = (text, handler);
            return this;
        }

        /// <summary>
        /// No dialog appears and none is returned here; the builder is only recorded for the device
        /// to answer through Answer.
        /// </summary>
        public void Show() => Device.Current.Dialog = this;

        internal void Answer(bool isPositive) => (isPositive ? positive : negative)?.Invoke(this, new DialogClickEventArgs(isPositive ? -1 : -2));
    }
}

namespace Bumptech.Glide
{
    public static class Glide
    {
        public static RequestManager With(Android.Views.View view) => new RequestManager();
    }

    public class RequestManager
    {
        public RequestBuilder Load(string path) => new RequestBuilder(path);

        public RequestBuilder Load(Android.Net.Uri uri) => new RequestBuilder(uri.ToString());
    }

    /// <summary>Reads the file, or the asset behind file:///android_asset/NAME, into the view.</summary>
    public class RequestBuilder
    {
        private const string AssetPrefix = "file:///android_asset/";
        private readonly string model;

        public RequestBuilder(string model) => this.model = model;

        public RequestBuilder Override(int width, int height) => this;
        public RequestBuilder FitCenter() => this;
        public RequestBuilder CenterCrop() => this;

        /// <summary>
        /// Override, FitCenter and CenterCrop are ignored and the file is read at once on the
        /// calling thread; Glide loads asynchronously and reports a missing file as a load failure.
        /// </summary>
        public void Into(ImageView view)
        {
            var path = model.StartsWith(AssetPrefix) ? System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", model.Substring(AssetPrefix.Length)) : model;
            view.SetImageBitmap(new Bitmap(System.IO.File.ReadAllBytes(path), model));
        }
    }
}

namespace Google.ZXing
{
    public class BarcodeFormat : Java.Lang.Object
    {
        private BarcodeFormat(global::ZXing.BarcodeFormat format) => Format = format;
        internal global::ZXing.BarcodeFormat Format { get; }
        public static BarcodeFormat QrCode { get; } = new BarcodeFormat(global::ZXing.BarcodeFormat.QR_CODE);
    }

    public class DecodeHintType : Java.Lang.Object
    {
        private DecodeHintType(global::ZXing.DecodeHintType type) => Type = type;
        internal global::ZXing.DecodeHintType Type { get; }
        public static DecodeHintType PossibleFormats { get; } = new DecodeHintType(global::ZXing.DecodeHintType.POSSIBLE_FORMATS);
        public static DecodeHintType TryHarder { get; } = new DecodeHintType(global::ZXing.DecodeHintType.TRY_HARDER);
    }

    public abstract class LuminanceSource : Java.Lang.Object
    {
        internal abstract global::ZXing.LuminanceSource Source { get; }
    }

    public class PlanarYUVLuminanceSource : LuminanceSource
    {
        public PlanarYUVLuminanceSource(byte[] yuvData, int dataWidth, int dataHeight, int left, int top, int width, int height, bool reverseHorizontal)
            => Source = new global::ZXing.PlanarYUVLuminanceSource(yuvData, dataWidth, dataHeight, left, top, width, height, reverseHorizontal);

        internal override global::ZXing.LuminanceSource Source { get; }
    }

    public abstract class Binarizer : Java.Lang.Object
    {
        internal abstract global::ZXing.Binarizer Binary { get; }
    }

    public class BinaryBitmap : Java.Lang.Object
    {
        public BinaryBitmap(Binarizer binarizer) => Bitmap = new global::ZXing.BinaryBitmap(binarizer.Binary);
        internal global::ZXing.BinaryBitmap Bitmap { get; }
    }

    public class Result : Java.Lang.Object
    {
        public Result(string text) => Text = text;
        public string Text { get; }
    }

    public class NotFoundException : System.Exception
    {
    }

    public class MultiFormatReader : Java.Lang.Object
    {
        private readonly global::ZXing.MultiFormatReader reader = new global::ZXing.MultiFormatReader();

        public void SetHints(IDictionary<DecodeHintType, object> hints)
        {
            reader.Hints = hints.ToDictionary(h => h.Key.Type, h => h.Value is Java.Util.ArrayList list ? list.Items.Cast<BarcodeFormat>().Select(f => f.Format).ToList() : h.Value);
        }

        public Result Decode(BinaryBitmap image) => reader.decodeWithState(image.Bitmap) is { } result ? new Result(result.Text) : throw new NotFoundException();
    }
}

namespace Google.ZXing.Common
{
    public class HybridBinarizer : Binarizer
    {
        public HybridBinarizer(LuminanceSource source) => Binary = new global::ZXing.Common.HybridBinarizer(source.Source);

        internal override global::ZXing.Binarizer Binary { get; }
    }
}
