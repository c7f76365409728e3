/*
 * Android application subclass that, when the process starts, installs a crash reporter with the
 * application context.
 */
using Android.App;
using Android.Runtime;
using Brirodor.Android.Utils;

namespace Brirodor.Android
{
    [Application]
    public class MyApp : Application
    {
        /// <summary>
        /// The Android runtime calls this constructor to wrap an existing Java object.
        /// </summary>
        public MyApp(System.IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {

        }

        public override void OnCreate()
        {
            base.OnCreate();
            CrashReporter.Install(ApplicationContext);
        }
    }
}
