using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Rules for the remoting URIs of the framework. A URI has the form
	/// [protocol]://[hostname]:[port]/[object uri name], i.e. tcp://localhost:5001/Name;
	/// the channel is the part up to and including the slash before the name.
	/// </summary>
	public static class RemoteUri
	{
		#region Members
		private const string LOCALHOST = "localhost";
		private static readonly char[] m_InvalidNameChars = { '/', '.' };
		#endregion

		#region URI parts
		/// <summary>
		/// Gets the channel of a URI, i.e. "tcp://host:5001/" of "tcp://host:5001/Name".
		/// </summary>
		/// <param name="uri">an absolute URI</param>
		/// <returns>scheme, host and port, ending with '/'</returns>
		public static string GetChannel(string uri)
		{
			return new Uri(uri).GetLeftPart(UriPartial.Authority) + "/";
		}

		/// <summary>
		/// Gets the authority of a URI, i.e. "host:5001" of "tcp://host:5001/Name".
		/// </summary>
		/// <param name="uri">an absolute URI</param>
		/// <returns>host and port</returns>
		public static string GetAuthority(string uri)
		{
			return new Uri(uri).Authority;
		}

		/// <summary>
		/// Gets the object URI name of a URI, i.e. "Name" of "tcp://host:5001/Name".
		/// </summary>
		/// <param name="uri">an absolute URI</param>
		/// <returns>the path behind the channel</returns>
		public static string GetObjectUriName(string uri)
		{
			return new Uri(uri).GetComponents(UriComponents.Path, UriFormat.Unescaped);
		}
		#endregion

		#region Validation
		/// <summary>
		/// Determines whether a URI is absolute and names a host and an object.
		/// </summary>
		/// <param name="uri">the URI to check</param>
		/// <returns>true, if the URI can address a remote object</returns>
		public static bool IsValidUri(string uri)
		{
			Uri result;

			if ( !Uri.TryCreate(uri, UriKind.Absolute, out result) ) return false;

			return result.Host.Length > 0 && GetObjectUriName(uri).Length > 0;
		}

		/// <summary>
		/// Determines whether a name can be used as object URI name: URI names must not
		/// contain '/' or '.'.
		/// </summary>
		/// <param name="uriName">the name to check</param>
		/// <returns>true, if the name is not empty and holds neither '/' nor '.'</returns>
		public static bool IsValidObjectUriName(string uriName)
		{
			return !string.IsNullOrEmpty(uriName) && uriName.IndexOfAny(m_InvalidNameChars) < 0;
		}
		#endregion

		#region Local machine
		/// <summary>
		/// Determines whether the host of a URI is this machine: localhost, the name of the
		/// machine or one of its addresses.
		/// </summary>
		/// <param name="uri">an absolute URI</param>
		/// <returns>true, if the URI points to this machine</returns>
		public static bool IsLocalUri(string uri)
		{
			return IsLocalHost(new Uri(uri).DnsSafeHost);
		}

		/// <summary>
		/// Replaces the host of a URI with localhost, so that a local object is reached
		/// without name resolution.
		/// </summary>
		/// <param name="uri">an absolute URI</param>
		/// <returns>the URI with localhost as its host</returns>
		public static string MakeLocalhostUri(string uri)
		{
			UriBuilder ub = new UriBuilder(uri);
			ub.Host = LOCALHOST;
			return ub.ToString();
		}

		/// <summary>
		/// Gets the channel this process receives on, i.e. "tcp://host:5001/".
		/// </summary>
		/// <returns>the channel of the first registered receiving channel, or null if none is registered</returns>
		public static string GetLocalChannel()
		{
			foreach ( IChannel channel in ChannelServices.RegisteredChannels )
			{
				IChannelReceiver receiver = channel as IChannelReceiver;
				ChannelDataStore data = receiver != null ? receiver.ChannelData as ChannelDataStore : null;

				if ( data != null && data.ChannelUris != null && data.ChannelUris.Length > 0 )
				{
					return GetChannel(data.ChannelUris[0]).ToLower();
				}
			}

			return null;
		}

		/// <summary>
		/// Determines whether a URI is on the channel this process receives on: its host is
		/// this machine and its port is the one of the local channel.
		/// </summary>
		/// <param name="uri">a channel or a URI</param>
		/// <returns>true, if the URI is on the local channel</returns>
		public static bool IsLocalChannel(string uri)
		{
			string localChannel = GetLocalChannel();

			if ( localChannel == null ) return false;

			Uri u = new Uri(uri);

			return u.Port == new Uri(localChannel).Port && IsLocalHost(u.DnsSafeHost);
		}

		private static bool IsLocalHost(string host)
		{
			if ( string.Compare(host, LOCALHOST, true) == 0 ) return true;

			IPAddress address;

			if ( IPAddress.TryParse(host, out address) )
			{
				if ( IPAddress.IsLoopback(address) ) return true;

				foreach ( NetworkInterface adapter in NetworkInterface.GetAllNetworkInterfaces() )
				{
					foreach ( UnicastIPAddressInformation info in adapter.GetIPProperties().UnicastAddresses )
					{
						if ( info.Address.Equals(address) ) return true;
					}
				}

				return false;
			}

			string hostName = Dns.GetHostName();

			if ( string.Compare(host, hostName, true) == 0 ) return true;

			try
			{
				return string.Compare(host, Dns.GetHostEntry(hostName).HostName, true) == 0;
			}
			catch ( SocketException )
			{
				return false;
			}
		}
		#endregion
	}
}
