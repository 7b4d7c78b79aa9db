using System;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.Messages;
using Brimeto.Geodetic.Math ;

namespace Brimeto.IS.Base.Time
{
	/// <summary>
	/// Time server provides time services for other subsystems.
	/// All times are GPS rogue seconds based. 
	/// </summary>
	public class TimeServer : 	ITimeServer, IDisposable
	{
		#region Private members
		/// <summary>Event for control manager when time synchrionization has changed</summary>
		private TimeSyncChangedHandler				timeSyncChanged;
		/// <summary>Identity of owner object</summary>
		private Identity							m_Parent;
		/// <summary>Timer object for internal seconds timer</summary>
		private System.Timers.Timer					m_SecondsTimer;
		/// <summary>Timer object for timeout for receiving receiver update</summary>
		private System.Timers.Timer					m_RcvTimeData;
		/// <summary>Timer for waiting before switching to B011 as time ref</summary>
		private System.Timers.Timer					m_SyncLostTimer;
		/// <summary>Time of last receiver update</summary>
		private decimal								m_LastEpochTime	= 0;
		/// <summary>System GPS time as double in Seconds</summary>
		private decimal								m_GPSTime		= 0;
		/// <summary>Time of last time update</summary>
		private decimal								m_LastGPSTimeUpdate= 0;
		/// <summary>Time offset defined as difference between GPSTime and local time</summary>
		private decimal								m_OffsetSeconds	= 0;
		/// <summary>End time for running the system</summary>
		private decimal								m_EndTimeInSecs;
		/// <summary>Start time for running the system</summary>
		private decimal								m_StartTimeInSecs;
		/// <summary>Identity of who last updated the time</summary>
		private string								m_SenderOfTimeData;
		/// <summary>Synchronized state: Defined by epoch-Marks</summary>
		private bool								m_IsSynchronized;
		/// <summary>Default time server has it's own gps-week info.</summary>
		private bool								m_SenderHasOwnWeekInfo;
		/// <summary>Flag that gps-time Messages should should be ignored.</summary>
		private bool								m_IgnoreTimeMessages;
		/// <summary>Settings data class</summary>
		private TimeServerSettings					m_Configuration;
		/// <summary>Storage for flag whether the run period should be applied or not.</summary>
		private bool								m_ApplyPeriodBuffer;
		/// <summary>Flag whether the new time should be accepted or not.</summary>
		private bool								m_AcceptNewTime;
		/// <summary>Notifier</summary>
		private readonly INotifyServer	m_NotifyServer;
		/// <summary>Notifier</summary>
		private readonly INotifyClient m_NotifyClient;
		/// <summary>Current week</summary>
		private int									m_GPSWeek;
		/// <summary>Current leap seconds</summary>
		private int									m_UTCLeapSeconds;
		/// <summary>Storing the last GPS time to ensure non-decreasing time</summary>
		private decimal								m_PreviousGPSTime;
		/// <summary>Flag to avoid parallel calls to UpdateGPSTime()</summary>
		private bool								m_UpdatingGpsTime;
		/// <summary>Static reference for accessing singleton instance</summary>
		private static ITimeServer					m_StaticReference = null;
		/// <summary>Counter to check for new day less often</summary>
		private int									m_CheckForDayMonthYearCounter = 0;
		/// <summary>Lock object for calculating the offset</summary>
		private object								m_LockOffsetCalc = new object();
		/// <summary>Receiver update interval in seconds</summary>
		private double								m_ReceiverUpdateInterval = 1.0;
		/// <summary>Hols current reference time. Will always return date with hours, minutes & seconds set to zero.</summary>
		private DateTime							m_CurrentReferenceTime = DateTime.MinValue;
		/// <summary>Event for new day started</summary>
		private NewDayStartedHandler				newDayStarted;
		/// <summary>Event for new month started</summary>
		private NewMonthStartedHandler				newMonthStarted;
		/// <summary>Event for new year started</summary>
		private NewYearStartedHandler				newYearStarted;
		#endregion

