/*
 * Two navigation states, with Open as 0 and Close as 1.
 */
namespace Brirodor.Core.Enums
{
    public enum NavigationEnum
    {
        Open = 0,
        Close = 1
    }
}
