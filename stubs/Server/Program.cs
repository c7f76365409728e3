// Stand-in for the app's remote web service: answers the app's JSON requests on a loopback address.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Brirodor.Server
{
    //##########################################################################
    public static class Program
    {
        public static int Main(string[] args)
        {
            var url = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            if (!url.EndsWith("/"))
            {
                url += "/";
            }
            var dataFile = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data.json");
            var service = new Service(JsonConvert.DeserializeObject<Store>(File.ReadAllText(dataFile)));

            var listener = new HttpListener();
            try
            {
                listener.Prefixes.Add(url);
                listener.Start();
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Cannot listen on " + url + ": " + ex.Message);
                return 1;
            }
            Console.WriteLine("Listening on " + url);
            Console.Out.Flush();

            while (true)
            {
                var context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(_ => service.Handle(context));
            }
        }
    }

    //##########################################################################
    /// <summary>
    /// A refused request: becomes the ERROR envelope with its code and English reason.
    /// </summary>
    public class Refusal : Exception
    {
        public string Code { get; private set; }

        public Refusal(string code, string reason) : base(reason)
        {
            Code = code;
        }
    }

    //##########################################################################
    public class Service
    {
        #region private members
        private readonly Store _store;
        private static readonly Regex EmailPattern = new Regex(@"^([\w\.\-]+)@([\w\-]+)((\.(\w){2,3})+)$");
        // Menu index of each request type (ParcelMenuItem.index) and how it is named to the user.
        private static readonly Dictionary<string, int> MenuIndex = new Dictionary<string, int>
        {
            { "date", 0 }, { "address", 1 }, { "pclshop", 2 }, { "parcellocker", 3 }, { "deposit", 4 }, { "refused", 6 }
        };
        private static readonly Dictionary<string, string> ChangeName = new Dictionary<string, string>
        {
            { "date", "delivery date" }, { "address", "address" }, { "pclshop", "parcel shop" },
            { "parcellocker", "parcel locker" }, { "deposit", "deposit licence" }, { "refused", "refusal" }
        };
        #endregion

        public Service(Store store)
        {
            _store = store;
            // The seed's delivery dates are those of the day it was written: each parcel is offered as
            // many dates again, the next working days from tomorrow on, and is due on the first.
            foreach (var fds in store.fdsparcels)
            {
                fds.allowed_dates = Enumerable.Range(1, 3 * fds.allowed_dates.Count).Select(n => DateTime.Today.AddDays(n))
                    .Where(d => d.DayOfWeek != DayOfWeek.Saturday && d.DayOfWeek != DayOfWeek.Sunday).Take(fds.allowed_dates.Count)
                    .Select(d => d.ToString("yyyy.MM.dd", CultureInfo.InvariantCulture)).ToList();
                fds.firstdel_date = fds.deliverydate = fds.allowed_dates[0];
            }
        }

        #region http
        public void Handle(HttpListenerContext context)
        {
            try
            {
                var request = context.Request;
                if (request.HttpMethod == "POST")
                {
                    string body;
                    using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                    {
                        body = reader.ReadToEnd();
                    }
                    Write(context, 200, "application/json; charset=utf-8", Answer(body, request.Url.GetLeftPart(UriPartial.Authority)));
                }
                else if (request.HttpMethod == "GET" || request.HttpMethod == "HEAD")
                {
                    var page = _store.pages.FirstOrDefault(p => p.path == request.Url.AbsolutePath);
                    if (page != null)
                    {
                        Write(context, 200, "text/html; charset=utf-8", Html(page.title, page.body, page.path == _store.config.gcc_path));
                    }
                    else
                    {
                        Write(context, 404, "text/html; charset=utf-8",
                            Html("Not found", new List<string> { "There is no page at " + request.Url.AbsolutePath + "." }, false));
                    }
                }
                else
                {
                    Write(context, 405, "text/plain; charset=utf-8", "Only POST (service calls) and GET (pages) are served.");
                }
            }
            catch (Exception)
            {
                try
                {
                    context.Response.Abort();
                }
                catch (Exception)
                {
                }
            }
        }

        private static void Write(HttpListenerContext context, int code, string type, string text)
        {
            var bytes = Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = code;
            context.Response.ContentType = type;
            context.Response.ContentLength64 = bytes.Length;
            if (context.Request.HttpMethod != "HEAD")
            {
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            context.Response.Close();
        }

        private string Html(string title, List<string> paragraphs, bool terms)
        {
            var html = new StringBuilder();
            html.Append("<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>").Append(WebUtility.HtmlEncode(title));
            html.Append("</title></head><body><h1>").Append(WebUtility.HtmlEncode(title)).Append("</h1>");
            foreach (var paragraph in paragraphs ?? new List<string>())
            {
                html.Append("<p>").Append(WebUtility.HtmlEncode(paragraph)).Append("</p>");
            }
            if (terms)
            {
                html.Append("<p>In force since ").Append(_store.config.gcc_change.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)).Append(".</p>");
            }
            return html.Append("</body></html>").ToString();
        }

        /// <summary>
        /// Turns one posted request into the reply envelope.
        /// </summary>
        public string Answer(string body, string baseUrl)
        {
            object reply;
            try
            {
                JObject request;
                using (var reader = new JsonTextReader(new StringReader(body ?? "")) { DateParseHandling = DateParseHandling.None })
                {
                    request = JObject.Load(reader);
                }
                object data;
                lock (_store)
                {
                    data = Route(request, baseUrl);
                }
                reply = new { status = "OK", errorcode = "", errordesc = "", data };
            }
            catch (Refusal refusal)
            {
                reply = new { status = "ERROR", errorcode = refusal.Code, errordesc = refusal.Message, data = (object)null };
            }
            catch (JsonException)
            {
                reply = new { status = "ERROR", errorcode = "bad_request", errordesc = "The request is not a JSON object.", data = (object)null };
            }
            catch (Exception ex)
            {
                reply = new { status = "ERROR", errorcode = "server_error", errordesc = "The service failed: " + ex.Message, data = (object)null };
            }
            return JsonConvert.SerializeObject(reply);
        }

        private object Route(JObject r, string baseUrl)
        {
            if (Str(r, "username") != _store.service.username || Str(r, "password") != _store.service.password)
            {
                throw new Refusal("service_auth", "The service user name or password in the request is wrong.");
            }
            var controller = Str(r, "controller");
            var cmd = Str(r, "cmd");
            Console.WriteLine(controller + "/" + cmd);
            switch (controller + "/" + cmd)
            {
                case "/appInit": return AppInit(baseUrl);
                case "/sendContactRequest": return SendContactRequest(r);
                case "auth/login": return Login(r);
                case "auth/saveRegistration": return SaveRegistration(r);
                case "user/getData": return new { email = FindUser(r).email };
                case "user/modifyData": return ModifyData(r);
                case "user/getAddress": return GetAddress(r);
                case "user/modifyAddress": return ModifyAddress(r);
                case "user/getBalance": return GetBalance(r);
                case "parcel/getRegisteredParcels": return GetRegisteredParcels(r);
                case "parcel/rateParcel": return RateParcel(r);
                case "parcel/registerNewParcel": return RegisterNewParcel(r);
                case "parcel/getTTData": return GetTtData(r);
                case "parcel/calculatePrice": return CalculatePrice(r);
                case "pclshop/getPclshops": return GetPclshops(r);
                case "pclshop/isParcelLockerAllowed": return new { message = new { pl_allowed = ParcelLockerAllowed(Str(r, "ctrcode")) } };
                case "gift/getList": return new { listData = _store.gifts.Select(g => new { g.giftid, g.name, g.type, g.description, g.pointValue, g.listimg, g.formimg }).ToList() };
                case "gift/getImages": return GetImages(r);
                case "gift/getOrderList": return GetOrderList(r);
                case "gift/sendOrder": return SendOrder(r);
                case "gift/sendServiceOrder": return SendServiceOrder(r);
                case "delReq/getParcels": return GetFdsParcels(r);
                case "delReq/getParcelData": return FdsDetails(FindFds(r));
                case "delReq/prepareRequest": return PrepareRequest(r);
                case "delReq/recordRequest": return RecordRequest(r);
                case "delReq/deleteRequest": return DeleteRequest(r);
                case "delReq/resetChanges": return ResetChanges(r);
                case "delReq/showCommit": return ShowCommit(r);
                case "delReq/commit": return Commit(r);
                default:
                    throw new Refusal("unknown_command", "The service has no command '" + cmd + "' for controller '" + controller + "'.");
            }
        }
        #endregion

        #region request fields
        private static string Str(JObject r, string name)
        {
            var token = r[name] as JValue;
            if (token == null || token.Value == null)
            {
                return "";
            }
            return token.Type == JTokenType.String ? (string)token.Value : token.ToString(CultureInfo.InvariantCulture);
        }

        private static int? Int(JObject r, string name)
        {
            int value;
            return int.TryParse(Str(r, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : (int?)null;
        }

        private static bool Bool(JObject r, string name)
        {
            var text = Str(r, name).ToLowerInvariant();
            return text == "true" || text == "1";
        }

        private static void Required(JObject r, params string[] names)
        {
            var missing = names.Where(n => Str(r, n).Trim() == "").ToList();
            if (missing.Any())
            {
                throw new Refusal("missing_field", (missing.Count == 1 ? "This field is empty: " : "These fields are empty: ") + string.Join(", ", missing) + ".");
            }
        }

        private User FindUser(JObject r)
        {
            var userid = Str(r, "userid");
            if (userid == "")
            {
                throw new Refusal("missing_field", "The request names no user: userid is empty.");
            }
            var user = _store.users.FirstOrDefault(u => u.userid == userid);
            if (user == null)
            {
                throw new Refusal("unknown_user", "There is no user with id '" + userid + "'.");
            }
            return user;
        }

        private static string DisplayName(User user)
        {
            return string.IsNullOrEmpty(user.name) ? user.username : user.name;
        }

        private List<string> Countries()
        {
            return _store.config.allowed_ctrcodes.Split(',').ToList();
        }

        /// <summary>
        /// The app's check digit rule: digits at even positions count three times, the others once,
        /// plus one; the 12th digit brings the sum to a multiple of ten.
        /// </summary>
        private static bool IsParcelNumber(string number)
        {
            if (number.Length != 12 || !number.All(char.IsDigit))
            {
                return false;
            }
            var sum = 1;
            for (var i = 0; i < 11; i++)
            {
                sum += (number[i] - '0') * (i % 2 == 0 ? 3 : 1);
            }
            return (10 - sum % 10) % 10 == number[11] - '0';
        }

        /// <summary>
        /// Some reply classes hold the parcel number as an int: send it when it fits, else 0.
        /// </summary>
        private static int IntOrZero(string number)
        {
            int value;
            return int.TryParse((number ?? "").Replace(" ", ""), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }
        #endregion

        #region init, auth, user, contact
        private object AppInit(string baseUrl)
        {
            var config = _store.config;
            return new
            {
                gcc_change = config.gcc_change,
                allowed_ctrcodes = config.allowed_ctrcodes,
                allowed_languages = config.allowed_languages,
                gcc_url = baseUrl + config.gcc_path,
                help_url = baseUrl + config.help_path,
                news_url = baseUrl + config.news_path,
                service_urls = Countries().Select(c => new { ctrcode = c, url = baseUrl + "/" + c.ToLowerInvariant() + "/" }).ToList()
            };
        }

        private object Login(JObject r)
        {
            Required(r, "mobapp_username", "mobapp_password");
            var name = Str(r, "mobapp_username");
            var user = _store.users.FirstOrDefault(u => string.Equals(u.username, name, StringComparison.OrdinalIgnoreCase));
            if (user == null)
            {
                throw new Refusal("unknown_user", "There is no user named '" + name + "'.");
            }
            if (user.password != Str(r, "mobapp_password"))
            {
                throw new Refusal("wrong_password", "The password given for '" + name + "' is wrong.");
            }
            return new { userid = user.userid, message = "Welcome, " + DisplayName(user) + "!" };
        }

        private object SaveRegistration(JObject r)
        {
            Required(r, "email", "mobapp_username", "mobapp_password", "mobapp_pwdagain");
            var name = Str(r, "mobapp_username").Trim();
            if (!EmailPattern.IsMatch(Str(r, "email")))
            {
                throw new Refusal("bad_email", "'" + Str(r, "email") + "' is not an e-mail address.");
            }
            if (_store.users.Any(u => string.Equals(u.username, name, StringComparison.OrdinalIgnoreCase)))
            {
                throw new Refusal("username_taken", "The user name '" + name + "' is already taken.");
            }
            if (Str(r, "mobapp_password") != Str(r, "mobapp_pwdagain"))
            {
                throw new Refusal("password_mismatch", "The two passwords differ.");
            }
            var user = new User
            {
                userid = (_store.users.Select(u => IntOrZero(u.userid)).DefaultIfEmpty(1000).Max() + 1).ToString(CultureInfo.InvariantCulture),
                username = name,
                password = Str(r, "mobapp_password"),
                email = Str(r, "email"),
                name = "",
                points = 0
            };
            _store.users.Add(user);
            return new { message = "The registration of '" + name + "' has succeeded; you can log in now." };
        }

        private object ModifyData(JObject r)
        {
            var user = FindUser(r);
            Required(r, "email");
            if (!EmailPattern.IsMatch(Str(r, "email")))
            {
                throw new Refusal("bad_email", "'" + Str(r, "email") + "' is not an e-mail address.");
            }
            var password = Str(r, "mobapp_password");
            if (password != "" && password != Str(r, "mobapp_pwdagain"))
            {
                throw new Refusal("password_mismatch", "The two passwords differ.");
            }
            user.email = Str(r, "email");
            if (password != "")
            {
                user.password = password;
                return new { message = "Your e-mail address and your new password have been saved." };
            }
            return new { message = "Your e-mail address has been saved." };
        }

        private object GetAddress(JObject r)
        {
            var address = FindUser(r).address ?? new Address { consigname = "", street = "", zipcode = "", city = "", phone = "", note = "", ctrcode = Str(r, "ctrcode") };
            return new { address.consigname, address.street, address.zipcode, address.city, address.phone, note = address.note ?? "", address.ctrcode };
        }

        private object ModifyAddress(JObject r)
        {
            var user = FindUser(r);
            Required(r, "consigname", "street", "zipcode", "city", "phone");
            user.address = new Address
            {
                consigname = Str(r, "consigname"),
                street = Str(r, "street"),
                zipcode = Str(r, "zipcode"),
                city = Str(r, "city"),
                phone = Str(r, "phone"),
                note = Str(r, "note"),
                ctrcode = user.address != null ? user.address.ctrcode : Str(r, "ctrcode")
            };
            return new { message = "Your default address has been saved." };
        }

        private object GetBalance(JObject r)
        {
            var user = FindUser(r);
            return new { name = DisplayName(user), points = user.points };
        }

        private object SendContactRequest(JObject r)
        {
            var user = FindUser(r);
            Required(r, "emailtxt");
            _store.contacts.Add(new Contact { userid = user.userid, emailtxt = Str(r, "emailtxt"), date = DateTime.Now });
            return new { message = "Thank you, your message has been received (no. " + _store.contacts.Count + ")." };
        }
        #endregion

        #region parcel
        private object GetRegisteredParcels(JObject r)
        {
            var user = FindUser(r);
            var direction = Int(r, "direction");
            if (direction == null || direction < 1 || direction > 3)
            {
                throw new Refusal("bad_direction", "The direction must be 1 (sent), 2 (incoming) or 3 (all).");
            }
            return new
            {
                parcels = _store.parcels.Where(p => p.userid == user.userid && (direction == 3 || p.direction == direction))
                    .Select(p => new { p.pclid, p.status, p.rating }).ToList()
            };
        }

        private object RateParcel(JObject r)
        {
            var user = FindUser(r);
            Required(r, "pclid", "rating");
            var pclid = Str(r, "pclid");
            var rating = Int(r, "rating");
            if (rating == null || rating < 1 || rating > 5)
            {
                throw new Refusal("bad_rating", "The rating must be a whole number from 1 to 5.");
            }
            var direction = Int(r, "direction") ?? 3;
            var parcel = _store.parcels.FirstOrDefault(p => p.userid == user.userid && p.pclid == pclid && (direction == 3 || p.direction == direction));
            if (parcel == null)
            {
                throw new Refusal("not_listed", "Parcel " + pclid + " is not in your list.");
            }
            parcel.rating = rating.Value.ToString(CultureInfo.InvariantCulture);
            return new { message = "Thank you: parcel " + pclid + " is rated " + parcel.rating + "." };
        }

        private object RegisterNewParcel(JObject r)
        {
            var user = FindUser(r);
            Required(r, "pclid");
            var pclid = Str(r, "pclid").Trim();
            if (!IsParcelNumber(pclid))
            {
                throw new Refusal("bad_number", "'" + pclid + "' is not a parcel number: it needs 12 digits and a correct check digit.");
            }
            var direction = Int(r, "direction");
            if (direction == null || direction < 1 || direction > 3)
            {
                throw new Refusal("bad_direction", "The direction must be 1 (sent), 2 (incoming) or 3 (all).");
            }
            var tracking = _store.tracking.FirstOrDefault(t => t.pclid == pclid);
            if (tracking == null)
            {
                throw new Refusal("unknown_parcel", "No parcel with number " + pclid + " is known to the service.");
            }
            if (_store.parcels.Any(p => p.userid == user.userid && p.pclid == pclid))
            {
                throw new Refusal("already_listed", "Parcel " + pclid + " is already in your list.");
            }
            var parcel = new RegisteredParcel
            {
                userid = user.userid,
                pclid = pclid,
                direction = direction == 3 ? (tracking.direction == 1 ? 1 : 2) : direction.Value,
                status = tracking.statuses.Any() ? tracking.statuses.Last().desc : "",
                rating = "0"
            };
            _store.parcels.Add(parcel);
            return new { message = "Parcel " + pclid + " has been added to your " + (parcel.direction == 1 ? "sent" : "incoming") + " parcels." };
        }

        private object GetTtData(JObject r)
        {
            Required(r, "pclid");
            var pclid = Str(r, "pclid").Trim();
            var tracking = _store.tracking.FirstOrDefault(t => t.pclid == pclid);
            if (tracking == null)
            {
                throw IsParcelNumber(pclid)
                    ? new Refusal("unknown_parcel", "No parcel with number " + pclid + " is known to the service.")
                    : new Refusal("bad_number", "'" + pclid + "' is not a parcel number: it needs 12 digits and a correct check digit.");
            }
            var listed = _store.parcels.FirstOrDefault(p => p.userid == Str(r, "userid") && p.pclid == pclid);
            return new
            {
                pclid = tracking.pclid,
                clientref = tracking.clientref,
                direction = listed != null ? listed.direction : tracking.direction,
                weight = tracking.weight,
                statuses = tracking.statuses.Select(s => new { s.date, s.code, s.depotinfo, s.desc, s.info }).ToList()
            };
        }

        private object CalculatePrice(JObject r)
        {
            var from = Str(r, "from_ctrcode");
            var to = Str(r, "to_ctrcode");
            foreach (var country in new[] { from, to })
            {
                if (!Countries().Contains(country))
                {
                    throw new Refusal("bad_country", "'" + country + "' is not a country the service delivers in.");
                }
            }
            var length = Dimension(r, "length");
            var width = Dimension(r, "width");
            var height = Dimension(r, "height");
            var girth = (int)Math.Ceiling(length + 2 * (width + height));
            var sides = new[] { length, width, height }.OrderByDescending(d => d).ToArray();
            var max = _store.prices.maxvalues;
            if (sides[0] > max.maxlength || sides[1] > max.maxwidth || sides[2] > max.maxheight || girth > max.maxgirthandlength)
            {
                throw new Refusal("too_large", "The parcel is too large: at most " + max.maxlength + " x " + max.maxwidth + " x " + max.maxheight
                    + " cm, with length + 2 x (width + height) at most " + max.maxgirthandlength + " cm.");
            }
            var size = _store.prices.sizes.FirstOrDefault(s => sides[0] <= s.maxlength && sides[1] <= s.maxwidth && sides[2] <= s.maxheight);
            if (size == null)
            {
                throw new Refusal("too_large", "No size category fits a parcel of " + string.Join(" x ", sides) + " cm.");
            }
            var prices = from == to ? size.domestic : size.abroad;
            if (!prices.ContainsKey(from))
            {
                throw new Refusal("bad_country", "There is no price for parcels sent from " + from + ".");
            }
            return new { size = size.size, price = prices[from], girthandlength = girth, maxvalues = max };
        }

        private static decimal Dimension(JObject r, string name)
        {
            var text = Str(r, name).Trim().Replace(',', '.');
            decimal value;
            if (!decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out value) || value <= 0 || value > 100000)
            {
                throw new Refusal("bad_size", "The " + name + " '" + Str(r, name) + "' is not a positive number of centimetres.");
            }
            return value;
        }
        #endregion

        #region pclshop
        private object GetPclshops(JObject r)
        {
            var type = Str(r, "pclshop_type");
            if (type != "1" && type != "2")
            {
                throw new Refusal("bad_type", "The pclshop_type must be 1 (parcel shops) or 2 (parcel lockers).");
            }
            var ctrcode = Str(r, "ctrcode");
            return new
            {
                pclshops = _store.pclshops.Where(s => s.type == type && s.ctrcode == ctrcode)
                    .Select(s => new { s.pclshopid, s.geolat, s.geolng, s.name, s.ctrcode, s.zipcode, s.city, s.address, s.opentimes, s.pl_allowed }).ToList()
            };
        }

        private int ParcelLockerAllowed(string ctrcode)
        {
            return (_store.config.parcellocker_ctrcodes ?? "").Split(',').Contains(ctrcode) ? 1 : 0;
        }
        #endregion

        #region gift
        private object GetImages(JObject r)
        {
            var names = (r["images"] as JArray ?? new JArray()).Select(n => n.ToString()).ToList();
            return new { images = _store.images.Where(i => names.Contains(i.name)).Select(i => new { i.name, i.file }).ToList() };
        }

        private object GetOrderList(JObject r)
        {
            var user = FindUser(r);
            return new
            {
                orders = _store.orders.Where(o => o.userid == user.userid)
                    .Select(o => new { o.orderid, o.ordertype, o.name, o.deliverydate, o.deliveryaddress, o.amount }).ToList()
            };
        }

        private Gift FindGift(JObject r, string type)
        {
            Required(r, "giftid");
            var gift = _store.gifts.FirstOrDefault(g => g.giftid == Str(r, "giftid"));
            if (gift == null)
            {
                throw new Refusal("unknown_gift", "There is no gift or service with id '" + Str(r, "giftid") + "'.");
            }
            if (gift.type != type)
            {
                throw new Refusal("wrong_type", "'" + gift.name + "' is " + (type == "1" ? "a service, not a gift." : "a gift, not a service."));
            }
            return gift;
        }

        /// <summary>
        /// The address of an order: the user's default when same is "1", else the prefixed fields.
        /// </summary>
        private static Address OrderAddress(User user, JObject r, string same, string prefix, string role)
        {
            if (Str(r, same) == "1")
            {
                if (user.address == null)
                {
                    throw new Refusal("no_default_address", "You have no default address to use as the " + role + " address.");
                }
                return user.address;
            }
            Required(r, prefix + "name", prefix + "street", prefix + "zip", prefix + "city", prefix + "phone");
            return new Address
            {
                consigname = Str(r, prefix + "name"),
                street = Str(r, prefix + "street"),
                zipcode = Str(r, prefix + "zip"),
                city = Str(r, prefix + "city"),
                phone = Str(r, prefix + "phone"),
                note = "",
                ctrcode = user.address != null ? user.address.ctrcode : Str(r, "ctrcode")
            };
        }

        private static string AddressText(Address address)
        {
            return address.consigname + ", " + address.zipcode + " " + address.city + ", " + address.street;
        }

        private static void Charge(User user, int cost)
        {
            if (user.points < cost)
            {
                throw new Refusal("balance_low", "This order needs " + cost + " points, but your balance is " + user.points + " points.");
            }
            user.points -= cost;
        }

        private Order AddOrder(User user, Gift gift, DateTime deliverydate, string address, int amount, string note)
        {
            var order = new Order
            {
                orderid = _store.orders.Select(o => o.orderid).DefaultIfEmpty(0).Max() + 1,
                userid = user.userid,
                giftid = gift.giftid,
                ordertype = gift.type,
                name = gift.name,
                deliverydate = deliverydate,
                deliveryaddress = address,
                amount = amount,
                note = note
            };
            _store.orders.Add(order);
            return order;
        }

        private object SendOrder(JObject r)
        {
            var user = FindUser(r);
            var gift = FindGift(r, "1");
            var amount = Int(r, "amount");
            if (amount == null || amount < 1)
            {
                throw new Refusal("bad_amount", "The amount must be a whole number of at least 1.");
            }
            var address = OrderAddress(user, r, "sameasdefault", "to_", "delivery");
            var cost = int.Parse(gift.pointValue, CultureInfo.InvariantCulture) * amount.Value;
            Charge(user, cost);
            if (Str(r, "sameasdefault") != "1" && Str(r, "savetodefault") == "1")
            {
                user.address = address;
            }
            var today = DateTime.Today;
            var order = AddOrder(user, gift, new DateTime(today.Year, today.Month, today.Day).AddDays(7), AddressText(address), amount.Value, Str(r, "note"));
            return new
            {
                message = "Your order no. " + order.orderid + " for " + amount + " x " + gift.name + " has been received; " + cost
                    + " points were taken and " + user.points + " remain."
            };
        }

        private object SendServiceOrder(JObject r)
        {
            var user = FindUser(r);
            var gift = FindGift(r, "2");
            var from = OrderAddress(user, r, "from_sameasdefault", "from_", "pickup");
            var to = OrderAddress(user, r, "to_sameasdefault", "to_", "delivery");
            Required(r, "pickupday");
            DateTime pickup;
            if (!DateTime.TryParseExact(Str(r, "pickupday"), new[] { "yyyy.MM.dd", "dd.MM.yyyy", "yyyy-MM-dd" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out pickup))
            {
                throw new Refusal("bad_date", "'" + Str(r, "pickupday") + "' is not a date (yyyy.MM.dd or dd.MM.yyyy).");
            }
            if (pickup < DateTime.Today)
            {
                throw new Refusal("bad_date", "The pickup day " + Str(r, "pickupday") + " is in the past.");
            }
            var cost = int.Parse(gift.pointValue, CultureInfo.InvariantCulture);
            Charge(user, cost);
            if (Str(r, "from_sameasdefault") != "1" && Str(r, "from_savetodefault") == "1")
            {
                user.address = from;
            }
            if (Str(r, "to_sameasdefault") != "1" && Str(r, "to_savetodefault") == "1")
            {
                user.address = to;
            }
            var order = AddOrder(user, gift, pickup, "From " + AddressText(from) + " to " + AddressText(to), 1, Str(r, "note"));
            return new
            {
                message = "Your order no. " + order.orderid + " for " + gift.name + " on " + pickup.ToString("yyyy.MM.dd", CultureInfo.InvariantCulture)
                    + " has been received; " + cost + " points were taken and " + user.points + " remain."
            };
        }
        #endregion

        #region delReq
        private object GetFdsParcels(JObject r)
        {
            var user = FindUser(r);
            return new { fdsparcels = _store.fdsparcels.Where(f => f.userid == user.userid).Select(f => new { f.pclid, f.userid }).ToList() };
        }

        /// <summary>
        /// The parcel a delReq call is about, once its owner and password are checked.
        /// </summary>
        private FdsParcel FindFds(JObject r)
        {
            var user = FindUser(r);
            Required(r, "pclid");
            var pclid = Str(r, "pclid");
            var fds = _store.fdsparcels.FirstOrDefault(f => f.pclid == pclid);
            if (fds == null)
            {
                throw new Refusal("unknown_parcel", "Parcel " + pclid + " is not open to delivery changes.");
            }
            if (fds.userid != user.userid)
            {
                throw new Refusal("not_your_parcel", "Parcel " + pclid + " does not belong to user " + user.userid + ".");
            }
            if (Str(r, "fdspwd") == "")
            {
                throw new Refusal("missing_field", "The password of parcel " + pclid + " (fdspwd) is empty.");
            }
            if (Str(r, "fdspwd") != fds.fdspwd)
            {
                throw new Refusal("wrong_password", "The password given for parcel " + pclid + " is wrong.");
            }
            return fds;
        }

        private static string ReqType(JObject r)
        {
            var reqtype = Str(r, "reqtype");
            if (!MenuIndex.ContainsKey(reqtype))
            {
                throw new Refusal("bad_reqtype", "'" + reqtype + "' is not a request type (date, address, pclshop, parcellocker, deposit, refused).");
            }
            return reqtype;
        }

        private object FdsDetails(FdsParcel fds)
        {
            var services = new List<string>();
            if (!string.IsNullOrEmpty(fds.services))
            {
                services.Add(fds.services);
            }
            if (!string.IsNullOrEmpty(fds.deposit_info))
            {
                services.Add("deposit licence: " + fds.deposit_info);
            }
            if (fds.refused)
            {
                services.Add("refused by the consignee");
            }
            Func<string, int> flag = t => fds.recorded.ContainsKey(t) ? 1 : 0;
            return new
            {
                pclid = IntOrZero(fds.pclid),
                fds.ctrcode,
                zipcode = IntOrZero(fds.zipcode),
                city = fds.city,
                fds.street,
                fds.origconsigname,
                altconsigname = fds.altconsigname ?? "",
                fds.firstdel_date,
                fds.deliverydate,
                fds.email,
                fds.smsnr,
                services = string.Join("; ", services),
                datereq = flag("date"),
                addrreq = flag("address"),
                pclshopreq = flag("pclshop"),
                parcellockerreq = flag("parcellocker"),
                refusereq = flag("refused"),
                depositreq = flag("deposit"),
                allowed_menus = fds.allowed_menus.Select(m => new
                {
                    m.index,
                    m.name,
                    status = MenuIndex.Any(t => t.Value == m.index && fds.recorded.ContainsKey(t.Key)) ? "2" : m.status,
                    m.system_id
                }).ToList()
            };
        }

        private Shop FindShop(string pclshopid)
        {
            return _store.pclshops.FirstOrDefault(s => s.pclshopid == pclshopid);
        }

        private object PrepareRequest(JObject r)
        {
            var fds = FindFds(r);
            var reqtype = ReqType(r);
            FdsChange change;
            fds.recorded.TryGetValue(reqtype, out change);
            var shop = change != null && change.pclshopid != null ? FindShop(change.pclshopid) : null;
            switch (reqtype)
            {
                case "date":
                    return new
                    {
                        pclid = IntOrZero(fds.pclid),
                        deliverydate = change != null ? change.deliverydate : fds.deliverydate,
                        allowed_dates = fds.allowed_dates ?? new List<string>(),
                        latedelivery_allowed = fds.latedelivery_allowed
                    };
                case "address":
                    return new
                    {
                        fds.pclid,
                        ctrcode = change != null ? change.ctrcode : fds.ctrcode,
                        zipcode = change != null ? change.zipcode : fds.zipcode,
                        city = change != null ? change.city : fds.city,
                        street = change != null ? change.street : fds.street,
                        altconsigname = change != null ? change.altconsigname : fds.altconsigname ?? "",
                        infotel = change != null ? change.infotel : fds.smsnr,
                        infomail = change != null ? change.infomail : fds.email
                    };
                case "pclshop":
                    return new
                    {
                        fds.pclid,
                        ctrcode = shop != null ? shop.ctrcode : fds.ctrcode,
                        zipcode = shop != null ? shop.zipcode : fds.zipcode,
                        city = shop != null ? shop.city : fds.city,
                        street = shop != null ? shop.address : fds.street,
                        altconsigname = change != null ? change.altconsigname : fds.altconsigname ?? "",
                        infotel = change != null ? change.infotel : fds.smsnr,
                        infomail = change != null ? change.infomail : fds.email
                    };
                case "parcellocker":
                    return new
                    {
                        fds.pclid,
                        ctrcode = shop != null ? shop.ctrcode : fds.ctrcode,
                        zipcode = shop != null ? shop.zipcode : fds.zipcode,
                        city = shop != null ? shop.city : fds.city,
                        street = shop != null ? shop.address : fds.street,
                        altconsigneename = change != null ? change.altconsigname : fds.altconsigname ?? "",
                        infotel = change != null ? change.infotel : fds.smsnr,
                        infomail = change != null ? change.infomail : fds.email,
                        // Until one is recorded, the locker in the parcel's city is offered.
                        selected_pclshopid = change != null ? change.pclshopid
                            : _store.pclshops.Where(s => s.type == "2" && s.city == fds.city).Select(s => s.pclshopid).FirstOrDefault() ?? ""
                    };
                case "deposit":
                    return new
                    {
                        pclid = IntOrZero(fds.pclid),
                        info = change != null ? change.info : fds.deposit_info ?? "",
                        agreementtxt = fds.agreementtxt
                    };
                default:
                    throw new Refusal("bad_reqtype", "A refusal needs no preparation: record it directly.");
            }
        }

        private object RecordRequest(JObject r)
        {
            var fds = FindFds(r);
            var reqtype = ReqType(r);
            var menu = fds.allowed_menus.FirstOrDefault(m => m.index == MenuIndex[reqtype]);
            if (menu == null || menu.status == "3")
            {
                throw new Refusal("not_offered", "A " + ChangeName[reqtype] + " change is not offered for parcel " + fds.pclid + ".");
            }
            // As in the app's menu: one change per parcel, except that a date and an address go together.
            var other = fds.recorded.Keys.FirstOrDefault(t => t != reqtype && !(MenuIndex[t] < 2 && MenuIndex[reqtype] < 2));
            if (other != null)
            {
                throw new Refusal("conflict", "Parcel " + fds.pclid + " already has a recorded " + ChangeName[other] + " change; withdraw it before recording a "
                    + ChangeName[reqtype] + " change.");
            }
            var change = new FdsChange { reqtype = reqtype };
            switch (reqtype)
            {
                case "date":
                    change.deliverydate = Str(r, "deliverydate");
                    change.latedelivery = Bool(r, "latedelivery");
                    if (!(fds.allowed_dates ?? new List<string>()).Contains(change.deliverydate))
                    {
                        throw new Refusal("bad_date", "'" + change.deliverydate + "' is not one of the delivery dates offered for parcel " + fds.pclid
                            + ": " + string.Join(", ", fds.allowed_dates ?? new List<string>()) + ".");
                    }
                    if (change.latedelivery && fds.latedelivery_allowed == 0)
                    {
                        throw new Refusal("not_offered", "Late delivery is not offered for parcel " + fds.pclid + ".");
                    }
                    break;
                case "address":
                    Required(r, "zipcode", "city", "street");
                    if (!Countries().Contains(Str(r, "ctrcode")))
                    {
                        throw new Refusal("bad_country", "'" + Str(r, "ctrcode") + "' is not a country the service delivers in.");
                    }
                    change.ctrcode = Str(r, "ctrcode");
                    change.zipcode = Str(r, "zipcode");
                    change.city = Str(r, "city");
                    change.street = Str(r, "street");
                    break;
                case "pclshop":
                case "parcellocker":
                    Required(r, "pclshopid");
                    var shop = FindShop(Str(r, "pclshopid"));
                    if (shop == null || shop.type != (reqtype == "pclshop" ? "1" : "2"))
                    {
                        throw new Refusal("unknown_pclshop", "There is no " + ChangeName[reqtype] + " with id '" + Str(r, "pclshopid") + "'.");
                    }
                    change.pclshopid = shop.pclshopid;
                    break;
                case "deposit":
                    Required(r, "info");
                    change.info = Str(r, "info");
                    break;
            }
            if (reqtype == "address" || reqtype == "pclshop" || reqtype == "parcellocker")
            {
                change.altconsigname = Str(r, "altconsigneename");
                change.infotel = Str(r, "infotel");
                change.infomail = Str(r, "infomail");
            }
            fds.recorded[reqtype] = change;
            return new { message = "Recorded for parcel " + fds.pclid + ": " + Describe(fds, change) + ". Confirm your changes to make them final." };
        }

        private string Describe(FdsParcel fds, FdsChange change)
        {
            var name = string.IsNullOrEmpty(change.altconsigname) ? fds.origconsigname : change.altconsigname;
            switch (change.reqtype)
            {
                case "date":
                    return "delivery on " + change.deliverydate + (change.latedelivery ? " (late delivery)" : "");
                case "address":
                    return "delivery to " + name + ", " + change.zipcode + " " + change.city + ", " + change.street + " (" + change.ctrcode + ")";
                case "pclshop":
                case "parcellocker":
                    var shop = FindShop(change.pclshopid);
                    return "delivery to the " + ChangeName[change.reqtype] + " " + shop.name + " (" + shop.pclshopid + "), " + shop.zipcode + " " + shop.city + ", "
                        + shop.address + ", for " + name;
                case "deposit":
                    return "deposit licence: \"" + change.info + "\"";
                default:
                    return "refusal of the parcel";
            }
        }

        private object DeleteRequest(JObject r)
        {
            var fds = FindFds(r);
            var reqtype = ReqType(r);
            if (!fds.recorded.Remove(reqtype))
            {
                throw new Refusal("not_recorded", "No " + ChangeName[reqtype] + " change is recorded for parcel " + fds.pclid + ".");
            }
            return new { message = "The " + ChangeName[reqtype] + " change of parcel " + fds.pclid + " has been withdrawn." };
        }

        private object ResetChanges(JObject r)
        {
            var fds = FindFds(r);
            var count = fds.recorded.Count;
            fds.recorded.Clear();
            return new
            {
                message = count == 0
                    ? "No changes were recorded for parcel " + fds.pclid + "."
                    : count == 1
                        ? "The recorded change of parcel " + fds.pclid + " has been withdrawn."
                        : "All " + count + " recorded changes of parcel " + fds.pclid + " have been withdrawn."
            };
        }

        private List<FdsChange> Recorded(FdsParcel fds)
        {
            if (fds.recorded.Count == 0)
            {
                throw new Refusal("nothing_recorded", "No changes are recorded for parcel " + fds.pclid + ".");
            }
            return fds.recorded.Values.OrderBy(c => MenuIndex[c.reqtype]).ToList();
        }

        private object ShowCommit(JObject r)
        {
            var fds = FindFds(r);
            var lines = Recorded(fds).Select(c => "- " + Describe(fds, c));
            return new { pclid = IntOrZero(fds.pclid), committxt = "Parcel " + fds.pclid + ", changes to confirm:\n" + string.Join("\n", lines) };
        }

        private object Commit(JObject r)
        {
            var fds = FindFds(r);
            var changes = Recorded(fds);
            var summary = string.Join("; ", changes.Select(c => Describe(fds, c)));
            foreach (var change in changes)
            {
                switch (change.reqtype)
                {
                    case "date":
                        fds.deliverydate = change.deliverydate;
                        break;
                    case "address":
                        fds.ctrcode = change.ctrcode;
                        fds.zipcode = change.zipcode;
                        fds.city = change.city;
                        fds.street = change.street;
                        break;
                    case "pclshop":
                    case "parcellocker":
                        var shop = FindShop(change.pclshopid);
                        fds.ctrcode = shop.ctrcode;
                        fds.zipcode = shop.zipcode;
                        fds.city = shop.city;
                        fds.street = shop.name + ", " + shop.address;
                        break;
                    case "deposit":
                        fds.deposit_info = change.info;
                        break;
                    case "refused":
                        fds.refused = true;
                        break;
                }
                if (!string.IsNullOrEmpty(change.altconsigname))
                {
                    fds.altconsigname = change.altconsigname;
                }
            }
            fds.recorded.Clear();
            var sendemail = Bool(r, "sendemail");
            fds.commits.Add(summary + (sendemail ? " [e-mail copy to " + fds.email + "]" : ""));
            var tracking = _store.tracking.FirstOrDefault(t => t.pclid == fds.pclid);
            if (tracking != null)
            {
                var now = DateTime.Now;
                tracking.statuses.Add(new TrackingEvent
                {
                    date = new DateTime(now.Year, now.Month, now.Day, now.Hour, now.Minute, now.Second),
                    code = "FDS",
                    depotinfo = "",
                    desc = "Delivery changed by the consignee",
                    info = now.ToString("yyyyMMdd'T'HHmmss", CultureInfo.InvariantCulture)
                });
            }
            return new
            {
                message = "The changes to parcel " + fds.pclid + " are final: " + summary + "."
                    + (sendemail ? " A copy has been sent to " + fds.email + "." : "")
            };
        }
        #endregion
    }
    //##########################################################################
}
