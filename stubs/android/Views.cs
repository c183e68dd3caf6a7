// Stands in for Android: views, widgets, layout inflation, animations and graphics, as the phone
// app calls them. Views keep their state; the device lays the screen out at a fixed size, raises
// clicks, and ends animations at once. No pixels are drawn.
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Animations;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        private ViewTreeObserver observer;
        private IOnLongClickListener longClickListener;

        public View(Context context) => Context = context;
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }
        public View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) => Context = Application.Context;

        public Context Context { get; }
        public Resources Resources => Context.Resources;
        public int Id { get; set; }
        public ViewGroup Parent { get; internal set; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public float Alpha { get; set; } = 1;
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Drawable Background { get; set; }
        public ViewOutlineProvider OutlineProvider { get; set; }
        public bool ClipToOutline { get; set; }
        public bool LongClickable { get; set; }
        public Android.Views.Animations.Animation Animation { get; private set; }

        public event EventHandler Click;

        public ViewTreeObserver ViewTreeObserver => Parent?.ViewTreeObserver ?? (observer ??= new ViewTreeObserver());

        internal ViewTreeObserver OwnObserver => observer;

        public void SetOnLongClickListener(IOnLongClickListener listener) => longClickListener = listener;

        public void SetPadding(int left, int top, int right, int bottom) => (PaddingLeft, PaddingTop, PaddingRight, PaddingBottom) = (left, top, right, bottom);

        public void SetBackgroundResource(int resid) => Background = Context.GetDrawable(resid);

        /// <summary>
        /// Does nothing here; on Android it schedules a new measure and layout pass.
        /// </summary>
        public void RequestLayout() { }

        /// <summary>Runs the action on the UI thread after the work in hand, once the screen is laid out.</summary>
        public bool Post(Action action)
        {
            Device.Current.Post(action);
            return true;
        }

        public void StartAnimation(Android.Views.Animations.Animation animation)
        {
            Animation = animation;
            // AnimationEnd is raised inside StartAnimation, before it returns, whereas Android
            // raises it on a later frame.
            animation.End();
        }

        /// <summary>A tap goes to the innermost view that takes clicks, as a finger's does.</summary>
        public bool PerformClick()
        {
            // A view with no Click handler passes the call to its parent here, where Android's
            // performClick calls only this view's own listener.
            if (Click == null)
            {
                return Parent?.PerformClick() ?? false;
            }
            if (Enabled)
            {
                Click.Invoke(this, EventArgs.Empty);
            }
            return true;
        }

        public bool PerformLongClick()
        {
            // A view without a listener hands the long click to its parent here, and LongClickable
            // is not checked; Android's performLongClick asks only this view's own listener.
            return longClickListener?.OnLongClick(this) ?? Parent?.PerformLongClick() ?? false;
        }

        /// <summary>
        /// An id that is not found throws here, while Android's findViewById returns null.
        /// </summary>
        public View FindViewById(int id) => Descendants().FirstOrDefault(v => v.Id == id) ?? throw new Resources.NotFoundException($"no view {Resources.IdName(id)} in {GetType().Name}");

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public IEnumerable<View> Descendants() => new[] { this }.Concat(this is ViewGroup group ? group.Children.ToList().SelectMany(c => c.Descendants()) : Enumerable.Empty<View>());

        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root, root != null);

        internal void Measure(int width, int height)
        {
            if (Visibility == ViewStates.Gone)
            {
                Width = Height = 0;
                return;
            }
            // A wrap_content or match_parent size, both negative, takes the whole space offered
            // here; Android sizes a wrap_content view to its content.
            OnMeasure(LayoutParameters?.Width > 0 ? LayoutParameters.Width : width, LayoutParameters?.Height > 0 ? LayoutParameters.Height : height);
            foreach (var child in (this as ViewGroup)?.Children.ToList() ?? new List<View>())
            {
                child.Measure(Math.Max(0, Width - PaddingLeft - PaddingRight), Math.Max(0, Height - PaddingTop - PaddingBottom));
            }
        }

        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) => (Width, Height) = (widthMeasureSpec, heightMeasureSpec);

        /// <summary>What the device prints of the view beside its id and type.</summary>
        public virtual string Describe() => Enabled ? "" : " (disabled)";

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public interface IOnLongClickListener
        {
            bool OnLongClick(View v);
        }
    }

    public class ViewGroup : View
    {
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        internal List<View> Children { get; } = new List<View>();

        /// <summary>
        /// A child that already has a parent is added again without leaving the old parent's
        /// children; Android throws IllegalStateException instead.
        /// </summary>
        public void AddView(View child)
        {
            child.Parent = this;
            Children.Add(child);
            if (child.OwnObserver != null)
            {
                ViewTreeObserver.Take(child.OwnObserver);
            }
        }

        public void RemoveAllViews()
        {
            Children.ForEach(c => c.Parent = null);
            Children.Clear();
        }

        public virtual LayoutParams GenerateLayoutParams(int width, int height) => new LayoutParams(width, height);

        public class LayoutParams
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) => (Width, Height) = (width, height);

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom) => (LeftMargin, TopMargin, RightMargin, BottomMargin) = (left, top, right, bottom);
        }
    }

    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 3,
        Right = 5
    }

    public class ViewOutlineProvider
    {
        public static ViewOutlineProvider Background { get; } = new ViewOutlineProvider();
    }

    public class Window
    {
    }

    /// <summary>One observer for a window; a view inflated apart hands its listeners on when it is added.</summary>
    public class ViewTreeObserver
    {
        private readonly List<IOnGlobalLayoutListener> listeners = new List<IOnGlobalLayoutListener>();

        public void AddOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => listeners.Add(listener);

        public void RemoveOnGlobalLayoutListener(IOnGlobalLayoutListener listener) => listeners.Remove(listener);

        internal void Take(ViewTreeObserver other)
        {
            listeners.AddRange(other.listeners);
            other.listeners.Clear();
        }

        internal void DispatchOnGlobalLayout() => listeners.ToList().ForEach(l => l.OnGlobalLayout());

        public interface IOnGlobalLayoutListener
        {
            void OnGlobalLayout();
        }
    }

    /// <summary>
    /// Inflates the app's layout XML: an element names a stand-in view (TextView, or a library's
    /// Java name such as androidx.recyclerview.widget.RecyclerView) or one of the app's views by its
    /// C# full name; android:id, android:text, android:visibility, android:src and the layout size are read.
    /// </summary>
    public class LayoutInflater
    {
        public const string AndroidNamespace = "http://schemas.android.com/apk/res/android";
        public const string AppNamespace = "http://schemas.android.com/apk/res-auto";

        private readonly Context context;

        private LayoutInflater(Context context) => this.context = context;

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var view = Create(context.Resources.Layout(resource), root);
            if (attachToRoot && root != null)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private View Create(XElement element, ViewGroup parent)
        {
            var resources = context.Resources;
            var attrs = new XmlAttributes(element);
            var view = (View)Activator.CreateInstance(ViewType(element.Name.LocalName), context, attrs);
            var id = attrs.GetAttributeValue(AndroidNamespace, "id");
            if (id != null)
            {
                view.Id = resources.Id("Id", id.Substring(id.IndexOf('/') + 1));
            }
            if (view is Widget.TextView textView && attrs.GetAttributeValue(AndroidNamespace, "text") is string text)
            {
                textView.Text = (string)resources.Resolve(text);
            }
            if (view is Widget.ImageView imageView && attrs.GetAttributeValue(AndroidNamespace, "src") is string src)
            {
                imageView.SetImageDrawable((Drawable)resources.Resolve(src));
            }
            view.Visibility = attrs.GetAttributeValue(AndroidNamespace, "visibility") switch
            {
                "gone" => ViewStates.Gone,
                "invisible" => ViewStates.Invisible,
                _ => view.Visibility
            };
            // Android rounds dp to pixels where this truncates: 3dp at 420 dpi is 3 × 420 / 160 =
            // 7.875, giving 7 here and 8 on Android. A missing size, or one in other units such as
            // px or sp, counts as match_parent here, while Android reads those units and throws
            // when layout_width is missing.
            int Size(string name) => attrs.GetAttributeValue(AndroidNamespace, name) switch
            {
                "wrap_content" => ViewGroup.LayoutParams.WrapContent,
                string dp when dp.EndsWith("dp") => (int)(int.Parse(dp[..^2]) * Device.Dpi / 160f),
                _ => ViewGroup.LayoutParams.MatchParent
            };
            view.LayoutParameters = parent?.GenerateLayoutParams(Size("layout_width"), Size("layout_height")) ?? new ViewGroup.LayoutParams(Size("layout_width"), Size("layout_height"));
            foreach (var child in element.Elements())
            {
                var group = (ViewGroup)view;
                group.AddView(Create(child, group));
            }
            return view;
        }

        private static Type ViewType(string tag)
        {
            var name = tag.Contains('.') ? (tag.StartsWith("com.") ? tag.Substring(4) : tag) : tag == "View" ? "Android.Views.View" : "Android.Widget." + tag;
            return Device.Current.App.GetType(tag)
                ?? typeof(View).Assembly.GetTypes().FirstOrDefault(t => string.Equals(t.FullName, name, StringComparison.OrdinalIgnoreCase) && typeof(View).IsAssignableFrom(t))
                ?? throw new InvalidOperationException($"no view class {tag}");
        }

        private class XmlAttributes : IAttributeSet
        {
            private readonly XElement element;
            public XmlAttributes(XElement element) => this.element = element;
            public string GetAttributeValue(string namespaceURI, string name) => element.Attribute(XName.Get(name, namespaceURI))?.Value;
        }
    }
}

