using System;

namespace QuavoVan
{
    public static class TimeUtil
    {
        // Unix time of the given UTC moment, in milliseconds (the callers divide the differences by 1000 to get seconds).
        public static long ToTimestampSeconds(DateTime utcNow)
        {
            return new DateTimeOffset(utcNow).ToUnixTimeMilliseconds();
        }
    }
}
