// Stand-in for EShyMedia's Settings plug-in contract (EShyMedia.MvvmCross.Plugins.Settings): string values by key; the platform supplies the store.
namespace EShyMedia.MvvmCross.Plugins.Settings
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);
        bool AddOrUpdateValue(string key, string value);
    }
}
