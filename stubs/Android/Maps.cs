// Stand-in for Google Play services maps (Android.Gms.Maps): a map that keeps its markers and camera and raises its clicks; nothing is drawn.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; private set; }
        public double Longitude { get; private set; }
    }

    public class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(int resourceId)
        {
            ResourceId = resourceId;
        }

        internal int ResourceId { get; private set; }
    }

    public static class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId)
        {
            return new BitmapDescriptor(resourceId);
        }
    }

    public class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng position)
        {
            Position = position;
            return this;
        }

        public MarkerOptions SetTitle(string title)
        {
            Title = title;
            return this;
        }

        public MarkerOptions InvokeIcon(BitmapDescriptor icon)
        {
            Icon = icon;
            return this;
        }
    }

    public class Marker : Java.Lang.Object
    {
        private readonly GoogleMap _map;

        internal Marker(GoogleMap map, string id, MarkerOptions options)
        {
            _map = map;
            Id = id;
            Position = options.Position;
            Title = options.Title;
            Icon = options.Icon;
        }

        public string Id { get; private set; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public bool IsInfoWindowShown { get; private set; }
        internal BitmapDescriptor Icon { get; private set; }

        public void SetIcon(BitmapDescriptor icon)
        {
            Icon = icon;
        }

        public void ShowInfoWindow()
        {
            // Other markers' info windows stay open here; the maps library shows one info window
            // at a time.
            IsInfoWindowShown = true;
        }

        public void HideInfoWindow()
        {
            IsInfoWindowShown = false;
        }

        public void Remove()
        {
            _map.RemoveMarker(this);
        }
    }

    public class CameraPosition : Java.Lang.Object
    {
        public readonly LatLng Target;
        public readonly float Zoom;

        public CameraPosition(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public static Builder InvokeBuilder()
        {
            return new Builder();
        }

        public sealed class Builder : Java.Lang.Object
        {
            /// <summary>
            /// Build without Target still gives (0, 0) here; the maps library's builder has no
            /// default target, so Build fails.
            /// </summary>
            private LatLng _target = new LatLng(0, 0);
            private float _zoom;

            public Builder Target(LatLng location)
            {
                _target = location;
                return this;
            }

            public Builder Zoom(float zoom)
            {
                _zoom = zoom;
                return this;
            }

            public CameraPosition Build()
            {
                return new CameraPosition(_target, _zoom);
            }
        }
    }
}

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public class GoogleMapOptions : Java.Lang.Object
    {
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool ZoomControlsEnabled { get; set; }
        public bool MyLocationButtonEnabled { get; set; }
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(Func<CameraPosition, CameraPosition> move)
        {
            Move = move;
        }

        internal Func<CameraPosition, CameraPosition> Move { get; private set; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition)
        {
            return new CameraUpdate(current => cameraPosition);
        }

        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom)
        {
            return new CameraUpdate(current => new CameraPosition(latLng, zoom));
        }

        public static CameraUpdate NewLatLng(LatLng latLng)
        {
            return new CameraUpdate(current => new CameraPosition(latLng, current.Zoom));
        }
    }

    public class GoogleMap : Java.Lang.Object
    {
        private readonly List<Marker> _markers = new List<Marker>();
        private int _nextMarker;

        internal GoogleMap()
        {
            UiSettings = new UiSettings();
            CameraPosition = new CameraPosition(new LatLng(0, 0), 2);
        }

        public event EventHandler<MarkerClickEventArgs> MarkerClick;
        public event EventHandler<MapClickEventArgs> MapClick;

        public UiSettings UiSettings { get; private set; }
        public bool MyLocationEnabled { get; set; }
        public CameraPosition CameraPosition { get; private set; }

        internal IList<Marker> Markers
        {
            get { return _markers.ToArray(); }
        }

        public Marker AddMarker(MarkerOptions options)
        {
            var marker = new Marker(this, "m" + _nextMarker++, options);
            _markers.Add(marker);
            return marker;
        }

        public void Clear()
        {
            _markers.Clear();
        }

        public void MoveCamera(CameraUpdate update)
        {
            CameraPosition = update.Move(CameraPosition);
        }

        public void AnimateCamera(CameraUpdate update)
        {
            // Jumps straight to the new position; the maps library moves the camera over time.
            MoveCamera(update);
        }

        internal void RemoveMarker(Marker marker)
        {
            _markers.Remove(marker);
        }

        /// <summary>
        /// Raises MarkerClick; unless a handler handles it, the marker's info window opens and the
        /// camera centres on it.
        /// </summary>
        internal void PerformMarkerClick(Marker marker)
        {
            var args = new MarkerClickEventArgs(marker);
            var handler = MarkerClick;
            if (handler != null)
            {
                handler(this, args);
            }
            if (!args.Handled)
            {
                marker.ShowInfoWindow();
                MoveCamera(CameraUpdateFactory.NewLatLng(marker.Position));
            }
        }

        public class MarkerClickEventArgs : EventArgs
        {
            public MarkerClickEventArgs(Marker marker)
            {
                Marker = marker;
            }

            public Marker Marker { get; private set; }
            public bool Handled { get; set; }
        }

        public class MapClickEventArgs : EventArgs
        {
            public MapClickEventArgs(LatLng point)
            {
                Point = point;
            }

            public LatLng Point { get; private set; }
        }
    }

    public class MapView : FrameLayout
    {
        public MapView(Context context) : this(context, (IAttributeSet)null) { }
        /// <summary>
        /// The options are ignored here; the maps library applies them to the map.
        /// </summary>
        public MapView(Context context, GoogleMapOptions options) : this(context, (IAttributeSet)null) { }
        public MapView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public MapView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            Map = new GoogleMap();
        }

        protected MapView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
            Map = new GoogleMap();
        }

        internal MapView(Context context, GoogleMap map)
            : base(context)
        {
            Map = map;
        }

        internal GoogleMap Map { get; private set; }

        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            // Posts the map at once; the maps library's MapView gives it only after OnCreate has
            // been forwarded to the view.
            Looper.PostToMain(() => callback.OnMapReady(Map));
        }
    }

    /// <summary>
    /// A support fragment whose view is a MapView showing its map.
    /// </summary>
    public class SupportMapFragment : Android.Support.V4.App.Fragment
    {
        private readonly GoogleMap _map = new GoogleMap();

        public static SupportMapFragment NewInstance()
        {
            return new SupportMapFragment();
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return new MapView(inflater.Context, _map);
        }

        /// <summary>
        /// OnMapReady comes on the main thread after the current message.
        /// </summary>
        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            Looper.PostToMain(() => callback.OnMapReady(_map));
        }
    }
}