		#region Public members
		/// <summary>Event for time synchronization changes (register by this event-name).</summary>
		public event TimeSyncChangedHandler TimeSyncChanged
		{
			add
			{
				lock (this)
				{
					timeSyncChanged += value;
				}
			}
			remove
			{
				lock (this)
				{
					timeSyncChanged -= value;
				}
			}
		}
		#endregion

		#region public members

		/// <summary>
		/// Static access to singleton instance.
		/// This is meant to use with advisory messages only.
		/// </summary>
		public static ITimeServer StaticReference
		{
			get  { return m_StaticReference ; }
		}
		#endregion

		// Constructor
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="controllerIdent">Parent class instance of TimeServer.</param>
		/// <param name="parent">Object containing TimeServer.</param>
		public TimeServer( Identity controllerIdent, MonitoredObjectBase parent )
		{
			m_Parent		= controllerIdent;

			// Create communication link partner
			m_NotifyServer = NotifyActivator.GetProcessNotify();
			m_NotifyClient = NotifyActivator.CreateClient("TimeReference",parent);

			// Initialize variables
			m_IsSynchronized		= false;
			m_SenderOfTimeData		= string.Empty;
			m_SenderHasOwnWeekInfo	= false;

			m_Configuration			= new TimeServerSettings();
			m_Configuration			= m_Configuration.Load( m_Parent.UriName );

			// Store ApplyRunPeriod until Dispose().
			m_ApplyPeriodBuffer		= m_Configuration.ApplyRunPeriod;

			// The value built here is never read; it is replaced below from a second UtcNow
			// reading.
			GPSTime time			= new GPSTime( DateTime.UtcNow );

			// Set initial system GPS time to current local time.
			DateTime currTime		= DateTime.UtcNow;

			time					= new GPSTime( currTime );
			// m_LastGPSTimeUpdate is the wall-clock anchor that OnSecondsTimer scales from, so it
			// must be set before the first tick.
			m_LastGPSTimeUpdate		= time.RogueTime;
			m_GPSTime				= m_LastGPSTimeUpdate;

			// Set system time offset to local GPS time-offset.
			m_OffsetSeconds			= Convert.ToDecimal(GetLeapSeconds()); // Unit sec


			// With a run period, GPS time starts at the configured start time instead of now, and
			// ticks do not advance it until a time at or after the start is accepted.
			if ( m_Configuration.ApplyRunPeriod )
			{
				time				= new GPSTime(m_Configuration.StartTime);
				m_StartTimeInSecs	= time.RogueTime;
				m_GPSTime			= time.RogueTime;

				time				= new GPSTime(m_Configuration.EndTime);
				m_EndTimeInSecs		= time.RogueTime;
			}
			else
			{
				// Without a run period the end is pushed to DateTime.MaxValue, so the end check in
				// OnSecondsTimer never stops the timer.
				m_GPSTime			+= m_OffsetSeconds;
				time				= new GPSTime( DateTime.MaxValue );
				m_EndTimeInSecs		= time.RogueTime;
			}

			// Start internal updater/looper
			m_SecondsTimer			= new System.Timers.Timer((double)(m_Configuration.InternalTimerInterval));
			// Initialize the callback function:
			m_SecondsTimer.Elapsed	+= new System.Timers.ElapsedEventHandler(this.OnSecondsTimer);
			// Start the timer running:
			m_SecondsTimer.Enabled	= true;

			// Start receiver update timer with init size.
			m_RcvTimeData			= new System.Timers.Timer( 10.0 * 1000 );	// Unit msec
			// This is a one-shot watchdog; OnNewTime restarts it on every fresh epoch, so it fires
			// only when updates stop arriving.
			m_RcvTimeData.Elapsed	+= new System.Timers.ElapsedEventHandler(this.OnRcvTimeData);
			m_RcvTimeData.Enabled	= false;
			m_RcvTimeData.AutoReset	= false;

			// Timer for sync lost detection
			m_SyncLostTimer			= new System.Timers.Timer( m_ReceiverUpdateInterval*1000.0 );
			// Also one-shot: it fires once, after the grace period that OnRcvTimeData starts.
			m_SyncLostTimer.Elapsed +=new System.Timers.ElapsedEventHandler(OnSyncLostTimerElapsed);
			m_SyncLostTimer.AutoReset	= false;

			// Register for time messages
			// RcvTime message
			m_NotifyServer.RegisterCallback(typeof(TimeUpdate),this.m_NotifyClient,
				new NotifyCallback(this.OnNewTime), true);
			// Gps Time and Week message
			m_NotifyServer.RegisterCallback(typeof(MGPSTimeAndWeek),this.m_NotifyClient,
				new NotifyCallback(this.OnGPSTimeInfo), true);

			// Set static reference to instance
			m_StaticReference		= this;
		}



