/*
 * Portrait activity tied to DetailsTrackAndTraceViewModel that inflates the track-and-trace
 * details layout.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Cirrious.MvvmCross.Droid.Views;
using Brirodor.Core.ViewModels.PopupViewModels;

namespace Brirodor.Android.Views
{
	[Activity(ScreenOrientation = ScreenOrientation.Portrait)]
	public class DetailsTrackAndTraceView : MvxActivity<DetailsTrackAndTraceViewModel>
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView(Resource.Layout.DetailsTrackAndTraceView);
		}
	}
}
