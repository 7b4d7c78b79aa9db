using System;
using Brimeto.IS.GlobalStringTables;
using Brimeto.Geodetic.Math;
using System.Globalization;

namespace Brimeto.IS.Base {
	/// <summary>GPS time class that extends the geodetic GPS time with conversions and formatting.
	/// </summary>
	[SerializableAttribute()]
	public class GPSTime : Brimeto.Geodetic.Math.GPSTime { 
    public GPSTime(System.DateTime gpsTime) : 
      base(gpsTime.Year, gpsTime.Month, gpsTime.Day, gpsTime.Hour, gpsTime.Minute, gpsTime.Second + FractionalMilliSecondsComponent(gpsTime)/1000.0) {}

    /// <summary>
    /// Returns the part below whole seconds, in milliseconds, at tick precision; for example
    /// 12:00:05.1234567 gives 123.4567.
    /// </summary>
    public static double FractionalMilliSecondsComponent(System.DateTime time) {
      System.DateTime baseTime = new DateTime(time.Year, time.Month, time.Day, time.Hour, time.Minute, time.Second);
      long timeTicks = time.Ticks;
      long wholeSecondTicks = baseTime.Ticks;
      return new System.TimeSpan(timeTicks - wholeSecondTicks).TotalMilliseconds;
    }

    /// <summary>
    /// -1 marks "not yet computed". The first read of Week or Seconds caches the base value.
    /// </summary>
    private int m_Week = -1;
    private double m_Seconds = -1.0;

    /// <summary>
    /// Returns the GPS seconds of week interpreted from the rogue writable GPS time.
    /// </summary>
    public double Seconds {
			get {
				if (m_Seconds == -1.0) {
					m_Seconds = base.Seconds;
				}
				return m_Seconds;
			}
		}

    /// <summary>
    /// Returns the GPS week interpreted from the rogue writable GPS time.
    /// </summary>
    public int Week {
      get {
        if (m_Week == -1) {
          m_Week = base.Week;
        }
        return m_Week;
      }
    }

    public GPSTime(decimal rogueTime) : base(rogueTime) {}

    /// <summary>
    /// Constructs the GPS time from week and seconds.
    /// </summary>
    /// <param name="GPSweek">GPS week since January 6th, 1980.</param>
    /// <param name="GPSseconds">seconds in the week, with fractions of a second.</param>
    public GPSTime(int GPSweek, double GPSseconds)
      : base(GPSweek, GPSseconds) {
      m_Week = GPSweek;
      // Week and seconds are given here, so they are stored directly and not derived again from
      // the base.
      m_Seconds = GPSseconds;
    }

    public GPSTime(int GPSyear, int GPSmonth, int GPSday, int GPShour, int GPSminute, double GPSseconds) : 
      base(GPSyear, GPSmonth, GPSday, GPShour, GPSminute, GPSseconds) {}

    public static GPSTime FromUTCTime(DateTime UTCTime) {
      // Adds the configured leap seconds to UTC to get GPS time; GPSTimeToUTCDateTime subtracts
      // the same value.
      int ls = Brimeto.IS.Base.SystemProperties.StaticLeapSecondsForExternalAccess;
      DateTime asGpsDatetime = UTCTime + new TimeSpan(0, 0, ls);
      return new GPSTime(asGpsDatetime);
    }

    public static GPSTime FromGlonassDaysSinceLastLeapYear(GPSTime approxTime, int DaysSinceLastLeapYear) {
      // Day counts at the end of years 0, 1 and 2 after a leap year; for example a count of 800 is
      // at least 731, so it falls in year offset 2.
      int[] DaysSinceLeapYear = {366, 731, 1096}; // indexed by year offset from leap year (0, 1, or 2), valid value is 366->365 in first year

      int year = approxTime.GPSDateTime.Year;
      int yearSinceLeapYear = year % 4; // 0 is leap-year; 1, 2, or 3
      int lastLeapYear = year - yearSinceLeapYear;
      int nextLeapYear = lastLeapYear + 4;
      int iLeapYear = 0;
      for (int i = (DaysSinceLeapYear.Length - 1); i >= 0; i--) {
        if (DaysSinceLastLeapYear >= DaysSinceLeapYear[i]) {
          iLeapYear = i+1;
          break;
        }
      }
      int iYear;
      // Picks the leap-year cycle, last or next, whose year is closer to the approximate time; on
      // a tie the next one is chosen.
      if (System.Math.Abs(lastLeapYear + iLeapYear - year) >= System.Math.Abs(nextLeapYear + iLeapYear - year)) {
        iYear = nextLeapYear;
      }else{
        iYear = lastLeapYear;
      }
      GPSTime returnTime = new GPSTime(iYear, 1, 1, 0, 0, 0.0);
      decimal rogueTime = returnTime.RogueTime;
      // Adds the days after 1 January plus one second; for example a day count of 1 adds 1 s.
      rogueTime += (decimal) ((DaysSinceLastLeapYear - 1) * 3600 * 24 + 1);

      return new GPSTime(rogueTime);
    }



