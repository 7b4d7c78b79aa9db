using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.ServiceProcess;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Watchdog.Base;
using TSA.UI;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// What the UI tests share: a private service database (the service stand-in's TSA_SERVICE_DATABASE) with TTSA
	/// installed as the real service program, TSAService.config and TSAUi.config pointed at fresh ports of 19300-19399,
	/// the UI started as UIApp does (new MainForm(arg)) on the test thread, and a guard that answers the modal dialogs a
	/// test expects and closes (and records) any other one, so that no test can hang on a dialog.
	/// Everything is put back in Dispose.
	/// </summary>
	public class UiTestEnvironment : IDisposable
	{
		public static readonly string AppBase = AppDomain.CurrentDomain.BaseDirectory;
		// Ports 19300-19395 in pairs (service, UI), starting at a place of its own per test run, so that runs in other
		// work trees on this machine seldom meet.
		private static int s_NextPort = 2 * (Process.GetCurrentProcess().Id % 48);
		private static string s_ServiceExe;

		public readonly string Folder = Path.Combine(Path.GetTempPath(), "tsa-uitests-" + Process.GetCurrentProcess().Id);
		public readonly int ServicePort;
		public readonly int UiPort;
		public MainForm Main;
		public readonly ModalGuard Guard = new ModalGuard();

		private readonly string m_ServiceConfig = Path.Combine(AppBase, "TSAService.config");
		private readonly string m_UiConfig = Path.Combine(AppBase, "TSAUi.config");
		private readonly string m_ServiceConfigBackup;
		private readonly string m_UiConfigBackup;
		private readonly List<string> m_Services = new List<string>();

		static UiTestEnvironment()
		{
			// The temporary folder (service database, test service program, the services' registries) goes with the
			// test run.
			string folder = Path.Combine(Path.GetTempPath(), "tsa-uitests-" + Process.GetCurrentProcess().Id);
			AppDomain.CurrentDomain.DomainUnload += (sender, e) => Try(() => Directory.Delete(folder, true));
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => Try(() => Directory.Delete(folder, true));
		}

		public UiTestEnvironment()
		{
			Directory.CreateDirectory(Folder);
			Environment.SetEnvironmentVariable("TSA_SERVICE_DATABASE", Folder);
			// The next pair that is free: a service left running by a killed run may hold a port.
			for (int tries = 0; tries < 48; tries++)
			{
				ServicePort = 19300 + Interlocked.Add(ref s_NextPort, 2) % 96;
				if (Free(ServicePort) && Free(ServicePort + 1))
					break;
			}
			UiPort = ServicePort + 1;
			m_ServiceConfigBackup = File.ReadAllText(m_ServiceConfig);
			// The shipped file where the sources are beside out/ (a test run that was killed leaves its ports behind).
			string shipped = Path.Combine(AppBase, "..", "006_TSAUI", "TSAUi.config");
			m_UiConfigBackup = File.ReadAllText(File.Exists(shipped) ? shipped : m_UiConfig);
			File.WriteAllText(m_ServiceConfig, SetPort(m_ServiceConfigBackup, "TSAServicePort", ServicePort));
			File.WriteAllText(m_UiConfig, SetPort(SetPort(m_UiConfigBackup, "TSAServicePort", ServicePort), "TSAUiPort", UiPort));
			InstallService("TTSA", "mono " + Path.Combine(AppBase, "Brimeto.IS.Watchdog.Service.exe"));
			DeleteUiMachines();
		}

		private static bool Free(int port)
		{
			try
			{
				TcpListener probe = new TcpListener(System.Net.IPAddress.Any, port);
				probe.Start();
				probe.Stop();
				return true;
			}
			catch (SocketException)
			{
				return false;
			}
		}

		private static string SetPort(string config, string key, int port)
		{
			return Regex.Replace(config, "(key=\"" + key + "\" value=\")\\d+", "${1}" + port);
		}

		#region Services

		public void InstallService(string name, string commandLine)
		{
			File.WriteAllText(Path.Combine(Folder, name + ".service"),
				"DisplayName=UI test " + name + "\nStartMode=Manual\nCommandLine=" + commandLine + "\n");
			m_Services.Add(name);
		}

		/// <summary>
		/// Installs a service the watchdog takes up (its name has the Brimeto prefix) running a program that only
		/// calls ServiceBase.Run.
		/// </summary>
		public string InstallTestService()
		{
			string name = "BrimetoUiTest" + Process.GetCurrentProcess().Id;
			InstallService(name, "mono " + ServiceExe + " " + name);
			return name;
		}

		public static ServiceControllerStatus Status(string name)
		{
			using (ServiceController sc = new ServiceController(name))
			{
				return sc.Status;
			}
		}

		/// <summary>
		/// Starts TTSA with a registry of its own, so that settings other tests leave in the machine's registry do not
		/// reach it.
		/// </summary>
		public void StartService()
		{
			WithServiceRegistry(() => Pumping(() =>
			{
				using (ServiceController sc = new ServiceController("TTSA"))
				{
					sc.Start();
					sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
				}
			}));
			WaitUntil(() => { using (new TcpClient("localhost", ServicePort)) { return true; } });
		}

		/// <summary>
		/// Runs the action with Mono's MONO_REGISTRY_PATH pointed at a registry of the test's own, which a service
		/// process started meanwhile inherits.
		/// </summary>
		public void WithServiceRegistry(Action action)
		{
			string registry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Folder, "registry-" + ServicePort));
			try
			{
				action();
			}
			finally
			{
				Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
			}
		}

		public void StopService(string name = "TTSA")
		{
			Pumping(() =>
			{
				using (ServiceController sc = new ServiceController(name))
				{
					if (sc.Status != ServiceControllerStatus.Stopped)
					{
						sc.Stop();
						sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
					}
				}
			});
		}

		/// <summary>
		/// A program that does nothing but run a ServiceBase named by its argument, emitted once per test run beside a
		/// copy of the service control manager stand-in.
		/// </summary>
		private string ServiceExe
		{
			get
			{
				if (s_ServiceExe == null)
					s_ServiceExe = WatchdogTestEnvironment.EmitServiceExe(Path.Combine(Folder, "bin"), "UiTestService");
				return s_ServiceExe;
			}
		}

		#endregion

		#region UI

		/// <summary>
		/// Starts the UI as UIApp.Main does after its argument check.
		/// </summary>
		public MainForm StartUi(Arguments arg = Arguments.noprompt)
		{
			// A UI of an earlier test that lost its service keeps reconnecting from a background thread, and remoting
			// then registers a client channel "tcp" of its own.
			UnregisterChannel();
			Guard.Start();
			Main = new MainForm(arg);
			return Main;
		}

		/// <summary>
		/// Calls a private handler of a form or control, as its menu item or button does.
		/// </summary>
		public static void Invoke(object target, string handler, params object[] args)
		{
			MethodInfo mi = target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic, null,
				Array.ConvertAll(args.Length == 0 ? new object[] { null, EventArgs.Empty } : args, a => a == null ? typeof(object) : a.GetType()), null)
				?? target.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic);
			mi.Invoke(target, args.Length == 0 ? new object[] { null, EventArgs.Empty } : args);
		}

		public static T Field<T>(object target, string name)
		{
			return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
		}

		/// <summary>
		/// The WatchdogControl of the configuration form's first tab (localhost).
		/// </summary>
		public static WatchdogControl Control(ConfigForm form)
		{
			TabControl tabs = Field<TabControl>(form, "m_Tabs");
			return (WatchdogControl)tabs.TabPages[0].Controls[0];
		}

		public static OverallState UiState(MainForm main)
		{
			return Field<OverallState>(main, "m_State");
		}

		/// <summary>
		/// Runs the UI thread's messages until the condition holds (false after the timeout).
		/// </summary>
		public static bool WaitUntil(Func<bool> condition, int seconds = 20)
		{
			DateTime end = DateTime.UtcNow.AddSeconds(seconds);
			while (DateTime.UtcNow < end)
			{
				Application.DoEvents();
				try
				{
					if (condition())
						return true;
				}
				catch (Exception)
				{
				}
				Thread.Sleep(50);
			}
			return condition();
		}

		/// <summary>
		/// Runs the action on a thread of its own while this, the UI thread, keeps running its messages; the action's
		/// exception is thrown here. A message the service sends to the UI meanwhile ends in MainForm.State, whose
		/// NotifyIcon calls Mono marshals to the UI thread, while the service holds its message sender's lock until
		/// the call returns: an action that waits for the service (a release of the UI's handlers, which takes that
		/// lock, or a stop) would otherwise never end.
		/// </summary>
		public static void Pumping(Action action)
		{
			Exception error = null;
			Thread worker = new Thread(() =>
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					error = e;
				}
			});
			worker.IsBackground = true;
			worker.Start();
			// Bounded, so that what still hangs fails its test instead of the whole run.
			DateTime end = DateTime.UtcNow.AddMinutes(2);
			while (!worker.Join(20))
			{
				if (DateTime.UtcNow > end)
					throw new System.TimeoutException("The UI test's action did not end in 2 minutes.");
				Application.DoEvents();
			}
			if (error != null)
				throw new TargetInvocationException(error.Message, error);
		}

		/// <summary>
		/// The machines the UI keeps under the watchdog's UI key: only the default localhost entry is left.
		/// </summary>
		private static void DeleteUiMachines()
		{
			IPropertyKey root = WatchdogProperties.WatchdogRootKey;
			IPropertyKey ui = root.Open("UI");
			foreach (string machine in ui.GetSubKeyNames())
			{
				if (machine != "localhost")
					ui.Delete(machine);
			}
			ui.Close();
			root.Close();
		}

		#endregion

		public void Dispose()
		{
			Guard.Stop();
			if (Main != null)
			{
				// MainForm.Dispose releases the UI's handlers at the service (ConfigSet.Dispose → Config.Disconnect):
				// that is done first, while the UI thread runs its messages, so Dispose finds nothing left to release.
				foreach (Config config in Main.ConfigSet)
					Try(() => Pumping(config.Disconnect));
				foreach (Form f in new List<Form>(OpenForms()))
					if (f != Main)
						Try(f.Dispose);
				Try(Main.Dispose);
			}
			if (MainForm.RemoteMessageReceiver != null)
				Try(() => RemotingServices.Disconnect(MainForm.RemoteMessageReceiver));
			Try(UnregisterChannel);
			foreach (string name in m_Services)
			{
				Try(() => StopService(name));
				Try(() => File.Delete(Path.Combine(Folder, name + ".service")));
			}
			if (Main != null)
			{
				// The UI is gone: once its connections have seen the service go (and their reconnect threads have read
				// the watchdog's settings), they stop reconnecting. (Two threads using one key at a time fail in Mono's
				// registry, so the test must not touch it meanwhile.)
				foreach (Config config in Main.ConfigSet)
				{
					WaitUntil(() => config.State == OverallState.NoWatchdogConnection, 5);
					Thread.Sleep(100);
					config.GetType().GetField("m_State", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(config, OverallState.Unknown);
				}
			}
			File.WriteAllText(m_ServiceConfig, m_ServiceConfigBackup);
			File.WriteAllText(m_UiConfig, m_UiConfigBackup);
			Try(DeleteUiMachines);
			Application.DoEvents();
		}

		private static void UnregisterChannel()
		{
			IChannel channel = ChannelServices.GetChannel("tcp");
			if (channel is IChannelReceiver)
				((IChannelReceiver)channel).StopListening(null);
			if (channel != null)
				ChannelServices.UnregisterChannel(channel);
		}

		private static void Try(Action action)
		{
			try
			{
				action();
			}
			catch (Exception e)
			{
				Console.WriteLine("UI test cleanup: " + e.Message);
			}
		}

		private static IEnumerable<Form> OpenForms()
		{
			foreach (Form f in Application.OpenForms)
				yield return f;
		}
	}

	/// <summary>
	/// Answers modal dialogs from a WinForms timer, which keeps ticking inside their modal loops: each expected dialog
	/// (by its caption) gets its answer; any other one is closed after a few seconds and recorded in Unexpected.
	/// </summary>
	public class ModalGuard
	{
		private readonly System.Windows.Forms.Timer m_Timer = new System.Windows.Forms.Timer();
		private readonly List<KeyValuePair<string, Action<Form>>> m_Answers = new List<KeyValuePair<string, Action<Form>>>();
		private readonly Dictionary<Form, DateTime> m_Seen = new Dictionary<Form, DateTime>();
		public readonly List<string> Unexpected = new List<string>();
		public readonly List<string> Answered = new List<string>();

		public ModalGuard()
		{
			m_Timer.Interval = 100;
			m_Timer.Tick += Tick;
		}

		public void Start()
		{
			m_Timer.Start();
		}

		public void Stop()
		{
			m_Timer.Stop();
		}

		/// <summary>
		/// The next modal dialog whose caption contains the text gets this answer.
		/// </summary>
		public void Expect(string caption, Action<Form> answer)
		{
			m_Answers.Add(new KeyValuePair<string, Action<Form>>(caption, answer));
			m_Timer.Start();
		}

		public void Expect(string caption, string button)
		{
			Expect(caption, f => Click(f, button));
		}

		/// <summary>
		/// Clicks the button of the form (or of a child) showing this text.
		/// </summary>
		public static void Click(Control parent, string text)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is Button && c.Text.Replace("&", "") == text)
				{
					((Button)c).PerformClick();
					return;
				}
				if (c.Controls.Count > 0)
					Click(c, text);
			}
		}

		private void Tick(object sender, EventArgs e)
		{
			foreach (Form f in new List<Form>(Forms()))
			{
				if (!f.Modal || !f.Visible || f.IsDisposed)
					continue;
				int i = m_Answers.FindIndex(a => f.Text.Contains(a.Key));
				if (i >= 0)
				{
					Action<Form> answer = m_Answers[i].Value;
					m_Answers.RemoveAt(i);
					Answered.Add(f.Text);
					answer(f);
					return;
				}
				if (!m_Seen.ContainsKey(f))
					m_Seen[f] = DateTime.UtcNow;
				else if (DateTime.UtcNow - m_Seen[f] > TimeSpan.FromSeconds(3))
				{
					Unexpected.Add(f.Text);
					f.DialogResult = DialogResult.Cancel;
					f.Close();
				}
			}
		}

		private static IEnumerable<Form> Forms()
		{
			foreach (Form f in Application.OpenForms)
				yield return f;
		}
	}
}
