/*
 * Checks the converters that map tracking intervals to seconds and names and back, and session
 * delays to seconds. Every enum value must round-trip both ways, and the values must be declared
 * in order of rising interval. Unknown names or seconds fall back to 1 Hz, and an undefined delay
 * gives 0.
 */
using System;
using Brimeto.IS.Base;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// The interval converters (tracking interval names and seconds, session delays).
	/// </summary>
	public class IntervalConverterTests
	{
		[Fact]
		public void EveryTrackingIntervalGoesToSecondsAndNameAndBack()
		{
			double last = 0;
			foreach (SupportedTrackingInterval v in Enum.GetValues(typeof(SupportedTrackingInterval)))
			{
				double seconds = SupportedTrackingIntervalConverter.SupportedTrackingIntervalToSeconds(v);
				// Enum values must run from the shortest to the longest interval; the longest is
				// 600 s.
				Assert.True(seconds > last, v + " is not longer than the interval before it");
				last = seconds;
				Assert.Equal(v, SupportedTrackingIntervalConverter.SecondsToSupportedTrackingInterval(seconds));
				// The name used is the enum member's own ToString text.
				Assert.Equal(v, SupportedTrackingIntervalConverter.FromString(v.ToString()));
			}
			Assert.Equal(0.05, SupportedTrackingIntervalConverter.SupportedTrackingIntervalToSeconds(SupportedTrackingInterval._20_HZ));
			Assert.Equal(600.0, last);
			// A null interval gives 0 seconds rather than throwing.
			Assert.Equal(0.0, SupportedTrackingIntervalConverter.SupportedTrackingIntervalToSeconds(null));
		}

		[Theory]
		[InlineData("_2_hz", 0.0)]
		[InlineData(null, 0.0999)]
		[InlineData("", -5.0)]
		public void UnknownNamesAndSecondsFallBackToOneHertz(string name, double seconds)
		{
			Assert.Equal(SupportedTrackingInterval._1_HZ, SupportedTrackingIntervalConverter.FromString(name));
			// Seconds that match no interval, such as 0.0999, are not rounded to a nearby one but
			// fall back to 1 Hz.
			Assert.Equal(SupportedTrackingInterval._1_HZ, SupportedTrackingIntervalConverter.SecondsToSupportedTrackingInterval(seconds));
		}

		[Theory]
		[InlineData(SessionDelayInterval._1_MIN, 60)]
		[InlineData(SessionDelayInterval._15_MIN, 900)]
		[InlineData(SessionDelayInterval._60_MIN, 3600)]
		[InlineData((SessionDelayInterval)99, 0)]
		public void SessionDelayGivesItsSeconds(SessionDelayInterval delay, int seconds)
		{
			// An undefined enum value such as 99 yields 0 seconds.
			Assert.Equal(seconds, (int)SessionDelayIntervalConverter.ConvertSessionDelayToSeconds(delay));
		}
	}
}
