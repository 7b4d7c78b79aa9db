using System;

namespace Brimeto.Geodetic.Math
{
	/// <summary>
	/// GPS time, held as the "rogue time": the seconds since the GPS epoch, 6 January 1980
	/// 00:00:00, counted on the GPS time scale (no leap seconds). Week and seconds of the week and
	/// the calendar time are derived from it.
	/// </summary>
	[Serializable]
	public class GPSTime
	{
		#region Constants
		/// <summary>Start of GPS time, week 0.</summary>
		private static readonly DateTime GPS_EPOCH = new DateTime (1980, 1, 6, 0, 0, 0);

		/// <summary>Seconds in a GPS week.</summary>
		private const int SECONDS_PER_WEEK = 7 * 24 * 3600;

		/// <summary>
		/// Days (UTC) from which GPS time is one more second ahead of UTC; 18 s since 2017.
		/// </summary>
		private static readonly DateTime[] LEAP_SECOND_DATES =
		{
			new DateTime (1981, 7, 1), new DateTime (1982, 7, 1), new DateTime (1983, 7, 1), new DateTime (1985, 7, 1),
			new DateTime (1988, 1, 1), new DateTime (1990, 1, 1), new DateTime (1991, 1, 1), new DateTime (1992, 7, 1),
			new DateTime (1993, 7, 1), new DateTime (1994, 7, 1), new DateTime (1996, 1, 1), new DateTime (1997, 7, 1),
			new DateTime (1999, 1, 1), new DateTime (2006, 1, 1), new DateTime (2009, 1, 1), new DateTime (2012, 7, 1),
			new DateTime (2015, 7, 1), new DateTime (2017, 1, 1)
		};
		#endregion

		#region Fields
		/// <summary>Seconds since the GPS epoch.</summary>
		private decimal m_RogueTime;
		#endregion

		#region Constructors
		/// <summary>
		/// GPS time from a calendar time on the GPS time scale.
		/// </summary>
		public GPSTime (int year, int month, int day, int hour, int minute, double second)
		{
			DateTime wholeMinute = new DateTime (year, month, day, hour, minute, 0);
			m_RogueTime = (wholeMinute - GPS_EPOCH).Ticks / TimeSpan.TicksPerSecond + (decimal)second;
		}

		/// <summary>
		/// GPS time from the seconds since the GPS epoch.
		/// </summary>
		public GPSTime (decimal rogueTime)
		{
			m_RogueTime = rogueTime;
		}

		/// <summary>
		/// GPS time from GPS week and seconds of the week.
		/// </summary>
		public GPSTime (int week, double seconds)
		{
			m_RogueTime = (decimal)week * SECONDS_PER_WEEK + (decimal)seconds;
		}
		#endregion

		#region Properties
		/// <summary>Seconds since the GPS epoch.</summary>
		public decimal RogueTime
		{
			get { return m_RogueTime; }
		}

		/// <summary>GPS week.</summary>
		public int Week
		{
			get { return (int)decimal.Floor (m_RogueTime / SECONDS_PER_WEEK); }
		}

		/// <summary>Seconds of the GPS week, with fractions.</summary>
		public double Seconds
		{
			get { return (double)(m_RogueTime - (decimal)Week * SECONDS_PER_WEEK); }
		}

		/// <summary>The time as UTC: the GPS calendar time less the leap seconds then in force.</summary>
		public DateTime UTCDateTime
		{
			get
			{
				DateTime gps = GPS_EPOCH.AddTicks ((long)(m_RogueTime * TimeSpan.TicksPerSecond));
				DateTime utc = gps;
				// A leap second counts once the UTC time has reached its day.
				for (int i = 0; i < LEAP_SECOND_DATES.Length && gps.AddSeconds (-(i + 1)) >= LEAP_SECOND_DATES[i]; i++)
					utc = gps.AddSeconds (-(i + 1));
				return utc;
			}
		}

		/// <summary>The time as UTC, as UTCDateTime.</summary>
		public DateTime DateTimeUTC
		{
			get { return UTCDateTime; }
		}
		#endregion

		#region Functions
		/// <summary>
		/// Calendar time on the GPS time scale.
		/// </summary>
		public void GetTimeGPS (out int year, out int month, out int day, out int hour, out int minute, out double second)
		{
			decimal wholeSeconds = decimal.Floor (m_RogueTime);
			DateTime time = GPS_EPOCH.AddSeconds ((double)wholeSeconds);
			year = time.Year;
			month = time.Month;
			day = time.Day;
			hour = time.Hour;
			minute = time.Minute;
			second = time.Second + (double)(m_RogueTime - wholeSeconds);
		}
		#endregion
	}
}
