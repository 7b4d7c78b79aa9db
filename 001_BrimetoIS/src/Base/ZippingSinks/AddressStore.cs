/*
 * A process-wide cache for the zipping sinks. It maps client IP addresses to upper-cased host
 * names resolved by DNS. It also maps host names to a ZipState that records whether that host last
 * sent compressed data. ZippingServerSink calls Touch for each request, and ZippingClientSink
 * reads Host2Zip to decide whether to compress outgoing requests.
 */
using System;
using System.Collections;
using System.Net;
using System.Net.Sockets;


namespace Brimeto.IS.Base.ZippingSinks
{
	class AddressStore
	{
		private static Hashtable m_Ip2Host = new Hashtable();
		private static Hashtable m_Host2Zip = new Hashtable();

		public static ZipState Host2Zip(string host)
		{
			if ( host == null ) return null;

			// Upper-casing matches the keys that Touch stores, so a lookup for "server1" finds the
			// entry stored as "SERVER1".
			host = host.ToUpper();

			return ( ZipState ) m_Host2Zip[host];
		}

		public static string Ip2Host(string ipAddress)
		{
			if ( ipAddress == null ) return null;

			return ( string ) m_Ip2Host[ipAddress];
		}

		public static void Touch(string ipAddress, bool doZip)
		{
			string host = Ip2Host(ipAddress);

			if ( host == null )
			{
				try
				{
					// When DNS fails, a warning is logged and no zip entry is created or updated
					// for that address.
					System.Net.IPHostEntry hostEntry = Dns.GetHostEntry(ipAddress);

					host = hostEntry.HostName.ToUpper();

					lock ( m_Ip2Host.SyncRoot ) m_Ip2Host[ipAddress] = host;
				}
				catch ( SocketException )
				{
					string[] logMsgArgs = { ipAddress };

					EventLogger.Log(
						logMsgArgs,
						Severity.Warning,
						"Zipping Sink",
						Brimeto.IS.Logging.Groups.Group_Framework,
						"ZippingSink_DnsFailed",
						DateTime.UtcNow
						);

					return;
				}
			}

			lock ( m_Host2Zip.SyncRoot )
			{
				ZipState zState = Host2Zip(host);

				// An existing entry is updated in place, which also refreshes its five-minute
				// lifetime.
				if ( zState == null ) m_Host2Zip[host] = new ZipState(doZip); else ( ( ZipState ) m_Host2Zip[host] ).Set(doZip);
			}
		}

		public static void Clear()
		{
			lock ( m_Ip2Host.SyncRoot ) m_Ip2Host.Clear();
			lock ( m_Host2Zip.SyncRoot ) m_Host2Zip.Clear();
		}
	}
}