		// Dispose the class
		/// <summary>
		/// Saves the settings and releases timers and message callbacks.
		/// </summary>
		public void Dispose()
		{
			// Save the ApplyRunPeriod
			m_Configuration.ApplyRunPeriod	= m_ApplyPeriodBuffer;
			// Saving here writes back the buffered ApplyRunPeriod, so a change made through the
			// property only takes effect at the next construction.
			m_Configuration.Save( m_Configuration, m_Parent.UriName ) ;

			m_SecondsTimer.Dispose();
			m_RcvTimeData.Dispose();
			m_SyncLostTimer.Dispose();

			// Unregister message
			m_NotifyServer.ReleaseCallback( typeof(TimeUpdate), this.m_NotifyClient, new NotifyCallback(this.OnNewTime));
			// Unregister GPS Time and Week message
			m_NotifyServer.ReleaseCallback(typeof(MGPSTimeAndWeek),this.m_NotifyClient,
				new NotifyCallback(this.OnGPSTimeInfo));
			// Release the communication link:
			m_NotifyClient.Dispose();

			// Clear static reference to instance
			m_StaticReference = null;

		}

		#region Event accessors
		/// <summary>
		/// Event for new day started
		/// </summary>
		public event	NewDayStartedHandler				NewDayStarted
		{
			add { lock (this) { this.newDayStarted += value; } }
			remove { lock (this) { this.newDayStarted -= value; } }
		}

		/// <summary>
		/// Event for new month started
		/// </summary>
		public event	NewMonthStartedHandler				NewMonthStarted
		{
			add { lock (this) { this.newMonthStarted += value; } }
			remove { lock (this) { this.newMonthStarted -= value; } }
		}

		/// <summary>
		/// Event for new year started
		/// </summary>
		public event	NewYearStartedHandler				NewYearStarted
		{
			add { lock (this) { this.newYearStarted += value; } }
			remove { lock (this) { this.newYearStarted -= value; } }
		}
		#endregion

		/// <summary>
		/// Get the current GPS week.
		/// </summary>
		public int GetGPSWeek()
		{
			GPSTime t		= new GPSTime(m_GPSTime);
			return t.Week ;
		}

		/// <summary>
		/// Get the current GPS time as double.
		/// </summary>
		public double GetGPSSeconds()
		{
			GPSTime t		= new GPSTime(m_GPSTime);
			return t.Seconds ;
		}

		/// <summary>
		/// Get the current leap second count.
		/// </summary>
		public int GetLeapSeconds()
		{
			// Zero means no MGPSTimeAndWeek message has arrived yet; a real leap-second count of
			// zero would be fetched again on every call.
			if ( m_UTCLeapSeconds == 0 )	// Not yet received, take it from the system properties.
				m_UTCLeapSeconds = SystemProperties.StaticLeapSecondsForExternalAccess;
			
			return m_UTCLeapSeconds;	// Unit second
		}

