/*
 * Messenger message with no payload beyond its sender.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace Brirodor.Core.Messages
{
    public class CurrentBalanceMessage:MvxMessage
    {
        public CurrentBalanceMessage(object sender):base(sender)
        {
        }
    }
}
