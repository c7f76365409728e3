/*
 * Builds the side menu as a fixed list of 19 items and turns taps on them into messenger messages
 * that the rest of the app reacts to. The constructor fills MenuItems, subscribes to email refresh
 * messages and copies the saved user's email into Email. A tap goes through ListItemClick to
 * ListItemClickExecute, which picks what to publish from the item's MenuIndex, not from its title.
 * MenuIndex values are both list positions and the keys of the switch and the header check, so
 * reordering the list means changing those numbers too.
 */
using System;
using System.Collections.Generic;
using Cirrious.MvvmCross.ViewModels;
using Brirodor.Core.Services;
using Brirodor.Core.Models;
using Brirodor.Core.Messages;
using Cirrious.MvvmCross.Plugins.Messenger;
using Brirodor.Core.Enums;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using System.Linq;
using Brirodor.Core.ViewModels.Bases;

namespace Brirodor.Core.ViewModels.DashboardViewModels
{
    /// <summary>
    /// MessengerService, Settings and SharedTextSource come from MainViewModel and are read inside
    /// the constructor body, so the base constructor must leave them usable.
    /// </summary>
    public class MenuViewModel : MainViewModel
    {
        public MenuViewModel (IViewModelParams param) : base(param)
        {
            // The menu is filled first because ListItemClickExecute calls Last() on the list,
            // which throws InvalidOperationException on an empty one.
            InitializeMenu ();

            // The token is kept in a field because the MvvmCross messenger holds subscriptions
            // weakly by default through their token. A refresh message re-reads the email from
            // Settings and ignores the message contents.
            _refreshToken = MessengerService.Subscribe<RefreshEmailMessage>(message =>
                {
                    Email = Settings.SaveUser.Email;
                });

            // Gives Email its first value, before any refresh message can arrive.
            Email = Settings.SaveUser.Email;
        }

