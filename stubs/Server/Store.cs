// Stand-in for the app's remote web service: the state it keeps, read from data.json and changed in memory only.
using System;
using System.Collections.Generic;

namespace Brirodor.Server
{
    //##########################################################################
    public class Store
    {
        public ServiceAccount service { get; set; }
        public Config config { get; set; }
        public List<Page> pages { get; set; }
        public List<User> users { get; set; }
        public List<RegisteredParcel> parcels { get; set; }
        public List<Tracking> tracking { get; set; }
        public List<Shop> pclshops { get; set; }
        public List<Gift> gifts { get; set; }
        public List<Image> images { get; set; }
        public List<Order> orders { get; set; }
        public PriceTable prices { get; set; }
        public List<FdsParcel> fdsparcels { get; set; }
        public List<Contact> contacts { get; set; }
    }

    //##########################################################################
    public class ServiceAccount
    {
        public string username { get; set; }
        public string password { get; set; }
    }

    //##########################################################################
    public class Config
    {
        public DateTime gcc_change { get; set; }
        public string allowed_ctrcodes { get; set; }
        public string allowed_languages { get; set; }
        public string gcc_path { get; set; }
        public string news_path { get; set; }
        public string help_path { get; set; }
        public string parcellocker_ctrcodes { get; set; }
    }

    //##########################################################################
    public class Page
    {
        public string path { get; set; }
        public string title { get; set; }
        public List<string> body { get; set; }
    }

    //##########################################################################
    public class User
    {
        public string userid { get; set; }
        public string username { get; set; }
        public string password { get; set; }
        public string email { get; set; }
        public string name { get; set; }
        public int points { get; set; }
        public Address address { get; set; }
    }

    //##########################################################################
    public class Address
    {
        public string consigname { get; set; }
        public string street { get; set; }
        public string zipcode { get; set; }
        public string city { get; set; }
        public string phone { get; set; }
        public string note { get; set; }
        public string ctrcode { get; set; }
    }

    //##########################################################################
    public class RegisteredParcel
    {
        public string userid { get; set; }
        public string pclid { get; set; }
        public int direction { get; set; }
        public string status { get; set; }
        public string rating { get; set; }
    }

    //##########################################################################
    public class Tracking
    {
        public string pclid { get; set; }
        public string clientref { get; set; }
        public int direction { get; set; }
        public string weight { get; set; }
        public List<TrackingEvent> statuses { get; set; }
    }

    //##########################################################################
    public class TrackingEvent
    {
        public DateTime? date { get; set; }
        public string code { get; set; }
        public string depotinfo { get; set; }
        public string desc { get; set; }
        public string info { get; set; }
    }

    //##########################################################################
    public class Shop
    {
        public string pclshopid { get; set; }
        public string type { get; set; }
        public string geolat { get; set; }
        public string geolng { get; set; }
        public string name { get; set; }
        public string ctrcode { get; set; }
        public string zipcode { get; set; }
        public string city { get; set; }
        public string address { get; set; }
        public Dictionary<string, OpenDay> opentimes { get; set; }
        public string pl_allowed { get; set; }
    }

    //##########################################################################
    public class OpenDay
    {
        public string open { get; set; }
        public string midbreak { get; set; }
        public string day { get; set; }
    }

    //##########################################################################
    public class Gift
    {
        public string giftid { get; set; }
        public string type { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public string pointValue { get; set; }
        public string listimg { get; set; }
        public string formimg { get; set; }
    }

    //##########################################################################
    public class Image
    {
        public string name { get; set; }
        public string file { get; set; }
    }

    //##########################################################################
    public class Order
    {
        public int orderid { get; set; }
        public string userid { get; set; }
        public string giftid { get; set; }
        public string ordertype { get; set; }
        public string name { get; set; }
        public DateTime? deliverydate { get; set; }
        public string deliveryaddress { get; set; }
        public int amount { get; set; }
        public string note { get; set; }
    }

    //##########################################################################
    public class PriceTable
    {
        public SizeLimits maxvalues { get; set; }
        public List<SizeCategory> sizes { get; set; }
    }

    //##########################################################################
    public class SizeLimits
    {
        public int maxlength { get; set; }
        public int maxwidth { get; set; }
        public int maxheight { get; set; }
        public int maxgirthandlength { get; set; }
    }

    //##########################################################################
    public class SizeCategory
    {
        public string size { get; set; }
        public int maxlength { get; set; }
        public int maxwidth { get; set; }
        public int maxheight { get; set; }
        public Dictionary<string, string> domestic { get; set; }
        public Dictionary<string, string> abroad { get; set; }
    }

    //##########################################################################
    public class FdsParcel
    {
        public string pclid { get; set; }
        public string userid { get; set; }
        public string fdspwd { get; set; }
        public string ctrcode { get; set; }
        public string zipcode { get; set; }
        public string city { get; set; }
        public string street { get; set; }
        public string origconsigname { get; set; }
        public string altconsigname { get; set; }
        public string firstdel_date { get; set; }
        public string deliverydate { get; set; }
        public string email { get; set; }
        public string smsnr { get; set; }
        public string services { get; set; }
        public int latedelivery_allowed { get; set; }
        public List<string> allowed_dates { get; set; }
        public string agreementtxt { get; set; }
        public List<FdsMenu> allowed_menus { get; set; }
        // Filled at run time: the recorded changes by reqtype, and what commits left behind.
        public Dictionary<string, FdsChange> recorded { get; set; } = new Dictionary<string, FdsChange>();
        public string deposit_info { get; set; }
        public bool refused { get; set; }
        public List<string> commits { get; set; } = new List<string>();
    }

    //##########################################################################
    public class FdsMenu
    {
        public int index { get; set; }
        public string name { get; set; }
        public string status { get; set; }
        public int system_id { get; set; }
    }

    //##########################################################################
    public class FdsChange
    {
        public string reqtype { get; set; }
        public string deliverydate { get; set; }
        public bool latedelivery { get; set; }
        public string ctrcode { get; set; }
        public string zipcode { get; set; }
        public string city { get; set; }
        public string street { get; set; }
        public string altconsigname { get; set; }
        public string infotel { get; set; }
        public string infomail { get; set; }
        public string pclshopid { get; set; }
        public string info { get; set; }
    }

    //##########################################################################
    public class Contact
    {
        public string userid { get; set; }
        public string emailtxt { get; set; }
        public DateTime date { get; set; }
    }
    //##########################################################################
}
