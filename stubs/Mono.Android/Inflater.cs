// A stand-in for the Android host: layout inflation from the app's XML resources
// (Resources/layout/NAME.axml beside the program), and the attributes a view reads from its XML.
using System;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Xamarin;

namespace Android.Views
{
    public class LayoutInflater : Java.Lang.Object
    {
        static readonly System.Collections.Generic.Dictionary<string, Type> types = new();
        readonly Context context;
        internal LayoutInflater(Context context) { this.context = context; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var x = XmlAttributes.Load("layout", resource).Root;
            var view = Create(x);
            var lp = root == null ? null : new XmlAttributes(x).ParamsFor(root);
            if (root != null && attachToRoot) { root.AddView(view, lp); return root; }
            if (lp != null) view.LayoutParameters = lp;
            return view;
        }

        /// <summary>
        /// Every tag is looked up as a view class, so include, merge and fragment throw
        /// InvalidOperationException here, whereas Android inflates those specially and reports
        /// failures as InflateException.
        /// </summary>
        View Create(XElement e)
        {
            string name = e.Name.LocalName;
            Type type;
            lock (types)
                if (!types.TryGetValue(name, out type))
                    types[name] = type = name.Contains('.')
                        ? AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name, false, true)).FirstOrDefault(t => t != null)
                        : typeof(View).Assembly.GetType("Android.Widget." + name) ?? typeof(View).Assembly.GetType("Android.Views." + name);
            if (type == null) throw new InvalidOperationException("Binary XML file: Error inflating class " + name);
            View view;
            // An exception thrown by the view's constructor reaches the caller unchanged, whereas
            // Android wraps it in an InflateException.
            try { view = (View)Activator.CreateInstance(type, context, new XmlAttributes(e)); }
            catch (System.Reflection.TargetInvocationException ex) { ExceptionDispatchInfo.Capture(ex.InnerException).Throw(); throw; }
            if (view is ViewGroup g)
                foreach (var c in e.Elements()) g.AddView(Create(c), new XmlAttributes(c).ParamsFor(g));
            return view;
        }
    }

    /// <summary>A view's or menu item's XML attributes: android:NAME, and the app's own ones.</summary>
    sealed class XmlAttributes : Java.Lang.Object, IAttributeSet
    {
        const string AndroidNs = "http://schemas.android.com/apk/res/android";
        readonly XElement e;
        internal XmlAttributes(XElement e) { this.e = e; }

        /// <summary>Resources/FOLDER/NAME.axml (or .xml) in the program's folder, NAME being the constant's name.</summary>
        internal static XDocument Load(string folder, int id)
        {
            var name = ResourceIdManager.NameOf(folder == "layout" ? "Layout" : "Menu", id)
                ?? throw new InvalidOperationException("Resources$NotFoundException: " + folder + " resource ID #0x" + id.ToString("x"));
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", folder, name + ".axml");
            if (!File.Exists(file)) file = Path.ChangeExtension(file, ".xml");
            if (!File.Exists(file)) throw new FileNotFoundException("Resources$NotFoundException: " + folder + "/" + name, file);
            return XDocument.Load(file);
        }

        public string this[string name] => (string)e.Attribute(XName.Get(name, AndroidNs));
        /// <summary>A custom attribute (app:NAME), else android:NAME.</summary>
        internal string Custom(string name) => name == null ? null : (string)e.Attributes().FirstOrDefault(a => a.Name.LocalName == name && a.Name.NamespaceName != AndroidNs) ?? this[name];
        internal int Id => this["id"] == null ? View.NoId : Ref(this["id"], "Id");

        /// <summary>@+id/x, @id/x, @drawable/x ... as the value of Resource.KIND.x (0 when unknown).</summary>
        internal static int Ref(string value, string kind) => value == null || !value.StartsWith("@") ? 0 : ResourceIdManager.IdOf(kind, value.Substring(value.IndexOf('/') + 1));

        internal static int Dimension(string v, int otherwise)
        {
            if (v == null) return otherwise;
            if (v == "match_parent") return ViewGroup.LayoutParams.MatchParent;
            if (v == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
            // Only dp values are read here: px, sp, dip, fill_parent and @dimen references all
            // fall back to the default, whereas Android converts every one of them.
            var m = Regex.Match(v, @"^(-?[\d.]+)dp$");
            if (!m.Success) return otherwise;
            return (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), Device.Resources.DisplayMetrics);
        }

        /// <summary>What View's constructor reads from its XML.</summary>
        internal void ApplyTo(View v)
        {
            v.Id = Id;
            // A value of "invisible" gives Visible here, whereas Android makes the view Invisible.
            v.Visibility = this["visibility"] == "gone" ? ViewStates.Gone : ViewStates.Visible;
            if (v is TextView t) t.Text = this["text"] ?? "";
            if (v is LinearLayout l) l.Orientation = this["orientation"] == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
        }

        /// <summary>The layout_* attributes, as params of the parent's kind.</summary>
        internal ViewGroup.LayoutParams ParamsFor(ViewGroup parent)
        {
            var lp = parent.NewParams(Dimension(this["layout_width"], ViewGroup.LayoutParams.WrapContent), Dimension(this["layout_height"], ViewGroup.LayoutParams.WrapContent));
            if (lp is FrameLayout.LayoutParams f && this["layout_gravity"] != null) f.Gravity = Enum.Parse<GravityFlags>(this["layout_gravity"].Replace("_", "").Replace('|', ','), true);
            if (lp is LinearLayout.LayoutParams w && this["layout_weight"] != null) w.Weight = float.Parse(this["layout_weight"], System.Globalization.CultureInfo.InvariantCulture);
            return lp;
        }
    }
}
