using System;
using System.Runtime.CompilerServices ;
using System.Threading;
using System.Timers ;
using Brimeto.IS.GlobalStringTables;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.Watchdog;


namespace Brimeto.IS.Base
{
	/// <summary>
	/// Summary description for MonitoredObjectBase.
	/// 
	/// Interface to Watchdog class.
	/// </summary>
	public class MonitoredObjectBase : MarshalByRefObject, IMonitoredObject, IRemoteMessageSender, IDisposable
	{
		#region Member variables
		/// <summary>Health</summary>
		private HealthState m_HealthState = HealthState.Healthy;				// By default healthy

		/// <summary>Healthcheck reason for unhealthy state</summary>
		private HealthChangeReasons m_HealthChangeReason;

		/// <summary>RemoteMessageSender object.</summary>
		private RemoteMessageSender	m_RemoteMessageSender = new RemoteMessageSender(new TimeSpan(30, 0, 0, 0), 500);

		/// <summary>Health checker for memory limit.</summary>
		System.Timers.Timer m_MemCheckTimer;

		/// <summary>Name of TDE or AppSettings section.</summary>
		readonly string m_AppSettingsKeyName;

		/// <summary>Flag whether TDE or AppSettings used for MemChecker setting.</summary>
		readonly bool m_IsTDE;


		#endregion // member variables

		/// <summary>
		/// Constructor for base class.
		/// </summary>
		/// <param name="appSettingsKeyName">Name of entry in AppSettings or TDE</param>
		/// <param name="isTDE">Flag if TDE should be used. AppSettings is used if false</param>
		public MonitoredObjectBase(string appSettingsKeyName, bool isTDE)
		{
			m_AppSettingsKeyName = appSettingsKeyName;
			m_IsTDE = isTDE;
			m_MemCheckTimer = new System.Timers.Timer( 1000 * 60 );		//every minute.
			m_MemCheckTimer.Elapsed += new ElapsedEventHandler( m_MemCheckTimer_Elapsed );
			m_MemCheckTimer.Start();
		}

		/// <summary>
		/// Event method from the MemoryCheckTimer
		/// </summary>
		private void m_MemCheckTimer_Elapsed( object sender, ElapsedEventArgs e )
		{
			try
			{
				// 1843 MB is the default limit when the key holds no value.
				int memLimit_MB					= 1843;	// Default 1843.

				// Get system data
				lock ( m_MemCheckTimer )
				{
					IPropertyKey p					= null;

					if ( m_IsTDE )
						p							= PropertyAdmin.OpenTDE( m_AppSettingsKeyName );
					else
						p							= PropertyAdmin.OpenApp( m_AppSettingsKeyName );

					memLimit_MB						= (int)p.Read( "UnhealthyMemLimitMB", 1843 );
					// The value read is written back, so the default appears in the settings store
					// and can be edited there.
					p.Write( "UnhealthyMemLimitMB", memLimit_MB );
					p.Close();
				}

				System.Diagnostics.Process p_curr	= System.Diagnostics.Process.GetCurrentProcess();
				long bytes_curr						= p_curr.PrivateMemorySize64;
				long bytes_lim						= memLimit_MB * 1024L * 1024L;

				// Only the move to unhealthy is made here; going back to healthy is left to other
				// callers of SetHealth.
				if ( bytes_curr > bytes_lim )
				{
					SetHealth( HealthState.Unhealthy, HealthChangeReasons.MemoryLimitReached );
				}
			}
			catch (System.Exception ex)
			{
				EventLogger.Log( ex, true, "Memory Check timer", Logging.Groups.Group_Framework, DateTime.UtcNow ) ;
			}
		}

		#region Public Properties
		/// <summary>True if the object is in healthy state.</summary>
		public bool Healthy
		{
			get { return m_HealthState == HealthState.Healthy; }
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Dummy implementation of the HealthCheck-method if running in managed context.
		/// </summary>
		/// <returns>Returns always true.</returns>
		public virtual bool AnswerPing()
		{
			return true;						// Ok
		}

		/// <summary>
		/// Implementation of SetHealth() without reason.
		/// </summary>
		/// <param name="newState">New state.</param>
		public virtual void SetHealth(HealthState newState)
		{
			SetHealth(newState, HealthChangeReasons.Unknown);
		}

		/// <summary>
		/// Implementation of SetHealth() with reason.
		/// </summary>
		/// <param name="newState">New state.</param>
		/// <param name="changeReason">Reason for probable health state change.</param>
		public virtual void SetHealth(HealthState newState, HealthChangeReasons changeReason)
		{
			// A message is sent only on a real state change, so repeated ticks over the limit send
			// nothing more.
			if (this.m_HealthState != newState)
			{
				this.m_HealthState = newState;
				m_HealthChangeReason = changeReason;
				m_RemoteMessageSender.SendMessageToReceiver( MessageType.MonitoredObjectHealthChanging, null, new HealthEventArgs( m_HealthState, m_HealthChangeReason ) );
			}
		}

		/// <summary>
		/// Stops and disposes the memory check timer. Can be overridden by derived classes.
		/// </summary>
		public virtual void Dispose() 
		{
			// Dispose the health tracking timer.
			if ( m_MemCheckTimer != null )
			{
				m_MemCheckTimer.Stop();
				m_MemCheckTimer.Dispose();
				// Setting the field to null makes a second Dispose call do nothing.
				m_MemCheckTimer = null;
			}
		}
		#endregion

		#region RemoteMessageSender Methods

		/// <summary>
		/// Registering an event to the RemoteMessageSender for a given message type.
		/// </summary>
		/// <param name="msgType">WatchDOG message type.</param>
		/// <param name="uri">URL to message broker.</param>
		/// <param name="key">Registration key specifying which message receiver finally should fire the message event
		/// .</param>
		public void RegisterEventHandler(MessageType msgType, string uri, string key)
		{
			m_RemoteMessageSender.RegisterEventHandler(msgType, uri, key);
		}

		/// <summary>
		/// Release the event registration.
		/// </summary>
		/// <param name="msgType">Message type to be removed.</param>
		/// <param name="uri">The URI used.</param>
		/// <param name="key">Registration key.</param>
		public void ReleaseEventHandler(MessageType msgType, string uri, string key)
		{
			m_RemoteMessageSender.ReleaseEventHandler(msgType, uri, key);
		}
		#endregion

	}
}
