/*
 * Platforms that IPlatform can report: Android, Ios and WindowsPhone.
 */
namespace Brirodor.Core.Enums
{
    public enum PlatformEnum
    {
        Android = 0,
        Ios = 1,
        WindowsPhone = 2
    }
}
