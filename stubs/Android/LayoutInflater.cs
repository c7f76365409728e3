// Stand-in for Android's layout inflater: builds a view tree from the app's Resources/layout XML, and the resource ids of the app's generated Resource class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Util;

namespace Android
{
    /// <summary>
    /// The app's resource ids by kind and name, read by reflection from its generated Resource
    /// class, and its resource files, copied beside the app.
    /// </summary>
    internal static class ResourceTable
    {
        private static readonly Dictionary<string, Dictionary<string, int>> Kinds = new Dictionary<string, Dictionary<string, int>>();
        private static Type _resource;

        internal static string AppPath(params string[] parts)
        {
            return Path.Combine(new[] { AppContext.BaseDirectory }.Concat(parts).ToArray());
        }

        /// <summary>
        /// The files of Resources/folder and of its qualified variants (folder-xxx).
        /// </summary>
        internal static IEnumerable<string> Files(string folder)
        {
            var root = AppPath("Resources");
            return Directory.Exists(root)
                ? Directory.GetDirectories(root)
                    .Where(d => Path.GetFileName(d) == folder || Path.GetFileName(d).StartsWith(folder + "-", StringComparison.Ordinal))
                    .SelectMany(Directory.GetFiles)
                : Enumerable.Empty<string>();
        }

        internal static int Id(string kind, string name)
        {
            int id;
            return name != null && Kind(kind).TryGetValue(name, out id) ? id : 0;
        }

        internal static string Name(string kind, int id)
        {
            return Kind(kind).Where(pair => pair.Value == id).Select(pair => pair.Key).FirstOrDefault();
        }

        /// <summary>
        /// The id a reference such as "@+id/name", "@layout/name" or "@android:id/name" names; 0 for
        /// any other value.
        /// </summary>
        internal static int Resolve(string value)
        {
            if (value == null || !value.StartsWith("@", StringComparison.Ordinal) || !value.Contains('/'))
            {
                return 0;
            }
            var kind = value.Substring(1, value.IndexOf('/') - 1).TrimStart('+');
            var name = value.Substring(value.IndexOf('/') + 1);
            if (kind == "android:id")
            {
                var field = typeof(Resource.Id).GetFields().FirstOrDefault(f => string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase));
                return field == null ? 0 : (int)field.GetValue(null);
            }
            return Id(kind == "attr" ? "Attribute" : kind == "dimen" ? "Dimension" : char.ToUpperInvariant(kind[0]) + kind.Substring(1), name);
        }

        private static Dictionary<string, int> Kind(string kind)
        {
            lock (Kinds)
            {
                Dictionary<string, int> ids;
                if (Kinds.TryGetValue(kind, out ids))
                {
                    return ids;
                }
                var resource = AppResource();
                if (resource == null)
                {
                    return new Dictionary<string, int>();
                }
                var nested = resource.GetNestedType(kind);
                Kinds[kind] = ids = nested == null
                    ? new Dictionary<string, int>()
                    : nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)).ToDictionary(f => f.Name, f => (int)f.GetValue(null));
                return ids;
            }
        }

        /// <summary>
        /// The type named Resource with a nested Layout class, in the loaded app assembly.
        /// </summary>
        private static Type AppResource()
        {
            if (_resource == null)
            {
                _resource = AppDomain.CurrentDomain.GetAssemblies()
                    .Where(a => a != typeof(ResourceTable).Assembly)
                    .SelectMany(LoadableTypes)
                    .FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            }
            return _resource;
        }

        internal static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                return e.Types.Where(t => t != null);
            }
        }
    }

    /// <summary>
    /// One layout element's attributes.
    /// </summary>
    internal sealed class XmlAttributeSet : IAttributeSet
    {
        private readonly List<XAttribute> _attributes;

        internal XmlAttributeSet(XElement element)
        {
            _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
        }

        public int AttributeCount
        {
            get { return _attributes.Count; }
        }

        public string GetAttributeName(int index)
        {
            return _attributes[index].Name.LocalName;
        }

        public string GetAttributeValue(int index)
        {
            return _attributes[index].Value;
        }

        public string GetAttributeValue(string namespaceURI, string name)
        {
            var attribute = _attributes.FirstOrDefault(a => a.Name.LocalName == name && (namespaceURI == null || a.Name.NamespaceName == namespaceURI));
            return attribute == null ? null : attribute.Value;
        }

        public int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue)
        {
            var id = ResourceTable.Resolve(GetAttributeValue(namespaceURI, attribute));
            return id == 0 ? defaultValue : id;
        }
    }
}

namespace Android.Views
{
    /// <summary>
    /// Builds views from Resources/layout/NAME.axml. Simple element names are Android.Widget,
    /// Android.Views or Android.Webkit classes; dotted names are classes matched by full name,
    /// ignoring case. Every view is built through its (Context, IAttributeSet) constructor, after
    /// asking the factory, if one is set.
    /// </summary>
    public class LayoutInflater : Java.Lang.Object
    {
        internal const string AndroidNs = "http://schemas.android.com/apk/res/android";
        private static readonly string[] Prefixes = { "Android.Widget.", "Android.Views.", "Android.Webkit." };
        private static Dictionary<string, Type> _viewTypes;

