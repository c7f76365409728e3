using Brirodor.Core.Services;

namespace Brirodor.Core.Utils
{
    public class BrirodorServiceSingleton
    {
        #region Singleton

        private BrirodorServiceSingleton()
        {
            Service = new BrirodorService();
        }

        private static BrirodorServiceSingleton _instance;

        /// <summary>
        /// Built on the first read of Instance. Every later read returns that same object, so all
        /// callers share one Service unless something assigns a new one.
        /// </summary>
        public static BrirodorServiceSingleton Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new BrirodorServiceSingleton();
                }
                return _instance;
            }
        }

        #endregion

        /// <summary>
        /// This is used project wide to query and hold Brirodor Locations and details
        /// </summary>
        public BrirodorService Service { get; set; }
    }
}
