using System;

using Cirrious.MvvmCross.Localization;
using Cirrious.MvvmCross.Plugins.Json;

using Brirodor.Core.Models.Bases;

namespace Brirodor.Core.Models
{
	//##########################################################################
	public class MenuItem : BaseModel
	{
		//----------------------------------------------------------------------
		public string Title { get; set; }

		//----------------------------------------------------------------------
		public bool MenuTitle { get; set; }

		//----------------------------------------------------------------------
		public Type ViewModelType { get; set; }

		//----------------------------------------------------------------------
		public Type ParentViewModelType { get; set; }

		//----------------------------------------------------------------------
		public int MenuIndex { get; set; }

		//----------------------------------------------------------------------
		public bool IsSelectable { get; set; }
	}

	//##########################################################################
}
