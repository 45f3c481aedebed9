// A stand-in for the Android host: the widgets (layouts, text, buttons, images, lists built from
// their adapters, popup menus, toasts) and the fling Scroller on the device clock.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.Animations;
using Xamarin;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }
    public enum LayoutRules { AlignBaseline = 4 }
    public enum ChoiceMode { Multiple = 2 }
    public enum ToastLength { Long = 1 }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public FrameLayout(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }
        internal override ViewGroup.LayoutParams NewParams(int width, int height) => new LayoutParams(width, height);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        internal override bool ScrollsVertically => true;
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Orientation Orientation { get; set; }
        internal override int Stacking => (int)Orientation;
        internal override ViewGroup.LayoutParams NewParams(int width, int height) => new LayoutParams(width, height);
        internal override ViewGroup.LayoutParams GenerateDefaultLayoutParams() =>
            NewParams(Orientation == Orientation.Vertical ? ViewGroup.LayoutParams.MatchParent : ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public float Weight { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        internal override ViewGroup.LayoutParams NewParams(int width, int height) => new LayoutParams(width, height);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int w, int h) : base(w, h) { }
            /// <summary>RelativeLayout's rules are not followed here: its children are placed as in a frame.</summary>
            public void AddRule(LayoutRules verb, int subject) { }
        }
    }

    public class TextView : View
    {
        string text = "";
        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public string Text
        {
            get => text;
            set
            {
                text = value ?? "";
                Device.RequestLayout();
                TextChanged?.Invoke(this, new TextChangedEventArgs(text));
            }
        }
        public event EventHandler<TextChangedEventArgs> TextChanged;
        /// <summary>In sp.</summary>
        public float TextSize { get; set; } = 14f;
        public Typeface Typeface { get; set; }
        public GravityFlags Gravity { get; set; }
        public void SetTextColor(Color color) { }

        internal override (int, int) MeasureContent(int widthSpec, int heightSpec)
        {
            float px = TextSize * Device.Resources.DisplayMetrics.ScaledDensity;
            var lines = text.Split('\n');
            // Text is sized by character count, not by font: 0.55 of the pixel size per character
            // of the longest line, and 1.2 of it per line. For example, "Hi" at 14sp with
            // ScaledDensity 2 (28px) gives (30, 33). Long text never wraps to the width spec,
            // unlike Android.
            return ((int)(lines.Max(l => l.Length) * px * 0.55f), (int)(lines.Length * px * 1.2f));
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Clickable = true; }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public interface ICheckable
    {
        bool Checked { get; set; }
        void Toggle();
    }

    public abstract class CompoundButton : Button, ICheckable
    {
        bool isChecked;
        IOnCheckedChangeListener listener;
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; RefreshDrawableState(); listener?.OnCheckedChanged(this, value); }
        }
        public void Toggle() => Checked = !Checked;
        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => this.listener = listener;
        public override bool PerformClick() { Toggle(); return base.PerformClick(); }
        /// <summary>The box before the text is taken as 32dp square.</summary>
        internal override (int, int) MeasureContent(int widthSpec, int heightSpec)
        {
            var (w, h) = base.MeasureContent(widthSpec, heightSpec);
            int box = (int)(32 * Device.Resources.DisplayMetrics.Density);
            return (w + box, Math.Max(h, box));
        }

        public interface IOnCheckedChangeListener { void OnCheckedChanged(CompoundButton buttonView, bool isChecked); }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        /// <summary>The drawable shown, by its Resource.Drawable id (0: none).</summary>
        internal int ImageResource;
        int maxWidth = int.MaxValue, maxHeight = int.MaxValue;
        public void SetImageResource(int resId) { ImageResource = resId; Device.RequestLayout(); }
        /// <summary>
        /// The bitmap is not kept: the view then shows nothing and measures 0 by 0, unlike Android,
        /// which shows the bitmap and sizes the view to it.
        /// </summary>
        public void SetImageBitmap(Bitmap bm) => ImageResource = 0;
        public void SetScaleType(ScaleType scaleType) { }
        public void SetMaxWidth(int maxWidth) => this.maxWidth = maxWidth;
        /// <summary>
        /// The maxima always cap the size here, unlike Android, where they count only when
        /// adjustViewBounds is set.
        /// </summary>
        public void SetMaxHeight(int maxHeight) => this.maxHeight = maxHeight;
        /// <summary>A missing picture is taken as 48dp square.</summary>
        internal override (int, int) MeasureContent(int widthSpec, int heightSpec)
        {
            // Any set image measures 48dp square whatever its real size, and no image (0) gives 0
            // by 0, unlike Android, which uses the drawable's own size.
            int side = ImageResource == 0 ? 0 : (int)(48 * Device.Resources.DisplayMetrics.Density);
            return (Math.Min(side, maxWidth), Math.Min(side, maxHeight));
        }

        public sealed class ScaleType : Java.Lang.Object
        {
            ScaleType() { }
            public static readonly ScaleType FitCenter = new();
        }
    }

    public class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { Clickable = true; }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { Clickable = true; }
    }

    public class ProgressBar : View
    {
        int progress, max = 100;
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int Max { get => max; set { max = Math.Max(0, value); Progress = progress; } }
        public int Progress { get => progress; set => progress = Math.Clamp(value, 0, max); }
        internal override (int, int) MeasureContent(int widthSpec, int heightSpec) => ((int)(48 * Device.Resources.DisplayMetrics.Density), (int)(16 * Device.Resources.DisplayMetrics.Density));
    }

    public interface IListAdapter
    {
        int Count { get; }
        View GetView(int position, View convertView, ViewGroup parent);
    }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter
    {
        internal event Action Changed;
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual bool HasStableIds => false;
        public virtual bool AreAllItemsEnabled() => true;
        public virtual bool IsEnabled(int position) => true;
        public void NotifyDataSetChanged() => Changed?.Invoke();
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => new Java.Lang.Object { Value = this[position] };
    }

    /// <summary>A list: its rows are its adapter's views, made again on the next layout pass after a change.</summary>
    public abstract class AbsListView : ViewGroup
    {
        IListAdapter adapter;
        bool stale;
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public ChoiceMode ChoiceMode { get; set; }
        public event EventHandler<RecyclerEventArgs> Recycler;

        public IListAdapter Adapter
        {
            get => adapter;
            set
            {
                if (adapter is BaseAdapter old) old.Changed -= Changed;
                adapter = value;
                if (value is BaseAdapter b) b.Changed += Changed;
                if (value == null) RemoveAllViews(); else Changed();
            }
        }
        void Changed() { stale = true; Device.RequestLayout(); }
        public void InvalidateViews() => Changed();
        public void ReclaimViews(IList<View> views) { foreach (var c in Children) views.Add(c); }

        internal override (int, int) MeasureContent(int wSpec, int hSpec)
        {
            if (stale) Rebuild();
            return base.MeasureContent(wSpec, hSpec);
        }

        void Rebuild()
        {
            stale = false;
            var old = Children.ToList();
            RemoveAllViews();
            // Every row from 0 to Count − 1 is made and kept as a child, not only the rows on
            // screen as in Android's ListView. Each row gets the old child at its own position as
            // convertView.
            for (int i = 0; i < (adapter?.Count ?? 0); i++)
            {
                var row = adapter.GetView(i, i < old.Count ? old[i] : null, this);
                row.ParentGroup?.RemoveView(row);
                AddView(row, row.LayoutParameters ?? GenerateDefaultLayoutParams());
            }
            foreach (var gone in old.Except(Children)) Recycler?.Invoke(this, new RecyclerEventArgs(gone));
        }
        internal override int Stacking => 1;
        internal override bool ScrollsVertically => true;
        internal override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => NewParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);

        public class RecyclerEventArgs : EventArgs
        {
            public RecyclerEventArgs(View view) { View = view; }
            public View View { get; }
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public class PopupMenu : Java.Lang.Object
    {
        readonly Android.Views.Menu menu;
        public PopupMenu(Context context, View anchor) { menu = new Android.Views.Menu(Android.Views.Menu.Kind.Popup, context as Android.App.Activity) { Popup = this }; }
        public IMenu Menu => menu;
        public MenuInflater MenuInflater { get; } = new MenuInflater();
        public void Show() => Device.OpenMenu = menu;
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        internal bool Raise(IMenuItem item) { var a = new MenuItemClickEventArgs(true, item); MenuItemClick?.Invoke(this, a); return MenuItemClick != null && a.Handled; }

        public class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
    }

    /// <summary>A toast: its text is kept in Device.Toasts.</summary>
    public class Toast : Java.Lang.Object
    {
        readonly string text;
        Toast(string text) { this.text = text; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public void Show() { lock (Device.Toasts) Device.Toasts.Add(text); }
    }

    /// <summary>Android's fling physics (spline distance and duration) on the device clock.</summary>
    public class Scroller : Java.Lang.Object
    {
        const double Inflexion = 0.35, Deceleration = 2.3582017; // ln(0.78) / ln(0.9)
        readonly double physicalCoeff;
        float friction = ViewConfiguration.ScrollFriction;
        int startX, startY, finalX, finalY;
        long start;

        /// <summary>
        /// The flywheel argument is ignored, so a new fling never adds to the speed of one still
        /// running, unlike Android with flywheel set.
        /// </summary>
        public Scroller(Context context, IInterpolator interpolator, bool flywheel) { physicalCoeff = 9.80665 * 39.37 * context.Resources.DisplayMetrics.Density * 160 * 0.84; }
        public void SetFriction(float friction) => this.friction = friction;
        public bool IsFinished { get; private set; } = true;
        public void ForceFinished(bool finished) => IsFinished = finished;
        public int Duration { get; private set; }
        public int CurrX { get; private set; }
        public int CurrY { get; private set; }

        public void Fling(int startX, int startY, int velocityX, int velocityY, int minX, int maxX, int minY, int maxY)
        {
            IsFinished = false;
            start = SystemClock.UptimeMillis();
            CurrX = this.startX = startX; CurrY = this.startY = startY;
            double velocity = Math.Sqrt((double)velocityX * velocityX + (double)velocityY * velocityY), distance = 0;
            Duration = 0;
            if (velocity > 0)
            {
                double l = Math.Log(Inflexion * velocity / (friction * physicalCoeff));
                Duration = (int)(1000.0 * Math.Exp(l / (Deceleration - 1.0)));
                distance = friction * physicalCoeff * Math.Exp(Deceleration / (Deceleration - 1.0) * l);
            }
            finalX = Math.Clamp(startX + (int)Math.Round(velocity > 0 ? distance * velocityX / velocity : 0), minX, Math.Max(minX, maxX));
            finalY = Math.Clamp(startY + (int)Math.Round(velocity > 0 ? distance * velocityY / velocity : 0), minY, Math.Max(minY, maxY));
        }

        public bool ComputeScrollOffset()
        {
            if (IsFinished) return false;
            long t = SystemClock.UptimeMillis() - start;
            if (t >= Duration) { CurrX = finalX; CurrY = finalY; IsFinished = true; return true; }
            // The position follows the ease-out curve 1 − (1 − t/Duration)³, not Android's spline
            // table, so at t = Duration/2 it has covered 87.5% of the way.
            double f = 1 - Math.Pow(1 - (double)t / Duration, 3);
            CurrX = startX + (int)Math.Round(f * (finalX - startX));
            CurrY = startY + (int)Math.Round(f * (finalY - startY));
            return true;
        }
    }
}
