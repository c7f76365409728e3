/*
 * Messenger message whose name is held in a public field, not a property.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace Brirodor.Core.Messages
{
    public class iOSCellInfoToViewMessage : MvxMessage
    {
        public string Name;

        public iOSCellInfoToViewMessage(object sender, string name)
            : base(sender)
        {
            Name = name;
        }
    }
}
