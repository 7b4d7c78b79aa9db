/*
 * Checks the GNSS constant tables. Each GPS wavelength must equal the speed of light over its
 * frequency, and the degree and radian helpers must agree with RHO. GLONASS channel wavelengths
 * follow the same relation over the table's channels. FrequencyAndTrackType packs its two enums
 * into one integer and unpacks them again.
 */
using System;
using System.Collections.Generic;
using Brimeto.IS.Base.GNSS;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// GNSS constants (signal frequencies and wavelengths, GLONASS channel wavelengths,
	/// angle conversion, the frequency/track pair).
	/// </summary>
	public class GnssConstantsTests
	{
		[Fact]
		public void WavelengthsFollowFromFrequencies()
		{
			Assert.Equal(CalculationConstant.CLIGHT / FrequencyConstants.GPS_L1, FrequencyConstants.GPS_WAVELENGTH_L1, 12);
			Assert.Equal(CalculationConstant.CLIGHT / FrequencyConstants.GPS_L2, FrequencyConstants.GPS_WAVELENGTH_L2, 12);
			Assert.Equal(CalculationConstant.CLIGHT / FrequencyConstants.GPS_L5, FrequencyConstants.GPS_WAVELENGTH_L5, 12);
			Assert.Equal(CalculationConstant.RHO, CalculationConstant.Rad2Degree(1.0), 12);
			Assert.Equal(Math.PI / 2, CalculationConstant.Degree2Rad(90.0), 12);
			Assert.Equal(7 * CalculationConstant.SECONDS_IN_DAY, CalculationConstant.SECONDS_IN_WEEK);
		}

		[Theory]
		[InlineData(0, FrequencyType.L1, 1602000000.0)]
		[InlineData(1, FrequencyType.L1, 1602562500.0)]
		[InlineData(-7, FrequencyType.L2, 1242937500.0)]
		[InlineData(13, FrequencyType.L2, 1251687500.0)]
		public void GlonassWavelengthOfEachChannel(int channel, FrequencyType freq, double hertz)
		{
			// GLONASS channel k lies at 1602 MHz + k * 562.5 kHz on L1 and at 1246 MHz + k * 437.5
			// kHz on L2, so channel -7 on L2 gives 1242.9375 MHz.
			Assert.Equal(CalculationConstant.CLIGHT / hertz, FrequencyConstants.GetGlonassWavelength(channel, freq), 12);
		}

		[Fact]
		public void GlonassWavelengthOutsideTheTable()
		{
			Assert.Equal(0.0, FrequencyConstants.GetGlonassWavelength(0, FrequencyType.L5));
			// L5 has no GLONASS entry and returns 0, while channel 14 lies outside the table and
			// throws KeyNotFoundException instead.
			Assert.Throws<KeyNotFoundException>(() => FrequencyConstants.GetGlonassWavelength(14, FrequencyType.L1));
		}

		[Theory]
		[InlineData(FrequencyType.L2, TrackType.L2C_CM, 65539)]
		[InlineData(FrequencyType.FREQ_INVALID, TrackType.TYPE_UNDEF, 6 * 65536 + 255)]
		public void FrequencyAndTrackPairPacksIntoOneNumber(FrequencyType f, TrackType t, int combined)
		{
			FrequencyAndTrackType ft = new FrequencyAndTrackType();
			ft.frType = f;
			ft.trType = t;
			// Combined is frequency * 65536 + track: 65539 = 1 * 65536 + 3, and the invalid pair
			// gives 6 * 65536 + 255.
			Assert.Equal(combined, ft.Combined);
			FrequencyAndTrackType back = new FrequencyAndTrackType();
			back.Combined = combined;
			Assert.Equal(ft, back);
			// A default instance differs from both pairs, so Equals compares both fields.
			Assert.NotEqual(ft, new FrequencyAndTrackType());
		}
	}
}
