/*
 * Lets MvvmCross setup find and load the Settings plugin by type.
 */
using Cirrious.CrossCore.Plugins;

namespace Brirodor.Android.Bootstrap
{
    public class SettingsPluginBootstrap : MvxPluginBootstrapAction<EShyMedia.MvvmCross.Plugins.Settings.PluginLoader>
    {
    }
}
