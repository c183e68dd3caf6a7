// Stands in for Android: the device that runs the app. It keeps the activity stack on one UI
// thread, holds what another app, a permission request, a dialog or the camera shows, and answers
// them when the user (the device program or a test) does.
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Views;
using Android.Widget;
using AndroidX.Camera.Core;
using AndroidX.Lifecycle;

namespace Android.App
{
    public class Device
    {
        public static Device Current { get; private set; }

        public const int ScreenWidth = 1080, ScreenHeight = 1920, Dpi = 440;

        public Assembly App { get; }
        public string Folder { get; }
        public string PackageName { get; }
        public Resources Resources { get; }
        public Application Application { get; private set; }
        public List<Activity> Stack { get; } = new List<Activity>();
        public Activity Top => Stack.LastOrDefault();

        /// <summary>Another app on screen (picker, share chooser, browser) until it answers.</summary>
        public Intent OtherApp { get; private set; }
        public (Activity Activity, string[] Permissions, int RequestCode)? PermissionRequest { get; private set; }
        public Google.Android.Material.Dialog.MaterialAlertDialogBuilder Dialog { get; set; }
        public HashSet<string> Granted { get; } = new HashSet<string>();
        public HashSet<string> Denied { get; } = new HashSet<string>();
        public Dictionary<string, string> SharedPreferences { get; } = new Dictionary<string, string>();

        private readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        private readonly Thread thread;
        private readonly Dictionary<string, string> pickedFiles = new Dictionary<string, string>();
        private Activity otherAppCaller;
        private int? otherAppRequest;
        private (ILifecycleOwner Owner, ImageAnalysis Analysis)? camera;
        private Exception crash;

        private Device(Assembly app, string folder)
        {
            App = app;
            Folder = folder;
            Directory.CreateDirectory(folder);
            var manifest = System.Xml.Linq.XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Properties", "AndroidManifest.xml"));
            PackageName = manifest.Root.Attribute("package").Value;
            Resources = new Resources(app);
            thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
        }

        /// <summary>Starts the app as Android does: its Application class, then its MainLauncher activity.</summary>
        public static Device Start(Assembly app, string folder = null)
        {
            Current?.Stop();
            var device = Current = new Device(app, folder ?? Path.Combine(Path.GetTempPath(), "android-device", Guid.NewGuid().ToString("N")));
            device.thread.Start();
            device.Run(() =>
            {
                var applicationType = app.GetTypes().Single(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
                device.Application = (Application)Activator.CreateInstance(applicationType, IntPtr.Zero, Runtime.JniHandleOwnership.DoNotTransfer);
                device.Application.OnCreate();
                var launcher = app.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                device.Launch(new Intent(device.Application, launcher), null, null);
            });
            return device;
        }

        public void Stop()
        {
            Run(() =>
            {
                foreach (var activity in Stack.AsEnumerable().Reverse().ToList())
                {
                    activity.IsFinishing = true;
                    Remove(activity);
                }
            });
            queue.CompleteAdding();
            if (Current == this)
            {
                Current = null;
            }
        }

        public bool IsUiThread => Thread.CurrentThread == thread;

        /// <summary>Once the device is off, what is posted to it is dropped.</summary>
        public void Post(Action action)
        {
            try
            {
                queue.Add(action);
            }
            catch (InvalidOperationException) when (queue.IsAddingCompleted)
            {
            }
        }

        /// <summary>Runs the action on the UI thread and waits until the UI thread has nothing left to do.</summary>
        public void Run(Action action)
        {
            if (IsUiThread)
            {
                action();
                return;
            }
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Post(() =>
            {
                try
                {
                    action();
                    done.SetResult(true);
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            });
            done.Task.GetAwaiter().GetResult();
            WaitIdle();
        }

        public T Run<T>(Func<T> func)
        {
            T result = default;
            Run(() => { result = func(); });
            return result;
        }

        public void WaitIdle()
        {
            var idle = false;
            while (!idle)
            {
                var marker = new ManualResetEventSlim();
                Post(() =>
                {
                    idle = queue.Count == 0;
                    marker.Set();
                });
                marker.Wait();
            }
            var error = Interlocked.Exchange(ref crash, null);
            if (error != null)
            {
                throw new InvalidOperationException("the app crashed on the UI thread", error);
            }
        }

        /// <summary>Waits, polling on the UI thread, until the condition holds.</summary>
        public void Until(Func<bool> condition, int milliseconds = 15000)
        {
            var end = DateTime.UtcNow.AddMilliseconds(milliseconds);
            while (!Run(condition))
            {
                if (DateTime.UtcNow > end)
                {
                    throw new TimeoutException("the device never got there:\n" + Screen());
                }
                Thread.Sleep(25);
            }
        }

        private void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext(this));
            // A crash is logged and kept for the next WaitIdle to rethrow, and the loop goes on.
            // On Android, an uncaught exception on the UI thread ends the app's process.
            foreach (var action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                    LayOut();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("app crash: " + e);
                    crash = e;
                }
            }
        }

