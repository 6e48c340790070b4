// Stand-in for FishNet.Managing.Logging.LoggingType (FishNet 3.10): how much a message is logged.
namespace FishNet.Managing.Logging
{
    public enum LoggingType : byte
    {
        Off = 0,
        Error = 1,
        Warning = 2,
        Common = 3
    }
}
