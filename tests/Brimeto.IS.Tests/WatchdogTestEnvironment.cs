using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.ServiceProcess;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Brimeto.IS.Base;
using Brimeto.IS.Base.CustomSinks;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.Watchdog;
using Brimeto.IS.Watchdog;
using Brimeto.IS.Watchdog.Base;
using Brimeto.IS.Watchdog.Service;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// What the watchdog tests share: a private service database (the stand-in's TSA_SERVICE_DATABASE), short poll and
	/// scan intervals in the watchdog's store, TSAService.config pointed at a test port, the service started through
	/// WatchdogHost.OnStart and stopped through OnStop, a message receiver registered at it, the event log caught,
	/// and test services (a tiny program that only calls ServiceBase.Run) installed in the database.
	/// Everything is put back in Dispose.
	/// </summary>
	public class WatchdogTestEnvironment : IDisposable
	{
		public static readonly string AppBase = AppDomain.CurrentDomain.BaseDirectory;
		public static readonly string Folder = Path.Combine(Path.GetTempPath(), "tsa-wdtests-" + Process.GetCurrentProcess().Id);
		private static int s_NextPort = 19200 + Process.GetCurrentProcess().Id % 99;
		private static string s_ServiceExe;

		private readonly string m_ConfigPath = Path.Combine(AppBase, "TSAService.config");
		private readonly string m_ConfigBackup;
		private readonly WatchdogProperties m_SavedProps;
		private readonly MailSettings m_SavedMail;
		private readonly List<string> m_Services = new List<string>();
		private readonly List<string[]> m_Log = new List<string[]>();
		private TestHost m_Host;

		/// <summary>
		/// Set by a test whose service polls a monitored object: a ping under way when the service stops may still
		/// make a call, for which Mono would register a "tcp" client channel without the zipping sinks.
		/// </summary>
		public bool Polling;

		public int Port;
		public IWatchdog Watchdog;
		public Receiver Receiver;

		public WatchdogTestEnvironment()
		{
			if (!Directory.Exists(Folder))
			{
				Directory.CreateDirectory(Folder);
				AppDomain.CurrentDomain.DomainUnload += delegate { try { Directory.Delete(Folder, true); } catch (Exception) { } };
			}
			Environment.SetEnvironmentVariable("TSA_SERVICE_DATABASE", Folder);
			m_ConfigBackup = File.ReadAllText(m_ConfigPath);

			m_SavedProps = WatchdogProperties.DefaultProperties;
			WatchdogProperties props = WatchdogProperties.DefaultProperties;
			props.UpdateRateSeconds_ScanServices = 1;
			props.UpdateRateSeconds_ServiceRunning = 1;
			props.UpdateRateSeconds_ProcessRunning = 1;
			props.UpdateRateSeconds_HealthConnect = 1;
			props.UpdateRateSeconds_PollResponsiveness = 1;
			props.TimeoutSeconds_PollResponsiveness = 1;
			props.FailThreshold_ConsecutivePolls = 2;
			props.TimeoutSeconds_Restart = 1;
			props.TimeoutSeconds_StopService = 2;
			props.DefaultValue_AutoRestart = false;
			props.Write();
			IPropertyKey root = WatchdogProperties.WatchdogRootKey;
			m_SavedMail = MailSettings.Read(root);
			MailSettings.Write(root, null);
			root.Close();

			EventLogger.AddLoggerFirst(EventLogger.CreateEventLoggerCallback(OnLog));
			// A client-only "tcp" channel that Mono registers on demand after other tests' calls would keep the
			// service from registering its own "tcp" channel (and would carry calls without the zipping sinks).
			DropTcpChannel();
			RegisterFallbackChannel();
		}

		/// <summary>
		/// A client channel of the lowest priority, kept for the whole run: a call that a thread of a stopped service
		/// still makes goes through it, instead of through a "tcp" channel Mono would register on demand ahead of
		/// the channels later tests register.
		/// </summary>
		private static void RegisterFallbackChannel()
		{
			if (ChannelServices.GetChannel("wdtest-fallback") != null)
				return;
			Hashtable props = new Hashtable();
			props.Add("name", "wdtest-fallback");
			props.Add("priority", "-100");
			ChannelServices.RegisterChannel(new TcpClientChannel(props, null), false);
		}

		private static void DropTcpChannel()
		{
			IChannel channel = ChannelServices.GetChannel("tcp");
			if (channel != null)
				ChannelServices.UnregisterChannel(channel);
		}

		/// <summary>
		/// The next port of the range 19201-19299 that is free (another run of these tests may hold some).
		/// </summary>
		public static int NextPort()
		{
			while (true)
			{
				int port = 19201 + (Interlocked.Increment(ref s_NextPort) - 19201) % 99;
				try
				{
					TcpListener probe = new TcpListener(IPAddress.Any, port);
					probe.Start();
					probe.Stop();
					return port;
				}
				catch (SocketException)
				{
				}
			}
		}

		/// <summary>
		/// Points TSAService.config at a new port and starts the service as its host does.
		/// </summary>
		public void StartService()
		{
			// Remoting registers a client channel "tcp" of its own when an earlier test called out without one.
			DropTcpChannel();
			Port = NextPort();
			WriteConfig(Port);
			// Set first, so that Dispose stops whatever part of the service a failed start left running.
			m_Host = new TestHost();
			m_Host.Begin();
			Watchdog = (IWatchdog)RemotingServices.Connect(typeof(IWatchdog), "tcp://localhost:" + Port + "/TSAService");
			Receiver = new Receiver();
			RemotingServices.Marshal(Receiver, "WdTestReceiver");
		}

		public void StopService()
		{
			if (Receiver != null)
				RemotingServices.Disconnect(Receiver);
			Receiver = null;
			TestHost host = m_Host;
			m_Host = null;
			try
			{
				host.End();
			}
			finally
			{
				// The service process would end here; in the test process its channel is taken down so the next
				// start can register its own.
				DropTcpChannel();
			}
		}

		public void WriteConfig(int port)
		{
			File.WriteAllText(m_ConfigPath, Regex.Replace(m_ConfigBackup, "(key=\"TSAServicePort\" value=\")\\d+", "${1}" + port));
		}

		public string ReceiverUri
		{
			get { return "tcp://localhost:" + Port + "/WdTestReceiver"; }
		}

		public void Listen(params MessageType[] types)
		{
			foreach (MessageType type in types)
				Watchdog.RegisterEventHandler(type, ReceiverUri, "WdTest");
		}

		#region Test services

		/// <summary>
		/// Installs a service running the test service program; its name starts with a watched prefix.
		/// </summary>
		public string InstallService(string tag)
		{
			string name = "BrimetoWdTest" + tag + Process.GetCurrentProcess().Id;
			InstallService(name, "Auto", "mono " + ServiceExe + " " + name);
			return name;
		}

		public void InstallService(string name, string startMode, string commandLine)
		{
			File.WriteAllText(Path.Combine(Folder, name + ".service"),
				"DisplayName=WD test " + name + "\nStartMode=" + startMode + "\nCommandLine=" + commandLine + "\n");
			m_Services.Add(name);
		}

		public void UninstallService(string name)
		{
			File.Delete(Path.Combine(Folder, name + ".service"));
		}

		public static ServiceControllerStatus Status(string name)
		{
			using (ServiceController sc = new ServiceController(name))
			{
				return sc.Status;
			}
		}

		public static uint ServicePid(string name)
		{
			return ServiceProcessHelper.GetServiceProcess(name);
		}

		/// <summary>
		/// A program that does nothing but run a ServiceBase named by its argument, emitted once per test run beside a
		/// copy of the service control manager stand-in.
		/// </summary>
		private static string ServiceExe
		{
			get
			{
				if (s_ServiceExe == null)
					s_ServiceExe = EmitServiceExe(Path.Combine(Folder, "bin"), "WdTestService");
				return s_ServiceExe;
			}
		}

		/// <summary>
		/// Emits the program named <paramref name="name"/> into <paramref name="dir"/> beside a copy of the stand-in.
		/// </summary>
		public static string EmitServiceExe(string dir, string name)
		{
			Directory.CreateDirectory(dir);
			AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(new AssemblyName(name), AssemblyBuilderAccess.Save, dir);
			ModuleBuilder mb = ab.DefineDynamicModule(name, name + ".exe");
			TypeBuilder tb = mb.DefineType("Program", TypeAttributes.Public | TypeAttributes.Class);
			MethodBuilder main = tb.DefineMethod("Main", MethodAttributes.Public | MethodAttributes.Static, typeof(void), new Type[] { typeof(string[]) });
			ILGenerator il = main.GetILGenerator();
			il.DeclareLocal(typeof(ServiceBase));
			il.Emit(OpCodes.Newobj, typeof(ServiceBase).GetConstructor(Type.EmptyTypes));
			il.Emit(OpCodes.Stloc_0);
			il.Emit(OpCodes.Ldloc_0);
			il.Emit(OpCodes.Ldarg_0);
			il.Emit(OpCodes.Ldc_I4_0);
			il.Emit(OpCodes.Ldelem_Ref);
			il.Emit(OpCodes.Callvirt, typeof(ServiceBase).GetProperty("ServiceName").GetSetMethod());
			il.Emit(OpCodes.Ldloc_0);
			il.Emit(OpCodes.Call, typeof(ServiceBase).GetMethod("Run", new Type[] { typeof(ServiceBase) }));
			il.Emit(OpCodes.Ret);
			tb.CreateType();
			ab.SetEntryPoint(main, PEFileKinds.ConsoleApplication);
			ab.Save(name + ".exe");
			File.Copy(Path.Combine(AppBase, "System.ServiceProcess.dll"), Path.Combine(dir, "System.ServiceProcess.dll"), true);
			return Path.Combine(dir, name + ".exe");
		}

		#endregion

		#region Event log

		private void OnLog(string[] paramList, Severity severity, string source, string group, string resource, DateTime eventTimeUTC, GPSTime eventTimeGPS)
		{
			lock (m_Log)
			{
				List<string> entry = new List<string>();
				entry.Add(resource);
				if (paramList != null)
					entry.AddRange(paramList);
				m_Log.Add(entry.ToArray());
				Monitor.PulseAll(m_Log);
			}
		}

		/// <summary>
		/// The parameters of the first logged event with this resource whose parameters include the given text.
		/// </summary>
		public string[] WaitForLog(string resource, string containing)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(15);
			lock (m_Log)
			{
				while (true)
				{
					foreach (string[] entry in m_Log)
						if (entry[0] == resource && Array.Exists(entry, s => s != null && s.Contains(containing)))
							return entry;
					TimeSpan left = end - DateTime.UtcNow;
					if (left <= TimeSpan.Zero)
						return null;
					Monitor.Wait(m_Log, left);
				}
			}
		}

		#endregion

		public static bool WaitUntil(Func<bool> condition, int seconds = 15)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			while (DateTime.UtcNow < end)
			{
				try
				{
					if (condition())
						return true;
				}
				catch (Exception)
				{
				}
				Thread.Sleep(100);
			}
			return condition();
		}

		public void Dispose()
		{
			if (Environment.GetEnvironmentVariable("WDTEST_DEBUG") != null)
				lock (m_Log)
					foreach (string[] entry in m_Log)
						Console.Error.WriteLine("LOG: " + string.Join(" | ", entry));
			if (Environment.GetEnvironmentVariable("WDTEST_DEBUG") != null && Receiver != null)
				Receiver.Dump();
			if (m_Host != null)
				StopService();
			if (Polling)
			{
				Thread.Sleep(2500);
				DropTcpChannel();
			}
			foreach (string name in m_Services)
			{
				try
				{
					uint pid = ServicePid(name);
					if (pid != 0)
						Process.GetProcessById((int)pid).Kill();
				}
				catch (Exception)
				{
				}
				UninstallService(name);
			}
			EventLogger.RemoveLoggerFirst();
			File.WriteAllText(m_ConfigPath, m_ConfigBackup);
			m_SavedProps.Write();
			IPropertyKey root = WatchdogProperties.WatchdogRootKey;
			if (m_SavedMail != null)
				MailSettings.Write(root, m_SavedMail);
			else
				root.Delete("Mail");
			IPropertyKey services = WatchdogProperties.ServicesKey;
			foreach (string name in m_Services)
				services.Delete(name);
			services.Close();
			root.Close();
		}
	}

	/// <summary>
	/// WatchdogHost as the service control manager drives it.
	/// </summary>
	public class TestHost : WatchdogHost
	{
		public void Begin()
		{
			OnStart(new string[0]);
		}

		public void End()
		{
			OnStop();
			Dispose();
			// The host's constructor put an application log last in the chain.
			EventLogger.RemoveLoggerLast();
		}
	}

	/// <summary>
	/// A remote message receiver as the UI has one: keeps every message it gets.
	/// </summary>
	public class Receiver : RemoteMessageReceiver
	{
		private readonly List<object[]> m_Got = new List<object[]>();

		public override void Call(object sender, EventArgs e, MessageType msgType, string key)
		{
			lock (m_Got)
			{
				m_Got.Add(new object[] { msgType, sender, e });
				Monitor.PulseAll(m_Got);
			}
		}

		/// <summary>
		/// The first message of this type from this sender that matches, waiting up to the given seconds; null if none came.
		/// </summary>
		public T WaitFor<T>(MessageType type, object sender, Func<T, bool> match, int seconds = 15) where T : EventArgs
		{
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			lock (m_Got)
			{
				while (true)
				{
					foreach (object[] m in m_Got)
						if ((MessageType)m[0] == type && Equals(m[1], sender) && m[2] is T && match((T)m[2]))
							return (T)m[2];
					TimeSpan left = end - DateTime.UtcNow;
					if (left <= TimeSpan.Zero)
						return null;
					Monitor.Wait(m_Got, left);
				}
			}
		}

		public void Dump()
		{
			lock (m_Got)
				foreach (object[] m in m_Got)
					Console.Error.WriteLine("MSG: " + m[0] + " " + m[1] + " " + m[2] + " " + (m[2] is HealthEventArgs ? ((HealthEventArgs)m[2]).NewState.ToString() : m[2] is RunningEventArgs ? ((RunningEventArgs)m[2]).NewState.ToString() : ""));
		}

		public void Clear()
		{
			lock (m_Got)
			{
				m_Got.Clear();
			}
		}
	}

	/// <summary>
	/// A minimal SMTP server on a loopback port: accepts every message and keeps its text.
	/// </summary>
	public class SmtpSink : IDisposable
	{
		private readonly TcpListener m_Listener;
		private readonly List<string> m_Messages = new List<string>();
		public readonly int Port;

		public SmtpSink()
		{
			Port = WatchdogTestEnvironment.NextPort();
			m_Listener = new TcpListener(IPAddress.Loopback, Port);
			m_Listener.Start();
			Thread t = new Thread(Serve);
			t.IsBackground = true;
			t.Start();
		}

		private void Serve()
		{
			try
			{
				while (true)
				{
					using (TcpClient client = m_Listener.AcceptTcpClient())
					using (NetworkStream stream = client.GetStream())
					using (StreamReader reader = new StreamReader(stream, Encoding.ASCII))
					using (StreamWriter writer = new StreamWriter(stream, Encoding.ASCII))
					{
						writer.NewLine = "\r\n";
						writer.AutoFlush = true;
						writer.WriteLine("220 localhost SMTP");
						string line;
						while ((line = reader.ReadLine()) != null)
						{
							string cmd = line.Length >= 4 ? line.Substring(0, 4).ToUpperInvariant() : line;
							if (cmd == "DATA")
							{
								writer.WriteLine("354 End data with <CR><LF>.<CR><LF>");
								StringBuilder text = new StringBuilder();
								while ((line = reader.ReadLine()) != null && line != ".")
									text.AppendLine(line);
								lock (m_Messages)
								{
									m_Messages.Add(text.ToString());
									Monitor.PulseAll(m_Messages);
								}
								writer.WriteLine("250 OK");
							}
							else if (cmd == "QUIT")
							{
								writer.WriteLine("221 Bye");
								break;
							}
							else
							{
								writer.WriteLine("250 OK");
							}
						}
					}
				}
			}
			catch (Exception)
			{
				// listener stopped
			}
		}

		public string WaitForMessage(string containing)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(15);
			lock (m_Messages)
			{
				while (true)
				{
					foreach (string m in m_Messages)
						if (m.Contains(containing))
							return m;
					TimeSpan left = end - DateTime.UtcNow;
					if (left <= TimeSpan.Zero)
						return null;
					Monitor.Wait(m_Messages, left);
				}
			}
		}

		public void Dispose()
		{
			m_Listener.Stop();
		}
	}
}
