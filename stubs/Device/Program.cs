// Stand-in for the Android device: launches the app as Android does, prints the screen on top and takes the user's typed touches.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using SlidingMenuSharp;

namespace Brirodor.Device
{
    /// <summary>
    /// Usage: Device [--data FOLDER]. The folder keeps the app's files and settings between starts.
    /// Touches: type ID TEXT, tap ID, pick ID ROW, back, network on|off, show, quit.
    /// </summary>
    public static class Program
    {
        private static readonly Dictionary<int, string> IdNames = new Dictionary<int, string>();
        private static int _requestsInFlight;

        public static int Main(string[] args)
        {
            var data = Array.IndexOf(args, "--data");
            if (data >= 0)
            {
                StandInSystem.DataFolder = args[data + 1];
            }
            var app = Assembly.Load("Brirodor.Android");
            ReadIdNames(app.GetType("Brirodor.Android.Resource+Id"), string.Empty);
            ReadIdNames(typeof(global::Android.Resource.Id), "android:");
            FollowWebRequests();

            Looper.PrepareMainLooper();
            new Thread(() => Input(app)) { IsBackground = true }.Start();
            try
            {
                Looper.Loop();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("The app has stopped: " + ex);
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Launches the app, then takes one touch per line; after each, once the app has settled,
        /// prints the screen.
        /// </summary>
        private static void Input(Assembly app)
        {
            OnMain(() =>
            {
                var applicationType = app.GetTypes().First(t => t.GetCustomAttribute<ApplicationAttribute>() != null);
                var application = (Application)Activator.CreateInstance(applicationType, IntPtr.Zero, JniHandleOwnership.DoNotTransfer);
                application.OnCreate();
                var launcher = app.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>() != null && t.GetCustomAttribute<ActivityAttribute>().MainLauncher);
                application.StartActivity(new Intent(application, launcher));
            });
            while (true)
            {
                WaitUntilSettled();
                OnMain(Print);
                if (StandInSystem.TopActivity == null)
                {
                    Console.WriteLine("(the app has closed)");
                    Environment.Exit(0);
                }
                Console.Write("> ");
                Console.Out.Flush();
                var line = Console.ReadLine();
                if (line == null || line.Trim() == "quit")
                {
                    Environment.Exit(0);
                }
                OnMain(() => Touch(line.Trim()));
            }
        }

        private static void Touch(string line)
        {
            var parts = line.Split(new[] { ' ' }, 3);
            switch (parts[0])
            {
                case "type":
                    var typed = Find(parts, 2);
                    var text = typed as TextView;
                    DateTime date;
                    if (text != null)
                    {
                        text.RequestFocus();
                        // The whole text is replaced in one assignment, so text-change handlers
                        // fire once for the final value. On a device they would fire once per
                        // keystroke.
                        text.Text = parts.Length > 2 ? parts[2] : string.Empty;
                    }
                    else if (typed is DatePicker)
                    {
                        if (parts.Length > 2 && DateTime.TryParseExact(parts[2], "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                        {
                            ((DatePicker)typed).UpdateDate(date.Year, date.Month - 1, date.Day);
                        }
                        else
                        {
                            Console.WriteLine("a date is typed as yyyy-MM-dd");
                        }
                    }
                    break;
                case "tap":
                    var view = Find(parts, 2);
                    if (view != null)
                    {
                        // The view is clicked even when it is disabled. View.PerformClick runs the
                        // click listener without checking Enabled, while a real touch on a
                        // disabled view does nothing.
                        view.PerformClick();
                    }
                    break;
                case "pick":
                    var picked = Find(parts, 3);
                    if (picked != null)
                    {
                        Pick(picked, parts.Length > 2 ? int.Parse(parts[2]) : 0);
                    }
                    break;
                case "back":
                    var dialog = StandInSystem.ShowingDialogs.LastOrDefault();
                    if (dialog != null)
                    {
                        // Back goes straight to OnBackPressed. On Android the key is first passed
                        // through the key-event callbacks (OnKeyDown and OnKeyUp), so any handling
                        // of Back in those overrides never runs here.
                        dialog.OnBackPressed();
                    }
                    else
                    {
                        StandInSystem.TopActivity.OnBackPressed();
                    }
                    break;
                case "network":
                    StandInSystem.Offline = parts.Length > 1 && parts[1] == "off";
                    break;
                case "show":
                case "":
                    break;
                default:
                    Console.WriteLine("touches: type ID TEXT, tap ID, pick ID ROW, back, network on|off, show, quit");
                    break;
            }
        }

        /// <summary>
        /// Picks a list's or spinner's row, a suggestion, or a marker on a map (or on the map in a
        /// container).
        /// </summary>
        private static void Pick(View view, int row)
        {
            var spinner = view as Spinner;
            var list = view as AdapterView;
            var complete = view as AutoCompleteTextView;
            var map = Shown(view).OfType<MapView>().FirstOrDefault();
            var rows = map != null ? StandInSystem.Markers(StandInSystem.MapOf(map)).Count : list != null ? list.Count : int.MaxValue;
            if (row < 0 || row >= rows)
            {
                Console.WriteLine("no row " + row);
            }
            else if (map != null)
            {
                var googleMap = StandInSystem.MapOf(map);
                StandInSystem.ClickMarker(googleMap, StandInSystem.Markers(googleMap)[row]);
            }
            else if (spinner != null)
            {
                spinner.SetSelection(row);
            }
            else if (list != null)
            {
                // The clicked view is a fresh row built by the adapter, not the row child the list
                // shows on screen. The id passed is the row number, whereas Android's lists pass
                // the adapter's item id for that position.
                list.PerformItemClick(list.Adapter.GetView(row, null, list), row, row);
            }
            else if (complete != null)
            {
                complete.ListSelection = row;
                complete.PerformCompletion();
            }
        }

        /// <summary>
        /// The first view on screen with the id the touch names.
        /// </summary>
        private static View Find(string[] parts, int count)
        {
            if (parts.Length < 2)
            {
                Console.WriteLine("which view?");
                return null;
            }
            var view = Shown(Screen()).FirstOrDefault(v => v.Id != View.NoId && IdName(v.Id) == parts[1]);
            if (view == null)
            {
                Console.WriteLine("no view " + parts[1] + " on the screen");
            }
            return view;
        }

        /// <summary>
        /// The top dialog's views, or the top activity's.
        /// </summary>
        private static View Screen()
        {
            var dialog = StandInSystem.ShowingDialogs.LastOrDefault();
            if (dialog != null)
            {
                return dialog.Window.DecorView;
            }
            var activity = StandInSystem.TopActivity;
            return activity == null ? null : activity.Window.DecorView;
        }

        /// <summary>
        /// The visible views, in tree order; a closed sliding menu hides its menu.
        /// </summary>
        private static IEnumerable<View> Shown(View view)
        {
            if (view == null || view.Visibility != ViewStates.Visible)
            {
                yield break;
            }
            yield return view;
            var group = view as ViewGroup;
            var menu = view as SlidingMenu;
            // Views inside list rows are never returned, so a touch can't name them. Their text
            // appears only in the rows that Describe prints for the list.
            if (group == null || view is AdapterView)
            {
                yield break;
            }
            for (var i = 0; i < group.ChildCount; i++)
            {
                var child = group.GetChildAt(i);
                if (menu != null && child == menu.Menu && !menu.IsMenuShowing)
                {
                    continue;
                }
                foreach (var shown in Shown(child))
                {
                    yield return shown;
                }
            }
        }

        private static void Print()
        {
            var activity = StandInSystem.TopActivity;
            if (activity == null)
            {
                return;
            }
            var dialog = StandInSystem.ShowingDialogs.LastOrDefault();
            Console.WriteLine("== " + activity.GetType().Name + (dialog == null ? string.Empty : " / dialog") + " ==");
            foreach (var view in Shown(Screen()))
            {
                var line = Describe(view);
                if (line != null)
                {
                    Console.WriteLine(line);
                }
            }
            foreach (var toast in StandInSystem.TakeToasts())
            {
                Console.WriteLine("toast: " + toast.Replace("\n", " "));
            }
        }

        /// <summary>
        /// One line for a view a user can read or touch: its id, type, text and state; lists show
        /// their rows and maps their markers.
        /// </summary>
        private static string Describe(View view)
        {
            if (view.Id == global::Android.Resource.Id.Content)
            {
                return null;
            }
            var line = new StringBuilder(view.Id == View.NoId ? "-" : IdName(view.Id)).Append(' ').Append(view.GetType().Name);
            var text = view as TextView;
            var check = view as CompoundButton;
            var list = view as AdapterView;
            var web = view as WebView;
            var map = view as MapView;
            if (text != null)
            {
                line.Append(" \"").Append(text.Text).Append('"');
            }
            else if (view is DatePicker)
            {
                line.Append(" \"").Append(((DatePicker)view).DateTime.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).Append('"');
            }
            else if (view.Id == View.NoId && list == null && web == null && map == null)
            {
                return null;
            }
            if (check != null)
            {
                line.Append(check.Checked ? " [x]" : " [ ]");
            }
            if (!view.Enabled)
            {
                line.Append(" (disabled)");
            }
            if (web != null)
            {
                line.Append(" url=").Append(web.Url);
            }
            if (list != null)
            {
                for (var i = 0; i < list.Count; i++)
                {
                    var row = Shown(list.Adapter.GetView(i, null, list)).OfType<TextView>()
                        .Select(t => t.Text + (t is CompoundButton ? (((CompoundButton)t).Checked ? " [x]" : " [ ]") : "") + (t.Enabled ? "" : " (disabled)"))
                        .Where(t => t.Length > 0);
                    line.Append("\n  ").Append(i == list.SelectedItemPosition && view is Spinner ? "*" : " ").Append('[').Append(i).Append("] ").Append(string.Join(" | ", row));
                }
            }
            if (map != null)
            {
                var markers = StandInSystem.Markers(StandInSystem.MapOf(map));
                for (var i = 0; i < markers.Count; i++)
                {
                    line.Append("\n   marker[").Append(i).Append("] ").Append(markers[i].Title);
                }
            }
            return line.ToString();
        }

        private static string IdName(int id)
        {
            string name;
            return IdNames.TryGetValue(id, out name) ? name : id.ToString();
        }

        private static void ReadIdNames(Type ids, string prefix)
        {
            foreach (var field in ids.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)))
            {
                IdNames[(int)field.GetValue(null)] = prefix + char.ToLowerInvariant(field.Name[0]) + field.Name.Substring(1);
            }
        }

