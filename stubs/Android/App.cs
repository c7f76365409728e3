// Stand-in for Android.App's application and activities, with the activity stack they run on and the device stand-in's view of the system.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Views
{
    public class ContextThemeWrapper : ContextWrapper
    {
        public ContextThemeWrapper()
            : base(null)
        {
        }

        protected ContextThemeWrapper(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
    }
}

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }

        /// <summary>
        /// Acts only when the app is launched again from the home screen, which the device never does.
        /// </summary>
        public bool ClearTaskOnLaunch { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Application : ContextWrapper
    {
        private static Context _context;

        public Application()
            : base(null)
        {
            _context = this;
        }

        protected Application(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            _context = this;
        }

        /// <summary>
        /// The application created last, or a plain one when none was.
        /// </summary>
        public static Context Context
        {
            get { return _context ?? new Application(); }
        }

        public virtual void OnCreate()
        {
        }
    }

    public class Activity : ContextThemeWrapper
    {
        internal enum State
        {
            New,
            Resumed,
            Paused,
            Stopped,
            Destroyed
        }

        internal readonly List<FragmentHost> FragmentHosts = new List<FragmentHost>();
        private FragmentManager _fragmentManager;

        public Activity()
        {
            Window = new Window(this);
        }

        public Intent Intent { get; set; }
        public Window Window { get; private set; }
        public string Title { get; set; }
        public bool IsFinishing { get; private set; }
        internal State LifecycleState { get; private set; }

        public LayoutInflater LayoutInflater
        {
            get { return LayoutInflater.From(this); }
        }

        public View CurrentFocus
        {
            get { return Window.DecorView.FindFocus(); }
        }

        public FragmentManager FragmentManager
        {
            get { return _fragmentManager ?? (_fragmentManager = new FragmentManager(this)); }
        }

        public virtual void SetContentView(int layoutResID)
        {
            Window.Content.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, Window.Content, true);
        }

        public virtual void SetContentView(View view)
        {
            Window.Content.RemoveAllViews();
            Window.Content.AddView(view);
        }

        public View FindViewById(int id)
        {
            return Window.DecorView.FindViewById(id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            return Window.DecorView.FindViewById<T>(id);
        }

        /// <summary>
        /// Runs at once on the main thread, otherwise after the main thread's queued messages.
        /// </summary>
        public void RunOnUiThread(Action action)
        {
            Looper.RunOnMain(action);
        }

        /// <summary>
        /// The activity pauses, stops and is destroyed after the current message.
        /// </summary>
        public virtual void Finish()
        {
            IsFinishing = true;
            Looper.PostToMain(() => StandInSystem.Finished(this));
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        internal void PerformCreate()
        {
            OnCreate(null);
            OnStart();
            OnPostCreate(null);
            OnResume();
            LifecycleState = State.Resumed;
        }

        internal void PerformPause()
        {
            if (LifecycleState == State.Resumed)
            {
                OnPause();
                LifecycleState = State.Paused;
            }
        }

        internal void PerformStop()
        {
            PerformPause();
            if (LifecycleState == State.Paused)
            {
                OnStop();
                LifecycleState = State.Stopped;
            }
        }

        internal void PerformRestart()
        {
            if (LifecycleState == State.Stopped)
            {
                OnRestart();
                OnStart();
                OnResume();
                LifecycleState = State.Resumed;
            }
        }

        internal void PerformDestroy()
        {
            PerformStop();
            foreach (var host in FragmentHosts)
            {
                host.DestroyAll();
            }
            OnDestroy();
            LifecycleState = State.Destroyed;
        }
    }

    /// <summary>
    /// Stand-in only, no Android API: the device stand-in's view of the system. It holds the task's
    /// activities (bottom first), the dialogs showing, the toasts shown, the data folder that
    /// stands in for the app's private storage (files and shared preferences), and the maps with
    /// their markers, which the device reads and taps.
    /// </summary>
    public static class StandInSystem
    {
        private static readonly List<Activity> Stack = new List<Activity>();
        private static readonly List<Dialog> Dialogs = new List<Dialog>();
        private static readonly List<string> Toasts = new List<string>();

        static StandInSystem()
        {
            DataFolder = Path.Combine(Path.GetTempPath(), "android-stand-in");
        }

        public static string DataFolder { get; set; }

        /// <summary>
        /// The device is off its network (no active network) while set.
        /// </summary>
        public static bool Offline { get; set; }


        public static Activity TopActivity
        {
            get { lock (Stack) { return Stack.LastOrDefault(); } }
        }

        /// <summary>
        /// The dialogs showing, the one shown last on top.
        /// </summary>
        public static IList<Dialog> ShowingDialogs
        {
            get { lock (Dialogs) { return Dialogs.ToList(); } }
        }

        /// <summary>
        /// The toasts shown since the last call, oldest first.
        /// </summary>
        public static IList<string> TakeToasts()
        {
            lock (Toasts)
            {
                var toasts = Toasts.ToList();
                Toasts.Clear();
                return toasts;
            }
        }

        public static GoogleMap MapOf(MapView view)
        {
            return view.Map;
        }

        public static IList<Marker> Markers(GoogleMap map)
        {
            return map.Markers;
        }

        /// <summary>
        /// A tap on the marker: MarkerClick, then, unless handled, its info window opens.
        /// </summary>
        public static void ClickMarker(GoogleMap map, Marker marker)
        {
            map.PerformMarkerClick(marker);
        }

        internal static void Start(Intent intent)
        {
            Looper.PostToMain(() => Launch(intent));
        }

        /// <summary>
        /// The new activity is created and resumed over the top one, which pauses first and stops
        /// after, or is finished when it keeps no history.
        /// </summary>
        private static void Launch(Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(intent.ActivityType);
            activity.Intent = intent;
            Activity previous;
            lock (Stack)
            {
                previous = Stack.LastOrDefault();
                Stack.Add(activity);
            }
            if (previous == null)
            {
                activity.PerformCreate();
                return;
            }
            previous.PerformPause();
            activity.PerformCreate();
            var attribute = previous.GetType().GetCustomAttribute<ActivityAttribute>();
            if (attribute != null && attribute.NoHistory)
            {
                Finished(previous);
            }
            else
            {
                previous.PerformStop();
            }
        }

        /// <summary>
        /// Destroys the activity; when it was on top, the one below comes back.
        /// </summary>
        internal static void Finished(Activity activity)
        {
            if (activity.LifecycleState == Activity.State.Destroyed)
            {
                return;
            }
            bool wasTop;
            lock (Stack)
            {
                wasTop = Stack.LastOrDefault() == activity;
            }
            activity.PerformDestroy();
            Activity top;
            lock (Stack)
            {
                Stack.Remove(activity);
                top = Stack.LastOrDefault();
            }
            if (wasTop && top != null)
            {
                top.PerformRestart();
            }
        }

        internal static void DialogShown(Dialog dialog)
        {
            lock (Dialogs)
            {
                Dialogs.Add(dialog);
            }
        }

        internal static void DialogDismissed(Dialog dialog)
        {
            lock (Dialogs)
            {
                Dialogs.Remove(dialog);
            }
        }

        internal static void ShowToast(string text)
        {
            lock (Toasts)
            {
                Toasts.Add(text);
            }
        }
    }
}
