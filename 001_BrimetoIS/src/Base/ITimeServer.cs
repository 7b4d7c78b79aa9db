using System;
using Brimeto.IS.Base.Time ;

namespace Brimeto.IS.Base
{

	/// <summary>
	/// Delegate for NewDayStartedHandler event. 
	/// </summary>
	public delegate void NewDayStartedHandler() ;

	/// <summary>
	/// Delegate for NewMonthStartedHandler event. 
	/// </summary>
	public delegate void NewMonthStartedHandler() ;

	/// <summary>
	/// Delegate for NewYearStartedHandler event. 
	/// </summary>
	public delegate void NewYearStartedHandler() ;

	///<summary>
	/// Type of time to return
	///</summary>
	public enum eTimeType
	{
		/// <summary> Local time </summary>
		LOCAL_TIME, 
		/// <summary> GPS time (with 1-sec steps) </summary>
		GPS_TIME,
		/// <summary> time as gps week & seconds </summary>
		GPS_WEEK_SECONDS_TIME, 
		/// <summary> UTC time </summary>
		UTC_TIME 
	};

	/// <summary>
	/// Delegate for TimeSyncChangedHandler event. 
	/// </summary>
	public delegate void TimeSyncChangedHandler( bool newSyncState ) ;


	/// <summary>
	/// Provides GPS time for all components in the control system.
	/// </summary>
	public interface ITimeServer
	{
		/// <summary>Current GPS week.</summary>
		int GetGPSWeek() ;

		/// <summary>Current GPS seconds (rough measure)</summary>
		double GetGPSSeconds() ;

		/// <summary>GPS time in Seconds, with 1 Seconds resolution.</summary>
		decimal GetTime() ;

		/// <summary>Local time in seconds, with 1 Seconds resolution.</summary>
		decimal GetLocalTime() ;

		/// <summary>System time in DateTime. Preferable for use with ITimeServer. Uses GPSTime.</summary>
		DateTime SystemTime{ get ; }

		/// <summary>Set current time as a DateTime. GPSTime will be automatically calculated.</summary>
		void SetCurrentTime( DateTime gpsTime );

		/// <summary>Returns local time offset in seconds.</summary>
		double GetLocalTimeOffset();

		/// <summary>Return current CalenderTime based on GpsRogue Seconds. </summary>
		DateTime GetGPSCalenderTime( decimal gpsRogueSeconds );

		/// <summary>Return current CalenderTime based on GPS week and seconds. </summary>
		DateTime GetGPSCalenderTime( int gpsWeek, double gpsSeconds );


		/// <summary> Returns offset between GPS and UTC time.	</summary>
		double GetLocalTimeOffsetAt (double gpsSecsVeryFirst ); 
  
		/// <summary>Returns GPS-Time as Seconds.</summary>
		double GetGpsSecondsVeryFirst();

		/// <summary>Returns localgps-time - gpsSec.</summary>
		double GetLocalTimeInGpsSecsVeryFirst( );
    
		/// <summary>Get the current time as string.</summary>
		string GetCurrentTimeAsString(eTimeType time);

		/// <summary>Get the current time as DateTime structure.</summary>
		DateTime GetCurrentTime(eTimeType time);

		/// <summary>Property indicating whether time service is synchronized with it's source or not.</summary>
		bool IsSynchronized{ get; set ; }

		/// <summary>Property indicating whether gps time messages should be used by time server or not.</summary>
		bool IgnoreTimeMessages{ get; set ;} 

		/// <summary>Property indicating current reference time (current position date).
		///  I.e. as a DateTime object it will return December 10, 2004 (witout h, min, sec).
		/// </summary>
		DateTime CurrentReferenceTime { get ; set ; }

		/// <summary>
		/// Time lapse ratio
		/// </summary>
		double TimeLapseRatio { get ; set;  }

		/// <summary>
		/// Interval in msec how often system status is updated
		/// </summary>
		int InternalTimerInterval { get; }

		/// <summary>
		/// Start time when system will work
		/// </summary>
		DateTime StartTime{ get; set ;} 

		/// <summary>
		/// End time, when system will stop
		/// </summary>
		DateTime EndTime{ get; set ;} 

		/// <summary>
		/// Flag indicating whether the run period should be applied or not.
		/// </summary>
		bool ApplyRunPeriod{ get; set; } 

		/// <summary>
		/// Event for time synchronization changes
		/// </summary>
		event	TimeSyncChangedHandler				TimeSyncChanged;

		/// <summary>
		/// Event for new day started
		/// </summary>
		event	NewDayStartedHandler				NewDayStarted;

		/// <summary>
		/// Event for new month started
		/// </summary>
		event	NewMonthStartedHandler				NewMonthStarted;

		/// <summary>
		/// Event for new year started
		/// </summary>
		event	NewYearStartedHandler				NewYearStarted;
	}
}
