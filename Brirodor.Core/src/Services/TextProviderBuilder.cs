/*
 * Sets up MvvmCross JSON localisation by telling the base builder which resource files to load:
 * one per view model type in this assembly plus a shared file.
 */
using System.Collections.Generic;
using System.Linq;
using Cirrious.CrossCore.IoC;
using Cirrious.MvvmCross.Plugins.JsonLocalisation;
using System.Reflection;
using Brirodor.Core.Utils;

namespace Brirodor.Core.Services
{
    /// <summary>
    /// This loads localized JSON texts under the Brirodor namespace from the BrirodorResources/Text
    /// folder.
    /// </summary>
    public class TextProviderBuilder
        : MvxTextProviderBuilder
    {
        public TextProviderBuilder()
            : base(Constants.GeneralNamespace, Constants.RootFolderForResources)
        {
        }

        protected override System.Collections.Generic.IDictionary<string, string> ResourceFiles
        {
            get
            {                
                // Keys and file names are the same type name; ToDictionary throws if two creatable
                // types ending in ViewModel share a name.
                var dictionary = GetType().GetTypeInfo().Assembly.CreatableTypes()
                    .EndingWith("ViewModel")
                    .ToDictionary(t => t.Name, t => t.Name);

                dictionary[Constants.Shared] = Constants.Shared;

                return dictionary;
            }
        }
    }
}
