/*
 * Lets MvvmCross setup find and load the Json plugin by type.
 */
using Cirrious.CrossCore.Plugins;

namespace Brirodor.Android.Bootstrap
{
    public class JsonPluginBootstrap : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.Json.PluginLoader>
    {
    }
}