        private class UiContext : SynchronizationContext
        {
            private readonly Device device;
            public UiContext(Device device) => this.device = device;
            public override void Post(SendOrPostCallback d, object state) => device.Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state) => device.Run(() => d(state));
            public override SynchronizationContext CreateCopy() => this;
        }

        /// <summary>After each piece of UI work the screen is laid out at a fixed size, then its global-layout listeners run.</summary>
        private void LayOut()
        {
            var top = Top;
            if (top == null || !top.IsResumed || OtherApp != null)
            {
                return;
            }
            // The layout pass runs after every queued action at the fixed screen size, not only
            // when a view requests layout as on Android.
            top.Decor.Measure(ScreenWidth, ScreenHeight);
            top.Decor.ViewTreeObserver.DispatchOnGlobalLayout();
        }

        public void Launch(Intent intent, Activity caller, int? requestCode)
        {
            Post(() =>
            {
                if (intent.Component == null)
                {
                    OtherApp = intent;
                    otherAppCaller = caller;
                    otherAppRequest = requestCode;
                    Pause(Top);
                    return;
                }
                var top = Top;
                var attribute = intent.Component.GetCustomAttribute<ActivityAttribute>();
                // A SingleTop launch onto the same activity is dropped here, unlike Android, which
                // passes the intent to the existing activity's OnNewIntent. SingleTask gets no
                // special handling and starts a new instance.
                if (top != null && top.GetType() == intent.Component && !top.IsFinishing && attribute?.LaunchMode == LaunchMode.SingleTop)
                {
                    return;
                }
                Pause(top);
                var activity = (Activity)Activator.CreateInstance(intent.Component);
                activity.Intent = intent;
                Stack.Add(activity);
                // OnCreate always gets a null bundle. The lifecycle runs only create, resume,
                // pause and destroy, without Android's start and stop steps.
                activity.OnCreate(null);
                if (!activity.IsFinishing && Top == activity && OtherApp == null)
                {
                    activity.IsResumed = true;
                    activity.OnResume();
                }
            });
        }

        public void Finish(Activity activity)
        {
            activity.IsFinishing = true;
            Post(() =>
            {
                if (Stack.Contains(activity))
                {
                    Remove(activity);
                    ResumeTop();
                }
            });
        }

        private void Remove(Activity activity)
        {
            Pause(activity);
            Stack.Remove(activity);
            if (camera?.Owner == activity)
            {
                camera = null;
            }
            activity.OnDestroy();
        }

        private static void Pause(Activity activity)
        {
            if (activity != null && activity.IsResumed)
            {
                activity.IsResumed = false;
                activity.OnPause();
            }
        }

        private void ResumeTop()
        {
            var top = Top;
            if (top != null && !top.IsResumed && OtherApp == null && !top.IsFinishing)
            {
                top.IsResumed = true;
                top.OnResume();
            }
        }

        /// <summary>The other app on screen hands back to the activity that started it.</summary>
        public void AnswerOtherApp(Result result, Intent data)
        {
            Run(() =>
            {
                if (OtherApp == null)
                {
                    throw new InvalidOperationException("no other app is on screen");
                }
                OtherApp = null;
                if (otherAppRequest != null && Stack.Contains(otherAppCaller))
                {
                    otherAppCaller.OnActivityResult(otherAppRequest.Value, result, data);
                }
                ResumeTop();
            });
        }

        /// <summary>The photo picker returns these files as content URIs.</summary>
        public void Pick(params string[] files)
        {
            var data = new Intent(Intent.ActionGetContent);
            foreach (var file in files)
            {
                var uri = Net.Uri.Parse($"content://media/picked/{pickedFiles.Count}");
                pickedFiles[uri.ToString()] = Path.GetFullPath(file);
                data.ClipData.Add(uri);
            }
            data.Data = data.ClipData.GetItemAt(0).Uri;
            AnswerOtherApp(Result.Ok, data);
        }

        public string FileOf(Net.Uri uri)
        {
            if (uri.Scheme == "file")
            {
                return uri.Path;
            }
            if (uri.Scheme == "content" && pickedFiles.TryGetValue(uri.ToString(), out var picked))
            {
                return picked;
            }
            if (uri.Scheme == "content" && uri.Authority == PackageName)
            {
                return Path.Combine(ExternalFilesFolder, uri.Path.Substring(uri.Path.IndexOf('/', 1) + 1));
            }
            throw new FileNotFoundException("no content behind " + uri);
        }

        public string ExternalFilesFolder => Path.Combine(Folder, "files");

        public void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            // The request is held until AnswerPermission even for permissions already in Granted,
            // whereas Android answers those without showing a dialog.
            Post(() => PermissionRequest = (activity, permissions, requestCode));
        }

        public void AnswerPermission(bool allow)
        {
            Run(() =>
            {
                var request = PermissionRequest ?? throw new InvalidOperationException("no permission request is shown");
                PermissionRequest = null;
                foreach (var permission in request.Permissions)
                {
                    (allow ? Granted : Denied).Add(permission);
                }
                request.Activity.OnRequestPermissionsResult(request.RequestCode, request.Permissions, request.Permissions.Select(_ => allow ? Permission.Granted : Permission.Denied).ToArray());
            });
        }

        public void AnswerDialog(bool positive)
        {
            Run(() =>
            {
                var dialog = Dialog ?? throw new InvalidOperationException("no dialog is shown");
                Dialog = null;
                dialog.Answer(positive);
            });
        }

        public void BindCamera(ILifecycleOwner owner, ImageAnalysis analysis) => camera = (owner, analysis);

        /// <summary>The camera shows one greyscale frame (a binary PGM file) to the bound analyzer.</summary>
        public void ShowCameraFrame(string pgmFile)
        {
            Run(() =>
            {
                if (camera is not { } bound || bound.Owner is not Activity { IsResumed: true })
                {
                    throw new InvalidOperationException("the camera is not in use");
                }
                bound.Analysis.Show(ImageProxy.FromPgm(File.ReadAllBytes(pgmFile)));
            });
        }

        public IEnumerable<View> ShownViews()
        {
            var top = Top;
            return top == null ? Enumerable.Empty<View>() : Shown(top.Decor);
        }

        private static IEnumerable<View> Shown(View view)
        {
            if (view.Visibility != ViewStates.Visible)
            {
                yield break;
            }
            yield return view;
            if (view is ViewGroup group)
            {
                foreach (var child in group.Children.ToList().SelectMany(Shown))
                {
                    yield return child;
                }
            }
        }

        /// <summary>The shown views with this id name, in screen order.</summary>
        public List<View> Shown(string id) => ShownViews().Where(v => v.Id != 0 && Resources.IdName(v.Id) == id).ToList();

        public View Find(string id, int index = 0)
        {
            var views = Shown(id);
            if (index >= views.Count)
            {
                throw new InvalidOperationException($"no shown view {id} [{index}] on {Top?.GetType().Name}");
            }
            return views[index];
        }

        public void Tap(string id, int index = 0) => Run(() => Find(id, index).PerformClick());

        public void Hold(string id, int index = 0) => Run(() => Find(id, index).PerformLongClick());

        public void Back() => Run(() => Top?.OnBackPressed());

        public void Navigate() => Run(() => Top.Decor.Descendants().OfType<Toolbar>().First().NavigationClick());

        public string Screen() => Run(() =>
        {
            var text = new StringBuilder($"screen: {Top?.GetType().Name ?? "(home)"}\n");
            foreach (var view in ShownViews().Where(v => v.Id != 0))
            {
                text.Append($"  {Resources.IdName(view.Id)} {view.GetType().Name}{view.Describe()}\n");
            }
            if (Dialog != null)
            {
                text.Append($"  dialog: \"{Dialog.Message}\" (yes: {Dialog.PositiveText}, no: {Dialog.NegativeText})\n");
            }
            if (PermissionRequest is { } request)
            {
                text.Append($"  permission request: {string.Join(", ", request.Permissions)}\n");
            }
            if (OtherApp != null)
            {
                text.Append($"  other app: {OtherApp.Describe()}\n");
            }
            return text.ToString();
        });
    }
}
