namespace Brimeto.IS.Base
{
  /// <summary>
  /// Selects the time scale used for chart axes. Values follow declaration order, so inserting a
  /// member shifts every later value.
  /// </summary>
  public enum ChartTimeType
  {
    GPSseconds,
    GPStime,
    UTCtime,
    LOCALtime
  }


  /// <summary>
  /// East, North and Height are single components; ThreeD and TwoD are combined magnitudes.
  /// </summary>
  public enum CoordinateComponent
  {
    East,
    North,
    Height,
    ThreeD,
    TwoD
  }


  /// <summary>
  /// Progress callback that receives a total count and a zipped count.
  /// </summary>
  public delegate void CounterCallback(long count, long zipped);


  /// <summary>
  /// Unknown is not last. RTCM3Realtime follows it with the value 5, so adding a decoder after
  /// Unknown keeps the existing values stable.
  /// </summary>
  public enum DecoderType
  {
    BrimetoRealtime,
    BrimetoPostProcessing,
    JavadRealtime,
    LeicaRealtime,
    Unknown,
    RTCM3Realtime
  }


  /// <summary>
  /// Interval at which history is refreshed, from one second up to one minute.
  /// </summary>
  public enum HistoryUpdateTime
  {
    Sec1,
    Sec5,
    Sec10,
    Sec30,
    Min1
  }


  public enum ObsDataType
  {
    VISIBLE,
    TRACKED,
    CORRECTED,
    PREPROCESSED
  }


  /// <summary>
  /// Anchors the reference time to the start of the current year, month or day.
  /// </summary>
  public enum ReferenceTimeCurrentEpoch
  {
    CurrentYear,
    CurrentMonth,
    CurrentDay
  }


  public enum TdeSetup
  {
    TDE,
    AllInOne,
    TdeInOne
  }


  /// <summary>
  /// Selects which clock a time query returns.
  /// </summary>
  public enum eTimeType
  {
    LOCAL_TIME,
    GPS_TIME,
    GPS_WEEK_SECONDS_TIME,
    UTC_TIME
  }


  /// <summary>
  /// The values are not distinct bits: IPC (3) equals Printer | Device, and Disk is 0, so
  /// HasFlag(Disk) is always true.
  /// </summary>
  [System.Serializable]
  [System.Flags]
  public enum ShareType
  {
    Disk = 0,
    Printer = 1,
    Device = 2,
    IPC = 3,
    /// <summary>
    /// 0x80000000 does not fit in a signed int, so the cast needs unchecked. The result is
    /// int.MinValue, the sign bit alone, which can be OR-ed onto any of the low values.
    /// </summary>
    Special = unchecked((int)0x80000000)
  }


  /// <summary> Severity of the event. The severity is use to show wether the event just shows an error or is more critical
  ///  Error : something went wrong Action start with capital letter -> interesting
  ///  Warning : Bookkeeping things
  ///  Information : configuration data</summary>
  public enum Severity
  {
    Error,
    Warning,
    Information
  }


  /// <summary>Event-Logger event handler.</summary>
  public delegate void EventLoggerEventHandler(string[] paramList, Severity severity, string source, string group, string resource, System.DateTime eventTimeUTC, GPSTime eventTimeGPS);



  /// <summary>Notifies a change of the time synchronization state</summary>
  public delegate void TimeSyncChangedHandler(bool isSynchronized);


  /// <summary>
  /// Length of time covered by one file. The numeric values follow declaration order, not minutes.
  /// </summary>
  public enum TimePerFile
  {
    _5_MIN,       //  5 minutes
    _10_MIN,      // 10 minutes
    _15_MIN,      // 15 minutes
    _30_MIN,      // 30 minutes
    _1_HOUR,      // 1 hour
    _2_HOUR,      // 2 hours
    _4_HOUR,      // 4 hours
    _12_HOUR,     // 12 hours
    _24_HOUR      // 24 hours
  }

  /// <summary>
  /// Delay before a session is processed. Each member's value is its position, so _5_MIN is 2, not
  /// 5.
  /// </summary>
  public enum SessionDelayInterval
  {
    _1_MIN,       //  1 minute
    _2_MIN,       //  2 minutes
    _5_MIN,       //  5 minutes
    _10_MIN,      // 10 minutes
    _15_MIN,      // 15 minutes
    _30_MIN,      // 30 minutes
    _60_MIN,      // 60 minutes
  }

  /// <summary>
  /// Ordered from the fastest rate to the slowest, so a larger value means a longer interval.
  /// </summary>
  public enum SupportedTrackingInterval
  {
    _20_HZ,       // 20 Hz
    _10_HZ,       // 10 Hz
    _5_HZ,        //  5 Hz
    _2_HZ,        //  2 Hz
    _1_HZ,        //  1 Hz
    _2_SEC,       //  2 s
    _5_SEC,       //  5 s
    _10_SEC,      // 10 s
    _15_SEC,      // 15 s
    _30_SEC,      // 30 s
    _1_MIN,       // 1 min
    _5_MIN,       // 5 min
    _10_MIN,      // 10 min
  }
}
