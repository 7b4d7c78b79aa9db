using System;
using System.Drawing;
using System.ServiceProcess;
using System.Windows.Forms;
using TSA.UI;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// The jobs of the tray UI TSA.UI, each from the UI's start (new MainForm(arg), as UIApp.Main does),
	/// against the real TTSA service program started through the service control manager stand-in, on loopback ports
	/// 19300-19399, under Xvfb.
	/// </summary>
	public class UiJobTests : IDisposable
	{
		private readonly UiTestEnvironment m_Env = new UiTestEnvironment();

		public void Dispose()
		{
			m_Env.Dispose();
		}

		/// <summary>
		/// The colour in the middle of the tray icon: the placeholder icons are green (normal), yellow (warning) and
		/// red (error).
		/// </summary>
		private static Color IconColor(MainForm main)
		{
			NotifyIcon icon = UiTestEnvironment.Field<NotifyIcon>(main, "m_NotifyIcon");
			using (Bitmap b = icon.Icon.ToBitmap())
			{
				return b.GetPixel(8, 8);
			}
		}

		/// <summary>
		/// With TTSA running, the UI reads TSAUi.config, brings its channel up, connects, and its icon and
		/// tooltip show the overall state (nothing watched: everything OK).
		/// </summary>
		[Fact]
		public void StartConnectsToTheRunningServiceAndShowsTheOverallState()
		{
			m_Env.StartService();
			MainForm main = m_Env.StartUi();

			Assert.Equal(OverallState.EverythingOK, main.ConfigSet.OverallState);
			Assert.Equal(OverallState.EverythingOK, UiTestEnvironment.UiState(main));
			Assert.NotNull(main.ConfigSet["localhost"].Watchdog.GetVersion());
			Assert.Equal(Color.FromArgb(255, 0, 160, 0), IconColor(main));
			Assert.Equal("Watchdog Security Attendant", UiTestEnvironment.Field<NotifyIcon>(main, "m_NotifyIcon").Text);
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// With no service running, the UI asks whether to start it; Yes starts TTSA through the service
		/// control manager and the UI connects.
		/// </summary>
		[Fact]
		public void WithoutServiceTheUiOffersToStartItAndConnects()
		{
			m_Env.Guard.Expect("TSA: No Connection", "Yes");
			MainForm main = null;
			m_Env.WithServiceRegistry(() => main = m_Env.StartUi());

			Assert.Contains("TSA: No Connection", m_Env.Guard.Answered);
			Assert.Equal(ServiceControllerStatus.Running, UiTestEnvironment.Status("TTSA"));
			Assert.Equal(OverallState.EverythingOK, main.ConfigSet.OverallState);
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// "start" on the command line runs the menu's Start at start: the controlled service is started.
		/// </summary>
		[Fact]
		public void StartOptionStartsTheControlledServices()
		{
			string service = m_Env.InstallTestService();
			m_Env.StartService();
			Assert.Equal(ServiceControllerStatus.Stopped, UiTestEnvironment.Status(service));

			MainForm main = m_Env.StartUi(Arguments.start);

			Assert.True(UiTestEnvironment.WaitUntil(() => UiTestEnvironment.Status(service) == ServiceControllerStatus.Running));
			Assert.True(UiTestEnvironment.WaitUntil(() => UiTestEnvironment.UiState(main) == OverallState.EverythingOK));
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// The tray menu's Stop and Start stop and start the controlled services; the icon turns red while a
		/// service is not running and green again.
		/// </summary>
		[Fact]
		public void TrayMenuStopAndStartActOnTheServices()
		{
			string service = m_Env.InstallTestService();
			m_Env.StartService();
			MainForm main = m_Env.StartUi();
			UiTestEnvironment.Invoke(main, "m_Mn_Start_Click");
			Assert.True(UiTestEnvironment.WaitUntil(() => UiTestEnvironment.UiState(main) == OverallState.EverythingOK));

			UiTestEnvironment.Invoke(main, "m_Mn_Stop_Click");
			Assert.True(UiTestEnvironment.WaitUntil(() => UiTestEnvironment.Status(service) == ServiceControllerStatus.Stopped));
			Assert.True(UiTestEnvironment.WaitUntil(() => UiTestEnvironment.UiState(main) == OverallState.ServicesNotRunning));
			Assert.Equal(Color.FromArgb(255, 208, 0, 0), IconColor(main));

			UiTestEnvironment.Invoke(main, "m_Mn_Start_Click");
			Assert.True(UiTestEnvironment.WaitUntil(() => UiTestEnvironment.Status(service) == ServiceControllerStatus.Running));
			Assert.True(UiTestEnvironment.WaitUntil(() => UiTestEnvironment.UiState(main) == OverallState.EverythingOK));
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// Configure shows a services grid whose running state follows the service's messages live, with all
		/// buttons inside the window; the grid's Start button starts the selected service.
		/// </summary>
		[Fact]
		public void ConfigureShowsTheServicesLiveAndItsButtonsControlThem()
		{
			string service = m_Env.InstallTestService();
			m_Env.StartService();
			MainForm main = m_Env.StartUi();
			using (ConfigForm form = new ConfigForm(main))
			{
				form.Show();
				WatchdogControl control = UiTestEnvironment.Control(form);
				// Each button of the control lies inside its page, where the user can reach it.
				TabPage page = (TabPage)control.Parent;
				foreach (Control group in control.Controls)
					foreach (Control button in group.Controls)
						if (button is Button)
							Assert.True(page.ClientRectangle.Contains(page.RectangleToClient(button.RectangleToScreen(button.ClientRectangle))), button.Text + " outside its page");
				DataGridView grid = UiTestEnvironment.Field<DataGridView>(control, "m_Grid_Services");
				Assert.True(UiTestEnvironment.WaitUntil(() => grid.Rows.Count == 1));
				Assert.Equal(service, grid.Rows[0].Cells["RealName"].Value);
				Assert.Equal("not running", grid.Rows[0].Cells["RunningStatus"].Value);

				grid.CurrentCell = grid.Rows[0].Cells["Name"];
				UiTestEnvironment.Invoke(control, "m_Bt_StartService_Click");

				Assert.True(UiTestEnvironment.WaitUntil(() => "running".Equals(grid.Rows[0].Cells["RunningStatus"].Value)));
				Assert.Equal(ServiceControllerStatus.Running, UiTestEnvironment.Status(service));
			}
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// When the service stops, the state turns to NoWatchdogConnection; when it is back, the UI reconnects
		/// by itself.
		/// </summary>
		[Fact]
		public void LinkLossIsShownAndTheUiReconnectsByItself()
		{
			m_Env.StartService();
			MainForm main = m_Env.StartUi();
			Assert.Equal(OverallState.EverythingOK, UiTestEnvironment.UiState(main));

			m_Env.StopService();
			Assert.True(UiTestEnvironment.WaitUntil(() => UiTestEnvironment.UiState(main) == OverallState.NoWatchdogConnection));
			Assert.Null(main.ConfigSet["localhost"].Watchdog);

			m_Env.StartService();
			Assert.True(UiTestEnvironment.WaitUntil(() => UiTestEnvironment.UiState(main) == OverallState.EverythingOK));
			Assert.NotNull(main.ConfigSet["localhost"].Watchdog.GetVersion());
			Assert.Empty(m_Env.Guard.Unexpected);
		}
	}
}
