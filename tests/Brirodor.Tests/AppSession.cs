/*
 * Runs the Server and Device programs as child processes and drives the app by writing one touch
 * per line to the device's standard input, returning what the device prints up to its next "> "
 * prompt. A session first takes a machine-wide file lock. It then starts the server and waits for
 * its "Listening on" line. The app itself only runs after Start or LogIn, and every other device
 * call needs one of them first. Background reader threads copy each process's output into a string
 * builder, and that builder is only read or changed under a lock on itself. The assembly runs its
 * tests one at a time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Brirodor.Tests
{
    /// <summary>
    /// A fresh server stand-in and the app on the device stand-in, driven as a user at its prompt:
    /// each touch returns the screen the device prints after it.
    /// </summary>
    public sealed class AppSession : IDisposable
    {
        /// <summary>
        /// Found once per test run by climbing from the test binary folder to the folder that holds
        /// Brirodor.sln; Run builds every program path from it.
        /// </summary>
        private static readonly string Root = FindRoot();
        /// <summary>
        /// The trailing '/' is trimmed so that GetDirectoryName strips the framework folder rather
        /// than the empty last segment: ".../bin/Release/net10.0/" becomes ".../bin/Release", whose
        /// name is "Release". The programs are then run from the same build configuration as the
        /// tests.
        /// </summary>
        private static readonly string Build = Path.GetFileName(Path.GetDirectoryName(AppContext.BaseDirectory.TrimEnd('/')));
        /// <summary>
        /// Everything the server has printed, kept for the whole session and never cleared, so
        /// ServerCalls can check for calls made at any earlier point.
        /// </summary>
        private readonly StringBuilder _serverLog = new StringBuilder();
        /// <summary>
        /// Device output since the last prompt; Prompt empties it after each screen so the next
        /// touch starts from nothing.
        /// </summary>
        private readonly StringBuilder _screen = new StringBuilder();
        /// <summary>
        /// Field initializers run before the constructor body, so the lock is held before the
        /// server starts, and it stays held until Dispose.
        /// </summary>
        private readonly FileStream _portLock = LockPort();
        private Process _server;
        private Process _device;

        /// <summary>
        /// Waiting for the server's "Listening on" line keeps the app from calling a server that is
        /// not yet accepting connections; if the line never comes, Wait throws after 60 seconds.
        /// </summary>
        public AppSession()
        {
            // A new GUID per session gives every session its own app storage; the folder is only
            // created by the device, and Dispose deletes it if it exists.
            DataFolder = Path.Combine(Path.GetTempPath(), "brirodor-test-" + Guid.NewGuid().ToString("N"));
            _server = Run("Server", string.Empty, _serverLog);
            Wait(_serverLog, () => _serverLog.ToString().Contains("Listening on"));
        }

        public string DataFolder { get; private set; }

        /// <summary>
        /// The service calls the server took, one "controller/cmd" per line.
        /// </summary>
        public string ServerCalls
        {
            get { lock (_serverLog) { return _serverLog.ToString(); } }
        }

        public bool AppClosed
        {
            // Waits up to five seconds and reports whether the device process has ended by then; a
            // device that is still running gives false.
            get { return _device.WaitForExit(5000); }
        }

        /// <summary>
        /// Starts the app (again) on the same data folder and returns its first screen.
        /// </summary>
        public string Start()
        {
            // A device still running from an earlier Start is told to quit and given five seconds,
            // so the new run finds the data folder as the old one left it.
            if (_device != null && !_device.HasExited)
            {
                Touch("quit");
                _device.WaitForExit(5000);
            }
            _device = Run("Device", "--data " + DataFolder, _screen);
            return Prompt();
        }

        public string Touch(string touch)
        {
            // Start must have run first, since _device is null until then.
            _device.StandardInput.WriteLine(touch);
            return Prompt();
        }

        /// <summary>
        /// First run, terms accepted, then logged in as the given user with remember me on.
        /// </summary>
        public string LogIn(string user = "anna", string password = "anna123")
        {
            // The taps expect the first-run screens, the terms and the login form, to appear in
            // this order.
            Start();
            Touch("tap nextButton");
            Touch("tap acceptButton");
            Touch("type userNameEdit " + user);
            Touch("type passwordEdit " + password);
            Touch("tap rememberMeCheck");
            return Touch("tap loginButton");
        }

        public void StopServer()
        {
            // Lets a test see how the app behaves once the server is gone; Dispose then skips the
            // server because it has exited.
            _server.Kill();
            _server.WaitForExit();
        }

        public void Dispose()
        {
            // The device goes before the server. Only processes still running are killed, so a
            // session whose server was stopped, or whose app was never started, still disposes.
            foreach (var process in new[] { _device, _server }.Where(p => p != null && !p.HasExited))
            {
                process.Kill();
                process.WaitForExit();
            }
            if (Directory.Exists(DataFolder))
            {
                Directory.Delete(DataFolder, true);
            }
            // Released last, so the next waiting session only starts once this session's processes
            // are gone and its folder is deleted.
            _portLock.Dispose();
        }

        /// <summary>
        /// The app's service address is fixed, so sessions, from any checkout, take turns.
        /// </summary>
        private static FileStream LockPort()
        {
            while (true)
            {
                try
                {
                    // FileShare.None makes any other open of the same temp file fail with
                    // IOException, and that failure is what makes sessions in other processes
                    // wait.
                    return new FileStream(Path.Combine(Path.GetTempPath(), "brirodor-5080.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None);
                }
                catch (IOException)
                {
                    // Retries every 100 ms with no limit, so a session blocks for as long as
                    // another one is alive.
                    Thread.Sleep(100);
                }
            }
        }

        private string Prompt()
        {
            var start = _screen.Length;
            // The device marks a finished screen by printing "> " with no line break; if the
            // device exits instead, whatever it printed is returned.
            Wait(_screen, () => _device.HasExited || _screen.ToString().EndsWith("> "));
            lock (_screen)
            {
                var screen = _screen.ToString(start, _screen.Length - start);
                // Clearing the whole buffer makes each call return exactly one screen, and it also
                // drops the prompt that was just matched.
                _screen.Clear();
                return screen;
            }
        }

        private static Process Run(string project, string arguments, StringBuilder output)
        {
            var dll = Path.Combine(Root, "stubs", project, "bin", Build, "net10.0", project + ".dll");
            // The dll path is quoted so a checkout path with spaces stays one argument to dotnet;
            // only standard output is redirected.
            var process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + arguments)
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false
            });
            // Reading char by char makes a prompt that has no line break visible at once, where
            // ReadLine would wait for a newline. The thread is a background thread so it never
            // keeps the test host alive, and each char is appended under the same lock that Wait
            // and Prompt take.
            new Thread(() =>
            {
                int c;
                while ((c = process.StandardOutput.Read()) >= 0)
                {
                    lock (output)
                    {
                        output.Append((char)c);
                    }
                }
            }) { IsBackground = true }.Start();
            return process;
        }

        /// <summary>
        /// Polls every 20 ms and runs the check under the builder's lock. After 60 seconds it
        /// throws, with the output gathered so far in the message to show where the program
        /// stopped.
        /// </summary>
        private static void Wait(StringBuilder output, Func<bool> done)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                lock (output)
                {
                    if (done())
                    {
                        return;
                    }
                }
                if (watch.Elapsed > TimeSpan.FromSeconds(60))
                {
                    throw new TimeoutException("No answer; so far: " + output);
                }
                Thread.Sleep(20);
            }
        }

        private static string FindRoot()
        {
            var folder = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(folder, "Brirodor.sln")))
            {
                folder = Path.GetDirectoryName(folder);
            }
            return folder;
        }
    }
}