namespace Android.Views.Animations
{
    public enum Dimension
    {
        Absolute = 0,
        RelativeToSelf = 1
    }

    public class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public bool FillAfter { get; set; }

        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        internal void End() => AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));

        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation) => Animation = animation;
            public Animation Animation { get; }
        }
    }

    public class ScaleAnimation : Animation
    {
        public ScaleAnimation(float fromX, float toX, float fromY, float toY, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue)
            => (ToX, ToY) = (toX, toY);

        public float ToX { get; }
        public float ToY { get; }
    }
}

namespace Android.Animation
{
    public class ValueAnimator : Java.Lang.Object
    {
        private readonly int[] values;
        private readonly List<IAnimatorUpdateListener> listeners = new List<IAnimatorUpdateListener>();

        private ValueAnimator(int[] values) => this.values = values;

        public static ValueAnimator OfInt(params int[] values) => new ValueAnimator(values);

        public object AnimatedValue { get; private set; }

        public ValueAnimator SetDuration(long duration) => this;

        public void AddUpdateListener(IAnimatorUpdateListener listener) => listeners.Add(listener);

        /// <summary>The animation ends at once, at its last value.</summary>
        public void Start()
        {
            AnimatedValue = values.Last();
            listeners.ForEach(l => l.OnAnimationUpdate(this));
        }

