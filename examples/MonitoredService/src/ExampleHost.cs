using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using System.ServiceProcess;
using Brimeto.IS.Base;
using Brimeto.IS.Base.CustomSinks;
using Microsoft.Win32;

namespace Brimeto.IS.Example.MonitoredService
{
	/// <summary>
	/// The example service: publishes an ExampleObject over remoting with the zipping sinks and
	/// writes its URI under the runtime URI key, where the watchdog reads it.
	/// </summary>
	public class ExampleHost : ServiceBase
	{
		#region Member variables
		/// <summary>Service name; it starts with one of the watchdog's prefixes.</summary>
		public const string ExampleServiceName = "BrimetoExample";

		/// <summary>The published object.</summary>
		ExampleObject m_ExampleObject;

		/// <summary>The remoting channel.</summary>
		TcpChannel m_Channel;
		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public ExampleHost()
		{
			ServiceName = ExampleServiceName;
			CanStop = true;
		}

		protected override void OnStart(string[] args)
		{
			Hashtable propsClientSink = new Hashtable();
			propsClientSink.Add("customSinkType", "Brimeto.IS.Base.ZippingSinks.ZippingClientSink, Brimeto.IS.Base");
			ArrayList providerData = new ArrayList();
			BinaryClientFormatterSinkProvider formatterSinkProvider = new BinaryClientFormatterSinkProvider();
			formatterSinkProvider.Next = new CustomClientSinkProvider(propsClientSink, providerData);

			Hashtable propsServerSink = new Hashtable();
			propsServerSink.Add("customSinkType", "Brimeto.IS.Base.ZippingSinks.ZippingServerSink, Brimeto.IS.Base");
			CustomServerSinkProvider serverSinkProvider = new CustomServerSinkProvider(propsServerSink, providerData);
			BinaryServerFormatterSinkProvider sinkProvider = new BinaryServerFormatterSinkProvider();
			sinkProvider.TypeFilterLevel = TypeFilterLevel.Low;
			serverSinkProvider.Next = sinkProvider;

			// Port 0: any free port; the URI written below tells the watchdog which one.
			Hashtable props = new Hashtable();
			props.Add("port", 0);
			props.Add("useIpAddress", false);
			m_Channel = new TcpChannel(props, formatterSinkProvider, serverSinkProvider);
			ChannelServices.RegisterChannel(m_Channel, false);

			m_ExampleObject = new ExampleObject(ServiceName);
			RemotingServices.Marshal(m_ExampleObject, ServiceName, typeof(IMonitoredObject));

			// The runtime URI key is a full path below HKEY_LOCAL_MACHINE; the watchdog reads the value named by the service name.
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(AppSettingTDE.UriRuntimeStorageKey))
			{
				key.SetValue(ServiceName, m_Channel.GetUrlsForUri(ServiceName)[0]);
			}
		}

		protected override void OnStop()
		{
			using (RegistryKey key = Registry.LocalMachine.CreateSubKey(AppSettingTDE.UriRuntimeStorageKey))
			{
				key.DeleteValue(ServiceName, false);
			}

			RemotingServices.Disconnect(m_ExampleObject);
			m_ExampleObject.Dispose();
			ChannelServices.UnregisterChannel(m_Channel);
		}
	}
}
