using System;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// This class holds information about the health state of a module running on MOXA for Linux.
	/// </summary>
	[Serializable]
	public class HealthEventArgs : EventArgs
	{
		#region private fields

		/// <summary>
		/// Represent state of system (HEALTHY, PROCESSING, ERROR, OFFLINE)
		/// </summary>
		private HealthState m_OldState;
    
		/// <summary>
		/// Represent state of system (HEALTHY, PROCESSING, ERROR, OFFLINE)
		/// </summary>
		private HealthState m_NewState;

		/// <summary>
		/// Holds a the reasons for change
		/// </summary>
		private HealthChangeReasons m_ReasonForChange;

		/// <summary>
		/// Entails the date/time of restart thereby keeping track of when a Restart occured. 
		/// </summary>
		private DateTime? m_RestartUtc;
		#endregion private fields

		#region public properties

		/// <summary>
		/// This property returns the date/time stamp of restart if occured. 
		/// </summary>
		public DateTime? RestartUtc
		{
			// Null means no restart has been recorded; it is the only settable property and is
			// never set by the constructors.
			get { return m_RestartUtc; }
			set { m_RestartUtc = value; }
		}

		/// <summary>
		/// Gets the new state.
		/// </summary>
		/// <value>The new state.</value>
		public HealthState NewState
		{
			get { return m_NewState; }
		}

		/// <summary>
		/// Gets the old state.
		/// </summary>
		/// <value>The old state.</value>
		public HealthState OldState
		{
			get { return m_OldState; }
		}

		/// <summary>
		/// Gets the reason for change.
		/// </summary>
		/// <value>The reason for change.</value>
		public HealthChangeReasons ReasonForChange
		{
			get { return m_ReasonForChange; }
		}
		#endregion public properties

		#region constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="HealthEventArgs"/> class.
		/// </summary>
		/// <param name="newState">New state.</param>
		/// <param name="oldState">Old state.</param>
		/// <param name="reasonForChange">Reason for change.</param>
		public HealthEventArgs(HealthState newState, HealthState oldState, HealthChangeReasons reasonForChange)
		{
			// Constructors that omit a value fill it with Unknown.
			this.m_NewState = newState;
			this.m_OldState = oldState;
			this.m_ReasonForChange= reasonForChange;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="HealthEventArgs"/> class.
		/// </summary>
		/// <param name="newState">New state.</param>
		/// <param name="reasonForChange">Reason for change.</param>
		public HealthEventArgs(HealthState newState, HealthChangeReasons reasonForChange)
			: this(newState, HealthState.Unknown, reasonForChange)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="HealthEventArgs"/> class.
		/// </summary>
		/// <param name="newState">New state.</param>
		/// <param name="oldState">Old state.</param>
		public HealthEventArgs(HealthState newState, HealthState oldState)
			: this(newState, oldState, HealthChangeReasons.Unknown)
		{ }

		/// <summary>
		/// Initializes a new instance of the <see cref="HealthEventArgs"/> class.
		/// </summary>
		/// <param name="newState">New state.</param>
		public HealthEventArgs(HealthState newState)
			: this(newState, HealthState.Unknown, HealthChangeReasons.Unknown)
		{ }

		#endregion constructors

	}
}
