/*
 * Runs .NET Remoting calls through a TCP channel whose client chain is formatter then zipping sink
 * and whose server chain is zipping sink then formatter. It checks the ByteCounter statistics,
 * receiver registration in RemoteMessageSender, RemoteObjects publishing and the ErrorManager
 * event. ZippingChannelFixture registers that channel once for the "Zipping channel" collection
 * and unregisters it at the end. ZippingClientSink.DoZip and IsUiProcess are static, so each test
 * that changes them resets them to false and true in a finally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Serialization.Formatters;
using Brimeto.IS.Base;
using Brimeto.IS.Base.CustomSinks;
using Brimeto.IS.Base.Watchdog;
using Brimeto.IS.Base.ZippingSinks;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using Xunit;
using ErrorEventArgs = Brimeto.IS.Base.Watchdog.ErrorEventArgs;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// Registers, for the tests of the collection, one TcpChannel on loopback built as
	/// MainForm.ConfigureRemoting and Watchdog.Start build theirs: the zipping client sink
	/// behind the binary formatter, the zipping server sink in front of it.
	/// </summary>
	public sealed class ZippingChannelFixture : IDisposable
	{
		/// <summary>
		/// Fixed port used by every fixture URI; the local-channel test uses the next port as one
		/// that is not local.
		/// </summary>
		public const int Port = 19150;

		/// <summary>
		/// Kept so Dispose unregisters exactly the channel this fixture added.
		/// </summary>
		private readonly TcpChannel m_Channel;

		public ZippingChannelFixture()
		{
			Hashtable propsClientSink = new Hashtable();
			propsClientSink.Add("customSinkType", "Brimeto.IS.Base.ZippingSinks.ZippingClientSink, Brimeto.IS.Base");
			ArrayList providerData = new ArrayList();
			// The provider creates the sink class named by the assembly-qualified "customSinkType"
			// value.
			CustomClientSinkProvider clientSinkProvider = new CustomClientSinkProvider(propsClientSink, providerData);

			BinaryClientFormatterSinkProvider formatterSinkProvider = new BinaryClientFormatterSinkProvider();
			// Messages are serialized first, and the zipping sink gets the resulting bytes before
			// the transport does.
			formatterSinkProvider.Next = clientSinkProvider;

			Hashtable propsServerSink = new Hashtable();
			propsServerSink.Add("customSinkType", "Brimeto.IS.Base.ZippingSinks.ZippingServerSink, Brimeto.IS.Base");
			CustomServerSinkProvider serverSinkProvider = new CustomServerSinkProvider(propsServerSink, providerData);

			BinaryServerFormatterSinkProvider sinkProvider = new BinaryServerFormatterSinkProvider();
			// Full lets the server formatter accept any serializable type in a request; the
			// default Low level refuses some, such as object references passed as arguments.
			sinkProvider.TypeFilterLevel = TypeFilterLevel.Full;
			// Incoming bytes pass the zipping sink first, so they are unzipped before the
			// formatter deserializes them.
			serverSinkProvider.Next = sinkProvider;

			Hashtable props = new Hashtable();
			props.Add("port", Port);
			// With false the channel names this machine by host name rather than IP address in the
			// URIs it publishes.
			props.Add("useIpAddress", false);
			// Only the tests add a channel name, so that no other test's channel named "tcp" clashes.
			props.Add("name", "remoting-tests");

			// Remoting registers a client channel "tcp" of its own (no zipping sinks) when an earlier test called
			// out without a channel; calls would go through it instead of this one.
			IChannel leftover = ChannelServices.GetChannel("tcp");
			if (leftover != null)
				ChannelServices.UnregisterChannel(leftover);
			m_Channel = new TcpChannel(props, formatterSinkProvider, serverSinkProvider);
			ChannelServices.RegisterChannel(m_Channel, false);
		}

		public static string Uri(string host, string name)
		{
			return "tcp://" + host + ":" + Port + "/" + name;
		}

		public void Dispose()
		{
			ChannelServices.UnregisterChannel(m_Channel);
		}
	}

	/// <summary>
	/// xUnit gives every class marked with this collection the same fixture instance and does not
	/// run their tests in parallel with each other.
	/// </summary>
	[CollectionDefinition("Zipping channel")]
	public class ZippingChannelCollection : ICollectionFixture<ZippingChannelFixture>
	{
	}

	/// <summary>
	/// A MarshalByRefObject, so calls on a proxy go through the channel; Twice returns double the
	/// text, making the response about twice the request.
	/// </summary>
	public class Echo : MarshalByRefObject
	{
		public string Twice(string text)
		{
			return text + text;
		}
	}

	/// <summary>
	/// Records the calls it gets.
	/// </summary>
	public class RecordingReceiver : RemoteMessageReceiver
	{
		/// <summary>
		/// Each entry holds the message type, the key and the event args; the lock is there because
		/// remoting delivers calls on channel threads.
		/// </summary>
		public readonly List<object[]> Calls = new List<object[]>();

		public override void Call(object sender, EventArgs e, MessageType msgType, string key)
		{
			lock ( Calls ) Calls.Add(new object[] { msgType, key, e });
		}
	}

	[Collection("Zipping channel")]
	public class ZippingRemotingTests
	{
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void CallThroughZippingSinks(bool doZip)
		{
			Echo echo = new Echo();
			// The name carries doZip so that the two theory cases publish under different names.
			RemotingServices.Marshal(echo, "echo-zip-" + doZip, typeof(Echo));
			ByteCounterValues v = ByteCounter.Values;
			long clientOut = v.ClientCountOut, clientOutZipped = v.ClientCountOutZipped, serverIn = v.ServerCountIn;
			long serverOutZipped = v.ServerCountOutZipped, clientIn = v.ClientCountIn, clientInZipped = v.ClientCountInZipped;
			// 20000 equal characters compress to far under a tenth, which the bounds below rely
			// on.
			string text = new string('x', 20000);
			try
			{
				ZippingClientSink.DoZip = doZip;
				Echo proxy = ( Echo ) RemotingServices.Connect(typeof(Echo), ZippingChannelFixture.Uri("localhost", "echo-zip-" + doZip));

				Assert.Equal(text + text, proxy.Twice(text));
			}
			finally
			{
				ZippingClientSink.DoZip = false;
				RemotingServices.Disconnect(echo);
			}

			// ClientCountOut and ServerCountIn count the request before zipping and after
			// unzipping, so they agree in both cases and exceed the 20000 characters; bytes on the
			// wire show only in the Zipped counters.
			long sent = v.ClientCountOut - clientOut;
			Assert.True(sent > text.Length);
			Assert.Equal(sent, v.ServerCountIn - serverIn);
			// The answer holds the text twice, so more than 40000 bytes come back.
			Assert.True(v.ClientCountIn - clientIn > 2 * text.Length);
			if ( doZip )
			{
				// The request is zipped, and the server zips its answer to a zipped request.
				Assert.InRange(v.ClientCountOutZipped - clientOutZipped, 1, sent / 10);
				// The answer of more than 40000 bytes must zip to at most 2000.
				Assert.InRange(v.ServerCountOutZipped - serverOutZipped, 1, text.Length / 10);
				// What the server writes zipped is exactly what the client reads zipped.
				Assert.Equal(v.ServerCountOutZipped - serverOutZipped, v.ClientCountInZipped - clientInZipped);
			}
			else
			{
				// Without zipping no Zipped counter moves, so the server does not zip its answer
				// to an unzipped request.
				Assert.Equal(clientOutZipped, v.ClientCountOutZipped);
				Assert.Equal(serverOutZipped, v.ServerCountOutZipped);
				Assert.Equal(clientInZipped, v.ClientCountInZipped);
			}
		}

		[Fact]
		public void ServiceZipsCallsToHostThatSentZippedRequests()
		{
			Echo echo = new Echo();
			RemotingServices.Marshal(echo, "echo-service", typeof(Echo));
			ByteCounterValues v = ByteCounter.Values;
			Echo proxy = ( Echo ) RemotingServices.Connect(typeof(Echo), ZippingChannelFixture.Uri("localhost", "echo-service"));
			string text = new string('y', 20000);
			try
			{
				// A UI that zips: the server sink notes that requests from this host come zipped.
				ZippingClientSink.DoZip = true;
				proxy.Twice("a");
				ZippingClientSink.DoZip = false;

				// The service (not the UI) zips its own calls to such a host.
				ZippingClientSink.IsUiProcess = false;
				// Only the second call's counts are compared, after both switches have changed.
				long clientOut = v.ClientCountOut, clientOutZipped = v.ClientCountOutZipped;
				Assert.Equal(text + text, proxy.Twice(text));
				// The service-side call is zipped to at most a tenth although DoZip is off.
				Assert.InRange(v.ClientCountOutZipped - clientOutZipped, 1, ( v.ClientCountOut - clientOut ) / 10);
			}
			finally
			{
				ZippingClientSink.DoZip = false;
				ZippingClientSink.IsUiProcess = true;
				RemotingServices.Disconnect(echo);
			}
		}

		[Fact]
		public void RemoteObjectsPublishOnLocalChannel()
		{
			// Enabled is expected once the fixture's channel exists; the local channel ends with
			// its port and a slash, so appending an object name gives a full URI.
			Assert.True(RemoteObjects.Enabled);
			Assert.EndsWith(":" + ZippingChannelFixture.Port + "/", RemoteUri.GetLocalChannel());
			Assert.True(RemoteUri.IsLocalChannel(ZippingChannelFixture.Uri("localhost", "x")));
			Assert.False(RemoteUri.IsLocalChannel("tcp://localhost:" + ( ZippingChannelFixture.Port + 1 ) + "/x"));

			Echo echo = new Echo();
			RemoteObjects.Marshal(echo, "echo-published", typeof(Echo));
			Echo proxy = ( Echo ) RemotingServices.Connect(typeof(Echo), RemoteUri.GetLocalChannel() + "echo-published");
			Assert.Equal("abab", proxy.Twice("ab"));

			RemoteObjects.Disconnect(echo);
			// Once disconnected the name is no longer served, so the proxy's call throws.
			Assert.Throws<RemotingException>(() => proxy.Twice("ab"));
		}

		[Fact]
		public void HealthMessageReachesRegisteredReceiverUntilReleased()
		{
			RecordingReceiver receiver = new RecordingReceiver();
			RemotingServices.Marshal(receiver, "health-receiver", typeof(RecordingReceiver));
			try
			{
				// Registered under the machine's name, as a watchdog registers; the sender calls it through localhost.
				string uri = ZippingChannelFixture.Uri(System.Net.Dns.GetHostName(), "health-receiver");
				RemoteMessageSender sender = new RemoteMessageSender(new TimeSpan(30, 0, 0, 0), 500);
				// The receiver is registered only for MonitoredObjectHealthChanging, with key
				// "service-1".
				sender.RegisterEventHandler(MessageType.MonitoredObjectHealthChanging, uri, "service-1");

				sender.SendMessageToReceiver(MessageType.ServiceHealthChanging, null, new HealthEventArgs(HealthState.Unhealthy));
				Assert.Empty(receiver.Calls);

				sender.SendMessageToReceiver(MessageType.MonitoredObjectHealthChanging, null, new HealthEventArgs(HealthState.Healthy, HealthState.Unhealthy, HealthChangeReasons.NoConnection));
				// The key given at registration comes back as the call's key, and the args arrive
				// with all three fields intact.
				object[] call = Assert.Single(receiver.Calls);
				Assert.Equal(MessageType.MonitoredObjectHealthChanging, call[0]);
				Assert.Equal("service-1", call[1]);
				HealthEventArgs e = Assert.IsType<HealthEventArgs>(call[2]);
				Assert.Equal(HealthState.Healthy, e.NewState);
				Assert.Equal(HealthState.Unhealthy, e.OldState);
				Assert.Equal(HealthChangeReasons.NoConnection, e.ReasonForChange);

				sender.ReleaseEventHandler(MessageType.MonitoredObjectHealthChanging, uri, "service-1");
				sender.SendMessageToReceiver(MessageType.MonitoredObjectHealthChanging, null, new HealthEventArgs(HealthState.Unhealthy));
				// After release the next message is not delivered, so the count stays at one.
				Assert.Single(receiver.Calls);
			}
			finally
			{
				RemotingServices.Disconnect(receiver);
			}
		}

		[Theory]
		[InlineData(1, true, false)]
		[InlineData(2, false, false)]
		[InlineData(1, true, true)]
		public void UnreachableReceiverIsDroppedAfterMoreFailuresThanAllowed(int failures, bool stillRegistered, bool withTimeout)
		{
			// The name carries both theory values so each case uses its own object URI.
			string name = "late-receiver-" + failures + withTimeout;
			// With a timeout of 30 days, as the monitored objects have, one failure of a new receiver is within it.
			RemoteMessageSender sender = withTimeout ? new RemoteMessageSender(new TimeSpan(30, 0, 0, 0), 1) : new RemoteMessageSender(1);
			sender.RegisterEventHandler(MessageType.ServiceHealthChanging, ZippingChannelFixture.Uri("localhost", name), "service-2");
			// The receiver is not yet marshaled here, so each of these sends fails.
			for ( int i = 0; i < failures; i++ )
			{
				sender.SendMessageToReceiver(MessageType.ServiceHealthChanging, null, new HealthEventArgs(HealthState.Unhealthy));
			}

			RecordingReceiver receiver = new RecordingReceiver();
			RemotingServices.Marshal(receiver, name, typeof(RecordingReceiver));
			try
			{
				sender.SendMessageToReceiver(MessageType.ServiceHealthChanging, null, new HealthEventArgs(HealthState.Healthy));
				// Per the cases, a sender built with 1 keeps the receiver after one failure and
				// drops it after two; with the 30-day timeout, one failure also keeps it.
				Assert.Equal(stillRegistered ? 1 : 0, receiver.Calls.Count);
			}
			finally
			{
				RemotingServices.Disconnect(receiver);
			}
		}
	}

	public class ZippingSinkTests
	{
		/// <summary>
		/// Stands in for the transport: keeps the request bytes and sends them back as the response.
		/// </summary>
		private class LoopbackTransportProvider : IClientChannelSinkProvider, IClientChannelSink
		{
			/// <summary>
			/// Holds the last request exactly as the zipping sink wrote it, leading bytes included.
			/// </summary>
			public byte[] Request;

			public IClientChannelSinkProvider Next { get { return null; } set { } }
			/// <summary>
			/// CreateSink returns the object itself, so it becomes the zipping sink's next sink.
			/// </summary>
			public IClientChannelSink CreateSink(IChannelSender channel, string url, object remoteChannelData) { return this; }
			public IDictionary Properties { get { return null; } }
			public IClientChannelSink NextChannelSink { get { return null; } }

			public void ProcessMessage(IMessage msg, ITransportHeaders requestHeaders, Stream requestStream, out ITransportHeaders responseHeaders, out Stream responseStream)
			{
				MemoryStream mem = new MemoryStream();
				requestStream.CopyTo(mem);
				Request = mem.ToArray();
				responseHeaders = new TransportHeaders();
				// The request bytes come back unchanged as the response, so the zipping sink must
				// decode its own output.
				responseStream = new MemoryStream(Request);
			}

			public void AsyncProcessRequest(IClientChannelSinkStack sinkStack, IMessage msg, ITransportHeaders headers, Stream stream) { throw new NotSupportedException(); }
			public void AsyncProcessResponse(IClientResponseChannelSinkStack sinkStack, object state, ITransportHeaders headers, Stream stream) { throw new NotSupportedException(); }
			public Stream GetRequestStream(IMessage msg, ITransportHeaders headers) { return null; }
		}

		/// <summary>
		/// Each case expects its own two leading bytes before the body; with zipping the body is
		/// zlib data that InflaterInputStream restores.
		/// </summary>
		[Theory]
		[InlineData(false, 0x00, 0xdd)]
		[InlineData(true, 0xd0, 0x0d)]
		public void RequestCarriesMarkerAndResponseComesBackUnzipped(bool doZip, byte marker1, byte marker2)
		{
			Hashtable props = new Hashtable();
			props.Add("customSinkType", "Brimeto.IS.Base.ZippingSinks.ZippingClientSink, Brimeto.IS.Base");
			CustomClientSinkProvider provider = new CustomClientSinkProvider(props, new ArrayList());
			LoopbackTransportProvider transport = new LoopbackTransportProvider();
			provider.Next = transport;
			IClientChannelSink sink = provider.CreateSink(null, "tcp://localhost:1/x", null);
			byte[] payload = new byte[4000];
			// The pattern repeats every 7 bytes, so the 4000 bytes zip to under 400.
			for ( int i = 0; i < payload.Length; i++ ) payload[i] = ( byte ) ( i % 7 );

			ITransportHeaders responseHeaders;
			Stream responseStream;
			try
			{
				ZippingClientSink.DoZip = doZip;
				sink.ProcessMessage(null, new TransportHeaders(), new MemoryStream(payload), out responseHeaders, out responseStream);
			}
			finally
			{
				ZippingClientSink.DoZip = false;
			}

			Assert.Equal(new byte[] { marker1, marker2 }, new byte[] { transport.Request[0], transport.Request[1] });
			byte[] body = new byte[transport.Request.Length - 2];
			Array.Copy(transport.Request, 2, body, 0, body.Length);
			if ( doZip )
			{
				Assert.True(body.Length < payload.Length / 10);
				MemoryStream inflated = new MemoryStream();
				new InflaterInputStream(new MemoryStream(body)).CopyTo(inflated);
				body = inflated.ToArray();
			}
			Assert.Equal(payload, body);
			MemoryStream response = new MemoryStream();
			responseStream.CopyTo(response);
			// In both cases the response stream yields the original payload.
			Assert.Equal(payload, response.ToArray());
		}
	}

	public class ErrorManagerTests
	{
		[Fact]
		public void FireErrorOccurredRaisesErrorOccurred()
		{
			List<ErrorEventArgs> raised = new List<ErrorEventArgs>();
			EventHandler<ErrorEventArgs> handler = (sender, e) => raised.Add(e);
			InvalidOperationException ex = new InvalidOperationException("failed");
			ErrorManager.ErrorOccurred += handler;
			try
			{
				ErrorManager.FireErrorOccurred("TSA service", WatchdogAction.StartService, "Error_Key", ex);
			}
			finally
			{
				// ErrorOccurred is static, so the handler is removed even if the call throws;
				// otherwise later tests would still feed it.
				ErrorManager.ErrorOccurred -= handler;
			}

			ErrorEventArgs args = Assert.Single(raised);
			Assert.Equal("TSA service", args.Origin);
			Assert.Equal(WatchdogAction.StartService, args.Action);
			Assert.Equal("Error_Key", args.ErrorKey);
			Assert.Same(ex, args.Exception);
		}
	}
}
