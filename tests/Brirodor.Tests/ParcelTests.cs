/*
 * Drives the running app through an AppSession by sending text commands (tap, pick, type) to named
 * controls, and checks the text dump that each command returns for view headers, list rows, toasts
 * and field values. Every test calls LogIn first and opens the menu before picking a page. Each
 * test uses its own session in a using block, so the session is disposed even when an assertion
 * throws. ServerCalls records the requests sent to the server, which lets a test prove that a
 * request never left the app when input was refused on the device.
 */
using Xunit;

namespace Brirodor.Tests
{
    /// <summary>
    /// The parcel pages: sent and incoming parcels, rating, adding a parcel number, tracking and
    /// the shipping price.
    /// </summary>
    public class ParcelTests
    {
        /// <summary>
        /// List rows read index, parcel number, status and rating. A parcel not yet rated shows 0,
        /// as the rating test shows when row [1] goes from 0 to 3.
        /// </summary>
        [Fact]
        public void SentAndIncomingListsShowTheUsersParcelsOfThatDirectionWithStatusAndRating()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                app.Touch("tap menuImageView");
                var sent = app.Touch("pick menuListView 10");
                Assert.Contains("[0] 500123456788 | Delivered | 4", sent);
                Assert.Contains("[1] 500123456795 | In transit | 0", sent);
                // Checking that row [2] is absent pins the sent list to exactly two rows.
                Assert.DoesNotContain("[2]", sent);

