/*
 * Messenger message with no payload, carrying only its sender.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace Brirodor.Core.Messages
{
    public class FromParcelMessage : MvxMessage
    {
        public FromParcelMessage(object sender)
            : base(sender)
        {
        }
    }
}
