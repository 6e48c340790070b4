using System;

namespace QuavoVan
{
    public static class TimeUtil
    {
        // Unix time of the given UTC moment, in seconds.
        public static long ToTimestampSeconds(DateTime utcNow)
        {
            return new DateTimeOffset(utcNow).ToUnixTimeSeconds();
        }
    }
}
