/*
 * Runs as a hidden form whose only visible part is a tray icon with a context menu for controlling
 * the TSA service and what it watches. The constructor reads ports and the service URI from
 * TSAUi.config and registers a TCP remoting channel on the UI port. It then creates the message
 * receiver, reads and connects the ConfigSet, and offers to start the Windows service while there
 * is no watchdog connection. After that, OverallStateChanged events from the ConfigSet feed the
 * State setter, which redraws the tray icon and shows a balloon. The menu handlers either forward
 * start, stop and restart to the ConfigSet or control the service directly.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Brimeto.IS.Base;
using Brimeto.IS.Watchdog;
using Brimeto.IS.Base.Watchdog;
using Brimeto.IS.Base.XMLHandling;
using System.Net;
using System.Collections.Generic;
using System.ServiceProcess;
using Brimeto.IS.Global;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Collections;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Serialization.Formatters;
using Brimeto.IS.Base.CustomSinks;
using Brimeto.IS.Base.ZippingSinks;
using Brimeto.IS.Base.Properties;
namespace TSA.UI
{
	public class MainForm : Form
	{
		private ConfigForm m_ConfigForm;
		private ConfigSet m_ConfigSet;
		private OverallState m_State;
		/// <summary>
		/// Static so other forms can read the service endpoint and the receiver through the static
		/// properties once the constructor has filled them in.
		/// </summary>
		private static ushort m_TSAServicePort;
		private static string m_TSAServiceUri;
		private static WatchdogMessageReceiver m_RemoteMessageReceiver;
		private static string m_RemoteMessageReceiverUri;

		public ConfigSet ConfigSet
		{
			get { return m_ConfigSet; }
		}

		public static ushort TSAServicePort
		{
			get { return m_TSAServicePort; }
		}

		public static string TSAServiceUri
		{
			get { return m_TSAServiceUri; }
		}

		public static WatchdogMessageReceiver RemoteMessageReceiver
		{
			get { return m_RemoteMessageReceiver; }
		}

		/// <summary>
		/// The parameterless constructor runs first, so connecting and prompting finish before the
		/// command-line action goes to the ConfigSet. Any other Arguments value, including the
		/// no-option value -1, matches no case and does nothing here.
		/// </summary>
		public MainForm(Arguments arg)
			: this()
		{
			switch (arg)
			{
				case Arguments.start:
					m_Mn_Start_Click(null, null);
					break;
				case Arguments.stop:
					m_Mn_Stop_Click(null, null);
					break;
				case Arguments.restart:
					m_Mn_Restart_Click(null, null);
					break;
			}
		}

		public static string RemoteMessageReceiverUri
		{
			get
			{
				return m_RemoteMessageReceiverUri;
			}
		}

		public MainForm()
			: base()
		{
			InitializeComponent();
			this.CreateControl();

			Visible = false;

			ErrorManager.ErrorOccurred += new EventHandler<Brimeto.IS.Base.Watchdog.ErrorEventArgs>(
				ErrorManager_ErrorOccurred);

      ConfigFileReader cfgReader = new ConfigFileReader();
      ushort uiWellKnownPort = 31011;
      try
      {
        // ApplicationBase may lack a trailing backslash; adding one lets the config file name be
        // appended directly to it.
        string strAsmPath = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
        if (!strAsmPath.EndsWith(@"\"))
        {
          strAsmPath += @"\";
        }

        // A missing value, a non-numeric port or one above 65535 throws in this block. The error
        // is logged and rethrown, so the form is never built and Main's catch reports the failure.
        string strPort = cfgReader.ReadValueFromNode(strAsmPath + "TSAUi.config", "appSettings", "TSAServicePort");
        m_TSAServicePort = ushort.Parse(strPort);
        m_TSAServiceUri = cfgReader.ReadValueFromNode(strAsmPath + "TSAUi.config", "appSettings", "TSAServiceUri");

        string strWKPort = cfgReader.ReadValueFromNode(strAsmPath + "TSAUi.config", "appSettings", "TSAUiPort");
        uiWellKnownPort = ushort.Parse(strWKPort);
      }
      catch (Exception ex)
      {
        EventLogger.Log(ex, false, "TSA UI reading config file 'TSAUi.config'", Brimeto.IS.Logging.Groups.Group_Framework, DateTime.UtcNow);
        throw;
      }

			ConfigureRemoting(uiWellKnownPort);
			m_RemoteMessageReceiverUri = @"tcp://" + Dns.GetHostName() + ":" + 
        uiWellKnownPort + @"/" + "TIMTSAUI";

			m_RemoteMessageReceiver = new WatchdogMessageReceiver("TIMTSAUI");

			m_ConfigSet = ConfigSet.Read();
			m_ConfigSet.ConnectAll();

			// Repeats until a connection exists. Yes starts the service, reconnects and checks
			// again; No or a failed start closes and disposes the form. Main detects this through
			// IsDisposed and skips the message loop.
			while (m_ConfigSet.OverallState == OverallState.NoWatchdogConnection)
			{
				DialogResult result = MessageBox.Show(
					"Could not connect to the TSA service.\r\n" +
					"Do you want to start the TSA service?",
					"TSA: No Connection",
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Question,
					MessageBoxDefaultButton.Button1);

				if (result == DialogResult.Yes)
				{
					if (!StartWatchdogService())
					{
						Close();
						Dispose();
						return;
					}

					m_ConfigSet.ConnectAll();
				}
				else
				{
					Close();
					Dispose();
					return;
				}
			}

			// Assigned before subscribing, so the current state is shown once. The setter ignores
			// a value equal to the stored one, so if the first state equals the default
			// OverallState no balloon appears.
			State = m_ConfigSet.OverallState;
			m_ConfigSet.OverallStateChanged += new EventHandler<StateEventArgs>(m_ConfigSet_OverallStateChanged);
		}

		/// <summary>
		/// Writes each error raised through ErrorManager to the event log as one entry holding its
		/// origin, action, full stack trace and message.
		/// </summary>
		private void ErrorManager_ErrorOccurred(object sender,
			Brimeto.IS.Base.Watchdog.ErrorEventArgs e)
		{
			EventLogger.Log(new string[] {
			  e.Origin,
			  e.Action.ToString(),
			  EventLogger.GetFullStackTrace(e.Exception),
			  e.Exception.Message},
			  Severity.Error,
			  "TSA",
			  Brimeto.IS.Logging.Groups.Group_Framework,
			  "TSA_GenericError",
        DateTime.UtcNow);
		}

		private void m_ConfigSet_OverallStateChanged(object sender, StateEventArgs e)
		{
			State = e.State;
		}

		/// <summary>
		/// Write-only, and only a change from the stored value refreshes the tray. The icon takes
		/// its severity from SplitStates, and the balloon lists one localized line per flag with a
		/// 15000 ms timeout.
		/// </summary>
		private OverallState State
		{
			set
			{
				if (value != m_State)
				{
					m_State = value;

					ToolTipIcon icon;
					List<OverallState> states = SplitStates(value, out icon);
					string[] strStates = new string[states.Count];

					int i = 0;
					foreach (OverallState state in states)
					{
						strStates[i++] = OverallState2String(state);
					}

					string strBalloonText = string.Join("\n", strStates);

					switch (icon)
					{
						case ToolTipIcon.None:
						case ToolTipIcon.Info:
							m_NotifyIcon.Icon = @StringTable.IconNormal;
							break;
						case ToolTipIcon.Warning:
							m_NotifyIcon.Icon = @StringTable.IconWarning;
							break;
						case ToolTipIcon.Error:
							m_NotifyIcon.Icon = @StringTable.IconError;
							break;
					}

					m_NotifyIcon.Text = @StringTable.TSA_Title;
					m_NotifyIcon.ShowBalloonTip(15000, "TSA", strBalloonText, icon);
				}
			}
		}

		/// <summary>
		/// Looks up the resource named OverallState_ followed by the member name, so each flag
		/// needs a matching string. A missing string returns null, which string.Join renders as an
		/// empty line.
		/// </summary>
		private string OverallState2String(OverallState state)
		{
			return @StringTable.ResourceManager.GetString("OverallState_" +
				state.ToString());
		}

		/// <summary>
		/// Splits a flags value into the defined members whose bits are all set. Enum.GetValues
		/// returns members in ascending order, so EverythingOK is added before a larger member
		/// removes it. Any member at or above ServicesNotRunning is visited after every smaller
		/// one, which leaves the icon at Error. Members that are only above EverythingOK leave it
		/// at Warning, and with none of them the icon stays Info.
		/// </summary>
		private List<OverallState> SplitStates(OverallState state,
			out ToolTipIcon icon)
		{
			icon = ToolTipIcon.Info;
			List<OverallState> states = new List<OverallState>();

			foreach (OverallState _state in Enum.GetValues(
				typeof(OverallState)))
			{
				if ((state & _state) == _state)
				{
					states.Add(_state);

					if (_state > OverallState.EverythingOK)
					{
						states.Remove(OverallState.EverythingOK);
						icon = ToolTipIcon.Warning;
					}

					if (_state >= OverallState.ServicesNotRunning)
					{
						states.Remove(OverallState.EverythingOK);
						icon = ToolTipIcon.Error;
					}
				}
			}

			return states;
		}

		/// <summary>
		/// Exits the whole application after disconnecting from every watchdog and closing any open
		/// About or configuration window.
		/// </summary>
		private void m_Mn_Hide_Click(object sender, EventArgs e)
		{
			MessageBox.Show("Use the start menu to show the TSA icon in the " +
				"task bar again.", "Hiding TSA", MessageBoxButtons.OK,
				MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);

			m_ConfigSet.DisconnectAll();
			if (AboutOpen != null)
			{
				AboutOpen.Close();
			}
			if (m_ConfigForm != null)
			{
				m_ConfigForm.Close();
			}

			Application.Exit();
		}

		/// <summary>
		/// While the dialog is open, m_ConfigForm holds it. A second click or a tray double-click
		/// then only restores it and toggles TopMost to bring it to the front. ShowDialog blocks
		/// until the dialog closes, and the field is cleared afterwards.
		/// </summary>
		private void m_Mn_Configure_Click(object sender, EventArgs e)
		{
			if (m_ConfigForm != null)
			{
				if (m_ConfigForm.WindowState == FormWindowState.Minimized)
				{
					m_ConfigForm.WindowState = FormWindowState.Normal;
				}
				m_ConfigForm.TopMost = true;
				m_ConfigForm.TopMost = false;
				m_ConfigForm.Focus();
				return;
			}
			
			using (ConfigForm form = new ConfigForm(this))
			{
				m_ConfigForm = form;
				form.ShowDialog(this);
				form.ShowInTaskbar = false;
				form.Hide();
				form.Close();
			}
			m_ConfigForm = null;
		}

		/// <summary>
		/// Starts the Windows service named TTSA and waits up to 20 seconds for Running. Any
		/// failure, including the wait timing out, shows a message and returns false; the finally
		/// block resets the cursor on both paths.
		/// </summary>
		private bool StartWatchdogService()
		{
			Cursor.Current = Cursors.AppStarting;

			try
			{
				ServiceController controller = null;
				using (controller = new ServiceController("TTSA"))
				{
					controller.Start();
					controller.WaitForStatus(ServiceControllerStatus.Running,
					  TimeSpan.FromSeconds(20));
				}
			}
			catch (Exception)
			{
				MessageBox.Show("Could not start the TSA service.\r\n" +
					"Please make sure it is installed on this machine.",
					"TSA: Error Starting Service", MessageBoxButtons.OK,
					MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return false;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return true;
		}

		/// <summary>
		/// Same pattern as starting, but waits up to 25 seconds for Stopped.
		/// </summary>
		private bool StopWatchdogService()
		{
			Cursor.Current = Cursors.AppStarting;

			try
			{
				ServiceController controller = null;
				using (controller = new ServiceController(
					"TTSA"))
				{
					controller.Stop();
					controller.WaitForStatus(ServiceControllerStatus.Stopped,
					  TimeSpan.FromSeconds(25));
				}
			}
			catch (Exception)
			{
				MessageBox.Show("Could not stop the TSA service",
					"TSA: Error Stopping Service", MessageBoxButtons.OK,
					MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
				return false;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
			return true;
		}

		private void RestartAll()
		{
			m_ConfigSet.RestartAll();
		}

		private void StartAll()
		{
			m_ConfigSet.StartAll();
		}

		private void StopAll()
		{
			m_ConfigSet.StopAll();
		}

    /// <summary>
    /// Builds both sink chains of one TCP channel that listens on uiPort. Outgoing calls go through
    /// the binary formatter and then the custom sink that loads ZippingClientSink. Incoming calls
    /// go through the custom sink that loads ZippingServerSink before reaching the binary
    /// formatter. The zipping sinks therefore sit between the formatter and the transport in both
    /// directions.
    /// </summary>
    private void ConfigureRemoting(ushort uiPort)
    {
        Hashtable ht = new Hashtable();
        ht.Add("customSinkType", typeof(ZippingClientSink).FullName + ", " +
          "Brimeto.IS.Base");

        ArrayList props = new ArrayList();

        CustomClientSinkProvider ccp = new CustomClientSinkProvider(ht, props);

        BinaryClientFormatterSinkProvider bcfsp =
          new BinaryClientFormatterSinkProvider();
        bcfsp.Next = ccp;

        Hashtable hsht = new Hashtable();
        hsht.Add("customSinkType", typeof(ZippingServerSink).FullName + ", " +
          "Brimeto.IS.Base");
        
        CustomServerSinkProvider cssp = new CustomServerSinkProvider(hsht, props);                                   
                               
      	BinaryServerFormatterSinkProvider bssp =
          new BinaryServerFormatterSinkProvider();
        // The Low filter level limits which types the server formatter will deserialize from
        // incoming calls.
        bssp.TypeFilterLevel = TypeFilterLevel.Low;
        cssp.Next = bssp;

        Hashtable cht = new Hashtable();
        cht.Add("port", (int)uiPort);
        // With useIpAddress false, object URIs carry the machine name rather than an IP address,
        // matching the Dns host name used in the receiver URI.
        cht.Add("useIpAddress", false);

        TcpChannel tcp = new TcpChannel(cht, bcfsp, cssp);
        ChannelServices.RegisterChannel(tcp, false);

        // RemoteOnly sends full exception details only to callers on the same machine.
        System.Runtime.Remoting.RemotingConfiguration.CustomErrorsMode =
          System.Runtime.Remoting.CustomErrorsModes.RemoteOnly;
    }


		/// <summary>
		/// The default button is No, which shuts down only the service. Yes also stops all
		/// controlled services first, and Cancel does nothing. The application exits whether or not
		/// stopping the service succeeded.
		/// </summary>
		private void m_Mn_Shutdown_Click(object sender, EventArgs e)
		{
			DialogResult result = MessageBox.Show("You are about to shut " +
				"down the TSA service.\nDo you also want to stop all " +
				"controlled services and applications?\n\n" +
				"- Click Yes to shut down the TSA service and all controlled " +
				"services and applications\n- Click No to shut down the TSA " +
				"service only\n- Click Cancel to not stop any service or " +
				"application", "Stop Services and Applications?",
				MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question,
				MessageBoxDefaultButton.Button2);

			if (result == DialogResult.Yes)
			{
				StopAll();
			}

			if (result == DialogResult.Yes || result == DialogResult.No)
			{
				StopWatchdogService();
				Application.Exit();
			}
		}

		private void m_NotifyIcon_DoubleClick(object sender, EventArgs e)
		{
			m_Mn_Configure_Click(sender, e);
		}

		private void m_Mn_Start_Click(object sender, EventArgs e)
		{
			m_ConfigSet.StartAll();
		}

		private void m_Mn_Stop_Click(object sender, EventArgs e)
		{
			m_ConfigSet.StopAll();
		}

		private void m_Mn_Restart_Click(object sender, EventArgs e)
		{
			m_ConfigSet.RestartAll();
		}

		/// <summary>
		/// Shows the About form modally for the watchdog of the localhost entry. AboutOpen tracks
		/// it, so Hide can close it and a repeated click only brings it to the front.
		/// </summary>
		private void m_Mn_About_Click(object sender, EventArgs e)
		{
			if (AboutOpen == null)
			{
				About aboutForm = new About(m_ConfigSet[
					"localhost"].Watchdog);
				AboutOpen = aboutForm;
				aboutForm.ShowDialog(this);
				AboutOpen = null;
			}
			else
			{
				AboutOpen.TopMost = true;
				AboutOpen.TopMost = false;
				AboutOpen.Focus();
			}
		}

		public About AboutOpen
		{
			get { return m_About; }
			set { m_About = value; }
		}

		private About m_About;

		/// <summary>
		/// The state handler is detached before the ConfigSet is disposed, so a late state change
		/// cannot reach this form's tray icon.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			m_ConfigSet.OverallStateChanged
				-= new EventHandler<StateEventArgs>(m_ConfigSet_OverallStateChanged);
			m_ConfigSet.Dispose();
			// Mono's NotifyIcon does not join the container: left to its finalizer, it hangs or fails the exit.
			m_NotifyIcon.Dispose();

			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
			System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
			System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.m_NotifyIcon = new System.Windows.Forms.NotifyIcon(this.components);
			this.m_ContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.m_Mn_Start = new System.Windows.Forms.ToolStripMenuItem();
			this.m_Mn_Stop = new System.Windows.Forms.ToolStripMenuItem();
			this.m_Mn_Restart = new System.Windows.Forms.ToolStripMenuItem();
			this.m_Mn_Configure = new System.Windows.Forms.ToolStripMenuItem();
			this.m_Mn_Hide = new System.Windows.Forms.ToolStripMenuItem();
			this.m_Mn_Shutdown = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
			this.m_Mn_About = new System.Windows.Forms.ToolStripMenuItem();
			toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
			this.m_ContextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripMenuItem1
			// 
			toolStripMenuItem1.Name = "toolStripMenuItem1";
			toolStripMenuItem1.Size = new System.Drawing.Size(155, 6);
			// 
			// toolStripMenuItem2
			// 
			toolStripMenuItem2.Name = "toolStripMenuItem2";
			toolStripMenuItem2.Size = new System.Drawing.Size(155, 6);
			// 
			// toolStripMenuItem3
			// 
			toolStripMenuItem3.Name = "toolStripMenuItem3";
			toolStripMenuItem3.Size = new System.Drawing.Size(155, 6);
			// 
			// m_NotifyIcon
			// 
			this.m_NotifyIcon.ContextMenuStrip = this.m_ContextMenu;
			this.m_NotifyIcon.Icon = ((System.Drawing.Icon)(resources.GetObject("m_NotifyIcon.Icon")));
			this.m_NotifyIcon.Text = "TSA";
			this.m_NotifyIcon.Visible = true;
			this.m_NotifyIcon.DoubleClick += new System.EventHandler(this.m_NotifyIcon_DoubleClick);
			// 
			// m_ContextMenu
			// 
			this.m_ContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.m_Mn_Start,
				this.m_Mn_Stop,
				this.m_Mn_Restart,
				toolStripMenuItem1,
				this.m_Mn_Configure,
				toolStripMenuItem2,
				this.m_Mn_Hide,
				toolStripMenuItem3,
				this.m_Mn_Shutdown,
				this.toolStripMenuItem4,
				this.m_Mn_About});
			this.m_ContextMenu.Name = "m_ContextMenu";
			this.m_ContextMenu.Size = new System.Drawing.Size(159, 204);
			// 
			// m_Mn_Start
			// 
			this.m_Mn_Start.Name = "m_Mn_Start";
			this.m_Mn_Start.Size = new System.Drawing.Size(158, 22);
			this.m_Mn_Start.Text = "Start";
			this.m_Mn_Start.Click += new System.EventHandler(this.m_Mn_Start_Click);
			// 
			// m_Mn_Stop
			// 
			this.m_Mn_Stop.Name = "m_Mn_Stop";
			this.m_Mn_Stop.Size = new System.Drawing.Size(158, 22);
			this.m_Mn_Stop.Text = "Stop";
			this.m_Mn_Stop.Click += new System.EventHandler(this.m_Mn_Stop_Click);
			// 
			// m_Mn_Restart
			// 
			this.m_Mn_Restart.Name = "m_Mn_Restart";
			this.m_Mn_Restart.Size = new System.Drawing.Size(158, 22);
			this.m_Mn_Restart.Text = "Restart";
			this.m_Mn_Restart.Click += new System.EventHandler(this.m_Mn_Restart_Click);
			// 
			// m_Mn_Configure
			// 
			this.m_Mn_Configure.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.m_Mn_Configure.Name = "m_Mn_Configure";
			this.m_Mn_Configure.Size = new System.Drawing.Size(158, 22);
			this.m_Mn_Configure.Text = "Configure";
			this.m_Mn_Configure.Click += new System.EventHandler(this.m_Mn_Configure_Click);
			// 
			// m_Mn_Hide
			// 
			this.m_Mn_Hide.Name = "m_Mn_Hide";
			this.m_Mn_Hide.Size = new System.Drawing.Size(158, 22);
			this.m_Mn_Hide.Text = "Hide";
			this.m_Mn_Hide.Click += new System.EventHandler(this.m_Mn_Hide_Click);
			// 
			// m_Mn_Shutdown
			// 
			this.m_Mn_Shutdown.Name = "m_Mn_Shutdown";
			this.m_Mn_Shutdown.Size = new System.Drawing.Size(158, 22);
			this.m_Mn_Shutdown.Text = "Shut down TSA";
			this.m_Mn_Shutdown.Click += new System.EventHandler(this.m_Mn_Shutdown_Click);
			// 
			// toolStripMenuItem4
			// 
			this.toolStripMenuItem4.Name = "toolStripMenuItem4";
			this.toolStripMenuItem4.Size = new System.Drawing.Size(155, 6);
			// 
			// m_Mn_About
			// 
			this.m_Mn_About.Name = "m_Mn_About";
			this.m_Mn_About.Size = new System.Drawing.Size(158, 22);
			this.m_Mn_About.Text = "About";
			this.m_Mn_About.Click += new System.EventHandler(this.m_Mn_About_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(292, 266);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "MainForm";
			this.ShowInTaskbar = false;
			this.Text = "MainForm";
			this.m_ContextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.NotifyIcon m_NotifyIcon;
		private System.Windows.Forms.ContextMenuStrip m_ContextMenu;
		private System.Windows.Forms.ToolStripMenuItem m_Mn_Start;
		private System.Windows.Forms.ToolStripMenuItem m_Mn_Stop;
		private System.Windows.Forms.ToolStripMenuItem m_Mn_Restart;
		private System.Windows.Forms.ToolStripMenuItem m_Mn_Configure;
		private System.Windows.Forms.ToolStripMenuItem m_Mn_Hide;
		private System.Windows.Forms.ToolStripMenuItem m_Mn_Shutdown;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
		private System.Windows.Forms.ToolStripMenuItem m_Mn_About;
	}
}
