// A stand-in for the Android host: contexts, intents, shared preferences kept in the device's
// data folder, resources, styled attributes and the package info of a release build.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Util;
using Android.Views;
using Xamarin;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    public abstract class Context : Java.Lang.Object
    {
        public const string LayoutInflaterService = "layout_inflater";

        /// <summary>
        /// Only the layout inflater is known here; any other service name gives null, unlike
        /// Android, which returns the named system service.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) => name == LayoutInflaterService ? new LayoutInflater(this) : null;

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));
        public virtual void StartActivity(Intent intent) => Device.StartActivity(intent, this as Activity, -1);

        public Resources Resources => Device.Resources;
        public AssetManager Assets { get; } = new AssetManager();
        public Resources.Theme Theme => Device.Resources.AppTheme;
        public Looper MainLooper => Looper.MainLooper;
        public ApplicationInfo ApplicationInfo => Device.ApplicationInfo;
        public Java.IO.File FilesDir { get { var d = Path.Combine(Device.DataDir, "files"); Directory.CreateDirectory(d); return new Java.IO.File(d); } }
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => SharedPreferences.Get(name);

        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs) => new TypedArray(set, attrs);
        /// <summary>
        /// defStyleAttr and defStyleRes are ignored here, so no style defaults apply, unlike
        /// Android; only values given in the XML are read.
        /// </summary>
        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(set, attrs);
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
        public Context BaseContext { get; internal set; }
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { Component = type; }
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        internal Type Component;
    }

    public interface ISharedPreferences : IDisposable
    {
        bool Contains(string key);
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        int GetInt(string key, int defValue);
        float GetFloat(string key, float defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor : IDisposable
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        bool Commit();
    }

    /// <summary>A preferences file, DATA/shared_prefs/NAME.xml, in Android's own format.</summary>
    sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> open = new();
        readonly string file;
        readonly Dictionary<string, object> map = new();

        internal static SharedPreferences Get(string name)
        {
            lock (open)
            {
                var file = Path.Combine(Device.DataDir, "shared_prefs", name + ".xml");
                if (!open.TryGetValue(file, out var p)) open[file] = p = new SharedPreferences(file);
                return p;
            }
        }

        SharedPreferences(string file)
        {
            this.file = file;
            if (!File.Exists(file)) return;
            foreach (var e in XDocument.Load(file).Root.Elements())
            {
                string key = (string)e.Attribute("name"), v = (string)e.Attribute("value");
                map[key] = e.Name.LocalName switch
                {
                    "boolean" => bool.Parse(v),
                    "int" => int.Parse(v, CultureInfo.InvariantCulture),
                    "float" => float.Parse(v, CultureInfo.InvariantCulture),
                    _ => e.Value,
                };
            }
        }

        /// <summary>
        /// A stored value of another type gives defValue here, unlike Android, where getInt and the
        /// like throw ClassCastException for a key that holds another type.
        /// </summary>
        T Get<T>(string key, T defValue) { lock (map) return map.TryGetValue(key, out var v) && v is T t ? t : defValue; }
        public bool Contains(string key) { lock (map) return map.ContainsKey(key); }
        public string GetString(string key, string defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        void Write()
        {
            XElement root;
            lock (map)
                root = new XElement("map", map.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Value is string s
                    ? new XElement("string", new XAttribute("name", p.Key), s)
                    : new XElement(p.Value switch { bool => "boolean", int => "int", _ => "float" }, new XAttribute("name", p.Key),
                        new XAttribute("value", Convert.ToString(p.Value, CultureInfo.InvariantCulture).ToLowerInvariant()))));
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            lock (this) new XDocument(root).Save(file);
        }

        sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences prefs;
            readonly Dictionary<string, object> changes = new();
            public Editor(SharedPreferences prefs) { this.prefs = prefs; }
            ISharedPreferencesEditor Put(string key, object value) { changes[key] = value; return this; }
            public ISharedPreferencesEditor PutString(string key, string value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public bool Commit()
            {
                lock (prefs.map)
                    foreach (var c in changes) prefs.map[c.Key] = c.Value;
                changes.Clear();
                prefs.Write();
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    [Flags] public enum ConfigChanges { Keyboard = 0x10, KeyboardHidden = 0x20, Orientation = 0x80, ScreenSize = 0x400 }
    [Flags] public enum ApplicationInfoFlags { Debuggable = 0x2 }

    public class ApplicationInfo : Java.Lang.Object
    {
        /// <summary>A release build: not debuggable.</summary>
        public ApplicationInfoFlags Flags { get; }
    }
}

namespace Android.Content.Res
{
    public sealed class AssetManager : Java.Lang.Object { }

    public class Resources : Java.Lang.Object
    {
        internal readonly Theme AppTheme = new Theme();
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();
        /// <summary>There is no art: any id gives a blank drawable.</summary>
        public Drawable GetDrawable(int id) => new Drawable();

        public sealed class Theme : Java.Lang.Object
        {
            public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs, int defStyleAttr, int defStyleRes) => new TypedArray(set, attrs);
        }
    }

    /// <summary>The values of a view's custom attributes (Resource.Styleable), taken from its XML.</summary>
    public sealed class TypedArray : Java.Lang.Object
    {
        readonly string[] values;
        internal TypedArray(IAttributeSet set, int[] attrs) =>
            values = attrs.Select(a => (set as XmlAttributes)?.Custom(Android.Runtime.ResourceIdManager.NameOf("Attribute", a))).ToArray();
        public string GetString(int index) => values[index];
        /// <summary>
        /// Always a blank drawable, whatever the index or attribute, unlike Android, which gives
        /// null when the attribute is not set.
        /// </summary>
        public Drawable GetDrawable(int index) => new Drawable();
        /// <summary>
        /// Does nothing here; on Android the array is returned for reuse and must not be touched
        /// afterwards.
        /// </summary>
        public void Recycle() { }
    }
}
