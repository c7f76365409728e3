namespace Brirodor.Android.Converters
{
    /// <summary>
    /// Keys of the shared texts the converters show.
    /// </summary>
    public static class LocalizedTextEnum
    {
        public const string WaitAcceptGift = "WaitAcceptGift";
        public const string AcceptGift = "AcceptGift";
        public const string OrderGiftItem = "OrderGiftItem";
        public const string OrderServiceItem = "OrderServiceItem";
        public const string Save = "Save";
        public const string Next = "Next";
    }
}
