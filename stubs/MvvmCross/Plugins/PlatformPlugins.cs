// Stand-in for the portable loaders of MvvmCross's Color, Visibility, Location and ResourceLoader plug-ins, whose parts live on the platform.
using Cirrious.CrossCore.Plugins;

namespace Cirrious.MvvmCross.Plugins.Color
{
    /// <summary>
    /// The plug-in's converters are the platform's; the loader itself registers nothing.
    /// </summary>
    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.Visibility
{
    /// <summary>
    /// The plug-in's converters are the platform's; the loader itself registers nothing.
    /// </summary>
    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.Location
{
    /// <summary>
    /// The location watcher is the platform's; the loader itself registers nothing.
    /// </summary>
    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.ResourceLoader
{
    /// <summary>
    /// The platform's setup registers the IMvxResourceLoader; the loader itself registers nothing.
    /// </summary>
    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
        }
    }
}