		/// <summary>
		/// DateTime property with system time.
		/// </summary>
		public DateTime SystemTime
		{
			get
			{
				return GetCurrentTime( eTimeType.GPS_TIME );
			}
		}

		/// <summary>
		/// Returns local time offset in seconds.
		/// </summary>
		public double GetLocalTimeOffset()
		{
			return 0.0 ;
		}

		/// <summary>
		/// Return the datetime form GPSTime.
		/// </summary>
		public DateTime GetGPSCalenderTime( decimal gpsRogueSeconds )
		{
			GPSTime gpsTime					= new GPSTime( gpsRogueSeconds );
			int year, month, day, hour, min;
			double seconds ;

			gpsTime.GetTimeGPS( out year, out month, out day, out hour, out min, out seconds );
			// Seconds are added as a TimeSpan so that fractional seconds survive; the DateTime
			// constructor takes only whole seconds.
			TimeSpan ts						= TimeSpan.FromSeconds( seconds );
			DateTime returnValue			= new DateTime( year, month, day, hour, min, 0 );

			returnValue						= returnValue + ts;
			return returnValue;
		}

		/// <summary>
		/// Return the datetime form GPSTime.
		/// </summary>
		public DateTime GetGPSCalenderTime( int gpsWeek, double gpsSeconds )
			{
				GPSTime gpsTime				= new GPSTime( gpsWeek, gpsSeconds );
				return GetGPSCalenderTime( gpsTime.RogueTime );
			}

		/// <summary>
		/// Returns offset between GPS and UTC time.	
		/// </summary>
		/// <param name="gpsSecsVeryFirst">GPS seconds at midnight.</param>
		/// <returns></returns>
		public double GetLocalTimeOffsetAt( double gpsSecsVeryFirst )
		{
			// Only the sign of the argument is used: a positive value gives 1, anything else gives
			// 0.
			if (gpsSecsVeryFirst>0)
				return 1 ;
			return 0.0 ;
		}
  
  
		/// <summary>
		/// Returns GPS-Time as Seconds.
		/// </summary>
		public double GetGpsSecondsVeryFirst()
		{
			GPSTime g						= new GPSTime( m_GPSTime );
			return Convert.ToDouble( g.RogueTime );
		}


		/// <summary>
		/// Returns localgps-time - gpsSec.
		/// </summary>
		public double GetLocalTimeInGpsSecsVeryFirst( )
		{
			return 0.0 ; 
		}
    
		/// <summary>
		/// Get the current GPS time as decimal (IS time prereq.)
		/// </summary>
		public decimal GetTime()
		{
			return m_GPSTime;
		}

		/// <summary>
		/// Get the current local time as decimal
		/// </summary>
		public decimal GetLocalTime()
		{
			System.TimeZone tzc = System.TimeZone.CurrentTimeZone;
			System.TimeSpan ts = tzc.GetUtcOffset( System.DateTime.Now );
			// Local time = GPS time - leap seconds + zone offset. Example: GPS 1000, 18 leap
			// seconds, UTC+2 (7200) gives 1000 - 18 + 7200 = 8182.
			return m_GPSTime - GetLeapSeconds() + Convert.ToDecimal( ts.TotalSeconds );
		}

		/// <summary>
		/// Gets the current time as DateTime structure.
		/// </summary>
		public DateTime GetCurrentTime(eTimeType time)
		{
			// GPS_WEEK_SECONDS_TIME matches no case here, so it returns default(DateTime); the
			// same value is returned when an exception is logged.
			DateTime ret = new DateTime();
			GPSTime gps;
			try
			{
				switch (time)
				{
					case eTimeType.LOCAL_TIME:
						ret = System.DateTime.Now;
						break;
					case eTimeType.GPS_TIME:
						ret = GetGPSCalenderTime( m_GPSTime );
						break;
					case eTimeType.UTC_TIME:
						gps = new GPSTime(m_GPSTime);
						ret = gps.DateTimeUTC;
						break;
				}

			}
			catch ( System.Exception e )
			{
				EventLogger.Log( e, true, "TimeServer", Logging.Groups.Group_Framework, DateTime.UtcNow );
			}
			return ret;
		}