		public object Clone() {
			return new GPSTime(this.RogueTime);
		}

		public static GPSTime Empty {
			get {
				decimal rogueTime = 0;
				return new GPSTime(rogueTime);
			}
		}
    // exposes GPS time as DateTime for external display
    // the DateTime is in UTC so does not take into account local time-offsets
    public System.DateTime UTCDateTime {
      get {
        return GPSTimeToUTCDateTime(this);
      }
    }

    public static System.DateTime GPSTimeToUTCDateTime(GPSTime gpsTime) {
      System.DateTime gpsAsDateTime = gpsTime.GPSDateTime;
      int ls = Brimeto.IS.Base.SystemProperties.StaticLeapSecondsForExternalAccess;
      System.DateTime utcAsDateTime = gpsAsDateTime - new TimeSpan(0, 0, ls);
      return utcAsDateTime;
    }

    // exposes GPS time as DateTime for external display
    // the DateTime is in the GPS timezone (behaving in the same manner as UTC without offset)
    public System.DateTime GPSDateTime {
      get {
        return GPSTimeToGPSDateTime(this);
      }
    }

    public static System.DateTime GPSTimeToGPSDateTime(GPSTime gpsTime) {
      int year, month, day, hour, minute;
      double seconds;
      gpsTime.GetTimeGPS(out year, out month, out day, out hour, out minute, out seconds);
      // Seconds are added as a TimeSpan so that fractions of a second survive;
      // TimeSpan.FromSeconds keeps only whole milliseconds.
      TimeSpan rounded = TimeSpan.FromSeconds(seconds);
      DateTime dateValue = new DateTime(year, month, day, hour, minute, 0);
      return dateValue + rounded;
    }

    #region debug formatting of GPS timestamps
    private bool m_ShowMilliseconds = false;

    public bool ShowMilliseconds {
      get {
        return m_ShowMilliseconds;
      }
      set {
        m_ShowMilliseconds = value;
      }
    }

    public override string ToString() {
      string fmt = Format(m_ShowMilliseconds);
      return GPSTimeToString(this, fmt, CultureInfo.CurrentCulture);
    }

    public static string Format(bool showMilliseconds) {
      if (showMilliseconds) {
        string format = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " + CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
        int ss = -1;
        // Inserts ".ff" after the last "ss" of the culture's time pattern, for example "HH:mm:ss"
        // becomes "HH:mm:ss.ff". A pattern without "ss" after position 0 is left unchanged.
        if ((ss = format.LastIndexOf("ss")) > 0) {
          format = format.Insert(ss + 2, ".ff");
        }
        return format;
      } else {
        return "G";
      }
    }

    public static string GPSTimeToString(GPSTime gpsTime, string format, IFormatProvider provider) {
      return GPSTimeToGPSDateTime(gpsTime).ToString(format, provider);
    }

    public static System.TimeSpan operator -(GPSTime a, GPSTime b) {
      // The difference uses GPS DateTimes, so leap seconds do not affect it.
      return a.GPSDateTime - b.GPSDateTime;
    }
    #endregion
    #region day-of-the-week-independent id
    public int GlonassDayNumber {
      get {
        System.DateTime gpsTime = this.GPSDateTime;
        int dayNumber = gpsTime.DayOfYear;
        int i = 0;
        // Counts back over non-leap years to the last leap year and adds their days, so the number
        // counts from 1 January of that leap year. For example, day 10 of the second year after a
        // leap year gives 10 + 365 + 366 = 741.
        for (int gpsYear = gpsTime.Year; !DateTime.IsLeapYear(gpsYear) && i < 4; i++, gpsYear--) {
          if (i > 0) dayNumber += 365;
        }
        if ( i > 0 && i < 4) dayNumber += 366;
        return dayNumber;
      }
    }
    #endregion
  }//end: class
}//end: namespace
