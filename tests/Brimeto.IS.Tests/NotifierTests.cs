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
	/// Issue 8: publish/subscribe notification through NotifyActivator, in process and across a
	/// TcpChannel to a notify server in another application domain.
	/// </summary>
	public class NotifierTests
	{
		/// <summary>Collects the messages a callback receives.</summary>
		class Receiver
		{
			public readonly ArrayList Messages = ArrayList.Synchronized(new ArrayList());
			public readonly AutoResetEvent Received = new AutoResetEvent(false);
			public void Callback(object message)
			{
				Messages.Add(message);
				Received.Set();
			}
		}

		/// <summary>Hosts a notify server on its own TcpChannel in a second application domain.</summary>
		public class RemotePeer : MarshalByRefObject
		{
			INotifyServer m_Server;
			IChannel m_Channel;

			public void Start(int port, string serverUri)
			{
				m_Channel = CreateChannel("geo-notify-peer", port);
				ChannelServices.RegisterChannel(m_Channel, false);
				m_Server = NotifyActivator.CreateServer(serverUri);
			}

			public void Post(string value)
			{
				m_Server.PostMessage(new MTest(value));
			}

			public void Stop()
			{
				NotifyActivator.DisposeAll();
				ChannelServices.UnregisterChannel(m_Channel);
			}
		}

		static IChannel CreateChannel(string name, int port)
		{
			Hashtable props = new Hashtable();
			props["name"] = name;
			props["port"] = port;
			BinaryServerFormatterSinkProvider server = new BinaryServerFormatterSinkProvider();
			server.TypeFilterLevel = TypeFilterLevel.Full;
			return new TcpChannel(props, new BinaryClientFormatterSinkProvider(), server);
		}

		[Fact]
		public void InProcessSubscribersReceiveWhatIsPostedUntilReleased()
		{
			INotifyServer server = NotifyActivator.CreateServer("tcp://localhost:19403/geo-inproc");
			Assert.Same(server, NotifyActivator.CreateServer("tcp://localhost:19403/geo-inproc"));
			INotifyClient client = NotifyActivator.CreateClient("tcp://localhost:19403/geo-client", null);
			Receiver r = new Receiver();
			try
			{
				server.RegisterCallback(typeof(MTest), client, new NotifyCallback(r.Callback), false);
				MTest posted = new MTest("hello");
				server.PostMessage(posted);
				server.PostMessage(new MPing((Brimeto.IS.Base.Identity)null));   // not subscribed
				Assert.True(r.Received.WaitOne(5000));
				MTest got = Assert.IsType<MTest>(r.Messages[0]);
				Assert.Equal("hello", got.TestValue);
				Assert.NotSame(posted, got);

				// A message that has already passed the client is not delivered to it again.
				MTest seen = new MTest("seen");
				seen.AddRouteEntry("tcp://localhost:19403/other");
				seen.AddRouteEntry(client.Uri());
				server.PostMessage(seen);

				server.ReleaseCallback(typeof(MTest), client, new NotifyCallback(r.Callback));
				server.PostMessage(new MTest("after release"));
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
			AppDomain domain = AppDomain.CreateDomain("geo-notify-peer", null, AppDomain.CurrentDomain.SetupInformation);
			IChannel channel = CreateChannel("geo-notify-local", 19401);
			ChannelServices.RegisterChannel(channel, false);
			INotifyServer proxy = null;
			INotifyClient client = null;
			try
			{
				RemotePeer peer = (RemotePeer)domain.CreateInstanceAndUnwrap(typeof(RemotePeer).Assembly.FullName, typeof(RemotePeer).FullName);
				peer.Start(19402, "tcp://localhost:19402/geo-server");

				proxy = NotifyActivator.Connect("tcp://localhost:19402/geo-server", "tcp://localhost:19401/geo-remote-client");
				client = NotifyActivator.CreateClient("tcp://localhost:19401/geo-remote-client", null);
				Receiver r = new Receiver();
				proxy.RegisterCallback(typeof(MTest), client, new NotifyCallback(r.Callback), false);

				peer.Post("from the other side");
				Assert.True(r.Received.WaitOne(10000));
				Assert.Equal("from the other side", ((MTest)r.Messages[0]).TestValue);

				// What the subscriber posts goes to the server, which hands it back to its subscribers.
				proxy.PostMessage(new MTest("round trip"));
				Assert.True(r.Received.WaitOne(10000));
				Assert.Equal("round trip", ((MTest)r.Messages[1]).TestValue);

				peer.Stop();
			}
			finally
			{
				if (client != null)
					client.Dispose();
				NotifyActivator.DisposeAll();
				ChannelServices.UnregisterChannel(channel);
				AppDomain.Unload(domain);
			}
		}
			[Fact]
		public void AClientQueuePastItsLimitDropsItsOldestDataMessages()
		{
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
				gate.WaitOne();
				received.Add(((MDAPositions)m).Positions.BestVectors[0].StationID);
			};
			try
			{
				server.RegisterCallback(typeof(MDAPositions), client, callback, false);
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
				for (int i = 0; i < 500 && (received.Count == 0 || (int)received[received.Count - 1] != posted - 1); i++)
					Thread.Sleep(10);

				// The first message was being handled; of those waiting, the oldest were dropped.
				Assert.Equal(posted - 1, (int)received[received.Count - 1]);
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
				key.Delete(controller.UriName);
				key.Close();
			}
		}
	}
}
