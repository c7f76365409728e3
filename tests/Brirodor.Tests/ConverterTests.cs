using System;
using System.Globalization;
using Brirodor.Android.Converters;
using Xunit;

namespace Brirodor.Tests
{
    /// <summary>
    /// The Android converters that need no texts; those that read texts are tested with the screens
    /// that show them.
    /// </summary>
    public class ConverterTests
    {
        [Fact]
        public void DateTimeToStringUsesTheDateAndTimeKeysOrAFormat()
        {
            // Each assertion varies only the parameter: null, the keys "Date" and "Time", or any
            // other text, which is used as a format.
            var converter = new DateTimeToStringValueConverter();
            var date = new DateTime(2024, 3, 5, 14, 30, 0);
            // The current culture is swapped for the invariant one and restored in finally, so no
            // other test in the same process sees the change.
            var culture = CultureInfo.CurrentCulture;
            try
            {
                CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

                // With no parameter the invariant general pattern gives month/day/year and
                // seconds: 5 March 14:30 prints as "03/05/2024 14:30:00".
                Assert.Equal("03/05/2024 14:30:00", converter.Convert(date, typeof(string), null, CultureInfo.InvariantCulture));
                Assert.Equal("03/05/2024", converter.Convert(date, typeof(string), "Date", CultureInfo.InvariantCulture));
                Assert.Equal("14:30", converter.Convert(date, typeof(string), "Time", CultureInfo.InvariantCulture));
                Assert.Equal("05.03.2024", converter.Convert(date, typeof(string), "dd.MM.yyyy", CultureInfo.InvariantCulture));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void IntNullToEmptyStringGroupsDigitsAndReadsBlankTextAsZero()
        {
            var converter = new IntNullToEmptyStringValueConverter();
            var english = new CultureInfo("en-US");

            // en-US groups thousands with a comma; with "D6" the value is padded to six digits
            // instead.
            Assert.Equal("12,345", converter.Convert(12345, typeof(string), null, english));
            Assert.Equal("012345", converter.Convert(12345, typeof(string), "D6", english));
            Assert.Equal(42, converter.ConvertBack("42", typeof(int), null, english));
            // Text of spaces only converts back to 0 rather than failing.
            Assert.Equal(0, converter.ConvertBack("  ", typeof(int), null, english));
        }
    }
}
