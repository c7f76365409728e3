// Stand-in for MvvmCross's plug-in loading contracts (Cirrious.CrossCore.Plugins).
using System;
using System.Linq;

namespace Cirrious.CrossCore.Plugins
{
    public interface IMvxPluginLoader
    {
        void EnsureLoaded();
    }

    public interface IMvxBootstrapAction
    {
        void Run();
    }

    /// <summary>
    /// The app declares one subclass per plug-in; the setup runs each, which loads that plug-in.
    /// </summary>
    public class MvxPluginBootstrapAction<TPluginLoader> : IMvxBootstrapAction
        where TPluginLoader : IMvxPluginLoader, new()
    {
        public virtual void Run()
        {
            new TPluginLoader().EnsureLoaded();
        }
    }

    /// <summary>
    /// A plug-in's platform part.
    /// </summary>
    public interface IMvxPlugin
    {
        void Load();
    }

    public interface IMvxPluginManager
    {
        void EnsurePlatformAdaptionLoaded<TPluginLoader>() where TPluginLoader : IMvxPluginLoader;
    }

    /// <summary>
    /// Loads a plug-in's platform part: the class Plugin in the loader's namespace followed by the
    /// platform's suffix (".Droid"), from any loaded assembly.
    /// </summary>
    public class MvxPluginManager : IMvxPluginManager
    {
        private readonly string _platformSuffix;

        public MvxPluginManager(string platformSuffix)
        {
            _platformSuffix = platformSuffix;
        }

        public void EnsurePlatformAdaptionLoaded<TPluginLoader>() where TPluginLoader : IMvxPluginLoader
        {
            var name = typeof(TPluginLoader).Namespace + "." + _platformSuffix + ".Plugin";
            var plugin = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(name))
                .First(t => t != null);
            ((IMvxPlugin)Activator.CreateInstance(plugin)).Load();
        }
    }
}
