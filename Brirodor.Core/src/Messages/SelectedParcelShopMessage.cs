/*
 * Messenger message that holds the PclShopItem given to its constructor; the property stays
 * publicly settable afterwards.
 */
using Cirrious.MvvmCross.Plugins.Messenger;
using Brirodor.Core.ServiceModels.ModelItems;

namespace Brirodor.Core.Messages
{
    public class SelectedParcelShopMessage : MvxMessage
    {
        public PclShopItem PclShop { get; set; }

        public SelectedParcelShopMessage(object sender, PclShopItem pclShop)
            : base(sender)
        {
            PclShop = pclShop;
        }
    }
}
