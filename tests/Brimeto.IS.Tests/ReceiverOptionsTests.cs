/*
 * Checks the receiver capability tables. Each id from 0 to 63 that counts as supported must have
 * exactly one maximum tracking rate, and it must be in the concise remote-download list exactly
 * when it logs internally. The count of such ids must equal NumSupportedReceiver, so a supported
 * id of 64 or above would make the test fail. WithProtected sets the static
 * SupportProtectedReceivers switch for one list read and then restores the old value.
 */
using System;
using Brimeto.IS.Base;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// Receiver options (BrimetoReceiverOptions: supported ids and what each receiver can do).
	/// </summary>
	public class ReceiverOptionsTests
	{
		[Fact]
		public void SupportedReceiversEachHaveOneMaximumRateAndTheIdListsHoldOnlySupportedOnes()
		{
			int supported = 0;
			for (int id = 0; id < 64; id++)
			{
				if (!BrimetoReceiverOptions.IsSupportedBrimetoId(id))
					continue;
				supported++;
				// Exactly one of the three flags may hold; an id reporting both 10 Hz and 20 Hz
				// gives rates 2 and fails the assertion.
				int rates = (BrimetoReceiverOptions.SupportMaxTrackingRate5Hz(id) ? 1 : 0)
					+ (BrimetoReceiverOptions.SupportMaxTrackingRate10Hz(id) ? 1 : 0)
					+ (BrimetoReceiverOptions.SupportMaxTrackingRate20Hz(id) ? 1 : 0);
				Assert.True(rates == 1, "receiver " + id + " has " + rates + " maximum rates");
				// Remote download needs internal logging.
				Assert.Equal(BrimetoReceiverOptions.SupportInternalDataLogging(id),
					Array.IndexOf(WithProtected(true, () => BrimetoReceiverOptions.SupportedIdConcisedRemoteDownload), id) >= 0);
			}
			Assert.Equal(BrimetoReceiverOptions.NumSupportedReceiver, supported);
			// Only the count is compared here; the last loop checks that each L1 id is supported.
			Assert.Equal(BrimetoReceiverOptions.NumSupportedReceiverL1, BrimetoReceiverOptions.SupportedIdL1.Length);
			foreach (int id in BrimetoReceiverOptions.SupportedIdEnhanced)
				Assert.True(BrimetoReceiverOptions.SupportsEnhancedFormat(id));
			foreach (int id in BrimetoReceiverOptions.SupportedIdEnhancedRemoteDownload)
				Assert.True(BrimetoReceiverOptions.SupportInternalDataLogging(id));
			foreach (int id in BrimetoReceiverOptions.SupportedIdL1)
				Assert.True(BrimetoReceiverOptions.IsSupportedBrimetoId(id));
		}

		static int[] WithProtected(bool protectedReceivers, Func<int[]> list)
		{
			bool previous = BrimetoReceiverOptions.SupportProtectedReceivers;
			try
			{
				BrimetoReceiverOptions.SupportProtectedReceivers = protectedReceivers;
				// The property is read while the switch is set, so the returned list reflects that
				// setting.
				return list();
			}
			finally
			{
				BrimetoReceiverOptions.SupportProtectedReceivers = previous;
			}
		}

		/// <summary>
		/// Assert.Equal compares the arrays element by element in order, so order is expected too;
		/// with the switch on, 24, 25 and 30 join the concise list but not the download list.
		/// </summary>
		[Theory]
		[InlineData(false, new int[] { 26, 29, 45 }, new int[] { 26, 29, 45 })]
		[InlineData(true, new int[] { 24, 25, 26, 29, 30, 31, 34, 37, 38, 44, 45 }, new int[] { 26, 29, 31, 34, 37, 38, 44, 45 })]
		public void ProtectedReceiversWidenTheConciseLists(bool protectedReceivers, int[] concise, int[] download)
		{
			Assert.Equal(concise, WithProtected(protectedReceivers, () => BrimetoReceiverOptions.SupportedIdConcised));
			Assert.Equal(download, WithProtected(protectedReceivers, () => BrimetoReceiverOptions.SupportedIdConcisedRemoteDownload));
		}

		/// <summary>
		/// Both ids lie outside the table; SupportGlonass gives false for them while the other
		/// three checks give true.
		/// </summary>
		[Theory]
		[InlineData(99)]
		[InlineData(-1)]
		public void UnknownReceiverIsUnsupportedButKeepsTheInvertedDefaults(int id)
		{
			Assert.False(BrimetoReceiverOptions.IsSupportedBrimetoId(id));
			Assert.False(BrimetoReceiverOptions.SupportGlonass(id));
			Assert.True(BrimetoReceiverOptions.SupportDoppler(id));
			Assert.True(BrimetoReceiverOptions.SupportVoltageBattery(id));
			Assert.True(BrimetoReceiverOptions.SupportsEnhancedFormat(id));
		}
	}
}
