namespace Brimeto.IS.Base
{
    /// <summary>
    /// Summary description for SessionDelayIntervalConverter.
    /// </summary>
    public class SessionDelayIntervalConverter
    {
        /// <summary>
        /// Converts a SessionDelayInterval to the number of seconds of that delay
        /// </summary>
        /// <param name="value"></param>
        /// <returns>
        /// Returns the number of seconds in the SessionDelayInterval.  Returns 0 if not exactly 
        /// one of the specified enum values; including the case of SessionDelayInterval.NONE
        /// </returns>
        public static ushort ConvertSessionDelayToSeconds(SessionDelayInterval value)
        {
            // Every result is at most 3600 seconds, so it fits in a ushort. NONE and any undefined
            // value return 0.
            switch (value)
            {
                case SessionDelayInterval._1_MIN: return 1 * 60;
                case SessionDelayInterval._2_MIN: return 2 * 60;
                case SessionDelayInterval._5_MIN: return 5 * 60;
                case SessionDelayInterval._10_MIN: return 10 * 60;
                case SessionDelayInterval._15_MIN: return 15 * 60;
                case SessionDelayInterval._30_MIN: return 30 * 60;
                case SessionDelayInterval._60_MIN: return 60 * 60;
                default: return 0;
            }
        }
    }
}
