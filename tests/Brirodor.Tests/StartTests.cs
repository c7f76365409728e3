/*
 * Walks the app's start path: the first run picks country and language, then the terms, then login
 * or registration. Start can be called again within a session, and each call shows the screen that
 * the stored state leads to. The tests use this to prove what was remembered after accepting,
 * declining, logging in or logging out. StopServer cuts the server off mid-session, so the tests
 * can check the messages shown without it and which screens still open.
 */
using Xunit;

namespace Brirodor.Tests
{
    /// <summary>
    /// The app's start on the device: first run, terms, login, registration and logout.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void FirstRunTakesCountryAndLanguageThenTheTermsThenLogin()
        {
            using (var app = new AppSession())
            {
                Assert.Contains("== CountryAndLanguagesView ==", app.Start());
                app.Touch("pick countrySpinner 1");
                // The star in front of [6] marks the entry just picked in languageSpinner.
                Assert.Contains("*[6] English", app.Touch("pick languageSpinner 6"));

                var terms = app.Touch("tap nextButton");
                Assert.Contains("== AllowView ==", terms);
                Assert.Contains("url=http://127.0.0.1:5080/pages/terms.html", terms);
                Assert.Contains("== LoginView ==", app.Touch("tap acceptButton"));
                // After the terms are accepted, a fresh Start goes straight to login, so country,
                // language and terms are not asked again.
                Assert.Contains("userNameEdit EditText", app.Start());
            }
        }

        [Fact]
        public void AFirstRunWithTheServerStoppedSaysSoAndOffersTheRefreshButton()
        {
            using (var app = new AppSession())
            {
                // The server is stopped before the very first Start, so the first screen must
                // already report the failure by a toast and offer a Refresh button.
                app.StopServer();
                var screen = app.Start();
                Assert.Contains("refreshButton Button \"Refresh\"", screen);
                Assert.Contains("toast: Information: The server could not be reached.", screen);
            }
        }

        [Fact]
        public void DecliningTheTermsClosesTheApp()
        {
            using (var app = new AppSession())
            {
                app.Start();
                app.Touch("tap nextButton");
                app.Touch("tap declineButton");
                // Declining sets AppClosed. Since the terms were never accepted, the next Start
                // shows them again, while the country and language step is skipped.
                Assert.True(app.AppClosed);
                Assert.Contains("== AllowView ==", app.Start());
            }
        }

        [Fact]
        public void LoginWithRememberMeReachesTheNewsPageAndAFieldLeftEmptyOrAWrongPasswordDoesNot()
        {
            using (var app = new AppSession())
            {
                app.Start();
                app.Touch("tap nextButton");
                app.Touch("tap acceptButton");
                app.Touch("type userNameEdit anna");
                // With only the user name typed, login stops at the password field error, and
                // ServerCalls holds no auth/login request.
                var empty = app.Touch("tap loginButton");
                Assert.Contains("passwordError TextView \"Please enter your password.\"", empty);
                Assert.DoesNotContain("auth/login", app.ServerCalls);

                app.Touch("type passwordEdit wrong");
                // The server refuses a wrong password by a toast naming the user, and the login
                // view stays.
                var wrong = app.Touch("tap loginButton");
                Assert.Contains("== LoginView ==", wrong);
                Assert.Contains("toast: Information: The password given for 'anna' is wrong.", wrong);

                app.Touch("type passwordEdit anna123");
                app.Touch("tap rememberMeCheck");
                var dashboard = app.Touch("tap loginButton");
                Assert.Contains("== DashboardView ==", dashboard);
                // After a successful login the dashboard loads the news page into newsWebView.
                Assert.Contains("newsWebView WebView url=http://127.0.0.1:5080/pages/news.html", dashboard);
            }
        }

        [Fact]
        public void RegistrationLogsTheNewUserInAfterTheTermsAndRefusesATakenName()
        {
            using (var app = new AppSession())
            {
                app.Start();
                app.Touch("tap nextButton");
                app.Touch("tap acceptButton");
                // The same control id, registrationButton, opens the form from the login view and
                // then submits it from the form.
                app.Touch("tap registrationButton");
                app.Touch("type emailEdit cecil@example.hu");
                app.Touch("type userNameEdit bela");
                app.Touch("type passwordEdit secret1");
                app.Touch("type passwordAgainEdit secret1");
                // A taken user name is refused by a toast. Only userNameEdit is retyped
                // afterwards, so the other fields are kept for the next submit.
                Assert.Contains("toast: Information: The user name 'bela' is already taken.", app.Touch("tap registrationButton"));

                app.Touch("type userNameEdit cecil");
                Assert.Contains("== AllowView ==", app.Touch("tap registrationButton"));
                // A successful registration shows the terms before the dashboard, and the opened
                // menu then shows the email that was registered.
                Assert.Contains("== DashboardView ==", app.Touch("tap acceptButton"));
                Assert.Contains("- TextView \"cecil@example.hu\"", app.Touch("tap menuImageView"));
            }
        }

        [Fact]
        public void ALaterStartWithRememberMeOpensTheDashboardAndLogoutReturnsToLoginAlsoWithTheServerStopped()
        {
            using (var app = new AppSession())
            {
                // After LogIn, a new Start opens the dashboard directly, without asking for the
                // login again.
                app.LogIn();
                Assert.Contains("== DashboardView ==", app.Start());
                app.Touch("tap menuImageView");
                // Logging out from the menu forgets the login: later Starts show the login view,
                // even with the server stopped.
                Assert.Contains("== LoginView ==", app.Touch("pick menuListView 18"));
                Assert.Contains("== LoginView ==", app.Start());
                app.StopServer();
                Assert.Contains("== LoginView ==", app.Start());
            }
        }

        [Fact]
        public void LoginWithTheServerStoppedShowsTheFailureAndStaysOnLogin()
        {
            using (var app = new AppSession())
            {
                app.Start();
                app.Touch("tap nextButton");
                app.Touch("tap acceptButton");
                app.Touch("type userNameEdit anna");
                app.Touch("type passwordEdit anna123");
                // The server is stopped only after both fields are filled, so the failure comes
                // from the login request itself, and its connection error is shown as a toast.
                app.StopServer();
                var screen = app.Touch("tap loginButton");
                Assert.Contains("== LoginView ==", screen);
                Assert.Contains("toast: Information: Connection refused", screen);
            }
        }
    }
}
