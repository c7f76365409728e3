/*
 * Messenger message carrying a view model Type and a menu index. Both properties stay publicly
 * settable after construction, so any subscriber can change them.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using System;

namespace Brirodor.Core.Messages
{
    public class MenuItemSelectedMessage : MvxMessage
    {
        public Type ViewModelType { get; set; }

        public int MenuIndex { get; set; }

        public MenuItemSelectedMessage(object sender, Type viewModelType, int menuIndex)
            : base(sender)
        {
            ViewModelType = viewModelType;
            MenuIndex = menuIndex;
        }
    }
}
