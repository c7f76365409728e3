using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Gms.Maps.Model;

namespace Brirodor.Android.Utils
{
    /// <summary>
    /// Helpers the map screens share.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Budapest, the centre of the first country the app serves.
        /// </summary>
        private static readonly LatLng DefaultPosition = new LatLng(47.4979, 19.0402);

        /// <summary>
        /// Reads a coordinate such as "47.49" (a comma separator works too); null or unreadable text
        /// gives 0.
        /// </summary>
        public static double ConvertToDouble(this string value)
        {
            double result;
            if (value != null && double.TryParse(value.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// The position the maps start at: the default position, never null.
        /// </summary>
        public static LatLng GetMyLatLng(this Context context)
        {
            return DefaultPosition;
        }

        /// <summary>
        /// True for a null or empty sequence.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source)
        {
            return source == null || !source.Any();
        }
    }
}
