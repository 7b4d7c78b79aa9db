using System;
using System.Collections.Generic;
using System.Text;
using Brimeto.IS;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Messages;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Logging;
using System.Runtime.Remoting;
using System.Net.Sockets;
using Brimeto.IS.GlobalStringTables;

namespace Brimeto.IS.Base
{
    /// <summary>
    /// Base class for all logggers used with event logging.
    /// Log events are not written directly into a log, but forwarded 
    /// to a chain of active event loggers instead. EventLogger provides
    /// Log methods that interface this chain for clients wanting
    /// to log an event. The chain is (internally) created from a list. 
    /// Concrete implementations of event loggers are to override 
    /// LogEvent to perform the actual logging.
    /// </summary>
    public abstract class EventLogger
    {
        #region private
        /// <summary>
        /// List of EventLoggers to store the events to.
        /// </summary>
        private static List<EventLogger> m_Loggers = new List<EventLogger>();
        /// <summary>
        /// Stays -1 until CreateEventLoggerList has run. It is not reset when that logger is
        /// removed from the chain.
        /// </summary>
        private static int m_MaxNumEventsForEventLoggerList = -1;
        #endregion

        #region internal
        /// <summary>
        /// Maximum number of events of the EventLoggerList as read from the settings, or -1 if none has been created.
        /// </summary>
        public static int MaxNumEvents
        {
            get { return m_MaxNumEventsForEventLoggerList; }
        }