                app.Touch("tap menuImageView");
                var incoming = app.Touch("pick menuListView 11");
                Assert.Contains("[0] 600987654327 | Delivered | 5", incoming);
                Assert.Contains("[2] 001234567894 | In the delivery depot | 0", incoming);
                // Both DoesNotContain checks keep other numbers out of the incoming list: one of
                // them is a parcel from the sent list.
                Assert.DoesNotContain("500123456788", incoming);
                Assert.DoesNotContain("600987654341", incoming);
            }
        }

        /// <summary>
        /// A rating of 9 lies outside 1 to 5, so it comes back as a toast and row [1] keeps its 0.
        /// The second try with 3 shows the thank-you message, and the row updates in place.
        /// </summary>
        [Fact]
        public void RatingAParcelShowsTheServersMessageAndTheNewRatingAndARefusedRatingKeepsTheOld()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                app.Touch("tap menuImageView");
                app.Touch("pick menuListView 10");
                // Picking a row opens the rating dialog, whose question text is checked before a
                // value is typed.
                Assert.Contains("ratingText TextView \"How satisfied", app.Touch("pick parcelListView 1"));
                app.Touch("type ratingValue 9");
                var refused = app.Touch("tap dialogOkButton");
                Assert.Contains("toast: Information: The rating must be a whole number from 1 to 5.", refused);
                Assert.Contains("[1] 500123456795 | In transit | 0", refused);

                // The row is picked again to open a fresh dialog for the second rating.
                app.Touch("pick parcelListView 1");
                app.Touch("type ratingValue 3");
                var rated = app.Touch("tap dialogOkButton");
                Assert.Contains("toast: Information: Thank you: parcel 500123456795 is rated 3.", rated);
                Assert.Contains("[1] 500123456795 | In transit | 3", rated);
            }
        }

        /// <summary>
        /// 700555123451 and 700555123450 differ only in their last digit, so the first is refused
        /// on the check digit alone, while 70055512345 is one digit short. The number is checked
        /// both when it is typed and when it is sent. ServerCalls shows that no registerNewParcel
        /// request went out for any bad number.
        /// </summary>
        [Fact]
        public void AParcelNumberWithAGoodCheckDigitIsAddedAndListedAndABadOneIsNotSent()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                app.Touch("tap menuImageView");
                app.Touch("pick menuListView 11");
                Assert.Contains("== AddNewParcelView ==", app.Touch("tap newButton"));
                Assert.Contains("toast: Information: The parcel number is not valid.", app.Touch("type parcelNumberEdit 700555123451"));
                Assert.Contains("toast: Information: The parcel number is not valid.", app.Touch("tap sendButton"));
                // A good number is typed and then overwritten with a short one, so sending must
                // check the field's current text, not an earlier valid entry.
                app.Touch("type parcelNumberEdit 700555123450");
                app.Touch("type parcelNumberEdit 70055512345");
                Assert.Contains("toast: Information: The parcel number is not valid.", app.Touch("tap sendButton"));
                Assert.DoesNotContain("parcel/registerNewParcel", app.ServerCalls);

                app.Touch("type parcelNumberEdit 700555123450");
                Assert.Contains("toast: Information: Parcel 700555123450 has been added to your incoming parcels.", app.Touch("tap sendButton"));
                // Cancel leaves the add view for the dashboard, where the new parcel now appears
                // as row [3] of the incoming list.
                var list = app.Touch("tap cancelButton");
                Assert.Contains("== DashboardView ==", list);
                Assert.Contains("[3] 700555123450 | Delivered | 0", list);
            }
        }

        /// <summary>
        /// A number typed into searchEdit and a row picked from a list both open the tracking
        /// details. There, history rows read index, timestamp, status and place. An unknown number
        /// falls back to the dashboard and shows the server's reason as a toast.
        /// </summary>
        [Fact]
        public void TrackingANumberOrAListedParcelShowsItsStatusHistoryAndAnUnknownNumberTheServersReason()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                app.Touch("tap menuImageView");
                app.Touch("pick menuListView 15");
                app.Touch("type searchEdit 002012345673");
                var details = app.Touch("tap searchButton");
                Assert.Contains("== DetailsTrackAndTraceView ==", details);
                Assert.Contains("- TextView \"SHOP-5530\"", details);
                Assert.Contains("[0] 2026.12.14 09:10:00 | Handed over to the courier | Budapest depot", details);

                // Closing the details returns to the list, so row 0 can then be picked directly.
                app.Touch("tap closeButton");
                var listed = app.Touch("pick parcelListView 0");
                Assert.Contains("- TextView \"500123456788\"", listed);
                Assert.Contains("[2] 2026.12.08 13:05:00 | Delivered | Szeged depot", listed);

                app.Touch("tap closeButton");
                app.Touch("type searchEdit 123456789011");
                var unknown = app.Touch("tap searchButton");
                Assert.Contains("== DashboardView ==", unknown);
                Assert.Contains("toast: Information: No parcel with number 123456789011 is known to the service.", unknown);
            }
        }

        /// <summary>
        /// With the height left empty, calculation stops at a field error and no calculatePrice
        /// request is made. Once the height is filled and a country picked, the details view echoes
        /// the three sizes as typed, then shows the size class, the price with its currency and
        /// further returned values.
        /// </summary>
        [Fact]
        public void TheShippingPriceComesFromTheSizesAndCountriesSentAndAnEmptyHeightIsNotSent()
        {
            using (var app = new AppSession())
            {
                app.LogIn();
                app.Touch("tap menuImageView");
                app.Touch("pick menuListView 13");
                app.Touch("type lengthEdit 50");
                app.Touch("type widthEdit 30");
                Assert.Contains("heightError TextView \"Please enter the height.\"", app.Touch("tap calculateButton"));
                Assert.DoesNotContain("parcel/calculatePrice", app.ServerCalls);

                app.Touch("type heightEdit 20");
                app.Touch("pick poCountry 1");
                var details = app.Touch("tap calculateButton");
                Assert.Contains("== DetailsShippingCalculatorView ==", details);
                // Joining the expected values with newlines fixes the order of the three size
                // fields, not just their presence.
                Assert.Contains("- TextView \"50\"\n- TextView \"30\"\n- TextView \"20\"", details);
                Assert.Contains("- TextView \"M\"", details);
                Assert.Contains("- TextView \"12.90\"\n- TextView \"EUR\"", details);
                Assert.Contains("- TextView \"150\"", details);
                Assert.Contains("- TextView \"200\"\n- TextView \"80\"\n- TextView \"60\"", details);
                Assert.Contains("- TextView \"300\"", details);
            }
        }
    }
}
