/*
 * Shows a watchdog's services and applications in two grids bound to one DataSet, and keeps them
 * in step with a Config object. The Config constructor fills both tables from Config's current
 * state and then subscribes to Config's change events. Each change handler reposts itself to the
 * control's thread, takes m_EventLock, finds the row through a dictionary keyed by service
 * identifier or command line, and refreshes it, often by rereading state from Config. Buttons and
 * cell edits go the other way: they read the active row's key, fetch properties from Config and
 * call Config's add, modify, remove, start or stop methods instead of editing rows themselves.
 * Dispose detaches the handlers through ReleaseFromConfig, and connection state changes swap the
 * grids for a lost-connection label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Watchdog;
using Brimeto.IS.GlobalStringTables;
using Brimeto.IS.Watchdog;

namespace TSA.UI
{
	public partial class WatchdogControl : UserControl
	{
		/// <summary>
		/// Held by every Config change handler around its row update, so one update never
		/// interleaves with another.
		/// </summary>
		private Object m_EventLock = new Object();
		/// <summary>
		/// Maps a service identifier, the same value stored in the RealName column, to its row in
		/// m_Services. Rows are added to and removed from this map together with the table.
		/// </summary>
		private Dictionary<String, DataRow> m_ServiceDict;
		/// <summary>
		/// Maps an application's command-line identifier, also stored in the CommandLine column, to
		/// its row in m_Applications.
		/// </summary>
		private Dictionary<String, DataRow> m_AppDict;
		private Config m_Config;

		public WatchdogControl()
		{
			// The dictionaries are created before InitializeComponent, so they already exist when
			// any designer-wired event handler runs.
			m_ServiceDict = new Dictionary<string, DataRow>();
			m_AppDict = new Dictionary<string, DataRow>();
			InitializeComponent();
			// Sets the initial half-and-half split of the two group boxes; that handler ignores
			// both arguments, so nulls are fine.
			WatchdogControl_SizeChanged( null, null );
		}

		public WatchdogControl( Config c )
			: this()
		{
			m_Config = c;

			// Start and Stop for applications stay hidden, as the designer leaves them, unless the
			// Config points at "localhost".
			if ( c.MachineName == "localhost" )
			{
				m_Bt_StartApp.Visible = true;
				m_Bt_StopApp.Visible = true;
			}

			if ( c.State == OverallState.NoWatchdogConnection )
			{
				// Called directly rather than through the StateChanged handler, because the
				// constructor already runs on the control's thread.
				OnConnectionLost( null, null );
			}
			else
			{
				foreach ( String realName in c.Services )
				{
					AddService( c.GetServiceProperties( realName ) );
					SetServiceState( realName, c.GetServiceState( realName ) );
				}

				foreach ( String cmdLine in c.Apps )
				{
					AddApplication( c.GetAppProperties( cmdLine ) );
					SetAppState( cmdLine, c.GetAppState( cmdLine ) );
				}
			}

			// The tables are filled before the handlers are attached, so change events only ever
			// update rows that are already present.
			RegisterAtConfig();
		}

		/// <summary>
		/// Adds one grid row and its dictionary entry. m_Services has RealName as its primary key,
		/// so a duplicate identifier makes Rows.Add throw before the dictionary is touched.
		/// </summary>
		public void AddService( ServiceProperties props )
		{
			DataRow row = m_Services.NewRow();
			row[m_Cl_Svc_Control.ColumnName] = props.Enabled;
			row[m_Cl_Svc_Restart.ColumnName] = props.AutoRestart;
			row[m_Cl_Svc_RealName.ColumnName] = props.Identifier;
			row[m_Cl_Svc_Name.ColumnName] = props.DisplayName;
			row[m_Cl_Svc_StartupType.ColumnName] = props.StartType;

			m_Services.Rows.Add( row );
			m_ServiceDict.Add( props.Identifier, row );
		}

		/// <summary>
		/// Builds the application row. The Name column gets only the executable's file name,
		/// ConfigFile gets the program arguments, and the full identifier goes into the hidden
		/// CommandLine key column.
		/// </summary>
		public void AddApplication( ProcessProperties props )
		{
			DataRow row = m_Applications.NewRow();
			row[m_Cl_App_CmdLine.ColumnName] = props.Identifier;
			row[m_Cl_App_Control.ColumnName] = props.Enabled;

			String name = props.StartInfo.FileName;
			// Strips a quoted path down to its text. Example: "\"C:\\Tools\\a b.exe\"" becomes
			// "C:\\Tools\\a b.exe" after both Substring calls, and Path.GetFileName then gives "a
			// b.exe".
			if ( name.StartsWith( "\"" ) )
			{
				name = name.Substring( 1 );
				name = name.Substring( 0, name.IndexOf( '"' ) );
			}
			row[m_Cl_App_Name.ColumnName] = Path.GetFileName( name );
			row[m_Cl_App_Config.ColumnName] = props.StartInfo.Arguments;

			m_Applications.Rows.Add( row );
			m_AppDict.Add( props.Identifier, row );
		}

		/// <summary>
		/// Writes the running, health and details text for a service. An unknown name is ignored
		/// because TryGetValue leaves row null.
		/// </summary>
		public void SetServiceState( String name, IWDObjectState state )
		{
			DataRow row;
			m_ServiceDict.TryGetValue( name, out row );
			if ( row != null )
			{
				// The label comes from the string table under "RunningState_" plus the enum name,
				// so every RunningState member needs a matching resource.
				row[m_Cl_Svc_Running] = StringTable.ResourceManager.GetString( "RunningState_" + state.Running.ToString() );
				// Health and a reason only mean something while the service runs. Otherwise Health
				// is cleared and Details shows at most the scheduled restart time.
				if ( state.Running == RunningState.Running )
				{
					row[m_Cl_Svc_Health.ColumnName] = StringTable.ResourceManager.GetString( "HealthState_" + state.Health.ToString() );
					if ( state.Health != HealthState.Healthy )
					{
						String message;
						{
							String key = "Details_Srv_" + state.HealthChangeReason.ToString();
							message = StringTable.ResourceManager.GetString( key );
						}
						if ( state.RestartUtc.HasValue )
						{
							// The string prints the minutes and seconds of the UTC restart time as
							// given, without conversion to local time.
							message += " " + String.Format( StringTable.ResourceManager.GetString( "Details_Srv_RestartAt" ), state.RestartUtc.Value );
						}
						row[m_Cl_Svc_HCR.ColumnName] = message;
					}
					else
					{
						row[m_Cl_Svc_HCR.ColumnName] = DBNull.Value;
					}
				}
				else
				{
					row[m_Cl_Svc_Health.ColumnName] = DBNull.Value;
					if ( state.RestartUtc.HasValue )
					{
						row[m_Cl_Svc_HCR.ColumnName] = String.Format( StringTable.ResourceManager.GetString( "Details_Srv_RestartAt" ),
							state.RestartUtc.Value );
					}
					else
					{
						row[m_Cl_Svc_HCR.ColumnName] = DBNull.Value;
					}
				}
			}
		}

		/// <summary>
		/// Same logic as SetServiceState, for applications, but the reason keys use the
		/// "Details_App_" prefix.
		/// </summary>
		public void SetAppState( String commandline, IWDObjectState state )
		{
			DataRow row;
			m_AppDict.TryGetValue( commandline, out row );
			if ( row != null )
			{
				row[m_Cl_App_Running] = StringTable.ResourceManager.GetString( "RunningState_" + state.Running.ToString() );
				if ( state.Running == RunningState.Running )
				{
					row[m_Cl_App_Health.ColumnName] = StringTable.ResourceManager.GetString( "HealthState_" + state.Health.ToString() );

					if ( state.Health != HealthState.Healthy )
					{
						String message;
						{
							String key = "Details_App_" + state.HealthChangeReason.ToString();
							message = StringTable.ResourceManager.GetString( key );
						}
						if ( state.RestartUtc.HasValue )
						{
							message += " " + String.Format( StringTable.ResourceManager.GetString( "Details_App_RestartAt" ), state.RestartUtc.Value );
						}
						row[m_Cl_App_HCR.ColumnName] = message;
					}
					else
					{
						row[m_Cl_App_HCR.ColumnName] = DBNull.Value;
					}
				}
				else
				{
					row[m_Cl_App_Health.ColumnName] = DBNull.Value;
					if ( state.RestartUtc.HasValue )
					{
						row[m_Cl_App_HCR.ColumnName] = String.Format( StringTable.ResourceManager.GetString( "Details_App_RestartAt" ),
							state.RestartUtc.Value );
					}
					else
					{
						row[m_Cl_App_HCR.ColumnName] = DBNull.Value;
					}
				}
			}
		}

		/// <summary>
		/// Splits the control's height evenly. Example: a height of 300 gives two 150-pixel groups
		/// with the second at y=150; with 301 the integer division leaves the bottom pixel unused.
		/// </summary>
		private void WatchdogControl_SizeChanged( Object sender, EventArgs e )
		{
			m_Group_Services.Height = this.Height / 2;

			m_Group_Applications.Height = this.Height / 2;
			m_Group_Applications.Location = new Point( 0, this.Height / 2 );
		}

		/// <summary>
		/// Must subscribe exactly the handlers that ReleaseFromConfig detaches, or a disposed
		/// control would stay reachable from Config's events.
		/// </summary>
		private void RegisterAtConfig()
		{
			m_Config.ErrorOccurred += Config_ErrorOccurred;

			m_Config.ProcessAdded += Config_ProcessAdded;
			m_Config.ProcessRemoved += Config_ProcessRemoved;
			m_Config.ProcessConfChanged += Config_ProcessConfChanged;
			m_Config.ProcessHealthChanging += Config_ProcessHealthChanging;
			m_Config.ProcessRunningStateChanging += Config_ProcessRunningStateChanging;

			m_Config.ServiceAdded += Config_ServiceAdded;
			m_Config.ServiceRemoved += Config_ServiceRemoved;
			m_Config.ServiceConfChanged += Config_ServiceConfChanged;
			m_Config.ServiceHealthChanging += Config_ServiceHealthChanging;
			m_Config.ServiceRunningStateChanging += Config_ServiceRunningStateChanging;

			m_Config.StateChanged += m_Config_StateChanged;
		}

		/// <summary>
		/// Each connection change is marshalled with BeginInvoke, so the visibility changes always
		/// run on the control's thread.
		/// </summary>
		private void m_Config_StateChanged( Object sender, StateEventArgs e )
		{
			if ( e.State == OverallState.NoWatchdogConnection )
			{
				this.BeginInvoke((EventHandler)OnConnectionLost);
			}
			else
			{
				this.BeginInvoke((EventHandler)OnConnectionFound);
			}
		}

		/// <summary>
		/// Hides both groups and moves the label to the top-left, replacing the designer's
		/// position.
		/// </summary>
		private void OnConnectionLost( Object sender, EventArgs e )
		{
			m_Group_Applications.Visible = false;
			m_Group_Services.Visible = false;
			m_Label_LostConnection.Location = new Point( 10, 10 );
			m_Label_LostConnection.Visible = true;
		}

		/// <summary>
		/// Only restores visibility; rows are not reloaded here and keep whatever the change
		/// handlers last wrote.
		/// </summary>
		private void OnConnectionFound( Object sender, EventArgs e )
		{
			m_Label_LostConnection.Visible = false;
			m_Group_Services.Visible = true;
			m_Group_Applications.Visible = true;
		}

		/// <summary>
		/// With the parameterless constructor m_Config stays null. The catch absorbs the resulting
		/// exception, so Dispose still completes.
		/// </summary>
		private void ReleaseFromConfig()
		{
			try
			{
				m_Config.ErrorOccurred -= Config_ErrorOccurred;

				m_Config.ProcessAdded -= Config_ProcessAdded;
				m_Config.ProcessRemoved -= Config_ProcessRemoved;
				m_Config.ProcessConfChanged -= Config_ProcessConfChanged;
				m_Config.ProcessHealthChanging -= Config_ProcessHealthChanging;
				m_Config.ProcessRunningStateChanging -= Config_ProcessRunningStateChanging;

				m_Config.ServiceAdded -= Config_ServiceAdded;
				m_Config.ServiceRemoved -= Config_ServiceRemoved;
				m_Config.ServiceConfChanged -= Config_ServiceConfChanged;
				m_Config.ServiceHealthChanging -= Config_ServiceHealthChanging;
				m_Config.ServiceRunningStateChanging -= Config_ServiceRunningStateChanging;

				m_Config.StateChanged -= m_Config_StateChanged;
			}
			catch ( Exception ) { }
		}

		/// <summary>
		/// Unlike the handlers below, this one is not posted to the control's thread, so the
		/// message box appears on whichever thread raised the event.
		/// </summary>
		private void Config_ErrorOccurred( Object sender, Brimeto.IS.Base.Watchdog.ErrorEventArgs e )
		{
			// The argument order is intentional: {3} is the exception message and {2} is the full
			// stack trace, so the message prints above the trace.
			String logString = String.Format( "TSA: An error occurred at \"{0}\" while taking action \"{1}\".\n" +
				"Exception: {3}\n{2}", e.Origin, e.Action, EventLogger.GetFullStackTrace( e.Exception ), e.Exception.Message );
			try
			{
				MessageBox.Show( logString, "TSA Error", MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1 );
			}
			catch ( Exception ) { }
		}

		/// <summary>
		/// Config events may arrive on a remoting thread. Such a call is posted to the control's
		/// thread, where the grid tables live, and true tells the handler to return at once.
		/// </summary>
		private bool PostToControlThread<T>( EventHandler<T> handler, Object sender, T e )
		{
			if ( !this.InvokeRequired )
				return false;
			this.BeginInvoke( handler, sender, e );
			return true;
		}

		/// <summary>
		/// Adds the row, then fills its state from Config, because the event only carries
		/// properties.
		/// </summary>
		private void Config_ProcessAdded( Object sender, ConfEventArgs e )
		{
			if ( PostToControlThread( Config_ProcessAdded, sender, e ) )
				return;
			lock ( m_EventLock )
			{
				var props = (ProcessProperties)e.NewProps;
				AddApplication( props );
				SetAppState( props.Identifier, m_Config.GetAppState( props.Identifier ) );
			}
		}

		/// <summary>
		/// The sender is the application's identifier string, not an object; the same holds for
		/// every Config handler below.
		/// </summary>
		private void Config_ProcessRemoved( Object sender, ConfEventArgs e )
		{
			if ( PostToControlThread( Config_ProcessRemoved, sender, e ) )
				return;
			lock ( m_EventLock )
			{
				DataRow row;
				m_AppDict.TryGetValue( (String)sender, out row );
				if ( row != null )
				{
					m_AppDict.Remove( (String)sender );
					m_Applications.Rows.Remove( row );
				}
			}
		}

		/// <summary>
		/// Only the Control cell is refreshed from the new properties. The Name and ConfigFile
		/// cells keep their values, and the state is reread from Config.
		/// </summary>
		private void Config_ProcessConfChanged( Object sender, ConfEventArgs e )
		{
			if ( PostToControlThread( Config_ProcessConfChanged, sender, e ) )
				return;
			lock ( m_EventLock )
			{
				DataRow row;
				m_AppDict.TryGetValue( (String)sender, out row );
				if ( row != null )
				{
					ProcessProperties props = (ProcessProperties)e.NewProps;
					row[m_Cl_App_Control.ColumnName] = props.Enabled;
					SetAppState( props.Identifier, m_Config.GetAppState( props.Identifier ) );
				}
			}
		}

		/// <summary>
		/// If the application is not running, only the Details cell is cleared and Health is left
		/// as it was.
		/// </summary>
		private void Config_ProcessHealthChanging( Object sender, HealthEventArgs e )
		{
			if ( PostToControlThread( Config_ProcessHealthChanging, sender, e ) )
				return;
			lock ( m_EventLock )
			{
				DataRow row;
				m_AppDict.TryGetValue( (String)sender, out row );
				if ( row != null )
				{
					if ( m_Config.GetAppState( (String)sender ).Running == RunningState.NotRunning )
					{
						row[m_Cl_App_HCR.ColumnName] = DBNull.Value;
					}
					else
					{
						// Writes the HealthState value itself, not the string-table text that
						// SetAppState puts in the same column.
						row[m_Cl_App_Health.ColumnName] = e.NewState;

						if ( e.NewState != HealthState.Healthy )
						{
							String message;
							{
								String key = "Details_App_" + e.ReasonForChange.ToString();
								message = StringTable.ResourceManager.GetString( key );
							}
							if ( e.RestartUtc.HasValue )
							{
								message += " " + String.Format( StringTable.ResourceManager.GetString( "Details_App_RestartAt" ), e.RestartUtc.Value );
							}
							row[m_Cl_App_HCR.ColumnName] = message;
						}
						else
						{
							row[m_Cl_App_HCR.ColumnName] = DBNull.Value;
						}
					}
				}
			}
		}

		/// <summary>
		/// The event arguments are ignored; the whole state is reread from Config and rendered
		/// through SetAppState.
		/// </summary>
		private void Config_ProcessRunningStateChanging( Object sender, RunningEventArgs e )
		{
			if ( PostToControlThread( Config_ProcessRunningStateChanging, sender, e ) )
				return;
			lock ( m_EventLock )
			{
				DataRow row;
				m_AppDict.TryGetValue( (String)sender, out row );
				if ( row != null )
				{
					SetAppState( (String)sender, m_Config.GetAppState( (String)sender ) );
				}
			}
		}

		private void Config_ServiceAdded( Object sender, ConfEventArgs e )
		{
			if ( PostToControlThread( Config_ServiceAdded, sender, e ) )
				return;
			lock ( m_EventLock )
			{
				var props = (ServiceProperties)e.NewProps;
				AddService( props );
				SetServiceState( props.Identifier, m_Config.GetServiceState( props.Identifier ) );
			}
		}

		private void Config_ServiceRemoved( Object sender, ConfEventArgs e )
		{
			if ( PostToControlThread( Config_ServiceRemoved, sender, e ) )
				return;
			lock ( m_EventLock )
			{
				DataRow row;
				m_ServiceDict.TryGetValue( (String)sender, out row );
				if ( row != null )
				{
					m_Services.Rows.Remove( row );
					m_ServiceDict.Remove( (String)sender );
				}
			}
		}

		private void Config_ServiceConfChanged( Object sender, ConfEventArgs e )
		{
			if ( PostToControlThread( Config_ServiceConfChanged, sender, e ) )
				return;
			lock ( m_EventLock )
			{
				DataRow row;
				m_ServiceDict.TryGetValue( (String)sender, out row );
				if ( row != null )
				{
					ServiceProperties props = (ServiceProperties)e.NewProps;
					row[m_Cl_Svc_Control.ColumnName] = props.Enabled;
					row[m_Cl_Svc_Restart.ColumnName] = props.AutoRestart;
					row[m_Cl_Svc_StartupType.ColumnName] = props.StartType;
					SetServiceState( props.Identifier, m_Config.GetServiceState( props.Identifier ) );
				}
			}
		}

		/// <summary>
		/// Unlike the application variant, a stopped service leaves both Health and Details
		/// untouched here.
		/// </summary>
		private void Config_ServiceHealthChanging( Object sender, HealthEventArgs e )
		{
			if ( PostToControlThread( Config_ServiceHealthChanging, sender, e ) )
				return;
			lock ( m_EventLock )
			{
				DataRow row;
				m_ServiceDict.TryGetValue( (String)sender, out row );
				if ( row != null && m_Config.GetServiceState( (String)sender ).Running != RunningState.NotRunning )
				{
					row[m_Cl_Svc_Health.ColumnName] = e.NewState;

					if ( e.NewState != HealthState.Healthy )
					{
						String message;
						{
							String key = "Details_Srv_" + e.ReasonForChange.ToString();
							message = StringTable.ResourceManager.GetString( key );
						}
						if ( e.RestartUtc.HasValue )
						{
							message += " " + String.Format( StringTable.ResourceManager.GetString( "Details_Srv_RestartAt" ), e.RestartUtc.Value );
						}
						row[m_Cl_Svc_HCR.ColumnName] = message;
					}
					else
					{
						row[m_Cl_Svc_HCR.ColumnName] = DBNull.Value;
					}
				}
			}
		}

		/// <summary>
		/// Rereads the full service state from Config instead of using the event arguments.
		/// </summary>
		private void Config_ServiceRunningStateChanging( Object sender, RunningEventArgs e )
		{
			if ( PostToControlThread( Config_ServiceRunningStateChanging, sender, e ) )
				return;
			lock ( m_EventLock )
			{
				DataRow row;
				m_ServiceDict.TryGetValue( (String)sender, out row );
				if ( row != null )
				{
					SetServiceState( (String)sender, m_Config.GetServiceState( (String)sender ) );
				}
			}
		}

		/// <summary>
		/// No row is added here; rows reach m_Applications only through the constructor and the
		/// ProcessAdded handler. New applications start with Enabled set.
		/// </summary>
		private void m_Bt_Add_Click( Object sender, EventArgs e )
		{
			ApplicationForm form = new ApplicationForm();
			form.Text = "Add Application";
			DialogResult res = form.ShowDialog();
			if ( res == DialogResult.OK )
			{
				var props = new ProcessProperties( form.Exe, form.Config );
				props.Enabled = true;
				m_Config.AddApplication( props );
			}
		}

		/// <summary>
		/// Config removes an application by its file name and arguments, so the properties are
		/// looked up from the row's CommandLine key first.
		/// </summary>
		private void m_Bt_Remove_Click( Object sender, EventArgs e )
		{
			UltraGridRow row = m_Grid_Applications.ActiveRow;
			if ( row == null ) return;

			DialogResult res = MessageBox.Show( "Really remove the selected application?", "Confirm Remove",
				MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1 );
			if ( res == DialogResult.Yes )
			{
				var props = m_Config.GetAppProperties( (String)row.Cells[m_Cl_App_CmdLine.ColumnName].Value );
				m_Config.RemoveApplication( props.StartInfo.FileName, props.StartInfo.Arguments );
			}
		}

		/// <summary>
		/// The existing Enabled flag is copied from the grid cell, and the old file name and
		/// arguments identify the entry to replace.
		/// </summary>
		private void m_Bt_Modify_Click( Object sender, EventArgs e )
		{
			UltraGridRow row = m_Grid_Applications.ActiveRow;
			if ( row == null ) return;

			ApplicationForm form = new ApplicationForm();
			form.Text = "Modify Application";
			var oldProps = m_Config.GetAppProperties( (String)row.Cells[m_Cl_App_CmdLine.ColumnName].Value );
			form.Exe = oldProps.StartInfo.FileName;
			form.Config = oldProps.StartInfo.Arguments;
			DialogResult res = form.ShowDialog();
			if ( res == DialogResult.OK )
			{
				var newProps = new ProcessProperties( form.Exe, form.Config );
				newProps.Enabled = (Boolean)row.Cells[m_Cl_App_Control.ColumnName].Value;
				m_Config.ModifyApplication( oldProps.StartInfo.FileName, oldProps.StartInfo.Arguments, newProps );
			}
		}

		private void m_Bt_StartApp_Click( Object sender, EventArgs e )
		{
			UltraGridRow row = m_Grid_Applications.ActiveRow;
			if ( row == null ) return;

			String cmdLine = (String)row.Cells[m_Cl_App_CmdLine.ColumnName].Value;
			m_Config.StartApplication( cmdLine );
		}

		private void m_Bt_StartService_Click( Object sender, EventArgs e )
		{
			UltraGridRow row = m_Grid_Services.ActiveRow;
			if ( row == null ) return;

			String name = (String)row.Cells[m_Cl_Svc_RealName.ColumnName].Value;
			m_Config.StartService( name );
		}

		/// <summary>
		/// When auto-restart is on, the dialog defaults to Yes, which keeps the setting. Choosing
		/// No writes AutoRestart=false to Config before the stop request is sent.
		/// </summary>
		private void m_Bt_StopService_Click( Object sender, EventArgs e )
		{
			UltraGridRow row = m_Grid_Services.ActiveRow;
			if ( row == null ) return;

			String name = (String)row.Cells[m_Cl_Svc_RealName.ColumnName].Value;
			var autoRestart = (Boolean)row.Cells[m_Cl_Svc_Restart.ColumnName].Value;
			if ( autoRestart )
			{
				DialogResult restart = MessageBox.Show(
					String.Format( "The service '{0}' is configured to restart automatically.\n\n" +
						"- Click Yes to keep this setting.\n" +
						"- Click No to switch off automatic restart.", (String)row.Cells[m_Cl_Svc_Name.ColumnName].Value ),
						"Keep Automatic Restart?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2 );
				if ( restart == DialogResult.No )
				{
					ServiceProperties oldProps = m_Config.GetServiceProperties( name );
					oldProps.AutoRestart = false;
					m_Config.ModifyService( oldProps );
				}
			}

			m_Config.StopService( name );
		}

		private void m_Bt_RestartService_Click(object sender, EventArgs e)
		{
			UltraGridRow row = m_Grid_Services.ActiveRow;
			if ( row == null ) return;

			String name = (String)row.Cells[m_Cl_Svc_RealName.ColumnName].Value;
			m_Config.RestartService( name );
		}
 
		private void m_Bt_StopApp_Click( Object sender, EventArgs e )
		{
			UltraGridRow row = m_Grid_Applications.ActiveRow;
			if ( row == null ) return;

			String cmdLine = (String)row.Cells[m_Cl_App_CmdLine.ColumnName].Value;
			m_Config.StopApplication( cmdLine );
		}


		/// <summary>
		/// Reacts only to the Control checkbox. EditorResolved gives the value being edited, which
		/// becomes the new Enabled flag written back through ModifyApplication.
		/// </summary>
		private void m_Grid_Applications_CellChange( Object sender, CellEventArgs e )
		{
			if ( e.Cell.Column.Key == m_Cl_App_Control.ColumnName )
			{
				Boolean newVal = (Boolean)e.Cell.EditorResolved.Value;

				var props = m_Config.GetAppProperties( (String)e.Cell.Row.Cells[m_Cl_App_CmdLine.ColumnName].Value );
				props.Enabled = newVal;
				m_Config.ModifyApplication( props.StartInfo.FileName, props.StartInfo.Arguments, props );
			}
		}

		/// <summary>
		/// Rejects a change to the Restart cell while the service is not enabled in Config, so
		/// auto-restart cannot be turned on for an uncontrolled service.
		/// </summary>
		private void m_Grid_Services_BeforeCellUpdate( Object sender, BeforeCellUpdateEventArgs e )
		{
			if ( e.Cell.Column.Key == m_Cl_Svc_Restart.ColumnName )
			{
				var realName = (String)e.Cell.Row.Cells[m_Cl_Svc_RealName.ColumnName].Value;
				var props = m_Config.GetServiceProperties( realName );
				if ( !props.Enabled )
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Each editable service column is written back to Config through ModifyService, never
		/// directly into the row.
		/// </summary>
		private void m_Grid_Services_CellChange( Object sender, CellEventArgs e )
		{
			if ( e.Cell.Column.Key == m_Cl_Svc_Control.ColumnName )
			{
				var newVal = (Boolean)e.Cell.EditorResolved.Value;

				var props = m_Config.GetServiceProperties( (String)e.Cell.Row.Cells[m_Cl_Svc_RealName.ColumnName].Value );
				props.Enabled = newVal;
				// Turning Control off also turns AutoRestart off, so a disabled service never
				// keeps auto-restart in Config.
				if ( !props.Enabled )
				{
					props.AutoRestart = false;
				}
				m_Config.ModifyService( props );
			}
			else if ( e.Cell.Column.Key == m_Cl_Svc_Restart.ColumnName )
			{
				var newVal = (Boolean)e.Cell.EditorResolved.Value;

				var props = m_Config.GetServiceProperties( (String)e.Cell.Row.Cells[m_Cl_Svc_RealName.ColumnName].Value );
				if ( props.Enabled )
				{
					props.AutoRestart = newVal;
				}
				else
				{
					// AutoRestart is still sent to Config as false, the cell edit is undone, and
					// the user is told to enable Control first.
					props.AutoRestart = false;
					e.Cell.CancelUpdate();
					MessageBox.Show( "Please check the \"Control\" column before activating automatic restart.", "No Automatic Restart",
						MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
				}
				m_Config.ModifyService( props );
			}
			else if ( e.Cell.Column.Key == m_Cl_Svc_StartupType.ColumnName )
			{
				// The combo editor's value list holds StartupType values, so the cast matches what
				// the user picked.
				var type = (StartupType)e.Cell.EditorResolved.Value;

				ServiceProperties props = m_Config.GetServiceProperties( (String)e.Cell.Row.Cells[m_Cl_Svc_RealName.ColumnName].Value );
				props.StartType = type;
				m_Config.ModifyService( props );
			}
		}

		/// <summary>
		/// Sets the grid-wide tooltip for the cell under the mouse. The Name cell shows the full
		/// executable path from Config, Control shows Yes or No, and other cells show their value,
		/// with DBNull giving an empty string.
		/// </summary>
		private void m_Grid_Applications_MouseEnterElement( Object sender, UIElementEventArgs e )
		{
			var cell = e.Element.GetContext( typeof( UltraGridCell ) ) as UltraGridCell;
			if ( cell != null )
			{
				toolTip1.Active = true;
				String key = cell.Column.Key;
				if ( key == m_Cl_App_Name.ColumnName )
				{
					String cmdLine = cell.Row.Cells[m_Cl_App_CmdLine.ColumnName].Value.ToString();
					String toolTip = m_Config.GetAppProperties( cmdLine ).StartInfo.FileName;
					toolTip1.SetToolTip( (Control)sender, toolTip );
				}
				else if ( key == m_Cl_App_Control.ColumnName )
				{
					toolTip1.SetToolTip( (Control)sender, ( (Boolean)cell.Value ) ? "Yes" : "No" );
				}
				else
				{
					toolTip1.SetToolTip( (Control)sender, cell.Value.ToString() );
				}
			}
		}

		/// <summary>
		/// StartupType cells show the enum name, and the two checkbox columns show Yes or No.
		/// </summary>
		private void m_Grid_Services_MouseEnterElement( Object sender, UIElementEventArgs e )
		{
			var cell = e.Element.GetContext( typeof( UltraGridCell ) ) as UltraGridCell;
			if ( cell != null )
			{
				String key = cell.Column.Key;
				toolTip1.Active = true;
				if ( key == m_Cl_Svc_StartupType.ColumnName )
				{
					toolTip1.SetToolTip( (Control)sender, ( (StartupType)cell.Value ).ToString() );
				}
				else if ( ( key == m_Cl_Svc_Control.ColumnName ) || ( key == m_Cl_Svc_Restart.ColumnName ) )
				{
					toolTip1.SetToolTip( (Control)sender, ( (Boolean)cell.Value ) ? "Yes" : "No" );
				}
				else
				{
					toolTip1.SetToolTip( (Control)sender, cell.Value.ToString() );
				}
			}
		}

		/// <summary>
		/// Same as Modify; it does nothing when no row is active.
		/// </summary>
		private void m_Grid_Applications_DoubleClick( Object sender, EventArgs e )
		{
			m_Bt_Modify_Click( sender, e );
		}
	}
}
