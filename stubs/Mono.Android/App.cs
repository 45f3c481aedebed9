// A stand-in for the Android host: the application, activities with their life cycle (run by the
// device's back stack in Device.cs), the action bar and dialogs that stay open until answered.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Xamarin;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute { }

    public class Application : ContextWrapper
    {
        /// <summary>The application context exists from here on, as on Android.</summary>
        protected Application(IntPtr javaReference, JniHandleOwnership transfer) : base(null) { Device.Application = this; }
        public virtual void OnCreate() { }
        public static Android.Content.Context Context => Device.Application;
    }

    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }
        /// <summary>
        /// The drawable is ignored here, unlike Android, where it becomes the action bar's
        /// background.
        /// </summary>
        public void SetBackgroundDrawable(Drawable d) { }
    }

    public class Activity : ContextWrapper
    {
        internal enum Life { None, Created, Started, Resumed, Paused, Stopped, Destroyed }
        internal Life State;
        internal Activity Caller;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal readonly List<(int, Result, Intent)> PendingResults = new();
        internal Menu OptionsMenu;
        Window window;
        ActionBar actionBar;

        public Activity() : base(null) { }

        public Window Window => window ??= new Window(this);
        public ActionBar ActionBar => actionBar ??= new ActionBar { Title = (GetType().GetCustomAttributes(typeof(ActivityAttribute), true).FirstOrDefault() as ActivityAttribute)?.Label };
        public string Title { get => ActionBar.Title; set => ActionBar.Title = value; }
        public MenuInflater MenuInflater => new MenuInflater();
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public IWindowManager WindowManager => Device.WindowManager;
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        public virtual void OnBackPressed() => Finish();
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual bool OnContextItemSelected(IMenuItem item) => false;

        /// <summary>The device moves the activity through its life cycle.</summary>
        internal void MoveTo(Life next)
        {
            if (next == Life.Started && State == Life.Stopped) OnRestart();
            State = next;
            switch (next)
            {
                // OnCreate always gets a null bundle here, unlike Android, which passes the saved
                // state when it recreates an activity.
                case Life.Created: OnCreate(null); break;
                case Life.Started: OnStart(); break;
                case Life.Resumed: foreach (var (code, result, data) in PendingResults.ToList()) OnActivityResult(code, result, data); PendingResults.Clear(); OnResume(); break;
                case Life.Paused: OnPause(); break;
                case Life.Stopped: OnStop(); break;
                case Life.Destroyed: OnDestroy(); break;
            }
        }
        internal void DeliverResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
        internal bool CreateOptionsMenu(IMenu menu) => OnCreateOptionsMenu(menu);

        public void SetContentView(int layoutResID) { var decor = (ViewGroup)Window.DecorView; decor.RemoveAllViews(); LayoutInflater.Inflate(layoutResID, decor); }
        public View FindViewById(int id) => Window.DecorView.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => Window.DecorView.FindViewById<T>(id);

        public void Finish() { if (IsFinishing) return; IsFinishing = true; Device.Settle(); }
        public void StartActivityForResult(Intent intent, int requestCode) => Device.StartActivity(intent, this, requestCode);
        public void SetResult(Result resultCode) => SetResult(resultCode, null);
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
        /// <summary>OnCreateOptionsMenu is asked again on the next turn of the queue.</summary>
        public void InvalidateOptionsMenu() => new Handler().Post(() => Device.CreateOptionsMenu(this));
    }

    public class DialogClickEventArgs : EventArgs { }

    public class Dialog : Java.Lang.Object
    {
        internal readonly Context Owner;
        public Dialog(Context context) { Owner = context; }
        public bool IsShowing { get; private set; }
        /// <summary>
        /// Show only records the dialog in Device.Dialogs here; unlike Android, no dialog window is
        /// drawn.
        /// </summary>
        public void Show() { if (IsShowing) return; IsShowing = true; lock (Device.Dialogs) Device.Dialogs.Add(this); }
        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            lock (Device.Dialogs) Device.Dialogs.Remove(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
        public void Cancel() { if (IsShowing) CancelEvent?.Invoke(this, EventArgs.Empty); Dismiss(); }
        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
    }

    /// <summary>Stays open until the user answers it (Device.Answer) or backs out of it.</summary>
    public class AlertDialog : Dialog
    {
        internal string Message;
        internal readonly List<(int Which, string Text, EventHandler<DialogClickEventArgs> Handler)> Buttons = new();
        protected AlertDialog(Context context) : base(context) { }

        internal void Press(int which)
        {
            var b = Buttons.First(x => x.Which == which);
            b.Handler?.Invoke(this, new DialogClickEventArgs());
            Dismiss();
        }

        public class Builder : Java.Lang.Object
        {
            readonly AlertDialog dialog;
            public Builder(Context context) { dialog = new AlertDialog(context); }
            public Builder SetMessage(string message) { dialog.Message = message; return this; }
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-1, text, handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(-2, text, handler);
            Builder Button(int which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                dialog.Buttons.RemoveAll(b => b.Which == which);
                dialog.Buttons.Add((which, text, handler));
                return this;
            }
            public AlertDialog Show() { dialog.Show(); return dialog; }
        }
    }
}
