/*
 * Messenger message carrying its sender and a name string, which can be set only in the
 * constructor.
 */
using Cirrious.MvvmCross.Plugins.Messenger;

namespace Brirodor.Core.Messages
{
    public class AndroidItemToViewMessage : MvxMessage
    {
        public string Name { get; private set; }

        public AndroidItemToViewMessage(object sender, string name)
            : base(sender)
        {
            Name = name;
        }
    }
}
