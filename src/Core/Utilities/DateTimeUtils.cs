using System;

namespace Core.Utilities
{
    /// <summary>
    /// Conversions between Unix time in seconds (as the server sends it) and the device's local
    /// time.
    /// </summary>
    public static class DateTimeUtils
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Local time of a Unix timestamp in seconds.
        /// </summary>
        public static DateTime FromUnixTime(long unixTime)
        {
            return Epoch.AddSeconds(unixTime).ToLocalTime();
        }

        /// <summary>
        /// Unix seconds of a time; an unspecified or local time is taken as local.
        /// </summary>
        public static long ToUnixTime(DateTime date)
        {
            return (long)(date.ToUniversalTime() - Epoch).TotalSeconds;
        }
    }
}
