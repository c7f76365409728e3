/*
 * Shows shops on a Google map and in a list, on two pager pages, with a search box that
 * autocompletes shop names. As a plain support Fragment, it builds its own binding context from
 * DataContext to inflate a bound layout. The map arrives through OnMapReady, which sets the marker
 * icons and click handlers. ReloadMarkers rebuilds the markers from the view model's MapList and
 * keeps each marker paired with its shop id. Map taps, search picks and marker clicks all select a
 * shop through SelectedItemMapCommand. A messenger subscription refreshes the suggestions and the
 * markers when a MapRefreshMessage arrives.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Support.V4.View;
using Android.Graphics;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Gms.Maps;
using Java.Interop;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.BindingContext;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Droid.Fragging.Fragments;
using Cirrious.MvvmCross.Plugins.Messenger;
using SlidingMenuSharp;
using Brirodor.Core.Enums;
using Brirodor.Core.Messages;
using Brirodor.Core.Utils;
using Brirodor.Core.ViewModels.Bases;
using Brirodor.Core.ViewModels.DashboardViewModels;
using Brirodor.Core.ServiceModels.ModelItems;

namespace Brirodor.Android.Views.Fragments
{
	using Utils;

    public class MapSearchView : Fragment, IOnMapReadyCallback, IMvxProperties
    {
        /// <summary>
        /// Set from outside; the view model is reached only through the cast below.
        /// </summary>
        public MainViewModel DataContext { get; set; }

        /// <summary>
        /// Null whenever DataContext is not a MapSearchViewModel, and every later use dereferences
        /// it.
        /// </summary>
        private MapSearchViewModel ViewModel { get { return this.DataContext as MapSearchViewModel; } }

        private MvxSubscriptionToken _mapRefreshToken;
        /// <summary>
        /// Runs the delayed work on the UI thread, which is needed because it touches views and the
        /// map.
        /// </summary>
        private readonly Handler _mainHandler = new Handler(Looper.MainLooper);
        /// <summary>
        /// Pairs each marker on the map with its shop id. Marker clicks look it up by marker,
        /// search picks by shop id.
        /// </summary>
        private readonly List<Tuple<Marker, string>> _markerShopIds = new List<Tuple<Marker, string>>();

        private BitmapDescriptor _selectedIcon;
        private BitmapDescriptor _icon;
        private AutoCompleteTextView _searchTextView = null;
        private GoogleMap _googleMap;
        /// <summary>
        /// Keeps ReloadMarkers from running again while it is already clearing and adding markers.
        /// </summary>
        private bool _isMapWorking = false;
        /// <summary>
        /// The last marker highlighted. UnselectMarker resets its look but leaves this field set.
        /// </summary>
        private Marker _selectedMarker;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            base.OnCreateView(inflater, container, savedInstanceState);

            // Needed because this fragment is not an MvvmCross fragment, so binding inflation goes
            // through a helper owner built on DataContext.
            var bindingContextOwner = new BindingContextOwner(container.Context, inflater, this.DataContext);
            var mapView = bindingContextOwner.BindingInflate(Resource.Layout.MapSearchView, null);

            var searchButton = mapView.FindViewById<ImageButton>(Resource.Id.searchButton);
            var searchBox = mapView.FindViewById<RelativeLayout>(Resource.Id.searchBoxLayout);
            // The search box starts hidden, and the search button toggles it.
            searchBox.Visibility = ViewStates.Gone;

            searchButton.Click += (sender, args) =>
            {
                searchBox.Visibility = searchBox.Visibility == ViewStates.Gone
                    ? ViewStates.Visible
                    : ViewStates.Gone;
            };

            // The map fragment is added in code into the map container, as a child that goes with
            // this fragment, and OnMapReady runs once the map exists.
            var mapFragment = SupportMapFragment.NewInstance();
            var ft = this.ChildFragmentManager.BeginTransaction();
            ft.Add(Resource.Id.map, mapFragment);
            ft.Commit();

            mapFragment.GetMapAsync(this);

            var mapLabel = mapView.FindViewById<Button>(Resource.Id.mapLabel);
            var mapListLabel = mapView.FindViewById<Button>(Resource.Id.mapListLabel);
            var viewPager = mapView.FindViewById<ViewPager>(Resource.Id.viewPager);

            // Like the gifts pager, the pages are views already in the layout: the map container
            // and the list.
            viewPager.Adapter = new MapPagerAdapter();

            viewPager.PageSelected += delegate (object sender, ViewPager.PageSelectedEventArgs args)
            {
                if (args.Position == 0)
                {
                    mapListLabel.SetTextColor(Color.ParseColor("#80FFFFFF"));
                    mapLabel.SetTextColor(Color.ParseColor("#FFFFFF"));
                }
                else
                {
                    mapLabel.SetTextColor(Color.ParseColor("#80FFFFFF"));
                    mapListLabel.SetTextColor(Color.ParseColor("#FFFFFF"));

                    // Leaving the map page hides the shop details and removes the marker
                    // highlight.
                    ViewModel.IsVisibleDetails = false;

                    UnselectMarker();
                }
            };

            mapLabel.Click += delegate
            {
                viewPager.SetCurrentItem(0, true);
            };
            mapListLabel.Click += delegate
            {
                viewPager.SetCurrentItem(1, true);
            };

            _searchTextView = mapView.FindViewById<AutoCompleteTextView>(Resource.Id.mapEditText);

            // The suggestions are the shop names at the time the view is created;
            // UpdateSearchAdapter refreshes them later.
            var adapter = new ArrayAdapter<string>(this.Activity, Resource.Layout.SearchItem, GetShopNameList());
            _searchTextView.Adapter = adapter;
            _searchTextView.Click += (sender, args) =>
            {
                ViewModel.IsVisibleDetails = false;
            };

            _searchTextView.ItemClick += (sender, args) =>
            {
                var containedTextView = args.View as TextView;

                if (containedTextView != null)
                {
                    // Matches on the exact row text; if two shops share a name, the first one in
                    // MapList wins.
                    var shopItem = this.ViewModel.MapList.FirstOrDefault(item => item.Name == containedTextView.Text);
                    if (shopItem != null)
                    {
                        var inputMngr =
                            this.Activity.GetSystemService(Context.InputMethodService).JavaCast<InputMethodManager>();
                        // The keyboard is hidden first, and the selection runs 250 ms later on the
                        // main handler.
                        inputMngr.HideSoftInputFromWindow(_searchTextView.WindowToken, HideSoftInputFlags.None);

                        _mainHandler.PostDelayed(delegate
                        {
                            this.ViewModel.SelectedItemMapCommand.Execute(shopItem.pclshopid);
                            // A shop with no marker yet, for example before markers are loaded,
                            // is selected without moving the map.
                            MoveToSelectedMarker(_markerShopIds.Find(tuple => tuple.Item2 == shopItem.pclshopid)?.Item1);
                        }, 250);
                    }
                }
            };

            var spinner = mapView.FindViewById<MvxSpinner>(Resource.Id.spinner);
            spinner.ItemSelected += (sender, args) =>
            {
                // The spinner position indexes SelectorList, so the spinner has to show that list
                // in the same order.
                this.ViewModel.SelectedSelectorCommand.Execute(this.ViewModel.SelectorList[args.Position]);
            };

            // Subscribes only once; the token field keeps the subscription alive, because the
            // messenger holds only weak references by default. It refreshes the suggestions of the
            // search box the current view holds.
            if (_mapRefreshToken == null)
            {
                _mapRefreshToken = Mvx.Resolve<IMvxMessenger>().Subscribe<MapRefreshMessage>(message =>
                {
                    // Uses the adapter of the current search box, held in the field, not the one
                    // built when the subscription was made.
                    UpdateSearchAdapter((ArrayAdapter<string>)_searchTextView.Adapter);

                    // Markers are rebuilt one second after the message.
                    _mainHandler.PostDelayed(ReloadMarkers, 1000);
                });
            }

            return mapView;
        }

        /// <summary>
        /// Highlights one marker: resets the previous one, zooms the camera to level 13 on it,
        /// swaps in the selected icon and opens its info window. A null marker leaves everything as
        /// it was.
        /// </summary>
        private void MoveToSelectedMarker(Marker marker)
        {
            if (marker != null)
            {
                UnselectMarker();

                _selectedMarker = marker;

                _googleMap.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(marker.Position, 13));
                marker.SetIcon(_selectedIcon);

                marker.ShowInfoWindow();
            }
        }

        /// <summary>
        /// Replaces all suggestions with the current shop names and tells the view to redraw.
        /// </summary>
        private void UpdateSearchAdapter(ArrayAdapter<string> adapter)
        {
            adapter.Clear();
            adapter.AddAll(GetShopNameList());
            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Returns an empty list instead of null when MapList is null or empty, so the adapter
        /// always gets a list.
        /// </summary>
        private List<string> GetShopNameList()
        {
            if (!ViewModel.MapList.IsNullOrEmpty())
            {
                return ViewModel.MapList.Select(item => item.Name).ToList();
            }

            return new List<string>();
        }

        /// <summary>
        /// The coordinates come in as strings and are converted to doubles. The icon is _icon,
        /// which OnMapReady sets, so markers are only built after the map is ready.
        /// </summary>
        private MarkerOptions CreateMarker(string lat, string lng, string title)
        {
            var markerOptions = new MarkerOptions();
            markerOptions.SetPosition(new LatLng(lat.ConvertToDouble(), lng.ConvertToDouble()));
            markerOptions.SetTitle(title);
            markerOptions.InvokeIcon(_icon);
            return markerOptions;
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            _googleMap = googleMap;
            // Both icons are made here because they need the map services loaded; CreateMarker and
            // UnselectMarker rely on them.
            _selectedIcon = BitmapDescriptorFactory.FromResource(Resource.Drawable.MarkerMediumH);
            _icon = BitmapDescriptorFactory.FromResource(Resource.Drawable.MarkerMediumN);
            googleMap.UiSettings.ZoomControlsEnabled = true;
            googleMap.MyLocationEnabled = true;
            googleMap.UiSettings.MyLocationButtonEnabled = true;

            var builder = CameraPosition.InvokeBuilder();
            // Opens at zoom 12 on the position GetMyLatLng gives, one step wider than the zoom 13
            // used for a selected shop.
            builder.Target(this.Activity.GetMyLatLng()).Zoom(12);
            CameraUpdate update = CameraUpdateFactory.NewCameraPosition(builder.Build());
            googleMap.AnimateCamera(update);

            googleMap.MarkerClick += (sender, args) =>
            {
                // Matches the clicked marker to its shop by marker Id.
                var markerShopId = _markerShopIds.Find(tuple => tuple.Item1.Id == args.Marker.Id);
                if (markerShopId != null)
                {
                    ViewModel.SelectedItemMapCommand.Execute(markerShopId.Item2);
                    _mainHandler.PostDelayed(() => MoveToSelectedMarker(markerShopId.Item1), 250);

                    // Marked as handled so the map's own marker-click behaviour is skipped; the
                    // delayed MoveToSelectedMarker moves the camera and opens the info window
                    // instead. Markers without a shop fall back to that default behaviour.
                    args.Handled = true;
                    return;
                }

                args.Handled = false;
            };

            googleMap.MapClick += (sender, args) =>
            {
                // A tap on empty map clears the selected shop, the details, the highlight and the
                // search text.
                ViewModel.MapPclShop = null;
                ViewModel.IsVisibleDetails = false;

                UnselectMarker();

                _searchTextView.Text = string.Empty;
            };

            // The check is on MapSearchList, while ReloadMarkers draws from MapList. When it
            // passes, markers are loaded after a 2 × 1000 = 2000 ms delay.
            if (!ViewModel.MapSearchList.IsNullOrEmpty())
            {
                _mainHandler.PostDelayed(ReloadMarkers, 2 * 1000);
            }
        }

        /// <summary>
        /// Does nothing until the map exists. Otherwise it clears every marker and rebuilds them
        /// and the marker to shop id pairs from MapList, so earlier Marker references no longer
        /// refer to markers on the map.
        /// </summary>
        private void ReloadMarkers()
        {
            if (_googleMap != null && !_isMapWorking)
            {
                _isMapWorking = true;
                _googleMap.Clear();
                _markerShopIds.Clear();

                foreach (var mapItem in ViewModel.MapList)
                {
                    var marker = _googleMap.AddMarker(CreateMarker(mapItem.geolat, mapItem.geolng, mapItem.Name));
                    _markerShopIds.Add(new Tuple<Marker, string>(marker, mapItem.pclshopid));
                }

                _isMapWorking = false;
            }
        }

        /// <summary>
        /// Gives the highlighted marker back its normal icon and closes its info window.
        /// </summary>
        private void UnselectMarker()
        {
            if (_selectedMarker != null)
            {
                _selectedMarker.HideInfoWindow();
                _selectedMarker.SetIcon(_icon);
            }
        }

        /// <summary>
        /// Supplies an MvvmCross binding context to a plain fragment, with DataContext as the
        /// binding source.
        /// </summary>
        public class BindingContextOwner : IMvxBindingContextOwner
        {
            public IMvxBindingContext BindingContext { get; set; }

            public BindingContextOwner(Context context, LayoutInflater inflater, object dataContext)
            {
                IMvxLayoutInflater bindingInflater =
                    new Cirrious.MvvmCross.Droid.Fragging.Fragments.MvxSimpleLayoutInflater(inflater);

                this.BindingContext = new MvxAndroidBindingContext(context, bindingInflater, dataContext);
            }
        }

        /// <summary>
        /// Two-page adapter that returns the map and list views already in the layout instead of
        /// inflating new ones.
        /// </summary>
        private class MapPagerAdapter : PagerAdapter
        {
            public override bool IsViewFromObject(View view, Java.Lang.Object @object)
            {
                return view == @object as View;
            }

            public override int Count
            {
                get { return 2; }
            }

            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                int resId = 0;
                switch (position)
                {
                    case 0:
                        resId = Resource.Id.mapFragment;
                        break;
                    case 1:
                        resId = Resource.Id.listFragment;
                        break;
                }
                // As in the gifts pager, the view is only found in the container and not added to
                // it.
                return container.FindViewById(resId);
            }
        }
    }
}