		/// <summary>Set current time as a DateTime. GPSTime will be automatically calculated.</summary>
		public void SetCurrentTime( DateTime gpsTime )
		{
			m_SenderOfTimeData		= "";
			decimal newTime		= new GPSTime( gpsTime ).RogueTime;
			DetermineOffsetFromTime(newTime);
			m_IsSynchronized	= true;
		}


		/// <summary>Update time information with new time from outside</summary>
		private void DetermineOffsetFromTime( decimal newTime )
		{
			// Without a run period every time is accepted. With one, acceptance latches once a
			// time reaches the start time and stays set after that.
			if ( !m_Configuration.ApplyRunPeriod )
				m_AcceptNewTime			= true;

			if ( !m_AcceptNewTime )
			{
				// Check the run period
				if ( m_StartTimeInSecs <= newTime )
					m_AcceptNewTime			= true;
			}

			if ( m_AcceptNewTime )
			{
				lock ( m_LockOffsetCalc )
				{
					// Calculate time difference between rcvr refence ticks and gps. ticks and update gps time.
					GPSTime g	= new GPSTime(DateTime.UtcNow);
					m_LastGPSTimeUpdate	= g.RogueTime;
					// The offset is the incoming time minus wall-clock GPS time at arrival. Ticks
					// add it back onto the clock, so GPS time follows the source between messages.
					m_OffsetSeconds		= newTime -m_LastGPSTimeUpdate;
				}
			}
		}

		/// <summary>
		/// Gets time as a string. The actual time is given with the data passed to TimeServer.
		/// </summary>
		public string GetCurrentTimeAsString(eTimeType time)
		{
			string ret = "";
			switch (time)
			{
				case eTimeType.LOCAL_TIME:
					DateTime loc = GetCurrentTime(time);
					ret = loc.ToString();
					break;
				case eTimeType.GPS_TIME:
					DateTime gps = GetCurrentTime(time);
					ret = gps.ToString();
					break;
				case eTimeType.GPS_WEEK_SECONDS_TIME:
					ret = string.Format("{0} {1}", GetGPSWeek(), (int)System.Math.Floor( GetGPSSeconds() ));
					break;
				case eTimeType.UTC_TIME:
					DateTime utc = GetCurrentTime(time);
					ret = utc.ToString();
					break;
			}
			return ret;
		}

		// Properties

		/// <summary>Property indicating whether time service is synchronized with it's source or not.</summary>
		public bool IsSynchronized
		{
			get { return m_IsSynchronized;}
			set { m_IsSynchronized = value;}
		}

		/// <summary>Property indicating whether gps time messages should be used by time server or not.</summary>
		public bool IgnoreTimeMessages
		{
			get { return m_IgnoreTimeMessages; }
			set { m_IgnoreTimeMessages = value; }
		}

		/// <summary>Property indicating current reference time (current position date).</summary>
		public DateTime CurrentReferenceTime
		{
			get { return m_CurrentReferenceTime; }
			// Only the date is stored, so comparisons in CheckForNewDayMonthYear ignore the time
			// of day.
			set { DateTime v = value; m_CurrentReferenceTime = new DateTime(v.Year,v.Month,v.Day);}
		}

