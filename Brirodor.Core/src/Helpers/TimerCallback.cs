/*
 * A delegate that takes one object state and returns nothing, visible only inside this assembly.
 */
namespace Brirodor.Core.Helpers
{
    internal delegate void TimerCallback(object state);
}
