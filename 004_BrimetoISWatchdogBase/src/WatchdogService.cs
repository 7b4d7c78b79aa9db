using System;
using System.Diagnostics;
using System.ServiceProcess;

using Brimeto.IS.Base.Watchdog;

namespace Brimeto.IS.Watchdog.Base
{
	public class WatchdogService : WatchdogObjectBase, IDisposable
	{
		#region Construction, Destruction

		public WatchdogService(ServiceProperties serviceProps, ServiceController srv, bool ownService, WatchdogProperties props, string remoteMessageReceiverUri, IWatchdog watchdog)
			: base(serviceProps, srv, ownService, props, remoteMessageReceiverUri, watchdog)
		{
			// The initial state is binary: any status other than Running, including StartPending
			// or StopPending, counts as Stopped.
			ServiceControllerStatus status = srv.Status;

			if (status == ServiceControllerStatus.Running)
				this.RunningState = RunningState.Running;
			else
				this.RunningState = RunningState.NotRunning;

			serviceProps.DisplayName = srv.DisplayName;

			// The interval is in milliseconds; with the default of 1 second this is 1000. A rate
			// of 0 gives an interval of 0, which System.Timers.Timer rejects.
			m_Timer = new System.Timers.Timer(1000 * Properties.UpdateRateSeconds_ServiceRunning);
			m_Timer.Elapsed += new System.Timers.ElapsedEventHandler(WaitForStatusRunning);
			m_Timer.AutoReset = true;
			m_Timer.Start();
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Gets the name of the service to monitor
		/// </summary>
		/// <value>
		/// A <see cref="T:System.String"/> representing the Windows service name to monitor
		/// </value>
		public string ServiceName
		{
			get { return WDObjectProperties.Identifier; }
		}

		System.Timers.Timer m_Timer = null;

		/// <summary>
		/// Updates the RunningState as value returned from ServiceController.Status every m_UpdateRateSeconds seconds.
		/// </summary>
		/// <param name="sender">source</param>
		/// <param name="e">Event args</param>
		private void WaitForStatusRunning(object sender, System.Timers.ElapsedEventArgs e)
		{
			// The timer is stopped for the duration of the check and restarted at the end, so a
			// slow status query cannot overlap the next tick even with AutoReset on.
			m_Timer.Stop();
			ServiceController sc = (ServiceController) MonitoredComponent;
			try
			{
				// Refresh is needed because ServiceController caches Status; without it the same
				// state would be reported on every tick.
				sc.Refresh();
				bool tryAgain = false;
				do
				{
					try
					{
						ServiceControllerStatus ScStatus = sc.Status;
						if (ScStatus == ServiceControllerStatus.Running)
						{
							if (this.RunningState != RunningState.Running)
							{
                                this.RunningState = RunningState.Running;
							}
						}
						else
						{
							// The polling fail counter is reset whenever the service is not
							// running, so failed polls from a stopped period do not add up toward
							// the consecutive-fail threshold.
							ResetPollingFailCounter();
							if (this.RunningState != RunningState.NotRunning)
							{
								this.RunningState = RunningState.NotRunning;
							}
						}
						tryAgain = false;
					}
					catch (System.ComponentModel.Win32Exception w32e)
					{
						// Only one retry is allowed; a second Win32 error after the controller was
						// recreated is thrown on.
						if (tryAgain)
						{
							throw;
						}

						// An invalid handle means the cached controller is no longer usable; a
						// fresh controller for the same name on the local machine replaces it, and
						// the old one is disposed after the swap so MonitoredComponent never
						// points to a disposed object.
						if (w32e.NativeErrorCode == NativeErrorCodeType.ERROR_INVALID_HANDLE)
						{
							string serviceName = sc.ServiceName;
							ServiceController newSc = new ServiceController(serviceName, ".");
							MonitoredComponent = newSc;
							sc.Dispose();
							sc = newSc;		// resolve current service controller object
							tryAgain = true;
						}
						else
						{
							throw;
						}
					}
				}
				while (tryAgain);
			}
			catch (System.InvalidOperationException)
			{
				// ignore
			}
			catch (Exception ex)
			{
				ErrorManager.FireErrorOccurred("Monitored Service", WatchdogAction.RefreshStatus, null, ex);
			}
			// The restart is wrapped so that a timer disposed in the meantime by Dispose() does
			// not raise from the timer thread.
			try
			{
				m_Timer.Start();
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Implementing IDisposable interface
		/// Kills timer thread
		/// </summary>
		public override void Dispose()
		{
			// The timer is stopped before disposal so no further status check starts against a
			// disposed controller.
			m_Timer.Stop();
			m_Timer.Dispose();
			base.Dispose();
		}

		#endregion

		#region Action implementations

		/// <summary>
		/// Starts the service if it is stopped
		/// </summary>
		/// 
		public override void Start()
		{
			ServiceController sc = (ServiceController) MonitoredComponent;
			try
			{
				sc.Refresh();
				// Start is only issued from Stopped; a service in a pending state is left alone.
				if (sc.Status == ServiceControllerStatus.Stopped)
					sc.Start();
			}
			catch (System.Exception ex)
			{
				// An "already running" error is ignored, and a logon failure is reported with a
				// readable explanation. Other Win32 errors wrapped in InvalidOperationException
				// are reported as they are.
				if (ex is System.InvalidOperationException && ex.InnerException != null && ex.InnerException is System.ComponentModel.Win32Exception)
				{
					System.ComponentModel.Win32Exception w32ex = (System.ComponentModel.Win32Exception) ex.InnerException;
					if (w32ex.NativeErrorCode != NativeErrorCodeType.ERROR_SERVICE_ALREADY_RUNNING)
					{
						if (w32ex.NativeErrorCode == NativeErrorCodeType.ERROR_SERVICE_LOGON_FAILED)
						{
							// Service could not be started due to a logon failure.
							ErrorManager.FireErrorOccurred(ServiceName, WatchdogAction.StartService, "Exception_StartService", new Exception(
								string.Format("The service {0} could not be started due to a logon failure.\n\n"
								+ "Possible reasons:\n"
								+ "- A wrong password was supplied for the service's user account\n"
								+ "  Check the service's log on properties.\n\n"
								+ "- The service's user account does not have permission to log on as a service\n"
								+ "  Check your local security policy",
								ServiceName)));
							return;
						}
						ErrorManager.FireErrorOccurred(ServiceName, WatchdogAction.StartService, "Exception_StartService", ex);
					}
				}
				else
				{
					ErrorManager.FireErrorOccurred(ServiceName, WatchdogAction.StartService, "Exception_StartService", ex);
				}
			}
		}

		/// <summary>
		/// Stops the service and waits timeout period for it to stop. Kills the service process if stop did not succeed.
		/// </summary>		
		public override void Stop()
		{
			ServiceController sc = (ServiceController) MonitoredComponent;
			try
			{
				sc.Refresh();
				if (sc.Status == ServiceControllerStatus.Running)
					sc.Stop();
				try
				{
					// The wait also runs when the service was not Running, so a StopPending
					// service gets the full timeout before being killed.
					sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, Properties.TimeoutSeconds_StopService));
				}
				catch (System.ServiceProcess.TimeoutException)
				{
					// service didn't stop within timeout...
					// kill will follow
				}
				sc.Refresh();
				if (sc.Status != ServiceControllerStatus.Stopped)
				{
					// force kill process
					uint iSrvPid = ServiceProcessHelper.GetServiceProcess(sc.ServiceName);
					// The process id is checked against int.MaxValue because GetProcessById takes
					// an int; 0 means no process was found and nothing is killed.
					if ((iSrvPid > 0) && (iSrvPid <= int.MaxValue))
					{
						Process.GetProcessById((int) iSrvPid).Kill();
					}
				}
			}
			catch (System.Exception ex)
			{
				ErrorManager.FireErrorOccurred(ServiceName, WatchdogAction.StopService, "Exception_StopService", ex);
			}
		}

		public override void Restart()
		{
			ServiceController sc = (ServiceController) MonitoredComponent;
			try
			{
				sc.Refresh();
				// wait until service has been started if its status = StartPending
				if (sc.Status == ServiceControllerStatus.StartPending)
				{
					// Waiting for Running first means a service that is still starting can be
					// stopped cleanly rather than being skipped by the Running check below.
					sc.WaitForStatus(ServiceControllerStatus.Running, new TimeSpan(0, 0, Properties.TimeoutSeconds_StopService));
					sc.Refresh();
				}

				try
				{
					// stop service
					if (sc.Status == ServiceControllerStatus.Running)
					{
						sc.Stop();
						sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, Properties.TimeoutSeconds_StopService));
						sc.Refresh();
					}

					// wait until service has been stopped if its status = StopPending
					if (sc.Status == ServiceControllerStatus.StopPending)
					{
						sc.WaitForStatus(ServiceControllerStatus.Stopped, new TimeSpan(0, 0, Properties.TimeoutSeconds_StopService));
					}
				}
				catch (System.ServiceProcess.TimeoutException)
				{
					// service didn't stop within timeout...
					// kill will follow

					sc.Refresh();
					if (sc.Status != ServiceControllerStatus.Stopped)
					{
						// force kill process
						uint iSrvPid = ServiceProcessHelper.GetServiceProcess(sc.ServiceName);
						if ((iSrvPid > 0) && (iSrvPid <= int.MaxValue))
						{
							Process.GetProcessById((int) iSrvPid).Kill();
							// The short pause gives the service manager time to register the
							// killed process before the final Refresh checks for Stopped.
							System.Threading.Thread.Sleep(100);
						}
					}
				}

				sc.Refresh();
				// Start is only issued once the service reports Stopped; if the kill has not taken
				// effect yet, the restart ends without starting the service.
				if (sc.Status == ServiceControllerStatus.Stopped)
					sc.Start();
			}
			catch (System.Exception ex)
			{
				ErrorManager.FireErrorOccurred(ServiceName, WatchdogAction.RestartService, "Exception_RestartService", ex);
			}
		}

		protected override void PropertiesChanging(IWDObjectProperties newProps)
		{
            ServiceProperties oldProps = (ServiceProperties)WDObjectProperties;
            ServiceProperties sProps = (ServiceProperties)newProps;
			// The startup type is written to Windows only when it differs, which avoids needless
			// service configuration changes on every property update.
			if (oldProps.StartType != sProps.StartType)
			{
				StartupTypeHelper.SetStartupType(sProps.Identifier, sProps.StartType);
			}
		}

		#endregion
	}
}
