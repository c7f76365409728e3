/*
 * Lets MvvmCross setup find and load the Location plugin by type.
 */
using Cirrious.CrossCore.Plugins;


namespace Brirodor.Android.Bootstrap
{
    public class LocationPluginBootstrap
        : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.Location.PluginLoader>
    {
    }
}
