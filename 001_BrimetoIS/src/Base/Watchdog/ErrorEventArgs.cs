using System;


namespace Brimeto.IS.Base.Watchdog
{
	/// <summary>
	/// EventArgs derived class for a error event
	/// with origin, action to be done, error key and an exception
	/// </summary>
	[Serializable]
	public class ErrorEventArgs : EventArgs
	{
		#region Fields

		/// <summary>
		/// describes the origin of the error
		/// </summary>
		private string m_Origin;


		/// <summary>
		/// describes the requested behaviour of the MOXY for Linux subsystem
		/// </summary>
		private WatchdogAction m_Action;

		/// <summary>
		/// error string
		/// </summary>
		private string m_ErrorKey;

		/// <summary>
		/// an Exception if it exist
		/// </summary>
		private Exception m_Exception;

		#endregion Fields


		/// <summary>
		/// Initializes a new instance of the <see cref="ErrorEventArgs"/> class.
		/// </summary>
		/// <param name="origin">origin of the error</param>
		/// <param name="action">Requested behaviour of the MOXY for Linux subsystem.</param>
		/// <param name="errorKey">The error key.</param>
		/// <param name="ex">A valid Exception object or null.</param>
		public ErrorEventArgs(string origin, WatchdogAction action, string errorKey, Exception ex)
		{
			// ex may be null when the error was not raised by an exception.
			m_Origin = origin;
			m_Action = action;
			m_ErrorKey = errorKey;
			m_Exception = ex;
		}


		#region Properties

		/// <summary>
		/// Origin
		/// </summary>
		public string Origin
		{
			// All fields are read-only after construction, so one instance can be handed to
			// several handlers.
			get { return m_Origin; }
		}


		/// <summary>
		/// Action
		/// </summary>
		public WatchdogAction Action
		{
			get { return m_Action; }
		}


		/// <summary>
		/// Error
		/// </summary>
		public string ErrorKey
		{
			get { return m_ErrorKey; }
		}


		/// <summary>
		/// Exception
		/// </summary>
		public Exception Exception
		{
			get { return m_Exception; }
		}

		#endregion Properties
	}
}
