/*
 * Holds four services given to its constructor and exposes each through a read-only property,
 * letting them travel together as one IViewModelParams value.
 */
using Cirrious.MvvmCross.Plugins.JsonLocalisation;
using Cirrious.MvvmCross.Plugins.Messenger;
using Brirodor.Core.Services;

namespace Brirodor.Core.Utils
{
    public class ViewModelParams : IViewModelParams
    {
        private readonly IDialogService _dialogService;
        private readonly IMvxMessenger _messengerService;
        private readonly IMvxTextProviderBuilder _builder;
        private readonly INetworkService _networkService;

        /// <summary>
        /// References are stored as passed without null checks, so a missing service only shows up
        /// when code uses the property returning it; the fields are readonly and never reassigned.
        /// </summary>
        public ViewModelParams(IDialogService dialogService,
            IMvxMessenger messenger,
            IMvxTextProviderBuilder builder, INetworkService networkService)
        {
            _dialogService = dialogService;
            _messengerService = messenger;
            _builder = builder;
            _networkService = networkService;
        }

        public IDialogService DialogService
        {
            get { return _dialogService; }
        }

        public IMvxMessenger MessengerService
        {
            get { return _messengerService; }
        }

        public IMvxTextProviderBuilder Builder
        {
            get { return _builder; }
        }

        public INetworkService NetworkService
        {
            get { return _networkService; }
        }
    }
}
