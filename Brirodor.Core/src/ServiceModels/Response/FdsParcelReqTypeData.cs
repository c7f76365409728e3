using System.Runtime.Serialization;
using Newtonsoft.Json;

using Cirrious.CrossCore;
using Cirrious.CrossCore.Exceptions;

using Cirrious.MvvmCross.Localization;
using Cirrious.MvvmCross.Plugins.Json;

using Brirodor.Core.Enums;

using Brirodor.Core.ServiceModels.Bases;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.ServiceModels.ModelItems;


namespace Brirodor.Core.ServiceModels.Response
{
	//##########################################################################
	public class FdsParcelReqTypeData
	{
		//----------------------------------------------------------------------
		[DataMember(Name = "pclid")]
		public string pclid { get; set; }
		
		//----------------------------------------------------------------------
		[DataMember(Name = "ctrcode")]
		public CountriesCodeEnum ctrcode { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "zipcode")]
		public string zipcode { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "city")]
		public string city { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "street")]
		public string street { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "altconsigname")]
		public string altconsigname { get; set; }

        //----------------------------------------------------------------------
        [DataMember(Name = "infotel")]
        public string infotel { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "infomail")]
		public string infomail { get; set; }
	}

	//##########################################################################
}
