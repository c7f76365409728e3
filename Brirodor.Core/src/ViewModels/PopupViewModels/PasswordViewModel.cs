/*
 * Lets the user enter a password that is stored as Settings.SaveParcelPassword. Save and Close
 * both dismiss the dialog through DialogService.HidePasswordBox.
 */
namespace Brirodor.Core.ViewModels.PopupViewModels
{
    #region Usings

    using Cirrious.MvvmCross.ViewModels;
    using Services;
    using ViewModels.Bases;

    #endregion

    public class PasswordViewModel : MainViewModel
    {
        public PasswordViewModel(IViewModelParams param)
            : base(param)
        {
            this.IsPasswordError = false;
        }

        public MvxCommand SaveCommand
        {
            get
            {
                return new MvxCommand(this.SaveExecute);
            }
        }

        /// <summary>
        /// A null or empty password sets IsPasswordError and keeps the box open. Any other value,
        /// even whitespace, is saved and the box is hidden.
        /// </summary>
        private void SaveExecute()
        {
            if (!string.IsNullOrEmpty(this.Password))
            {
                this.IsPasswordError = false;
                Settings.SaveParcelPassword = this.Password;
                this.DialogService.HidePasswordBox();
            }
            else
                this.IsPasswordError = true;
        }

        public MvxCommand CloseCommand
        {
            get
            {
                return new MvxCommand(this.CloseExecute);
            }
        }

        /// <summary>
        /// Closes the box without saving and without touching the error flag.
        /// </summary>
        private void CloseExecute()
        {
            this.DialogService.HidePasswordBox();
        }

        private string _password;

        public string Password
        {
            get
            {
                return this._password;
            }

            set
            {
                this._password = value;
                this.RaisePropertyChanged(() => this.Password);
            }
        }
    }
}
