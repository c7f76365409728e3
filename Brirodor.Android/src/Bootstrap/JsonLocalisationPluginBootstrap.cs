/*
 * Lets MvvmCross setup find and load the JsonLocalisation plugin by type.
 */
using Cirrious.CrossCore.Plugins;

namespace Brirodor.Android.Bootstrap
{
    public class JsonLocalisationPluginBootstrap : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.JsonLocalisation.PluginLoader>
    {
    }
}
