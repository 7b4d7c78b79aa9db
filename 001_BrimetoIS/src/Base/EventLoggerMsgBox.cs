using System;
using System.Windows.Forms;
using System.Threading;
using Brimeto.IS.GlobalStringTables;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// This EventLogger writes its event to a message Box while
	/// NOT stopping other Loggers to perform their work. But
	/// for that, the Log method of this class will always return false.
	/// </summary>
	internal class EventLoggerMsgBox : EventLogger
	{
		#region Members
		private string m_AppName;
		private bool m_FallThrough;
		#endregion

		#region Properties
		private string AppName
		{
			get { return m_AppName; }
			set
			{
				if (value == null)
					value = string.Empty;
				m_AppName = value;
			}
		}
		#endregion
	
		/// <summary>
		/// --- constructor ---
		/// </summary>
		public EventLoggerMsgBox(string appName, bool fallThrough)
		{
			AppName = appName;
			m_FallThrough = fallThrough;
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
			// Returns true only when fallThrough is false. In that case the event stops here for
			// every severity, even though only errors are shown.
			bool fallThroughState = !m_FallThrough;
			if (severity == Severity.Error)
			{
				string text = AssemblyContext.GetFormattedResourceString(group, resource, paramList);
				string fullMessage = "UTC Time (PC Clock): {0}\nGPS Time (Time Server): {3}\n Source: {1}\n Message:\n {2}";
                string messageText = string.Format(fullMessage, eventTimeUTC, source, text, eventTimeGPS);

				// A separate thread shows the box, so the logging caller is not blocked by the
				// modal dialog. Each error starts a new thread.
				ParameterizedThreadStart threadMethodDelegate = new ParameterizedThreadStart(ShowMsgBox);
				Thread workerThread = new Thread(threadMethodDelegate);
				workerThread.Start(new string[] { messageText, "Error in " + m_AppName });
			}
			return fallThroughState;
		}

		private void ShowMsgBox(object textAndCaption)
		{
			try
			{
				string[] arr = (string[])textAndCaption;
				// Services have no interactive desktop. ServiceNotification makes the box appear
				// on the active desktop.
				if (AppSettingTDE.IsService)
				{
					MessageBox.Show(arr[0], arr[1], MessageBoxButtons.OK, MessageBoxIcon.None, MessageBoxDefaultButton.Button1, MessageBoxOptions.ServiceNotification);
				}
				else
					MessageBox.Show(arr[0], arr[1]);
			}
			catch (Exception)
			{
				// do not show anything at all.
			}
		}
	}
}
