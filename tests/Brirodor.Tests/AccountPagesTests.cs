/*
 * Each test opens an AppSession in a using block, so it is disposed even when an assert fails, and
 * logs in first. It then drives the app with text commands passed to Touch, each of which returns
 * the resulting screen as text; the asserts search that text for widget names, values, toasts or
 * dialog headers. ServerCalls is checked to prove that a rejected form never reached the server.
 * Start is called after each save so the page is built again and must show the saved value.
 */
using Xunit;

namespace Brirodor.Tests
{
    /// <summary>
    /// The dashboard's account pages from the menu: account data, balance, address, terms, news,
    /// help, contact, refresh and exit.
    /// </summary>
    public class AccountPagesTests
    {
        [Fact]
        public void AccountPageShowsTheEmailSavesANewOneWithANewPasswordAndRefusesAMalformedOne()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                app.Touch("tap menuImageView");
                // Judging by the asserts in this class, menuListView entry 2 opens the account
                // page, 3 the balance, 4 the address, 5 the terms, 16 the contact page, 17 help
                // and 0 the news.
                Assert.Contains("emailEdit EditText \"anna@example.com\"", app.Touch("pick menuListView 2"));

                app.Touch("type emailEdit anna.example.com");
                // A value without an at sign is refused with a toast, not with a field error as an
                // empty value gets in the next test.
                Assert.Contains("toast: Information: The e-mail address is not valid.", app.Touch("tap saveButton"));
                // This is checked right after the refusal, so the check runs on the device before
                // any request is sent.
                Assert.DoesNotContain("user/modifyData", app.ServerCalls);

