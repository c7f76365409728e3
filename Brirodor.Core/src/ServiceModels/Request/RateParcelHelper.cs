/*
 * Plain holder for the four string values of a parcel rating; the RateParcelRequest constructor
 * copies each one into its matching JSON field.
 */
using Newtonsoft.Json;

using Cirrious.CrossCore;
using Cirrious.CrossCore.Exceptions;

using Cirrious.MvvmCross.Localization;
using Cirrious.MvvmCross.Plugins.Json;

using Brirodor.Core.Enums;

using Brirodor.Core.ServiceModels.Bases;
using Brirodor.Core.ServiceModels.ModelItems;


namespace Brirodor.Core.ServiceModels.Request
{
	//##########################################################################
	public class RateParcelHelper
	{
		/// <summary>
		/// All four values are strings and are copied as they are, with no parsing or checks.
		/// </summary>
		public string UserId { get; set; }
		public string PclId { get; set; }
		public string Direction { get; set; }
		public string Rating { get; set; }
	}

	//##########################################################################
}
