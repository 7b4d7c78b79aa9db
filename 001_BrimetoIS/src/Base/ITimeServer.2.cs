/*
 * A disposable time source that gives GPS week, seconds and leap seconds, converts GPS time to
 * calendar time, and raises events when synchronization changes and when a day, month or year
 * starts; playback runs by a time lapse ratio, start and end times and an optional run period.
 */
using System;
using Brimeto.IS.Base.Time;


namespace Brimeto.IS.Base
{
  public delegate void NewDayStartedHandler();

  public delegate void NewMonthStartedHandler();

  public delegate void NewYearStartedHandler();


  public interface ITimeServer : IDisposable
  {
    event TimeSyncChangedHandler TimeSyncChanged;

    event NewDayStartedHandler NewDayStarted;

    event NewMonthStartedHandler NewMonthStarted;

    event NewYearStartedHandler NewYearStarted;

    int GetGPSWeek();

    double GetGPSSeconds();

    int GetLeapSeconds();

    /// <summary>
    /// One overload takes a single decimal seconds count, the other a week and seconds pair.
    /// </summary>
    DateTime GetGPSCalenderTime(decimal gpsRogueSeconds);

    DateTime GetGPSCalenderTime(int gpsWeek, double gpsSeconds);

    DateTime SystemTime { get; }

    double GetLocalTimeOffset();

    double GetLocalTimeOffsetAt(double gpsSecsVeryFirst);

    double GetGpsSecondsVeryFirst();

    double GetLocalTimeInGpsSecsVeryFirst();

    decimal GetTime();

    decimal GetLocalTime();

    DateTime GetCurrentTime(eTimeType time);

    void SetCurrentTime(DateTime time);

    string GetCurrentTimeAsString(eTimeType time);

    bool IsSynchronized { get; set; }

    bool IgnoreTimeMessages { get; set; }

    DateTime CurrentReferenceTime { get; set; }

    int InternalTimerInterval { get; }

    double TimeLapseRatio { get; set; }

    DateTime StartTime { get; set; }

    DateTime EndTime { get; set; }

    bool ApplyRunPeriod { get; set; }

    TimeServerSettings Configuration { get; }

    /// <summary>
    /// Moves the time forward by the given number of seconds.
    /// </summary>
    void PushAhead(double secondsToPush);
  }
}
