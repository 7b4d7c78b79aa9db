/*
 * Keeps a client-side copy of the services and applications that a remote watchdog manages,
 * reached over .NET Remoting, and reduces them to one overall state. Connect builds a tcp URI,
 * gets a proxy, registers eleven message types both with the watchdog and with the local receiver,
 * loads a snapshot of properties and states, computes State, and starts a socket monitor on a pool
 * thread. Watchdog messages arrive in the EventHelper_* methods, which patch the dictionaries,
 * re-raise the public events and recompute State. Every caught socket or remoting failure sets
 * State to NoWatchdogConnection; the setter then disconnects and starts a background thread that
 * retries Connect until the state changes. Control methods forward to the watchdog, and when the
 * machine name is "localhost" they also start and stop applications in this process.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Watchdog;
using Brimeto.IS.Watchdog.Base;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Watchdog;
using System.Threading;
using System.Diagnostics;
using System.Windows.Forms;
using System.Runtime.Remoting;


namespace TSA.UI
{
	public class Config :IDisposable
	{
		/// <summary>
		/// Raised by the State setter with a null sender, only when the value actually changes.
		/// </summary>
		public event EventHandler<StateEventArgs> StateChanged;

		#region Variables
		private string m_MachineName;
		private ushort m_Port;
		private string m_Uri;
		/// <summary>
		/// Origin name passed to ErrorManager when Connect meets an exception other than a socket
		/// or remoting one.
		/// </summary>
		private string m_ErrorOriginName = "TSA Service Connection";
		/// <summary>
		/// Guards m_Services and m_ServiceStates; it is also held while removal events are raised
		/// in bulk and while handlers are removed from ServiceRemoved.
		/// </summary>
		private object m_ServiceLock = new object();
		private Dictionary<string, ServiceProperties> m_Services = new Dictionary<string, ServiceProperties>();
		private object m_AppLock = new object();
		private Dictionary<string, ProcessProperties> m_Apps = new Dictionary<string, ProcessProperties>();
		/// <summary>
		/// Keyed by the same identifiers as m_Services and m_Apps; CalcState indexes these by every
		/// enabled key, so an identifier is always added to both dictionaries together. The state
		/// objects are updated in place by the health and running-state helpers.
		/// </summary>
		private Dictionary<string, IWDObjectState> m_ServiceStates = new Dictionary<string, IWDObjectState>();
		private Dictionary<string, IWDObjectState> m_AppStates = new Dictionary<string, IWDObjectState>();
		private IWatchdog m_Watchdog = null;
		/// <summary>
		/// Serializes Connect and the release of the proxy in Disconnect.
		/// </summary>
		private object m_ConnectLock = new object();
		private WatchdogMessageReceiver m_MessageReceiver = null;
		/// <summary>
		/// Callback URI of the local receiver, handed to the watchdog at registration; m_Uri is the
		/// tag that pairs the registrations on both sides.
		/// </summary>
		private string m_RemoteMessageReceiverUri = null;
		/// <summary>
		/// Starts disconnected, so the first Connect goes ahead; the setter ignores equal values,
		/// so this initial value starts no reconnect thread.
		/// </summary>
		private OverallState m_State = OverallState.NoWatchdogConnection;
		/// <summary>
		/// The setter starts a new reconnect thread only while this is null; the thread clears it
		/// when it exits.
		/// </summary>
		private Thread m_AutoReconnectThread = null;
		/// <summary>
		/// Maps each process that StopApplication asked to close to the event its KillTimer waits
		/// on; proc_Exited signals and removes the entry.
		/// </summary>
		private Dictionary<Process, AutoResetEvent> m_Signals = new Dictionary<Process, AutoResetEvent>();

		public MailSettings MailSettings
		{
			// A socket or remoting failure yields null here without changing State; the setter
			// below has no catch, so its failures reach the caller.
			get
			{
				try
				{
					return m_Watchdog.MailSettings;
				}
				catch (SocketException)
				{
					return null;
				}
				catch (RemotingException)
				{
					return null;
				}
			}
			set
			{
			    m_Watchdog.MailSettings = value;
			}
		}

		public IWatchdog Watchdog
		{
			// Null before the first successful Connect and after Disconnect.
			get { return m_Watchdog; }
		}

		public List<string> Services
		{
			// Copies the keys under the lock, so callers can enumerate the list while watchdog
			// messages change the dictionary.
			get 
			{
				List<string> list;
				lock(m_ServiceLock)
				{
					list = new List<string>(m_Services.Keys);
				}
				return list; 
			}
		}

		public List<string> Apps
		{
			get
			{
				List<string> list;
				lock (m_AppLock)
				{
					list = new List<string>(m_Apps.Keys);
				}
				return list;
			}
		}

		/// <summary>
		/// Direct index without the lock: an unknown id throws KeyNotFoundException.
		/// </summary>
		public ServiceProperties GetServiceProperties(string id)
		{
			return m_Services[id];
		}

		public ProcessProperties GetAppProperties(string id)
		{
			return m_Apps[id];
		}

		/// <summary>
		/// The health and running-state helpers change this object in place, so a caller holding it
		/// sees later updates without asking again.
		/// </summary>
		public IWDObjectState GetServiceState(string id)
		{
			// Careful, this returns a reference
			return m_ServiceStates[id];
		}

		public IWDObjectState GetAppState(string id)
		{
			// Careful, this returns a reference
			return m_AppStates[id];
		}
		#endregion

		#region Construction, assignment, destruction
		/// <summary>
		/// Only stores the arguments; nothing connects until Connect is called.
		/// </summary>
		public Config(string machineName, ushort port, string uri, WatchdogMessageReceiver msgRecvr, string recvrUri)
		{
			m_MachineName = machineName;
			m_Port = port;
			m_Uri = uri;
			m_RemoteMessageReceiverUri = recvrUri;
			m_MessageReceiver = msgRecvr; 
		}

		public static Config Create(string machineName, ushort port, string uri, WatchdogMessageReceiver msgRecvr, string recvrUri)
		{
			return new Config(machineName, port, uri, msgRecvr, recvrUri);
		}

		/// <summary>
		/// The machine name is not written as a value; Delete passes it as the name to remove.
		/// </summary>
		public void Write(IPropertyKey key)
		{
			key.Write("Port", m_Port.ToString());
			key.Write("URI", m_Uri);
		}

		public void Delete(IPropertyKey key)
		{
			key.Delete(m_MachineName);
		}

		/// <summary>
		/// Sleeps before each attempt and tries Connect only while still disconnected. With
		/// UpdateRateSeconds_ReconnectUi of 10, attempts come 10000 ms apart. A failed attempt sets
		/// State to the value it already holds, so the setter does nothing and no second thread
		/// starts.
		/// </summary>
		private void AutoReconnect()
		{
			do
			{
				Thread.Sleep(WatchdogProperties.DefaultProperties.UpdateRateSeconds_ReconnectUi * 1000);
				if (m_State == OverallState.NoWatchdogConnection)
					Connect();
			} while (m_State == OverallState.NoWatchdogConnection);
			// Clearing this lets a later disconnection start a fresh reconnect thread.
			m_AutoReconnectThread = null;
		}

		public void Connect()
		{
			lock (m_ConnectLock)
			{
				// Does nothing when already connected, so repeated or concurrent calls connect
				// once.
				if (m_State == OverallState.NoWatchdogConnection)
					try
					{
						string uriSource = "tcp://" + m_MachineName + ":" + m_Port + "/" + m_Uri;
						// URIs that RemoteUri.IsLocalUri accepts are passed through
						// RemoteUri.MakeLocalhostUri before connecting; others are used as built.
						if (RemoteUri.IsLocalUri(uriSource))
							m_Watchdog = (IWatchdog)System.Runtime.Remoting.RemotingServices.Connect(typeof(IWatchdog), RemoteUri.MakeLocalhostUri(uriSource));
						else
							m_Watchdog = (IWatchdog)System.Runtime.Remoting.RemotingServices.Connect(typeof(IWatchdog), uriSource);
						// Handlers are registered before the snapshot loads, so messages sent
						// during the load still arrive; an add for an identifier the snapshot also
						// loaded becomes a configuration change in the add helpers.
						RegisterAtWatchdog();
						UpdateDictionaries();
						// Moving State off NoWatchdogConnection is what ends the AutoReconnect
						// loop.
						State = CalcState();
						// The monitor connects to the first address DNS returns for the machine
						// name, on the socket port the watchdog reports.
						System.Net.IPAddress remoteIP = Dns.GetHostEntry(m_MachineName).AddressList[0];
						ThreadPool.QueueUserWorkItem(MonitorSocket, new SockInfo(remoteIP, m_Watchdog.SocketPort));
					}
					catch (SocketException)
					{
						// If the failure comes after State was already computed, this change runs
						// Disconnect and starts reconnecting; if State was still disconnected,
						// nothing happens here.
						State = OverallState.NoWatchdogConnection;
					}
					catch (RemotingException)
					{
						State = OverallState.NoWatchdogConnection;
					}
					catch (Exception e)
					{
						// Anything else is reported through ErrorManager and then rethrown to the
						// caller of Connect.
						ErrorManager.FireErrorOccurred(m_ErrorOriginName, WatchdogAction.CreateConnection, null, e);
						throw;
					}
			}
		}

		/// <summary>
		/// Carries address and port to the pool thread, which takes a single state object.
		/// </summary>
		private class SockInfo
		{
			public IPAddress Address;
			public ushort Port;

			public SockInfo(IPAddress addr, ushort port)
			{
				Address = addr;
				Port = port;
			}
		}

		/// <summary>
		/// Holds a plain TCP connection open to the watchdog's socket port and blocks in Receive;
		/// any outcome, including failure to connect, marks the link lost.
		/// </summary>
		private void MonitorSocket(object state)
		{
			SockInfo info = (SockInfo)state;
			try
			{
				IPEndPoint endpoint = new IPEndPoint(info.Address, info.Port);
				Socket s = new Socket(endpoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
				s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, 0);
				s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.SendTimeout, 1000);
				s.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.KeepAlive, 30);
				s.Connect(endpoint);
				byte[] buffer = new byte[8];
				// Receive returning at all, even with zero bytes when the peer closes, means the
				// link is lost, as does the exception path.
				s.Receive(buffer, 0, buffer.Length, SocketFlags.None);
				State = OverallState.NoWatchdogConnection;
			}
			catch (Exception)
			{
				State = OverallState.NoWatchdogConnection;
			}

		}
		/// <summary>
		/// For each of the eleven message types, asks the watchdog to send that type to the
		/// receiver URI tagged with m_Uri, then routes that type and tag in the local receiver to
		/// the matching helper. Nothing is caught here, so a failure reaches Connect's handlers.
		/// </summary>
		private void RegisterAtWatchdog()
		{
			m_Watchdog.RegisterEventHandler(MessageType.ErrorOccurred, m_RemoteMessageReceiverUri, m_Uri);
			m_MessageReceiver.RegisterDelegate(MessageType.ErrorOccurred, m_Uri, EventHelper_ErrorOccurred);
			m_Watchdog.RegisterEventHandler(MessageType.ProcessAdded, m_RemoteMessageReceiverUri, m_Uri);
			m_MessageReceiver.RegisterDelegate(MessageType.ProcessAdded, m_Uri, EventHelper_ProcessAdded);
			m_Watchdog.RegisterEventHandler(MessageType.ProcessConfChanged, m_RemoteMessageReceiverUri, m_Uri);
			m_MessageReceiver.RegisterDelegate(MessageType.ProcessConfChanged, m_Uri, EventHelper_ProcessConfChanged);
			m_Watchdog.RegisterEventHandler(MessageType.ProcessHealthChanging, m_RemoteMessageReceiverUri, m_Uri);
			m_MessageReceiver.RegisterDelegate(MessageType.ProcessHealthChanging, m_Uri, EventHelper_ProcessHealthChanging);
			m_Watchdog.RegisterEventHandler(MessageType.ProcessRemoved, m_RemoteMessageReceiverUri, m_Uri);
			m_MessageReceiver.RegisterDelegate(MessageType.ProcessRemoved, m_Uri, EventHelper_ProcessRemoved);
			m_Watchdog.RegisterEventHandler(MessageType.ProcessRunningStateChanging, m_RemoteMessageReceiverUri, m_Uri);
			m_MessageReceiver.RegisterDelegate(MessageType.ProcessRunningStateChanging, m_Uri, EventHelper_ProcessRunningStateChanging);
			m_Watchdog.RegisterEventHandler(MessageType.ServiceAdded, m_RemoteMessageReceiverUri, m_Uri);
			m_MessageReceiver.RegisterDelegate(MessageType.ServiceAdded, m_Uri, EventHelper_ServiceAdded);
			m_Watchdog.RegisterEventHandler(MessageType.ServiceConfChanged, m_RemoteMessageReceiverUri, m_Uri);
			m_MessageReceiver.RegisterDelegate(MessageType.ServiceConfChanged, m_Uri, EventHelper_ServiceConfChanged);
			m_Watchdog.RegisterEventHandler(MessageType.ServiceHealthChanging, m_RemoteMessageReceiverUri, m_Uri);
			m_MessageReceiver.RegisterDelegate(MessageType.ServiceHealthChanging, m_Uri, EventHelper_ServiceHealthChanging);
			m_Watchdog.RegisterEventHandler(MessageType.ServiceRemoved, m_RemoteMessageReceiverUri, m_Uri);
			m_MessageReceiver.RegisterDelegate(MessageType.ServiceRemoved, m_Uri, EventHelper_ServiceRemoved);
			m_Watchdog.RegisterEventHandler(MessageType.ServiceRunningStateChanging, m_RemoteMessageReceiverUri, m_Uri);
			m_MessageReceiver.RegisterDelegate(MessageType.ServiceRunningStateChanging, m_Uri, EventHelper_ServiceRunningStateChanging);
		}

		/// <summary>
		/// Undoes RegisterAtWatchdog in the same order. Each remote release has its own empty
		/// catch, so an unreachable watchdog does not stop the later releases or the local
		/// ReleaseDelegate calls that follow each one.
		/// </summary>
		private void ReleaseFromWatchdog()
		{
			try
			{
				m_Watchdog.ReleaseEventHandler(MessageType.ErrorOccurred, m_RemoteMessageReceiverUri, m_Uri);
			}
			catch
			{ }
			m_MessageReceiver.ReleaseDelegate(MessageType.ErrorOccurred, m_Uri, EventHelper_ErrorOccurred);
			try
			{
				m_Watchdog.ReleaseEventHandler(MessageType.ProcessAdded, m_RemoteMessageReceiverUri, m_Uri);
			}
			catch
			{ }
			m_MessageReceiver.ReleaseDelegate(MessageType.ProcessAdded, m_Uri, EventHelper_ProcessAdded);
			try
			{
				m_Watchdog.ReleaseEventHandler(MessageType.ProcessConfChanged, m_RemoteMessageReceiverUri, m_Uri);
			}
			catch
			{ }
			m_MessageReceiver.ReleaseDelegate(MessageType.ProcessConfChanged, m_Uri, EventHelper_ProcessConfChanged);
			try
			{
				m_Watchdog.ReleaseEventHandler(MessageType.ProcessHealthChanging, m_RemoteMessageReceiverUri, m_Uri);
			}
			catch
			{ }
			m_MessageReceiver.ReleaseDelegate(MessageType.ProcessHealthChanging, m_Uri, EventHelper_ProcessHealthChanging);
			try
			{
				m_Watchdog.ReleaseEventHandler(MessageType.ProcessRemoved, m_RemoteMessageReceiverUri, m_Uri);
			}
			catch
			{ }
			m_MessageReceiver.ReleaseDelegate(MessageType.ProcessRemoved, m_Uri, EventHelper_ProcessRemoved);
			try
			{
				m_Watchdog.ReleaseEventHandler(MessageType.ProcessRunningStateChanging, m_RemoteMessageReceiverUri, m_Uri);
			}
			catch
			{ }
			m_MessageReceiver.ReleaseDelegate(MessageType.ProcessRunningStateChanging, m_Uri, EventHelper_ProcessRunningStateChanging);
			try
			{
				m_Watchdog.ReleaseEventHandler(MessageType.ServiceAdded, m_RemoteMessageReceiverUri, m_Uri);
			}
			catch
			{ }
			m_MessageReceiver.ReleaseDelegate(MessageType.ServiceAdded, m_Uri, EventHelper_ServiceAdded);
			try
			{
				m_Watchdog.ReleaseEventHandler(MessageType.ServiceConfChanged, m_RemoteMessageReceiverUri, m_Uri);
			}
			catch
			{ }
			m_MessageReceiver.ReleaseDelegate(MessageType.ServiceConfChanged, m_Uri, EventHelper_ServiceConfChanged);
			try
			{
				m_Watchdog.ReleaseEventHandler(MessageType.ServiceHealthChanging, m_RemoteMessageReceiverUri, m_Uri);
			}
			catch
			{ }
			m_MessageReceiver.ReleaseDelegate(MessageType.ServiceHealthChanging, m_Uri, EventHelper_ServiceHealthChanging);
			try
			{
				m_Watchdog.ReleaseEventHandler(MessageType.ServiceRemoved, m_RemoteMessageReceiverUri, m_Uri);
			}
			catch
			{ }
			m_MessageReceiver.ReleaseDelegate(MessageType.ServiceRemoved, m_Uri, EventHelper_ServiceRemoved);
			try
			{
				m_Watchdog.ReleaseEventHandler(MessageType.ServiceRunningStateChanging, m_RemoteMessageReceiverUri, m_Uri);
			}
			catch
			{ }
			m_MessageReceiver.ReleaseDelegate(MessageType.ServiceRunningStateChanging, m_Uri, EventHelper_ServiceRunningStateChanging);
		}

		/// <summary>
		/// For services and then applications, under the matching lock: raises a removal for every
		/// held entry, replaces both dictionaries with new ones, then fetches the list and each
		/// entry's state and raises an add event per entry. The remote calls run while the lock is
		/// held. If a call fails part-way, the entries loaded so far stay and State becomes
		/// NoWatchdogConnection.
		/// </summary>
		private void UpdateDictionaries()
		{
			lock (m_ServiceLock)
			{
				// Clear all events for removed services
				if (ServiceRemovedInternal != null)
				{
					foreach (ServiceProperties p in m_Services.Values)
						ServiceRemovedInternal(p.Identifier, new ConfEventArgs(p, null));
				}
				// Freshen the data
				m_Services = new Dictionary<string, ServiceProperties>();
				m_ServiceStates = new Dictionary<string, IWDObjectState>();
				try
				{
					List<ServiceProperties> serviceList = m_Watchdog.Services;
					foreach (ServiceProperties sp in serviceList)
					{
						m_Services.Add(sp.Identifier, sp);
						IWDObjectState state = m_Watchdog.GetServiceState(sp.Identifier);
						m_ServiceStates.Add(sp.Identifier, state);
						// Fire events for initial state
						if (ServiceAdded != null)
							ServiceAdded(sp.Identifier, new ConfEventArgs(null, sp));
					}
				}
				catch (SocketException)
				{
					State = OverallState.NoWatchdogConnection;
				}
				catch (RemotingException)
				{
					State = OverallState.NoWatchdogConnection;
				}
			}
			lock (m_AppLock)
			{
				// Clear all events for removed applications
				if (ProcessRemovedInternal != null)
				{
					foreach (ProcessProperties p in m_Apps.Values)
						ProcessRemovedInternal(p.Identifier, new ConfEventArgs(p, null));
				}
				// Freshen the data
				m_Apps = new Dictionary<string, ProcessProperties>();
				m_AppStates = new Dictionary<string, IWDObjectState>();
				try
				{
					List<ProcessProperties> processList = m_Watchdog.Processes;
					foreach (ProcessProperties pp in processList)
					{
						m_Apps.Add(pp.Identifier, pp);
						IWDObjectState state = m_Watchdog.GetProcessState(pp.Identifier);
						m_AppStates.Add(pp.Identifier, state);
						// Fire events for initial state
						if (ProcessAdded != null)
							ProcessAdded(pp.Identifier, new ConfEventArgs(null, pp));
					}
				}
				catch (SocketException)
				{
					State = OverallState.NoWatchdogConnection;
				}
				catch (RemotingException)
				{
					State = OverallState.NoWatchdogConnection;
				}
			}
		}

		/// <summary>
		/// ORs a flag into the result for each enabled entry; not running outranks unhealthy for
		/// the same entry, and disabled entries count for nothing. For example, one enabled app not
		/// running plus one enabled service running but unhealthy gives ApplicationsNotRunning |
		/// ServicesUnhealthy; with no flags added, the result is EverythingOK.
		/// </summary>
		private OverallState CalcState()
		{
			OverallState state = OverallState.Unknown;
			// Check apps
			lock (m_AppLock)
			{
				foreach (string key in m_Apps.Keys)
				{
					ProcessProperties pProps = m_Apps[key];
					if (pProps.Enabled)
					{
						// Relies on every key in m_Apps also being in m_AppStates; a missing state
						// throws KeyNotFoundException.
						IWDObjectState oState = m_AppStates[key];
						if (oState.Running == RunningState.NotRunning)
							state |= OverallState.ApplicationsNotRunning;
						else if (oState.Health == HealthState.Unhealthy)
							state |= OverallState.ApplicationsUnhealthy;
					}
				}
			}

			// Check services
			lock (m_ServiceLock)
			{
				foreach (string key in m_Services.Keys)
				{
					ServiceProperties sProps = m_Services[key];
					if (sProps.Enabled)
					{
						IWDObjectState oState = m_ServiceStates[key];
						if (oState.Running == RunningState.NotRunning)
							state |= OverallState.ServicesNotRunning;
						else if (oState.Health == HealthState.Unhealthy)
							state |= OverallState.ServicesUnhealthy;
					}
				}
			}
			if (state == OverallState.Unknown)
				state = OverallState.EverythingOK;
			return state;
		}

		public OverallState State
		{
			get
			{
				return m_State;
			}
			// m_State is set before Disconnect runs, so any failure reported while disconnecting
			// finds the state equal and returns at once. Monitor locks are re-entrant, so a
			// Disconnect reached from inside Connect can take m_ConnectLock on the same thread.
			private set
			{
				if (m_State != value)
				{
					m_State = value;
					if (value == OverallState.NoWatchdogConnection)
					{
						Disconnect();
						// Start auto reconnect...
						if (m_AutoReconnectThread == null)
						{
							ThreadStart threadStart = AutoReconnect;
							m_AutoReconnectThread = new Thread(threadStart);
							m_AutoReconnectThread.Name = "Reconnect UI to TSA Service";
							m_AutoReconnectThread.IsBackground = true;
							m_AutoReconnectThread.Start();
						}
					}
					if (StateChanged != null)
						StateChanged(null, new StateEventArgs(value));
				}
			}
		}

		/// <summary>
		/// Raises a removal for every entry, empties all four dictionaries in place, then releases
		/// the handlers and drops the proxy. It writes m_State directly, past the setter, so
		/// calling it raises no StateChanged and starts no reconnect thread; only a later Connect
		/// reconnects.
		/// </summary>
		public void Disconnect()
		{
			lock (m_ServiceLock)
			{
				if (ServiceRemovedInternal != null)
				{
					foreach (ServiceProperties p in m_Services.Values)
						ServiceRemovedInternal(p.Identifier, new ConfEventArgs(p, null));
				}
				m_ServiceStates.Clear();
				m_Services.Clear();
			}
			lock (m_AppLock)
			{
				if (ProcessRemovedInternal != null)
				{
					foreach (ProcessProperties p in m_Apps.Values)
						ProcessRemovedInternal(p.Identifier, new ConfEventArgs(p, null));
				}
				m_AppStates.Clear();
				m_Apps.Clear();
			}
			lock (m_ConnectLock)
			{
				// Disconnected, so the socket monitor's report of the closed link changes nothing.
				m_State = OverallState.NoWatchdogConnection;
				if (m_Watchdog != null)
				{
					ReleaseFromWatchdog();
					m_Watchdog = null;
				}
			}
		}

		#endregion

		#region Properties
		public string MachineName
		{
			get { return m_MachineName; }
		}

		public ushort Port
		{
			get { return m_Port; }
		}

		public string URI
		{
			get { return m_Uri; }
		}
		#endregion

		#region Event Handling

		public event EventHandler<ErrorEventArgs> ErrorOccurred;
		/// <summary>
		/// Forwards to subscribers when there are any; otherwise it shows a message box. The format
		/// puts the exception message ({3}) before the full stack trace ({2}). Failures of the box
		/// itself are swallowed.
		/// </summary>
		private void EventHelper_ErrorOccurred(object sender, ErrorEventArgs e)
		{
			if (ErrorOccurred != null)
				ErrorOccurred(sender, e);
			else
			{
				const string Caption = "TSA Error";
				const string MsgFmt = "TSA: An error occurred at \"{0}\" while taking action \"{1}\".\nException: {3}\n{2}";
				string msg = string.Format(MsgFmt, e.Origin, e.Action, EventLogger.GetFullStackTrace(e.Exception), e.Exception.Message);
				try
				{
					MessageBox.Show(msg, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				}
				catch (Exception)
				{ }
			}
		}

		public event EventHandler<ConfEventArgs> ProcessAdded;
		/// <summary>
		/// The sender is the identifier string. The state is fetched before taking the lock, so the
		/// remote call does not hold m_AppLock, and both dictionaries are written under one lock to
		/// keep them matched.
		/// </summary>
		private void EventHelper_ProcessAdded(object sender, ConfEventArgs e)
		{
			try
			{
				IWDObjectState state = m_Watchdog.GetProcessState((string)sender);
				bool fNew;
				lock (m_AppLock)
				{
					// An add for a known identifier, as one the snapshot already loaded, is
					// treated as a change and raises ProcessConfChanged instead of ProcessAdded.
					fNew = !m_Apps.ContainsKey((string)sender);
					m_Apps[(string)sender] = (ProcessProperties)e.NewProps;
					m_AppStates[(string)sender] = state;
				}
				if (fNew && ProcessAdded != null)
					ProcessAdded(sender, e);
				else if (!fNew && ProcessConfChanged != null)
					ProcessConfChanged(sender, e);
				State = CalcState();
			}
			catch (SocketException)
			{
				State = OverallState.NoWatchdogConnection;
			}
			catch (RemotingException)
			{
				State = OverallState.NoWatchdogConnection;
			}
		}

		/// <summary>
		/// Add takes no lock, but remove takes m_AppLock, so removing a handler waits while
		/// Disconnect or UpdateDictionaries is raising removals under that lock.
		/// </summary>
		private event EventHandler<ConfEventArgs> ProcessRemovedInternal;
		public event EventHandler<ConfEventArgs> ProcessRemoved
		{
			add
			{
				ProcessRemovedInternal += value;
			}
			remove
			{
				lock (m_AppLock)
				{
					ProcessRemovedInternal -= value;
				}
			}
		}
		/// <summary>
		/// Looks both entries up before locking and removes only those found. The event is raised
		/// and State recomputed even for an identifier this object never held.
		/// </summary>
		private void EventHelper_ProcessRemoved(object sender, ConfEventArgs e)
		{
			ProcessProperties props;
			m_Apps.TryGetValue((string)sender, out props);
			IWDObjectState state;
			m_AppStates.TryGetValue((string)sender, out state);
			lock (m_AppLock)
			{
				if (state != null)
					m_AppStates.Remove((string)sender);
				if (props != null)
					m_Apps.Remove((string)sender);
			}
			if (ProcessRemovedInternal != null)
				ProcessRemovedInternal(sender, e);
			State = CalcState();
		}

		public event EventHandler<ConfEventArgs> ProcessConfChanged;
		/// <summary>
		/// Copies only Enabled onto the existing properties object, which callers of
		/// GetAppProperties also hold, and refetches the state. For an unknown identifier nothing
		/// is stored, but the event still goes out.
		/// </summary>
		private void EventHelper_ProcessConfChanged(object sender, ConfEventArgs e)
		{
			ProcessProperties p;
			m_Apps.TryGetValue((string)sender, out p);
			if (p != null)
			{
				ProcessProperties newProps = (ProcessProperties)e.NewProps;
				p.Enabled = newProps.Enabled;
				IWDObjectState state = m_Watchdog.GetProcessState((string)sender);
				m_AppStates[(string)sender] = state;
			}
			if (ProcessConfChanged != null)
				ProcessConfChanged(sender, e);
			State = CalcState();
		}

		public event EventHandler<HealthEventArgs> ProcessHealthChanging;
		/// <summary>
		/// Writes into the shared state object, so references from GetAppState change as well; an
		/// unknown identifier only forwards the event.
		/// </summary>
		private void EventHelper_ProcessHealthChanging(object sender, HealthEventArgs e)
		{
			IWDObjectState state;
			m_AppStates.TryGetValue((string)sender, out state);
			if (state != null)
			{
				state.Health = e.NewState;
				state.HealthChangeReason = e.ReasonForChange;
			}
			if (ProcessHealthChanging != null)
				ProcessHealthChanging(sender, e);
			State = CalcState();
		}

		public event EventHandler<RunningEventArgs> ProcessRunningStateChanging;
		/// <summary>
		/// Updates the running state and restart time in place, as the health helper does.
		/// </summary>
		private void EventHelper_ProcessRunningStateChanging(object sender, RunningEventArgs e)
		{
			IWDObjectState state;
			m_AppStates.TryGetValue((string)sender, out state);
			if (state != null)
			{
				state.Running = e.NewState;
				state.RestartUtc = e.RestartUtc;
			}
			if (ProcessRunningStateChanging != null)
				ProcessRunningStateChanging(sender, e);
			State = CalcState();
		}

		public event EventHandler<ConfEventArgs> ServiceAdded;
		/// <summary>
		/// Same flow as the process add helper: the state is fetched outside the lock, and a known
		/// identifier is replaced and reported as a configuration change.
		/// </summary>
		private void EventHelper_ServiceAdded(object sender, ConfEventArgs e)
		{
			try
			{
				string id = (string)sender;
				IWDObjectState state = m_Watchdog.GetServiceState(id);
				bool fNew = true;
				lock (m_ServiceLock)
				{
					if (m_Services.ContainsKey(id))
					{
						m_Services[id] = (ServiceProperties)e.NewProps;
						m_ServiceStates[id] = state;
						fNew = false;
					}
					else
					{
						m_Services.Add(id, (ServiceProperties)e.NewProps);
						m_ServiceStates.Add(id, state);
					}
				}
				if (fNew)
				{
					if (ServiceAdded != null)
						ServiceAdded(sender, e);
				}
				else
				{
					if (ServiceConfChanged != null)
						ServiceConfChanged(sender, e);
				}
				State = CalcState();
			}
			catch (RemotingException)
			{
				State = OverallState.NoWatchdogConnection;
			}
			catch (SocketException)
			{
				State = OverallState.NoWatchdogConnection;
			}
		}

		private event EventHandler<ConfEventArgs> ServiceRemovedInternal;
		/// <summary>
		/// Same locking as ProcessRemoved: add takes no lock, remove waits on m_ServiceLock.
		/// </summary>
		public event EventHandler<ConfEventArgs> ServiceRemoved
		{
			add
			{
				ServiceRemovedInternal += value;
			}
			remove
			{
				lock (m_ServiceLock)
				{
					ServiceRemovedInternal -= value;
				}
			}
		}
		/// <summary>
		/// Removes whatever entries are found, then raises the event and recomputes State even when
		/// neither entry existed.
		/// </summary>
		private void EventHelper_ServiceRemoved(object sender, ConfEventArgs e)
		{
			ServiceProperties p;
			m_Services.TryGetValue((string)sender, out p);
			IWDObjectState state;
			m_ServiceStates.TryGetValue((string)sender, out state);
			lock (m_ServiceLock)
			{
				if (state != null)
					m_ServiceStates.Remove((string)sender);
				if (p != null)
					m_Services.Remove((string)sender);
			}
			if (ServiceRemovedInternal != null)
				ServiceRemovedInternal(sender, e);
			State = CalcState();
		}

		public event EventHandler<ConfEventArgs> ServiceConfChanged;
		/// <summary>
		/// Copies AutoRestart, Enabled and StartType onto the held properties object and refetches
		/// the state; other fields keep their old values.
		/// </summary>
		private void EventHelper_ServiceConfChanged(object sender, ConfEventArgs e)
		{
			ServiceProperties p;
			m_Services.TryGetValue((string)sender, out p);
			if (p != null)
			{
				ServiceProperties newProps = (ServiceProperties)e.NewProps;
				p.AutoRestart = newProps.AutoRestart;
				p.Enabled = newProps.Enabled;
				p.StartType = newProps.StartType;
				IWDObjectState state = m_Watchdog.GetServiceState((string)sender);
				m_ServiceStates[(string)sender] = state;
			}
			if (ServiceConfChanged != null)
				ServiceConfChanged(sender, e);
			State = CalcState();
		}

		public event EventHandler<HealthEventArgs> ServiceHealthChanging;
		private void EventHelper_ServiceHealthChanging(object sender, HealthEventArgs e)
		{
			IWDObjectState state;
			m_ServiceStates.TryGetValue((string)sender, out state);
			if (state != null)
			{
				state.Health = e.NewState;
				state.HealthChangeReason = e.ReasonForChange;
			}
			if (ServiceHealthChanging != null)
				ServiceHealthChanging(sender, e);
			State = CalcState();
		}

		public event EventHandler<RunningEventArgs> ServiceRunningStateChanging;
		private void EventHelper_ServiceRunningStateChanging(object sender, RunningEventArgs e)
		{
			IWDObjectState state;
			m_ServiceStates.TryGetValue((string)sender, out state);
			if (state != null)
			{
				state.Running = e.NewState;
				state.RestartUtc = e.RestartUtc;
			}
			if (ServiceRunningStateChanging != null)
				ServiceRunningStateChanging(sender, e);
			State = CalcState();
		}

		#endregion

		#region Control targets
		/// <summary>
		/// Only forwards the request. The local dictionaries change only through the event helpers,
		/// reloads and Disconnect.
		/// </summary>
		public void AddApplication(ProcessProperties props)
		{
			try
			{
				m_Watchdog.AddOrChangeProcess(props);
			}
			catch (RemotingException)
			{
				State = OverallState.NoWatchdogConnection;
			}
			catch (SocketException)
			{
				State = OverallState.NoWatchdogConnection;
			}
		}

		public void RemoveApplication(string file, string args)
		{
			try
			{
				m_Watchdog.RemoveProcess(file, args);
			}
			catch (RemotingException)
			{
				State = OverallState.NoWatchdogConnection;
			}
			catch (SocketException)
			{
				State = OverallState.NoWatchdogConnection;
			}
		}

		/// <summary>
		/// The old identifier is rebuilt as file, a space and args. For example, "app.exe" with
		/// "-v" gives "app.exe -v"; if the new properties keep that identifier they are changed in
		/// place, otherwise the old entry is removed and the new one added. Empty args give
		/// "app.exe " with a trailing space.
		/// </summary>
		public void ModifyApplication(string file, string args, ProcessProperties props)
		{
			try
			{
				if (props.Identifier == file + " " + args)
					m_Watchdog.AddOrChangeProcess(props);
				else
				{
					m_Watchdog.RemoveProcess(file, args);
					m_Watchdog.AddOrChangeProcess(props);
				}
			}
			catch (RemotingException)
			{
				State = OverallState.NoWatchdogConnection;
			}
			catch (SocketException)
			{
				State = OverallState.NoWatchdogConnection;
			}
		}


		/// <summary>
		/// Indexes m_Apps without the lock; an unknown command line throws KeyNotFoundException.
		/// </summary>
		public void StartApplication(string cmdLine)
		{
			ProcessProperties p = m_Apps[cmdLine];
			StartApplication(p);
		}

		public void StartApplication(ProcessProperties pProps)
		{
			// If the machine is not local, remote host will start the process.
			if (m_MachineName != "localhost")
				return;

			Process proc;
			// If the process is running, do nothing.
			if (!WatchdogProcess.IsProcessRunning(pProps.StartInfo.FileName, pProps.StartInfo.Arguments, out proc))
			{
				ProcessStartInfo startInfo = new ProcessStartInfo(pProps.StartInfo.FileName, pProps.StartInfo.Arguments);
				// The start runs on a pool thread, so the caller does not wait on Process.Start or
				// on the error box.
				ThreadPool.QueueUserWorkItem(StartApplication_Thread, startInfo);
			}
			else
				proc.Dispose();
		}

		/// <summary>
		/// Shows a failure in a message box on this pool thread; the Process object is disposed
		/// either way.
		/// </summary>
		private void StartApplication_Thread(object state)
		{
			Process proc = new Process();
			ProcessStartInfo startInfo = (ProcessStartInfo)state;
			proc.StartInfo = startInfo;
			try
			{
				proc.Start();
			}
			catch (Exception ex)
			{
				string msg = string.Format("Could not start application {0}.\nError message: {1}", startInfo.FileName, ex.Message);
				MessageBox.Show(msg, "Error Starting Application", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
			proc.Dispose();
		}

		public void StopApplication(string cmdLine)
		{
			// Indexes m_Apps without the lock, like StartApplication.
			ProcessProperties p = m_Apps[cmdLine];
			StopApplication(p);
		}

		public void StopApplication(ProcessProperties pProps)
		{
			// If the machine is not local, remote host will handle stopping the process
			if (m_MachineName != "localhost")
				return;

			Process proc;
			// If the process is not running, do nothing
			if (WatchdogProcess.IsProcessRunning(pProps.StartInfo.FileName, pProps.StartInfo.Arguments, out proc))
			{
				// The signal is stored and the kill timer queued before Exited is subscribed and
				// the close is requested, so proc_Exited finds the entry even if the process exits
				// at once. CloseMainWindow only asks the program to close; any kill happens in
				// KillTimer.
				AutoResetEvent signal = new AutoResetEvent(false);
				m_Signals[proc] = signal;
				StartThreadWaitingForProcessToExit(pProps.StartInfo.FileName, pProps.StartInfo.Arguments, signal);
				proc.EnableRaisingEvents = true;
				proc.Exited += new EventHandler(proc_Exited);
				proc.CloseMainWindow();
			}
		}

		/// <summary>
		/// Set can throw ObjectDisposedException when KillTimer has already timed out and closed
		/// the signal; that is ignored. The mapping is then removed and the process disposed, which
		/// is where StopApplication's Process object is released.
		/// </summary>
		private void proc_Exited(object sender, EventArgs e)
		{
			try
			{
				m_Signals[(Process)sender].Set();
			}
			catch (ObjectDisposedException)
			{
			}
			m_Signals.Remove((Process)sender);
			((Process)sender).Dispose();
		}

		private void StartThreadWaitingForProcessToExit(string file, string args, AutoResetEvent signal)
		{
			ThreadPool.QueueUserWorkItem(KillTimer, new KillProcessState(file, args, signal));
		}

		/// <summary>
		/// Carries the file, arguments and signal to KillTimer through the pool's single state
		/// argument.
		/// </summary>
		private class KillProcessState
		{
			public AutoResetEvent Signal;
			public string File;
			public string Args;
			public KillProcessState(string file, string args, AutoResetEvent signal)
			{
				File = file;
				Args = args;
				Signal = signal;
			}
		}

		/// <summary>
		/// Waits TimeoutSeconds_KillProcess for the exit signal; for example 5 gives 5000 ms. If
		/// the wait times out, it looks the process up again by file and arguments and asks the
		/// user before calling Kill. InvalidOperationException from Kill is ignored for a process
		/// that ends before the kill.
		/// </summary>
		private void KillTimer(object state)
		{
			KillProcessState s = (KillProcessState)state;
			// A signal that arrives in time only closes the event; the process itself is disposed
			// in proc_Exited.
			if (s.Signal.WaitOne(WatchdogProperties.DefaultProperties.TimeoutSeconds_KillProcess * 1000, true))
			{
				s.Signal.Close();
				return;
			}
			else
			{
				s.Signal.Close();
				Process p;
				if (WatchdogProcess.IsProcessRunning(s.File, s.Args, out p))
				{
					DialogResult result = MessageBox.Show("The program " + s.File + " did not exit.\nTerminate the process?", "Terminate Process?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1);
					if (result == DialogResult.Yes)
					{
						try
						{
							p.Kill();
						}
						catch (InvalidOperationException)
						{ }
					}
					p.Dispose();
				}
			}
		}


		/// <summary>
		/// Start, stop, restart and modify of services only forward to the watchdog; local data
		/// follows from the messages it sends back.
		/// </summary>
		public void StartService(string serviceName)
		{
			try
			{
				m_Watchdog.StartService(serviceName);
			}
			catch (RemotingException)
			{
				State = OverallState.NoWatchdogConnection;
			}
			catch (SocketException)
			{
				State = OverallState.NoWatchdogConnection;
			}
		}

		public void StopService(string serviceName)
		{
			try
			{
				m_Watchdog.StopService(serviceName);
			}
			catch (RemotingException)
			{
				State = OverallState.NoWatchdogConnection;
			}
			catch (SocketException)
			{
				State = OverallState.NoWatchdogConnection;
			}
		}

		public void RestartService(string serviceName)
		{
			try
			{
				m_Watchdog.RestartService(serviceName);
			}
			catch (RemotingException)
			{
				State = OverallState.NoWatchdogConnection;
			}
			catch (SocketException)
			{
				State = OverallState.NoWatchdogConnection;
			}
		}

		public void ModifyService(ServiceProperties props)
		{
			try
			{
				m_Watchdog.ChangeService(props);
			}
			catch (RemotingException)
			{
				State = OverallState.NoWatchdogConnection;
			}
			catch (SocketException)
			{
				State = OverallState.NoWatchdogConnection;
			}
		}
		#endregion Control targets

		#region IDisposable Members

		/// <summary>
		/// Disposal is the same as Disconnect, so it also bypasses the State setter and starts no
		/// reconnect.
		/// </summary>
		public void Dispose()
		{
			Disconnect();
		}

		#endregion

		// Specific actions
		public void RestartAll()
		{
			// On "localhost", each enabled application is asked to close and queued for a delayed
			// start; then the watchdog restarts its own targets. The local loop runs under
			// m_AppLock.
			if (m_MachineName == "localhost")
			{
				lock (m_AppLock)
				{
					foreach (ProcessProperties p in m_Apps.Values)
					{
						if (p.Enabled)
						{
							StopApplication(p);
							ThreadPool.QueueUserWorkItem(RestartApplication, p);
						}
					}
				}
			}
			try
			{
				m_Watchdog.RestartAll();
			}
			catch (SocketException)
			{
				State = OverallState.NoWatchdogConnection;
			}
			catch (RemotingException)
			{
				State = OverallState.NoWatchdogConnection;
			}
		}

		/// <summary>
		/// Sleeps TimeoutSeconds_Restart (for example 3 gives 3000 ms) so the close can finish;
		/// StartApplication skips the start if the process is still running.
		/// </summary>
		private void RestartApplication(object state)
		{
			ProcessProperties p = (ProcessProperties)state;
			Thread.Sleep(WatchdogProperties.DefaultProperties.TimeoutSeconds_Restart * 1000);
			StartApplication(p);
		}

		public void StartAll()
		{
			// Local starts happen before the watchdog's StartAll and only on "localhost";
			// StartApplication skips processes that are already running.
			if (m_MachineName == "localhost")
			{
				lock (m_AppLock)
				{
					foreach (ProcessProperties p in m_Apps.Values)
					{
						if (p.Enabled)
							StartApplication(p);
					}
				}
			}
			try
			{
				m_Watchdog.StartAll();
			}
			catch (SocketException)
			{
				State = OverallState.NoWatchdogConnection;
			}
			catch (RemotingException)
			{
				State = OverallState.NoWatchdogConnection;
			}
		}

		public void StopAll()
		{
			// Local applications are asked to close first; then services set to restart
			// automatically are listed for the user before the watchdog stops everything.
			if (m_MachineName == "localhost")
			{
				lock (m_AppLock)
				{
					foreach (ProcessProperties p in m_Apps.Values)
					{
						if (p.Enabled)
							StopApplication(p);
					}
				}
			}
			try
			{
				List<string> restartList = new List<string>();
				foreach (string key in m_Services.Keys)
				{
					ServiceProperties p = m_Services[key];
					if (p.AutoRestart)
						restartList.Add(key);
				}
				if (restartList.Count > 0)
				{
					string[] displayNames = new string[restartList.Count];
					int i = 0;
					foreach (string key in restartList)
						displayNames[i++] = m_Services[key].DisplayName;
					string line = string.Join("\n", displayNames);
					// Button2 makes No the default, and No turns off automatic restart for all the
					// listed services.
					DialogResult result = MessageBox.Show(string.Format("The following services are configured to restart automatically.\n\n{0}\n\n- Click Yes to keep this setting.\n- Click No to switch off automatic restart.", line), "Keep Automatic Restart?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
					if (result == DialogResult.No)
					{
						foreach (string key in restartList)
						{
							ServiceProperties p = m_Services[key];
							// Changes the shared properties object before sending it.
							// ModifyService catches its own socket and remoting failures, so
							// StopAll still goes on to the watchdog's StopAll.
							p.AutoRestart = false;
							ModifyService(p);
						}
					}
				}
				m_Watchdog.StopAll();
			}
			catch (SocketException)
			{
				State = OverallState.NoWatchdogConnection;
			}
			catch (RemotingException)
			{
				State = OverallState.NoWatchdogConnection;
			}
		}
	}
}
