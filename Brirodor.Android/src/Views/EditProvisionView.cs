/*
 * Drives the provision editing screen in one of two modes, chosen once from the view model when
 * the activity is created: a date spinner, or a map search. The map search has a two-page pager
 * (map and list), an autocomplete shop search and a marker map. The map arrives asynchronously
 * through OnMapReady, which stores the map and the marker icons that all later marker work depends
 * on. A refresh message from the messenger rebuilds both the autocomplete names and the markers.
 * Marker taps, search picks and map taps all go through the shared marker-to-shop-id list to
 * select or clear a shop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Cirrious.CrossCore;
using Cirrious.MvvmCross.Binding.Droid.Views;
using Cirrious.MvvmCross.Droid.Fragging;
using Cirrious.MvvmCross.Plugins.Messenger;
using Brirodor.Android.Utils;
using Brirodor.Core.Enums;
using Brirodor.Core.Messages;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.ViewModels.PopupViewModels;

namespace Brirodor.Android.Views
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait)]
    public class EditProvisionView : MvxFragmentActivity, IOnMapReadyCallback
    {
        private readonly Handler _mainHandler = new Handler(Looper.MainLooper);
        /// <summary>
        /// Pairs each marker on the map with the shop id it was built from. Marker taps and search
        /// picks look a shop up here, and ReloadMarkers clears this list together with the map so
        /// no entry points at a removed marker.
        /// </summary>
        private readonly List<Tuple<Marker, string>> _markerShopIds = new List<Tuple<Marker, string>>();
        
        /// <summary>
        /// Both icons stay null until OnMapReady loads them; selecting or unselecting a marker
        /// swaps it between these two.
        /// </summary>
        private BitmapDescriptor _selectedIcon;
        private BitmapDescriptor _icon;

        private AutoCompleteTextView _searchTextView;
        private GoogleMap _googleMap;

        /// <summary>
        /// True only while ReloadMarkers is adding markers; a reload that starts during that time
        /// returns without touching the map.
        /// </summary>
        private bool _isMapWorking;
        private MvxSubscriptionToken _mapRefreshToken;

        /// <summary>
        /// Null if the data context is not an EditProvisionViewModel.
        /// </summary>
        private EditProvisionViewModel Model { get { return DataContext as EditProvisionViewModel; } }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            
            SetContentView(Resource.Layout.edit_provision_view);
            // Only one branch is wired for the life of the activity; the views of the other mode
            // get no handlers.
            if (Model.Provision.IsMapSearch)
            {
                InitMapDatas();
            }
            else
            {
                var dateSpinner = FindViewById<Spinner>(Resource.Id.dateSpinner);
                dateSpinner.ItemSelected += (sender, args) =>
                {
                    if (args != null)
                    {
                        // The spinner position indexes DateList directly, so the spinner's items
                        // must keep the same order as that list.
                        Model.SelectedDateCommand.Execute(Model.DateList[args.Position]);
                    }
                };
            }
        }

        private void InitMapDatas()
        {
            var openMapSearchBtn = FindViewById<ImageButton>(Resource.Id.searchIcon);
            var searchBox = FindViewById<RelativeLayout>(Resource.Id.searchBox);

            // The search box starts hidden, and the search icon toggles it between hidden and
            // visible.
            searchBox.Visibility = ViewStates.Gone;

            openMapSearchBtn.Click += (sender, args) => { searchBox.Visibility = searchBox.Visibility == ViewStates.Gone ? ViewStates.Visible : ViewStates.Gone; };

            var fragment = SupportMapFragment.NewInstance();
            var transaction = SupportFragmentManager.BeginTransaction();

            transaction.Add(Resource.Id.map, fragment);
            transaction.Commit();
            
            // The map is not ready on return; until OnMapReady runs, _googleMap is null and
            // ReloadMarkers does nothing.
            fragment.GetMapAsync(this);

            var mapLabel = FindViewById<Button>(Resource.Id.mapLabel);
            var mapListLabel = FindViewById<Button>(Resource.Id.mapListLabel);
            var viewPager = FindViewById<ViewPager>(Resource.Id.contentPager);
            
            viewPager.Adapter = new MapPagerAdapter ();
            viewPager.PageSelected += (sender, args) =>
            {
                // Page 0 is the map and page 1 the list: the active label gets opaque white and
                // the other half-transparent white. Leaving the map also hides the details and
                // resets every marker's icon and info window.
                if (args.Position == 0)
                {
                    mapListLabel.SetTextColor(Color.ParseColor("#80FFFFFF"));
                    mapLabel.SetTextColor(Color.ParseColor("#FFFFFF"));
                }
                else
                {
                    mapLabel.SetTextColor(Color.ParseColor("#80FFFFFF"));
                    mapListLabel.SetTextColor(Color.ParseColor("#FFFFFF"));
                    Model.IsVisibleDetails = false;
                    if (_markerShopIds != null)
                    {
                        UnselectMarkers(_markerShopIds.ConvertAll(input => input.Item1));
                    }
                }
            };

            mapLabel.Click += (sender, args) => viewPager.SetCurrentItem(0, true);
            mapListLabel.Click += (sender, args) => viewPager.SetCurrentItem(1, true);

            _searchTextView = FindViewById<AutoCompleteTextView>(Resource.Id.searchTextView);
            // Suggestions come from the names in MapList, while markers come from MapSearchList,
            // so a suggested shop may have no marker.
            var adapter = new ArrayAdapter<string>(this, Resource.Layout.autocomplete_listitemt, GetShopNameList());
            _searchTextView.Adapter = adapter;
            _searchTextView.Click += (sender, args) => Model.IsVisibleDetails = false;
            _searchTextView.ItemClick += (sender, args) =>
            {
                if (args.View is TextView)
                {
                    var containedTextView = args.View as TextView;
                    // The pick is matched back to a shop by its displayed name, so when two shops
                    // share a name the first one in MapList wins.
                    var shopItem = Model.MapList.FirstOrDefault(item => item.Name == containedTextView.Text);
                    if (shopItem != null)
                    {
                        var imm = GetSystemService(InputMethodService).JavaCast<InputMethodManager>();
                        imm.HideSoftInputFromWindow(_searchTextView.WindowToken, HideSoftInputFlags.None);
                        // The 250 ms wait lets the keyboard close before the map moves. A shop
                        // with no marker yet is selected without moving the map.
                        _mainHandler.PostDelayed(() =>
                        {
                            Model.SelectedItemMapCommand.Execute(shopItem.pclshopid);
                            MoveToSelectedMarker(_markerShopIds.Find(tuple => tuple.Item2 == shopItem.pclshopid)?.Item1);
                        }, 250);
                    }
                }
            };

            var selectorSpinner = FindViewById<MvxSpinner>(Resource.Id.selectorSpinner);
            // As with the date spinner, the position indexes SelectorList directly, so the item
            // order must match that list.
            selectorSpinner.ItemSelected += (sender, args) => Model.SelectedSelectorCommand.Execute(Model.SelectorList[args.Position]);

            // Subscribes only once; the token must be kept in the field or the messenger's weak
            // subscription can be collected. The message comes on the service callback's thread, so
            // the map work is moved to the UI thread.
            if (_mapRefreshToken == null)
            {
                _mapRefreshToken = Mvx.Resolve<IMvxMessenger>().Subscribe<ProvisionMapRefreshMessage>(message => RunOnUiThread(() =>
                {
                    UpdateSearchAdapter(adapter);
                    ReloadMarkers();
                }));
            }
        }

        /// <summary>
        /// Clears every highlight first. After 250 ms it gives the chosen marker the selected icon,
        /// opens its info window and animates the camera to it at zoom 13. A null marker is
        /// ignored.
        /// </summary>
        private void MoveToSelectedMarker(Marker marker)
        {
            if (marker != null)
            {
                UnselectMarkers(_markerShopIds.ConvertAll(input => input.Item1));
                _mainHandler.PostDelayed(() =>
                {
                    marker.SetIcon(_selectedIcon);
                    marker.ShowInfoWindow();
                    _googleMap.AnimateCamera(CameraUpdateFactory.NewLatLngZoom(marker.Position, 13));
                }, 250);
            }
        }

        /// <summary>
        /// Refills the adapter already attached to the search view in place, so the suggestions
        /// show the new names without a new adapter.
        /// </summary>
        private void UpdateSearchAdapter(ArrayAdapter<string> adapter)
        {
            adapter.Clear();
            adapter.AddAll(GetShopNameList());
            adapter.NotifyDataSetChanged();
        }

        private List<string> GetShopNameList ()
        {
            // Returns an empty list rather than null when MapList is null or empty, so the adapter
            // always gets a list.
            if (!Model.MapList.IsNullOrEmpty())
            {
                return Model.MapList.Select(item => item.Name).ToList();
            }
            return new List<string>();
        }

        private MarkerOptions CreateMarker(string lat, string lng, string title)
        {
            var options = new MarkerOptions();
            // Coordinates arrive as strings and go through ConvertToDouble before the LatLng is
            // built.
            options.SetPosition(new LatLng(lat.ConvertToDouble(), lng.ConvertToDouble()));
            options.SetTitle(title);
            options.InvokeIcon(_icon);
            return options;
        }

        /// <summary>
        /// Stores the map and loads both icons before any marker can be built. It then enables zoom
        /// and location controls and animates the camera to the device position from GetMyLatLng at
        /// zoom 12.
        /// </summary>
        public void OnMapReady(GoogleMap googleMap)
        {
            _googleMap = googleMap;
            _selectedIcon = BitmapDescriptorFactory.FromResource(Resource.Drawable.marker_map_selected);
            _icon = BitmapDescriptorFactory.FromResource(Resource.Drawable.marker_map);

            googleMap.UiSettings.ZoomControlsEnabled = true;
            googleMap.MyLocationEnabled = true;
            googleMap.UiSettings.MyLocationButtonEnabled = true;

            var builder = CameraPosition.InvokeBuilder();
            builder.Target(this.GetMyLatLng()).Zoom(12);
            var update = CameraUpdateFactory.NewCameraPosition(builder.Build());
            googleMap.AnimateCamera(update);

            // Setting Handled to true for a known marker suppresses the map's default tap
            // behaviour, so the camera move and info window come only from MoveToSelectedMarker.
            // Markers not in the list keep the default behaviour.
            googleMap.MarkerClick += (sender, args) =>
            {
                var markerShopId = _markerShopIds.Find(tuple => tuple.Item1.Id == args.Marker.Id);
                if (markerShopId != null)
                {
                    Model.SelectedItemMapCommand.Execute(markerShopId.Item2);
                    MoveToSelectedMarker(markerShopId.Item1);
                    args.Handled = true;
                }
                else
                {
                    args.Handled = false;
                }
            };
            // A tap on empty map clears the selected shop, the details panel, every marker
            // highlight and the search text.
            googleMap.MapClick += (sender, args) =>
            {
                Model.MapPclShop = null;
                Model.IsVisibleDetails = false;
                UnselectMarkers(_markerShopIds.ConvertAll(input => input.Item1));
                _searchTextView.Text = string.Empty;
            };
        }
        
        /// <summary>
        /// Redraws all markers from MapSearchList. It is called only from the refresh message, so
        /// markers appear only after a refresh that arrives once the map is ready.
        /// </summary>
        private void ReloadMarkers()
        {
            if (_googleMap != null && !_isMapWorking)
            {
                _isMapWorking = true;
                _googleMap.Clear();
                _markerShopIds.Clear();
                foreach (var shop in Model.MapSearchList)
                {
                    var marker = _googleMap.AddMarker(CreateMarker(shop.geolat, shop.geolng, shop.Name));
                    _markerShopIds.Add(new Tuple<Marker, string>(marker, shop.pclshopid));
                }
                _isMapWorking = false;
            }
        }

        private void UnselectMarkers(IList<Marker> markers)
        {
            // A null or empty list returns early without touching any marker.
            if (markers.IsNullOrEmpty())
            {
                return;
            }
            foreach (var marker in markers)
            {
                marker.HideInfoWindow();
                marker.SetIcon(_icon);
            }
        }

        /// <summary>
        /// Serves the two pages that already exist in the layout. InstantiateItem looks up the map
        /// or list layout inside the pager instead of inflating one, and IsViewFromObject matches
        /// by reference.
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
                var resId = 0;
                // Count is 2, so only positions 0 and 1 reach this switch.
                switch (position)
                {
                    case 0:
                        resId = Resource.Id.mapLayout;
                        break;
                    case 1:
                        resId = Resource.Id.listLayout;
                        break;
                }
                return container.FindViewById(resId);
            }
        }
    }
}
