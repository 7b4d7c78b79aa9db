using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Data;
using Brimeto.IS.Base;
using Brimeto.IS.TSA.Base;
using Brimeto.IS.Watchdog;
using Brimeto.IS.Watchdog.Base;
using TSA.UI;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// The rules and branches of the configuration form: the grids' cells and buttons, the
	/// applications dialog, mail, the connection list, and the state texts of the grids.
	/// </summary>
	public class UiConfigTests : IDisposable
	{
		private readonly UiTestEnvironment m_Env = new UiTestEnvironment();
		private ConfigForm m_Form;
		private WatchdogControl m_Control;

		public void Dispose()
		{
			if (m_Form != null)
				m_Form.Dispose();
			m_Env.Dispose();
		}

		private MainForm Configure()
		{
			MainForm main = m_Env.StartUi();
			m_Form = new ConfigForm(main);
			m_Form.Show();
			m_Control = UiTestEnvironment.Control(m_Form);
			return main;
		}

		private DataGridView Grid(string name)
		{
			return UiTestEnvironment.Field<DataGridView>(m_Control, name);
		}

		/// <summary>
		/// Clicks a check box cell of a grid as the mouse does.
		/// </summary>
		private static void ClickCell(DataGridView grid, string column)
		{
			grid.CurrentCell = grid.Rows[0].Cells[column];
			typeof(DataGridView).GetMethod("OnCellContentClick", BindingFlags.Instance | BindingFlags.NonPublic)
				.Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns[column].Index, 0) });
		}

		/// <summary>
		/// Unchecking Control takes the service out of control (and its automatic restart off); Restart cannot be
		/// checked then: the user is told, the cell stays unchecked and the service's setting stays off.
		/// </summary>
		[Fact]
		public void ServiceControlAndRestartCells()
		{
			string service = m_Env.InstallTestService();
			m_Env.StartService();
			MainForm main = Configure();
			DataGridView grid = Grid("m_Grid_Services");
			Assert.True(UiTestEnvironment.WaitUntil(() => grid.Rows.Count == 1));
			IWatchdog watchdog = main.ConfigSet["localhost"].Watchdog;

			ClickCell(grid, "Restart");
			Assert.True(UiTestEnvironment.WaitUntil(() => watchdog.Services.Find(p => p.Identifier == service).AutoRestart));
			Assert.True(UiTestEnvironment.WaitUntil(() => true.Equals(grid.Rows[0].Cells["Restart"].Value)));

			ClickCell(grid, "Control");
			Assert.True(UiTestEnvironment.WaitUntil(() => !watchdog.Services.Find(p => p.Identifier == service).Enabled));
			Assert.False(watchdog.Services.Find(p => p.Identifier == service).AutoRestart);
			Assert.True(UiTestEnvironment.WaitUntil(() => false.Equals(grid.Rows[0].Cells["Restart"].Value)));

			m_Env.Guard.Expect("No Automatic Restart", "OK");
			ClickCell(grid, "Restart");
			Assert.Single(m_Env.Guard.Answered);
			Assert.False(true.Equals(grid.Rows[0].Cells["Restart"].Value));
			Assert.False(watchdog.Services.Find(p => p.Identifier == service).AutoRestart);
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// Add, Modify (a double-click) and Remove of the applications grid go through the application dialog (its
		/// labels clear of their boxes) and the confirmation to the service, and the grid follows the service's messages.
		/// </summary>
		[Fact]
		public void ApplicationsAddModifyAndRemove()
		{
			m_Env.StartService();
			MainForm main = Configure();
			DataGridView grid = Grid("m_Grid_Applications");
			bool labelsClear = false;
			m_Env.Guard.Expect("Add Application", f =>
			{
				// Each label ends before its text box.
				labelsClear = UiTestEnvironment.Field<Label>(f, "m_Lb_Exe").Right < UiTestEnvironment.Field<TextBox>(f, "m_Tb_Exe").Left
					&& UiTestEnvironment.Field<Label>(f, "m_Lb_Config").Right < UiTestEnvironment.Field<TextBox>(f, "m_Tb_Config").Left;
				((ApplicationForm)f).Exe = "/bin/sleep";
				((ApplicationForm)f).Config = "321";
				ModalGuard.Click(f, "OK");
			});

			UiTestEnvironment.Invoke(m_Control, "m_Bt_Add_Click");

			Assert.True(labelsClear);
			Assert.True(UiTestEnvironment.WaitUntil(() => grid.Rows.Count == 1));
			Assert.Equal("sleep", grid.Rows[0].Cells["Name"].Value);
			Assert.Equal("321", grid.Rows[0].Cells["ConfigFile"].Value);
			Assert.True(main.ConfigSet["localhost"].Watchdog.Processes.Exists(p => p.StartInfo.FileName == "/bin/sleep" && p.Enabled));

			// An add that arrives again for a listed application, as after the snapshot, keeps its one row.
			ProcessProperties added = main.ConfigSet["localhost"].Watchdog.Processes[0];
			UiTestEnvironment.Invoke(main.ConfigSet["localhost"], "EventHelper_ProcessAdded", added.Identifier, new ConfEventArgs(null, added));
			Assert.Equal(1, grid.Rows.Count);

			grid.CurrentCell = grid.Rows[0].Cells["Name"];
			m_Env.Guard.Expect("Modify Application", f =>
			{
				Assert.Equal("/bin/sleep", ((ApplicationForm)f).Exe);
				((ApplicationForm)f).Config = "322";
				ModalGuard.Click(f, "OK");
			});
			UiTestEnvironment.Invoke(m_Control, "m_Grid_Applications_DoubleClick");
			Assert.True(UiTestEnvironment.WaitUntil(() => grid.Rows.Count == 1 && "322".Equals(grid.Rows[0].Cells["ConfigFile"].Value)));
			Assert.True(main.ConfigSet["localhost"].Watchdog.Processes.TrueForAll(p => p.StartInfo.Arguments == "322"));

			grid.CurrentCell = grid.Rows[0].Cells["Name"];
			m_Env.Guard.Expect("Confirm Remove", "Yes");
			UiTestEnvironment.Invoke(m_Control, "m_Bt_Remove_Click");

			Assert.True(UiTestEnvironment.WaitUntil(() => grid.Rows.Count == 0));
			Assert.Empty(main.ConfigSet["localhost"].Watchdog.Processes);
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// On localhost the applications grid's Start starts the selected application itself; the service then
		/// reports it running.
		/// </summary>
		[Fact]
		public void ApplicationStartOnLocalhost()
		{
			m_Env.StartService();
			MainForm main = Configure();
			DataGridView grid = Grid("m_Grid_Applications");
			// An argument of this run's own: a sleep left by an earlier run must not count as started.
			string args = "3" + (System.Diagnostics.Process.GetCurrentProcess().Id % 1000) + ".19";
			ProcessProperties props = new ProcessProperties("/usr/bin/sleep", args);
			props.Enabled = true;
			main.ConfigSet["localhost"].AddApplication(props);
			Assert.True(UiTestEnvironment.WaitUntil(() => grid.Rows.Count == 1));
			Assert.Equal("not running", grid.Rows[0].Cells["RunningStatus"].Value);

			grid.CurrentCell = grid.Rows[0].Cells["Name"];
			UiTestEnvironment.Invoke(m_Control, "m_Bt_StartApp_Click");

			System.Diagnostics.Process proc = null;
			try
			{
				Assert.True(UiTestEnvironment.WaitUntil(() => WatchdogProcess.IsProcessRunning("/usr/bin/sleep", args, out proc)));
				Assert.True(UiTestEnvironment.WaitUntil(() => "running".Equals(grid.Rows[0].Cells["RunningStatus"].Value)));
			}
			finally
			{
				if (proc != null)
					proc.Kill();
				main.ConfigSet["localhost"].RemoveApplication("/usr/bin/sleep", args);
			}
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// Enable Mail opens the mail settings; the test mail goes out with the settings being edited; OK gives the
		/// service the settings, enabled.
		/// </summary>
		[Fact]
		public void EnableMailSendsTheTestMailAndAppliesTheSettings()
		{
			m_Env.StartService();
			MainForm main = Configure();
			using (SmtpSink smtp = new SmtpSink())
			{
				string status = null;
				m_Env.Guard.Expect("Mail Settings", f =>
				{
					MailSettings settings = ((MailFormForGrid)f).MailSettings;
					settings._01ServerHost = "localhost";
					settings._02ServerPort = (ushort)smtp.Port;
					settings._01From = "tsa@localhost";
					// The addresses as the property grid sets them: text through the property's converter.
					System.ComponentModel.PropertyDescriptor to = System.ComponentModel.TypeDescriptor.GetProperties(settings)["_02To"];
					to.SetValue(settings, to.Converter.ConvertFromString("admin@localhost; ops@localhost"));
					Assert.Equal("admin@localhost; ops@localhost", to.Converter.ConvertToString(to.GetValue(settings)));
					Assert.True(((MailFormForGrid)f).SettingsValid);
					ModalGuard.Click(f, "Send Test Mail");
					status = UiTestEnvironment.Field<Label>(f, "m_Lb_Status").Text;
					ModalGuard.Click(f, "OK");
				});

				UiTestEnvironment.Invoke(m_Form, "m_Mn_EnableMail_Click", null, EventArgs.Empty);

				Assert.Equal("Test mail sent.", status);
				Assert.Contains("test mail", smtp.WaitForMessage("ops@localhost"));
			}
			MailSettings applied = ((IMailSender)main.ConfigSet["localhost"].Watchdog).MailSettings;
			Assert.True(applied.Enabled);
			Assert.Equal("tsa@localhost", applied._01From);
			Assert.True(UiTestEnvironment.Field<MenuItem>(m_Form, "m_Mn_ConfigureMail").Enabled);
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// Manage Connections: a machine added in the list gets its own tab and connection (here to a port without
		/// a service); a machine dropped from the list loses them.
		/// </summary>
		[Fact]
		public void ManageConnectionsAddsAndRemovesMachines()
		{
			m_Env.StartService();
			MainForm main = Configure();
			TabControl tabs = UiTestEnvironment.Field<TabControl>(m_Form, "m_Tabs");
			m_Env.Guard.Expect("Manage Connections", f =>
			{
				DataGridView list = (DataGridView)f.Controls[0];
				list.Rows.Add("127.0.0.1", "19398");
				ModalGuard.Click(f, "OK");
			});

			UiTestEnvironment.Invoke(m_Form, "m_Mn_ManageConnections_Click");

			Assert.Equal(2, tabs.TabPages.Count);
			Assert.Equal("127.0.0.1", tabs.TabPages[1].Text);
			Assert.Equal(OverallState.NoWatchdogConnection, main.ConfigSet["127.0.0.1"].State);
			Assert.Equal(19398, main.ConfigSet["127.0.0.1"].Port);

			m_Env.Guard.Expect("Manage Connections", f =>
			{
				DataGridView list = (DataGridView)f.Controls[0];
				list.Rows.RemoveAt(1);
				ModalGuard.Click(f, "OK");
			});
			UiTestEnvironment.Invoke(m_Form, "m_Mn_ManageConnections_Click");

			Assert.Single(tabs.TabPages);
			Assert.Equal(new List<string> { "localhost" }, main.ConfigSet.Machines);
			Assert.Empty(m_Env.Guard.Unexpected);
		}

		/// <summary>
		/// The grids' running, health and details texts come from the string table by the state's names; a planned
		/// restart is told with its time (minutes and seconds).
		/// </summary>
		[Theory]
		[InlineData(true, RunningState.Running, HealthState.Unhealthy, HealthChangeReasons.NoConnection, false, "running", "unhealthy", "No Connection")]
		[InlineData(false, RunningState.Running, HealthState.Unhealthy, HealthChangeReasons.ConsoleCommand, false, "running", "unhealthy", "Console Application")]
		[InlineData(true, RunningState.Running, HealthState.Healthy, HealthChangeReasons.Unknown, false, "running", "healthy", null)]
		[InlineData(true, RunningState.NotRunning, HealthState.Unknown, HealthChangeReasons.Unknown, true, "not running", null, "Idle restart at 06 minutes 51 seconds")]
		[InlineData(false, RunningState.NotRunning, HealthState.Unknown, HealthChangeReasons.Unknown, true, "not running", null, "Idle restart at 06 minutes 51 seconds")]
		public void StateTexts(bool service, RunningState running, HealthState health, HealthChangeReasons reason, bool restart, string runningText, string healthText, string details)
		{
			WatchdogControl control = new WatchdogControl();
			DataTable table;
			if (service)
			{
				control.AddService(new ServiceProperties("BrimetoX", StartupType.Manual));
				control.SetServiceState("BrimetoX", new WDObjectState(health, running, reason, restart ? new DateTime(2026, 12, 13, 15, 6, 51, DateTimeKind.Utc) : (DateTime?)null));
				table = UiTestEnvironment.Field<DataTable>(control, "m_Services");
			}
			else
			{
				control.AddApplication(new ProcessProperties("/bin/true", ""));
				control.SetAppState("/bin/true ", new WDObjectState(health, running, reason, restart ? new DateTime(2026, 12, 13, 15, 6, 51, DateTimeKind.Utc) : (DateTime?)null));
				table = UiTestEnvironment.Field<DataTable>(control, "m_Applications");
			}
			DataRow row = table.Rows[0];
			Assert.Equal(runningText, row["RunningStatus"]);
			Assert.Equal(healthText ?? (object)DBNull.Value, row["HealthStatus"]);
			if (details == null)
				Assert.Equal(DBNull.Value, row["HealthChangeReason"]);
			else
				Assert.Equal(details, row["HealthChangeReason"]);
			control.Dispose();
		}
	}
}
