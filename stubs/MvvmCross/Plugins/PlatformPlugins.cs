// Stand-in for MvvmCross's Color, Visibility, Location and ResourceLoader plug-ins: their portable loaders, and the Visibility converters.
using System.Globalization;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Plugins;
using Cirrious.CrossCore.UI;

namespace Cirrious.MvvmCross.Plugins.Color
{
    /// <summary>
    /// The plug-in's NativeColor converter is the platform's.
    /// </summary>
    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
            Mvx.Resolve<IMvxPluginManager>().EnsurePlatformAdaptionLoaded<PluginLoader>();
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.Visibility
{
    /// <summary>
    /// Registers the Visibility and InvertedVisibility converters.
    /// </summary>
    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
            var registry = Mvx.Resolve<IMvxValueConverterRegistry>();
            registry.AddOrOverwrite("Visibility", new MvxVisibilityValueConverter());
            registry.AddOrOverwrite("InvertedVisibility", new MvxInvertedVisibilityValueConverter());
        }
    }

    /// <summary>
    /// True, a count other than 0, or any other value than false and null, shows the view; false,
    /// 0 and null collapse it.
    /// </summary>
    public class MvxVisibilityValueConverter : MvxValueConverter
    {
        public override object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return IsVisible(value) ? MvxVisibility.Visible : MvxVisibility.Collapsed;
        }

        protected virtual bool IsVisible(object value)
        {
            return value is bool ? (bool)value : value is int ? (int)value != 0 : value != null;
        }
    }

    public class MvxInvertedVisibilityValueConverter : MvxVisibilityValueConverter
    {
        protected override bool IsVisible(object value)
        {
            return !base.IsVisible(value);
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
    /// The IMvxResourceLoader is the platform's.
    /// </summary>
    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
            Mvx.Resolve<IMvxPluginManager>().EnsurePlatformAdaptionLoaded<PluginLoader>();
        }
    }
}
