using System;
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
	public class InitData
	{
		//----------------------------------------------------------------------
		[DataMember(Name = "gcc_change")]
		public DateTime gcc_change { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "allowed_ctrcodes")]
		public string allowed_ctrcodes { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "allowed_languages")]
		public string allowed_languages { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "gcc_url")]
		public string gcc_url { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "help_url")]
		public string help_url { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "news_url")]
		public string news_url { get; set; }

		//----------------------------------------------------------------------
		[DataMember(Name = "service_urls")]
		public List<ServiceUrlItem> service_urls { get; set; }
	}

	//##########################################################################
}
