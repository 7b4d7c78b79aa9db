/*
 * Checks that NetworkAdapter.GetLocalAdapters reports exactly the interfaces that .NET sees as up,
 * with a non-zero physical address and at least one unicast address, and that each adapter's MAC
 * text, address list and lookup by MAC agree with the matching interface.
 */
using System;
using System.Collections;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using Brimeto.IS.Base;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// The network adapters of the machine through WMI (under Mono the System.Management
	/// stand-in of stubs/).
	/// </summary>
	public class NetworkAdapterTests
	{
		[Fact]
		public void LocalAdaptersAreTheWorkingInterfacesWithAddressAndMac()
		{
			Hashtable adapters = NetworkAdapter.GetLocalAdapters();
			// An empty or all-zero physical address makes Any false, so such interfaces are left
			// out of the expected set, as is one without a unicast address.
			NetworkInterface[] expected = NetworkInterface.GetAllNetworkInterfaces()
				.Where(ni => ni.OperationalStatus == OperationalStatus.Up
					&& ni.GetPhysicalAddress().GetAddressBytes().Any(b => b != 0)
					&& ni.GetIPProperties().UnicastAddresses.Count > 0)
				.ToArray();
			Assert.Equal(expected.Length, adapters.Count);

			foreach (NetworkAdapter na in adapters.Values)
			{
				NetworkInterface ni = Assert.Single(expected, i => i.Name == na.NetConnectionId);
				// The MAC text is upper-case hex pairs joined by colons; for example, bytes 0x0a
				// and 0x1b give "0A:1B".
				Assert.Equal(string.Join(":", ni.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2"))), na.MacAddress);
				Assert.Contains(ni.GetIPProperties().UnicastAddresses[0].Address, na.IpAddresses);
				Assert.Equal(na.NetConnectionId, NetworkAdapter.FindLocalAdapter(na.MacAddress).NetConnectionId);
			}
			// A MAC that matches no adapter gives null rather than an exception.
			Assert.Null(NetworkAdapter.FindLocalAdapter("00:00:00:00:00:00"));
		}
	}
}
