/*
 * Messenger message with no payload beyond its sender.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace Brirodor.Core.Messages
{
    public class MapRefreshMessage : MvxMessage
    {
        public MapRefreshMessage(object sender) : base(sender)
        {
        }
    }
}
