/*
 * Gives every web-service operation its own typed method. Each method builds a request object from
 * its helper and sends it through the one generic Post. The two configuration calls go to
 * BootstrapUrl or to an address passed in, and every other call goes to Settings.SaveUrl.
 * Settings.SaveUrl must therefore already hold the service address before any account, parcel,
 * delivery-change or gift call is made. Each reply is decoded as a BaseResponse of the data type
 * named in the callback. GetFdsPclsAccordingToType picks that type at run time.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Brirodor.Core.Enums.ServiceEnum;
using Brirodor.Core.ServiceModels.Bases;
using Brirodor.Core.ServiceModels.Request;
using Brirodor.Core.ServiceModels.Response;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brirodor.Core.Services
{
    /// <summary>
    /// The app's client of its web service. Every call posts its request as JSON and calls back
    /// once, off the UI thread: (true, data, null) on success, (false, null, errordesc) on an error
    /// reply, and (false, null, the exception's message) when the call itself fails.
    /// </summary>
    public class BrirodorService
    {
        /// <summary>
        /// A single client is shared by every call and never disposed, so all requests run under
        /// its default timeout. A timeout or a network error ends in Post's catch and reaches the
        /// callback as a failure message.
        /// </summary>
        private static readonly HttpClient Client = new HttpClient();

        /// <summary>
        /// The address SaveUrl asks for the configuration before any country's service address is
        /// known; the app hands it in at start.
        /// </summary>
        public string BootstrapUrl { get; set; }

        #region Configuration

        /// <summary>
        /// Sends the same InitRequest as Init and differs only in the address, which is
        /// BootstrapUrl here instead of one passed in.
        /// </summary>
        public void SaveUrl(Action<bool, InitData, string> callback)
        {
            Post(BootstrapUrl, new InitRequest(), callback);
        }

        /// <summary>
        /// The url is used for this one request only; nothing here stores it for later calls.
        /// </summary>
        public void Init(Action<bool, InitData, string> callback, string url)
        {
            Post(url, new InitRequest(), callback);
        }

        #endregion

        #region Account

        public void Login(LoginHelper helper, Action<bool, LoginData, string> callback)
        {
            // Settings.SaveUrl is read when the method is called, so changing it affects only
            // calls made afterwards, not requests already sent.
            Post(Settings.SaveUrl, new LoginRequest(helper), callback);
        }

        public void Registration(RegistrationHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new RegistrationRequest(helper), callback);
        }

        public void GetUser(UserHelper helper, Action<bool, EmailData, string> callback)
        {
            Post(Settings.SaveUrl, new GetUserRequest(helper), callback);
        }

        public void ModificationUser(UserModifyHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new UserModifyRequest(helper), callback);
        }

        public void GetAddress(UserHelper helper, Action<bool, AddressData, string> callback)
        {
            Post(Settings.SaveUrl, new GetAddressRequest(helper), callback);
        }

        public void ModificationAddress(AddressModifyHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new AddressModifyRequest(helper), callback);
        }

        public void GetBalance(UserHelper helper, Action<bool, BalanceData, string> callback)
        {
            Post(Settings.SaveUrl, new GetBalanceRequest(helper), callback);
        }

        public void SendContactDeposition(ContactDepositionHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new ContactDepositionRequest(helper), callback);
        }

        #endregion

        #region Parcels

        public void CalculatePrice(CalculatePriceHelper helper, Action<bool, CalculatePriceData, string> callback)
        {
            Post(Settings.SaveUrl, new CalculatePriceRequest(helper), callback);
        }

        public void GetRegisteredParcels(GetRegisteredParcelsHelper helper, Action<bool, ParcelData, string> callback)
        {
            Post(Settings.SaveUrl, new GetRegisteredParcelsRequest(helper), callback);
        }

        public void RateParcel(RateParcelHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new RateParcelRequest(helper), callback);
        }

        public void RegisterNewParcel(NewParcelRegistHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new NewParcelRegistRequest(helper), callback);
        }

        public void GetTtData(GetFdsPclsDatasHelper helper, Action<bool, TtData, string> callback)
        {
            Post(Settings.SaveUrl, new GetTtDataRequest(helper), callback);
        }

        public void GetPclShops(string type, Action<bool, PclshopData, string> callback)
        {
            // type is sent as given, with no check here; the reply decides whether it was valid.
            Post(Settings.SaveUrl, new GetPclShopsRequest(type), callback);
        }

        public void GetParcellockerAllowed(Action<bool, ParcellockerData, string> callback)
        {
            Post(Settings.SaveUrl, new GetParcellockerAllowedRequest(), callback);
        }

        #endregion

        #region Delivery changes

        public void GetFdsParcels(UserHelper helper, Action<bool, FdsParcelsData, string> callback)
        {
            Post(Settings.SaveUrl, new GetFdsParcelsRequest(helper), callback);
        }

        public void GetFdsPclsData(GetFdsPclsDatasHelper helper, Action<bool, FdsParcelDetailsData, string> callback)
        {
            Post(Settings.SaveUrl, new GetFdsPclsDatasRequest(helper), callback);
        }

        public void GetFdsAcceptScreenDatas(GetFdsPclsDatasHelper helper, Action<bool, FdsConfirmationScreenData, string> callback)
        {
            Post(Settings.SaveUrl, new GetFdsAcceptScreenDatasRequest(helper), callback);
        }

        public void SaveFdsAcceptScreenDatas(SaveFdsAcceptScreenDatasHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new SaveFdsAcceptScreenDatasRequest(helper), callback);
        }

        /// <summary>
        /// The reply's data is typed by the request type asked for: FdsDateData, FdsParcelReqTypeData,
        /// FdsParcellockerReqTypeData or FdsDepositLicenseData.
        /// </summary>
        public void GetFdsPclsAccordingToType(GetFdsPclsAccordingToTypeHelper helper, Action<bool, object, string> callback)
        {
            Type dataType;
            // The request type alone picks the data class, e.g. parcellocker gives
            // FdsParcellockerReqTypeData and deposit gives FdsDepositLicenseData. Any value not
            // named here falls to FdsParcelReqTypeData.
            switch (helper.ReqType)
            {
                case ReqTypeEnum.date:
                    dataType = typeof(FdsDateData);
                    break;
                case ReqTypeEnum.parcellocker:
                    dataType = typeof(FdsParcellockerReqTypeData);
                    break;
                case ReqTypeEnum.deposit:
                    dataType = typeof(FdsDepositLicenseData);
                    break;
                default:
                    dataType = typeof(FdsParcelReqTypeData);
                    break;
            }
            // The reply's data is first read as a raw JObject and converted afterwards, because
            // Post needs its type at compile time while this one is chosen at run time. When the
            // reply has no data, null is passed on without any conversion.
            Post<JObject>(Settings.SaveUrl, new GetFdsPclsAccordingToTypeRequest(helper),
                (b, data, status) => callback(b, data == null ? null : data.ToObject(dataType), status));
        }

        public void SaveFdsDate(SaveFdsDateHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new SaveFdsDateRequest(helper), callback);
        }

        public void SaveFdsAddress(SaveFdsAddressHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new SaveFdsAddressRequest(helper), callback);
        }

        public void SaveFdsPclShop(SaveFdsPclShopHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new SaveFdsPclShopRequest(helper), callback);
        }

        public void SaveFdsDepositLicense(SaveFdsDepositLicenseHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new SaveFdsDepositLicenseRequest(helper), callback);
        }

        public void SaveFdsPclRefused(SaveFdsPclRefusedHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new SaveFdsPclRefusedRequest(helper), callback);
        }

        public void DeleteChanges(DeleteHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new DeleteRequest(helper), callback);
        }

        public void ResetChanges(ResetChangesHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new ResetChangesRequest(helper), callback);
        }

        #endregion

        #region Gifts

        public void GetGiftList(Action<bool, GiftListData, string> callback)
        {
            Post(Settings.SaveUrl, new GetGiftsRequest(), callback);
        }

        public void GetImageList(GetImageListHelper helper, Action<bool, ImagesData, string> callback)
        {
            Post(Settings.SaveUrl, new GetImageListRequest(helper), callback);
        }

        public void GetOrderList(UserHelper helper, Action<bool, OrderListData, string> callback)
        {
            Post(Settings.SaveUrl, new GetOrderListRequest(helper), callback);
        }

        public void SendOrder(SendOrderHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new SendOrderRequest(helper), callback);
        }

        public void SendServiceOrder(SendServiceOrderHelper helper, Action<bool, MessageData, string> callback)
        {
            Post(Settings.SaveUrl, new SendServiceOrderRequest(helper), callback);
        }

        #endregion

        /// <summary>
        /// The request is serialized on the caller's thread, so later changes to its helper do not
        /// reach it; the reply is read and handed back on a worker thread.
        /// </summary>
        private static void Post<T>(string url, BaseRequest request, Action<bool, T, string> callback) where T : class, new()
        {
            // Serializing outside Task.Run makes a serialization error throw to the caller at
            // once, instead of reaching the callback as a failure.
            var json = JsonConvert.SerializeObject(request);
            // The task is neither returned nor awaited, so callers learn the outcome only through
            // the callback. The callback always runs on a thread-pool thread and must marshal to
            // the UI itself.
            Task.Run(async () =>
            {
                BaseResponse<T> reply = null;
                string failure = null;
                try
                {
                    // A non-success HTTP status does not throw here: the body is still parsed, so
                    // an HTML error page fails in deserialization and that exception's message
                    // reaches the callback.
                    var response = await Client.PostAsync(url, new StringContent(json, Encoding.UTF8, "application/json"));
                    reply = JsonConvert.DeserializeObject<BaseResponse<T>>(await response.Content.ReadAsStringAsync());
                }
                catch (Exception ex)
                {
                    failure = ex.Message;
                }

                // The callbacks are called after the try, so an exception thrown inside a callback
                // is not caught and turned into a second, failing callback.
                if (failure != null)
                {
                    callback(false, null, failure);
                }
                else if (reply.status == "OK")
                {
                    // Reached only when status is exactly "OK" in an ordinal, case-sensitive
                    // comparison. The data may still be null if the reply carried none.
                    callback(true, reply.data, null);
                }
                else
                {
                    // Any other status, such as "ok" or a missing one, reports the reply's
                    // errordesc, which may itself be null. A failed call therefore does not
                    // promise a non-null message.
                    callback(false, null, reply.errordesc);
                }
            });
        }
    }
}
