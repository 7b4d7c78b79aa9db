using System;
using System.Collections;
using System.Net;
using System.Threading;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Messages;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.Time;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// The time server — time from TimeUpdate messages, new day/month/year events,
	/// its settings in the store.
	/// </summary>
	public class TimeServerTests
	{
		const string Ident = "geotimetest";

		static void DeleteSettings(string uriName)
		{
			IPropertyKey key = PropertyAdmin.OpenTDE("TimeServerSettings");
			key.Delete(uriName);
			key.Close();
		}

		[Fact]
		public void TimeServerFollowsTheTimeSourceAndAnnouncesNewDayMonthAndYear()
		{
			Identity controller = new Identity("tcp://" + Dns.GetHostName() + ":19405/", "CentralController", Ident, null, null, "ICentralController");
			INotifyServer previous = NotifyActivator.GetProcessNotify();
			INotifyServer server = NotifyActivator.CreateServer("tcp://localhost:19405/geo-time");
			NotifyActivator.SetProcessNotify(server);
			TimeServer ts = new TimeServer(controller, null);
			ArrayList events = ArrayList.Synchronized(new ArrayList());
			ManualResetEvent dayStarted = new ManualResetEvent(false);
			ManualResetEvent synchronized = new ManualResetEvent(false);
			try
			{
				Assert.Same(ts, TimeServer.StaticReference);
				ts.NewYearStarted += delegate { events.Add("year"); };
				ts.NewMonthStarted += delegate { events.Add("month"); };
				ts.NewDayStarted += delegate { events.Add("day"); dayStarted.Set(); };
				ts.TimeSyncChanged += delegate(bool sync) { if (sync) synchronized.Set(); };
				// A receiver's time, an hour before the new year (GPS time).
				decimal newTime = new GPSTime(2019, 12, 31, 23, 0, 0.0).RogueTime;
				server.PostMessage(new TimeUpdate("geo-receiver", newTime, true));
				Assert.True(synchronized.WaitOne(5000));
				Assert.True(ts.IsSynchronized);
				for (int i = 0; i < 100 && ts.GetTime() > newTime + 5; i++)
					Thread.Sleep(10);
				Assert.InRange(ts.GetTime(), newTime, newTime + 30);

				// Another source is not taken while the first one delivers.
				server.PostMessage(new TimeUpdate("geo-other", newTime + 1000000, true));

				// Only the changes after the reference date count.
				ts.CurrentReferenceTime = new DateTime(2019, 12, 31, 15, 0, 0);
				Thread.Sleep(500);
				events.Clear();
				dayStarted.Reset();
				// The receiver's next time, 2 s before the new year: sent only now, so that a slow start of the test
				// cannot let the new year pass before the events are cleared.
				newTime = new GPSTime(2019, 12, 31, 23, 59, 58.0).RogueTime;
				server.PostMessage(new TimeUpdate("geo-receiver", newTime, true));
				Assert.True(dayStarted.WaitOne(15000));
				Assert.Equal(new object[] { "year", "month", "day" }, events.ToArray());
				Assert.Equal(new DateTime(2020, 1, 1), ts.CurrentReferenceTime);
				Assert.Equal(2020, ts.SystemTime.Year);
				Assert.InRange(ts.GetTime(), newTime, newTime + 30);
				Assert.Equal(ts.SystemTime.AddSeconds(-ts.GetLeapSeconds()).Date, ts.GetCurrentTime(eTimeType.UTC_TIME).Date);

				// A push moves the time for good, not only until the next tick.
				decimal pushed = ts.GetTime() + 3600;
				ts.PushAhead(3600);
				Thread.Sleep(200);
				Assert.InRange(ts.GetTime(), pushed, pushed + 30);
			}
			finally
			{
				ts.Dispose();
				NotifyActivator.SetProcessNotify(previous);
				NotifyActivator.DisposeServer(server, server.ComponentUri);
				DeleteSettings(controller.UriName);
			}
			Assert.Null(TimeServer.StaticReference);
		}

		[Fact]
		public void TimeServerSettingsAreKeptInTheStore()
		{
			string ident = "GeoSettings." + Ident;
			try
			{
				TimeServerSettings s = new TimeServerSettings();
				s.TimeLapseRatio = 2.5;
				s.InternalTimerInterval = 50;
				s.ApplyRunPeriod = true;
				s.StartTime = new DateTime(2020, 3, 1, 12, 0, 0);
				s.EndTime = new DateTime(2020, 3, 2, 12, 0, 0);
				Assert.True(new TimeServerSettings().Save(s, ident));

				TimeServerSettings read = new TimeServerSettings().Load(ident);
				Assert.Equal(2.5, read.TimeLapseRatio);
				Assert.Equal(50, read.InternalTimerInterval);
				Assert.True(read.ApplyRunPeriod);
				Assert.Equal(s.StartTime, read.StartTime);
				Assert.Equal(s.EndTime, read.EndTime);

				// Without a run period the stored period is not read.
				s.ApplyRunPeriod = false;
				s.Save(s, ident);
				read = new TimeServerSettings().Load(ident);
				Assert.False(read.ApplyRunPeriod);
				Assert.Equal(DateTime.MaxValue.Year, read.EndTime.Year);
			}
			finally
			{
				DeleteSettings(ident);
			}
		}
	}
}