		/// <summary>
		/// Property for applying time lapse ratio & re-calculating RcvTimeData timer.
		/// </summary>
		public double TimeLapseRatio
		{
			get { return m_Configuration.TimeLapseRatio;}
			set
			{
				// Re-anchor at the current time so the new ratio applies only from now on.
				lock ( m_LockOffsetCalc )
				{
					decimal nowRogue		= new GPSTime( DateTime.UtcNow ).RogueTime;
					m_OffsetSeconds			= m_GPSTime - nowRogue;
					m_LastGPSTimeUpdate		= nowRogue;
				}
				// A ratio of zero freezes time by stopping the tick timer; moving from zero to a
				// positive ratio starts it again.
				if (value == 0.0)
					m_SecondsTimer.Enabled = false;
				if (m_Configuration.TimeLapseRatio== 0.0 && value > 0.0 )
					m_SecondsTimer.Enabled = true;

				m_Configuration.TimeLapseRatio	= value;
				m_Configuration.Save( m_Configuration, m_Parent.UriName );

				// Correct rcv interval according to new ratio
				if ( m_Configuration.TimeLapseRatio != 0 )
					m_RcvTimeData.Interval	= m_ReceiverUpdateInterval * 1000 * 15 / m_Configuration.TimeLapseRatio;
			}
		}

		/// <summary>
		/// Number of msec from one internal timer to another.
		/// </summary>
		public int	InternalTimerInterval
		{
			get { return m_Configuration.InternalTimerInterval; }
		}

		/// <summary>
		/// Start time from where time service should continue.
		/// After that will be time proceeding from this time onwards.
		/// </summary>
		public DateTime StartTime
		{
			get { return m_Configuration.StartTime; }
			set { m_Configuration.StartTime = value; m_Configuration.Save( m_Configuration,  m_Parent.UriName ); }
		}
		/// <summary>End time for system</summary>
		public DateTime EndTime
		{
			get { return m_Configuration.EndTime; }
			set { m_Configuration.EndTime = value; m_Configuration.Save( m_Configuration, m_Parent.UriName ); }
		}

		/// <summary>Flag indicating whether the run period should be applied or not.</summary>
		public bool ApplyRunPeriod
		{
			get { return m_Configuration.ApplyRunPeriod; }
			set { m_ApplyPeriodBuffer = value; }
		}

		/// <summary>Public interface to Time Server configuration</summary>
		public TimeServerSettings Configuration
		{
			get { return  m_Configuration; }
		}

		/// <summary>
		/// Public method to push ahead gpsTime if event like time zone change has happend
		/// </summary>
		/// <param name="secondsToPush">Seconds to push. Can be negative if push back is required.</param>
		public void PushAhead( double secondsToPush )
		{
			// The offset and the previous time are shifted too, so the push persists across
			// ticks.
			lock ( m_LockOffsetCalc )
			{
				this.m_OffsetSeconds		+= Convert.ToDecimal( secondsToPush );
				this.m_PreviousGPSTime		+= Convert.ToDecimal( secondsToPush );
				this.m_GPSTime				+= Convert.ToDecimal( secondsToPush );
			}
		}


