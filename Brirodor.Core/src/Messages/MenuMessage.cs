/*
 * Messenger message carrying a NavigationEnum and a DirectionEnum value. Both properties stay
 * publicly settable after construction, so any subscriber can change them.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using Brirodor.Core.Enums;

namespace Brirodor.Core.Messages
{
    public class MenuMessage : MvxMessage
    {
        public NavigationEnum Navigation { get; set; }

        public DirectionEnum Direction { get; set; }

        public MenuMessage(object sender, NavigationEnum navigation, DirectionEnum direction)
            : base(sender)
        {
            Navigation = navigation;
            Direction = direction;
        }
    }
}