        private static void OnMain(Action action)
        {
            using (var done = new ManualResetEventSlim())
            {
                new Handler(Looper.MainLooper).Post(() =>
                {
                    try
                    {
                        action();
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
            }
        }

        /// <summary>
        /// Settled: for a while, nothing due on the main thread, no web request under way, no
        /// worker busy and no timer started or ended.
        /// </summary>
        private static void WaitUntilSettled()
        {
            var watch = Stopwatch.StartNew();
            var quietSince = TimeSpan.Zero;
            var timers = -1L;
            while (watch.Elapsed < TimeSpan.FromSeconds(20))
            {
                OnMain(() => { });
                int workers, ports, maxWorkers, maxPorts;
                ThreadPool.GetAvailableThreads(out workers, out ports);
                ThreadPool.GetMaxThreads(out maxWorkers, out maxPorts);
                var busy = !Looper.MainLooper.Queue.IsIdle || _requestsInFlight > 0 || workers < maxWorkers
                    || ThreadPool.PendingWorkItemCount > 0 || Timer.ActiveCount != timers;
                timers = Timer.ActiveCount;
                if (busy)
                {
                    quietSince = watch.Elapsed;
                }
                else if (watch.Elapsed - quietSince > TimeSpan.FromMilliseconds(300))
                {
                    return;
                }
                Thread.Sleep(20);
            }
        }

        /// <summary>
        /// Counts the app's web requests under way, from the HTTP client's diagnostic events.
        /// </summary>
        private static void FollowWebRequests()
        {
            DiagnosticListener.AllListeners.Subscribe(new Observer<DiagnosticListener>(listener =>
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    listener.Subscribe(new Observer<KeyValuePair<string, object>>(e =>
                    {
                        if (e.Key == "System.Net.Http.HttpRequestOut.Start")
                        {
                            Interlocked.Increment(ref _requestsInFlight);
                        }
                        else if (e.Key == "System.Net.Http.HttpRequestOut.Stop")
                        {
                            Interlocked.Decrement(ref _requestsInFlight);
                        }
                    }));
                }
            }));
        }

        private sealed class Observer<T> : IObserver<T>
        {
            private readonly Action<T> _next;

            public Observer(Action<T> next)
            {
                _next = next;
            }

            public void OnNext(T value)
            {
                _next(value);
            }

            public void OnError(Exception error)
            {
            }

            public void OnCompleted()
            {
            }
        }
    }
}
