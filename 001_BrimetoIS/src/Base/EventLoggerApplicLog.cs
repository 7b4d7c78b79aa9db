using System;
using System.Diagnostics;
using Brimeto.IS.GlobalStringTables;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// This EventLogger writes its event to the Application Event Log.
	/// </summary>
	public class EventLoggerApplicLog : EventLogger
	{
		#region Members
		private string m_AppName;
		private EventLog m_MyEventLog;
		#endregion

		#region Properties
		private string AppName
		{
			get { return m_AppName; }
			set
			{
				// A null name becomes an empty string. This also keeps the event source argument
				// non-null.
				if (value == null)
					value = string.Empty;
				m_AppName = value;
			}
		}
		#endregion
	
		/// <summary>
		/// --- constructor ---
		/// </summary>
		public EventLoggerApplicLog(string appName)
		{
			// Must be set before the EventLog is built, because AppName serves as the entry
			// source.
			AppName = appName;
			// "Create an event log instance and assign its source."
			m_MyEventLog = new EventLog("Application",".",AppName);
		}
		/// <summary>
		/// Writes a message of the given type to the Application Event Log.
		/// </summary>
		/// <param name="message">text of the entry</param>
		/// <param name="type">type of the entry</param>
		/// <returns>true, if the entry has been written</returns>
		private bool LogEvent(string message, EventLogEntryType type)
		{
		    bool ok = true;
		    // Write failures, for example an unregistered source or missing rights, turn into
		    // false so that the next logger in the chain gets the event.
		    try
		    {
		        m_MyEventLog.WriteEntry(message, type);
		    }
		    catch
		    {
		        ok = false;
		    }
		    return ok;
		}

		protected override bool LogEvent(string[] paramList, Severity severity, string source, string group, string resource, DateTime eventTimeUTC, GPSTime eventTimeGPS)
		{

			string text = AssemblyContext.GetFormattedResourceString(group, resource, paramList);
			// Placeholder order is {0} time, {1} source, {2} text, {3} GPS time, matching the
			// argument order of the string.Format call below. A null GPS time prints as empty.
			string fullMessage = "UTC Time (PC Clock): {0}\nGPS Time (Time Server): {3}\n Source: {1}\n Message:\n {2}";
            string messageText = string.Format(fullMessage, eventTimeUTC, source, text, eventTimeGPS);

			switch (severity)
			{
				case Severity.Information:
					return LogEvent(messageText, EventLogEntryType.Information);
				case Severity.Warning:
					return LogEvent(messageText, EventLogEntryType.Warning);
				case Severity.Error:
					return LogEvent(messageText, EventLogEntryType.Error);
				// Severities other than the three mapped ones are not written and pass on down the
				// chain.
				default:
					return false;
			}
		}
	}
}
