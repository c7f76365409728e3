/*
 * Lets MvvmCross setup find and load the Messenger plugin by type.
 */
using Cirrious.CrossCore.Plugins;

namespace Brirodor.Android.Bootstrap
{
    public class MessengerPluginBootstrap : MvxPluginBootstrapAction<Cirrious.MvvmCross.Plugins.Messenger.PluginLoader>
    {
    }
}
