/*
 * Bindable holder for the address fields a user edits before an address change is sent.
 * AddressModifyRequest copies these fields into its serialized fields when it is constructed. Each
 * setter stores the value and then raises a change notification through BaseModel, so bound views
 * refresh.
 */
using Brirodor.Core.Models.Bases;

namespace Brirodor.Core.ServiceModels.Request
{
    public class AddressModifyHelper : BaseModel
    {
        /// <summary>
        /// All backing fields start null until they are set, and the request copies nulls as they
        /// are.
        /// </summary>
        string _userId;
        string _consigName;
        string _street;
        string _zipcode;
        string _city;
        string _phone;
        string _note;
        string _country;

        public string UserId
        {
            get { return _userId; }
            set
            {
                // The value is stored before the notification, so listeners that read UserId see
                // the new value. Nothing compares the old and new values, so assigning the same
                // value still notifies.
                _userId = value;
                RaisePropertyChanged(() => UserId);
            }
        }

        public string ConsigName
        {
            get { return _consigName; }
            set
            {
                _consigName = value;
                RaisePropertyChanged(() => ConsigName);
            }
        }

        public string Street
        {
            get { return _street; }
            set
            {
                _street = value;
                RaisePropertyChanged(() => Street);
            }
        }

        public string Zipcode
        {
            get { return _zipcode; }
            set
            {
                _zipcode = value;
                RaisePropertyChanged(() => Zipcode);
            }
        }

        public string City
        {
            get { return _city; }
            set
            {
                _city = value;
                RaisePropertyChanged(() => City);
            }
        }

        public string Phone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                RaisePropertyChanged(() => Phone);
            }
        }

        public string Note
        {
            get { return _note; }
            set
            {
                _note = value;
                RaisePropertyChanged(() => Note);
            }
        }

        /// <summary>
        /// AddressModifyRequest has no country field and doesn't copy this one; the country sent
        /// with that request is the base ctrcode from settings.
        /// </summary>
        public string Country
        {
            get { return _country; }
            set
            {
                _country = value;
                RaisePropertyChanged(() => Country);
            }
        }
    }
}
