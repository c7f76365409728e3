/*
 * Messenger message with no payload beyond its sender.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace Brirodor.Core.Messages
{
    public class GiftMessage : MvxMessage
    {
        public GiftMessage(object sender)
            : base(sender)
        {
        }
    }
}
