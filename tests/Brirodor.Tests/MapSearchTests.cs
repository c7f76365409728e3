/*
 * Checks the parcel shop search page, opened as page 12 of the menu after logging in: the markers
 * on the map, the list below it, the search field, the shop and locker selector and choosing a
 * shop. Markers appear some time after the list, so ShowWhen asks the device for its screen again
 * until a marker is printed. StoredSettings reads the app's stored settings from the session's
 * data folder, to show that a chosen shop's ID was saved.
 */
using System.IO;
using System.Linq;
using System.Threading;
using Xunit;

namespace Brirodor.Tests
{
    /// <summary>
    /// The parcel shop search page: shops and lockers on the map and in the list, search, and
    /// choosing a shop.
    /// </summary>
    public class MapSearchTests
    {
        [Fact]
        public void ThePageListsTheParcelShopsOnTheMapAndInTheListAndTheSelectorSwitchesToLockers()
        {
            using (var app = new AppSession())
            {
                OpenPage(app);
                // Waits for the second marker, since the list is ready before the map.
                var shops = ShowWhen(app, "marker[1] Florist Debrecen");
                Assert.Contains("marker[0] Corner Shop Belvaros", shops);
                Assert.Contains("[0] Corner Shop Belvaros | 1052 | Budapest | Vaci utca 20.\n", shops);
                Assert.Contains("[1] Florist Debrecen | 4024 | Debrecen | Piac utca 45.\n", shops);
                app.Touch("tap searchButton");
                // Searching with an empty field keeps the full list.
                Assert.Contains("[1] Florist Debrecen | 4024", app.Touch("tap findButton"));

                // Selector row 1 switches to lockers; the "*" marks the selected row, and no shop
                // rows remain.
                var lockers = app.Touch("pick spinner 1");
                Assert.Contains("*[1] Parcel lockers", lockers);
                Assert.Contains("[0] Locker Keleti | 1087 | Budapest | Kerepesi ut 2.", lockers);
                Assert.Contains("[1] Locker Allee | 1117 | Budapest | Oktober huszonharmadika utca 8.", lockers);
                Assert.DoesNotContain("| Corner Shop Belvaros", lockers);
                Assert.Contains("marker[1] Locker Allee", ShowWhen(app, "marker[0] Locker Keleti"));
            }
        }

        [Fact]
        public void SearchingATownOrStreetNarrowsTheListAndASearchWithNoMatchSaysSo()
        {
            using (var app = new AppSession())
            {
                OpenPage(app);
                app.Touch("tap searchButton");
                // Picking suggestion 1 from the search field shows that shop's details.
                Assert.Contains("detailsName TextView \"Florist Debrecen\"", app.Touch("pick mapEditText 1"));
                // Searching is not case sensitive: "DEBRECEN" finds the town.
                app.Touch("type mapEditText DEBRECEN");
                var town = app.Touch("tap findButton");
                Assert.Contains("[0] Florist Debrecen", town);
                Assert.DoesNotContain("Corner Shop Belvaros |", town);

                // "váci" finds "Vaci utca", so the accent does not stop a match.
                app.Touch("type mapEditText váci");
                var street = app.Touch("tap findButton");
                Assert.Contains("[0] Corner Shop Belvaros", street);
                Assert.DoesNotContain("Florist Debrecen |", street);

                app.Touch("type mapEditText nowhere");
                var none = app.Touch("tap findButton");
                Assert.Contains("emptyText TextView \"No parcel shop was found.\"", none);
                // Only the list part of the screen is checked, so rows elsewhere on the page do
                // not count.
                Assert.DoesNotContain("[0]", none.Substring(none.IndexOf("shopListView")));

                // Clearing empties the field, brings back every shop and removes the no-match
                // text.
                var cleared = app.Touch("tap clearButton");
                Assert.Contains("mapEditText AutoCompleteTextView \"\"", cleared);
                Assert.Contains("[1] Florist Debrecen", cleared);
                Assert.DoesNotContain("emptyText", cleared);

                ShowWhen(app, "marker[1] Florist Debrecen");
                Assert.Contains("detailsName TextView \"Florist Debrecen\"", app.Touch("pick mapEditText 1"));
            }
        }

        [Fact]
        public void ChoosingAShopFromTheListOrAMarkerAndConfirmingStoresItAndConfirmingNoneAsksForOne()
        {
            using (var app = new AppSession())
            {
                OpenPage(app);
                // Confirming with nothing chosen only shows a toast.
                Assert.Contains("toast: Information: Please choose a parcel shop first.", app.Touch("tap selectButton"));

                var picked = app.Touch("pick shopListView 1");
                // A picked row grows to show the opening hours after the address.
                Assert.Contains("[1] Florist Debrecen | 4024 | Debrecen | Piac utca 45. | Monday | 09:00-17:00 | Tuesday", picked);
                Assert.Contains("toast: Information: Chosen parcel shop: Florist Debrecen", app.Touch("tap selectButton"));
                // The chosen shop's ID is written to the app's stored settings.
                Assert.Contains("HU1002", StoredSettings(app));

                ShowWhen(app, "marker[1] Florist Debrecen");
                // Picking marker 0 chooses that shop's details instead of the one chosen from the
                // list.
                Assert.Contains("detailsName TextView \"Corner Shop Belvaros\"", app.Touch("pick map 0"));
                Assert.Contains("toast: Information: Chosen parcel shop: Corner Shop Belvaros", app.Touch("tap selectButton"));
                Assert.Contains("HU1001", StoredSettings(app));
            }
        }

        [Fact]
        public void WhereTheServerAllowsNoLockersTheSelectorStaysHiddenAndAnEmptyReplySaysNoShopWasFound()
        {
            using (var app = new AppSession())
            {
                app.Start();
                // Country row 3 is picked before logging in; for it the server sends an empty list
                // and allows no lockers.
                app.Touch("pick countrySpinner 3");
                app.Touch("tap nextButton");
                app.Touch("tap acceptButton");
                app.Touch("type userNameEdit anna");
                app.Touch("type passwordEdit anna123");
                app.Touch("tap loginButton");
                app.Touch("tap menuImageView");
                var page = app.Touch("pick menuListView 12");
                Assert.Contains("pclshop/getPclshops", app.ServerCalls);
                Assert.Contains("emptyText TextView \"No parcel shop was found.\"", page);
                // No selector is printed at all, not even a hidden one.
                Assert.DoesNotContain("spinner", page);
            }
        }

        private static void OpenPage(AppSession app)
        {
            app.LogIn();
            app.Touch("tap menuImageView");
            app.Touch("pick menuListView 12");
        }

        /// <summary>
        /// The page redraws its markers a second or two after the list comes.
        /// </summary>
        private static string ShowWhen(AppSession app, string expected)
        {
            // Asks up to 41 times, 250 ms apart, about ten seconds, and returns the last screen
            // even if the text never came, so the caller's assertion fails.
            var screen = app.Touch("show");
            for (var i = 0; i < 40 && !screen.Contains(expected); i++)
            {
                Thread.Sleep(250);
                screen = app.Touch("show");
            }
            return screen;
        }

        private static string StoredSettings(AppSession app)
        {
            // All files in shared_prefs are joined, so a value is found whichever file holds it.
            return string.Concat(Directory.GetFiles(Path.Combine(app.DataFolder, "shared_prefs")).Select(File.ReadAllText));
        }
    }
}
