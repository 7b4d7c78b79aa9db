using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Brimeto.IS.Base;
using Brimeto.IS.GlobalStringTables;
using Brimeto.IS.Logging;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// The chain of event loggers: list, callback and application log, the first that takes an event
	/// ending the chain.
	/// </summary>
	public class EventLoggingTests
	{
		private static bool Log(string resource, params string[] paramList)
		{
			return EventLogger.Log(paramList, Severity.Error, "TSA", Groups.Group_Framework, resource, DateTime.UtcNow);
		}

		[Fact]
		public void FirstLoggerTakingTheEventEndsTheChain()
		{
			List<string> seen = new List<string>();
			// Added in front of whatever else the process has set up, in chain order: a callback
			// logger without callback (passes on), one that takes events, one behind it.
			EventLogger.AddLoggerFirst(EventLogger.CreateEventLoggerCallback((p, s, src, g, r, t, gps) => seen.Add("behind")));
			EventLogger.AddLoggerFirst(EventLogger.CreateEventLoggerCallback((p, s, src, g, r, t, gps) => seen.Add(AssemblyContext.GetFormattedResourceString(g, r, p))));
			EventLogger.AddLoggerFirst(EventLogger.CreateEventLoggerCallback(null));
			try
			{
				Assert.True(Log("TSA_GenericError", "0x1F"));
				Assert.Equal(new[] { "Generic error code, error address 0x1F" }, seen);

				// The list logger in front takes every event; nothing behind it runs.
				EventLogger.AddLoggerFirst(EventLogger.CreateEventLoggerList());
				try
				{
					DateTime before = DateTime.UtcNow.AddSeconds(-1);
					Assert.True(Log("EventLogger_Exception_Continue", "boom"));
					Assert.Single(seen);
					List<TextLogItem> events = EventLogger.GetEventLoggerList().GetEvents(before, DateTime.UtcNow.AddSeconds(1));
					TextLogItem item = events.Last();
					Assert.Equal("EventLogger_Exception_Continue", item.Resource);
					Assert.Equal(new[] { "boom" }, item.ParamList);
				}
				finally
				{
					EventLogger.RemoveLoggerFirst();
				}
			}
			finally
			{
				EventLogger.RemoveLoggerFirst();
				EventLogger.RemoveLoggerFirst();
				EventLogger.RemoveLoggerFirst();
			}
		}

		[Fact]
		public void ApplicationLogGetsTheFrameworkText()
		{
			// Mono keeps the event log in files when MONO_EVENTLOG_TYPE says so.
			string dir = Path.Combine(Path.GetTempPath(), "base1-eventlog-" + Guid.NewGuid().ToString("N"));
			string previous = Environment.GetEnvironmentVariable("MONO_EVENTLOG_TYPE");
			Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", "local:" + dir);
			EventLogger.AddLoggerFirst(EventLogger.CreateEventLoggerApplicLog("base1-TSA-Test"));
			try
			{
				Assert.True(Log("TSA_GenericError", "0x2A"));

				using (EventLog log = new EventLog("Application", "."))
				{
					EventLogEntry entry = log.Entries.Cast<EventLogEntry>().Last();
					Assert.Equal("base1-TSA-Test", entry.Source);
					Assert.Equal(EventLogEntryType.Error, entry.EntryType);
					Assert.Contains("Generic error code, error address 0x2A", entry.Message);
				}
			}
			finally
			{
				EventLogger.RemoveLoggerFirst();
				Environment.SetEnvironmentVariable("MONO_EVENTLOG_TYPE", previous);
				if (Directory.Exists(dir))
					Directory.Delete(dir, true);
			}
		}
	}
}
