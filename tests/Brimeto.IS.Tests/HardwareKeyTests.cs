using System;
using Brimeto.IS.Base;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// The licence dongle on a machine without one (the Superpro stand-in): nothing is found and the
	/// licence check enables nothing.
	/// </summary>
	public class HardwareKeyTests
	{
		/// <summary>HardwareKey finds no unit, and a LockSet filled from it enables nothing.</summary>
		[Fact]
		public void WithoutDongleTheLockSetEnablesNothing()
		{
			HardwareKey key = new HardwareKey();
			Assert.True(key.Initialize());
			Assert.Equal(0, key.NumberUnits());

			LockSet locks = new LockSet("tcp://localhost:19451/Locks");
			for (int unit = 0; unit < key.NumberUnits(); unit++)
				locks.Add(key.GetLockImage(unit, locks.Uri));

			Assert.Equal(0, locks.CountAll);
			Assert.Equal(0, locks.CountValid);
			foreach (ProtectionType pt in Enum.GetValues(typeof(ProtectionType)))
				Assert.False(locks.IsEnabled(pt));
			foreach (ProductName pn in Enum.GetValues(typeof(ProductName)))
				Assert.False(locks.IsProductNameSet(pn));
			Assert.Equal(1, locks.Count(ProtectionCount.PC_Receivers));
			Assert.Equal(0, locks.Count(ProtectionCount.PC_Stations));
			Assert.Equal(0, locks.Count(ProtectionCount.PC_NCMountpoints));
			Assert.Equal(0, locks.Count(ProtectionCount.PC_Synchronizer));
			Assert.False(locks.HasExpireDate);
			Assert.Equal(DateTime.MinValue, locks.ExpireDate);
			Assert.Empty(locks.GeoFencingNumbers());

			// What the licence would enable is named from the Protection string table.
			foreach (ProtectionType pt in Enum.GetValues(typeof(ProtectionType)))
				Assert.DoesNotContain(" missing from ", locks.GetDescription(pt));
			foreach (ProtectionCount pc in Enum.GetValues(typeof(ProtectionCount)))
				Assert.DoesNotContain(" missing from ", locks.GetDescription(pc));
			Assert.DoesNotContain(" missing from ", LockImage.GetProductName(ProductName.PN_AllProducts));
		}

		[Fact]
		public void WithoutDongleNoUnitCanBeRead()
		{
			HardwareKey key = new HardwareKey();
			// Before Initialize the API is not set up.
			Assert.Throws<HardwareKeyException>(() => key.GetSerial(0));
			key.Initialize();
			Assert.Equal(-1, key.FindUnitOfSerial(12345));
			HardwareKeyException x = Assert.Throws<HardwareKeyException>(() => key.GetLockImage(0));
			Assert.NotEqual(0, x.Type);
			Assert.Throws<HardwareKeyException>(() => key.GetSerial(0));
			byte[] response;
			Assert.Throws<HardwareKeyException>(() => key.EncryptValue(0, new byte[] { 1, 2, 3, 4 }, out response));
		}
	}
}
