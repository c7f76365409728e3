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
	public class TtData
	{
		//----------------------------------------------------------------------
		[DataMember(Name = "pclid")]
		public string pclid { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "clientref")]
		public string clientref { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "direction")]
		public int? direction { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "weight")]
		public string weight { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "statuses")]
		public List<StatusItem> statuses { get; set; }
	}

	//##########################################################################
}
