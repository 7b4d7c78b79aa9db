/*
 * Exercises stored settings, station and point lists, and job scheduling against the property
 * store and the notifier. Each store test opens a key through PropertyAdmin.OpenTDE, writes, reads
 * into a fresh object, compares, and deletes the key in a finally block so later runs start empty.
 * Notifier tests bring up a server and a client on a local TCP port, register a callback that
 * collects posted messages, and poll briefly because delivery is not immediate. The job tests
 * start from the next Monday so every scheduled time lies in the future.
 */
using System;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Messages;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.StationInfo;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// System properties (store, leap seconds), station data in the store, job
	/// scheduling (next run time).
	/// </summary>
	public class SystemAndJobTests
	{
		#region system properties
		[Fact]
		public void SystemPropertiesAreWrittenAndReadBackWithTheirStations()
		{
			// ChangeLeapSeconds sets a static value seen through every SystemProperties, so the
			// current value is saved here and put back in the finally block.
			int leapSeconds = SystemProperties.StaticLeapSecondsForExternalAccess;
			StationDataList stations = new StationDataList();
			StationData sd = new StationData();
			sd.SetStationCode("GEO1");
			sd.SetOriginalPositionXYZ(new double[] { 4000000.5, 1000000.25, 4800000.125 });
			stations.Add(sd);
			// The cleanup deletes KEY_TDE_WIDE_SETTINGS from the root key opened with this same
			// empty name.
			SystemProperties sp = new SystemProperties("", ReferenceTimeCurrentEpoch.CurrentYear, stations);
			try
			{
				sp.SelectedReferenceFrame = "ITRF2014";
				sp.SelectedReferenceTimeType = ReferenceTimeCurrentEpoch.CurrentMonth;
				sp.Agency = "Geo Agency";
				string error, property;
				string[] values;
				Assert.True(sp.ChangeLeapSeconds(18, out error, out property, out values));
				Assert.Equal(18, SystemProperties.StaticLeapSecondsForExternalAccess);
				// The time passed here is what Read later returns as LastModificationTime.
				sp.Write(new DateTime(2021, 5, 6, 7, 8, 9));

				// A fresh instance with an empty station list, so the single station seen after
				// Read can only come from the store.
				SystemProperties read = new SystemProperties("", ReferenceTimeCurrentEpoch.CurrentYear, new StationDataList());
				read.Read();
				Assert.Equal("ITRF2014", read.SelectedReferenceFrame);
				Assert.Equal(ReferenceTimeCurrentEpoch.CurrentMonth, read.SelectedReferenceTimeType);
				Assert.Equal("Geo Agency", read.Agency);
				Assert.Equal(18, read.LeapSeconds);
				Assert.Equal(new DateTime(2021, 5, 6, 7, 8, 9), read.LastModificationTime);
				StationData back = Assert.Single(read.StationTable.Values);
				Assert.Equal("GEO1", back.StationCode);
				Assert.Equal(sd.UniqueID, back.UniqueID);
				Assert.Equal(sd.OriginalPosition, back.OriginalPosition);
				// Two instances holding the same settings report no global change.
				Assert.False(sp.HaveGlobalSettingsChanged(read));

				// Settings that were changed later are taken over and announced.
				INotifyServer server = NotifyActivator.CreateServer("tcp://localhost:19409/geo-tde");
				INotifyClient client = NotifyActivator.CreateClient("tcp://localhost:19409/geo-tde-client", null);
				System.Collections.ArrayList posted = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());
				NotifyCallback callback = delegate(object m) { posted.Add(m); };
				// One callback is registered for each of the two update types; the first
				// Synchronize is expected to post one of each.
				server.RegisterCallback(typeof(MSystemPropertiesUpdate), client, callback, false);
				server.RegisterCallback(typeof(MStationListUpdate), client, callback, false);
				try
				{
					SystemProperties old = new SystemProperties("", ReferenceTimeCurrentEpoch.CurrentYear, new StationDataList());
					old.LeapSeconds = 15;
					// read carries the later settings, so Agency, the 18 leap seconds and the
					// station are taken over, replacing old's 15.
					old.Synchronize(read, server, null);
					Assert.Equal("Geo Agency", old.Agency);
					Assert.Equal(18, SystemProperties.StaticLeapSecondsForExternalAccess);
					Assert.Single(old.StationTable.Values);
					// A fresh, never-written instance is not taken over, so Agency keeps its
					// value.
					old.Synchronize(new SystemProperties("", ReferenceTimeCurrentEpoch.CurrentYear, new StationDataList()), server, null);
					Assert.Equal("Geo Agency", old.Agency);
					// Polls for up to about one second (100 × 10 ms), because the callbacks do not
					// run at once.
					for (int i = 0; i < 100 && posted.Count < 2; i++)
						System.Threading.Thread.Sleep(10);
					Assert.Equal(2, posted.Count);
					// Exactly one of the two posted messages is the system properties update, and
					// it carries 18 leap seconds.
					MSystemPropertiesUpdate update = (MSystemPropertiesUpdate)Assert.Single(posted.ToArray(), m => m is MSystemPropertiesUpdate);
					Assert.Equal(18, update.LeapSeconds);
				}
				finally
				{
					client.Dispose();
					NotifyActivator.DisposeServer(server, server.ComponentUri);
				}
			}
			finally
			{
				// Restores the static leap seconds saved at the start, then removes the settings
				// key from the root.
				sp.LeapSeconds = leapSeconds;
				IPropertyKey root = PropertyAdmin.OpenTDE("");
				root.Delete(SystemProperties.KEY_TDE_WIDE_SETTINGS);
				root.Close();
			}
		}

		/// <summary>
		/// The two values just outside the accepted range of 0 to 20.
		/// </summary>
		[Theory]
		[InlineData(-1)]
		[InlineData(21)]
		public void LeapSecondsOutsideZeroToTwentyAreRefused(int leap)
		{
			SystemProperties sp = new SystemProperties("", ReferenceTimeCurrentEpoch.CurrentYear, new StationDataList());
			int before = sp.LeapSeconds;
			string error, property;
			string[] values;
			Assert.False(sp.ChangeLeapSeconds(leap, out error, out property, out values));
			Assert.Equal("ValidationFailed_NotWithinRange", error);
			// The error is a name rather than a message; values give the property's display name
			// and the two bounds as text.
			Assert.Equal(new string[] { "LeapSeconds_Display", "0", "20" }, values);
			// A refused value leaves LeapSeconds unchanged.
			Assert.Equal(before, sp.LeapSeconds);
			Assert.False(sp.ChangeLeapSeconds("18", out error, out property, out values));
			Assert.Null(error);
		}

		[Fact]
		public void PointDataIsWrittenAndReadBack()
		{
			IPropertyKey key = PropertyAdmin.OpenTDE("GeoPointDataTest");
			try
			{
				PointData p = new PointData(new CoordinateValues(new double[] { 100.5, 200.25, 30.125 }), true, PointType.Target, "Site", 0.034);
				p.Write(key);
				PointData q = new PointData();
				q.Read(key);
				Assert.True(q.IsFixed);
				Assert.Equal(PointType.Target, q.TypeOfPoint);
				Assert.Equal(0.034, q.PrismConstant);
				Assert.Equal(p.Easting, q.Easting);
				Assert.Equal("Site", q.OwnerConfiguration);

				// A missing entry keeps the point's value, under a culture with a decimal comma too.
				key.DeleteValue("Easting");
				System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
				// de-DE writes decimals with a comma, so this Read runs under a culture different
				// from the one that wrote the values.
				System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
				try
				{
					q.Read(key);
				}
				finally
				{
					// The culture is restored even if Read throws, so later tests are unaffected.
					System.Threading.Thread.CurrentThread.CurrentCulture = culture;
				}
				// 200.25 is the value q read before the entry was deleted.
				Assert.Equal(200.25, q.Easting);
			}
			finally
			{
				key.Close();
				IPropertyKey root = PropertyAdmin.OpenTDE("");
				root.Delete("GeoPointDataTest");
				root.Close();
			}
		}

		/// <summary>
		/// Builds a non-fixed target point with prism constant 0; its owner and station name form
		/// the lookup key used below, such as "Site_PT2".
		/// </summary>
		static PointData Point(string owner, string name, double easting)
		{
			PointData p = new PointData(new CoordinateValues(new double[] { easting, 200.0, 30.0 }), false, PointType.Target, owner, 0.0);
			p.SetStationName(name);
			return p;
		}

		[Fact]
		public void PointDataListGivesUniqueIdsAndCodesAndSynchronises()
		{
			PointDataList list = new PointDataList();
			PointData a = Point("Site", "PT1", 1.0);
			PointData b = Point("Site", "PT2", 2.0);
			b.UniqueID = 7;
			PointData c = Point("Site", "PT3", 3.0);
			c.UniqueID = 7;                      // taken: gets one above the highest
			list.Add(a); list.Add(b); list.Add(c);
			// a takes the first free id, 1; b keeps 7; c ends at 8.
			Assert.Equal(new int[] { 1, 7, 8 }, new int[] { a.UniqueID, b.UniqueID, c.UniqueID });
			// Here the station id follows the unique id.
			Assert.Equal(8, c.StationId);
			// A new point whose id another point holds as station id gets the next free station id.
			PointData d = Point("Site", "PT4", 4.0);
			d.StationId = 2;
			PointData e = Point("Site", "PT5", 5.0);
			PointDataList ids = new PointDataList();
			ids.Add(d); ids.Add(e);
			Assert.Equal(2, e.UniqueID);
			// e gets unique id 2, but station id 2 is already d's, so e's station id moves on to
			// 3.
			Assert.Equal(3, e.StationId);

			// Points of a product: new ones are added with a code of their own, known ones move.
			PointDataList product = new PointDataList();
			product.Add(Point("Other", "PT1", 10.0));
			product.Add(Point("Site", "PT2", 20.0));
			// Other_PT1 is new and is added as a copy, while Site_PT2 already exists and takes the
			// product's coordinates, so the count grows from 3 to 4.
			list.AddNewProductStationData(product);
			Assert.Equal(4, list.Count);
			Assert.Equal(20.0, list.GetPointDataByOwnerStationName("Site_PT2").Northing);
			PointData added = list.GetPointDataByOwnerStationName("Other_PT1");
			Assert.NotSame(product.GetPointDataByOwnerStationName("Other_PT1"), added);
			Assert.NotEqual("PT1", added.StationCode);
			Assert.True(list.IsPointAvailable("Other_PT1"));

			IPropertyKey key = PropertyAdmin.OpenTDE("GeoPointListTest");
			INotifyServer server = NotifyActivator.CreateServer("tcp://localhost:19408/geo-points");
			INotifyClient client = NotifyActivator.CreateClient("tcp://localhost:19408/geo-points-client", null);
			System.Collections.ArrayList posted = System.Collections.ArrayList.Synchronized(new System.Collections.ArrayList());
			server.RegisterCallback(typeof(MProductPropertiesUpdate), client, delegate(object m) { posted.Add(m); }, false);
			try
			{
				// A changed list is taken over, stored and announced; an equal one is not.
				PointDataList newer = new PointDataList();
				newer.DoUpdateActions(server, list, key, new DateTime(2021, 1, 1));
				// This call has the same content with a later date, so no second update is
				// expected from it.
				newer.DoUpdateActions(server, list, key, new DateTime(2022, 1, 1));
				Assert.True(newer.Equals(list));

				// Synchronising takes over only a later list.
				PointDataList older = new PointDataList();
				// older has no points yet, so it takes over newer's list; this is the second
				// expected update.
				older.Synchronize(newer, server, key);
				Assert.True(older.Equals(list));
				// An empty, fresh list is not taken over, so newer keeps its 4 points.
				newer.Synchronize(new PointDataList(), server, key);
				Assert.Equal(4, newer.Count);

				PointDataList stored = new PointDataList();
				stored.Read(key);
				Assert.True(stored.Equals(list));

				for (int i = 0; i < 100 && posted.Count < 2; i++)
					System.Threading.Thread.Sleep(10);
				// The extra 100 ms lets a late third update show up before the count is checked.
				System.Threading.Thread.Sleep(100);
				Assert.Equal(2, posted.Count);
			}
			finally
			{
				client.Dispose();
				NotifyActivator.DisposeServer(server, server.ComponentUri);
				key.Close();
				IPropertyKey root = PropertyAdmin.OpenTDE("");
				root.Delete("GeoPointListTest");
				root.Close();
			}
		}
		#endregion

		#region jobs
		/// <summary>
		/// A minimal job for the scheduler: it counts Run calls and throws when Fail is set, and
		/// Clone is a shallow member-wise copy.
		/// </summary>
		[Serializable]
		class GeoJob : BaseJob
		{
			public bool Fail;
			public int Runs;
			public GeoJob(JobProperties props) : base(props) { }
			public override void Run()
			{
				Runs++;
				if (Fail)
					throw new InvalidOperationException("job failed");
			}
			public override object Clone() { return MemberwiseClone(); }
		}

		/// <summary>
		/// Starts from tomorrow, so the result is 1 to 7 days ahead and never today.
		/// </summary>
		static DateTime NextMonday()
		{
			DateTime d = DateTime.Today.AddDays(1);
			while (d.DayOfWeek != DayOfWeek.Monday)
				d = d.AddDays(1);
			return d;
		}

		[Fact]
		public void JobsRunAtTheirIntervalOnTheirDaysWithinTheirHours()
		{
			DateTime monday = NextMonday();
			JobProperties props = new JobProperties("GeoJob", "1");
			props.InitialStartTime = monday.AddHours(9.5);
			props.RepeatInterval = TimeSpan.FromHours(1);
			props.FailureRepeatInterval = TimeSpan.FromMinutes(30);
			props.StartRange = TimeSpan.FromHours(8);
			props.EndRange = TimeSpan.FromHours(10);
			// Monday and Wednesday (index 0 is Monday).
			props.DaysOfWeek = new JobProperties.BitArray(new bool[] { true, false, true, false, false, false, false });

			GeoJob job = new GeoJob(props);
			Assert.Equal("GeoJob", job.Props.Type);
			Assert.Equal(monday.AddHours(9.5), job.NextRunTime);
			// Each selected day name is followed by two spaces.
			Assert.Equal("Monday  Wednesday  ", job.GetDaysOfWeekString);

			// 10:30 is past the range, Tuesday is not selected: Wednesday 08:30.
			job.PreRun();
			Assert.Equal(1, job.Runs);
			Assert.False(job.HadAnError());
			Assert.Equal(monday.AddDays(2).AddHours(8.5), job.NextRunTime);

			// After a failure the failure interval applies.
			job.Fail = true;
			job.PreRun();
			// PreRun catches the job's exception and records it instead of passing it on.
			Assert.True(job.HadAnError());
			// 08:30 plus the 30-minute failure interval gives 09:00, which lies inside the range.
			Assert.Equal(monday.AddDays(2).AddHours(9), job.NextRunTime);

			// A zero failure interval keeps the normal one.
			props.FailureRepeatInterval = TimeSpan.Zero;
			job.PreRun();
			// 09:00 + 1 h = 10:00 equals EndRange and is still accepted, so the end of the range
			// counts as inside.
			Assert.Equal(monday.AddDays(2).AddHours(10), job.NextRunTime);
		}

		[Fact]
		public void JobsWithoutDaysOrIntervalArePaused()
		{
			JobProperties props = new JobProperties("GeoJob", "2");
			props.InitialStartTime = NextMonday().AddHours(9);
			props.RepeatInterval = TimeSpan.Zero;
			GeoJob job = new GeoJob(props);
			// With a zero repeat interval there is no next run: DateTime.MaxValue marks this, and
			// the properties report paused.
			Assert.Equal(DateTime.MaxValue, job.CalculateNextRunTime(props.InitialStartTime));
			Assert.True(props.IsPaused);

			props = new JobProperties("GeoJob", "3");
			props.DaysOfWeek = new JobProperties.BitArray(7, false);
			Assert.True(props.IsPaused);
			Assert.Equal(DateTime.MaxValue, new GeoJob(props).CalculateNextRunTime(DateTime.Now));

			// A start in the past is moved to today.
			props.InitialStartTime = new DateTime(2001, 1, 1, 12, 0, 0);
			// The past date is replaced by today, keeping the 12:00 time of day.
			Assert.Equal(DateTime.Today.AddHours(12), props.InitialStartTime);

			// A one-day interval whose time of day is never in the range pauses the job too.
			props = new JobProperties("GeoJob", "5");
			props.InitialStartTime = NextMonday().AddHours(12);
			props.RepeatInterval = TimeSpan.FromDays(1);
			props.StartRange = TimeSpan.FromHours(8);
			props.EndRange = TimeSpan.FromHours(10);
			// Stepping by whole days keeps 12:00, which never falls within 08:00 to 10:00, so no
			// run is ever found.
			Assert.Equal(DateTime.MaxValue, new GeoJob(props).NextRunTime);
			Assert.True(props.IsPaused);
		}

		[Fact]
		public void JobPropertiesAreWrittenAndReadBack()
		{
			IPropertyKey key = PropertyAdmin.OpenTDE("GeoJobTest");
			try
			{
				JobProperties props = new JobProperties("GeoJob", "4");
				props.InitialStartTime = NextMonday().AddHours(9);
				props.RepeatInterval = TimeSpan.FromMinutes(90);
				props.StartRange = TimeSpan.FromHours(6);
				props.EndRange = TimeSpan.Zero;          // end of the day
				// Tuesday, Thursday and Saturday.
				props.DaysOfWeek = new JobProperties.BitArray(new bool[] { false, true, false, true, false, true, false });
				props.Write(key);

				JobProperties read = new JobProperties("GeoJob", "4");
				read.Read(key);
				Assert.Equal(props.InitialStartTime, read.InitialStartTime);
				Assert.Equal(TimeSpan.FromMinutes(90), read.RepeatInterval);
				Assert.Equal(TimeSpan.FromHours(6), read.StartRange);
				// A zero EndRange is read back as 24 h.
				Assert.Equal(TimeSpan.FromHours(24), read.EndRange);
				Assert.Equal(props.DaysOfWeek, read.DaysOfWeek);
			}
			finally
			{
				key.Close();
				IPropertyKey root = PropertyAdmin.OpenTDE("");
				root.Delete("GeoJobTest");
				root.Close();
			}
		}
		#endregion
	}
}
