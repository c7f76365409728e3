/*
 * Walks the gifts and services pages of the app: the catalogue, an item's detail, the order forms
 * for gifts and for a pickup service, and the list of orders. OpenCatalogue logs in the default
 * user and opens page 7 of the menu. OrderForm then goes from the catalogue to a gift's order
 * form, and many assertions check the points taken and the balance left. Checks on ServerCalls
 * show which refusals happen on the device before any order or balance call is made.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace Brirodor.Tests
{
    /// <summary>
    /// Gifts and services for points: the catalogue, an item's detail, ordering a gift and a
    /// pickup service, and the order list.
    /// </summary>
    public class GiftTests
    {
        [Fact]
        public void TheCatalogueShowsTheGiftsAndTheServicesFromTheServerOnTheirTwoPages()
        {
            using (var app = new AppSession())
            {
                var catalogue = OpenCatalogue(app);
                Assert.Contains("giftLabel Button \"Gifts\"", catalogue);
                // Each row prints the points, the name and the description, in the order the
                // server sends them.
                Assert.Contains("listView ListView\n"
                    + "   [0] 1500 points | Coffee mug | White ceramic mug, 3 dl.\n"
                    + "   [1] 4000 points | Umbrella | Folding umbrella with a carry case.\n"
                    + "   [2] 800 points | Tote bag | Cotton shopping bag.\n", catalogue);

                // The services are a second page of the same screen, listed in listView2.
                var services = app.Touch("tap serviceLabel");
                Assert.Contains("serviceLabel Button \"Services\"", services);
                Assert.Contains("listView2 ListView\n"
                    + "   [0] 3000 points | Courier pickup | A courier collects your parcel at the address and on the day you choose.\n"
                    + "   [1] 5000 points | Express delivery | Your parcel is delivered on the next working day.\n", services);
            }
        }

        [Fact]
        public void AGiftsDetailLeadsToTheOrderFormOnlyForAnAmountTheBalanceCovers()
        {
            using (var app = new AppSession())
            {
                OpenCatalogue(app);
                var detail = app.Touch("pick listView 1");
                Assert.Contains("== GiftOrServiceDetailView ==", detail);
                // The detail shows the name and then the points.
                Assert.Contains("- TextView \"Umbrella\"\n- TextView \"4000\"", detail);
                Assert.Contains("- TextView \"Folding umbrella with a carry case.\"", detail);

                // An amount of 0 is refused on the device without asking the server for the
                // balance.
                app.Touch("type amountEdit 0");
                Assert.Contains("toast: Information: Please enter the amount.", app.Touch("tap buyButton"));
                Assert.DoesNotContain("user/getBalance", app.ServerCalls);

                // Anna has 25000 points: 7 umbrellas cost 28000, 6 cost 24000.
                app.Touch("type amountEdit 7");
                var refused = app.Touch("tap buyButton");
                Assert.Contains("== GiftOrServiceDetailView ==", refused);
                Assert.Contains("toast: Information: Your points do not cover this order.", refused);

                app.Touch("type amountEdit 6");
                // An amount the balance covers opens the order form, which repeats the name and
                // the chosen amount.
                var form = app.Touch("tap buyButton");
                Assert.Contains("== GiftAllowView ==", form);
                Assert.Contains("- TextView \"Umbrella\"\n- TextView \"6\"", form);
            }
        }

        [Fact]
        public void AGiftOrderedToTheDefaultAndToAnotherAddressIsConfirmedAndTakesThePoints()
        {
            using (var app = new AppSession())
            {
                OpenCatalogue(app);
                OrderForm(app, 1, 4);
                // Using the default address hides the address fields, so the order can be sent at
                // once.
                Assert.DoesNotContain("nameEdit", app.Touch("tap defaultAddressCheck"));
                var confirmed = app.Touch("tap buyButton");
                Assert.Contains("== DashboardView ==", confirmed);
                // Four umbrellas at 4000 points take 16000 of the 25000 points, leaving 9000; the
                // server numbers this order 3.
                Assert.Contains("toast: Information: Your order no. 3 for 4 x Umbrella has been received; 16000 points were taken and 9000 remain.", confirmed);

                OrderForm(app, 1, 2);
                app.Touch("type nameEdit Eva Toth");
                app.Touch("type zipEdit 6720");
                app.Touch("type cityEdit Szeged");
                app.Touch("type phoneEdit +36301112222");
                // Every address field but the street is filled, so only the street error shows.
                var empty = app.Touch("tap buyButton");
                Assert.Contains("streetError TextView \"Please enter the street.\"", empty);
                Assert.DoesNotContain("nameError", empty);
                // Exactly one order call so far, the first order, so the form with the missing
                // street never reached the server.
                Assert.Single(Regex.Matches(app.ServerCalls, "gift/sendOrder"));

                app.Touch("type streetEdit Karasz utca 3.");
                // Two more umbrellas take 8000 of the 9000 points, leaving 1000, and the order is
                // numbered 4.
                Assert.Contains("toast: Information: Your order no. 4 for 2 x Umbrella has been received; 8000 points were taken and 1000 remain.", app.Touch("tap buyButton"));

                // 1000 points are left, so the app now refuses a 1500-point mug.
                app.Touch("pick listView 0");
                app.Touch("type amountEdit 1");
                Assert.Contains("toast: Information: Your points do not cover this order.", app.Touch("tap buyButton"));
            }
        }

        [Fact]
        public void APickupServiceWithADateIsConfirmedAndADateBeforeTodayIsRefused()
        {
            using (var app = new AppSession())
            {
                OpenCatalogue(app);
                app.Touch("tap serviceLabel");
                var detail = app.Touch("pick listView2 0");
                // A service has no amount field; the buy button goes straight to its form.
                Assert.DoesNotContain("amountEdit", detail);
                Assert.Contains("== ServiceAllowView ==", app.Touch("tap buyButton"));

                var today = DateTime.Today;
                app.Touch("tap transferTime");
                app.Touch("type android:datePicker " + today.AddDays(-1).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                // Yesterday's date is refused, and the shown date stays at today.
                var past = app.Touch("tap android:button1");
                Assert.Contains("toast: Information: The date cannot be earlier than today.", past);
                Assert.Contains("- TextView \"" + today.ToShortDateString() + "\"", past);

                var day = today.AddDays(3);
                app.Touch("tap transferTime");
                app.Touch("type android:datePicker " + day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
                Assert.Contains("- TextView \"" + day.ToShortDateString() + "\"", app.Touch("tap android:button1"));

                // The default address is used as the pickup address, and only the delivery address
                // is typed in.
                app.Touch("tap defaultFromCheck");
                app.Touch("type toNameEdit Eva Toth");
                app.Touch("type toZipEdit 6720");
                app.Touch("type toCityEdit Szeged");
                app.Touch("type toPhoneEdit +36301112222");
                var empty = app.Touch("tap buyButton");
                Assert.Contains("toStreetError TextView \"Please enter the street.\"", empty);
                // With the street missing, no service order call is made.
                Assert.DoesNotContain("gift/sendServiceOrder", app.ServerCalls);

                app.Touch("type toStreetEdit Karasz utca 3.");
                var confirmed = app.Touch("tap buyButton");
                Assert.Contains("== DashboardView ==", confirmed);
                // The service costs 3000 of the 25000 points, leaving 22000; the toast prints the
                // day as yyyy.MM.dd.
                Assert.Contains("toast: Information: Your order no. 3 for Courier pickup on " + day.ToString("yyyy.MM.dd", CultureInfo.InvariantCulture)
                    + " has been received; 3000 points were taken and 22000 remain.", confirmed);
            }
        }

        [Fact]
        public void TheOrdersPageListsTheUsersOrdersWithTheNewOneAndTheirType()
        {
            using (var app = new AppSession())
            {
                OpenCatalogue(app);
                // Orders one tote bag, row 2, for 800 points, to the default address.
                OrderForm(app, 2, 1);
                app.Touch("tap defaultAddressCheck");
                app.Touch("tap buyButton");

                app.Touch("tap menuImageView");
                var orders = app.Touch("pick menuListView 8");
                // Each row prints number, type, name, amount, date and address. Orders 1 and 2
                // come from the server. The new order is number 3, and its date is seven days from
                // today.
                Assert.Contains("orderListView MvxListView\n   [0] 1 | Gift | Coffee mug | 2 | ", orders);
                Assert.Contains("   [1] 2 | Service | Courier pickup | 1 | ", orders);
                Assert.Contains("   [2] 3 | Gift | Tote bag | 1 | " + DateTime.Today.AddDays(7).ToShortDateString()
                    + " | Anna Kovacs, 1051 Budapest, Nador utca 12.\n", orders);
            }
        }

        private static string OpenCatalogue(AppSession app)
        {
            app.LogIn();
            app.Touch("tap menuImageView");
            // Page 7 of the menu is the catalogue; the returned screen shows its gifts page.
            return app.Touch("pick menuListView 7");
        }

        /// <summary>
        /// From the catalogue, the gift in the given row with the given amount, on to its order
        /// form.
        /// </summary>
        private static void OrderForm(AppSession app, int row, int amount)
        {
            app.Touch("pick listView " + row);
            app.Touch("type amountEdit " + amount);
            // Asserts that the amount was accepted, which needs a balance that covers it.
            Assert.Contains("== GiftAllowView ==", app.Touch("tap buyButton"));
        }
    }
}
