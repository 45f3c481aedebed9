// A stand-in for the Android host: graphics that draw nothing (there is no art and no screen to
// paint), and view animations and value animators that run on the device clock and end.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content.Res;
using Android.OS;
using Android.Views;

namespace Android.Graphics
{
    /// <summary>Nothing is painted, so a colour holds no value.</summary>
    public readonly struct Color
    {
        public static readonly Color Black, White, Red, DarkRed, Green, LawnGreen, Blue, Yellow, Orange, Brown, Aquamarine;
    }

    public class Point : Java.Lang.Object
    {
        public int X, Y;
        public Point() { }
    }

    public sealed class Canvas : Java.Lang.Object { }
    public sealed class Bitmap : Java.Lang.Object { }
    public sealed class Paint : Java.Lang.Object { }

    public sealed class Typeface : Java.Lang.Object
    {
        Typeface() { }
        /// <summary>There are no font files: the typeface is only its name.</summary>
        public static Typeface CreateFromAsset(AssetManager mgr, string path) => new Typeface();
    }
}

namespace Android.Graphics.Drawables
{
    /// <summary>A blank drawable: only its state.</summary>
    public class Drawable : Java.Lang.Object
    {
        int[] state = Array.Empty<int>();
        public void SetCallback(ICallback cb) { }
        public bool SetVisible(bool visible, bool restart) => false;
        public bool SetState(int[] stateSet) { bool changed = !state.SequenceEqual(stateSet); state = stateSet; return changed; }
        public void SetBounds(int left, int top, int right, int bottom) { }
        public void Draw(Canvas canvas) { }

        public interface ICallback { }
    }
}

namespace Android.Views.Animations
{
    public enum RepeatMode { Restart = 1, Reverse = 2 }
    public enum Dimension { RelativeToSelf = 1 }

    /// <summary>Nothing is drawn between an animation's start and end, so its pace is not worked out.</summary>
    public interface IInterpolator { }
    public class LinearInterpolator : Java.Lang.Object, IInterpolator { }
    public class AccelerateInterpolator : Java.Lang.Object, IInterpolator { }
    public class DecelerateInterpolator : Java.Lang.Object, IInterpolator { }
    public class CycleInterpolator : Java.Lang.Object, IInterpolator { public CycleInterpolator(float cycles) { } }

    /// <summary>A view animation: nothing is drawn, but it runs its time on the device clock and
    /// then raises AnimationEnd (one that repeats forever never ends).</summary>
    public abstract class Animation : Java.Lang.Object
    {
        public const int Infinite = -1;
        View view;
        Action end;
        bool started, ended;

        public long Duration { get; set; }
        public long StartOffset { get; set; }
        public IInterpolator Interpolator { get; set; }
        public RepeatMode RepeatMode { get; set; } = RepeatMode.Restart;
        public int RepeatCount { get; set; }
        public void Initialize(int width, int height, int parentWidth, int parentHeight) { }
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;

        /// <summary>Time from start to end in ms, or -1 when it repeats forever.</summary>
        internal virtual long Total => RepeatCount < 0 ? -1 : StartOffset + Duration * (RepeatCount + 1);

        internal void Start(View v)
        {
            view = v; started = true; ended = false;
            long total = Total;
            if (total >= 0) new Handler().PostDelayed(end = Finish, total);
        }
        void Finish()
        {
            if (ended) return;
            ended = true; end = null;
            view?.AnimationEnded(this);
            AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
        }
        /// <summary>ClearAnimation: a running animation ends at once.</summary>
        internal void Detach() { Drop(); if (started) Finish(); }
        /// <summary>Replaced by another animation: it is no longer run and never ends.</summary>
        internal void Drop() { if (end != null) Looper.MainLooper.Remove(end); end = null; }

        public class AnimationEndEventArgs : EventArgs
        {
            public AnimationEndEventArgs(Animation animation) { Animation = animation; }
            public Animation Animation { get; }
        }
    }

    public class AnimationSet : Animation
    {
        readonly List<Animation> animations = new();
        public AnimationSet(bool shareInterpolator) { }
        public void AddAnimation(Animation a) => animations.Add(a);
        internal override long Total => animations.Any(a => a.Total < 0) ? -1 : StartOffset + animations.Select(a => a.Total).DefaultIfEmpty(0).Max();
    }

    public class AlphaAnimation : Animation { public AlphaAnimation(float fromAlpha, float toAlpha) { } }
    public class TranslateAnimation : Animation { public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta) { } }
    public class ScaleAnimation : Animation { public ScaleAnimation(float fromX, float toX, float fromY, float toY, float pivotX, float pivotY) { } }
    public class RotateAnimation : Animation
    {
        public RotateAnimation(float fromDegrees, float toDegrees) { }
        public RotateAnimation(float fromDegrees, float toDegrees, Dimension pivotXType, float pivotXValue, Dimension pivotYType, float pivotYValue) { }
    }
}

namespace Android.Animation
{
    /// <summary>Calls its update listeners once a frame (16 ms of device time) for its duration.</summary>
    public class ValueAnimator : Java.Lang.Object
    {
        readonly List<IAnimatorUpdateListener> listeners = new();
        long duration = 300, start;
        bool running;
        readonly Action tick;
        ValueAnimator() { tick = Tick; }

        public static ValueAnimator OfFloat(params float[] values) => new ValueAnimator();
        public void AddUpdateListener(IAnimatorUpdateListener listener) => listeners.Add(listener);
        public ValueAnimator SetDuration(long duration) { this.duration = duration; return this; }
        public float AnimatedFraction { get; private set; }
        public void Start() { Cancel(); running = true; start = SystemClock.UptimeMillis(); new Handler().Post(tick); }
        public void Cancel() { running = false; Looper.MainLooper.Remove(tick); }

        void Tick()
        {
            if (!running) return;
            AnimatedFraction = duration <= 0 ? 1f : Math.Min(1f, (SystemClock.UptimeMillis() - start) / (float)duration);
            foreach (var l in listeners.ToList()) l.OnAnimationUpdate(this);
            if (AnimatedFraction >= 1f) running = false;
            if (running) new Handler().PostDelayed(tick, 16);
        }

        public interface IAnimatorUpdateListener { void OnAnimationUpdate(ValueAnimator animation); }
    }
}
