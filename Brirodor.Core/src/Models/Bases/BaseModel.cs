/*
 * Base for bindable models. It provides a selectable IsSelected flag and the shared language
 * binder, and JsonIgnore keeps both out of JSON.
 */
using Cirrious.MvvmCross.Localization;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Utils;
using Newtonsoft.Json;

namespace Brirodor.Core.Models.Bases
{
    public class BaseModel : MvxNotifyPropertyChanged
    {
        private bool _isSelected;

        [JsonIgnore]
        public IMvxLanguageBinder SharedTextSource
        {
            get { return SharedTextSourceSingleton.Instance.SharedTextSource; }
        }

        [JsonIgnore]
        public bool IsSelected
        {
            get { return _isSelected; }
            // Raises PropertyChanged on every set, even when the value is unchanged.
            set
            {
                _isSelected = value;
                RaisePropertyChanged(() => IsSelected);
            }
        }
    }
}
