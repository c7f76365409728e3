/*
 * Bundles the dialog, messenger, text-provider and network services, so a view model constructor
 * receives them as one argument.
 */
using Cirrious.MvvmCross.Plugins.JsonLocalisation;
using Cirrious.MvvmCross.Plugins.Messenger;


namespace Brirodor.Core.Services
{
    public interface IViewModelParams
    {
        IDialogService DialogService { get; }
        IMvxMessenger MessengerService { get; }
        IMvxTextProviderBuilder Builder { get; }
        INetworkService NetworkService { get; }
    }
}
