/*
 * Hands out one shared MvvmCross language binder for localized texts; the instance and its binder
 * are created on first access to Instance, and later accesses return that same object.
 */
using Cirrious.MvvmCross.Localization;

namespace Brirodor.Core.Utils
{
    public class SharedTextSourceSingleton
    {
        #region Singleton

        public SharedTextSourceSingleton()
        {
            // Every caller reads texts through this one binder, keyed "Brirodor" and "Shared".
            SharedTextSource = new MvxLanguageBinder(Constants.GeneralNamespace, Constants.Shared);
        }

        private static SharedTextSourceSingleton _instance;

        public static SharedTextSourceSingleton Instance
        {
            get { return _instance ?? (_instance = new SharedTextSourceSingleton()); }
        }

        #endregion

        /// <summary>
        /// Public and writable, so any assignment here replaces the binder for every caller going
        /// through Instance.
        /// </summary>
        public IMvxLanguageBinder SharedTextSource;
    }
}
