/*
 * Exposes the Google Maps MapView under this namespace with each base constructor passed straight
 * through, so layouts and code can create it. The IntPtr constructor lets the runtime wrap an
 * existing Java instance.
 */
using System;
using Android.Content;
using Android.Gms.Maps;
using Android.Runtime;
using Android.Util;

namespace Brirodor.Android.Views.CustomViews
{
	public class MapView: global::Android.Gms.Maps.MapView
	{
		protected MapView (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer)
		{
		}

		public MapView (Context context, GoogleMapOptions options): base (context, options)
		{
		}

		public MapView (Context context, IAttributeSet attrs, int defStyle): base (context, attrs, defStyle)
		{
		}

		public MapView (Context context, IAttributeSet attrs): base (context, attrs)
		{
		}

		public MapView (Context context): base (context)
		{
		}
	}
}
