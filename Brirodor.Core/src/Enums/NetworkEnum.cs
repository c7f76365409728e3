/*
 * Connection states from INetworkService.CheckInternet; RegistrationViewModel treats None as
 * offline.
 */
namespace Brirodor.Core.Enums
{
    public enum NetworkEnum
    {
        Available = 0,
        None = 1,
        Mobile = 2,
        Wifi = 3
    }
}
