/*
 * Exposes the help address stored in settings as a read-only property, read fresh from settings on
 * every get.
 */
using Brirodor.Core.Services;
using Brirodor.Core.ViewModels.Bases;
namespace Brirodor.Core.ViewModels.DashboardViewModels
{
    public class HelpViewModel : MainViewModel
    {
        public HelpViewModel(IViewModelParams param)
            : base(param)
        { }

        public string Url
        {
            get
            {
                return Settings.SaveHelp;
            }
        }
    }
}
