/*
 * Messenger message with no payload, carrying only its sender.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace Brirodor.Core.Messages
{
    public class CloseLoginViewsMessage : MvxMessage
    {
        public CloseLoginViewsMessage(object sender)
            : base(sender)
        {
        }
    }
}