        protected LayoutInflater(Context context)
        {
            Context = context;
        }

        public interface IFactory
        {
            /// <summary>
            /// The view for the element, or null to let the inflater build it.
            /// </summary>
            View OnCreateView(string name, Context context, IAttributeSet attrs);
        }

        public Context Context { get; private set; }

        /// <summary>
        /// Settable any number of times here; Android's LayoutInflater accepts a factory only once
        /// and throws when one is already set.
        /// </summary>
        public IFactory Factory { get; set; }

        public static LayoutInflater From(Context context)
        {
            // A new inflater on every call, so a factory set on one is not seen by the next;
            // Android returns the context's inflater service, which an activity keeps as one
            // instance.
            return new LayoutInflater(context);
        }

        /// <summary>
        /// A new inflater for the context, with the same factory.
        /// </summary>
        public virtual LayoutInflater CloneInContext(Context newContext)
        {
            return new LayoutInflater(newContext) { Factory = Factory };
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        /// <summary>
        /// Attached to the root, the root is returned; otherwise the layout's own top view.
        /// </summary>
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            var name = ResourceTable.Name("Layout", resource);
            var file = ResourceTable.Files("layout").FirstOrDefault(f => Path.GetFileName(f).Split('.')[0] == name);
            if (name == null || file == null)
            {
                throw new Resources.NotFoundException("Layout resource ID #0x" + resource.ToString("x"));
            }
            var element = XDocument.Load(file).Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    throw new InflateException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true");
                }
                InflateChildren(element, root);
                return root;
            }
            var view = CreateViewFromTag(element);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            // With a root but attachToRoot false, the root goes unused here; Android lets the root
            // build the returned view's layout parameters from its layout_ attributes.
            return view;
        }

        /// <summary>
        /// Builds the named view class; the prefix, if any, goes before the name.
        /// </summary>
        public View CreateView(string name, string prefix, IAttributeSet attrs)
        {
            var fullName = (prefix ?? string.Empty) + name;
            var type = fullName.Contains('.')
                ? ViewType(fullName)
                : Prefixes.Select(p => typeof(View).Assembly.GetType(p + fullName)).FirstOrDefault(t => t != null);
            var constructor = type == null ? null : type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (constructor == null)
            {
                throw new InflateException("Binary XML file: Error inflating class " + fullName);
            }
            try
            {
                return (View)constructor.Invoke(new object[] { Context, attrs });
            }
            catch (TargetInvocationException e)
            {
                throw new InflateException("Binary XML file: Error inflating class " + fullName, e.InnerException);
            }
        }

        private View CreateViewFromTag(XElement element)
        {
            var attrs = new XmlAttributeSet(element);
            var view = (Factory == null ? null : Factory.OnCreateView(element.Name.LocalName, Context, attrs))
                ?? CreateView(element.Name.LocalName, null, attrs);
            // Only width and height are read, into plain ViewGroup.LayoutParams whatever the
            // parent is; Android has the parent build its own layout parameter type from all
            // layout_ attributes, so margins and weights are lost here.
            view.LayoutParameters = new ViewGroup.LayoutParams(Size(attrs, "layout_width"), Size(attrs, "layout_height"));
            var group = view as ViewGroup;
            if (group != null)
            {
                InflateChildren(element, group);
            }
            return view;
        }

        private void InflateChildren(XElement element, ViewGroup parent)
        {
            foreach (var child in element.Elements())
            {
                if (child.Name.LocalName == "include")
                {
                    // Only the layout attribute of an include is read; Android also gives the
                    // included top view the include's id and layout_ attributes.
                    Inflate(new XmlAttributeSet(child).GetAttributeResourceValue(null, "layout", 0), parent, true);
                }
                else
                {
                    parent.AddView(CreateViewFromTag(child));
                }
            }
        }

        private static int Size(IAttributeSet attrs, string name)
        {
            var value = attrs.GetAttributeValue(AndroidNs, name);
            if (value == "match_parent" || value == "fill_parent")
            {
                return ViewGroup.LayoutParams.MatchParent;
            }
            int size;
            // Only the leading digits count and no unit is converted, so "16dp" and "16sp" both
            // give 16 and "wrap_content" gives WrapContent; Android scales dp and sp by the screen
            // density.
            return value != null && int.TryParse(new string(value.TakeWhile(char.IsDigit).ToArray()), out size) ? size : ViewGroup.LayoutParams.WrapContent;
        }

        /// <summary>
        /// The view class with that full name, any case, in the loaded assemblies.
        /// </summary>
        private static Type ViewType(string fullName)
        {
            Type type;
            for (var pass = 0; pass < 2; pass++)
            {
                if (_viewTypes == null || pass == 1)
                {
                    var types = new Dictionary<string, Type>();
                    foreach (var t in AppDomain.CurrentDomain.GetAssemblies().SelectMany(ResourceTable.LoadableTypes).Where(t => typeof(View).IsAssignableFrom(t) && t.FullName != null))
                    {
                        types[t.FullName.ToLowerInvariant()] = t;
                    }
                    _viewTypes = types;
                }
                if (_viewTypes.TryGetValue(fullName.ToLowerInvariant(), out type))
                {
                    return type;
                }
            }
            return null;
        }
    }
}
