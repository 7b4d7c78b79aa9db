using System;
using Brimeto.IS.Base.Properties ;

namespace Brimeto.IS.Base.Time
{
	/// <summary>
	/// Settings of the time server.
	/// </summary>
	[Serializable()]
	public class TimeServerSettings
	{
		#region Private members
		private int m_InternalTimerInterval;
		private double m_TimeLapseRatio;
		private DateTime m_StartTime;
		private DateTime m_EndTime;
		private bool m_ApplyRunPeriod;
		#endregion

		#region Public properties
		/// <summary>Internal time looper duration in msec. Most timing thin depends on this value.</summary>
		public int					InternalTimerInterval
		{
			get { return m_InternalTimerInterval; }
			set { m_InternalTimerInterval = value; }
		}

		/// <summary>Time lapse ratio</summary>
		public double				TimeLapseRatio
		{
			get { return m_TimeLapseRatio; }
			set { m_TimeLapseRatio = value; }
		}

		/// <summary>Start time</summary>
		public DateTime StartTime
		{
			get { return m_StartTime; }
			set { m_StartTime = value; }
		}

		/// <summary>End time</summary>
		public DateTime EndTime
		{
			get { return m_EndTime; }
			set { m_EndTime = value; }
		}

		/// <summary>Flag whether the run period should be applied or not.</summary>
		public bool ApplyRunPeriod
		{
			get { return m_ApplyRunPeriod; }
			set { m_ApplyRunPeriod = value; }
		}

		/// <summary>Constructor with default settings.</summary>
		public TimeServerSettings()
		{
			m_InternalTimerInterval = 20;
			m_TimeLapseRatio = 1.0;
			m_StartTime = new DateTime( DateTime.MinValue.Year, DateTime.MinValue.Month, DateTime.MinValue.Day, DateTime.MinValue.Hour, DateTime.MinValue.Minute, DateTime.MinValue.Second );
			m_EndTime = new DateTime( DateTime.MaxValue.Year, DateTime.MaxValue.Month, DateTime.MaxValue.Day, DateTime.MaxValue.Hour, DateTime.MaxValue.Minute,
				DateTime.MaxValue.Second );		// Max = when user wants it forever!
			m_ApplyRunPeriod = false;
		}
		#endregion


		#region Public Methods
		/// <summary>
		/// Loads the time server settings.
		/// </summary>
		/// <param name="keyIdent">Key name appended to the settings key</param>
		public TimeServerSettings Load( string keyIdent )
		{			
			string keyName							= "TimeServerSettings" + PropertyAdmin.KeySeparator + keyIdent;
			IPropertyKey p							= PropertyAdmin.OpenTDE( keyName );

			// The values below are read again as stored; on a first read the current defaults are
			// returned.
			m_InternalTimerInterval					= (int)p.Read("TimerInterval", m_InternalTimerInterval);

			// The ratio is stored as a string in invariant culture, so a decimal point parses the
			// same under any locale.
			string s								= (string)p.Read("TimeLapseRatio", "1");
			m_TimeLapseRatio						= double.Parse( s, System.Globalization.NumberFormatInfo.InvariantInfo);

			m_ApplyRunPeriod						= p.Read("ApplyPeriod", m_ApplyRunPeriod);

			if ( m_ApplyRunPeriod )
			{
				try
				{
					// Ticks are stored as strings; if they cannot be parsed, both times keep the
					// defaults of the full DateTime range.
					m_StartTime						= new DateTime( Int64.Parse( (string)p.Read("StartTime", m_StartTime.Ticks.ToString()) ) );
					m_EndTime						= new DateTime( Int64.Parse( (string)p.Read("EndTime", m_EndTime.Ticks.ToString()) ) );
				}
				catch ( FormatException )
				{
					// Ignore, use default
				}
			}
			p.Close();
			return this;
		}

		/// <summary>
		/// Saves the time server settings.
		/// </summary>
		/// <param name="keyIdent">Key name appended to the settings key</param>
		/// <param name="newSet"> Paramters to be saved. </param>
		public bool Save( TimeServerSettings newSet, string keyIdent )
		{
			string keyName							= "TimeServerSettings" + PropertyAdmin.KeySeparator + keyIdent;
			IPropertyKey p							= PropertyAdmin.OpenTDE( keyName );

			p.Write("TimerInterval", newSet.m_InternalTimerInterval);

			// Save only if specified, obtain global default value if not.
			if ( newSet.m_TimeLapseRatio != 0 )
				p.Write("TimeLapseRatio", newSet.m_TimeLapseRatio.ToString( System.Globalization.NumberFormatInfo.InvariantInfo ) );

			p.Write("ApplyPeriod", newSet.m_ApplyRunPeriod );

			// Start and end are written only when the period is applied; otherwise the earlier
			// stored values stay untouched.
			if ( newSet.m_ApplyRunPeriod )
			{
				p.Write("StartTime", newSet.m_StartTime.Ticks );
				p.Write("EndTime", newSet.m_EndTime.Ticks );
			}
			p.Close();
			return true;
		} 
		#endregion
	}
}
