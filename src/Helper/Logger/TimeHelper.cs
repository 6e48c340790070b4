/*
 * Holds the milliseconds-per-second factor for time unit conversions.
 */
namespace Helper.Logger
{
    public static class TimeHelper
    {
        public const int MILLISECONDS_PER_SECOND = 1000;
    }
}
