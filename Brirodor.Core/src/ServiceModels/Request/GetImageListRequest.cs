/*
 * Builds the body for the gift controller's getImages command. The caller fills a
 * GetImageListHelper with a list of strings, and the constructor puts that list into images.
 * Newtonsoft then writes module, controller, cmd and images under the names in their JsonProperty
 * attributes.
 */
using Brirodor.Core.ServiceModels.Bases;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace Brirodor.Core.ServiceModels.Request
{
	public class GetImageListHelper
	{
		public List<string> Images { get; set; }
	}

	/// <summary>
	/// GetImageListRequest Class
	/// </summary>
	public class GetImageListRequest : BaseRequest
	{
		#region Constructors
		public GetImageListRequest(GetImageListHelper getImageListHelper)
		{
			// Copies the list reference, not its items, so changes made to the helper's list
			// before serialization still show up in the request. A null helper throws
			// NullReferenceException here.
			this.images = getImageListHelper.Images;
		}
		#endregion

		#region Additional Properties
		/// <summary>
		/// app
		/// </summary>
		[JsonProperty(PropertyName = "module")]
		public override string module
		{
			get { return "glsmobapp"; }
		}

		/// <summary>
		/// controller
		/// </summary>
		[JsonProperty(PropertyName = "controller")]
		public override string controller
		{
			get { return "gift"; }
		}

		/// <summary>
		/// operation
		/// </summary>
		[JsonProperty(PropertyName = "cmd")]
		public override string cmd
		{
			get { return "getImages"; }
		}

		/// <summary>
		/// images
		/// </summary>
		[JsonProperty(PropertyName = "images")]
		public List<string> images { get; set; }

		#endregion

		#region Additional Model Properties
		/// <summary>
		/// GetImageListHelper
		/// </summary>
		[JsonIgnore]
		public GetImageListHelper GetImageListHelper { get; set; }
		#endregion
	}
}
