/*
 * Declares a settable MainViewModel data context for implementing views to expose.
 */
namespace Brirodor.Android.Views.Fragments
{
    using Brirodor.Core.ViewModels.Bases;

    public interface IMvxProperties
    {
        MainViewModel DataContext { get; set; }
    }
}
