/*
 * Lets MvvmCross setup find and load the ResourceLoader plugin by type.
 */
using Cirrious.CrossCore.Plugins;

namespace Brirodor.Android.Bootstrap
{
    public class ResourceLoaderPluginBootstrap : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.ResourceLoader.PluginLoader>
    {
    }
}
