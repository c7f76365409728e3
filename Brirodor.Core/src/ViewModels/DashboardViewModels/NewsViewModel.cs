/*
 * On construction, fetches the current user by the stored UserId, copies the returned email into
 * the saved profile and publishes RefreshEmailMessage so listeners can reread it. Url returns the
 * saved news value straight from Settings.
 */
using Brirodor.Core.Messages;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
    public class NewsViewModel : MainViewModel
    {
        public NewsViewModel(IViewModelParams param)
            : base(param)
        {
            GetUser();
        }

        private void GetUser()
        {
            var userHelper = new UserHelper
            {
                UserId = Settings.SaveUser.UserId
            };

            BrirodorServiceSingleton.Instance.Service.GetUser(userHelper, (b, data, userStatus) =>
            {
                if (b && data != null)
                {
                    // The profile is read, changed and assigned back to Settings.SaveUser so the
                    // setter runs with the new email. A failed call or null data leaves the
                    // profile untouched.
                    var profile = Settings.SaveUser;
                    profile.Email = data.email;
                    Settings.SaveUser = profile;

                    MessengerService.Publish(new RefreshEmailMessage(this));
                }
            });
        }

        public string Url
        {
            get
            {
                return Settings.SaveNews;
            }
        }
    }
}