        /// <summary>
        /// All 19 items use DashboardViewModel as ViewModelType, so a selection message carries the
        /// same type for every entry and only MenuIndex tells them apart. The headers at 1, 6 and 9
        /// have MenuTitle true and IsSelectable false, and the entries under each header have
        /// MenuTitle false.
        /// </summary>
        private void InitializeMenu()
        {
            var items = new List<MenuItem> ();


            items.Add(new MenuItem{Title = SharedTextSource.GetText("NewsMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = true,MenuIndex = 0, IsSelectable = true});

            // A group header; ListItemClickExecute also skips it, but by its index and not by
            // IsSelectable.
            items.Add(new MenuItem{Title = SharedTextSource.GetText("AccountHeader"), ViewModelType = typeof(DashboardViewModel), MenuTitle = true,MenuIndex = 1, IsSelectable = false});
            items.Add(new MenuItem{Title = SharedTextSource.GetText("AccountMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = false,MenuIndex = 2, IsSelectable = true});
            items.Add(new MenuItem{Title = SharedTextSource.GetText("CurrentBalanceMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = false,MenuIndex = 3, IsSelectable = true});
            items.Add(new MenuItem{Title = SharedTextSource.GetText("AddressMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = false,MenuIndex = 4, IsSelectable = true});
            items.Add(new MenuItem{Title = SharedTextSource.GetText("AllowAccountMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = false,MenuIndex = 5, IsSelectable = true});

            items.Add(new MenuItem{Title = SharedTextSource.GetText("GiftsHeader"), ViewModelType = typeof(DashboardViewModel), MenuTitle = true,MenuIndex = 6, IsSelectable = false});
            items.Add(new MenuItem{Title = SharedTextSource.GetText("GiftsMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = false,MenuIndex = 7, IsSelectable = true});
            items.Add(new MenuItem{Title = SharedTextSource.GetText("OrdersGiftMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = false,MenuIndex = 8, IsSelectable = true});

            items.Add(new MenuItem{Title = SharedTextSource.GetText("ParcelHeader"), ViewModelType = typeof(DashboardViewModel), MenuTitle = true,MenuIndex = 9, IsSelectable = false});
            items.Add(new MenuItem{Title = SharedTextSource.GetText("FromParcelMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = false,MenuIndex = 10, IsSelectable = true});
            items.Add(new MenuItem{Title = SharedTextSource.GetText("ToParcelMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = false,MenuIndex = 11, IsSelectable = true});

            // From here on every entry is top level again (MenuTitle true), with no header above
            // it.
            items.Add(new MenuItem{Title = SharedTextSource.GetText("MapSearchMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = true,MenuIndex = 12, IsSelectable = true});
            items.Add(new MenuItem{Title = SharedTextSource.GetText("ShippingCalculatorMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = true,MenuIndex = 13, IsSelectable = true});
            items.Add(new MenuItem{Title = SharedTextSource.GetText("ProvisionsMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = true,MenuIndex = 14, IsSelectable = true});
            items.Add(new MenuItem{Title = SharedTextSource.GetText("TrackAndTraceMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = true,MenuIndex = 15, IsSelectable = true});
            items.Add(new MenuItem{Title = SharedTextSource.GetText("ContactMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = true,MenuIndex = 16, IsSelectable = true});
            items.Add(new MenuItem{Title = SharedTextSource.GetText("HelpMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = true,MenuIndex = 17, IsSelectable = true});

            // Logout must stay the last item, because ListItemClickExecute recognises it by
            // comparing against the last item's MenuIndex rather than against 18.
            items.Add(new MenuItem{Title = SharedTextSource.GetText("LogOutMenuText"), ViewModelType = typeof(DashboardViewModel), MenuTitle = true,MenuIndex = 18, IsSelectable = true});

            // Assigned through the property so the bound view gets a change notification.
            MenuItems = items;
        }


        #region List item click command

        /// <summary>
        /// Every read builds a new MvxCommand around ListItemClickExecute, which receives the
        /// tapped MenuItem as the command parameter.
        /// </summary>
        public MvxCommand<MenuItem> ListItemClick {
            get {
                return new MvxCommand<MenuItem> (ListItemClickExecute);
            }
        }


        /// <summary>
        /// item must not be null, because its MenuIndex is read before anything else.
        /// </summary>
        private void ListItemClickExecute(MenuItem item)
        {
            // When the last item is tapped, only the logout runs. No selection or
            // close message is published for it.
            if (item.MenuIndex == _menuItems.Last().MenuIndex) {
                LogoutAreYouSure ();
            }
            else
            {
                // Only indices 2, 3, 4, 7, 8, 10, 11, 12, 14 and 15 have their own message.
                // Indices 0, 5, 13, 16 and 17 match no case, so they get only the selection and
                // close messages below. For example, tapping index 13 publishes
                // MenuItemSelectedMessage with 13 and then the close message.
                switch (item.MenuIndex)
                {
                    case 2:
                        MessengerService.Publish(new AccountMessage(this));
                        break;

                    case 3:
                        MessengerService.Publish(new CurrentBalanceMessage(this));
                        break;
                        
                    case 4:
                        MessengerService.Publish(new AddressMessage(this));
                        break;

                    case 7:
                        MessengerService.Publish(new GiftMessage(this));
                        break;

                    case 8:
                        MessengerService.Publish(new OrderGiftMessage(this));
                        break;

                    case 10:
                        MessengerService.Publish(new FromParcelMessage(this));
                        break;

                    case 11:
                        MessengerService.Publish(new ToParcelMessage(this));
                        break;

                    case 12:
                        MessengerService.Publish(new MapSearchMessage(this));
                        break;

                    case 14:
                        MessengerService.Publish(new ProvisionMessage(this));
                        break;

                    case 15:
                        MessengerService.Publish(new TrackAndTraceMessage(this));
                        break;
                }

                // A header tap (1, 6 or 9) publishes nothing at all. Every other non-logout tap
                // reports the selection with its type and index first, and only then asks for the
                // menu to close to the right.
                if (item.MenuIndex != 1 && item.MenuIndex != 6 && item.MenuIndex != 9)
                {
                    MessengerService.Publish(new MenuItemSelectedMessage(this, item.ViewModelType, item.MenuIndex));
                    MessengerService.Publish(new MenuMessage(this, NavigationEnum.Close, DirectionEnum.Right));
                }
            }
        }

        #endregion

        #region Inicialize ViewModel Properties

        /// <summary>
        /// Raises a change notification on every set, even when the new value equals the old one.
        /// </summary>
        public string MenuText {
            get { return _menuText; }
            set {
                _menuText = value;
                RaisePropertyChanged (() => MenuText);
            }
        }

        public string SettingsText {
            get { 
                return _settingsText; 
            }
            set { 
                _settingsText = value; 
                RaisePropertyChanged (() => SettingsText);
            }
        }

        public List<MenuItem> MenuItems {
            get {
                return _menuItems;
            }
            set {
                _menuItems = value;
                RaisePropertyChanged (()=> MenuItems);
            }
        }

        /// <summary>
        /// Computed on every read from the saved user and upper-cased with the current culture, so
        /// Settings.SaveUser and its UserName must not be null. Unlike Email, it raises no change
        /// notification.
        /// </summary>
        public string UserName
        {
            get
            {
                return Settings.SaveUser.UserName.ToUpper();
            }
        }

        /// <summary>
        /// Kept in a field rather than read from Settings, so it changes only in the constructor
        /// and on a RefreshEmailMessage.
        /// </summary>
        public string Email
        {
            get
            {
                return _email;
            }
            set
            {
                _email = value;
                RaisePropertyChanged(() => Email);
            }
        }

        #endregion

        #region Privates
         
        /// <summary>
        /// Keeps the RefreshEmailMessage subscription alive for as long as this view model exists.
        /// </summary>
        private MvxSubscriptionToken _refreshToken;
        private string _menuText;
        private string _settingsText; 
        private List<MenuItem> _menuItems;
        private string _email;
        
        #endregion
    }

}
