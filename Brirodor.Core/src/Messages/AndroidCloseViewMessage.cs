/*
 * Messenger message with no payload, carrying only its sender.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace Brirodor.Core.Messages
{
    public class AndroidCloseViewMessage : MvxMessage
    {
        public AndroidCloseViewMessage(object sender)
            : base(sender)
        {
        }
    }
}
