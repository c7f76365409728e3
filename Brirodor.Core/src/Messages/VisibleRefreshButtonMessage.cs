/*
 * Messenger message carrying its sender and one settable boolean, IsVisible.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace Brirodor.Core.Messages
{
    public class VisibleRefreshButtonMessage : MvxMessage
    {
        public bool IsVisible { get; set; }

        public VisibleRefreshButtonMessage(object sender, bool isVisible) : base(sender)
        {
            IsVisible = isVisible;
        }
    }
}
