using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Brimeto.IS.Base;
using Brimeto.IS.Base.GNSS;
using Brimeto.IS.Base.Messages;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// Issue 8: observation data (ObservationData/SatelliteData, ObservationUpdate,
	/// MaxFrequencyDescriptor) through a serialisation round trip, as the messages travel.
	/// </summary>
	public class ObservationTests
	{
		static T RoundTrip<T>(T value)
		{
			BinaryFormatter f = new BinaryFormatter();
			using (MemoryStream s = new MemoryStream())
			{
				f.Serialize(s, value);
				s.Position = 0;
				return (T)f.Deserialize(s);
			}
		}

		static SatelliteData Satellite(short id, SatelliteType system, params FrequencyType[] bands)
		{
			SatelliteData sat = new SatelliteData();
			sat.SatID = id;
			sat.SatelliteSystem = system;
			sat.Elevation = 45.5;
			sat.Unhealthy = system == SatelliteType.GLONASS;
			sat.RaimFault = true;
			foreach (FrequencyType band in bands)
			{
				FrequencyData f = new FrequencyData();
				f.FreqType = band;
				f.TypeOfTracking = TrackType.CA;
				f.PseudoRange = 21000000.25 + id;
				f.Snr = 42.5f;
				sat.AddFrequencyBlock(f);
			}
			return sat;
		}

		[Fact]
		public void ObservationDataSurvivesSerialisation()
		{
			ObservationData od = new ObservationData();
			od.StationID = 12;
			od.SenderConfiguration = "Geo";
			od.WeekNumber = 2100;
			od.ReceiveTime = 345600.5;
			od.ClockOffset = 1.5e-7;
			od.RaimInfo = 3;
			od.AddSatellite(Satellite(12, SatelliteType.GLONASS, FrequencyType.L1));
			od.AddSatellite(Satellite(5, SatelliteType.GPS, FrequencyType.L1, FrequencyType.L2));
			Assert.Equal(2, od.FreqDescriptor.NumberOfFrequencies);

			ObservationData back = RoundTrip(od);
			Assert.Equal(12, back.StationID);
			Assert.Equal("Geo", back.SenderConfiguration);
			Assert.Equal(new GPSTime(2100, 345600.5).RogueTime, back.ReceiveTimeStamp.RogueTime);
			Assert.Equal(1.5e-7, back.ClockOffset);
			Assert.Equal(3, back.RaimInfo);
			Assert.Equal("[ G05 R12 ]", back.SatelliteString);

			SatelliteData glo = back.GetSatDataCopy((int)SatelliteType.GLONASS, 12);
			Assert.True(glo.Unhealthy);
			Assert.True(glo.RaimFault);
			Assert.False(glo.CodeSmoothing);
			Assert.Equal(45.5, glo.Elevation);
			SatelliteData gps = back.GetSatDataCopy((int)SatelliteType.GPS, 5);
			Assert.Equal(2, gps.NumberOfFrequencyBlocks);
			FrequencyData l2 = (FrequencyData)new ArrayList((ICollection)gps.FrequencyDataBlock)[1];
			Assert.Equal(FrequencyType.L2, l2.FreqType);
			Assert.Equal(21000005.25, l2.PseudoRange);
			Assert.Null(back.GetSatDataCopy((int)SatelliteType.GPS, 12));

			// Removing the only satellite with L2 takes L2 out of the frequency descriptor.
			back.RemoveSatellite("G05");
			Assert.Equal(1, back.FreqDescriptor.NumberOfFrequencies);
		}

		[Fact]
		public void ObservationUpdateSurvivesSerialisation()
		{
			ObservationUpdate ou = new ObservationUpdate();
			ou.ReceiveTimeStamp = new GPSTime(2100, 1000.0);
			FrequencyAndTrackType l1 = new FrequencyAndTrackType();
			l1.frType = FrequencyType.L1;
			l1.trType = TrackType.P;
			ou.FreqDescriptor.AvailableFrequencyTypes.Add(l1);

			VisibleSatelliteData visible = new VisibleSatelliteData("G05", Trajectory.RISING_GREEN);
			visible.Elevation = 45.37;
			visible.Azimuth = 270.25;
			visible.EphemerisHealth = true;
			ou.SatellitesInView.Add(visible);

			TrackedSatelliteData tracked = new TrackedSatelliteData("R12");
			FrequencyUpdate fu = new FrequencyUpdate();
			fu.Snr = 42.3f;
			fu.NoLLICounter = 7;
			fu.FreqAndTrackType = l1;
			tracked.FrequencyBlock.Add(fu);
			ou.TrackedSatellites.Add(tracked);

			RawDataAnalysisData raw = new RawDataAnalysisData();
			raw.SatName = "G05";
			raw.TrackedSince = new GPSTime(2100, 500.0);
			raw.BadDataCounter = 2;
			raw.CycleSlipsCounter = 3;
			raw.DataOkSince = TimeSpan.FromMinutes(5);
			raw.AnalysisResult = new BitArray(new bool[] { true, false, true });
			raw.AnalysisEpochResult = new BitArray(new bool[] { false, true });
			RawDataAnalysisBandData band = new RawDataAnalysisBandData();
			band.FreqType = FrequencyType.L2;
			band.CodeType = TrackType.L2C_CM;
			band.CodeFlags = new BitArray(new bool[] { true });
			band.PhaseFlags = new BitArray(new bool[] { false, true });
			raw.AnalysisBandResult.Add(band);
			ou.RawDataSatellites.Add(raw);

			ObservationUpdate back = RoundTrip(ou);
			Assert.Equal(ou.ReceiveTimeStamp.RogueTime, back.ReceiveTimeStamp.RogueTime);
			Assert.True(back.FreqDescriptor.ContainsFrequency(l1));

			VisibleSatelliteData v = (VisibleSatelliteData)back.SatellitesInView[0];
			Assert.Equal("G05", v.SatName);
			Assert.Equal(45.3, v.Elevation, 9);     // tenths of a degree
			Assert.Equal(270.2, v.Azimuth, 9);
			Assert.True(v.EphemerisHealth);
			Assert.Equal(Trajectory.RISING_GREEN, v.CurrentTrajectory);

			TrackedSatelliteData t = (TrackedSatelliteData)back.TrackedSatellites[0];
			FrequencyUpdate f = (FrequencyUpdate)t.FrequencyBlock[0];
			Assert.Equal(42.3f, f.Snr, 3);
			Assert.Equal(7, f.NoLLICounter);
			Assert.Equal(TrackType.P, f.FreqAndTrackType.trType);

			RawDataAnalysisData r = back.RawDataSatellites[0];
			Assert.Equal("G05", r.SatName);
			Assert.Equal(raw.TrackedSince.RogueTime, r.TrackedSince.RogueTime);
			Assert.Equal(3u, r.CycleSlipsCounter);
			Assert.Equal(TimeSpan.FromMinutes(5), r.DataOkSince);
			Assert.Equal(3, r.AnalysisResult.Count);
			Assert.False(r.AnalysisResult[1]);
			Assert.True(r.AnalysisResult[2]);
			Assert.True(r.AnalysisEpochResult[1]);
			RawDataAnalysisBandData b = r.AnalysisBandResult[0];
			Assert.Equal(TrackType.L2C_CM, b.CodeType);
			Assert.True(b.PhaseFlags[1]);
		}
	}
}
