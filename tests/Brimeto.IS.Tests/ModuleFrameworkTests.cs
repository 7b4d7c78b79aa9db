/*
 * Each test builds its own objects and checks one part of the module framework through its public
 * calls, with no state shared between tests. The activator test compiles a small interface
 * assembly into the test base directory, queries it and deletes the file afterwards, so the file
 * exists only while that test runs. The component table test hosts a notification server and
 * client on port 19404. That is the port the identities' channel names, and the test waits for the
 * server's asynchronous notifications. The timeout connector test drives a local fake ping target
 * whose delay and failure can be set.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Messages;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Watchdog;
using Microsoft.CSharp;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// The module framework — identities, the component table and its synchronisation,
	/// the interface provider, the interface activator over the *.Interface.dll assemblies of the
	/// module directory, the timeout connector.
	/// </summary>
	public class ModuleFrameworkTests
	{
		/// <summary>
		/// Built from the host name and not an IP literal, because an identity on an IP-address
		/// channel throws UriFormatException, as the identities test expects.
		/// </summary>
		static readonly string Channel = "tcp://" + Dns.GetHostName() + ":19404/";

		/// <summary>
		/// Source of a minimal interface assembly: one empty interface, an IModuleInfo whose Name,
		/// Group and Interface the activator test checks, and a property factory reporting one
		/// type.
		/// </summary>
		const string InterfaceSource = @"
using Brimeto.IS.Base;
using Brimeto.IS.Base.Properties;
namespace GeoTestModule
{
	public interface IGeoTestModule { }
	public class Info : IModuleInfo
	{
		public bool IsClientOf(ModuleTypeDescriptor server) { return false; }
		public ModuleTypeDescriptor ModuleServer { get { return null; } }
		public ModuleTypeDescriptor ModuleClient { get { return null; } }
		public string Name { get { return ""GeoTestModule""; } }
		public System.Type Interface { get { return typeof(IGeoTestModule); } }
		public string ShortDefinition { get { return ""short""; } }
		public string LongDefinition { get { return ""long""; } }
		public int Bitmap { get { return 3; } }
		public IAlarmCondition[] AlarmConditionList { get { return null; } }
		public IAlarmCondition GetAlarmCondition(string name) { return null; }
		public string Type { get { return ""GeoType""; } }
		public string Group { get { return ""GeoGroup""; } }
		public bool ForceSameGroupAsParent { get { return false; } }
		public IModuleInfo Clone() { return new Info(); }
		public bool IsSingleton { get { return false; } }
		public SameConfigPolicy SameConfigPolicy { get { return SameConfigPolicy.AlwaysAllowed; } }
		public ProtectionCount ProtectionCountType { get { return default(ProtectionCount); } }
		public ProtectionType ProtectionFlagType { get { return default(ProtectionType); } }
	}
	public class Factory : IPropertyFactory
	{
		public IPropertiesContainer CreateContainer(string ident, IInterfaceProvider iProvider, Identity identity) { return null; }
		public string[] Type() { return new string[] { ""GeoType"" }; }
		public System.Type GetInterface() { return typeof(IGeoTestModule); }
	}
}";

		[Fact]
		public void InterfaceActivatorFindsTheModulesOfTheInterfaceAssemblies()
		{
			// The .Interface.dll suffix and the base directory are where the activator's scan
			// looks, so the compiled assembly is picked up without any registration.
			string dll = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "GeoTestModule.Interface.dll");
			// The compiled source needs System.dll and the assembly that defines IModuleInfo,
			// IPropertyFactory and the other framework types it implements.
			CompilerParameters p = new CompilerParameters(new string[] { "System.dll", typeof(IModuleInfo).Assembly.Location }, dll);
			CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(p, InterfaceSource);
			// Checked before the try block: if compilation fails there is no file for the finally
			// block to delete.
			Assert.Empty(results.Errors);
			try
			{
				// Other interface assemblies may be present, so the test only requires exactly one
				// module with this name.
				ModuleInterfaceInfo info = Assert.Single(InterfaceActivator.GetInterfaces(), i => i.Name == "GeoTestModule");
				Assert.Equal(dll, info.DllName);
				Assert.Equal("GeoGroup", info.Group);
				Assert.Equal("GeoTestModule.IGeoTestModule", InterfaceActivator.GetModuleType("GeoTestModule").FullName);
				Assert.Equal("GeoTestModule", InterfaceActivator.GetModuleInfo("GeoTestModule.IGeoTestModule").Name);
				// An interface name that no assembly declares gives null rather than an exception.
				Assert.Null(InterfaceActivator.GetModuleInfo("GeoTestModule.INone"));

				// The factory found once is cached: the next request gives the same object.
				IPropertyFactory factory = InterfaceActivator.GetPropertyFactory("GeoTestModule.IGeoTestModule");
				Assert.Equal(new string[] { "GeoType" }, factory.Type());
				Assert.Same(factory, InterfaceActivator.GetPropertyFactory("GeoTestModule.IGeoTestModule"));
				// A name no interface assembly declares has no factory (not the last one loaded).
				Assert.Null(InterfaceActivator.GetPropertyFactory("No.Such.Interface"));
			}
			finally
			{
				// Removing the assembly means each run compiles it afresh and leaves nothing for
				// later scans to find.
				File.Delete(dll);
			}
		}

		[Fact]
		public void IdentitiesNameModulesByChannelTypeAndIdent()
		{
			// The controller's channel is upper-cased so the check below shows the URI lower-cases
			// the channel part.
			Identity controller = new Identity(Channel.ToUpper(), "CentralController", "1", null, null, "ICentralController");
			Identity module = new Identity(Channel, "Geo.Module", "7", controller, controller, "IGeoModule");
			Assert.Equal(Channel.ToLower() + "Geo.Module.7", module.Uri);
			Assert.True(controller.IsController());
			Assert.True(module.IsModule());

			// An identity read back from its URI is the same identity.
			Identity parsed = new Identity(module.Uri);
			// The type name itself contains a dot, so parsing must split the ident off at the last
			// dot to get "Geo.Module" and "7".
			Assert.Equal("Geo.Module", parsed.TypeName);
			Assert.Equal("7", parsed.Ident);
			Assert.Equal(module, parsed);
			// Equal identities must hash alike, or dictionaries keyed by identity, such as the
			// interface provider's table, would miss them.
			Assert.Equal(module.GetHashCode(), parsed.GetHashCode());
			Assert.Equal(controller, module.Clone().MyParent);

			Assert.Throws<UriFormatException>(() => new Identity("tcp://127.0.0.1:19404/", "Geo", "1", null, null, "I"));
		}

		[Fact]
		public void InterfaceProviderServesLocalModulesAndCountsRemoteOnes()
		{
			Identity container = new Identity(Channel, "Container", "1", null, null, "IContainer");
			Identity local = new Identity(Channel, "Geo", "1", container, container, "IGeo");
			// The remote module differs from the local one in its ident and in its fifth argument,
			// a different container, which makes the provider treat it as remote.
			Identity remote = new Identity(Channel, "Geo", "2", container, new Identity(Channel, "Container", "2", null, null, "IContainer"), "IGeo");
			Dictionary<Identity, IModule> table = new Dictionary<Identity, IModule>();
			// The local entry maps to null, so a request for it returns that null from the table.
			table[local] = null;
			InterfaceProvider provider = new InterfaceProvider(container, table);

			Assert.Null(provider.Request("IGeo", local));
			Assert.Null(provider.GetType(local));          // local modules are not cached

			// A remote request returns a remoting transparent proxy, and a second request returns
			// the same cached proxy.
			IModule proxy = provider.Request("IGeo", remote);
			Assert.True(System.Runtime.Remoting.RemotingServices.IsTransparentProxy(proxy));
			Assert.Same(proxy, provider.Request("IGeo", remote));
			provider.Release(remote);
			// Two requests need two releases: after one release the cache entry remains, and after
			// the second it is gone.
			Assert.NotNull(provider.GetType(remote));      // still requested once
			provider.Release(remote);
			Assert.Null(provider.GetType(remote));
		}

		[Fact]
		public void ComponentTableTakesOverAndFollowsTheDecisivePartner()
		{
			Identity controller = new Identity(Channel, "CentralController", "1", null, null, "ICentralController");
			Identity container = new Identity(Channel, "Container", "1", controller, null, "IContainer");
			container.IsDecisive = true;
			Identity module = new Identity(Channel, "Geo", "1", container, container, "IGeo");
			ComponentTable partner = new ComponentTable();
			partner.AddController(controller);
			partner.AddContainer(container);
			partner.AddModule(module);
			// Adding the same module twice and adding a module as a container are both ignored, so
			// each table holds one entry.
			partner.AddModule(module);                      // only once
			partner.AddContainer(module);                   // not a container
			Assert.Single(partner.ModuleTable);
			Assert.Single(partner.ContainerTable);

			INotifyServer server = NotifyActivator.CreateServer("tcp://localhost:19404/geo-components");
			INotifyClient client = NotifyActivator.CreateClient("tcp://localhost:19404/geo-components-client", null);
			// Notifications may arrive on other threads, so the list collecting them is
			// synchronized.
			ArrayList posted = ArrayList.Synchronized(new ArrayList());
			NotifyCallback callback = delegate(object m) { posted.Add(m); };
			server.RegisterCallback(typeof(TContainerCreated), client, callback, false);
			server.RegisterCallback(typeof(TModuleCreated), client, callback, false);
			server.RegisterCallback(typeof(TModuleDestroyed), client, callback, false);
			try
			{
				// An empty table takes over the partner's table.
				ComponentTable mine = new ComponentTable();
				mine.Synchronize(partner, server, null);
				Assert.Equal(module, Assert.Single(mine.RequestModules(container)));
				Assert.Equal(container, Assert.Single(mine.RequestContainer()));
				Assert.Equal(module, mine.RequestModule("IGeo", ""));

				// A module the decisive partner no longer has is destroyed here too.
				partner.RemoveModule(module);
				mine.Synchronize(partner, server, null);
				Assert.Empty(mine.RequestModules());

				// Notifications are delivered asynchronously. This polls up to 100 × 20 ms = 2 s
				// until all three have arrived.
				for (int i = 0; i < 100 && posted.Count < 3; i++)
					Thread.Sleep(20);
				// Exactly one container-created, one module-created and one module-destroyed
				// message come from the two synchronisations.
				Assert.Equal(3, posted.Count);
				Assert.Contains(posted.ToArray(), m => m is TContainerCreated);
				Assert.Contains(posted.ToArray(), m => m is TModuleCreated && ((TModuleCreated)m).Identity.Equals(module));
				Assert.Contains(posted.ToArray(), m => m is TModuleDestroyed);
			}
			finally
			{
				// The client is disposed before its server is shut down by its component URI.
				client.Dispose();
				NotifyActivator.DisposeServer(server, server.ComponentUri);
			}
		}

		/// <summary>
		/// Fake ping target: Delay makes the answer slow, and Unreachable makes the ping throw a
		/// remoting exception after that delay.
		/// </summary>
		class PingTarget : IMonitoredObject
		{
			public int Delay;
			public bool Unreachable;
			public bool Healthy { get { return true; } }
			public bool AnswerPing()
			{
				Thread.Sleep(Delay);
				if (Unreachable)
					throw new System.Runtime.Remoting.RemotingException("unreachable");
				return true;
			}
			public void RegisterEventHandler(MessageType msgType, string uri, string key) { }
			public void ReleaseEventHandler(MessageType msgType, string uri, string key) { }
		}

		[Fact]
		public void TimeoutConnectorGivesUpOnTargetsThatDoNotAnswerInTime()
		{
			Assert.True(new TimeoutConnector(new PingTarget(), 2000).Connect());
			// The target answers after 500 ms but the timeout is 50 ms, so Connect reports no
			// answer.
			Assert.False(new TimeoutConnector(new PingTarget { Delay = 500 }, 50).Connect());
			Assert.Throws<ArgumentException>(() => new TimeoutConnector(null, 10));

			// A ping that fails is no answer, and a late answer to an earlier call does not answer the next one.
			Assert.False(new TimeoutConnector(new PingTarget { Unreachable = true }, 2000).Connect());
			TimeoutConnector slow = new TimeoutConnector(new PingTarget { Delay = 300 }, 50);
			Assert.False(slow.Connect());
			Thread.Sleep(500);
			// The first ping, sleeping 300 ms, has finished during the 500 ms wait. The new
			// Connect still fails because its own ping again takes 300 ms against a 50 ms limit.
			Assert.False(slow.Connect());
		}
	}
}
