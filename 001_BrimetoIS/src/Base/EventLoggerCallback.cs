using System;
using System.Windows.Forms;
using Brimeto.IS;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// This class forwards the Log events to the caller
	/// via the callback.
	/// </summary>
	internal class EventLoggerCallback : EventLogger
	{
		#region Members
		private EventLoggerEventHandler m_Callback;
		#endregion
	
		/// <summary>
		/// --- constructor ---
		/// </summary>
		public EventLoggerCallback(EventLoggerEventHandler callback)
		{
			m_Callback = callback;
		}

		/// <summary>
		/// Implementation of EventLogger.Log
		/// </summary>
		/// <param name="paramList">parameters used within text as place holders, like {0} or {1}</param>
		/// <param name="severity">severity of the event.</param>
		/// <param name="source">name of source of the event</param>
		/// <param name="resource">Key to GetResourceString() for text retrieval.</param>
		/// <param name="eventTimeUTC">UTC time of event.</param>
		/// <param name="eventTimeGPS">GPS time of event.</param>
		/// <returns>true, if the event has been processed by this EventLogger</returns>
		protected override bool LogEvent(string[] paramList, Severity severity, string source, string group, string resource, DateTime eventTimeUTC, GPSTime eventTimeGPS)
		{

			// Without a callback, the event is passed on to the next logger.
			if (m_Callback == null)
				return false;

			// Runs on the logging thread. An exception from the callback propagates out of
			// EventLogger.Log and stops the chain.
			m_Callback(paramList, severity, source, group, resource, eventTimeUTC, eventTimeGPS);
			return true;
		}
	}
}
