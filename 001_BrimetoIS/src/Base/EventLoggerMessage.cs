using System;
using Brimeto.IS.Logging;
using Brimeto.IS.Base.Messages;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Summary description for EventLoggerMessage.
	/// </summary>
	internal class EventLoggerMessage : EventLogger
	{
		private IRemoteNotifyServer m_Notify;
		/// <summary>
		/// --- constructor ---
		/// </summary>
		public EventLoggerMessage(IRemoteNotifyServer notify)
		{
			m_Notify = notify;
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
			// Always claims the event. Any exception from PostMessage reaches the caller of Log,
			// and later loggers never run.
			MEvent mEvent = new MEvent(new TextLogItem(source, group, eventTimeUTC, eventTimeGPS, resource, severity, paramList));
			m_Notify.PostMessage(mEvent);
			return true;
		}
	}
}
