/*
 * Converts SupportedTrackingInterval values to and from their member-name strings and their length
 * in seconds. The three methods are independent static lookups with no shared state. On input they
 * don't recognize, FromString and SecondsToSupportedTrackingInterval return _1_HZ, but
 * SupportedTrackingIntervalToSeconds returns 0. Each listed member survives a round trip through
 * seconds: for example, _5_MIN gives 300, and 300 gives _5_MIN again.
 */
using System;

namespace Brimeto.IS.Base
{
    /// <summary>
    /// Summary description for SupportedTrackingIntervalConverter.
    /// </summary>
    public class SupportedTrackingIntervalConverter
    {
        #region Functions used by the UI for converting a SupportedTrackingInterval to and from a string

        /// <summary>
        /// Convert a string to a SupportedTrackingInterval
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static SupportedTrackingInterval FromString(string str)
        {
            // Matching is exact and case-sensitive against the member names, leading underscore
            // included: "_5_SEC" gives _5_SEC, while "5_SEC" or "_5_sec" reach the default. A null
            // string matches no case and also reaches the default without throwing.
            switch (str)
            {
                case "_20_HZ":
                    return SupportedTrackingInterval._20_HZ;
                case "_10_HZ":
                    return SupportedTrackingInterval._10_HZ;
                case "_5_HZ":
                    return SupportedTrackingInterval._5_HZ;
                case "_2_HZ":
                    return SupportedTrackingInterval._2_HZ;
                case "_1_HZ":
                    return SupportedTrackingInterval._1_HZ;
                case "_2_SEC":
                    return SupportedTrackingInterval._2_SEC;
                case "_5_SEC":
                    return SupportedTrackingInterval._5_SEC;
                case "_10_SEC":
                    return SupportedTrackingInterval._10_SEC;
                case "_15_SEC":
                    return SupportedTrackingInterval._15_SEC;
                case "_30_SEC":
                    return SupportedTrackingInterval._30_SEC;
                case "_1_MIN":
                    return SupportedTrackingInterval._1_MIN;
                case "_5_MIN":
                    return SupportedTrackingInterval._5_MIN;
                case "_10_MIN":
                    return SupportedTrackingInterval._10_MIN;

                // Unknown, empty or null strings become _1_HZ instead of failing, so a caller
                // cannot tell a bad string apart from a genuine "_1_HZ".
                default:
                    return SupportedTrackingInterval._1_HZ;
            }
        }
        /// <summary>
        /// Convert a Session Interval in seconds to a SupportedTrackingInterval
        /// </summary>
        /// <param name="seconds"></param>
        /// <returns></returns>
        public static SupportedTrackingInterval SecondsToSupportedTrackingInterval(double seconds)
        {
            // Each test is exact double equality, so only values equal to these literals match.
            // Values from SupportedTrackingIntervalToSeconds use the same literals and always
            // match. A measured value such as 4.9999 matches nothing and falls through to _1_HZ.
            if (seconds == .05)
                return SupportedTrackingInterval._20_HZ;
            if (seconds == .1)
                return SupportedTrackingInterval._10_HZ;
            if (seconds == .2)
                return SupportedTrackingInterval._5_HZ;
            if (seconds == .5)
                return SupportedTrackingInterval._2_HZ;
            if (seconds == 1)
                return SupportedTrackingInterval._1_HZ;
            if (seconds == 2)
                return SupportedTrackingInterval._2_SEC;
            if (seconds == 5)
                return SupportedTrackingInterval._5_SEC;
            if (seconds == 10)
                return SupportedTrackingInterval._10_SEC;
            if (seconds == 15)
                return SupportedTrackingInterval._15_SEC;
            if (seconds == 30)
                return SupportedTrackingInterval._30_SEC;
            if (seconds == 60)
                return SupportedTrackingInterval._1_MIN;
            // 5 * 60 is the constant 300, the same value that SupportedTrackingIntervalToSeconds
            // returns for _5_MIN.
            if (seconds == 5 * 60)
                return SupportedTrackingInterval._5_MIN;
            if (seconds == 600)
                return SupportedTrackingInterval._10_MIN;

            // The fallback is the same as in FromString. For example, an interval of 3 seconds is
            // not listed, so it is reported as _1_HZ, which converts back to 1 second.
            return SupportedTrackingInterval._1_HZ;
        }

        /// <summary>
        /// Convert a SupportedTrackingInterval to a data rate in seconds
        /// </summary>
        /// <param name="dataRate"></param>
        /// <returns>
        /// Returns the data rate in seconds or 0 if the SupportedTrackingInterval is null or if the enum is not one of the possible values.
        /// </returns>
        public static double SupportedTrackingIntervalToSeconds(SupportedTrackingInterval? dataRate)
        {
            // A null rate returns 0 here instead of the _1_HZ default used by the other two
            // methods.
            if (dataRate.HasValue)
            {
                switch (dataRate.Value)
                {
                    case SupportedTrackingInterval._20_HZ: return .05;
                    case SupportedTrackingInterval._10_HZ: return .1;
                    case SupportedTrackingInterval._5_HZ: return .2;
                    case SupportedTrackingInterval._2_HZ: return .5;
                    case SupportedTrackingInterval._1_HZ: return 1;
                    case SupportedTrackingInterval._2_SEC: return 2;
                    case SupportedTrackingInterval._5_SEC: return 5;
                    case SupportedTrackingInterval._10_SEC: return 10;
                    case SupportedTrackingInterval._15_SEC: return 15;
                    case SupportedTrackingInterval._30_SEC: return 30;
                    case SupportedTrackingInterval._1_MIN: return 60;
                    case SupportedTrackingInterval._5_MIN: return 5 * 60;
                    case SupportedTrackingInterval._10_MIN: return 10 * 60;
                    // An enum value outside the listed members, such as an undefined integer cast
                    // to the enum, returns 0, so callers must treat 0 as "no valid rate".
                    default: return 0;
                }
            }
            return 0;
        }

        #endregion
    }
}
