/*
 * Enumerations for GNSS frequencies, meteorological sensor observations, orbit kinds and raw data
 * analysis results at epoch, frequency and satellite level.
 */
namespace Brimeto.IS.Base.GNSS
{
  public enum FrequencyType
  {
    L1,
    L2,
    L5,
    E5,
    E6,
    /// <summary>
    /// Values count up from zero, so MAX_FREQ_TYPES is 5, the number of frequencies above it, and
    /// FREQ_INVALID is 6.
    /// </summary>
    MAX_FREQ_TYPES,
    FREQ_INVALID
  }


  public enum MetSensorObsTypes
  {
    PR,
    TD,
    HR,
    ZW,
    ZD,
    ZT,
    WD,
    WS,
    RI,
    HI,
    MAX_SENSOR_TYPES
  }


  public enum OrbitType
  {
    Orbit_Type_Undefined,
    Orbit_Type_Broadcast_GPS,
    Orbit_Type_Broadcast_GLN,
    Orbit_Type_Broadcast_GPS_GLN,
    Orbit_Type_Precise,
    Orbit_Type_Rapid,
    Orbit_Type_UltraRapid,
    Orbit_Type_PreciseMix
  }


  public enum RawDataAnalysisEpochResult
  {
    OK,
    EPOCH_DATA_BAD,
    TOO_MANY_SATS,
    BAD_SPP_POS,
    CODE_CARR_CONSISTENCY_RECEIVER,
    DONT_USE_EPOCH,
    /// <summary>
    /// LENGTH comes last, so its value, 6, equals the number of results before it.
    /// </summary>
    LENGTH
  }


  public enum RawDataAnalysisFreqResult
  {
    FREQ_OK,
    SNR_BELOW_LIMIT,
    DATA_MARKED_BAD,
    BAD_NUM_VALUE,
    BAD_SPP_RESID,
    UNRESOLVED_CYCLE_SLIP,
    DONT_USE_FREQ,
    LENGTH
  }


  public enum RawDataAnalysisSatResult
  {
    OK,
    BAD_SVID,
    NO_EPHEMERIS,
    NO_GLONASS_FREQ,
    BAD_SPP_SAT,
    BELOW_CUTOFF,
    NO_PREV_EPHEMERIS,
    DONT_USE_SAT,
    LENGTH
  }
}
