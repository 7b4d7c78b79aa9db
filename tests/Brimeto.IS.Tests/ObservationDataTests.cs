/*
 * Builds observation messages, passes them through a BinaryFormatter round trip and checks each
 * field that comes back. Also checks how ObservationData keeps its satellite list, its lookup by
 * system and id, and its frequency descriptor in step as satellites are added, sorted, cloned and
 * removed. Sat builds a satellite with one frequency block per requested band, filled with fixed
 * values. FT builds a frequency/tracking pair for descriptor queries, and Bits turns a BitArray
 * into a bool array that Assert.Equal can compare.
 */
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
	/// Observation data through a serialisation round trip (ObservationData with its
	/// SatelliteData and FrequencyData blocks, ObservationUpdate, MaxFrequencyDescriptor).
	/// </summary>
	public class ObservationDataTests
	{
		/// <summary>
		/// Serialises into memory, rewinds and deserialises, giving a new object graph. Without
		/// Position = 0, Deserialize would start reading at the end of the stream.
		/// </summary>
		static T RoundTrip<T>(T obj)
		{
			BinaryFormatter f = new BinaryFormatter();
			using (MemoryStream s = new MemoryStream())
			{
				f.Serialize(s, obj);
				s.Position = 0;
				return (T)f.Deserialize(s);
			}
		}

		static SatelliteData Sat(SatelliteType sys, short id, params FrequencyType[] freqs)
		{
			SatelliteData sat = new SatelliteData();
			sat.SatelliteSystem = sys;
			sat.SatID = id;
			foreach (FrequencyType ft in freqs)
			{
				FrequencyData fd = new FrequencyData();
				fd.FreqType = ft;
				// L1 is tracked as CA; any other band as P.
				fd.TypeOfTracking = ft == FrequencyType.L1 ? TrackType.CA : TrackType.P;
				fd.Snr = 42.5f;
				// Adding the id makes each satellite's pseudorange distinct; for example,
				// satellite 12 gives 20000000.123 + 12.
				fd.PseudoRange = 20000000.123 + id;
				fd.Phase = -1234.5;
				fd.CycleSlipCounter = 7;
				sat.AddFrequencyBlock(fd);
			}
			return sat;
		}

		static FrequencyAndTrackType FT(FrequencyType f, TrackType t)
		{
			FrequencyAndTrackType ft = new FrequencyAndTrackType();
			ft.frType = f;
			ft.trType = t;
			return ft;
		}

		[Fact]
		public void ObservationBlockSurvivesTheRoundTrip()
		{
			// In the order the asserts read them back, the arguments are: week, receive time,
			// clock offset, GPS/GLONASS offset present, RAIM info present, another flag byte
			// present, GPS/GLONASS time offset, and RAIM info.
			MObservationBlock msg = new MObservationBlock(2100, 345600.5, 1.5e-7, true, true, false, 0.25, 3);
			msg.StationID = 0x61;
			msg.SenderConfiguration = "GPSSatCollectionConfig-2";
			SatelliteData g12 = Sat(SatelliteType.GPS, 12, FrequencyType.L1, FrequencyType.L2);
			g12.Unhealthy = true;
			g12.RaimFault = true;
			g12.Elevation = 33.25;
			msg.AddSatellite(g12);
			msg.AddSatellite(Sat(SatelliteType.GLONASS, 3, FrequencyType.L1));
			msg.AddSatellite(Sat(SatelliteType.GPS, 5, FrequencyType.L1));

			MObservationBlock back = RoundTrip(msg);
			ObservationData od = back.ObservationBlock;
			Assert.Equal(2100, od.WeekNumber);
			Assert.Equal(345600.5, od.ReceiveTime);
			// The time stamp is compared with the source message's value rather than with a
			// literal.
			Assert.Equal(msg.ReceiveTimeStamp.RogueTime, od.ReceiveTimeStamp.RogueTime);
			Assert.Equal(0.25, od.GpsGlonassTimeOffset);
			Assert.Equal(1.5e-7, od.ClockOffset);
			Assert.True(od.GpsGloOffsetPresent);
			Assert.True(od.RaimInfoPresent);
			Assert.False(od.AnotherFlagBytePresent);
			Assert.Equal(3, od.RaimInfo);
			Assert.Equal(0x61, od.StationID);
			Assert.Equal("GPSSatCollectionConfig-2", od.SenderConfiguration);
			Assert.Equal(3, od.NumberOfSatellites);
			// Across the three satellites there are two distinct frequency/tracking pairs: L1 with
			// CA, and L2 with P.
			Assert.Equal(2, od.FreqDescriptor.NumberOfFrequencies);
			Assert.True(od.FreqDescriptor.ContainsFrequency(FT(FrequencyType.L2, TrackType.P)));

			SatelliteData sat = od.GetSatDataCopy((int)SatelliteType.GPS, 12);
			// A name joins a system letter to a two-digit id: GPS 12 gives G12, and GLONASS 3
			// gives R03 below.
			Assert.Equal("G12", sat.SatName);
			Assert.True(sat.Unhealthy);
			Assert.True(sat.RaimFault);
			Assert.False(sat.CodeSmoothing);
			Assert.Equal(33.25, sat.Elevation);
			Assert.Equal(2, sat.NumberOfFrequencyBlocks);
			// FrequencyDataBlock is read as an ICollection; index 1 holds the L2 block, which Sat
			// added second.
			FrequencyData l2 = (FrequencyData)new ArrayList((ICollection)sat.FrequencyDataBlock)[1];
			Assert.Equal(FrequencyType.L2, l2.FreqType);
			Assert.Equal(TrackType.P, l2.TypeOfTracking);
			Assert.Equal(42.5f, l2.Snr);
			Assert.Equal(20000000.123 + 12, l2.PseudoRange);
			Assert.Equal(7, l2.CycleSlipCounter);
			Assert.Equal("R03", od.GetSatDataCopy((int)SatelliteType.GLONASS, 3).SatName);
			// No GLONASS satellite 12 was added, so the lookup gives null.
			Assert.Null(od.GetSatDataCopy((int)SatelliteType.GLONASS, 12));
		}

		[Fact]
		public void SatelliteListKeepsIndexAndDescriptorInStep()
		{
			ObservationData od = new ObservationData();
			SatelliteData r2 = Sat(SatelliteType.GLONASS, 2, FrequencyType.L1, FrequencyType.L2);
			od.AddSatellite(r2);
			od.AddSatellite(Sat(SatelliteType.GPS, 31, FrequencyType.L1));
			od.AddSatellite(Sat(SatelliteType.GPS, 5, FrequencyType.L1));
			// The pairs are L1/CA and L2/P, and only the GLONASS satellite brings in L2.
			Assert.Equal(2, od.FreqDescriptor.NumberOfFrequencies);
			Assert.Equal(31, od.GetSatDataCopy((int)SatelliteType.GPS, 31).SatID);

			// Sorting reorders the list: system first, then PRN; the index follows.
			Assert.Equal("[ G05 G31 R02 ]", od.SatelliteString);
			Assert.Equal(31, od.GetSatDataCopy((int)SatelliteType.GPS, 31).SatID);
			Assert.Equal(2, od.GetSatDataCopy((int)SatelliteType.GLONASS, 2).SatID);

			// The copy handed out is not the stored block.
			od.GetSatDataCopy((int)SatelliteType.GPS, 5).SatID = 9;
			Assert.NotNull(od.GetSatDataCopy((int)SatelliteType.GPS, 5));

			// A clone does not share blocks with its source.
			ObservationData clone = (ObservationData)od.Clone();
			clone.RemoveSatellite("G05");
			Assert.Equal(3, od.NumberOfSatellites);
			Assert.Equal(2, clone.NumberOfSatellites);

			// Removing the only L2 satellite lowers the descriptor; an unknown name changes nothing.
			od.RemoveSatellite(r2);
			Assert.Equal(1, od.FreqDescriptor.NumberOfFrequencies);
			Assert.Null(od.GetSatDataCopy((int)SatelliteType.GLONASS, 2));
			Assert.Equal(31, od.GetSatDataCopy((int)SatelliteType.GPS, 31).SatID);
			od.RemoveSatellite("R17");
			Assert.Equal(2, od.NumberOfSatellites);
			// The clone still holds R02, so its descriptor keeps both pairs.
			Assert.Equal(2, clone.FreqDescriptor.NumberOfFrequencies);
		}

		[Fact]
		public void ObservationUpdateSurvivesTheRoundTrip()
		{
			ObservationUpdate upd = new ObservationUpdate();
			upd.ReceiveTimeStamp = new GPSTime(2100, 1000.0);
			// Descriptor entries are added straight to its list of available types.
			upd.FreqDescriptor.AvailableFrequencyTypes.Add(FT(FrequencyType.L2, TrackType.L2C_CM));

			VisibleSatelliteData vis = new VisibleSatelliteData("G07", Trajectory.RISING_GREEN);
			vis.Elevation = 45.37;
			vis.Azimuth = 270.0;
			vis.EphemerisHealth = true;
			upd.SatellitesInView.Add(vis);

			TrackedSatelliteData tr = new TrackedSatelliteData("R21");
			FrequencyUpdate fu = new FrequencyUpdate();
			fu.Snr = 42.3f;
			// 100000 exceeds 65535, so the round trip is shown to keep more than 16 bits of the
			// counter.
			fu.NoLLICounter = 100000;
			fu.FreqAndTrackType = FT(FrequencyType.L1, TrackType.CA);
			tr.FrequencyBlock.Add(fu);
			upd.TrackedSatellites.Add(tr);

			RawDataAnalysisData raw = new RawDataAnalysisData();
			raw.SatName = "G07";
			raw.TrackedSince = new GPSTime(2100, 900.0);
			raw.BadData = true;
			raw.BadDataCounter = 3;
			// 4000000000 is beyond the int range but fits a uint, and the 4000000000u check below
			// reads it that way.
			raw.CycleSlipsCounter = 4000000000;
			raw.DataOkSince = TimeSpan.FromSeconds(61.5);
			raw.AnalysisResult = new BitArray(new bool[] { false, true, true });
			raw.AnalysisEpochResult = new BitArray(new bool[] { true });
			RawDataAnalysisBandData band = new RawDataAnalysisBandData();
			band.FreqType = FrequencyType.L5;
			band.CodeType = TrackType.L5_Q;
			band.CodeFlags = new BitArray(new bool[] { true, false });
			band.PhaseFlags = new BitArray(new bool[] { false, false, true });
			raw.AnalysisBandResult.Add(band);
			upd.RawDataSatellites.Add(raw);

			MObservationUpdate back = RoundTrip(new MObservationUpdate(upd));
			Assert.Equal(upd.ReceiveTimeStamp.RogueTime, back.ReceiveTimeStamp.RogueTime);
			Assert.True(back.FreqDescriptor.ContainsFrequency(FT(FrequencyType.L2, TrackType.L2C_CM)));

			VisibleSatelliteData v = (VisibleSatelliteData)back.SatellitesInView[0];
			Assert.Equal("G07", v.SatName);
			Assert.Equal(Trajectory.RISING_GREEN, v.CurrentTrajectory);
			// 45.37 comes back as 45.3 rather than 45.4, so the value is cut to tenths, not
			// rounded.
			Assert.Equal(45.3, v.Elevation, 9);   // tenths of a degree on the wire
			Assert.Equal(270.0, v.Azimuth, 9);
			Assert.True(v.EphemerisHealth);
			// AlmanacHealth was never set and comes back false.
			Assert.False(v.AlmanacHealth);

			// ContainsSatName looks only in the list that the ObsDataType names: R21 is tracked
			// but not visible.
			Assert.True(back.ContainsSatName("R21", ObsDataType.TRACKED));
			Assert.False(back.ContainsSatName("R21", ObsDataType.VISIBLE));
			FrequencyUpdate f = (FrequencyUpdate)((TrackedSatelliteData)back.TrackedSatellites[0]).FrequencyBlock[0];
			Assert.Equal(42.3f, f.Snr);
			Assert.Equal(100000, f.NoLLICounter);
			Assert.Equal(FrequencyType.L1, f.FreqAndTrackType.frType);

			Assert.True(back.ContainsSatName("G07", ObsDataType.PREPROCESSED));
			RawDataAnalysisData r = back.RawDataSatellites[0];
			Assert.Equal(upd.RawDataSatellites[0].TrackedSince.RogueTime, r.TrackedSince.RogueTime);
			Assert.True(r.BadData);
			Assert.Equal(3u, r.BadDataCounter);
			Assert.Equal(4000000000u, r.CycleSlipsCounter);
			Assert.Equal(TimeSpan.FromSeconds(61.5), r.DataOkSince);
			// Lengths survive as well as values: 3, 1, 2 and 3 bits.
			Assert.Equal(new bool[] { false, true, true }, Bits(r.AnalysisResult));
			Assert.Equal(new bool[] { true }, Bits(r.AnalysisEpochResult));
			RawDataAnalysisBandData b = r.AnalysisBandResult[0];
			Assert.Equal(FrequencyType.L5, b.FreqType);
			Assert.Equal(TrackType.L5_Q, b.CodeType);
			Assert.Equal(new bool[] { true, false }, Bits(b.CodeFlags));
			Assert.Equal(new bool[] { false, false, true }, Bits(b.PhaseFlags));
		}

		/// <summary>
		/// Copies the bits, in index order, into a bool array of the same length.
		/// </summary>
		static bool[] Bits(BitArray a)
		{
			bool[] r = new bool[a.Count];
			a.CopyTo(r, 0);
			return r;
		}
	}
}
