/*
 * Service startup mode; Automatic is the zero default value.
 */
namespace Brimeto.IS.Watchdog
{
    public enum StartupType
    {
        Automatic = 0,
        Manual = 1,
    }
}
