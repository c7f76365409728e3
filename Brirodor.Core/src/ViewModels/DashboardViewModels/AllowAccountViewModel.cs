/*
 * Exposes the stored Settings.SaveGcc value as a read-only Url for a view to bind to, and does
 * nothing else.
 */
using Brirodor.Core.Services;
using Brirodor.Core.ViewModels.Bases;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
    public class AllowAccountViewModel : MainViewModel
    {
        public AllowAccountViewModel(IViewModelParams param)
            : base(param)
        {
            
        }

        public string Url
        {
            get
            {
                return Brirodor.Core.Services.Settings.SaveGcc;
            }
        }       
    }
}
