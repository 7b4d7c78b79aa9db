using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Brimeto.IS.Base;
using Brimeto.IS.Base.GNSS;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Packaging;
using Brimeto.IS.Base.Storage;
using Brimeto.IS.Base.Time;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// Issue 8: the product package list, access rights, interval converters, receiver options,
	/// GNSS constants, disk space, file filters, file-size formatting, raw byte recording,
	/// SignalingQueue and StateMachine.
	/// </summary>
	public class BaseUtilityTests
	{
		[Fact]
		public void ProductListAndPackageOptionDescriptions()
		{
			Product tim = ProductList.FindProduct(ProductName.PN_Tim);
			Assert.Equal("Brimeto Integrity Manager", tim.ProductName);
			Assert.Same(tim, ProductList.GetProduct(6266000));
			Assert.Null(ProductList.GetProduct(1));
			PackageOption five = ProductList.FindPackageOptions(6266030);
			Assert.Equal("Five additional stations", five.PackageOptionName);
			Assert.Equal(5, five.DefaultCounts[ProtectionCount.PC_Stations]);

			Dictionary<int, uint> selected = new Dictionary<int, uint>();
			selected.Add(6266030, 2);
			selected.Add(6266040, 1);
			string description = PackageOption.CreateDescription(selected);
			Assert.Equal("2x 6266030, 1x 6266040", description);
			Assert.Equal(selected, PackageOption.FromDescription(description));
			Assert.Equal("2x Five additional stations, 1x Post processing", PackageOption.CreateExtendedDescription(selected));
			Assert.Empty(PackageOption.FromDescription(null));
			Assert.Empty(PackageOption.FromDescription("garbage, 3y 4"));
		}

		[Fact]
		public void AccessRightsFollowTheLoginLevel()
		{
			int level = AccessRights.CurrentLevel;
			try
			{
				AccessRights.CurrentLevel = 2;
				Assert.True(AccessRights.Granted(AccessRight.InsertModules));
				Assert.False(AccessRights.Granted(AccessRight.MoveModules));
				AccessRights.CurrentLevel = 4;
				Assert.True(AccessRights.Granted(AccessRight.ViewHiddenViews));
				AccessRights.CurrentLevel = 5;
				Assert.Throws<ArgumentException>(() => AccessRights.Granted(AccessRight.None));
			}
			finally
			{
				AccessRights.CurrentLevel = level;
			}
		}

		[Fact]
		public void IntervalsReceiverOptionsAndGnssConstants()
		{
			foreach (SupportedTrackingInterval i in Enum.GetValues(typeof(SupportedTrackingInterval)))
			{
				double seconds = SupportedTrackingIntervalConverter.SupportedTrackingIntervalToSeconds(i);
				if (seconds > 0)
				{
					Assert.Equal(i, SupportedTrackingIntervalConverter.SecondsToSupportedTrackingInterval(seconds));
					Assert.Equal(i, SupportedTrackingIntervalConverter.FromString(i.ToString()));
				}
			}
			Assert.Equal(SupportedTrackingInterval._1_HZ, SupportedTrackingIntervalConverter.FromString("20 Hz"));
			Assert.Equal(0, SupportedTrackingIntervalConverter.SupportedTrackingIntervalToSeconds(null));
			Assert.Equal(300, SessionDelayIntervalConverter.ConvertSessionDelayToSeconds(SessionDelayInterval._5_MIN));

			// Every listed receiver is a supported one.
			bool protectedReceivers = BrimetoReceiverOptions.SupportProtectedReceivers;
			try
			{
				foreach (bool p in new bool[] { false, true })
				{
					BrimetoReceiverOptions.SupportProtectedReceivers = p;
					foreach (int id in BrimetoReceiverOptions.SupportedIdConcised)
						Assert.True(BrimetoReceiverOptions.IsSupportedBrimetoId(id));
				}
				Assert.Equal(BrimetoReceiverOptions.NumSupportedReceiver, BrimetoReceiverOptions.SupportedIdConcised.Length);
			}
			finally
			{
				BrimetoReceiverOptions.SupportProtectedReceivers = protectedReceivers;
			}
			foreach (int id in BrimetoReceiverOptions.SupportedIdEnhanced)
				Assert.True(BrimetoReceiverOptions.SupportsEnhancedFormat(id));
			Assert.False(BrimetoReceiverOptions.IsSupportedBrimetoId(0));

			Assert.Equal(FrequencyConstants.GPS_WAVELENGTH_L1, CalculationConstant.CLIGHT / FrequencyConstants.GPS_L1, 15);
			// GLONASS channel 0: 1602 MHz on L1.
			Assert.Equal(CalculationConstant.CLIGHT / 1602000000.0, FrequencyConstants.GetGlonassWavelength(0, FrequencyType.L1), 12);
			Assert.Equal(0, FrequencyConstants.GetGlonassWavelength(0, FrequencyType.L5));
			Assert.Equal(180.0, CalculationConstant.Rad2Degree(CalculationConstant.PI), 12);
		}

		[Fact]
		public void DiskSpaceFileFiltersAndFileSizes()
		{
			ulong free = DiskManager.GetFreeDiskSpace(Path.GetTempPath());
			Assert.InRange(free, 1UL, DiskManager.GetTotalDiskSpace(Path.GetTempPath()));

			FileFilterList filters = FileFilter.DefaultFileFilters;
			Assert.True(filters.Matches("GEO10010.org"));
			Assert.True(filters.Matches(@"C:\data\brst0010.20o"));
			Assert.False(filters.Matches("brst0010.20oo"));
			Assert.False(filters.Matches("readme.txt"));
			Assert.Null(FileFilter.Parse("a|b"));
			Assert.Equal("ab", FileFilter.MakeCorrect("a|b"));
			Assert.True(FileFilter.ALL.Matches("any.thing"));

			Assert.Equal("1000 Bytes", FileSizeConversion.FormatSize(1000, 2));
			Assert.Equal("1.500 KB", FileSizeConversion.FormatSize(1536, 2));
			Assert.Equal("3.000 GB", FileSizeConversion.FormatSize(3L << 30, 2));
		}

		[Fact]
		public void RawBytesAreRecordedWithTheirTimeTags()
		{
			string folder = Path.Combine(Path.GetTempPath(), "geo-rawstore-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(folder);
			INotifyServer previous = NotifyActivator.GetProcessNotify();
			INotifyServer server = NotifyActivator.CreateServer("tcp://localhost:19406/geo-raw");
			NotifyActivator.SetProcessNotify(server);
			Identity controller = new Identity("tcp://" + System.Net.Dns.GetHostName() + ":19406/", "CentralController", "georaw", null, null, "ICentralController");
			TimeServer ts = new TimeServer(controller, null);
			FileByteClient client = new FileByteClient(folder + "geo", "COM1", ts);
			try
			{
				// Nothing is recorded before a file name is set.
				client.SendOn(new byte[] { 1 });
				Assert.True(File.Exists(folder + "geo" + FileByteClient.DefaultStorage));

				client.SetPathAndFileName(folder, "GEO10010.org");
				Assert.False(File.Exists(folder + "geo" + FileByteClient.DefaultStorage));
				client.SendOn(new byte[100]);
				client.SendOn(new byte[] { 1, 2, 3 });
				client.Stop();

				Assert.Equal(103, new FileInfo(folder + "GEO10010.org").Length);
				string[] tmt = File.ReadAllLines(folder + "GEO10010.tmt");
				Assert.Equal("#Header", tmt[0]);
				Assert.Contains("DataFile=GEO10010.org", tmt);
				Assert.Contains("Interface=COM1", tmt);
				Assert.Equal("#Data", tmt[7]);
				string[] first = tmt[8].Split(';');
				Assert.Equal(new string[] { "0", "100" }, new string[] { first[1], first[2] });
				Assert.EndsWith(";100;3", tmt[9]);
				decimal time = decimal.Parse(first[0], System.Globalization.CultureInfo.InvariantCulture);
				Assert.InRange(time, ts.GetTime() - 60, ts.GetTime() + 1);
			}
			finally
			{
				client.Dispose();
				ts.Dispose();
				NotifyActivator.SetProcessNotify(previous);
				NotifyActivator.DisposeServer(server, server.ComponentUri);
				Brimeto.IS.Base.Properties.IPropertyKey key = Brimeto.IS.Base.Properties.PropertyAdmin.OpenTDE("TimeServerSettings");
				key.Delete(controller.UriName);
				key.Close();
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void SignalingQueueSignalsWhileItemsWait()
		{
			SignalingQueue<int> q = new SignalingQueue<int>();
			Assert.False(q.Signal.WaitOne(0));
			q.Enqueue(1);
			q.Enqueue(2);
			Assert.True(q.Signal.WaitOne(0));
			Assert.Equal(1, q.Dequeue());
			Assert.True(q.Signal.WaitOne(0));
			Assert.Equal(2, q.Dequeue());
			Assert.False(q.Signal.WaitOne(0));
			q.Dispose();
			q.Enqueue(3);
			Assert.Empty(q);
			Assert.True(q.IsDisposed);
		}

		[Fact]
		public void StateMachineTakesOnlyAllowedTransitions()
		{
			StateMachine sm = new StateMachine(0, new ushort[] { 0, 1, 2 },
				new StateMachine.Transition[] { new StateMachine.Transition(0, 1), new StateMachine.Transition(1, 2) });
			List<int> changes = new List<int>();
			sm.StateChanged += delegate(object s, StateMachineEventArgs e) { changes.Add(e.NewState); };
			Assert.True(sm.StateChange.WaitOne(0));       // created signalled
			Assert.Equal(0, sm.SetState(2, true));        // not allowed from 0
			Assert.Equal(1, sm.SetState(1, false));
			Assert.False(sm.StateChange.WaitOne(0));
			Assert.Equal(2, sm.SetState(2, true));
			Assert.True(sm.StateChange.WaitOne(0));
			Assert.Equal(new int[] { 1, 2 }, changes);
			sm.Dispose();
			Assert.Equal(StateMachine.DISPOSED, sm.CurrentState);
			Assert.Equal(StateMachine.DISPOSED, sm.SetState(0, true));
		}
	}
}
