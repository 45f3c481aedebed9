// A stand-in for the Android host: the main Looper (the UI thread's queue on the device clock),
// Handler, SystemClock, logging and display metrics, and the small Net/Text/Media/Provider types.
using System;
using System.Collections.Generic;
using Xamarin;

namespace Android.OS
{
    public sealed class Bundle : Java.Lang.Object { }

    public static class SystemClock
    {
        /// <summary>The device clock in ms; it moves only as the device runs its queue.</summary>
        public static long UptimeMillis() => Looper.MainLooper.Now;
    }

    /// <summary>The main looper: a queue of callbacks ordered by due time on the device clock.</summary>
    public sealed class Looper : Java.Lang.Object
    {
        sealed class Msg { public long When, Seq; public Action Run; }
        static readonly Comparer<Msg> order = Comparer<Msg>.Create((a, b) => a.When != b.When ? a.When.CompareTo(b.When) : a.Seq.CompareTo(b.Seq));
        readonly SortedSet<Msg> queue = new(order);
        long seq;
        internal long Now = 1_000_000;

        Looper() { }
        public static Looper MainLooper { get; } = new Looper();

        internal void Enqueue(Action run, long when)
        {
            lock (queue) queue.Add(new Msg { When = Math.Max(when, 0), Seq = seq++, Run = run });
            Device.Wake();
        }

        internal void Remove(Action run) { lock (queue) queue.RemoveWhere(m => m.Run == run); }
        internal void Clear() { lock (queue) queue.Clear(); }

        /// <summary>Takes the earliest callback due by now, or null.</summary>
        internal Action TakeDue()
        {
            lock (queue)
            {
                if (queue.Count == 0 || queue.Min.When > Now) return null;
                var m = queue.Min; queue.Remove(m); return m.Run;
            }
        }

        /// <summary>Due time of the earliest callback, or null when the queue is empty.</summary>
        internal long? NextWhen { get { lock (queue) return queue.Count == 0 ? null : queue.Min.When; } }
    }

    public class Handler : Java.Lang.Object
    {
        readonly Looper looper;
        public Handler() : this(Looper.MainLooper) { }
        public Handler(Looper looper) { this.looper = looper; }
        public bool Post(Action action) { looper.Enqueue(action, looper.Now); return true; }
        public bool PostDelayed(Action action, long delayMillis) { looper.Enqueue(action, looper.Now + delayMillis); return true; }
        public void RemoveCallbacks(Action action) => looper.Remove(action);
    }
}

namespace Android.Util
{
    public interface IAttributeSet { }

    public enum ComplexUnitType { Dip = 1 }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; } = 1280;
        public int HeightPixels { get; set; } = 720;
        public float Density { get; set; } = 2f;
        public float ScaledDensity { get; set; } = 2f;
    }

    public static class TypedValue
    {
        /// <summary>Dip, the one unit there is here, is scaled by the density.</summary>
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => value * metrics.Density;
    }

    /// <summary>The device log; the lines are kept in Device.Log.</summary>
    public static class Log
    {
        static int Write(char level, string tag, string msg) { lock (Device.Log) Device.Log.Add(level + "/" + tag + ": " + msg); return 0; }
        public static int Info(string tag, string msg) => Write('I', tag, msg);
        public static int Error(string tag, string msg) => Write('E', tag, msg);
    }
}

namespace Android.Net
{
    public sealed class Uri : Java.Lang.Object
    {
        readonly string text;
        Uri(string text) { this.text = text; }
        public static Uri Parse(string uriString) => new Uri(uriString);
        public override string ToString() => text;
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text) { Text = text; }
        /// <summary>The whole new text; its ToString() is the text itself.</summary>
        public IEnumerable<char> Text { get; }
    }
}

namespace Android.Media
{
    /// <summary>Plays nothing: the device has no sound.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        public static MediaPlayer Create(Android.Content.Context context, int resid) => new MediaPlayer();
        public void Start() { }
    }
}

namespace Android.Provider
{
    public static class MediaStore { }
}
