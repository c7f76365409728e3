/*
 * Six lowercase request kinds numbered 0 to 5, from date to parcellocker.
 */
namespace Brirodor.Core.Enums.ServiceEnum
{
    public enum ReqTypeEnum
    {
        date = 0,
        address = 1,
        pclshop = 2,
        refused = 3,
        deposit = 4,
        parcellocker = 5
    }
}
