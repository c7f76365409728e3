/*
 * Reports Android as the running platform so shared code can branch on it.
 */
using Brirodor.Core.Enums;
using Brirodor.Core.Services;

namespace Brirodor.Android.Services
{
    public class Platform : IPlatform
    {
        public PlatformEnum ActivePlatform()
        {
            return PlatformEnum.Android;
        }
    }
}
