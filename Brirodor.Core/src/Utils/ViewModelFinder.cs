/*
 * Caches MvvmCross view models by type so that repeated requests share one instance. GetViewModel
 * returns the cached instance or builds one through the Mvx IoC container, storing it when save is
 * true. Clear empties the cache so the next request builds afresh.
 */
using System;
using System.Collections.Generic;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.ViewModels;

namespace Brirodor.Core.Utils
{
    public class ViewModelFinder
    {
        #region Singleton

        public ViewModelFinder()
        {
            _mvxViewModels = new Dictionary<Type, IMvxViewModel>();
        }

        private static ViewModelFinder _instance;

        public static ViewModelFinder Instance
        {
            get { return _instance ?? (_instance = new ViewModelFinder()); }
        }

        #endregion

        private readonly Dictionary<Type, IMvxViewModel> _mvxViewModels;

        public void Clear()
        {
            _mvxViewModels.Clear();
        }

        public T GetViewModel<T>(bool save = true) where T : IMvxViewModel
        {
            // With save false the cache is neither read nor written, so each such call returns a
            // freshly constructed instance.
            if (save && _mvxViewModels.ContainsKey(typeof (T)))
            {
                IMvxViewModel value;
                _mvxViewModels.TryGetValue(typeof (T), out value);
                return (T) value;
            }
            try
            {
                var anInstance = (T) Mvx.IocConstruct(typeof (T));

                if (save)
                {
                    _mvxViewModels.Add(typeof (T), anInstance);
                }

                return anInstance;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
}
