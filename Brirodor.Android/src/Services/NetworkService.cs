using Android.App;
using Android.Content;
using Android.Net;
using Brirodor.Core.Enums;
using Brirodor.Core.Services;

namespace Brirodor.Android.Services
{
    /// <summary>
    /// Available while the device has a connected network, None otherwise.
    /// </summary>
    public class NetworkService : INetworkService
    {
        public NetworkEnum CheckInternet()
        {
            var manager = (ConnectivityManager)Application.Context.GetSystemService(Context.ConnectivityService);
            var network = manager.ActiveNetworkInfo;
            return network != null && network.IsConnected ? NetworkEnum.Available : NetworkEnum.None;
        }
    }
}
