/*
 * Activity locked to portrait that only inflates the provisions details layout.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Cirrious.MvvmCross.Droid.Fragging;

namespace Brirodor.Android.Views
{
	[Activity(ScreenOrientation = ScreenOrientation.Portrait)]
	public class DetailsProvisionsView : MvxFragmentActivity
	{
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			SetContentView (Resource.Layout.DetailsProvisionsView);
		}
	}
}
