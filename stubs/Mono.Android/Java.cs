// A stand-in for the Android host: the Java side (java.lang objects, the reflection path to
// android.os.SystemProperties) and Xamarin's runtime glue (Android.Runtime).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Android.Runtime;

namespace Java.Lang
{
    public interface ICharSequence { }

    /// <summary>java.lang.Object. Can also wrap a .NET value (view.Tag = 3).</summary>
    public class Object : IJavaObject, IDisposable
    {
        internal object Value;
        public Object() { }
        /// <summary>
        /// Dispose releases nothing here, because there is no Java handle; Xamarin's Dispose frees
        /// the object's JNI reference.
        /// </summary>
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
        public override string ToString() => Value?.ToString() ?? base.ToString();
        public static implicit operator Object(int value) => new Object { Value = value };
        public static explicit operator int(Object value) => (int)value.Value;
    }

    public sealed class String : Object, ICharSequence
    {
        public String(string value) { Value = value; }
        public static explicit operator string(String value) => (string)value?.Value;
    }

    public class ClassNotFoundException : Exception { public ClassNotFoundException(string name) : base(name) { } }

    /// <summary>java.lang.Class. Only the device's own hidden classes can be found by name.</summary>
    public sealed class Class : Object
    {
        internal readonly string Name;
        readonly Dictionary<string, Func<Object[], Object>> methods = new();
        Class(string name) { Name = name; }

        static readonly Dictionary<string, Class> known = new()
        {
            ["android.os.SystemProperties"] = new Class("android.os.SystemProperties")
            {
                methods = { ["get"] = args => new String(Xamarin.Device.SystemProperties.TryGetValue(args[0].ToString(), out var v) ? v : "") }
            },
        };

        /// <summary>
        /// Only android.os.SystemProperties can be found; any other name throws
        /// ClassNotFoundException, whereas Java's Class.forName loads any class on the classpath.
        /// </summary>
        public static Class ForName(string name) => known.TryGetValue(name, out var c) ? c : throw new ClassNotFoundException(name);
        public static Class FromType(Type type) => new Class(type == typeof(String) ? "java.lang.String" : type.FullName);
        /// <summary>
        /// Parameter types are ignored and a missing method throws InvalidOperationException,
        /// whereas Java matches the parameter types and throws NoSuchMethodException.
        /// </summary>
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes) =>
            methods.TryGetValue(name, out var f) ? new Reflect.Method(f) : throw new InvalidOperationException("NoSuchMethodException: " + Name + "." + name);
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Method : Java.Lang.Object
    {
        readonly Func<Java.Lang.Object[], Java.Lang.Object> body;
        internal Method(Func<Java.Lang.Object[], Java.Lang.Object> body) { this.body = body; }
        public Java.Lang.Object Invoke(Java.Lang.Object receiver, params Java.Lang.Object[] args) => body(args);
    }
}

namespace Java.IO
{
    /// <summary>A folder of the device (Context.FilesDir).</summary>
    public class File : Java.Lang.Object
    {
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public string AbsolutePath { get; }
    }
}

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0 }

    public interface IJavaObject : IDisposable { }

    public static class Extensions
    {
        /// <summary>
        /// Only the managed type is checked, whereas Xamarin's JavaCast casts the Java object and
        /// so succeeds for a Java interface that the managed wrapper does not implement.
        /// </summary>
        public static TResult JavaCast<TResult>(this IJavaObject instance) where TResult : class, IJavaObject =>
            instance as TResult ?? throw new InvalidCastException("Unable to convert instance of type '" + instance?.GetType() + "' to type '" + typeof(TResult) + "'.");
    }

    /// <summary>Names the app's generated Resource class.</summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    /// <summary>Finds the app's Resource class and maps its constants to names and back.</summary>
    public static class ResourceIdManager
    {
        static Type designer;
        static readonly Dictionary<string, Dictionary<int, string>> names = new();
        static readonly Dictionary<string, Dictionary<string, int>> ids = new();

        /// <summary>As in Xamarin: called by the generated Resource class; nothing to refresh here.</summary>
        public static void UpdateIdValues() { }

        internal static Type Designer
        {
            get
            {
                if (designer != null) return designer;
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                {
                    var a = asm.GetCustomAttribute<ResourceDesignerAttribute>();
                    if (a != null && a.IsApplication) return designer = asm.GetType(a.FullName);
                }
                throw new InvalidOperationException("No assembly carries [ResourceDesigner(IsApplication = true)]");
            }
            set { designer = value; names.Clear(); ids.Clear(); }
        }

        static void Load(string kind)
        {
            if (names.ContainsKey(kind)) return;
            var byId = new Dictionary<int, string>(); var byName = new Dictionary<string, int>();
            var t = Designer.GetNestedType(kind);
            if (t != null)
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
                {
                    int v = (int)f.GetValue(null);
                    byId.TryAdd(v, f.Name); byName[f.Name] = v;
                }
            names[kind] = byId; ids[kind] = byName;
        }

        /// <summary>The name of the constant of Resource.KIND with that value, or null.</summary>
        internal static string NameOf(string kind, int id) { lock (names) { Load(kind); return names[kind].TryGetValue(id, out var n) ? n : null; } }
        /// <summary>The value of Resource.KIND.name, or 0.</summary>
        internal static int IdOf(string kind, string name) { lock (names) { Load(kind); return ids[kind].TryGetValue(name, out var v) ? v : 0; } }
    }
}
