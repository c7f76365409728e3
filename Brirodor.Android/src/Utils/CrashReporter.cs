using System;
using System.IO;
using Android.Content;

namespace Brirodor.Android.Utils
{
    /// <summary>
    /// Keeps a record of crashes: every unhandled exception is appended to crash.log in the app's
    /// files folder before the process ends.
    /// </summary>
    public static class CrashReporter
    {
        private const string CrashLogFileName = "crash.log";

        public static void Install(Context context)
        {
            var crashLogPath = Path.Combine(context.FilesDir.AbsolutePath, CrashLogFileName);
            AppDomain.CurrentDomain.UnhandledException += (sender, args) =>
            {
                File.AppendAllText(crashLogPath, string.Format("{0:o} {1}{2}", DateTime.Now, args.ExceptionObject, Environment.NewLine));
            };
        }
    }
}
