/*
 * Shows the consent step that follows the choice of country and language. The constructor loads
 * the text resources that match the saved language. The allow command stores consent and picks the
 * next screen from the stored user and registration flags. The deny command stores refusal and
 * closes the app. Url exposes Settings.SaveGcc, which the configuration replies in
 * CountryAndLanguagesViewModel fill in.
 */
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Localization;
using Cirrious.MvvmCross.Plugins.JsonLocalisation;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Enums;
using Brirodor.Core.Messages;
using Brirodor.Core.Services;
using Brirodor.Core.ViewModels.Bases;

namespace Brirodor.Core.ViewModels.PopupViewModels
{
    public class AllowViewModel : MainViewModel
    {
        public AllowViewModel(IViewModelParams param)
            : base(param)
        {
            // Each listed language maps to its resource set name, and any other LanguagesEnum
            // value falls back to Hungarian, the same set CountryAndLanguagesViewModel loads on
            // construction.
            switch (Settings.SaveLanguage)
            {
                case LanguagesEnum.HU:
                    param.Builder.LoadResources("Hungarian");
                    break;
                case LanguagesEnum.EN:
                    param.Builder.LoadResources("English");
                    break;
                case LanguagesEnum.RO:
                    param.Builder.LoadResources("Romanian");
                    break;
                case LanguagesEnum.SK:
                    param.Builder.LoadResources("Slovak");
                    break;
                case LanguagesEnum.CZ:
                    param.Builder.LoadResources("Czech");
                    break;
                case LanguagesEnum.HR:
                    param.Builder.LoadResources("Croatian");
                    break;
                case LanguagesEnum.SI:
                    param.Builder.LoadResources("Slovenian");
                    break;
                default:
                    param.Builder.LoadResources("Hungarian");
                    break;
            }

            IsLoadedLanguage = true;
        }

        /// <summary>
        /// The getter builds a new command on each read, and each one runs AllowExecute.
        /// </summary>
        public MvxCommand AllowCommand { get { return new MvxCommand(AllowExecute); } }

        void AllowExecute()
        {
            Settings.SaveAllowPage = true;

            // A remembered user skips login, so the dashboard opens and the login views are told
            // to close. Otherwise a user who just registered also goes to the dashboard and anyone
            // else goes to login. NextExecute in CountryAndLanguagesViewModel clears
            // IsAfterRegistration before it opens this page.
            if (Settings.SaveUser.IsRememberMe)
            {
                ShowViewModel<DashboardViewModel>();
                MessengerService.Publish(new CloseLoginViewsMessage(this));
            }
            else
            {
                if (!Settings.IsAfterRegistration)
                    ShowViewModel<LoginViewModel>();
                else
                {
                    ShowViewModel<DashboardViewModel>();
                    MessengerService.Publish(new CloseLoginViewsMessage(this));
                }
            }
        }

        public MvxCommand DeniedCommand { get { return new MvxCommand(DeniedExecute); } }

        void DeniedExecute()
        {
            // Refusal is stored before the app closes, so the saved flag holds the choice.
            Settings.SaveAllowPage = false;
            DialogService.CloseApp();
        }

        public string Url { get { return Settings.SaveGcc; } }
    }
}