		/// <summary>Timer event.</summary>
		private void OnSecondsTimer( object source, System.Timers.ElapsedEventArgs e )
		{

			// Prevent parallel calls to UpdateGpsTime()
			if ( m_UpdatingGpsTime )
				return;     // Hopefully the next timer event will be in time
			// Scheduled stop/run necessary?
			if ( m_Configuration.ApplyRunPeriod && !m_AcceptNewTime )
				return;
			// Start actual update
			m_UpdatingGpsTime  = true;
			
			try
			{

				GPSTime time	= new GPSTime(DateTime.UtcNow);
				// With a ratio of exactly 1 the clock simply follows the wall clock plus the
				// offset; any other ratio scales the time elapsed since the last update.
				if (m_Configuration.TimeLapseRatio==1) // faster proc
					m_GPSTime	= time.RogueTime + m_OffsetSeconds;
				else
				{
				  lock ( m_LockOffsetCalc )
					m_GPSTime	= (time.RogueTime-m_LastGPSTimeUpdate)*Convert.ToDecimal(m_Configuration.TimeLapseRatio) + m_LastGPSTimeUpdate + m_OffsetSeconds;
				}

				// Prevent small backward jumps (less than 60 sec) of the time
				if ( m_GPSTime < m_PreviousGPSTime && m_GPSTime > m_PreviousGPSTime - new decimal( 60 ))
					m_GPSTime			= m_PreviousGPSTime;

				m_PreviousGPSTime	= m_GPSTime;

				// Date changes are checked only every 21st tick; at the default 20 ms this is
				// about every 420 ms.
				if (m_CheckForDayMonthYearCounter<20)
					m_CheckForDayMonthYearCounter++;
				else
				{
					CheckForNewDayMonthYear() ;
					m_CheckForDayMonthYearCounter = 0;
				}

				// Check the end time
				if ( m_Configuration.ApplyRunPeriod && m_GPSTime >= m_EndTimeInSecs)
				{
					m_SecondsTimer.Enabled = false;
				}
			}
			catch ( System.Exception ex )
			{
				EventLogger.Log( ex, true, "TimeServer", Logging.Groups.Group_Framework, DateTime.UtcNow );
			}

			// Release flag to next timer event:
			m_UpdatingGpsTime  = false;
		}

		/// <summary>Check is date has changed and send events to Control System</summary>
		private void CheckForNewDayMonthYear()
		{
			DateTime now		= SystemTime;

			// The checks use ">", so a date that moves backward fires no event. A year change also
			// sets the reference date, so the month and day checks below then see no difference
			// and events are not raised twice.
			if ( now.Year > m_CurrentReferenceTime.Year)
			{
				CurrentReferenceTime = now;
				if (newYearStarted != null)
					newYearStarted();

				if (newMonthStarted != null)
					newMonthStarted();

				if (newDayStarted != null)
					newDayStarted();
			}

			// Only the month number is compared, so a change from December to January is caught
			// only by the year check above.
			if ( now.Month > m_CurrentReferenceTime.Month )
			{
				CurrentReferenceTime = now;
				if (newMonthStarted != null)
					newMonthStarted();

				if (newDayStarted != null)
					newDayStarted();
			}

			if ( now.Day > m_CurrentReferenceTime.Day )
			{
				CurrentReferenceTime = now;
				if (newDayStarted != null)
					newDayStarted();
			}
		}


