// A stand-in for the Android host: the device itself. It runs the one UI thread (the main
// looper's queue, pumped on the caller's thread), the back stack of activities, the screen's
// layout passes, and is how the launcher and the tests drive the app as a user would.
using System;
using System.Collections.Generic;
using Stopwatch = System.Diagnostics.Stopwatch;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Xamarin
{
    public static class Device
    {
        /// <summary>Log lines (Android.Util.Log and the device's own), toasts shown, web addresses
        /// the app asked to open (there is no browser), and exceptions that escaped the UI thread.</summary>
        public static readonly List<string> Log = new(), Toasts = new(), Browsed = new();
        public static readonly List<Exception> Crashes = new();
        public static readonly Dictionary<string, string> SystemProperties = new() { ["ro.hardware"] = "standin", ["ro.product.model"] = "standin" };
        public static readonly List<Dialog> Dialogs = new();
        public static Resources Resources { get; } = new Resources();
        public static ApplicationInfo ApplicationInfo { get; } = new ApplicationInfo();
        internal static readonly IWindowManager WindowManager = new Android.Views.WindowManager();
        /// <summary>Where the app's files and preferences live: $DUNGEON_DEVICE_DIR, else "device" beside the program.</summary>
        public static string DataDir => Environment.GetEnvironmentVariable("DUNGEON_DEVICE_DIR") is { Length: > 0 } d ? d : Path.Combine(AppContext.BaseDirectory, "device");
        /// <summary>How far RunUntilIdle moves the device clock at most, and how long (real ms) it
        /// waits for background work that may post back to the UI thread.</summary>
        public static long MaxDeviceMs = 30_000, BackgroundWaitMs = 10_000;

        public static Application Application { get; internal set; }
        static readonly List<Activity> stack = new();
        public static Activity Top => stack.LastOrDefault();
        public static AlertDialog Dialog { get { lock (Dialogs) return Dialogs.OfType<AlertDialog>().LastOrDefault(); } }
        /// <summary>The options, popup or context menu (or submenu) now open.</summary>
        public static IMenu OpenMenu { get; internal set; }
        public static long Now => Looper.MainLooper.Now;

        // ---- The UI thread ----
        sealed class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => new Handler().Post(() => d(state));
            public override void Send(SendOrPostCallback d, object state)
            {
                if (OnUiThread) { d(state); return; }
                using var done = new ManualResetEventSlim();
                Post(_ => { try { d(state); } finally { done.Set(); } }, null);
                done.Wait();
            }
            public override SynchronizationContext CreateCopy() => this;
        }
        static readonly UiContext uiContext = new();
        static readonly AutoResetEvent posted = new(false);
        static int uiThread = -1;
        static bool layoutRequested;
        static int busyBase;
        static long timerBase;
        static bool OnUiThread => Environment.CurrentManagedThreadId == uiThread;
        internal static void Wake() => posted.Set();
        internal static void RequestLayout() => layoutRequested = true;

        /// <summary>Runs the UI thread until it is idle: runs what is due, waits (up to
        /// BackgroundWaitMs) for background work that may post back, then moves the device clock to
        /// the next delayed callback (animations, timeouts), up to MaxDeviceMs ahead.</summary>
        public static void RunUntilIdle() => Pump(Now + MaxDeviceMs, false);

        /// <summary>Lets ms of device time pass, running what falls due, then runs until idle.</summary>
        public static void Advance(long ms) { Pump(Now + ms, true); RunUntilIdle(); }

        /// <summary>Runs the action on the UI thread, then until idle.</summary>
        public static void Run(Action action) { new Handler().Post(action); RunUntilIdle(); }

        static void Pump(long until, bool toTheEnd)
        {
            var oldContext = SynchronizationContext.Current;
            int oldThread = uiThread;
            SynchronizationContext.SetSynchronizationContext(uiContext);
            uiThread = Environment.CurrentManagedThreadId;
            Stopwatch waiting = null;
            try
            {
                while (true)
                {
                    var run = Looper.MainLooper.TakeDue();
                    // A callback that changed the views is followed by a layout pass (a frame).
                    if (run != null) { Execute(run); if (layoutRequested) Execute(Traverse); waiting = null; continue; }
                    long wait = BackgroundBusy(out int busy, out long timers);
                    if (wait > 0)
                    {
                        waiting ??= Stopwatch.StartNew();
                        if (waiting.ElapsedMilliseconds < wait) { posted.WaitOne(5); continue; }
                        busyBase = busy; timerBase = timers; // a standing worker or timer: stop waiting for it
                    }
                    var next = Looper.MainLooper.NextWhen;
                    if (next <= until) { Looper.MainLooper.Now = Math.Max(Now, next.Value); continue; }
                    if (toTheEnd) Looper.MainLooper.Now = Math.Max(Now, until);
                    break;
                }
            }
            finally { SynchronizationContext.SetSynchronizationContext(oldContext); uiThread = oldThread; }
        }

        /// <summary>How long to wait for background work: BackgroundWaitMs while pool threads are
        /// at work, 1 s while only timers (Task.Delay) are pending, else 0.</summary>
        static long BackgroundBusy(out int busy, out long timers)
        {
            ThreadPool.GetAvailableThreads(out int available, out _);
            ThreadPool.GetMaxThreads(out int max, out _);
            busy = max - available - (Thread.CurrentThread.IsThreadPoolThread ? 1 : 0);
            timers = Timer.ActiveCount;
            busyBase = Math.Min(busyBase, busy); timerBase = Math.Min(timerBase, timers);
            return ThreadPool.PendingWorkItemCount > 0 || busy > busyBase ? BackgroundWaitMs : timers > timerBase ? Math.Min(1000, BackgroundWaitMs) : 0;
        }

        static void Execute(Action run)
        {
            try { run(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException { InnerException: { } inner }) e = inner;
                lock (Crashes) Crashes.Add(e);
                Android.Util.Log.Error("AndroidRuntime", "FATAL EXCEPTION: " + e);
            }
        }

        /// <summary>The layout pass of the top activity's window on the fixed screen.</summary>
        static void Traverse()
        {
            layoutRequested = false;
            var decor = Top?.Window.DecorView;
            if (decor == null) return;
            var m = Resources.DisplayMetrics;
            decor.Measure(View.MeasureSpec.MakeMeasureSpec(m.WidthPixels, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(m.HeightPixels, MeasureSpecMode.Exactly));
            decor.Layout(0, 0);
        }

        // ---- The application and its activities ----
        /// <summary>Starts the app afresh: its [Application] class through its (IntPtr,
        /// JniHandleOwnership) constructor, OnCreate, then the MainLauncher activity.</summary>
        public static void Launch(Assembly app)
        {
            Looper.MainLooper.Clear();
            stack.Clear(); pendingStarts.Clear(); settlePosted = false;
            lock (Dialogs) Dialogs.Clear();
            OpenMenu = lastMenu = null; Application = null; lastDialog = null; lastTop = null;
            BackgroundBusy(out busyBase, out timerBase);
            ResourceIdManager.Designer = app.GetType(app.GetCustomAttribute<ResourceDesignerAttribute>().FullName);
            Run(() =>
            {
                var appType = app.GetTypes().First(t => t.IsSubclassOf(typeof(Application)) && t.IsDefined(typeof(ApplicationAttribute)));
                Activator.CreateInstance(appType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null);
                Application.OnCreate();
                var main = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                StartActivity(new Intent(Application, main), null, -1);
            });
        }

        static readonly List<(Type, Activity, int)> pendingStarts = new();
        static bool settlePosted;

        internal static void StartActivity(Intent intent, Activity caller, int requestCode)
        {
            if (intent.Component == null)
            {
                lock (Browsed) Browsed.Add(intent.Data?.ToString());
                Android.Util.Log.Info("ActivityManager", "START {act=" + intent.Action + " dat=" + intent.Data + "}: no browser on this device; recorded");
                return;
            }
            pendingStarts.Add((intent.Component, caller, requestCode));
            Settle();
        }

        /// <summary>Starts and finishes are carried out together on the next turn of the queue.</summary>
        internal static void Settle()
        {
            if (settlePosted) return;
            settlePosted = true;
            new Handler().Post(DoSettle);
        }

        static void DoSettle()
        {
            settlePosted = false;
            var starts = pendingStarts.ToList(); pendingStarts.Clear();
            var finishing = stack.Where(a => a.IsFinishing).ToList();
            var resumed = stack.FirstOrDefault(a => a.State == Activity.Life.Resumed);
            if (resumed != null && (starts.Count > 0 || resumed.IsFinishing)) { OpenMenu = null; resumed.MoveTo(Activity.Life.Paused); }
            foreach (var f in finishing)
            {
                stack.Remove(f);
                if (f.Caller != null && f.RequestCode >= 0) f.Caller.PendingResults.Add((f.RequestCode, f.ResultCode, f.ResultData));
            }
            foreach (var (type, caller, code) in starts)
            {
                var a = (Activity)Activator.CreateInstance(type);
                a.BaseContext = Application; a.Caller = caller; a.RequestCode = code;
                stack.Add(a);
                a.MoveTo(Activity.Life.Created);
                if (!a.IsFinishing) a.MoveTo(Activity.Life.Started);
                if (a != stack.Last() && a.State == Activity.Life.Started) a.MoveTo(Activity.Life.Stopped);
            }
            var top = stack.LastOrDefault(a => !a.IsFinishing);
            if (top != null && top.State != Activity.Life.Resumed)
            {
                if (top.State == Activity.Life.Stopped) top.MoveTo(Activity.Life.Started);
                top.MoveTo(Activity.Life.Resumed);
                if (top.OptionsMenu == null) new Handler().Post(() => CreateOptionsMenu(top));
            }
            foreach (var a in stack.Where(a => a != top && a.State == Activity.Life.Paused).ToList()) a.MoveTo(Activity.Life.Stopped);
            foreach (var f in finishing)
            {
                if (f.State == Activity.Life.Resumed) f.MoveTo(Activity.Life.Paused);
                if (f.State == Activity.Life.Paused || f.State == Activity.Life.Started) f.MoveTo(Activity.Life.Stopped);
                f.MoveTo(Activity.Life.Destroyed);
                lock (Dialogs) Dialogs.RemoveAll(d => d.Owner == f);
            }
            RequestLayout();
        }

        internal static void CreateOptionsMenu(Activity a)
        {
            if (a.State == Activity.Life.Destroyed) return;
            if (OpenMenu is Android.Views.Menu open && open.MenuKind == Android.Views.Menu.Kind.Options && open.Activity == a) OpenMenu = null;
            var menu = new Android.Views.Menu(Android.Views.Menu.Kind.Options, a);
            a.OptionsMenu = a.CreateOptionsMenu(menu) ? menu : new Android.Views.Menu(Android.Views.Menu.Kind.Options, a);
        }

        /// <summary>The phone goes away: the top activity is paused and stopped (so the app saves).</summary>
        public static void Stop() => Run(() =>
        {
            var top = Top;
            if (top?.State == Activity.Life.Resumed) top.MoveTo(Activity.Life.Paused);
            if (top?.State == Activity.Life.Paused) top.MoveTo(Activity.Life.Stopped);
        });

        // ---- Driving the app as a user ----
        public static int IdOf(string idName) => ResourceIdManager.IdOf("Id", idName) is int id && id != 0 ? id : throw new ArgumentException("no view id named " + idName);
        public static string NameOf(int id) => ResourceIdManager.NameOf("Id", id);
        public static View Find(string idName) => Find<View>(idName);
        /// <summary>The first view with that Resource.Id name on the top activity's screen.</summary>
        public static T Find<T>(string idName) where T : View =>
            (T)(Top?.FindViewById(IdOf(idName)) ?? throw new ArgumentException("no view " + idName + " on " + Top?.GetType().Name));

        static View touchTarget;
        static float touchDx, touchDy;
        /// <summary>As Android's dispatchTouchEvent: the Down goes to the deepest visible child under the
        /// point that handles it, else to the view, else up its parents; that view takes the rest of the
        /// gesture, each event in its own coordinates.</summary>
        static void Dispatch(View view, MotionEvent e)
        {
            if (e.ActionMasked == MotionEventActions.Down)
            {
                touchTarget = null;
                float dx = 0, dy = 0;
                if (!Hit(view, e, 0, 0))
                    for (var v = view; v.ParentGroup != null && touchTarget == null; v = v.ParentGroup)
                    {
                        dx += v.Left - v.ParentGroup.ScrollX; dy += v.Top - v.ParentGroup.ScrollY;
                        if (v.ParentGroup.OnTouchEvent(e.Offset(dx, dy))) (touchTarget, touchDx, touchDy) = (v.ParentGroup, dx, dy);
                    }
            }
            else touchTarget?.OnTouchEvent(e.Offset(touchDx, touchDy));
        }

        static bool Hit(View v, MotionEvent e, float dx, float dy)
        {
            var g = v as ViewGroup;
            for (int i = (g?.ChildCount ?? 0) - 1; i >= 0; i--)
            {
                var c = g.Children[i];
                float cdx = dx + g.ScrollX - c.Left, cdy = dy + g.ScrollY - c.Top, x = e.GetX() + cdx, y = e.GetY() + cdy;
                if (c.Visibility == ViewStates.Visible && x >= 0 && y >= 0 && x < c.Width && y < c.Height && Hit(c, e, cdx, cdy)) return true;
            }
            if (!v.OnTouchEvent(e.Offset(dx, dy))) return false;
            (touchTarget, touchDx, touchDy) = (v, dx, dy);
            return true;
        }

        /// <summary>Plays touches on a view: each step at ms after now, an action, and one x,y per finger.</summary>
        public static void Gesture(View view, params (long At, MotionEventActions Action, float[] Xs, float[] Ys)[] steps)
        {
            lock (Dialogs) if (Dialogs.Count > 0) throw new InvalidOperationException("a dialog is open: answer it first");
            if (OpenMenu != null) throw new InvalidOperationException("a menu is open: choose an item, or back");
            for (var v = view; v != null; v = v.ParentGroup)
                if (v.Visibility != ViewStates.Visible) throw new InvalidOperationException((NameOf(view.Id) ?? view.GetType().Name) + " is not visible");
            long t0 = Now, down = t0;
            foreach (var (at, action, xs, ys) in steps)
            {
                if ((action & MotionEventActions.Mask) == MotionEventActions.Down) down = t0 + at;
                var e = new MotionEvent(down, t0 + at, action, xs, ys);
                Looper.MainLooper.Enqueue(() => Dispatch(view, e), t0 + at);
            }
            RunUntilIdle();
        }

        static (float[], float[]) At(View v, float? x, float? y) => (new[] { x ?? v.Width / 2f }, new[] { y ?? v.Height / 2f });

        public static void Tap(View v, float? x = null, float? y = null)
        {
            var (xs, ys) = At(v, x, y);
            Gesture(v, (0, MotionEventActions.Down, xs, ys), (50, MotionEventActions.Up, xs, ys));
        }

        public static void DoubleTap(View v, float? x = null, float? y = null)
        {
            var (xs, ys) = At(v, x, y);
            Gesture(v, (0, MotionEventActions.Down, xs, ys), (50, MotionEventActions.Up, xs, ys), (150, MotionEventActions.Down, xs, ys), (200, MotionEventActions.Up, xs, ys));
        }

        public static void LongTap(View v, float? x = null, float? y = null)
        {
            var (xs, ys) = At(v, x, y);
            Gesture(v, (0, MotionEventActions.Down, xs, ys), (800, MotionEventActions.Up, xs, ys));
        }

        public static void Tap(string idName, float? x = null, float? y = null) => Tap(Find(idName), x, y);
        public static void LongTap(string idName, float? x = null, float? y = null) => LongTap(Find(idName), x, y);
        public static void DoubleTap(string idName, float? x = null, float? y = null) => DoubleTap(Find(idName), x, y);

        /// <summary>Row n of a list, as its adapter made it.</summary>
        public static View Row(string listIdName, int n) => Find<AbsListView>(listIdName).GetChildAt(n) ?? throw new ArgumentException(listIdName + " has no row " + n);
        public static void TapRow(string listIdName, int n) => Tap(Row(listIdName, n));

        /// <summary>Types into an edit box: its text becomes the given text.</summary>
        public static void Type(string idName, string text) { var box = Find<TextView>(idName); Run(() => box.Text = text); }

        public static void Back() => Run(() =>
        {
            if (OpenMenu != null) { OpenMenu = null; return; }
            Dialog d;
            lock (Dialogs) d = Dialogs.LastOrDefault();
            if (d != null) { d.Cancel(); return; }
            Top?.OnBackPressed();
        });

        /// <summary>Opens the top activity's options menu; its item titles, or none.</summary>
        public static IList<string> ShowMenu()
        {
            Run(() =>
            {
                var top = Top;
                if (top == null) return;
                if (top.OptionsMenu == null) CreateOptionsMenu(top);
                var menu = top.OptionsMenu;
                if (top.OnPrepareOptionsMenu(menu) && menu.Items.Count > 0) OpenMenu = menu;
            });
            return MenuTitles();
        }

        public static IList<string> MenuTitles() => (OpenMenu as Android.Views.Menu)?.Items.Select(i => i.Title).ToList() ?? new List<string>();

        /// <summary>Picks the item of the open menu with that title (a submenu then opens).</summary>
        public static void Choose(string title)
        {
            var menu = OpenMenu as Android.Views.Menu ?? throw new InvalidOperationException("no menu is open");
            var item = menu.Items.FirstOrDefault(i => string.Equals(i.Title, title, StringComparison.OrdinalIgnoreCase)) ?? throw new ArgumentException("the menu has no item " + title);
            Run(() => { OpenMenu = null; menu.Perform(item); if (item.Sub != null) OpenMenu = item.Sub; });
        }

        /// <summary>Presses the open dialog's button with that text.</summary>
        public static void Answer(string button)
        {
            var d = Dialog ?? throw new InvalidOperationException("no dialog is open");
            var b = d.Buttons.FirstOrDefault(x => string.Equals(x.Text, button, StringComparison.OrdinalIgnoreCase));
            if (b.Text == null) throw new ArgumentException("the dialog has no button " + button);
            Run(() => d.Press(b.Which));
        }

        // ---- What the user sees ----
        /// <summary>The top activity and its visible views (or those under the view idName) as an
        /// indented tree, each at its x,y in its parent with its size, then the open dialog and menu.</summary>
        public static string Screen(string idName = null)
        {
            var sb = new StringBuilder();
            var top = Top;
            if (top == null) return "(no activity: the app is closed)\n";
            sb.Append("== ").Append(top.GetType().Name).Append(top.Title == null ? "" : " \"" + top.Title + "\"").Append(" ==\n");
            if (idName != null) Dump(Find(idName), 0, sb, false);
            else foreach (var c in ((ViewGroup)top.Window.DecorView).Children) Dump(c, 0, sb, true);
            if (Dialog is { } d) sb.Append(DialogText(d)).Append('\n');
            if (OpenMenu != null) sb.Append("menu:\n").Append(MenuText((Android.Views.Menu)OpenMenu, "  "));
            return sb.ToString();
        }

        static string DialogText(AlertDialog d) =>
            "dialog: " + d.Message + " " + string.Join(" ", d.Buttons.Select(b => "[" + b.Text + "]"));

        static string MenuText(Android.Views.Menu menu, string indent) => string.Concat(menu.Items.Select(i =>
            indent + i.Title + (i.IsCheckable ? (i.IsChecked ? " [x]" : " [ ]") : "") + "\n" + (i.Sub == null ? "" : MenuText(i.Sub, indent + "  "))));

        static int Count(View v) => 1 + ((v as ViewGroup)?.Children.Sum(Count) ?? 0);

        static void Dump(View v, int depth, StringBuilder sb, bool collapse)
        {
            if (v.Visibility != ViewStates.Visible) return;
            var line = new List<string>();
            if (v.Id != View.NoId && NameOf(v.Id) is { } name) line.Add(name);
            line.Add(v.GetType().Name);
            var textProp = v is TextView ? null : v.GetType().GetProperty("Text", typeof(string));
            if (v is TextView t) line.Add("\"" + t.Text.Replace("\n", "\\n") + "\"");
            else if (textProp != null) line.Add("\"" + ((string)textProp.GetValue(v))?.Replace("\n", "\\n") + "\"");
            if (v is ImageView i && i.ImageResource != 0) line.Add("image=" + ResourceIdManager.NameOf("Drawable", i.ImageResource));
            if (v.BackgroundResource != 0) line.Add("background=" + ResourceIdManager.NameOf("Drawable", v.BackgroundResource));
            line.Add("at " + v.Left + "," + v.Top + " " + v.Width + "x" + v.Height);
            if (v.ScrollX != 0 || v.ScrollY != 0) line.Add("scrolled " + v.ScrollX + "," + v.ScrollY);
            if (v.PaddingLeft != 0) line.Add("padded " + v.PaddingLeft);
            if (v.ScaleX != 1f) line.Add("scale=" + v.ScaleX.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture));
            if (v is ProgressBar p) line.Add(p.Progress + "/" + p.Max);
            if (v is ICheckable c && c.Checked) line.Add("checked");
            if (!v.Enabled) line.Add("disabled");
            if (v.Alpha < 1f) line.Add("alpha=" + v.Alpha.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
            int n = Count(v);
            bool fold = collapse && n > 60 && v.Id != View.NoId;
            if (fold) line.Add("(" + (n - 1) + " views inside: screen " + NameOf(v.Id) + ")");
            sb.Append(' ', depth * 2).Append(string.Join(" ", line)).Append('\n');
            if (!fold && textProp == null && v is ViewGroup g) foreach (var child in g.Children.ToList()) Dump(child, depth + 1, sb, collapse);
        }

        static string lastTop;
        static AlertDialog lastDialog;
        static IMenu lastMenu;
        static int toastsSeen, browsedSeen, crashesSeen;

        /// <summary>What changed since the last call: the activity shown, a dialog, new toasts,
        /// addresses opened, crashes.</summary>
        public static IList<string> News()
        {
            var news = new List<string>();
            var top = Top?.GetType().Name ?? "(none: the app is closed)";
            if (top != lastTop) news.Add("activity: " + (lastTop = top));
            var d = Dialog;
            if (d != lastDialog && (lastDialog = d) != null) news.Add(DialogText(d));
            if (OpenMenu != lastMenu && (lastMenu = OpenMenu) != null) news.Add("menu: " + string.Join(" | ", MenuTitles()));
            else lastMenu = OpenMenu;
            lock (Toasts) news.AddRange(Toasts.Skip(toastsSeen).Select(x => "toast: " + x)); toastsSeen = Toasts.Count;
            lock (Browsed) news.AddRange(Browsed.Skip(browsedSeen).Select(x => "browser: " + x)); browsedSeen = Browsed.Count;
            lock (Crashes) news.AddRange(Crashes.Skip(crashesSeen).Select(x => "crash: " + x.GetType().Name + ": " + x.Message + (x.GetBaseException() is var b && b != x ? " <- " + b.GetType().Name + ": " + b.Message : "")
                + "\n  " + (x.GetBaseException().StackTrace ?? "").Split('\n')[0].Trim())); crashesSeen = Crashes.Count;
            return news;
        }
    }
}
