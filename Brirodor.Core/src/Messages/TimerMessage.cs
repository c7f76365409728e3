/*
 * Messenger message carrying its sender and one settable boolean, IsDispose.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace Brirodor.Core.Messages
{
    public class TimerMessage : MvxMessage
    {
        public bool IsDispose { get; set; }

        public TimerMessage(object sender, bool isDispose)
            : base(sender)
        {
            IsDispose = isDispose;
        }
    }
}
