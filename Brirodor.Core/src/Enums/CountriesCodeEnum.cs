/*
 * Seven two-letter codes numbered 0 to 6, from HU through EN.
 */
namespace Brirodor.Core.Enums
{
    public enum CountriesCodeEnum
    {
        HU = 0,
        SK = 1,
        CZ = 2,
        HR = 3, //Croatia
        SI = 4, //Slovenia
        RO = 5, //Romania
        EN = 6
    }
}
