// Stand-in for EShyMedia's Settings plug-in contract (EShyMedia.MvvmCross.Plugins.Settings): string values by key; the platform supplies the store.
namespace EShyMedia.MvvmCross.Plugins.Settings
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool AddOrUpdateValue(string key, string value);
    }
}

namespace EShyMedia.MvvmCross.Plugins.Settings
{
    /// <summary>
    /// The ISettings store is the platform's.
    /// </summary>
    public class PluginLoader : Cirrious.CrossCore.Plugins.IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
            Cirrious.CrossCore.Mvx.Resolve<Cirrious.CrossCore.Plugins.IMvxPluginManager>().EnsurePlatformAdaptionLoaded<PluginLoader>();
        }
    }
}
