/*
 * Backs the shipping-calculator details popup. Init takes serialized arguments, rebuilds the
 * calculation data and number helper from JSON, and picks a currency code from the country. Each
 * bindable property raises change notification when set. Cancelling tells listeners to clear
 * calculation data and then closes the popup.
 */
using Brirodor.Core.Enums;
using Brirodor.Core.Messages;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Services;
using Brirodor.Core.ViewModels.Bases;
using Cirrious.MvvmCross.ViewModels;
using Newtonsoft.Json;
using System;
namespace Brirodor.Core.ViewModels.PopupViewModels
{
	public class DetailsShippingCalculatorViewModel : MainViewModel
	{
		private CalculatePriceData _calculate;
		private CalculatePriceHelper _calculateNumber;
        private string _currency;

        public DetailsShippingCalculatorViewModel(IViewModelParams param)
			: base(param)
		{
		    SetLanguage(param);
		}

		#region Calculate

		/// <summary>
		/// A null or empty JSON string leaves the matching property null rather than being passed
		/// to the deserializer.
		/// </summary>
		public void Init(string calculate, string myNumbers, string country)
		{
		    Calculate = !string.IsNullOrEmpty(calculate) ? JsonConvert.DeserializeObject<CalculatePriceData>(calculate) : null;
            CalculateNumber = !string.IsNullOrEmpty(myNumbers) ? JsonConvert.DeserializeObject<CalculatePriceHelper>(myNumbers) : null;


		    // Enum.Parse is case-sensitive and throws on a null country or an unknown name; a
		    // numeric string such as "99" parses without error to an undefined value.
		    var c= (CountriesCodeEnum)Enum.Parse(typeof (CountriesCodeEnum), country);

		    // SK and SI both map to EUR; a value with no case leaves Currency unchanged, which is
		    // null on a fresh instance.
		    switch (c)
		    {
                    case CountriesCodeEnum.HU:
		                    Currency = "HUF";
		                    break;
                    case CountriesCodeEnum.SK:
                            Currency = "EUR";
		                    break;
                    case CountriesCodeEnum.CZ:
                            Currency = "CZK";
		                    break;
                    case CountriesCodeEnum.HR:
                            Currency = "HRK";
                            break;
                    case CountriesCodeEnum.SI:
                            Currency = "EUR";
                            break;
                    case CountriesCodeEnum.RO:
                            Currency = "RON";
                            break;
		    }
		}

		#endregion Calculate

		#region Commands

		/// <summary>
		/// Each get builds a new command that wraps CancelExecute.
		/// </summary>
		public MvxCommand CancelCommand
		{
			get { return new MvxCommand(CancelExecute); }
		}
		private void CancelExecute()
		{
			// The clear message is published before Close, with this view model as its sender.
			MessengerService.Publish(new ClearCalculateDataMessage(this));
			Close(this);
		}
		#endregion Commands

		#region Properties

		public CalculatePriceData Calculate
		{
			get { return _calculate; }
			// Notification fires on every set, even when the value is unchanged.
			set
			{
				_calculate = value;
				RaisePropertyChanged(() => Calculate);
			}
		}

		public CalculatePriceHelper CalculateNumber
		{
			get { return _calculateNumber; }
			set
			{
				_calculateNumber = value;
				RaisePropertyChanged(() => CalculateNumber);
			}
		}


        public string Currency
        {
            get { return _currency; }
            set
            {
                _currency = value;
                RaisePropertyChanged(() => Currency);
            }
        }

		#endregion properties
	}
}