		/// <summary>
		/// Receiver time message callback
		/// </summary>
		private void OnNewTime( object message)
		{
			// NOTE! New interface forces us to use this method to set time
			if ( m_IgnoreTimeMessages )
				return;

			TimeUpdate m	= (  TimeUpdate  )message;

			// Check whether we are allowed to change time source
			if (m_SenderOfTimeData == m.SenderOfTimeData || !m_IsSynchronized || (m_SenderOfTimeData == "" && m_IsSynchronized))
			{
				decimal newTime = m.NewTimeInSec;

				// Check the epoch mark, if the epoch time is the same as the last, we have lost sync.
				if ( newTime == m_LastEpochTime )
				{
					// Make sure that the timer is running because the first message after running state
					// may contain old data and not reset the alarm.
					if ( !m_RcvTimeData.Enabled && m_IsSynchronized )
						m_RcvTimeData.Start();
					return;
				}

				// This is the first OK message so stop the timeout timer
				m_RcvTimeData.Stop();
				m_SyncLostTimer.Stop();

				// Store information
				m_SenderHasOwnWeekInfo = m.HasOwnWeekInformation;	// store week info for IT messages.


				// Calculate epoch interval
				if ( m_LastEpochTime != 0 )
				{
					// Only gaps above 0 and up to 60000 are learned as the receiver interval; the
					// first message and any gap outside that range keep the old interval.
					double updateInterval = (double)(newTime - m_LastEpochTime) ;
					if ( updateInterval > 0 && updateInterval <= 60 * 1000 )	// Unit sec
						m_ReceiverUpdateInterval = updateInterval;
				}
				m_LastEpochTime = newTime;

				// Update local time and date.
				DetermineOffsetFromTime(newTime);

				// Activate new time
				if (m_AcceptNewTime)
				{
					// IsSynchronized becomes true the first time, m_SendersOfTimeInformation is initially empty. When toggling runlevel IsSynchronized is false and a time message sets IsSynchronized to true. m_SendersOfTimeInformation is usually already filled in so if B011 came first we will not switch back to RcvTime.
					if (!m_IsSynchronized || m_SenderOfTimeData == "")
					{
						m_IsSynchronized	= true;
						Console.WriteLine( DateTime.UtcNow + " TimeServer: Switching time source to '" + m.SenderOfTimeData + "'" );
						m_SenderOfTimeData	= m.SenderOfTimeData;
						if ( timeSyncChanged != null )
							timeSyncChanged(m_IsSynchronized);
					}
				}

				// Calc the time lapse ratio interval
				if ( m_ReceiverUpdateInterval > 0 && m_Configuration.TimeLapseRatio > 0 )
					m_RcvTimeData.Interval	= m_ReceiverUpdateInterval * 1000 *15 / m_Configuration.TimeLapseRatio;

				m_RcvTimeData.Start();
			}
			else
			{
				// A rejected sender that carries its own week information takes over as sender,
				// but only while the current sender has none.
				if (!m_SenderHasOwnWeekInfo && m.HasOwnWeekInformation)
				{
					m_SenderHasOwnWeekInfo	= true;
					m_SenderOfTimeData		= m.SenderOfTimeData;
				}
			}
		}

		/// <summary>Timer occured because next time update was not received in time.</summary>
		private void OnRcvTimeData( object source, System.Timers.ElapsedEventArgs e )
		{
			try
			{
				// Start synclost timer that implement grace period before switching to B011
				// as time source if RcvTime do not update on time.

				// Reset time sender info.
				m_SenderOfTimeData	= string.Empty;
				// Grace period = 6 receiver intervals in scaled time. A TimeLapseRatio of zero
				// makes this division infinite, the Interval setter throws, and the exception is
				// logged.
				m_SyncLostTimer.Interval = m_ReceiverUpdateInterval * 1000 *6 / m_Configuration.TimeLapseRatio;
				m_SyncLostTimer.Start();
			}
			catch ( System.Exception ex )
			{
				EventLogger.Log( ex, true, "TimeServer RcvData timer", Logging.Groups.Group_Framework, DateTime.UtcNow );
			}
		}

		/// <summary>
		/// Callback for the sync lost timer
		/// </summary>
		private void	OnSyncLostTimerElapsed( object sender, System.Timers.ElapsedEventArgs e )
		{
			try
			{
				m_IsSynchronized = false;
				if ( timeSyncChanged != null )
					timeSyncChanged( m_IsSynchronized ) ;
			}
			catch ( System.Exception ex )
			{
				EventLogger.Log( ex, true, "TimeServer SyncLost timer", Logging.Groups.Group_Framework, DateTime.UtcNow );
			}
		}

		#region .NETStyle Private Methods 
		/// <summary>
		/// Callback for GPS Time and Week
		/// </summary>
		private void OnGPSTimeInfo( object message )
		{
			MGPSTimeAndWeek m	= (MGPSTimeAndWeek)message;
			m_GPSWeek = m.GPSWeek;
			m_UTCLeapSeconds = m.UTCOffset;
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Returns gps time in seconds as decimal.
		/// </summary>
		/// <param name="utcTime">Current utc time in date time format.</param>
		/// <returns></returns>
		public static decimal GetRogueSecondsFromUTCDateTime( DateTime utcTime )
		{
			GPSTime g		= new GPSTime(utcTime);
			return g.RogueTime ;
		}
		#endregion
	}
}
