/*
 * Menu entry from the service. It derives from MvxNotifyPropertyChanged directly, not BaseModel,
 * so it has no IsSelected flag. Only Status raises change notification, so a bound view sees
 * status changes but not reassignment of the other fields.
 */
using Cirrious.MvvmCross.ViewModels;
using System.Runtime.Serialization;

namespace Brirodor.Core.ServiceModels.ModelItems
{
    public class ParcelMenuItem : MvxNotifyPropertyChanged
    {
        #region private members

        private string _status;

        #endregion

        #region data members

        [DataMember(Name = "index")]
        public int Index { get; set; }

        [DataMember(Name = "name")]
        public string Name { get; set; }

        [DataMember(Name = "status")]
        public string Status
        {
            get { return _status; }
            set
            {
                _status = value;
                RaisePropertyChanged(() => Status);
            }
        }

        [DataMember(Name = "system_id")]
        public int system_id { get; set; }

        #endregion
    }
}