                app.Touch("type emailEdit anna@example.org");
                // Filling both password fields with the same value sends the password along with
                // the e-mail, which is why this toast names both.
                app.Touch("type passwordEdit secret9");
                app.Touch("type passwordAgainEdit secret9");
                Assert.Contains("toast: Information: Your e-mail address and your new password have been saved.", app.Touch("tap saveButton"));
                app.Start();
                // The new e-mail shows up in the menu itself, so tapping menuImageView is enough
                // to see it after Start.
                Assert.Contains("- TextView \"anna@example.org\"", app.Touch("tap menuImageView"));
            }
        }

        [Fact]
        public void AccountPageMarksAnEmptyEmailAndAMissingOrDifferentRepeatedPasswordAndKeepsANewLanguage()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                app.Touch("tap menuImageView");
                app.Touch("pick menuListView 2");
                // "type" with no text clears the field, which brings up the field error on
                // emailError instead of a toast.
                app.Touch("type emailEdit");
                Assert.Contains("emailError TextView \"Please enter your e-mail address.\"", app.Touch("tap saveButton"));

                app.Touch("type emailEdit anna@example.com");
                app.Touch("type passwordEdit secret9");
                // A missing repeat is marked on its own field, while a repeat that differs gives a
                // toast, as the next two lines show.
                Assert.Contains("passwordAgainError TextView \"Please enter your password again.\"", app.Touch("tap saveButton"));
                app.Touch("type passwordAgainEdit secret8");
                Assert.Contains("toast: Information: The two passwords differ.", app.Touch("tap saveButton"));
                Assert.DoesNotContain("user/modifyData", app.ServerCalls);

                // Clearing the password again means only the e-mail is saved. The country and
                // language picks are saved with it, and the toast asks for a new login to use the
                // language.
                app.Touch("type passwordEdit");
                app.Touch("pick countryListSelector 1");
                app.Touch("pick languagesSpinner 6");
                Assert.Contains("toast: Information: Your e-mail address has been saved. Please log in again to use the new language.", app.Touch("tap saveButton"));
                app.Start();
                app.Touch("tap menuImageView");
                var page = app.Touch("pick menuListView 2");
                // The asterisk marks the selected entry, with its list index in brackets, so these
                // two lines show that both picks were kept.
                Assert.Contains("*[1] Slovakia (Slovak)", page);
                Assert.Contains("*[6] English", page);
            }
        }

        [Fact]
        public void BalancePageShowsTheNameAndPointsFromTheServer()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                app.Touch("tap menuImageView");
                var page = app.Touch("pick menuListView 3");
                Assert.Contains("- TextView \"Anna Kovacs\"", page);
                // Name and points come from the logged-in user's stored data, here 25000 points.
                Assert.Contains("- TextView \"25000\"", page);
            }
        }

        [Fact]
        public void AddressPageShowsTheStoredAddressSavesAnEditedStreetAndMarksAnEmptyCity()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                app.Touch("tap menuImageView");
                Assert.Contains("streetEdit EditText \"Nador utca 12.\"", app.Touch("pick menuListView 4"));

                app.Touch("type cityEdit");
                Assert.Contains("cityError TextView \"Please enter the city.\"", app.Touch("tap saveButton"));
                // An empty city stops the save on the device, so user/modifyAddress never appears
                // in ServerCalls.
                Assert.DoesNotContain("user/modifyAddress", app.ServerCalls);

                app.Touch("type cityEdit Budapest");
                app.Touch("type streetEdit Kossuth ter 1.");
                Assert.Contains("toast: Information: Your default address has been saved.", app.Touch("tap saveButton"));
                app.Start();
                app.Touch("tap menuImageView");
                Assert.Contains("streetEdit EditText \"Kossuth ter 1.\"", app.Touch("pick menuListView 4"));
            }
        }

        [Fact]
        public void TermsNewsAndHelpPagesLoadTheAddressesTheServerNamed()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                app.Touch("tap menuImageView");
                Assert.Contains("allowAccountWebView WebView url=http://127.0.0.1:5080/pages/terms.html", app.Touch("pick menuListView 5"));
                app.Touch("tap menuImageView");
                Assert.Contains("wvHelp WebView url=http://127.0.0.1:5080/pages/help.html", app.Touch("pick menuListView 17"));
                app.Touch("tap menuImageView");
                Assert.Contains("newsWebView WebView url=http://127.0.0.1:5080/pages/news.html", app.Touch("pick menuListView 0"));
            }
        }

        [Fact]
        public void ContactPageSendsTheMessageAndMarksAnEmptyOne()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                app.Touch("tap menuImageView");
                app.Touch("pick menuListView 16");
                Assert.Contains("emailTextError TextView \"Please write your message.\"", app.Touch("tap sendButton"));
                Assert.DoesNotContain("sendContactRequest", app.ServerCalls);

                app.Touch("type emailTextEdit Where is my parcel?");
                // This is the first contact message of the session, so it is given number 1.
                Assert.Contains("toast: Information: Thank you, your message has been received (no. 1).", app.Touch("tap sendButton"));
            }
        }

        [Fact]
        public void RefreshReloadsAPageOpenedOfflineAndBackAsksBeforeLeaving()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                // With the network off, the balance page shows a Refresh button instead of the
                // data. Tapping that button while still offline only brings the toast.
                app.Touch("network off");
                app.Touch("tap menuImageView");
                Assert.Contains("refreshButton Button \"Refresh\"", app.Touch("pick menuListView 3"));
                Assert.Contains("toast: Information: There is no internet connection.", app.Touch("tap refreshButton"));

                app.Touch("network on");
                var page = app.Touch("tap refreshButton");
                Assert.Contains("- TextView \"25000\"", page);
                // Once the network is back, Refresh loads the points and the button disappears
                // from the page.
                Assert.DoesNotContain("refreshButton", page);

                // Back on the dashboard opens a confirm dialog. Cancel keeps the dashboard, and a
                // second back followed by OK closes the app, as AppClosed shows.
                Assert.Contains("== DashboardView / dialog ==", app.Touch("back"));
                Assert.Contains("== DashboardView ==", app.Touch("tap dialogCancelButton"));
                app.Touch("back");
                app.Touch("tap dialogOkButton");
                Assert.True(app.AppClosed);
            }
        }
    }
}
