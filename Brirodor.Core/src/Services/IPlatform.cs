/*
 * Reports the running device as a PlatformEnum value.
 */
using Brirodor.Core.Enums;

namespace Brirodor.Core.Services
{
    public interface IPlatform
    {
        PlatformEnum ActivePlatform();
    }
}
