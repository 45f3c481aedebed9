// A stand-in for the Android host: views and view groups that keep their state, measure on the
// device's fixed screen, and take touches (click, long click, context menu) as Android's do.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Xamarin;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum LayerType { Software = 1, Hardware = 2 }
    public enum MeasureSpecMode { Unspecified = 0, Exactly = 0x40000000, AtMost = unchecked((int)0x80000000) }
    [Flags] public enum GravityFlags { CenterHorizontal = 1, Left = 3, Right = 5, CenterVertical = 16, Center = 17, Top = 48, Bottom = 80 }
    [Flags] public enum WindowManagerFlags { Fullscreen = 0x400 }
    public enum Keycode { }
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, PointerDown = 5, PointerUp = 6, Mask = 0xff }

    public class View : Java.Lang.Object, Drawable.ICallback
    {
        public const int NoId = -1;
        internal ViewGroup ParentGroup;
        ViewStates visibility;
        ViewGroup.LayoutParams layoutParams;
        bool enabled = true, pressed, longPressed;
        int[] drawableState;
        Animations.Animation animation;
        ViewPropertyAnimator animator;
        readonly Action checkLongPress;

        public View(Context context) { Context = context; checkLongPress = () => { if (pressed && LongClickable) longPressed = PerformLongClick(); }; }
        public View(Context context, IAttributeSet attrs) : this(context) { (attrs as XmlAttributes)?.ApplyTo(this); }
        public View(Context context, IAttributeSet attrs, int defStyle) : this(context, attrs) { }

        public Context Context { get; }
        public Resources Resources => Context.Resources;
        public int Id { get; set; } = NoId;
        public Java.Lang.Object Tag { get; set; }
        public ViewStates Visibility { get => visibility; set { visibility = value; Device.RequestLayout(); } }
        public ViewGroup.LayoutParams LayoutParameters { get => layoutParams; set { layoutParams = value; Device.RequestLayout(); } }
        public bool Enabled { get => enabled; set { enabled = value; RefreshDrawableState(); } }
        public bool Clickable { get; set; }
        public bool LongClickable { get; set; }
        public float Alpha { get; set; } = 1f;
        public float ScaleX { get; set; } = 1f;
        public float ScaleY { get; set; } = 1f;
        public float PivotX { get; set; }
        public float PivotY { get; set; }
        public float Rotation { get; set; }
        public float RotationY { get; set; }
        public int ScrollX { get; set; }
        public int ScrollY { get; set; }
        /// <summary>
        /// Only the two values change: nothing is redrawn and no scroll-changed callback runs,
        /// unlike Android, which calls onScrollChanged and invalidates the view.
        /// </summary>
        public void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }
        public void ScrollBy(int x, int y) { ScrollX += x; ScrollY += y; }
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        /// <summary>The position in the parent and the size given by the device's last layout pass.</summary>
        internal int Left, Top;
        public int Width { get; private set; }
        public int Height { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; Device.RequestLayout(); }
        internal int BackgroundResource;
        public void SetBackgroundResource(int resid) => BackgroundResource = resid;
        /// <summary>
        /// The color is dropped and the background is only cleared, unlike Android, which sets a
        /// color drawable of that color as the background.
        /// </summary>
        public void SetBackgroundColor(Color color) => BackgroundResource = 0;
        public void SetLayerType(LayerType layerType, Paint paint) { }
        public void SetWillNotDraw(bool willNotDraw) { }
        /// <summary>
        /// Invalidate schedules no redraw in this stub, unlike Android, where it leads to OnDraw on
        /// the next frame.
        /// </summary>
        public void Invalidate() { }
        protected virtual void OnDraw(Canvas canvas) { }

        public View FindViewById(int id) => Find(id);
        public T FindViewById<T>(int id) where T : View => (T)Find(id);
        internal virtual View Find(int id) => Id == id ? this : null;

        // Drawable state (pressed, enabled, and what subclasses add)
        public int[] GetDrawableState() => drawableState ??= OnCreateDrawableState(0);
        public void RefreshDrawableState() { drawableState = null; DrawableStateChanged(); }
        protected virtual void DrawableStateChanged() { }
        protected virtual int[] OnCreateDrawableState(int extraSpace)
        {
            var own = new List<int>();
            if (enabled) own.Add(16842910);
            if (pressed) own.Add(16842919);
            var r = new int[own.Count + extraSpace];
            own.CopyTo(r);
            return r;
        }
        protected static int[] MergeDrawableStates(int[] baseState, int[] additionalState)
        {
            int i = baseState.Length - 1;
            while (i >= 0 && baseState[i] == 0) i--;
            Array.Copy(additionalState, 0, baseState, i + 1, additionalState.Length);
            return baseState;
        }

        // Animations run on the device clock (Graphics.cs)
        public void StartAnimation(Animations.Animation a) { animation?.Drop(); animation = a; a.Start(this); }
        public void ClearAnimation() { var a = animation; animation = null; a?.Detach(); }
        internal void AnimationEnded(Animations.Animation a) { if (animation == a) animation = null; }
        public ViewPropertyAnimator Animate() => animator ??= new ViewPropertyAnimator(this);

        // Measuring: sizes from layout params, text and children, on the device's screen
        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3fffffff) | (int)mode;
            public static MeasureSpecMode GetMode(int spec) => (MeasureSpecMode)(spec & unchecked((int)0xc0000000));
            public static int GetSize(int spec) => spec & 0x3fffffff;
        }

        /// <summary>
        /// No OnMeasure override is called, as Android would call one; the size is MeasureContent
        /// plus padding, resolved against each spec.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var (w, h) = MeasureContent(widthMeasureSpec, heightMeasureSpec);
            MeasuredWidth = Resolve(w + PaddingLeft + PaddingRight, widthMeasureSpec);
            MeasuredHeight = Resolve(h + PaddingTop + PaddingBottom, heightMeasureSpec);
        }
        static int Resolve(int size, int spec) => MeasureSpec.GetMode(spec) switch
        {
            MeasureSpecMode.Exactly => MeasureSpec.GetSize(spec),
            MeasureSpecMode.AtMost => Math.Min(size, MeasureSpec.GetSize(spec)),
            _ => size,
        };
        /// <summary>The natural size of what the view shows, without padding.</summary>
        internal virtual (int, int) MeasureContent(int widthSpec, int heightSpec) => (0, 0);
        internal virtual void Layout(int left, int top) { Left = left; Top = top; Width = MeasuredWidth; Height = MeasuredHeight; }

        // Touches
        EventHandler click;
        EventHandler<LongClickEventArgs> longClick;
        EventHandler<CreateContextMenuEventArgs> contextMenuCreated;
        public event EventHandler Click { add { click += value; Clickable = true; } remove { click -= value; } }
        public event EventHandler<LongClickEventArgs> LongClick { add { longClick += value; LongClickable = true; } remove { longClick -= value; } }
        public event EventHandler<CreateContextMenuEventArgs> ContextMenuCreated { add { contextMenuCreated += value; LongClickable = true; } remove { contextMenuCreated -= value; } }

        public virtual bool PerformClick() { click?.Invoke(this, EventArgs.Empty); return click != null; }

        public bool PerformLongClick()
        {
            bool handled = false;
            if (longClick != null) { var a = new LongClickEventArgs(true); longClick(this, a); handled = a.Handled; }
            return handled || ShowContextMenu();
        }

        public bool ShowContextMenu()
        {
            var menu = new Menu(Menu.Kind.Context, Context as Android.App.Activity);
            contextMenuCreated?.Invoke(this, new CreateContextMenuEventArgs(menu));
            if (menu.Items.Count == 0) return false;
            Device.OpenMenu = menu;
            return true;
        }

        /// <summary>As Android's: a clickable view clicks on Up, and long-clicks when held.</summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!Clickable && !LongClickable) return false;
            if (!enabled) return true;
            var handler = new Handler();
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    pressed = true; longPressed = false; RefreshDrawableState();
                    if (LongClickable) handler.PostDelayed(checkLongPress, ViewConfiguration.LongPressTimeout);
                    break;
                case MotionEventActions.Up:
                    handler.RemoveCallbacks(checkLongPress);
                    if (pressed && !longPressed) handler.Post(() => PerformClick());
                    pressed = false; RefreshDrawableState();
                    break;
                case MotionEventActions.Move:
                    // No touch slop is allowed: a Move even slightly outside the view's bounds
                    // cancels the press, unlike Android, which keeps the press within a slop
                    // margin past the edges.
                    if (e.GetX() >= 0 && e.GetY() >= 0 && e.GetX() <= Width && e.GetY() <= Height) break;
                    goto case MotionEventActions.Cancel;
                case MotionEventActions.Cancel:
                    handler.RemoveCallbacks(checkLongPress);
                    pressed = false; RefreshDrawableState();
                    break;
            }
            return true;
        }

        public class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }

        public class CreateContextMenuEventArgs : EventArgs
        {
            public CreateContextMenuEventArgs(IContextMenu menu) { Menu = menu; }
            public IContextMenu Menu { get; }
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Children = new();
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ViewGroup(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        public int ChildCount => Children.Count;
        public View GetChildAt(int index) => index >= 0 && index < Children.Count ? Children[index] : null;
        public void AddView(View child) => AddView(child, -1, child.LayoutParameters ?? GenerateDefaultLayoutParams());
        public void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);
        public void AddView(View child, int width, int height) => AddView(child, -1, NewParams(width, height));
        public void AddView(View child, int index, LayoutParams @params)
        {
            if (child.ParentGroup != null) throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            child.LayoutParameters = @params;
            child.ParentGroup = this;
            // An index past the end appends the child, unlike Android, which throws an
            // IndexOutOfBoundsException for an index greater than the child count.
            Children.Insert(index < 0 || index > Children.Count ? Children.Count : index, child);
            Device.RequestLayout();
        }
        public void RemoveView(View view) { if (Children.Remove(view)) view.ParentGroup = null; Device.RequestLayout(); }
        public void RemoveAllViews() { foreach (var c in Children) c.ParentGroup = null; Children.Clear(); Device.RequestLayout(); }

        internal override View Find(int id)
        {
            if (Id == id) return this;
            foreach (var c in Children) { var v = c.Find(id); if (v != null) return v; }
            return null;
        }

        /// <summary>Layout params of this kind of group, as its XML children get them.</summary>
        internal virtual LayoutParams NewParams(int width, int height) => new MarginLayoutParams(width, height);
        internal virtual LayoutParams GenerateDefaultLayoutParams() => NewParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        /// <summary>-1 stacks children on each other (frame), 0 in a row, 1 in a column.</summary>
        internal virtual int Stacking => -1;
        internal virtual bool ScrollsVertically => false;

        internal override (int, int) MeasureContent(int wSpec, int hSpec)
        {
            int padW = PaddingLeft + PaddingRight, padH = PaddingTop + PaddingBottom, w = 0, h = 0;
            if (ScrollsVertically) hSpec = MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            var shown = Children.Where(c => c.Visibility != ViewStates.Gone).ToList();
            foreach (var c in shown) { MeasureChild(c, wSpec, hSpec, padW + (Stacking == 0 ? w : 0), padH + (Stacking == 1 ? h : 0), -1); Add(c, ref w, ref h); }
            // In a row or column, weighted children share what is left along it.
            float weights = shown.Sum(Weight);
            int axisSpec = Stacking == 1 ? hSpec : wSpec;
            if (Stacking >= 0 && weights > 0 && MeasureSpec.GetMode(axisSpec) == MeasureSpecMode.Exactly)
            {
                int extra = MeasureSpec.GetSize(axisSpec) - (Stacking == 1 ? h + padH : w + padW);
                w = h = 0;
                foreach (var c in shown)
                {
                    if (Weight(c) > 0) MeasureChild(c, wSpec, hSpec, padW, padH, Math.Max(0, (Stacking == 1 ? c.MeasuredHeight : c.MeasuredWidth) + (int)(extra * Weight(c) / weights)));
                    Add(c, ref w, ref h);
                }
            }
            return (w, h);
        }

        static float Weight(View c) => (c.LayoutParameters as Android.Widget.LinearLayout.LayoutParams)?.Weight ?? 0;

        void MeasureChild(View c, int wSpec, int hSpec, int usedW, int usedH, int axisSize)
        {
            var lp = c.LayoutParameters ?? GenerateDefaultLayoutParams();
            var m = lp as MarginLayoutParams;
            int ws = ChildSpec(wSpec, usedW + (m == null ? 0 : m.LeftMargin + m.RightMargin), lp.Width);
            int hs = ChildSpec(hSpec, usedH + (m == null ? 0 : m.TopMargin + m.BottomMargin), lp.Height);
            if (axisSize >= 0) { var exact = MeasureSpec.MakeMeasureSpec(axisSize, MeasureSpecMode.Exactly); if (Stacking == 1) hs = exact; else ws = exact; }
            c.Measure(ws, hs);
        }

        void Add(View c, ref int w, ref int h)
        {
            var m = c.LayoutParameters as MarginLayoutParams;
            int cw = c.MeasuredWidth + (m == null ? 0 : m.LeftMargin + m.RightMargin), ch = c.MeasuredHeight + (m == null ? 0 : m.TopMargin + m.BottomMargin);
            w = Stacking == 0 ? w + cw : Math.Max(w, cw);
            h = Stacking == 1 ? h + ch : Math.Max(h, ch);
        }

        /// <summary>Android's getChildMeasureSpec.</summary>
        static int ChildSpec(int spec, int padding, int childDimension)
        {
            var mode = MeasureSpec.GetMode(spec);
            int size = Math.Max(0, MeasureSpec.GetSize(spec) - padding);
            if (childDimension >= 0) return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
            if (mode == MeasureSpecMode.Unspecified) return MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            return MeasureSpec.MakeMeasureSpec(size, childDimension == LayoutParams.MatchParent ? mode : MeasureSpecMode.AtMost);
        }

        /// <summary>Places the children at their margins: one after another in a row or column, else by their gravity.</summary>
        internal override void Layout(int left, int top)
        {
            base.Layout(left, top);
            int x = PaddingLeft, y = PaddingTop;
            foreach (var c in Children.Where(c => c.Visibility != ViewStates.Gone))
            {
                var m = c.LayoutParameters as MarginLayoutParams ?? new MarginLayoutParams(0, 0);
                // Only FrameLayout.LayoutParams give a gravity here. Any other child is placed at
                // its margin from the running position, so layout_gravity in a LinearLayout has no
                // effect, unlike Android.
                int g = (int)((c.LayoutParameters as Android.Widget.FrameLayout.LayoutParams)?.Gravity ?? 0);
                c.Layout(Place(g & 7, PaddingLeft, Width - PaddingRight, c.MeasuredWidth, m.LeftMargin, m.RightMargin, x), Place(g >> 4 & 7, PaddingTop, Height - PaddingBottom, c.MeasuredHeight, m.TopMargin, m.BottomMargin, y));
                if (Stacking == 0) x = c.Left + c.MeasuredWidth + m.RightMargin;
                if (Stacking == 1) y = c.Top + c.MeasuredHeight + m.BottomMargin;
            }
        }
        static int Place(int gravity, int start, int end, int size, int margin1, int margin2, int at) =>
            gravity == 5 ? end - margin2 - size : gravity == 1 ? start + (end - start - size) / 2 + margin1 - margin2 : at + margin1;

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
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
        }
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly float[] xs, ys;
        internal MotionEvent(long downTime, long eventTime, MotionEventActions action, float[] xs, float[] ys) { DownTime = downTime; EventTime = eventTime; Action = action; this.xs = xs; this.ys = ys; }
        /// <summary>The action with the pointer index bits, as Android gives it.</summary>
        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
        public int ActionIndex => ((int)Action & 0xff00) >> 8;
        public int PointerCount => xs.Length;
        public long DownTime { get; }
        public long EventTime { get; }
        public float GetX() => xs[0];
        public float GetY() => ys[0];
        public float GetX(int pointerIndex) => xs[pointerIndex];
        public float GetY(int pointerIndex) => ys[pointerIndex];
        /// <summary>A copy moved by dx, dy (Android's offsetLocation, on a copy).</summary>
        internal MotionEvent Offset(float dx, float dy) => new(DownTime, EventTime, Action, xs.Select(x => x + dx).ToArray(), ys.Select(y => y + dy).ToArray());
    }

    public static class ViewConfiguration
    {
        public static float ScrollFriction => 0.015f;
        internal const int TapTimeout = 100, LongPressTimeout = 500, DoubleTapTimeout = 300, DoubleTapMinTime = 40;
        internal static float Dp(float dp) => dp * Device.Resources.DisplayMetrics.Density;
    }

    /// <summary>view.Animate(): the property reaches its target when the duration has passed.</summary>
    public sealed class ViewPropertyAnimator : Java.Lang.Object
    {
        readonly View view;
        float? alpha;
        long duration = 300;
        Action end;
        internal ViewPropertyAnimator(View view) { this.view = view; }
        public ViewPropertyAnimator Alpha(float value) { alpha = value; Schedule(); return this; }
        public ViewPropertyAnimator SetDuration(long d) { duration = d; Schedule(); return this; }
        public void Cancel() { if (end != null) Looper.MainLooper.Remove(end); end = null; alpha = null; }
        /// <summary>
        /// Each call restarts the wait from the current device time, so Alpha(0f) followed a moment
        /// later by SetDuration(1000) sets the alpha 1000 ms after the second call, in one step.
        /// Android fades it frame by frame, starting from the first frame.
        /// </summary>
        void Schedule()
        {
            if (end != null) Looper.MainLooper.Remove(end);
            end = () => { end = null; if (alpha.HasValue) view.Alpha = alpha.Value; alpha = null; };
            new Handler().PostDelayed(end, duration);
        }
    }

    public class Window : Java.Lang.Object
    {
        internal Window(Context context) { DecorView = new Android.Widget.FrameLayout(context); }
        public View DecorView { get; }
        /// <summary>
        /// The flags are dropped, so Fullscreen changes nothing on this device, unlike Android,
        /// which hides the status bar.
        /// </summary>
        public void AddFlags(WindowManagerFlags flags) { }
    }

    public interface IWindowManager { Display DefaultDisplay { get; } }

    sealed class WindowManager : Java.Lang.Object, IWindowManager { public Display DefaultDisplay { get; } = new Display(); }

    public sealed class Display : Java.Lang.Object
    {
        public void GetSize(Point outSize) { var m = Device.Resources.DisplayMetrics; outSize.X = m.WidthPixels; outSize.Y = m.HeightPixels; }
    }
}
