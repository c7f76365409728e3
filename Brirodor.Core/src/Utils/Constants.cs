/*
 * Holds fixed string constants: a relative resource folder path, a namespace name and a shared
 * label.
 */
namespace Brirodor.Core.Utils
{
    public static class Constants
    {
        public const string RootFolderForResources = "BrirodorResources/Text";

        public const string GeneralNamespace = "Brirodor";

        public const string Shared = "Shared";
    }
}
