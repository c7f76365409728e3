/*
 * Loads the signed-in user's delivery address into an editable Address object and sends edits back
 * to the service. Loading is driven by messages. A RefreshMessage reloads at once, while an
 * AddressMessage reloads only when the network is available; otherwise it publishes a message so a
 * refresh button can be shown. Editing runs through EditCommand, which checks the required fields,
 * sets an error flag for each one and then posts the values. Both service calls show a progress
 * bar first and hide it in every callback branch, with dialog calls run on the main thread.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Messages;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Services;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;
using System;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
    public class AddressViewModel : MainViewModel
    {
        /// <summary>
        /// Subscription tokens are kept in fields because an MvvmCross messenger subscription ends
        /// once its token is disposed or collected.
        /// </summary>
        MvxSubscriptionToken _refreshToken;
        MvxSubscriptionToken _getToken;

        public AddressViewModel(IViewModelParams param)
            : base(param)
        {
            SubscriptionMessage();

            // All error flags start cleared, so the view shows no field errors until the first
            // edit attempt.
            IsConsignNameError = false;
            IsStreetError = false;
            IsZipCodeError = false;
            IsCityError = false;
            IsPhoneError = false;
            IsNoteError = false;
            // Starts with an empty address so bindings have an object before the first load fills
            // it.
            Address = new AddressModifyHelper();
        }

        void SubscriptionMessage()
        {
            _refreshToken = MessengerService.Subscribe<RefreshMessage>((message) =>
            {
                // Reloads without checking the network, unlike the AddressMessage handler below.
                GetAddress();
            });

            _getToken = MessengerService.Subscribe<AddressMessage>((message) =>
            {
                if (NetworkService.CheckInternet() == Enums.NetworkEnum.Available)
                {
                    GetAddress();
                }
                else
                {
                    // With no connection no request is made. Instead a VisibleRefreshButtonMessage
                    // carrying true is published.
                    MessengerService.Publish(new VisibleRefreshButtonMessage(this, true));
                }
            });
        }

        /// <summary>
        /// Fetches the address for the saved user id and copies the response into Address. The
        /// callback receives a success flag, the response and a status text. On success the fields
        /// are filled when data is present and the progress bar is hidden. On failure the status
        /// text is shown only when it is non-empty and no data came back, and the progress bar is
        /// hidden either way.
        /// </summary>
        void GetAddress()
        {
            var userHelper = new UserHelper { UserId = Brirodor.Core.Services.Settings.SaveUser.UserId };
            DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
            BrirodorServiceSingleton.Instance.Service.GetAddress(userHelper, (b, data, addressStatus) =>
            {
                if (b)
                {
                    // A successful call with null data leaves the current Address untouched.
                    if (data != null)
                    {
                        //Fill Address Information  
                        Address.ConsigName = data.consigname;
                        Address.Street = data.street;
                        Address.Zipcode = data.zipcode;
                        Address.City = data.city;
                        Address.Phone = data.phone;
                        Address.Note = data.note;
                        Address.Country = data.ctrcode;
                    }
                    InvokeOnMainThread(() =>
                    {
                        DialogService.HideProgressBar();
                    });
                    // Returning here skips the failure handling below, so the progress bar is
                    // hidden only once.
                    return;
                }

                // Example: b false, a non-empty status and null data show the status in a sliding
                // box. b false with an empty status shows nothing and only hides the progress bar.
                if (String.IsNullOrEmpty(addressStatus) == false && data == null)
                {
                    InvokeOnMainThread(() =>
                    {
                        DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), addressStatus);
                    });

                }

                InvokeOnMainThread(() =>
                {
                    DialogService.HideProgressBar();
                });

            });
        }

        #region Command  allow edit action
        /// <summary>
        /// Each read creates a new MvxCommand bound to EditExecute. No CanExecute is given, so the
        /// command is always enabled.
        /// </summary>
        public MvxCommand EditCommand
        {
            get
            {
                return new MvxCommand(EditExecute);
            }
        }
        
        /// <summary>
        /// Checks connectivity first. With no connection only the NoneInternet message is shown,
        /// and no field is validated.
        /// </summary>
        void EditExecute()
        {
            if (NetworkService.CheckInternet() == Enums.NetworkEnum.Available)
            {
                // Every required field is checked even after one fails, so all error flags are
                // refreshed together, and Note is not checked. Example: with Street and Phone
                // empty, IsStreetError and IsPhoneError are set, the other three flags are cleared
                // and nothing is sent.
                var isChecked = true;

                if (String.IsNullOrEmpty(Address.ConsigName))
                {
                    IsConsignNameError = true;
                    isChecked = false;
                }
                else
                {
                    IsConsignNameError = false;
                }

                if (String.IsNullOrEmpty(Address.Street))
                {
                    IsStreetError = true;
                    isChecked = false;
                }
                else
                {
                    IsStreetError = false;
                }

                if (String.IsNullOrEmpty(Address.Zipcode))
                {
                    IsZipCodeError = true;
                    isChecked = false;
                }
                else
                {
                    IsZipCodeError = false;
                }
                
                if (String.IsNullOrEmpty(Address.City))
                {
                    IsCityError = true;
                    isChecked = false;
                }
                else
                {
                    IsCityError = false;
                }
                
                if (String.IsNullOrEmpty(Address.Phone))
                {
                    IsPhoneError = true;
                    isChecked = false;
                }
                else
                {
                    IsPhoneError = false;
                }

                if (isChecked)
                {
                    // Builds a fresh request from the saved user id and the current Address values
                    // rather than sending Address itself.
                    var addressData = new AddressModifyHelper
                    {
                        UserId = Brirodor.Core.Services.Settings.SaveUser.UserId,
                        City = Address.City,
                        ConsigName = Address.ConsigName,
                        Note = Address.Note,
                        Phone = Address.Phone,
                        Street = Address.Street,
                        Zipcode = Address.Zipcode
                    };

                    DialogService.ShowProgressBar(SharedTextSource.GetText("Loading"));
                    BrirodorServiceSingleton.Instance.Service.ModificationAddress(addressData, (b, data, addressStatus) =>
                    {
                        // On success the service's own message is shown when a response came back,
                        // then the progress bar is hidden. Failure follows the same status rule as
                        // GetAddress.
                        if (b)
                        {                                                        
                            if (data != null)
                            {
                                InvokeOnMainThread(() =>
                                {
                                    DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), data.message);
                                });
                            }

                            InvokeOnMainThread(() =>
                            {
                                DialogService.HideProgressBar();
                            });
                            return;
                        }

                        if (String.IsNullOrEmpty(addressStatus) == false && data == null)
                        {
                            InvokeOnMainThread(() =>
                            {
                                DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), addressStatus);
                            });
                        }

                        InvokeOnMainThread(() =>
                        {
                            DialogService.HideProgressBar();
                        });

                    });
                }
            }
            else
            {
                InvokeOnMainThread(() =>
                {
                    DialogService.ShowSlidingBox(SharedTextSource.GetText("InformationHeader"), SharedTextSource.GetText("NoneInternet"));
                });

            }
           
        }

        #endregion Command  allow edit action

        #region Property

        AddressModifyHelper _address;
        /// <summary>
        /// Setting this raises a change notification for Address, so bindings pick up a replaced
        /// object.
        /// </summary>
        public AddressModifyHelper Address
        {
            get
            {
                return _address;
            }
            set
            {
                _address = value;
                RaisePropertyChanged(() => Address);
            }
        }
        #endregion Property
    }
}
