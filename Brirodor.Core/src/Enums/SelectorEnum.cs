/*
 * Two selectable kinds, with ParcelShop as 0 and Parcellocker as 1.
 */
namespace Brirodor.Core.Enums
{
    public enum SelectorEnum
    {
        ParcelShop = 0,
        Parcellocker = 1
    }
}
