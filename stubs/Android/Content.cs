// Stand-in for Android.Content: contexts, intents, shared preferences, the app's resources and assets, and the framework's own ids.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Xml.Linq;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android
{
    /// <summary>
    /// The framework's public ids (android:id/...) that the stand-in's own views carry.
    /// </summary>
    public partial class Resource
    {
        public partial class Attribute
        {
            public const int TextViewStyle = 0x01010084;
        }

        public partial class Id
        {
            public const int Content = 0x01020002;
            public const int Message = 0x0102000b;
            public const int Title = 0x01020016;
            public const int Button1 = 0x01020019;
            public const int Button2 = 0x0102001a;
            public const int Button3 = 0x0102001b;
            public const int Custom = 0x0102002b;
            // Not public: the picker in a DatePickerDialog.
            public const int DatePicker = 0x0102023b;
        }
    }
}

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
        Append = 32768
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string ConnectivityService = "connectivity";

        private static readonly InputMethodManager InputMethods = new InputMethodManager();

        public virtual Context ApplicationContext
        {
            get { return Application.Context; }
        }

        public virtual Resources Resources
        {
            get { return Resources.System; }
        }

        public virtual AssetManager Assets
        {
            get { return AssetManager.App; }
        }

        /// <summary>
        /// The app's private files, under the device's data folder.
        /// </summary>
        public virtual Java.IO.File FilesDir
        {
            get
            {
                var dir = new Java.IO.File(System.IO.Path.Combine(StandInSystem.DataFolder, "files"));
                dir.Mkdirs();
                return dir;
            }
        }

        /// <summary>
        /// Only these three names give a service in this stub, and any other name gives null.
        /// Android also serves many more names, such as window, alarm or location.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case InputMethodService:
                    return InputMethods;
                case LayoutInflaterService:
                    return LayoutInflater.From(this);
                case ConnectivityService:
                    return new Android.Net.ConnectivityManager();
                default:
                    return null;
            }
        }

        /// <summary>
        /// The activity is created and started on the main thread, after the current message.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            StandInSystem.Start(intent);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public string GetString(int resId)
        {
            return Resources.GetString(resId);
        }

        /// <summary>
        /// Each value is the attribute's raw text as written, or null. Android also resolves
        /// resource references and falls back to the theme and the default style.
        /// </summary>
        public TypedArray ObtainStyledAttributes(IAttributeSet set, int[] attrs)
        {
            return new TypedArray(attrs.Select(id => set == null ? null : set.GetAttributeValue(null, ResourceTable.Name("Attribute", id))).ToArray());
        }

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            // The mode is ignored and the file is JSON; Android keeps each preferences file as
            // XML.
            return SharedPreferences.Open(System.IO.Path.Combine(StandInSystem.DataFolder, "shared_prefs", name + ".json"));
        }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper(Context baseContext)
        {
            BaseContext = baseContext;
        }

        protected ContextWrapper(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer)
        {
        }

        public Context BaseContext { get; private set; }
    }

    public class Intent : Java.Lang.Object
    {
        private readonly Dictionary<string, string> _extras = new Dictionary<string, string>();

        public Intent(Context packageContext, Type type)
        {
            ActivityType = type;
        }

        internal Type ActivityType { get; private set; }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        /// <summary>
        /// A copy of the extras.
        /// </summary>
        public Android.OS.Bundle Extras
        {
            // With no extras this stub returns an empty bundle, while Android's getExtras returns
            // null.
            get
            {
                var extras = new Android.OS.Bundle();
                foreach (var extra in _extras)
                {
                    extras.PutString(extra.Key, extra.Value);
                }
                return extras;
            }
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; private set; }
    }

    public interface ISharedPreferences
    {
        bool Contains(string key);
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        ISharedPreferencesEditor Clear();
        bool Commit();
        void Apply();
    }

    /// <summary>
    /// One preferences file, kept as a JSON object of strings; every open of the same file shares it.
    /// </summary>
    internal sealed class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        private static readonly Dictionary<string, SharedPreferences> Opened = new Dictionary<string, SharedPreferences>();
        private readonly string _path;
        private readonly Dictionary<string, string> _values;

        private SharedPreferences(string path)
        {
            _path = path;
            _values = File.Exists(path)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path))
                : new Dictionary<string, string>();
        }

        internal static SharedPreferences Open(string path)
        {
            lock (Opened)
            {
                SharedPreferences preferences;
                if (!Opened.TryGetValue(path, out preferences))
                {
                    Opened[path] = preferences = new SharedPreferences(path);
                }
                return preferences;
            }
        }

        public bool Contains(string key)
        {
            lock (_values)
            {
                return _values.ContainsKey(key);
            }
        }

        public string GetString(string key, string defValue)
        {
            string value;
            lock (_values)
            {
                return _values.TryGetValue(key, out value) ? value : defValue;
            }
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferences _preferences;
            private readonly Dictionary<string, string> _changes = new Dictionary<string, string>();
            private bool _clear;

            public Editor(SharedPreferences preferences)
            {
                _preferences = preferences;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                _changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor Remove(string key)
            {
                _changes[key] = null;
                return this;
            }

            public ISharedPreferencesEditor Clear()
            {
                _clear = true;
                return this;
            }

            /// <summary>
            /// Clear goes first, then the puts and removes; the file is written at once.
            /// </summary>
            public bool Commit()
            {
                var values = _preferences._values;
                lock (values)
                {
                    if (_clear)
                    {
                        values.Clear();
                    }
                    foreach (var change in _changes)
                    {
                        if (change.Value == null)
                        {
                            values.Remove(change.Key);
                        }
                        else
                        {
                            values[change.Key] = change.Value;
                        }
                    }
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(_preferences._path));
                    File.WriteAllText(_preferences._path, JsonSerializer.Serialize(values));
                }
                _changes.Clear();
                _clear = false;
                // Always true here, because a failed write throws instead; Android's commit
                // returns false when the write fails.
                return true;
            }

            /// <summary>
            /// Writes the file before returning, as Commit does. Android's apply updates memory at
            /// once and writes the file in the background.
            /// </summary>
            public void Apply()
            {
                Commit();
            }
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>
    /// The app's resources, read from the Resources folder copied beside the app.
    /// </summary>
    public class Resources : Java.Lang.Object
    {
        private static readonly Resources Instance = new Resources();
        private Dictionary<string, string> _strings;

        private Resources()
        {
            // Fixed at 1080 by 1920 pixels and density 3 in this stub. Android reports the real
            // screen, and the values change with rotation.
            DisplayMetrics = new DisplayMetrics { WidthPixels = 1080, HeightPixels = 1920, Density = 3f };
        }

        public static Resources System
        {
            // Returns the app's resources in this stub; Android's Resources.getSystem gives only
            // the framework's resources and none of the app's.
            get { return Instance; }
        }

        public DisplayMetrics DisplayMetrics { get; private set; }

        public string GetString(int id)
        {
            var name = ResourceTable.Name("String", id);
            string text;
            if (name == null || !Strings().TryGetValue(name, out text))
            {
                throw new NotFoundException("String resource ID #0x" + id.ToString("x"));
            }
            return text;
        }

        public Drawable GetDrawable(int id)
        {
            var name = ResourceTable.Name("Drawable", id);
            if (name == null)
            {
                throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            }
            var file = ResourceTable.Files("drawable").FirstOrDefault(f => global::System.IO.Path.GetFileName(f).Split('.')[0] == name);
            // Nothing is decoded: the bitmap gets only the file's byte length, or 0 when no file
            // has that name. Android decodes the image itself.
            return new BitmapDrawable(new Bitmap(file == null ? 0 : (int)new FileInfo(file).Length));
        }

        private Dictionary<string, string> Strings()
        {
            if (_strings == null)
            {
                _strings = ResourceTable.Files("values")
                    .SelectMany(f => XDocument.Load(f).Root.Elements("string"))
                    .ToDictionary(e => (string)e.Attribute("name"), e => e.Value.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n"));
            }
            return _strings;
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message)
                : base(message)
            {
            }
        }
    }

    /// <summary>
    /// The app's Assets folder, copied beside the app.
    /// </summary>
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager App = new AssetManager();

        private AssetManager()
        {
        }

        public Stream Open(string fileName)
        {
            return File.OpenRead(ResourceTable.AppPath("Assets", fileName));
        }
    }

    /// <summary>
    /// The raw values a view's attributes give for the attributes it asked for, in that order.
    /// </summary>
    public class TypedArray : Java.Lang.Object
    {
        private readonly string[] _values;

        internal TypedArray(string[] values)
        {
            _values = values;
        }

        public string GetString(int index)
        {
            return _values[index];
        }

        public void Recycle()
        {
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        Sensor = 4
    }
}

namespace Android.Net
{
    /// <summary>
    /// The device stand-in is on its network unless the device has been taken off it.
    /// </summary>
    public class ConnectivityManager : Java.Lang.Object
    {
        public NetworkInfo ActiveNetworkInfo
        {
            get { return Android.App.StandInSystem.Offline ? null : new NetworkInfo(); }
        }
    }

    public class NetworkInfo : Java.Lang.Object
    {
        public bool IsConnected
        {
            // Always true in this stub; Android's NetworkInfo can report false, for example while
            // a connection is still being set up.
            get { return true; }
        }
    }
}
