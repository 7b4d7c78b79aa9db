using System;
using System.Runtime.Remoting;
using System.Net.Sockets;
using Brimeto.IS.Logging;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// This EventLogger writes its event to the Database.
	/// without using the Spooler. This should only be used
	/// in the WindowsService itself.
	/// </summary>
	internal class EventLoggerDirectDB : EventLogger
	{
		private IDAL m_Dal;
		/// <summary>
		/// --- constructor ---
		/// </summary>
		public EventLoggerDirectDB(IDAL dal)
		{
			m_Dal = dal;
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
			// Only these three failure kinds count as "not logged" and pass the event on. Any
			// other exception from AddItem propagates to the caller of Log.
			try
			{
				m_Dal.AddItem(item);
			}
			catch (DalShutdownException)
			{
				return false;
			}
			catch (SocketException)
			{
				return false;
			}
			catch (RemotingException)	// triggered, when service has been shutdown
			{
				return false;
			}
			return true;
		}
	}
}
