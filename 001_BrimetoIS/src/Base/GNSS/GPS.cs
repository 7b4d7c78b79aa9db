using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimeto.IS.Base.GNSS
{
    /// <summary> GPS System Constants</summary>
    public class SatConst
    {
        // Following are GPS specific
        /// <summary> last PRN</summary>     
        public const int MAX_GPS_SAT = 37;  
        /// <summary> first PRN </summary>     
        public const int MIN_GPS_SAT = 1;
        // Following are GLONASS specific
        /// <summary> First possible satellite-id for Glonass</summary>
        public const int MIN_GLONASS_SAT = 1;
        /// <summary> Last Possible satellite-id for Glonass</summary>
        public const int MAX_GLONASS_SAT = 27;          
        // Following are common specific
        /// <summary>Higest possible satellite-id </summary>
        public const int MAX_SAT_ID = 37;
        /// <summary>Total number of satellites GPS+GLONASS </summary>
        public const int MAX_NUM_SAT = 64;
    }
    /// <summary> Some Constants for calculations used in Time and Coordinates Conversion.</summary>
    public class CalculationConstant
    {
        /// <summary>WGS-84 value for Earth's gravitational constant (used for GPS)</summary>
        public const double GM = 3.986005e+14;
        /// <summary>WGS-84 value for Earth's rotation rate (used for GPS)</summary>
        public const double REARTH = 7.2921151467e-05;
        /// <summary>pi</summary>
        public const double PI = 3.141592653589793;
        /// <summary>value of pi used for GPS calculations</summary>
        public const double GPS_PI = 3.1415926535898;
        /// <summary>value of pi used for Glonass calculations</summary>
        public const double GLO_PI = 3.1415926536;
        /// <summary>Glonass uses a slightly different EGM</summary>
        public const double GLO_GM = 3.9860044e+14;
        /// <summary>
        /// Glonass-use a slightly different derivative of GHA
        /// i.e. #define FGLO7_GHA_DOT      7.292115E-5
        /// </summary>
        public const double GLO_GHA_DOT = 7.292115e-5;
        /// <summary>Constant to convert radians to degrees</summary>
        public const double RHO = 57.29577951308232;
        /// <summary>The number of seconds in a week</summary>
        public const int SECONDS_IN_WEEK = 604800;
        /// <summary>The number of seconds in a day</summary>
        public const int SECONDS_IN_DAY = 86400;
        /// <summary>The number of seconds in an hour</summary>
        public const int SECONDS_IN_HOUR = 3600;
        /// <summary>The approximate speed of light in meters per second</summary>
        public const double CLIGHT = 2.99792458e+08;
        /// <summary>Radian to degree conversion factor</summary>
        public static double Rad2Degree(double rad) { return (rad / PI) * 180.0; }
        /// <summary>Degree to radian conversion factor</summary>
        public static double Degree2Rad(double deg) { return ( deg * PI) / 180.0; }
    }
    /// <summary>Values for Frequencies of Signals on L1, L2, and L5</summary>
    public class FrequencyConstants
    {
        /// <summary>Number of Glonass channels.  The range will be from GLO_MIN_CHANNEL t GLO_MAX_CHANNEL (-7 to +13)</summary>
        private const int GLO_CHANNEL_COUNT = 21;
        /// <summary>
        /// Only L1 and L2 are tabled, so a frequency type above L2_INDEX has no GLONASS entry.
        /// </summary>
        private const int ANT_PHASE_CORR_FREQ_COUNT = 2;
        private const int L1_INDEX = 0;
        private const int L2_INDEX = 1;        
        /// <summary>
        /// Channel step in hertz for L1; with L1_BASE_FREQ, channel 1 gives 1602000000 + 562500 =
        /// 1602562500 Hz.
        /// </summary>
        private const int L1_MULTIPLE = 562500;
        /// <summary>
        /// Channel step in hertz for L2; channel -7 gives 1246000000 - 3062500 = 1242937500 Hz.
        /// </summary>
        private const int L2_MULTIPLE = 437500;
        private const long L1_BASE_FREQ = 1602000000L;
        private const long L2_BASE_FREQ = 1246000000L;
        /// <summary>GPS Frequency of the L1 signal</summary>
        public const double GPS_L1 = 1.57542e+09;
        /// <summary>GPS Frequency of the L2 signal</summary>
        public const double GPS_L2 = 1.2276e+09;
        /// <summary>GPS Frequency of the L5 signal</summary>
        public const double GPS_L5 = 1.17645e+09;
        /// <summary>GPS Wavelength of the L1 signal</summary>
        public const double GPS_WAVELENGTH_L1 = 0.19029367279836487;
        /// <summary>GPS Wavelength of the L2 signal</summary>
        public const double GPS_WAVELENGTH_L2 = 0.24421021342456825;
        /// <summary>GPS Wavelength of the L5 signal</summary>
        public const double GPS_WAVELENGTH_L5 = 0.25482804879085386;
        /// <summary>
        /// Marker for a GLONASS channel that is not set; it is outside the -7..13 keys of the
        /// frequency table.
        /// </summary>
        public const int INVALID_GLN_CHANNEL = -128;

        private static Dictionary<int, long[]> m_GlonassFrequencyTable = null;
        private static object m_LockGlonassWl = new object();

        /// <summary>
        /// Built on first use with keys -7 to 13, each holding the L1 and L2 frequencies in hertz.
        /// </summary>
        private static Dictionary<int, long[]> GlonassFrequencyTable
        {
            get
            {
                // This lazy build has no lock of its own; GetGlonassWavelength calls it while
                // holding m_LockGlonassWl.
                if( m_GlonassFrequencyTable == null )
                {
                    int glonass_chan_id = -7;
                    m_GlonassFrequencyTable = new Dictionary<int, long[]>();
                    for( int i = 0; i < GLO_CHANNEL_COUNT; i++ )
                    {
                        long[] frq = new long[ 2 ];
                        // The product is at most 13 * 562500, so int arithmetic cannot overflow
                        // before the cast.
                        frq[ L1_INDEX ] = ( long )( glonass_chan_id * L1_MULTIPLE ) + L1_BASE_FREQ;
                        frq[ L2_INDEX ] = ( long )( glonass_chan_id * L2_MULTIPLE ) + L2_BASE_FREQ;

                        //add channel and frequency array to dictionary
                        m_GlonassFrequencyTable.Add( glonass_chan_id, frq );
                        glonass_chan_id++;
                    }
                }
                return m_GlonassFrequencyTable;
            }
        }

        public static double GetGlonassWavelength( int channelId, FrequencyType freqType )
        {
            // Returns 0 for frequency types above L2 instead of throwing, so callers must treat 0
            // as no wavelength.
            if( ( int )freqType > L2_INDEX )
                return( 0 );
            long[] frs;

            lock(m_LockGlonassWl)
            {
                // A channel outside -7..13 throws KeyNotFoundException from the dictionary lookup.
                frs = GlonassFrequencyTable[ channelId ];
            }
            // Wavelength is c over frequency; channel 0 on L1 gives 299792458 / 1602000000, about
            // 0.18714 m.
            return( CalculationConstant.CLIGHT/( double ) frs[ ( int ) freqType ] );
        }
    }
    /// <summary>
    /// This stores a frequency type and track type pair.
    /// </summary>
    public class FrequencyAndTrackType
    {
        /// <summary>Frequency type</summary>
        public FrequencyType frType;
        /// <summary>Track type</summary>
        public TrackType trType;
        /// <summary>Portable constructor</summary>
        public FrequencyAndTrackType(){}
        /// <summary>
        /// Rebuilds the pair from one Int32 stored under the name given plus "f", matching
        /// GetObjectData.
        /// </summary>
        public FrequencyAndTrackType( SerializationInfo info, string str )
        {
            this.Combined = info.GetInt32( str + "f" );
        }
        public void GetObjectData( SerializationInfo info, string str )
        {
            info.AddValue( str + "f", this.Combined );
        }
        /// <summary>The combination of the two values</summary>
        public int Combined
        {
            get
            {
                // Frequency type goes in the upper 16 bits and track type in the lower 16; frType
                // 1 with trType 2 gives 65538.
                return( ( ( Int16 )frType << 16 ) + ( Int16 )trType );
            }
            set
            {
                // The arithmetic shift keeps a negative frequency type negative.
                this.frType =(FrequencyType) (value >> 16);
                // Only the low 16 bits are kept, so a track type wider than 16 bits cannot survive
                // the round trip.
                this.trType = (TrackType) (value&0xffff);
            }
        }

        public FrequencyAndTrackType Clone()
        {
            FrequencyAndTrackType newitem = new FrequencyAndTrackType();
            newitem.frType = this.frType;
            newitem.trType = this.trType;
            return( newitem );
        }
        public override bool Equals( object obj )
        {
            FrequencyAndTrackType ftt = obj as FrequencyAndTrackType;
            if( ftt != null && ftt.frType == frType && ftt.trType == trType )
                return true;
            return false;
        }
        /// <summary>
        /// Hash is built from the same values that Equals compares, so equal pairs hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Combined;
        }
    }
}
