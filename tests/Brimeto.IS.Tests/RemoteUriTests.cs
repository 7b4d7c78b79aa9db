using System.Net;
using Brimeto.IS.Base;
using Xunit;

namespace Brimeto.IS.Tests
{
	public class RemoteUriTests
	{
		// "{host}" stands for the name of this machine.
		private static string Host(string uri)
		{
			return uri.Replace("{host}", Dns.GetHostName());
		}

		[Theory]
		[InlineData("tcp://localhost:19000/TSAService", true)]
		[InlineData("tcp://LOCALHOST:19000/TSAService", true)]
		[InlineData("tcp://127.0.0.1:19000/TSAService", true)]
		[InlineData("tcp://{host}:19000/TSAService", true)]
		[InlineData("tcp://192.0.2.17:19000/TSAService", false)]
		[InlineData("tcp://station7.example.org:19000/TSAService", false)]
		public void IsLocalUri(string uri, bool isLocal)
		{
			Assert.Equal(isLocal, RemoteUri.IsLocalUri(Host(uri)));
		}

		/// <summary>
		/// Either local form becomes localhost, with port and object name kept.
		/// </summary>
		[Theory]
		[InlineData("tcp://{host}:19000/TSAService", "tcp://localhost:19000/TSAService")]
		[InlineData("tcp://127.0.0.1:19001/ns-Receiver", "tcp://localhost:19001/ns-Receiver")]
		public void MakeLocalhostUri(string uri, string localhostUri)
		{
			Assert.Equal(localhostUri, RemoteUri.MakeLocalhostUri(Host(uri)));
		}

		/// <summary>
		/// The channel lowercases the host and keeps the trailing slash, the authority drops scheme
		/// and slash, and the object name is everything after the first slash that follows the
		/// port, so "host:5002/nc-Name" stays whole.
		/// </summary>
		[Theory]
		[InlineData("tcp://Station7:5001/Name", "tcp://station7:5001/", "station7:5001", "Name")]
		[InlineData("tcp://station7:5001/host:5002/nc-Name", "tcp://station7:5001/", "station7:5001", "host:5002/nc-Name")]
		public void UriParts(string uri, string channel, string authority, string objectUriName)
		{
			Assert.Equal(channel, RemoteUri.GetChannel(uri));
			Assert.Equal(authority, RemoteUri.GetAuthority(uri));
			Assert.Equal(objectUriName, RemoteUri.GetObjectUriName(uri));
		}

		[Theory]
		[InlineData("Name", true)]
		[InlineData("ns-Name", true)]
		[InlineData("Name.1234", false)]
		[InlineData("host:5002/Name", false)]
		[InlineData("", false)]
		[InlineData(null, false)]
		public void IsValidObjectUriName(string uriName, bool isValid)
		{
			Assert.Equal(isValid, RemoteUri.IsValidObjectUriName(uriName));
		}

		[Theory]
		[InlineData("tcp://station7:5001/Name", true)]
		[InlineData("tcp://station7:5001/", false)]
		[InlineData("Name", false)]
		[InlineData("", false)]
		public void IsValidUri(string uri, bool isValid)
		{
			Assert.Equal(isValid, RemoteUri.IsValidUri(uri));
		}
	}
}
