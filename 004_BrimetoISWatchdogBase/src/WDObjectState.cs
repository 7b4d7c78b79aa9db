using System;

namespace Brimeto.IS.Watchdog.Base
{
	/// <summary>
	/// The current state of a monitored object.
	/// </summary>
	/// <remarks>
	/// When serialized, a WDObjectState object may be transported to client applications 
	/// that may query WDObjectStates from a Watchdog service remotely.
	/// <seealso cref="WDObjectState"/>
	/// </remarks>
	[Serializable]
	public class WDObjectState : IWDObjectState
	{
		private Brimeto.IS.Base.HealthState m_Health;
		private RunningState m_Running;
		private Brimeto.IS.Base.HealthChangeReasons m_HealthChangeReason;
		/// <summary>
		/// Nullable, so a state can carry no restart time when none is planned or recorded.
		/// </summary>
		private DateTime? m_RestartUtc;

		/// <summary>
		/// A plain value holder; the setters apply no validation, so callers must pass consistent
		/// health, running state and reason.
		/// </summary>
		public WDObjectState(Brimeto.IS.Base.HealthState health, RunningState running, Brimeto.IS.Base.HealthChangeReasons healthChangeReason, DateTime? restartUtc)
		{
			m_Health = health;
			m_Running = running;
			m_HealthChangeReason = healthChangeReason;
			m_RestartUtc = restartUtc;
		}

		#region IWDObjectState Members

		///<summary>	
		/// Gets or sets the health state of the monitored component.
		///</summary>	
		public Brimeto.IS.Base.HealthState Health
		{
			get { return m_Health; }
			set { m_Health = value; }
		}


		///<summary>	
		/// Gets or sets the reason why the Health state of the monitored component changed.
		///</summary>	
		public Brimeto.IS.Base.HealthChangeReasons HealthChangeReason
		{
			get { return m_HealthChangeReason; }
			set { m_HealthChangeReason = value; }
		}

		///<summary>	
		/// Gets or sets the UTC time when the monitored component should be or was restarted.
		///</summary>	
		public DateTime? RestartUtc
		{
			get { return m_RestartUtc; }
			set { m_RestartUtc = value; }
		}


		///<summary>	
		/// Gets or sets the running state of the monitored component.
		///</summary>	
		public RunningState Running
		{
			get { return m_Running; }
			set { m_Running = value; }
		}

		#endregion
	}
}
