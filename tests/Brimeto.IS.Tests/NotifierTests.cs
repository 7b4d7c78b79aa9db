/*
 * Exercises the publish/subscribe notifier: a server from NotifyActivator hands each posted
 * message to the clients registered for its type, either inside this process or across a
 * TcpChannel between two application domains. A subscriber passes a NotifyCallback, which a
 * Receiver records and signals through an AutoResetEvent, so tests can wait with a timeout. The
 * remote test needs its steps in order: start the server peer before the subscriber connects,
 * post, and stop both peers before their domains are unloaded. The queue test holds its callback
 * on a gate so that posted messages pile up and the client queue's limit drops the oldest waiting
 * ones.
 */
using System;
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.Threading;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Messages;
using Brimeto.IS.Base.Time;
using Brimeto.IS.Base.Notifier;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// Publish/subscribe notification through NotifyActivator, in process and across a
	/// TcpChannel to a notify server in another application domain.
	/// </summary>
	public class NotifierTests
	{
		/// <summary>Collects the messages a callback receives.</summary>
		class Receiver
		{
			/// <summary>
			/// Synchronized because the callback can run on a thread other than the test's, which
			/// reads the list after waiting.
			/// </summary>
			public readonly ArrayList Messages = ArrayList.Synchronized(new ArrayList());
			/// <summary>
			/// An AutoResetEvent releases one WaitOne per Set, so a wait after a consumed signal
			/// blocks until the next message or the timeout.
			/// </summary>
			public readonly AutoResetEvent Received = new AutoResetEvent(false);
			public void Callback(object message)
			{
				Messages.Add(message);
				Received.Set();
			}
		}

		/// <summary>
		/// One side of the notification across a TcpChannel, in an application domain of its own
		/// (so that its channel is the domain's local channel): a notify server, or a subscriber
		/// connected to one.
		/// </summary>
		public class RemotePeer : MarshalByRefObject
		{
			INotifyServer m_Server;
			INotifyClient m_Client;
			IChannel m_Channel;
			readonly Receiver m_Receiver = new Receiver();

			public void StartServer(int port, string serverUri)
			{
				// The channel is registered before the server is created, so that this domain
				// listens on the port that the server URI names.
				m_Channel = CreateChannel("geo-notify-server", port);
				ChannelServices.RegisterChannel(m_Channel, false);
				m_Server = NotifyActivator.CreateServer(serverUri);
			}

			public void StartSubscriber(int port, string serverUri, string clientUri)
			{
				m_Channel = CreateChannel("geo-notify-subscriber", port);
				ChannelServices.RegisterChannel(m_Channel, false);
				// Connect returns the remote server for serverUri, and PostMessage through it goes
				// to that server. The client lives on this domain's channel under clientUri and is
				// registered for MTest.
				m_Server = NotifyActivator.Connect(serverUri, clientUri);
				m_Client = NotifyActivator.CreateClient(clientUri, null);
				m_Server.RegisterCallback(typeof(MTest), m_Client, new NotifyCallback(m_Receiver.Callback), false);
			}

			public void Post(string value)
			{
				m_Server.PostMessage(new MTest(value));
			}

			/// <summary>The values received so far, after waiting for the next one.</summary>
			public string[] Received()
			{
				// Waits up to ten seconds and then returns whatever has been recorded, even after
				// a timeout, so a missing message shows up as an assertion mismatch rather than a
				// hang.
				m_Receiver.Received.WaitOne(10000);
				ArrayList values = new ArrayList();
				foreach (MTest m in m_Receiver.Messages.ToArray())
					values.Add(m.TestValue);
				return (string[])values.ToArray(typeof(string));
			}

			public void Stop()
			{
				// Only a subscriber has a client; on a server peer m_Client stays null.
				if (m_Client != null)
					m_Client.Dispose();
				NotifyActivator.DisposeAll();
				// Unregistering the channel after the notifier objects are disposed frees its
				// port.
				ChannelServices.UnregisterChannel(m_Channel);
			}
		}

		static IChannel CreateChannel(string name, int port)
		{
			Hashtable props = new Hashtable();
			props["name"] = name;
			props["port"] = port;
			BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider();
			// Full lets incoming calls carry delegates and object references such as the
			// NotifyCallback; at the default Low level the binary formatter rejects them.
			server.TypeFilterLevel = TypeFilterLevel.Full;
			return new TcpChannel(props, new BinaryClientFormatterSinkProvider(), server);
		}

		[Fact]
		public void InProcessSubscribersReceiveWhatIsPostedUntilReleased()
		{
			INotifyServer server = NotifyActivator.CreateServer("tcp://localhost:19403/geo-inproc");
			// A second CreateServer with the same URI returns the existing instance.
			Assert.Same(server, NotifyActivator.CreateServer("tcp://localhost:19403/geo-inproc"));
			INotifyClient client = NotifyActivator.CreateClient("tcp://localhost:19403/geo-client", null);
			Receiver r = new Receiver();
			try
			{
				server.RegisterCallback(typeof(MTest), client, new NotifyCallback(r.Callback), false);
				MTest posted = new MTest("hello");
				server.PostMessage(posted);
				// No callback is registered for MPing, so only the MTest reaches r.
				server.PostMessage(new MPing((Brimeto.IS.Base.Identity)null));   // not subscribed
				Assert.True(r.Received.WaitOne(5000));
				MTest got = Assert.IsType<MTest>(r.Messages[0]);
				Assert.Equal("hello", got.TestValue);
				// The delivered message is a different object from the one posted.
				Assert.NotSame(posted, got);

				// A message that has already passed the client is not delivered to it again.
				MTest seen = new MTest("seen");
				seen.AddRouteEntry("tcp://localhost:19403/other");
				// Because the route already holds this client's own URI, the server skips the
				// client for this message; the Single check below relies on that.
				seen.AddRouteEntry(client.Uri());
				server.PostMessage(seen);

				server.ReleaseCallback(typeof(MTest), client, new NotifyCallback(r.Callback));
				server.PostMessage(new MTest("after release"));
				// After the release, no signal comes within 300 ms and the list still holds only
				// the first message.
				Assert.False(r.Received.WaitOne(300));
				Assert.Single(r.Messages);
			}
			finally
			{
				client.Dispose();
				NotifyActivator.DisposeServer(server, server.ComponentUri);
			}
		}

		[Fact]
		public void SubscribersReceiveMessagesOfAServerAcrossATcpChannel()
		{
			// Separate domains give each peer its own channel registration and port, and sharing
			// this domain's setup information lets them load the test assembly.
			AppDomain serverDomain = AppDomain.CreateDomain("geo-notify-server", null, AppDomain.CurrentDomain.SetupInformation);
			AppDomain subscriberDomain = AppDomain.CreateDomain("geo-notify-subscriber", null, AppDomain.CurrentDomain.SetupInformation);
			try
			{
				RemotePeer server = (RemotePeer)serverDomain.CreateInstanceAndUnwrap(typeof(RemotePeer).Assembly.FullName, typeof(RemotePeer).FullName);
				RemotePeer subscriber = (RemotePeer)subscriberDomain.CreateInstanceAndUnwrap(typeof(RemotePeer).Assembly.FullName, typeof(RemotePeer).FullName);
				// The server listens on 19402. The subscriber listens on 19401 for callbacks and
				// connects to the server URI on 19402.
				server.StartServer(19402, "tcp://localhost:19402/geo-server");
				subscriber.StartSubscriber(19401, "tcp://localhost:19402/geo-server", "tcp://localhost:19401/geo-remote-client");

				server.Post("from the other side");
				Assert.Equal(new string[] { "from the other side" }, subscriber.Received());

				// What the subscriber posts goes to the server, which hands it back to its subscribers.
				subscriber.Post("round trip");
				// Received returns everything collected so far, so the first value is still at the
				// front.
				Assert.Equal(new string[] { "from the other side", "round trip" }, subscriber.Received());

				subscriber.Stop();
				server.Stop();
			}
			finally
			{
				// Unloading happens in finally so that a failed assertion does not leave domains
				// behind with open channels.
				AppDomain.Unload(subscriberDomain);
				AppDomain.Unload(serverDomain);
			}
		}

		[Fact]
		public void AClientQueuePastItsLimitDropsItsOldestDataMessages()
		{
			// The process-wide notifier is swapped for this server and set back to the previous
			// one in finally.
			INotifyServer previous = NotifyActivator.GetProcessNotify();
			INotifyServer server = NotifyActivator.CreateServer("tcp://localhost:19407/geo-queue");
			NotifyActivator.SetProcessNotify(server);
			Identity controller = new Identity("tcp://" + System.Net.Dns.GetHostName() + ":19407/", "CentralController", "geoqueue", null, null, "ICentralController");
			TimeServer ts = new TimeServer(controller, null);      // the age of data messages is taken from it
			INotifyClient client = NotifyActivator.CreateClient("tcp://localhost:19407/geo-queue-client", null);
			ManualResetEvent gate = new ManualResetEvent(false);
			ArrayList received = ArrayList.Synchronized(new ArrayList());
			NotifyCallback callback = delegate(object m)
			{
				// Every delivery blocks here until the gate opens, so the first message stays in
				// handling while the rest queue behind it.
				gate.WaitOne();
				received.Add(((MDAPositions)m).Positions.BestVectors[0].StationID);
			};
			try
			{
				server.RegisterCallback(typeof(MDAPositions), client, callback, false);
				// Posting three more than the limit overflows the client's queue.
				int posted = AppSettingTDE.MaxMessageQueueLength + 3;
				for (int i = 0; i < posted; i++)
				{
					DAPositions positions = new DAPositions();
					DAPosition position = new DAPosition(1, new GPSTime(DateTime.UtcNow), "", 8, 8, 1.5);
					position.StationID = i;
					positions.BestVectors.Add(position);
					server.PostMessage(new MDAPositions(positions));
				}
				gate.Set();
				// Polls up to 500 × 10 ms, about 5 s, until the last posted station id has
				// arrived.
				for (int i = 0; i < 500 && (received.Count == 0 || (int)received[received.Count - 1] != posted - 1); i++)
					Thread.Sleep(10);

				// The first message was being handled; of those waiting, the oldest were dropped.
				Assert.Equal(posted - 1, (int)received[received.Count - 1]);
				// Between half and posted − 100 arrived, so at least 100 were dropped. The second
				// id being above 100 shows that the dropped ones were the oldest waiting after id
				// 0.
				Assert.InRange(received.Count, posted / 2, posted - 100);
				Assert.Equal(0, (int)received[0]);
				Assert.True((int)received[1] > 100);
			}
			finally
			{
				gate.Set();
				client.Dispose();
				ts.Dispose();
				NotifyActivator.SetProcessNotify(previous);
				NotifyActivator.DisposeServer(server, server.ComponentUri);
				Brimeto.IS.Base.Properties.IPropertyKey key = Brimeto.IS.Base.Properties.PropertyAdmin.OpenTDE("TimeServerSettings");
				// Deletes the controller's entry under TimeServerSettings so that later runs start
				// without it.
				key.Delete(controller.UriName);
				key.Close();
			}
		}
	}
}
