using System;
using System.IO;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using TSA.UI;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// The rules and branches of the UI's command line and tray menu.
	/// </summary>
	public class UiMenuTests : IDisposable
	{
		private readonly UiTestEnvironment m_Env = new UiTestEnvironment();

		public void Dispose()
		{
			m_Env.Dispose();
		}

		private static void RunUiApp(params string[] args)
		{
			Type app = typeof(MainForm).Assembly.GetType("TSA.UI.UIApp");
			try
			{
				app.GetMethod("Main", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args });
			}
			finally
			{
				// Main keeps the UI's own settings under HKEY_CURRENT_USER; the other tests' programs do not.
				Brimeto.IS.Base.Properties.PropertyAdmin.SetRootLocation(false);
			}
		}

		/// <summary>
		/// An option that is none of start, stop, restart, closeui and noprompt prints the usage and starts nothing.
		/// </summary>
		[Fact]
		public void UnknownOptionPrintsTheUsage()
		{
			TextWriter console = Console.Out;
			StringWriter output = new StringWriter();
			Console.SetOut(output);
			try
			{
				RunUiApp("/bogus");
			}
			finally
			{
				Console.SetOut(console);
			}
			Assert.StartsWith("Usage: ", output.ToString());
			Assert.Contains("Options: one of start/stop/restart", output.ToString());
		}

		/// <summary>
		/// With a UI already running (its mutex held), a second start leaves at once: "noprompt" without the
		/// "already running" box; without an option the box is shown.
		/// </summary>
		[Theory]
		[InlineData("noprompt", false)]
		[InlineData(null, true)]
		public void SecondUiLeavesAtOnce(string option, bool box)
		{
			using (ManualResetEvent held = new ManualResetEvent(false))
			using (ManualResetEvent done = new ManualResetEvent(false))
			{
				Thread first = new Thread(() =>
				{
					using (Mutex mutex = new Mutex(true, "{25A97035-4842-49e8-B368-66D8C93B7FDE}"))
					{
						held.Set();
						done.WaitOne();
						mutex.ReleaseMutex();
					}
				});
				first.Start();
				held.WaitOne();
				if (box)
					m_Env.Guard.Expect("TSA", "OK");
				m_Env.Guard.Start();
				try
				{
					RunUiApp(option == null ? new string[0] : new string[] { option });
				}
				finally
				{
					done.Set();
					first.Join();
				}
			}
			Assert.Equal(box ? 1 : 0, m_Env.Guard.Answered.Count);
			Assert.Empty(m_Env.Guard.Unexpected);
			Assert.Null(m_Env.Main);
		}

		/// <summary>
		/// "stop" on the command line runs the menu's Stop at start.
		/// </summary>
		[Fact]
		public void StopOptionStopsTheControlledServices()
		{
			string service = m_Env.InstallTestService();
			m_Env.StartService();
			using (ServiceController sc = new ServiceController(service))
			{
				sc.Start();
				sc.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
			}

			m_Env.StartUi(Arguments.stop);

			Assert.True(UiTestEnvironment.WaitUntil(() => UiTestEnvironment.Status(service) == ServiceControllerStatus.Stopped));
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// About shows the UI's and the service's versions (the service's from the connected TTSA).
		/// </summary>
		[Fact]
		public void AboutShowsTheUiAndServiceVersions()
		{
			m_Env.StartService();
			MainForm main = m_Env.StartUi();
			string svcVersion = null;
			string uiVersion = null;
			m_Env.Guard.Expect("About", f =>
			{
				svcVersion = UiTestEnvironment.Field<Label>(f, "m_Lb_VersionVersion_Svc").Text;
				uiVersion = UiTestEnvironment.Field<Label>(f, "m_Lb_VersionVersion_Ui").Text;
				ModalGuard.Click(f, "OK");
			});

			UiTestEnvironment.Invoke(main, "m_Mn_About_Click");

			Version service = AssemblyName.GetAssemblyName(Path.Combine(UiTestEnvironment.AppBase, "Brimeto.IS.Watchdog.Service.exe")).Version;
			Version ui = typeof(MainForm).Assembly.GetName().Version;
			Assert.Equal(service.Major + "." + service.Minor, svcVersion);
			Assert.Equal(ui.Major + "." + ui.Minor, uiVersion);
			Assert.Null(main.AboutOpen);
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// Shut down TSA asks whether to stop all: Cancel changes nothing; No stops the service only.
		/// </summary>
		[Fact]
		public void ShutdownStopsTheServiceUnlessCancelled()
		{
			string service = m_Env.InstallTestService();
			m_Env.StartService();
			MainForm main = m_Env.StartUi(Arguments.start);
			Assert.True(UiTestEnvironment.WaitUntil(() => UiTestEnvironment.Status(service) == ServiceControllerStatus.Running));

			m_Env.Guard.Expect("Stop Services and Applications?", "Cancel");
			UiTestEnvironment.Invoke(main, "m_Mn_Shutdown_Click");
			Assert.Equal(ServiceControllerStatus.Running, UiTestEnvironment.Status("TTSA"));

			m_Env.Guard.Expect("Stop Services and Applications?", "No");
			UiTestEnvironment.Invoke(main, "m_Mn_Shutdown_Click");
			Assert.Equal(ServiceControllerStatus.Stopped, UiTestEnvironment.Status("TTSA"));
			Assert.Equal(ServiceControllerStatus.Running, UiTestEnvironment.Status(service));
			Assert.Equal(2, m_Env.Guard.Answered.Count);
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// Hide tells how to get the icon back and drops the connections: the link that closes afterwards (at the
		/// exit) starts no reconnect.
		/// </summary>
		[Fact]
		public void HideDisconnects()
		{
			m_Env.StartService();
			MainForm main = m_Env.StartUi();
			m_Env.Guard.Expect("Hiding TSA", "OK");

			UiTestEnvironment.Invoke(main, "m_Mn_Hide_Click");

			Assert.Null(main.ConfigSet["localhost"].Watchdog);
			m_Env.StopService();
			UiTestEnvironment.WaitUntil(() => false, 1);
			Assert.Null(UiTestEnvironment.Field<Thread>(main.ConfigSet["localhost"], "m_AutoReconnectThread"));
			Assert.Single(m_Env.Guard.Answered);
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// No at "Do you want to start the TSA service?" ends the UI with its tray icon.
		/// </summary>
		[Fact]
		public void DecliningToStartTheServiceEndsTheUi()
		{
			m_Env.Guard.Expect("TSA: No Connection", "No");
			MainForm main = m_Env.StartUi();

			Assert.True(main.IsDisposed);
			Assert.Null(UiTestEnvironment.Field<NotifyIcon>(main, "m_NotifyIcon").Icon);
			Assert.Empty(m_Env.Guard.Unexpected);
		}
	}
}
