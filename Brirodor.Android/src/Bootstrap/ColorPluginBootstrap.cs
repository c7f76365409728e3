/*
 * Lets MvvmCross setup find and load the Color plugin by type.
 */
using Cirrious.CrossCore.Plugins;

namespace Brirodor.Android.Bootstrap
{
    public class ColorPluginBootstrap : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.Color.PluginLoader>
    {
    }
}
