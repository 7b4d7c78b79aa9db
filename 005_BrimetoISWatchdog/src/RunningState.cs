/*
 * Running status of a watched object; Unknown is the zero default.
 */
namespace Brimeto.IS.Watchdog
{
    public enum RunningState
    {
        Unknown = 0,
        Running = 1,
        NotRunning = 2,
    }
}
