using System.Collections.Generic;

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
	public class FdsParcelDetailsData
	{
		//----------------------------------------------------------------------
		[DataMember(Name = "pclid")]
		public int pclid { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "ctrcode")]
		public string ctrcode { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "zipcode")]
		public int zipcode { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "city")]
		public object city { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "street")]
		public string street { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "origconsigname")]
		public string origconsigname { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "altconsigname")]
		public string altconsigname { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "firstdel_date")]
		public string firstdel_date { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "deliverydate")]
		public string deliverydate { get; set; }

        //----------------------------------------------------------------------
        [DataMember(Name = "email")]
        public string email { get; set; }

        //----------------------------------------------------------------------
        [DataMember(Name = "smsnr")]
        public string smsnr { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "services")]
		public string services { get; set; }

        //----------------------------------------------------------------------
        [DataMember(Name = "datereq")]
        public int datereq { get; set; }

        //----------------------------------------------------------------------
        [DataMember(Name = "addrreq")]
        public int addrreq { get; set; }

        //----------------------------------------------------------------------
        [DataMember(Name = "pclshopreq")]
        public int pclshopreq { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "parcellockerreq")]
		public int parcellockerreq { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "refusereq")]
		public int refusereq { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "depositreq")]
		public int depositreq { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "allowed_menus")]
		public List<ParcelMenuItem> allowed_menus { get; set; }

		//----------------------------------------------------------------------
		[JsonIgnore]
		public bool IsSelected { get; set; }
	}

	//##########################################################################
}
