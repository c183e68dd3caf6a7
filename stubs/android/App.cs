// Stands in for Android: activities, the application, contexts, intents, content, preferences and
// the app's resources, as the phone app calls them. The device (Device.cs) runs them.
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ApplicationAttribute : Attribute
    {
    }

    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    public class Application : Context
    {
        public Application(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public static Context Context => Device.Current.Application;

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : Context
    {
        public Intent Intent { get; set; }
        public Window Window { get; } = new Window();
        public bool IsFinishing { get; internal set; }
        public bool IsResumed { get; internal set; }
        public FrameLayout Decor { get; }

        public Activity()
        {
            Decor = new FrameLayout(this);
        }

        protected internal virtual void OnCreate(Bundle savedInstanceState) { }
        protected internal virtual void OnResume() { }
        protected internal virtual void OnPause() { }
        protected internal virtual void OnDestroy() { }
        protected internal virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults) { }

        public virtual void OnBackPressed() => Finish();

        public void Finish() => Device.Current.Finish(this);

        public override void StartActivity(Intent intent) => Device.Current.Launch(intent, this, null);

        public void StartActivityForResult(Intent intent, int requestCode) => Device.Current.Launch(intent, this, requestCode);

        public void RunOnUiThread(Action action)
        {
            if (Device.Current.IsUiThread)
            {
                action();
            }
            else
            {
                Device.Current.Post(action);
            }
        }

        public void SetContentView(int layoutResID)
        {
            Decor.RemoveAllViews();
            LayoutInflater.From(this).Inflate(layoutResID, Decor, true);
        }

        public T FindViewById<T>(int id) where T : View => Decor.FindViewById<T>(id);

        /// <summary>
        /// Does nothing in this stub, unlike Android, which makes the toolbar the activity's action
        /// bar.
        /// </summary>
        public void SetActionBar(Toolbar toolbar)
        {
        }
    }
}

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public Resources Resources => Device.Current.Resources;
        /// <summary>
        /// Each access builds a new Theme over the device's resources, unlike Android, which hands
        /// back the context's one theme object.
        /// </summary>
        public Resources.Theme Theme => new Resources.Theme(Resources);
        public string PackageName => Device.Current.PackageName;
        public ContentResolver ContentResolver { get; } = new ContentResolver();
        public AssetManager Assets { get; } = new AssetManager();

        public string GetString(int resId) => Resources.GetString(resId);

        public string GetString(int resId, params object[] formatArgs) => Resources.GetString(resId, formatArgs);

        public Drawable GetDrawable(int id) => Resources.GetDrawable(id);

        public int GetColor(int id) => Resources.GetColor(id);

        public Java.IO.File GetExternalFilesDir(string type)
        {
            var folder = System.IO.Path.Combine(Device.Current.ExternalFilesFolder, type);
            Directory.CreateDirectory(folder);
            return new Java.IO.File(folder);
        }

        /// <summary>
        /// The mode is ignored in this stub. Android uses it for the preference file's access.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => new SharedPreferences(name);

        public virtual void StartActivity(Intent intent) => Device.Current.Launch(intent, null, null);
    }

    public enum FileCreationMode
    {
        Private = 0
    }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 1
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";

        private readonly Dictionary<string, object> extras = new Dictionary<string, object>();

        /// <summary>
        /// The context is ignored and only the activity type is kept, where Android also takes the
        /// component's package from the context.
        /// </summary>
        public Intent(Context packageContext, Type type) => Component = type;
        public Intent(string action) => Action = action;
        public Intent(string action, Net.Uri uri) : this(action) => Data = uri;

        public Type Component { get; }
        public string Action { get; }
        public string Type { get; private set; }
        public Net.Uri Data { get; set; }
        /// <summary>
        /// This is never null and starts empty, unlike Android, where the clip data is null until
        /// one is set, so a null check on it never fires here.
        /// </summary>
        public ClipData ClipData { get; } = new ClipData();
        public ActivityFlags Flags { get; private set; }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        private Intent Put(string name, object value)
        {
            extras[name] = value;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, string[] value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, IParcelable value) => Put(name, value);
        public Intent PutParcelableArrayListExtra(string name, IList<IParcelable> value) => Put(name, value.ToList());

        public bool HasExtra(string name) => extras.ContainsKey(name);
        public string GetStringExtra(string name) => extras.GetValueOrDefault(name) as string;
        public string[] GetStringArrayExtra(string name) => extras.GetValueOrDefault(name) as string[];
        private object GetExtra(string name) => extras.GetValueOrDefault(name);

        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser).Put(ExtraIntent, target);

        /// <summary>What the device shows of an intent for another app: its action, type and URIs.</summary>
        public string Describe()
        {
            if (GetExtra(ExtraIntent) is Intent target)
            {
                return $"chooser for {target.Describe()}";
            }
            var uris = (GetExtra(ExtraStream) as IEnumerable<IParcelable> ?? new[] { GetExtra(ExtraStream) as IParcelable, Data }).Where(u => u != null);
            return $"{Action} {Type} {string.Join(" ", uris)}".Trim();
        }
    }

    public class ClipData
    {
        private readonly List<Item> items = new List<Item>();
        public int ItemCount => items.Count;
        public Item GetItemAt(int index) => items[index];
        internal void Add(Net.Uri uri) => items.Add(new Item { Uri = uri });

        public class Item
        {
            public Net.Uri Uri { get; set; }
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which) => Which = which;
        public int Which { get; }
    }

    /// <summary>Serves the picker's URIs (the files the device picked) and FileProvider's (the app's external files).</summary>
    public class ContentResolver
    {
        /// <summary>
        /// The type comes from the extension of the file the device maps the URI to, not from the
        /// content provider as on Android. A URI that FileOf cannot map throws
        /// FileNotFoundException.
        /// </summary>
        public string GetType(Net.Uri uri) => Webkit.MimeTypeMap.Singleton.GetMimeTypeFromExtension(System.IO.Path.GetExtension(Device.Current.FileOf(uri)).TrimStart('.'));

        /// <summary>
        /// Projection, selection, arguments and sort order are ignored. The cursor always holds one
        /// row with only the _display_name column, the file name behind the URI.
        /// </summary>
        public ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
            => new Cursor(new Dictionary<string, string> { ["_display_name"] = System.IO.Path.GetFileName(Device.Current.FileOf(uri)) });

        public Stream OpenInputStream(Net.Uri uri) => File.OpenRead(Device.Current.FileOf(uri));

        public Stream OpenOutputStream(Net.Uri uri) => File.Create(Device.Current.FileOf(uri));

        private class Cursor : ICursor
        {
            private readonly List<KeyValuePair<string, string>> row;
            public Cursor(Dictionary<string, string> row) => this.row = row.ToList();
            /// <summary>
            /// Always true here, and Close does nothing, because the single row is held in memory.
            /// </summary>
            public bool MoveToFirst() => true;
            public int GetColumnIndex(string columnName) => row.FindIndex(c => c.Key == columnName);
            public string GetString(int columnIndex) => row[columnIndex].Value;
            public void Close() { }
        }
    }

    public class AssetManager
    {
        public Stream Open(string fileName) => File.OpenRead(System.IO.Path.Combine(AppContext.BaseDirectory, "Assets", fileName));
    }

    public interface ISharedPreferences
    {
        bool GetBoolean(string key, bool defValue);
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutString(string key, string value);
        void Apply();
    }

    /// <summary>Kept by the device for its run, in its folder.</summary>
    internal class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        private readonly string name;
        private readonly Dictionary<string, string> edits = new Dictionary<string, string>();

        public SharedPreferences(string name) => this.name = name;

        private static Dictionary<string, string> Store => Device.Current.SharedPreferences;

        public bool GetBoolean(string key, bool defValue) => Store.TryGetValue(name + "/" + key, out var value) ? bool.Parse(value) : defValue;
        public string GetString(string key, string defValue) => Store.GetValueOrDefault(name + "/" + key, defValue);
        /// <summary>
        /// Returns the same object, so editors from two Edit calls on one instance share one
        /// pending map. Android gives a fresh editor each time.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;
        public ISharedPreferencesEditor PutBoolean(string key, bool value) => PutString(key, value.ToString());

        public ISharedPreferencesEditor PutString(string key, string value)
        {
            edits[name + "/" + key] = value;
            return this;
        }

        /// <summary>
        /// Unlike Android's Apply, which writes in the background, this copies the pending edits
        /// into the device store and then writes at once every preference of every name, prefixed
        /// with its name, as key=value lines to one shared_prefs file.
        /// </summary>
        public void Apply()
        {
            foreach (var edit in edits)
            {
                Store[edit.Key] = edit.Value;
            }
            edits.Clear();
            File.WriteAllLines(System.IO.Path.Combine(Device.Current.Folder, "shared_prefs"), Store.Select(p => p.Key + "=" + p.Value));
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Portrait = 1
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2
    }

    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// Resolves an id through the app's Resource class (its nested classes' field names) to the
    /// files under Resources/ beside the app. A missing layout, string, drawable or colour throws.
    /// </summary>
    public class Resources
    {
        private const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
        private readonly Dictionary<int, (string Kind, string Name)> names = new Dictionary<int, (string, string)>();
        private readonly Dictionary<(string Kind, string Name), int> ids = new Dictionary<(string, string), int>();
        private readonly Dictionary<string, string> strings;
        private readonly Dictionary<string, string> colors;
        private static readonly string Folder = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources");
        private static readonly Dictionary<int, int> PlatformColors = new Dictionary<int, int> { [Android.Resource.Color.White] = unchecked((int)0xFFFFFFFF) };

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics { DensityDpi = Device.Dpi };

        public Resources(Assembly app)
        {
            var resource = app.GetTypes().Single(t => t.Name == "Resource" && t.DeclaringType == null);
            foreach (var kind in resource.GetNestedTypes().Where(k => k.Name != "Styleable"))
            {
                foreach (var field in kind.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    var id = (int)field.GetValue(null);
                    names[id] = (kind.Name, field.Name);
                    ids[(kind.Name, field.Name)] = id;
                }
            }
            strings = Values("strings.xml");
            colors = Values("colors.xml");
        }

        private static Dictionary<string, string> Values(string file)
        {
            var path = System.IO.Path.Combine(Folder, "values", file);
            return File.Exists(path) ? XDocument.Load(path).Root.Elements().ToDictionary(e => e.Attribute("name").Value, e => e.Value) : new Dictionary<string, string>();
        }

        private string Name(int id, string kind) => names.TryGetValue(id, out var name) && name.Kind == kind ? name.Name : throw new NotFoundException($"no {kind} resource 0x{id:x}");

        public string IdName(int id) => names.TryGetValue(id, out var name) ? name.Name : $"0x{id:x}";

        public int Id(string kind, string name) => ids.TryGetValue((kind, name), out var id) ? id : throw new NotFoundException($"no {kind} resource {name}");

        public XElement Layout(int id) => XDocument.Load(System.IO.Path.Combine(Folder, "layout", Name(id, "Layout") + ".xml")).Root;

        public string GetString(int id)
        {
            var name = Name(id, "String");
            var text = strings.TryGetValue(name, out var value) ? value : throw new NotFoundException($"no string {name}");
            return Regex.Replace(text, @"\\(.)", m => m.Groups[1].Value == "n" ? "\n" : m.Groups[1].Value);
        }

        /// <summary>Java's format: %1$d, %2$s, %d, %s and %%.</summary>
        public string GetString(int id, params object[] formatArgs)
        {
            var next = 0;
            // Only d, s, f and %% are recognised. A numbered placeholder such as %2$s takes
            // formatArgs[1], and an unnumbered one takes the next argument in turn. Each is
            // written with Convert.ToString, so the width, precision and locale rules of Java's
            // formatter are not applied.
            return Regex.Replace(GetString(id), @"%(?:(\d+)\$)?([dsf%])", m => m.Groups[2].Value == "%" ? "%" : Convert.ToString(formatArgs[m.Groups[1].Success ? int.Parse(m.Groups[1].Value) - 1 : next++]));
        }

        public Drawable GetDrawable(int id)
        {
            var name = Name(id, "Drawable");
            var folder = System.IO.Path.Combine(Folder, "drawable");
            return Directory.Exists(folder) && Directory.EnumerateFiles(folder, name + ".*").Any() ? new Drawable(name) : throw new NotFoundException($"no drawable file {name}");
        }

        public int GetColor(int id)
        {
            if (PlatformColors.TryGetValue(id, out var color))
            {
                return color;
            }
            var name = Name(id, "Color");
            return colors.TryGetValue(name, out var value) ? ParseColor(value) : throw new NotFoundException($"no colour {name}");
        }

        public static int ParseColor(string value)
        {
            var hex = value.TrimStart('#');
            return unchecked((int)Convert.ToUInt32(hex.Length == 6 ? "FF" + hex : hex, 16));
        }

        /// <summary>An "@kind/name" reference becomes its value; anything else stays as written.</summary>
        public object Resolve(string value)
        {
            var match = value == null ? null : Regex.Match(value, "^@(string|drawable|color)/(.+)$");
            if (match == null || !match.Success)
            {
                return value;
            }
            var kind = char.ToUpper(match.Groups[1].Value[0]) + match.Groups[1].Value.Substring(1);
            var id = Id(kind, match.Groups[2].Value);
            return kind == "String" ? GetString(id) : kind == "Drawable" ? GetDrawable(id) : GetColor(id);
        }

        /// <summary>The platform's own dimensions are not held here, so none is found.</summary>
        public int GetIdentifier(string name, string defType, string defPackage) => 0;

        /// <summary>
        /// Every id throws, unlike Android, which returns the pixel size of a defined dimension
        /// resource.
        /// </summary>
        public int GetDimensionPixelSize(int id) => throw new NotFoundException($"no dimension 0x{id:x}");

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message) { }
        }

        public class Theme
        {
            private readonly Resources resources;
            public Theme(Resources resources) => this.resources = resources;

            /// <summary>
            /// defStyleAttr and defStyleRes are ignored, and values come only from the attribute
            /// set in the app namespace. Android also falls back to the style and the theme. An
            /// attribute missing from the set leaves null in the array.
            /// </summary>
            public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes)
                => new TypedArray(resources, attrs.Select(a => set.GetAttributeValue(LayoutInflater.AppNamespace, resources.names[a].Name)).ToArray());
        }
    }

    public class TypedArray
    {
        private readonly Resources resources;
        private readonly string[] values;

        public TypedArray(Resources resources, string[] values)
        {
            this.resources = resources;
            this.values = values;
        }

        public int GetInteger(int index, int defValue) => values[index] == null ? defValue : int.Parse(values[index]);
        public string GetString(int index) => (string)resources.Resolve(values[index]);
        public Drawable GetDrawable(int index) => (Drawable)resources.Resolve(values[index]);
        /// <summary>Nothing is pooled here, so there is nothing to give back.</summary>
        public void Recycle() { }

        public Color GetColor(int index, int defValue) => new Color(values[index] == null ? defValue : resources.Resolve(values[index]) is int color ? color : Resources.ParseColor(values[index]));
    }
}

namespace Android.OS
{
    public class Bundle
    {
    }

    public interface IParcelable
    {
    }

    public static class Environment
    {
        public const string DirectoryPictures = "Pictures";
    }

    public static class Build
    {
        /// <summary>
        /// A fixed model name in this stub, where Android reports the device's model.
        /// </summary>
        public static string Model { get; } = "Stand-in Phone";
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public class GeneratedEnumAttribute : Attribute
    {
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues()
        {
        }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
        }
    }

    /// <summary>The platform's own resources that the app names.</summary>
    public static class Resource
    {
        public static class Color
        {
            public const int White = 17170443;
        }
    }
}

namespace Android.Database
{
    public interface ICursor
    {
        bool MoveToFirst();
        int GetColumnIndex(string columnName);
        string GetString(int columnIndex);
        void Close();
    }
}