        public interface IAnimatorUpdateListener
        {
            void OnAnimationUpdate(ValueAnimator animation);
        }
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Text { get; set; }
        public float TextSize { get; set; }
        public Color TextColor { get; private set; }
        public GravityFlags Gravity { get; set; }

        public void SetTextColor(Color color) => TextColor = color;

        public override string Describe() => $" \"{Text}\"{base.Describe()}";
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Drawable Drawable { get; private set; }
        public Bitmap Bitmap { get; private set; }

        public void SetImageDrawable(Drawable drawable) => (Drawable, Bitmap) = (drawable, null);

        /// <summary>
        /// Drawable becomes null here, whereas Android's ImageView wraps the bitmap in a
        /// BitmapDrawable and returns that as its drawable.
        /// </summary>
        public void SetImageBitmap(Bitmap bitmap) => (Drawable, Bitmap) = (null, bitmap);

        public override string Describe() => (Bitmap != null ? $" image {Bitmap}" : Drawable != null ? $" drawable {Drawable.Name}" : " (no image)") + base.Describe();
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public LinearLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }
        public LinearLayout(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        public override ViewGroup.LayoutParams GenerateLayoutParams(int width, int height) => new LayoutParams(width, height);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public RelativeLayout(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr) { }

        public override ViewGroup.LayoutParams GenerateLayoutParams(int width, int height) => new LayoutParams(width, height);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
        }
    }

    public class Toolbar : ViewGroup
    {
        private View.IOnClickListener navigationListener;

        public Toolbar(Context context) : base(context) { }
        public Toolbar(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public Drawable NavigationIcon { get; set; }
        public string Title { get; set; }
        public Color TitleTextColor { get; private set; }

        public void SetNavigationIcon(int resId) => NavigationIcon = Context.GetDrawable(resId);

        public void SetTitleTextColor(Color color) => TitleTextColor = color;

        public void SetNavigationOnClickListener(View.IOnClickListener listener) => navigationListener = listener;

        internal void NavigationClick() => navigationListener?.OnClick(this);

        public override string Describe() => $" \"{Title}\"" + (NavigationIcon != null ? $" navigation {NavigationIcon.Name}" : "");
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int argb) => Argb = argb;

        public int Argb { get; }

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public int ToArgb() => Argb;
    }

    /// <summary>Holds the image's bytes; nothing is decoded or drawn.</summary>
    public class Bitmap : Java.Lang.Object
    {
        public Bitmap(byte[] data, string source) => (Data, Source) = (data, source);

        public byte[] Data { get; }
        public string Source { get; }

        public override string ToString() => Source ?? $"{Data.Length} bytes";
    }

    public static class BitmapFactory
    {
        /// <summary>
        /// Always gives a Bitmap here, even for bytes that are no image; Android's BitmapFactory
        /// returns null when it cannot decode them.
        /// </summary>
        public static Task<Bitmap> DecodeByteArrayAsync(byte[] data, int offset, int length) => Task.FromResult(new Bitmap(data.Skip(offset).Take(length).ToArray(), null));
    }

    public enum ImageFormatType
    {
        Yuv420888 = 35,
        Yuv422888 = 39,
        Yuv444888 = 40
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
        public Drawable(string name) => Name = name;

        public string Name { get; }
        public int? Tint { get; set; }
    }
}

namespace Android.Util
{
    public interface IAttributeSet
    {
        string GetAttributeValue(string namespaceURI, string name);
    }

    public class Size
    {
        public Size(int width, int height) => (Width, Height) = (width, height);

        public int Width { get; }
        public int Height { get; }
    }

    public class DisplayMetrics
    {
        public int DensityDpi { get; set; }
    }
}
