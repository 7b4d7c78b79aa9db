/*
 * Defines integer codes for three bandwidth modes and five access levels, with maxBandWidthType
 * one above the highest bandwidth code and Open as the default bandwidth, plus default login
 * credentials.
 */
namespace Brimeto.IS.Base
{
    public class LoginAspects
    {
        public const int BW_Restricted = 0;
        public const int BW_Controlled = 1;
        public const int BW_Open = 2;
        public const int maxBandWidthType = 3;
        public const int defaultBandwidth = BW_Open;
        public const int AL_Unknown = 0;
        public const int AL_Guest = 1;
        public const int AL_Operator = 2;
        public const int AL_Administrator = 3;
        public const int AL_Developer = 4;
        public const string defaultUserName = "Brimeto";
        public const string defaultPassword = "<DEFAULT_PASSWORD>";
    }
}
