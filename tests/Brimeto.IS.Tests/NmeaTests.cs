/*
 * Feeds NMEA sentences through the MNMEARecord constructor, which chooses nmeaType from the header
 * and the field count, builds a typed NMEARecord and works out UTCTime. For GGA, the date comes
 * from a separate close time. The tests check parsed values, the signs for south and west, date
 * handling, the $PTNL command helpers and the exception raised for malformed fields.
 */
using System;
using Brimeto.IS.Base.Messages;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// NMEA parsing by MNMEARecord (GGA, GGK, the $PTNL sentences, invalid sentences).
	/// </summary>
	public class NmeaTests
	{
		/// <summary>
		/// Standard GGA fields: time 12:35:19.25, latitude 48°07.038' N, longitude 11°31.000' E,
		/// quality 1, 8 satellites, HDOP 0.9, altitude 545.4 m and geoid separation 46.9 m.
		/// </summary>
		const string GGA = "$GPGGA,123519.25,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47";

		[Fact]
		public void GgaGivesPositionQualityAndTime()
		{
			// The date comes from the close time; a fix after it belongs to the day before.
			MNMEARecord r = new MNMEARecord(GGA, new DateTime(2020, 5, 1, 0, 5, 0));
			Assert.Equal(nmeaType.GGA, r.NMEAType);
			NMEARecord_GGA gga = Assert.IsType<NMEARecord_GGA>(r.NMEARecord);
			// Degrees and minutes are split, so 4807.038 gives 48 + 7.038/60 ≈ 48.1173.
			Assert.Equal(48 + 7.038 / 60, gga.Latitude, 9);
			Assert.Equal(11 + 31.0 / 60, gga.Longitude, 9);
			// Elevation is altitude plus geoid separation: 545.4 + 46.9 = 592.3.
			Assert.Equal(545.4 + 46.9, gga.Elevation, 9);
			Assert.Equal(0.9, gga.HDOP);
			Assert.Equal(8, gga.NumSats);
			Assert.Equal(1, gga.QualityIndicator);
			// 12:35:19.25 is later than the 00:05 close time on 1 May, so the fix is dated 30
			// April.
			Assert.Equal(new DateTime(2020, 4, 30, 12, 35, 19, 250), r.UTCTime);

			// South and west are negative; a position of all zeros is no fix.
			Assert.Equal(-(48 + 7.038 / 60), ((NMEARecord_GGA)new MNMEARecord(GGA.Replace(",N,", ",S,"), null).NMEARecord).Latitude, 9);
			Assert.Null(new MNMEARecord("$GPGGA,123519,0000.000,N,00000.000,E,1,08,0.9,0.0,M,,M,,*47", null).NMEARecord);
			// GGA carries no date, so without a close time UTCTime stays null.
			Assert.Null(new MNMEARecord(GGA, null).UTCTime);
		}

		[Theory]
		[InlineData("$PTNL,GGK,102939.00,250598,4807.038,N,01131.000,W,3,08,1.2,EHT500.123,M*4F")]
		[InlineData("$GPGGK,102939.00,250598,4807.038,N,01131.000,W,3,08,1.2,EHT500.123,M*4F")]
		public void GgkInBothFormsGivesPositionAndDate(string sentence)
		{
			MNMEARecord r = new MNMEARecord(sentence, null);
			Assert.Equal(nmeaType.GGK, r.NMEAType);
			NMEARecord_GGK ggk = Assert.IsType<NMEARecord_GGK>(r.NMEARecord);
			Assert.Equal(1.2, ggk.PDOP);
			Assert.Equal(8, ggk.NumSats);
			Assert.Equal(3, ggk.QualityIndicator);
			Assert.Equal(-(11 + 31.0 / 60), ggk.Longitude, 9);
			// The EHT prefix is dropped from the height field, leaving 500.123.
			Assert.Equal(500.123, ggk.Elevation, 9);
			// Date field 250598 is day 25, month 05 and year 98, read as 1998; time 102939.00 is
			// 10:29:39.
			Assert.Equal(new DateTime(1998, 5, 25, 10, 29, 39), r.UTCTime);
		}

		[Fact]
		public void PtnlCommandsAndResidualsAreRead()
		{
			CmdType type;
			// The data word matches regardless of case: slowobs gives CmdType.SlowObs, while an
			// unknown word makes the call return false.
			Assert.True(new MNMEARecord("$PTNL,CMD,DATA,slowobs*00", null).CMD_DATA_Get(out type));
			Assert.Equal(CmdType.SlowObs, type);
			Assert.False(new MNMEARecord("$PTNL,CMD,DATA,SOON*00", null).CMD_DATA_Get(out type));

			MNMEARecord stations = new MNMEARecord("$PTNL,CMD,STATIONS,5000.5,3,4000000.1,,4800000.3*00", null);
			Assert.Equal(nmeaType.CMDRequestStations, stations.NMEAType);
			double distance; int max; double[] rover;
			Assert.True(stations.CMD_ReqStations(out distance, out max, out rover));
			Assert.Equal(5000.5, distance);
			Assert.Equal(3, max);
			Assert.Equal(new double[] { 4000000.1, 0.0, 4800000.3 }, rover);

			Assert.Equal(nmeaType.UserSentence, new MNMEARecord("$PTNL,USER,jdoe*00", null).NMEAType);

			// MRES: week 2100, 4 days into the week, GPS time 18 s ahead of UTC.
			MNMEARecord mres = new MNMEARecord("$PTNL,MRES,2100,345600.0,1,4000000.1,1000000.2,4800000.3,0,0,0,1.5,-2.5,0.75,0,0,1,0.1,2,0.2,0.3,3,,60,1.8*00", null);
			Assert.Equal(nmeaType.MRES, mres.NMEAType);
			NMEARecord_MRES res = Assert.IsType<NMEARecord_MRES>(mres.NMEARecord);
			Assert.Equal(4000000.1, res.RefCoordX);
			Assert.Equal(-2.5, res.PosVecY);
			Assert.Equal(0.3, res.CovMatYZ);
			Assert.Null(res.NumSats);
			Assert.Equal(60, res.NumEpochs);
			Assert.Equal(1.8, res.PDOP);
			// GPS week 2100 starts on 5 April 2020. 345600 s is exactly 4 days, giving 9 April
			// 00:00:00 GPS time, and subtracting 18 s gives 8 April 23:59:42 UTC.
			Assert.Equal(new DateTime(2020, 4, 8, 23, 59, 42), mres.UTCTime);

			// A total station record keeps every bit of its feature words.
			NMEARecord_NVTotalStation ts = Assert.IsType<NMEARecord_NVTotalStation>(new MNMEARecord(
				"$PGNV,MSG,MTS1,2,1,7,42,1,1.5,123045.3,150612,0.1,0.2,9223372036854775809,3,90.0,0.001,0.002,0.003,*00", null).NMEARecord);
			// The value is above long.MaxValue, so it only round-trips if all 64 bits of the
			// unsigned word are kept.
			Assert.Equal(9223372036854775809UL, (ulong)ts.TotalStationFeatures1);
		}

		[Theory]
		[InlineData("$GPGGA,12351,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47")]   // time of 5 digits
		[InlineData("$GPGGA,,4807.038,N,01131.000,E,1,08,0.9,545.4,M,46.9,M,,*47")]        // no time
		[InlineData("$PTNL,GGK,102939.00,251398,4807.038,N,01131.000,E,3,08,1.2,EHT500.1,M*4F")] // month 13
		[InlineData("$PTNL,MRES,2100,x,1,4000000.1,1000000.2,4800000.3,0,0,0,1.5,-2.5,0.75,0,0,1,0.1,2,0.2,0.3,3,9,60,1.8*00")]
		public void InvalidSentencesThrowInvalidNmeaRecordException(string sentence)
		{
			// The lambda covers both construction and the UTCTime read, so either step may raise
			// the exception.
			Assert.Throws<InvalidNMEARecordException>(() => new MNMEARecord(sentence, DateTime.UtcNow).UTCTime);
		}

		[Fact]
		public void SentencesWithAWrongFieldCountAreUnknown()
		{
			// Dropping one empty field before the checksum leaves GGA one field short, which makes
			// it unknown and gives it no record.
			Assert.Equal(nmeaType.UnknownSentence, new MNMEARecord(GGA.Replace(",,*", ",*"), null).NMEAType);
			Assert.Null(new MNMEARecord(GGA.Replace(",,*", ",*"), null).NMEARecord);
			Assert.Equal(nmeaType.UnknownSentence, new MNMEARecord("", null).NMEAType);
		}
	}
}
