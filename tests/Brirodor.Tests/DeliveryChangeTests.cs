/*
 * Drives the app through the delivery changes page as a user would and checks the printed screens,
 * toasts and server calls. OpenParcel logs in, opens page 14 of the menu and unlocks one parcel
 * with its password, leaving the app on that parcel's menu of changes. In that menu of parcel 0,
 * row 0 is the date, 1 the address, 2 the map of shops, 3 the locker, 4 the deposit licence and 5
 * refusal; the reset button withdraws every recorded change. Menu cuts the menu part out of a
 * screen so whole menus can be compared before and after changes.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Brirodor.Tests
{
    /// <summary>
    /// Changing the delivery of an incoming parcel: the parcel list, its password, the menu of
    /// changes, each kind of change, withdrawing them and confirming them.
    /// </summary>
    public class DeliveryChangeTests
    {
        /// <summary>
        /// Logs in, opens the delivery changes page and unlocks the parcel in the given row.
        /// </summary>
        private static string OpenParcel(AppSession app, int row = 0, string password = "fds1234")
        {
            // Row 0's parcel unlocks with the default password; another row needs its own password
            // passed in.
            app.LogIn();
            app.Touch("tap menuImageView");
            app.Touch("pick menuListView 14");
            app.Touch("pick parcelListView " + row);
            app.Touch("type passwordEdit " + password);
            return app.Touch("tap dialogOkButton");
        }

        [Fact]
        public void PickingAParcelAsksItsPasswordAndTheRightOneOpensItsMenuOfAllowedChanges()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                app.Touch("tap menuImageView");
                var list = app.Touch("pick menuListView 14");
                // The list shows the parcel numbers from the server as rows 0 and 1.
                Assert.Contains("[0] 001234567894", list);
                Assert.Contains("[1] 002012345673", list);

                Assert.Contains("== DashboardView / dialog ==", app.Touch("pick parcelListView 1"));
                // An empty password is refused on the device: the field error appears and no
                // parcel data is fetched.
                var empty = app.Touch("tap dialogOkButton");
                Assert.Contains("passwordError TextView \"Please enter your password.\"", empty);
                Assert.DoesNotContain("delReq/getParcelData", app.ServerCalls);

                app.Touch("type passwordEdit wrong");
                // A wrong password closes the dialog, returns to the list and names the parcel in
                // a toast.
                var wrong = app.Touch("tap dialogOkButton");
                Assert.Contains("== DashboardView ==", wrong);
                Assert.Contains("toast: Information: The password given for parcel 002012345673 is wrong.", wrong);

                app.Touch("pick parcelListView 1");
                app.Touch("type passwordEdit fds5678");
                var menu = app.Touch("tap dialogOkButton");
                Assert.Contains("== DetailsProvisionsView ==", menu);
                // Parcel 1 allows another set of changes: refusal sits in row 3, and locker and
                // deposit licence are absent.
                Assert.Contains("[0] Delivery date [ ]", menu);
                Assert.Contains("[3] Refuse the parcel [ ]", menu);
                Assert.DoesNotContain("Parcel locker", menu);
                Assert.DoesNotContain("Deposit licence", menu);
            }
        }

        [Fact]
        public void ANewDeliveryDateFromTheAllowedDatesIsRecordedAndShownAsRecorded()
        {
            using (var app = new AppSession())
            {
                OpenParcel(app);
                var dates = app.Touch("pick provisionMenuListView 0");
                // The date in row 2 of the spinner's list is read from the screen, so the test
                // does not depend on today's date; it must look like 2024.03.05.
                var date = Regex.Match(dates, @"\[2\] (\S+)").Groups[1].Value;
                Assert.Matches(@"^\d{4}\.\d\d\.\d\d$", date);
                app.Touch("pick dateSpinner 2");

                var menu = app.Touch("tap saveButton");
                Assert.Contains("toast: Information: Recorded for parcel 001234567894: delivery on " + date + ".", menu);
                // "[x]" marks a change recorded for the parcel, and "[ ]" a change not yet
                // recorded.
                Assert.Contains("[0] Delivery date [x]", menu);
            }
        }

        [Fact]
        public void AnAddressAShopOnTheMapALockerAndADepositLicenceAreRecorded()
        {
            using (var app = new AppSession())
            {
                OpenParcel(app);
                app.Touch("pick provisionMenuListView 1");
                // Country row 1 is the one the toast prints as SK.
                app.Touch("pick countrySpinner 1");
                app.Touch("type zipCodeEdit 81101");
                app.Touch("type cityEdit Bratislava");
                app.Touch("type streetEdit Obchodna 7");
                app.Touch("type nameEdit Eva Kovacova");
                Assert.Contains("toast: Information: Recorded for parcel 001234567894: delivery to Eva Kovacova, 81101 Bratislava, Obchodna 7 (SK).",
                    app.Touch("tap saveButton"));
                // Withdrawing all changes after each save lets every following change start from
                // an untouched menu.
                app.Touch("tap resetButton");

                var map = app.Touch("pick provisionMenuListView 2");
                Assert.Contains("marker[1] Florist Debrecen", map);
                // Picking marker 1 shows that shop's details, and choosing it is what fills the
                // saved change.
                Assert.Contains("- TextView \"Florist Debrecen\"", app.Touch("pick map 1"));
                Assert.Contains("toast: Information: Chosen parcel shop: Florist Debrecen", app.Touch("tap chooseShopButton"));
                Assert.Contains("delivery to the parcel shop Florist Debrecen (HU1002)", app.Touch("tap saveButton"));
                app.Touch("tap resetButton");

                // Opening the locker change already shows the locker's ID, so it is saved with no
                // further input.
                Assert.Contains("- TextView \"HU5001\"", app.Touch("pick provisionMenuListView 3"));
                Assert.Contains("delivery to the parcel locker Locker Keleti (HU5001)", app.Touch("tap saveButton"));
                app.Touch("tap resetButton");

                app.Touch("pick provisionMenuListView 4");
                app.Touch("type depositEdit Behind the garden gate");
                Assert.Contains("Recorded for parcel 001234567894: deposit licence: \"Behind the garden gate\".", app.Touch("tap saveButton"));
                // Reopening the deposit form shows the saved text again.
                Assert.Contains("depositEdit EditText \"Behind the garden gate\"", app.Touch("pick provisionMenuListView 4"));
            }
        }

        [Fact]
        public void WithdrawingOneChangeAndResettingAllLeaveTheMenuAsTheServerHoldsIt()
        {
            using (var app = new AppSession())
            {
                // The menu as the server holds it before any change is made; both later checks
                // compare against it.
                var menu = Menu(OpenParcel(app));
                app.Touch("pick provisionMenuListView 0");
                app.Touch("pick dateSpinner 1");
                app.Touch("tap saveButton");

                app.Touch("pick provisionMenuListView 0");
                Assert.Contains("toast: Information: The delivery date change of parcel 001234567894 has been withdrawn.", app.Touch("tap withdrawButton"));
                // Withdrawing the one change and cancelling brings back exactly that first menu.
                Assert.Equal(menu, Menu(app.Touch("tap cancelButton")));

                app.Touch("pick provisionMenuListView 0");
                app.Touch("pick dateSpinner 1");
                app.Touch("tap saveButton");
                app.Touch("pick provisionMenuListView 1");
                app.Touch("type streetEdit Vaci utca 1.");
                Assert.Contains("toast: Information: Recorded for parcel 001234567894: delivery to", app.Touch("tap saveButton"));
                var reset = app.Touch("tap resetButton");
                // The toast counts the changes withdrawn: the date and the address make 2.
                Assert.Contains("toast: Information: All 2 recorded changes of parcel 001234567894 have been withdrawn.", reset);
                Assert.Equal(menu, Menu(reset));
            }
        }

        /// <summary>
        /// The menu's rows and buttons on a printed screen.
        /// </summary>
        private static string Menu(string screen)
        {
            // Takes the screen from the list's name up to, but not including, the cancel button,
            // so the comparison leaves out toasts and the rest of the page.
            var start = screen.IndexOf("provisionMenuListView");
            return screen.Substring(start, screen.IndexOf("cancelButton") - start);
        }

        [Fact]
        public void RefusingTheParcelIsRecorded()
        {
            using (var app = new AppSession())
            {
                OpenParcel(app);
                // Refusal is recorded as soon as its row is picked, with no form in between.
                var menu = app.Touch("pick provisionMenuListView 5");
                Assert.Contains("== DetailsProvisionsView ==", menu);
                Assert.Contains("toast: Information: Recorded for parcel 001234567894: refusal of the parcel.", menu);
            }
        }

        [Fact]
        public void ConfirmingShowsTheSummaryAndAcceptingCommitsTheChangesAndReturnsToTheList()
        {
            using (var app = new AppSession())
            {
                OpenParcel(app);
                // The date in row 3 is read the same way as in the date test and then picked.
                var date = Regex.Match(app.Touch("pick provisionMenuListView 0"), @"\[3\] (\S+)").Groups[1].Value;
                app.Touch("pick dateSpinner 3");
                app.Touch("tap saveButton");

                var summary = app.Touch("tap nextButton");
                Assert.Contains("== DetailsProvisionsView / dialog ==", summary);
                // The summary lists each recorded change under the parcel number; the closing
                // quote ends the printed text of the dialog.
                Assert.Contains("Parcel 001234567894, changes to confirm:\n- delivery on " + date + "\"", summary);
                // Ticking the e-mail box adds the sentence about the sent copy to the final toast.
                app.Touch("tap sendEmailCheck");
                var list = app.Touch("tap dialogOkButton");
                Assert.Contains("== DashboardView ==", list);
                Assert.Contains("[0] 001234567894", list);
                Assert.Contains("toast: Information: The changes to parcel 001234567894 are final: delivery on " + date
                    + ". A copy has been sent to anna@example.com.", list);

                // After the commit, reopening the parcel shows the chosen date as the current
                // value and no pending change in row 0.
                app.Touch("pick parcelListView 0");
                app.Touch("type passwordEdit fds1234");
                var menu = app.Touch("tap dialogOkButton");
                Assert.Contains("- TextView \"" + date + "\"", menu);
                Assert.Contains("[0] Delivery date [ ]", menu);
            }
        }
    }
}
