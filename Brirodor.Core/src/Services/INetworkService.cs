/*
 * Reports the current connection state as a NetworkEnum value.
 */
using Brirodor.Core.Enums;

namespace Brirodor.Core.Services
{
    public interface INetworkService
    {
        NetworkEnum CheckInternet();
    }
}
