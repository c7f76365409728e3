// Stand-in for Android.OS and Android.Util: the main thread's message queue (Looper, Handler), the process, bundles, attribute sets and the log.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Android.OS
{
    /// <summary>
    /// The messages waiting for one thread, in order of due time (then of posting).
    /// </summary>
    public sealed class MessageQueue : Java.Lang.Object
    {
        private readonly List<KeyValuePair<DateTime, Action>> _messages = new List<KeyValuePair<DateTime, Action>>();
        private bool _quitting;

        internal MessageQueue()
        {
        }

        /// <summary>
        /// True when no message is due now (messages posted for later do not count).
        /// </summary>
        public bool IsIdle
        {
            get
            {
                lock (_messages)
                {
                    return _messages.Count == 0 || _messages[0].Key > DateTime.UtcNow;
                }
            }
        }

        internal bool Enqueue(Action action, long delayMillis)
        {
            var due = DateTime.UtcNow.AddMilliseconds(Math.Max(0, delayMillis));
            lock (_messages)
            {
                if (_quitting)
                {
                    return false;
                }
                var index = _messages.FindIndex(m => m.Key > due);
                _messages.Insert(index < 0 ? _messages.Count : index, new KeyValuePair<DateTime, Action>(due, action));
                Monitor.PulseAll(_messages);
            }
            return true;
        }

        /// <summary>
        /// Runs each message when it falls due until Quit; a message's exception ends the loop.
        /// </summary>
        internal void Run()
        {
            while (true)
            {
                Action next;
                lock (_messages)
                {
                    while (true)
                    {
                        if (_quitting)
                        {
                            return;
                        }
                        var wait = _messages.Count == 0 ? Timeout.InfiniteTimeSpan : _messages[0].Key - DateTime.UtcNow;
                        if (_messages.Count > 0 && wait <= TimeSpan.Zero)
                        {
                            break;
                        }
                        Monitor.Wait(_messages, wait);
                    }
                    next = _messages[0].Value;
                    _messages.RemoveAt(0);
                }
                next();
            }
        }

        internal void Quit()
        {
            lock (_messages)
            {
                _quitting = true;
                _messages.Clear();
                Monitor.PulseAll(_messages);
            }
        }
    }

    public sealed class Looper : Java.Lang.Object
    {
        [ThreadStatic]
        private static Looper _myLooper;
        private static Looper _mainLooper;
        private readonly Thread _thread;

        private Looper()
        {
            _thread = Thread.CurrentThread;
            Queue = new MessageQueue();
        }

        public static Looper MainLooper
        {
            get { return _mainLooper; }
        }

        public MessageQueue Queue { get; private set; }

        public bool IsCurrentThread
        {
            get { return _thread == Thread.CurrentThread; }
        }

        public static Looper MyLooper()
        {
            return _myLooper;
        }

        public static void Prepare()
        {
            _myLooper = new Looper();
        }

        /// <summary>
        /// Makes the calling thread the main (UI) thread, replacing any earlier main looper.
        /// </summary>
        public static void PrepareMainLooper()
        {
            Prepare();
            _mainLooper = _myLooper;
        }

        /// <summary>
        /// Runs the calling thread's queue until its looper quits.
        /// </summary>
        public static void Loop()
        {
            if (_myLooper == null)
            {
                throw new InvalidOperationException("No Looper; Looper.Prepare() wasn't called on this thread.");
            }
            _myLooper.Queue.Run();
        }

        public void Quit()
        {
            Queue.Quit();
        }

        /// <summary>
        /// Queues work for the main thread; with no main looper (no device running) it runs at once.
        /// </summary>
        internal static void PostToMain(Action action)
        {
            var main = _mainLooper;
            if (main == null)
            {
                action();
            }
            else
            {
                main.Queue.Enqueue(action, 0);
            }
        }

        /// <summary>
        /// Runs the work at once on the main thread (or with no main looper), else queues it there.
        /// </summary>
        internal static void RunOnMain(Action action)
        {
            var main = _mainLooper;
            if (main == null || main.IsCurrentThread)
            {
                action();
            }
            else
            {
                main.Queue.Enqueue(action, 0);
            }
        }
    }

    public class Handler : Java.Lang.Object
    {
        private readonly Looper _looper;

        public Handler()
            : this(Looper.MyLooper())
        {
        }

        public Handler(Looper looper)
        {
            if (looper == null)
            {
                throw new InvalidOperationException("Can't create handler without a looper");
            }
            _looper = looper;
        }

        public Looper Looper
        {
            get { return _looper; }
        }

        public bool Post(Action action)
        {
            return _looper.Queue.Enqueue(action, 0);
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            return _looper.Queue.Enqueue(action, delayMillis);
        }
    }

    public class Bundle : Java.Lang.Object
    {
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();

        public ICollection<string> KeySet()
        {
            return _values.Keys;
        }

        public string GetString(string key)
        {
            string value;
            return _values.TryGetValue(key, out value) ? value : null;
        }

        public void PutString(string key, string value)
        {
            _values[key] = value;
        }
    }

    public interface IBinder : Android.Runtime.IJavaObject
    {
    }

    public class Binder : Java.Lang.Object, IBinder
    {
    }

    public static class Process
    {
        public static int MyPid()
        {
            return Environment.ProcessId;
        }

        /// <summary>
        /// Killing this process ends it at once, as Android does.
        /// </summary>
        public static void KillProcess(int pid)
        {
            if (pid == MyPid())
            {
                Environment.Exit(0);
            }
        }
    }
}

namespace Android.Util
{
    /// <summary>
    /// The attributes of one layout element, by name and XML namespace.
    /// </summary>
    public interface IAttributeSet
    {
        int AttributeCount { get; }
        string GetAttributeName(int index);
        string GetAttributeValue(int index);

        /// <summary>
        /// A null namespace matches the attribute in any namespace.
        /// </summary>
        string GetAttributeValue(string namespaceURI, string name);

        /// <summary>
        /// The resource id an "@kind/name" value names, or the default.
        /// </summary>
        int GetAttributeResourceValue(string namespaceURI, string attribute, int defaultValue);
    }

    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public float Density { get; set; }
    }

    /// <summary>
    /// The device log goes to standard error, apart from the screen the device prints.
    /// </summary>
    public static class Log
    {
        public static int Error(string tag, string msg)
        {
            return Write("E", tag, msg);
        }

        private static int Write(string level, string tag, string msg)
        {
            var line = level + "/" + tag + ": " + msg;
            Console.Error.WriteLine(line);
            return line.Length;
        }
    }
}
