/*
 * Backs the track-and-trace details popup. Init turns the serialized tt argument into a TtData
 * exposed through TrackTraceItem. Cancelling only closes the popup and publishes no message.
 */
using System.Threading.Tasks;
using Brirodor.Core.Enums;
using Brirodor.Core.Messages;
using Brirodor.Core.ServiceModels.ModelItems;
using Brirodor.Core.ServiceModels.Response;
using Brirodor.Core.Services;
using Brirodor.Core.ViewModels.Bases;
using Cirrious.MvvmCross.ViewModels;
using Newtonsoft.Json;
namespace Brirodor.Core.ViewModels.PopupViewModels
{
	public class DetailsTrackAndTraceViewModel : MainViewModel
    {
        private ParcelItem _parcel;
        private TtData _trackTraceItem;

        public DetailsTrackAndTraceViewModel(IViewModelParams param) : base(param)

        {
            SetLanguage(param);
        }


        #region Init
        public void Init(string tt)
        {
            // On iOS a placeholder item with blank strings and direction 1 is bound first, so the
            // view has a non-null item until deserialization finishes.
            if (CurrentPlatform==PlatformEnum.Ios)
            {
                TrackTraceItem = new TtData { pclid =" ",clientref = " ",direction = 1,weight=" "};
            }

            // Deserialization runs on a thread-pool thread, so Init returns before TrackTraceItem
            // is set, and its change notification is raised off the calling thread. An empty tt
            // replaces any placeholder with null.
            Task.Run(() => TrackTraceItem = string.IsNullOrEmpty(tt) ? null : JsonConvert.DeserializeObject<TtData>(tt));
        }


        #endregion Init

		#region Commands

		public MvxCommand CancelCommand
		{
			get { return new MvxCommand(CancelExecute); }
		}
		private void CancelExecute()
		{
			Close(this);
		}

		#endregion Commands

		#region Properties

        public ParcelItem Parcel
        {
            get { return _parcel; }
            set
            {
                _parcel = value;
                RaisePropertyChanged(() => Parcel);
            }
        }

        public TtData TrackTraceItem
        {
            get { return _trackTraceItem; }
            set
            {
                _trackTraceItem = value;
                RaisePropertyChanged(() => TrackTraceItem);
            }
        }
		#endregion properties
	}
}
