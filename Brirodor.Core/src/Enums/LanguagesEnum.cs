/*
 * Seven language codes numbered 0 to 6, with the same names and values as CountriesCodeEnum.
 */
namespace Brirodor.Core.Enums
{
    public enum LanguagesEnum
    {
        HU = 0,
        SK = 1,
        CZ = 2,
        HR = 3,
        SI = 4,
        RO = 5,
        EN = 6
    }
}