        /// <summary>
        /// Log an event. The calling syntax is analogous to string.Format.
        /// Text is the text to log. It can contain place holders for parameters, 
        /// like {0} or {1}. List of parameters is passed in array paramList. 
        /// If values of array parameters are not constant, caller must make copies, 
        /// if src arrays may be changed by caller thread after logging methods returned.
        /// </summary>
        /// <param name="paramList">parameters used within text as place holders, like {0} or {1}</param>
        /// <param name="severity">severity of the event.</param>
        /// <param name="source">type name specifying source of the event (typeof(this).FullName)</param>
        /// <param name="group">group of the event</param>
        /// <param name="resource">Key to GetResourceString() for text retrieval.</param>
        /// <param name="eventTimeUTC">UTC time of event.</param>
        /// <returns>true, if the event has been processed by an EventLogger</returns>
        public static bool Log(string[] paramList, Severity severity, string source, string group, string resource, DateTime eventTimeUTC)
        {
            return Log(paramList, severity, source, group, resource, eventTimeUTC, null);  // default is to use a null gps time
        }
        /// <summary>
        /// Log an event. The calling syntax is analogous to string.Format.
        /// Text is the text to log. It can contain place holders for parameters, 
        /// like {0} or {1}. List of parameters is passed in array paramList. 
        /// If values of array parameters are not constant, caller must make copies, 
        /// if src arrays may be changed by caller thread after logging methods returned.
        /// </summary>
        /// <param name="paramList">parameters used within text as place holders, like {0} or {1}</param>
        /// <param name="severity">severity of the event.</param>
        /// <param name="source">type name specifying source of the event (typeof(this).FullName)</param>
        /// <param name="group">group of the event</param>
        /// <param name="resource">Key to GetResourceString() for text retrieval.</param>
        /// <param name="eventTimeUTC">UTC time of event.</param>
        /// <param name="eventTimeGPS">GPS time of event</param>
        /// <returns>true, if the event has been processed by an EventLogger</returns>
        public static bool Log(string[] paramList, Severity severity, string source, string group, string resource, DateTime eventTimeUTC, GPSTime eventTimeGPS)
        {
            // An empty chain drops the event and reports false.
            if (m_Loggers.Count == 0)
                return false;

            // Loggers are tried in list order, and the first one returning true stops the chain.
            // Position therefore decides who sees an event. A logger returning false, as the
            // message box does by default, lets later loggers run too.
            for (int ndx = 0; ndx < m_Loggers.Count; ndx++)
            {
                if (m_Loggers[ndx].LogEvent(paramList, severity, source, group, resource, eventTimeUTC, eventTimeGPS))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Logs an event derived from a System.Exception.
        /// </summary>
        /// <param name="x">The exception to log.</param>
        /// <param name="willContinue">If true, the exception will be 
        /// displayed as an exception about to happen but handled.
        /// If false, is will be displayed as a shutdown exception, 
        /// i.e. the caller intends to terminate execution</param>
        /// <param name="source">type name specifying source of the event (typeof(this).FullName)</param>
        /// <param name="eventTimeUTC">UTC time of event.</param>
        /// <param name="group">group of the event</param>
        /// <returns></returns>
        public static bool Log(Exception x, bool willContinue, string source, string group, DateTime eventTimeUTC)
        {
            // The six entries fill placeholders {0}-{5} of the exception resource texts, so their
            // order must match those texts. A null x throws here before anything is logged.
            string[] paramList = { x.GetType().ToString(), source, group, x.Message, GetFullStackTrace(x), eventTimeUTC.ToString("yyyy-MM-dd HH:mm:ss") };

            if (willContinue)
                return Log(paramList, Severity.Error, source, group, "EventLogger_Exception_Continue", eventTimeUTC);
            else
                return Log(paramList, Severity.Error, source, group, "EventLogger_Exception_Shutdown", eventTimeUTC);
        }
        /// <summary>
        /// The GPS time taken by this overload is passed on with the event.
        /// </summary>
        public static bool Log(Exception x, bool willContinue, string source, string group, DateTime eventTimeUTC, GPSTime eventTimeGPS)
        {
            string[] paramList = { x.GetType().ToString(), source, group, x.Message, GetFullStackTrace(x), eventTimeUTC.ToString("yyyy-MM-dd HH:mm:ss") };

            if (willContinue)
                return Log(paramList, Severity.Error, source, group, "EventLogger_Exception_Continue", eventTimeUTC, eventTimeGPS);
            else
                return Log(paramList, Severity.Error, source, group, "EventLogger_Exception_Shutdown", eventTimeUTC, eventTimeGPS);
        }
        /// <summary>
        /// Find the ELL event logger in the m_Loggers list if there is one.
        /// </summary>
        /// <returns>
        /// The ELL or null if not found (or m_Loggers has no elements)
        /// </returns>
        public static EventLoggerList GetEventLoggerList()
        {
            // This only finds the list logger when it sits at position 0. When another logger was
            // added first, this returns null even if a list logger exists further down.
            if (m_Loggers.Count < 1)
                return null;
            return m_Loggers[0] as EventLoggerList;
        }
		/// <summary>
		/// The list is not synchronized. Adding or removing loggers while another thread is in Log
		/// can skip a logger or throw.
		/// </summary>
		public static void AddLoggerFirst( EventLogger logger)
		{
			m_Loggers.Insert( 0, logger);
		}
		public static void RemoveLoggerFirst()
		{
			if (m_Loggers.Count > 0)
			{
				m_Loggers.RemoveAt( 0);
			}
		}
		public static void AddLoggerLast( EventLogger logger)
		{
			m_Loggers.Add( logger);
		}
		public static void RemoveLoggerLast()
		{
			if (m_Loggers.Count > 0)
			{
				m_Loggers.RemoveAt( m_Loggers.Count - 1);
			}
		}
		/// <summary>
		/// With zero or one logger the new one goes to the front, so it ends up before the current
		/// last one, or becomes the only one.
		/// </summary>
		public static void AddLoggerBeforeLast( EventLogger logger)
		{
			if (m_Loggers.Count <= 1)
			{
				m_Loggers.Insert( 0, logger);
			}
			else
			{
				m_Loggers.Insert( m_Loggers.Count - 1, logger);
			}
		}
		/// <summary>
		/// With fewer than two loggers there is no "before last" entry, so nothing is removed.
		/// </summary>
		public static void RemoveLoggerBeforeLast()
		{
			if (m_Loggers.Count < 2)
				return;
			m_Loggers.RemoveAt( m_Loggers.Count - 2);
		}
		/// <summary>
		/// Create a EventLoggerList.
		/// </summary>
		/// <returns></returns>
		public static EventLogger CreateEventLoggerList()
		{
			// Reads the limit and writes it straight back, so the settings key exists with its
			// default of 1000 after the first run. A stored value of 0 or less makes the
			// EventLoggerList constructor throw.
			IPropertyKey key1 = PropertyAdmin.OpenTDE( AssemblyContext.GetProductString( "ProductName") + PropertyAdmin.KeySeparator + "Settings");
			int iMaxNumEvents = (int)key1.Read( "EventLoggerMaxNumEvents", 1000);
			key1.Write( "EventLoggerMaxNumEvents", iMaxNumEvents);
			key1.Close();
            // Set before the list is built. If the constructor throws, MaxNumEvents already
            // reports the rejected value.
            m_MaxNumEventsForEventLoggerList = iMaxNumEvents;
			return new EventLoggerList( iMaxNumEvents);
		}
		/// <summary>
		/// Create a EventLoggerApplicLog.
		/// </summary>
		/// <returns></returns>
		public static EventLogger CreateEventLoggerApplicLog( string appName)
		{
			return new EventLoggerApplicLog( appName);
		}
		/// <summary>
		/// Create a EventLoggerMsgBox.
		/// </summary>
		/// <returns></returns>
		public static EventLogger CreateEventLoggerMsgBox(string appName, bool fallThrough)
		{
			return new EventLoggerMsgBox( appName, fallThrough);
		}
		/// <summary>
		/// Create a EventLoggerDatabase.
		/// </summary>
		/// <returns></returns>
		public static EventLogger CreateEventLoggerDatabase()
		{
			return new EventLoggerDatabase();
		}

		public static EventLogger CreateEventLoggerMessage(IRemoteNotifyServer notify)
		{
			if (notify == null)
				throw new ArgumentNullException("Cannot create EventLoggerMessage without valid Notify Server.");
			return new EventLoggerMessage( notify);
		}

		public static EventLogger CreateEventLoggerDirectDB(IDAL dal)
		{
			if (dal == null)
				throw new ArgumentNullException("Cannot create EventLoggerDirectDB without valid DAL object.");
			return new EventLoggerDirectDB( dal);
		}

		public static EventLogger CreateEventLoggerCallback(EventLoggerEventHandler callback)
		{
			return new EventLoggerCallback( callback);
		}
		/// <summary>
		/// Get text of exception including inner exceptions recursively.
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		public static string GetFullStackTrace(Exception x)
		{
			try
			{
				// x.StackTrace is null for an exception that was never thrown. In that case the
				// text starts with just a newline.
				StringBuilder full = new StringBuilder(x.StackTrace + "\n");
				// Walks the whole chain of inner exceptions. Each one adds its message and trace;
				// the outer message is left out here because the caller passes it separately.
				while (x.InnerException != null)
				{
					x = x.InnerException;
					full.Append("\n\nInner Exception: ");
					full.Append(x.Message);
					full.Append("\n");
					full.Append(x.StackTrace);
				}
				return full.ToString();
			}
			catch
			{
				// Any failure, including a null x, yields this fixed text, so logging an exception
				// never throws from this point.
				return "Stack Trace unavailable";
			}
		}
        #endregion

        #region protected
        /// <summary>
        /// Log an event. This method must be implemented. 
        /// Text is the text to log. It could contain place holders for parameters, 
        /// like {0} or {1}. List of parameters is passed in array paramList. 
        /// If values of array parameters depend of the event, concrete EventLoggers must make 
        /// copies when stored.
        /// </summary>
        /// <param name="paramList">parameters used within text as place holders, like {0} or {1}</param>
        /// <param name="severity">severity of the event.</param>
        /// <param name="source">type name specifying source of the event (in .NET typeof(this).FullName)</param>
        /// <param name="resource">Key to GetResourceString() for text retrieval.</param>
        /// <param name="group">group of the event</param>
        /// <param name="eventTimeUTC">UTC time of event.</param>
        /// <param name="eventTimeGPS">GPS time of event.</param>        
        /// <returns>true, if the event has been processed by this EventLogger. If false, more EventLoggers are called</returns>
        protected abstract bool LogEvent(string[] paramList, Severity severity, string source, string group, string resource, DateTime eventTimeUTC, GPSTime eventTimeGPS);
        #endregion

    }
}
