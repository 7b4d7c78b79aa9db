using System;
using Brimeto.IS.Logging;

namespace Brimeto.IS.Base
{
    /// <summary>
    /// Summary description for EventLoggerDatabase.
    /// </summary>
	internal class EventLoggerDatabase : EventLogger
	{
		/// <summary>
		/// --- constructor ---
		/// </summary>
		public EventLoggerDatabase()
		{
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
			TextLogItem item = new TextLogItem(source, group, eventTimeUTC, eventTimeGPS, resource, severity, paramList);

            LogSpooler2 instance = LogSpooler2.GetInstance();

            if (instance != null)
            {
                // The item is always queued. True is returned only while the spooler is connected,
                // so when it is disconnected later loggers also receive the event even though it
                // was queued here.
                instance.Add(item);
                if (instance.Connected)
                {
                    return true;
                }
                return false;
            }
            else
            {
                return false;
            }
		}
	}
}
