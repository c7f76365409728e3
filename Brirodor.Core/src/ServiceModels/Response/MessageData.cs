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
	public class MessageData
	{
		//----------------------------------------------------------------------
		[DataMember(Name = "message")]
		public string message { get; set; }
	}
}
