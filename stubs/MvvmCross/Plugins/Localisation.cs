// Stand-in for MvvmCross's Localization and JsonLocalisation plug-in: texts by namespace, file and key, loaded from JSON resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using Cirrious.CrossCore;
using Cirrious.CrossCore.Converters;
using Cirrious.CrossCore.Plugins;
using Cirrious.MvvmCross.Localization;
using Cirrious.MvvmCross.Plugins.ResourceLoader;
using Newtonsoft.Json;

namespace Cirrious.MvvmCross.Localization
{
    public interface IMvxTextProvider
    {
        string GetText(string namespaceKey, string typeKey, string name);
    }

    public interface IMvxLanguageBinder
    {
        string GetText(string name);
        string GetText(string name, params object[] formatArgs);
    }

    public class MvxLanguageBinder : IMvxLanguageBinder
    {
        private readonly string _namespaceName;
        private readonly string _typeName;

        public MvxLanguageBinder(string namespaceName, string typeName)
        {
            _namespaceName = namespaceName;
            _typeName = typeName;
        }

        public string GetText(string name)
        {
            return Mvx.Resolve<IMvxTextProvider>().GetText(_namespaceName, _typeName, name);
        }

        public string GetText(string name, params object[] formatArgs)
        {
            return string.Format(GetText(name), formatArgs);
        }
    }

    /// <summary>
    /// The text of the key given as parameter, from the bound language binder.
    /// </summary>
    public class MvxLanguageConverter : MvxValueConverter
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var binder = value as IMvxLanguageBinder;
            return binder == null ? null : binder.GetText((string)parameter);
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.JsonLocalisation
{
    public interface IMvxTextProviderBuilder
    {
        void LoadResources(string whichLocalisationFolder);
        IMvxTextProvider TextProvider { get; }
    }

    /// <summary>
    /// Holds the loaded texts; a key that was never loaded reads back as the key itself.
    /// </summary>
    public class MvxJsonDictionaryTextProvider : IMvxTextProvider
    {
        private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();

        public string GetText(string namespaceKey, string typeKey, string name)
        {
            string text;
            lock (_texts)
            {
                return _texts.TryGetValue(namespaceKey + "|" + typeKey + "|" + name, out text) ? text : name;
            }
        }

        internal void Clear()
        {
            lock (_texts)
            {
                _texts.Clear();
            }
        }

        internal void Add(string namespaceKey, string typeKey, IDictionary<string, string> texts)
        {
            lock (_texts)
            {
                foreach (var pair in texts)
                {
                    _texts[namespaceKey + "|" + typeKey + "|" + pair.Key] = pair.Value;
                }
            }
        }
    }

    /// <summary>
    /// Each resource file is a JSON object of key to text: the defaults lie in the root folder, a
    /// language folder's file overrides them, and a missing file is skipped.
    /// </summary>
    public class MvxTextProviderBuilder : IMvxTextProviderBuilder
    {
        private readonly string _generalNamespace;
        private readonly string _rootFolder;
        private readonly MvxJsonDictionaryTextProvider _provider = new MvxJsonDictionaryTextProvider();

        public MvxTextProviderBuilder(string generalNamespace, string rootFolder)
        {
            _generalNamespace = generalNamespace;
            _rootFolder = rootFolder;
        }

        protected virtual IDictionary<string, string> ResourceFiles
        {
            get { return new Dictionary<string, string>(); }
        }

        public IMvxTextProvider TextProvider
        {
            get { return _provider; }
        }

        public void LoadResources(string whichLocalisationFolder)
        {
            var loader = Mvx.Resolve<IMvxResourceLoader>();
            _provider.Clear();
            foreach (var file in ResourceFiles)
            {
                Load(loader, _rootFolder + "/" + file.Value + ".json", file.Key);
                if (!string.IsNullOrEmpty(whichLocalisationFolder))
                {
                    Load(loader, _rootFolder + "/" + whichLocalisationFolder + "/" + file.Value + ".json", file.Key);
                }
            }
        }

        private void Load(IMvxResourceLoader loader, string path, string typeKey)
        {
            if (loader.ResourceExists(path))
            {
                _provider.Add(_generalNamespace, typeKey, JsonConvert.DeserializeObject<Dictionary<string, string>>(loader.GetTextResource(path)));
            }
        }
    }

    /// <summary>
    /// Registers the Language converter, which layouts use for their texts.
    /// </summary>
    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
            Mvx.Resolve<IMvxValueConverterRegistry>().AddOrOverwrite("Language", new MvxLanguageConverter());
        }
    }
}

namespace Cirrious.MvvmCross.Plugins.ResourceLoader
{
    /// <summary>
    /// Reads the app's bundled resources by path; the platform supplies the implementation.
    /// </summary>
    public interface IMvxResourceLoader
    {
        bool ResourceExists(string resourcePath);
        string GetTextResource(string resourcePath);
    }
}

namespace Cirrious.MvvmCross.Plugins.Json
{
    public class PluginLoader : IMvxPluginLoader
    {
        public void EnsureLoaded()
        {
        }
    }
}
