using System;
using System.Diagnostics;
using System.Management;
using System.ComponentModel;
using System.Threading;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Watchdog;
using System.ServiceProcess;
namespace Brimeto.IS.Watchdog.Base
{
	/// <summary>
	/// Watches a local process found through WMI by executable path and exact command line. Once it
	/// exits, a background thread polls until a matching process appears again.
	/// </summary>
	public class WatchdogProcess : WatchdogObjectBase, IDisposable
	{
		private volatile bool m_Disposed = false;
		private ProcessStartInfo m_StartInfo;

		public WatchdogProcess(ProcessProperties processProps, WatchdogProperties props, String remoteMessageReceiverUri,IWatchdog watchdog)
			: base(processProps, null, true,props, remoteMessageReceiverUri,watchdog)
		{
			this.m_StartInfo = processProps.StartInfo;
			Process runningProc;
			// An already running match is adopted; otherwise the object starts Stopped and waits
			// for the process to show up.
			if (IsProcessRunning(m_StartInfo.FileName,m_StartInfo.Arguments, out runningProc))
			{
				this.MonitoredComponent = runningProc;
				this.RunningState = RunningState.Running;
				runningProc.Exited += new EventHandler(this.MonitoredProcess_Exited);
			}
			else
			{
				this.RunningState = RunningState.NotRunning;
				this.StartThreadWaitingForProcessToRun();
			}
		}

		public string CommandLine
		{
			get { return m_StartInfo.FileName + " " + m_StartInfo.Arguments; }
		}

		/// <summary>
		/// Raised on a thread-pool thread by Process. The process is taken out and disposed before
		/// NotRunning is reported, unless Dispose took it first. The counter is reset so a rerun
		/// starts polling from zero failures.
		/// </summary>
		private void MonitoredProcess_Exited(object sender, EventArgs e)
		{
			this.TakeAndDisposeProcess();
			this.ResetPollingFailCounter();
			this.RunningState = RunningState.NotRunning;
			this.StartThreadWaitingForProcessToRun();
		}

		/// <summary>
		/// Of the Exited handler and Dispose, only the one that takes the process out unhooks
		/// Exited and disposes it.
		/// </summary>
		private void TakeAndDisposeProcess()
		{
			Process proc = (Process)this.TakeMonitoredComponent();
			if (proc != null)
			{
				proc.Exited -= new EventHandler(this.MonitoredProcess_Exited);
				proc.Dispose();
			}
		}

		private void StartThreadWaitingForProcessToRun()
		{
			ThreadStart waitForProcToRun = new ThreadStart(this.WaitForProcessToRun);
			Thread waitThread = new Thread(waitForProcToRun);
			waitThread.IsBackground = true;
			waitThread.Start();
		}

		/// <summary>
		/// Returns true with the process when a live match exists. A Win32 error with low word 2 or
		/// 5, or an UnauthorizedAccessException, gets one retry; a second failure, or any other
		/// exception, is reported and ends with false.
		/// </summary>
		public static bool IsProcessRunning(String fileName, String arguments, out Process runningProcess)
		{
			bool retry = false;
			do
			{
				try
				{
					bool successful = Test(fileName, fileName + " " + arguments, out runningProcess);
					retry = false;
                    if (successful)
                    {
                        return true;
                    }
				}
                catch (Exception ex)
                {
					if (ex is UnauthorizedAccessException || ex is Win32Exception)
					{
						if (System.Diagnostics.Debugger.IsAttached)
							System.Diagnostics.Debugger.Break();
						Win32Exception winEx = ex as Win32Exception;
						UnauthorizedAccessException unAuthEx = ex as UnauthorizedAccessException;
						if (winEx != null)
						{
							// mask off the top two bytes to get the 'real' error code. 
							if (((winEx.NativeErrorCode & 0xffff) == 0x02) || ((winEx.NativeErrorCode & 0xffff) == 0x05))
							{
								if (retry)
								{
									//after this retry, give up
									retry = false;
								}
								else
								{
									//try to solve this
									retry = true;
								}
							}
						}
						if (unAuthEx != null)
						{
							if (retry)
							{
								//after this retry, give up
								retry = false;
							}
							else
							{
								//try to solve this
								retry = true;
							}
						}
					}
					if (!retry)
					{
						ErrorManager.FireErrorOccurred("Process Manager", WatchdogAction.ProcessManagerException, null, new Exception("TSA could not determine the running state of the process\n\n" + fileName + " " + arguments + "\n\nIf this problem persists, please restart the TSA service."));
                    }
                }
			} while (retry);
			runningProcess = null;
			return false;
		}

		private static bool Test(String file, String commandLine, out Process runningProcess)
		{
			// Backslashes are doubled because WQL string literals use backslash as an escape.
			string wmiFile = file.Replace(@"\", @"\\");
			
			using (ManagementObjectSearcher mom = new ManagementObjectSearcher("SELECT ProcessId, CommandLine FROM Win32_Process WHERE (ExecutablePath = '" + wmiFile + "')"))
			{
				using (ManagementObjectCollection moc = mom.Get())
				{
					foreach (ManagementObject mo in moc)
					{
						using (ManagementObject procRow = mo)
						{
							Object com = procRow["CommandLine"];
							// CommandLine must equal "file arguments" exactly, including the
							// single space and case; a process started with a quoted path does not
							// match.
							if (commandLine == (string)com)
							{
								uint pid = (uint)procRow["ProcessId"];
								Process proc = Process.GetProcessById((int)pid);
								// Needed so Exited is raised for the adopted process.
								proc.EnableRaisingEvents = true;
								// A process can exit between the WMI query and this point; such
								// rows are skipped.
								if (!proc.HasExited)
								{
									runningProcess = proc;
									return true;
								}
							}
						}
					}
				}
			}
			runningProcess = null;
			return false;
		}

		private void WaitForProcessToRun()
		{
			try
			{
				// Ends once a match is adopted or the object is disposed; each attempt waits
				// UpdateRateSeconds_ProcessRunning seconds first.
				while (this.RunningState != RunningState.Running && !this.m_Disposed)
				{
					Thread.Sleep(1000 * this.Properties.UpdateRateSeconds_ProcessRunning);
					Process runningProc;
					if (IsProcessRunning(this.m_StartInfo.FileName, this.m_StartInfo.Arguments, out runningProc))
					{
						this.MonitoredComponent = runningProc;
						this.RunningState = RunningState.Running;
						runningProc.Exited += new EventHandler(this.MonitoredProcess_Exited);
					}
				}
			}
            catch (Exception ex)
            {
                ErrorManager.FireErrorOccurred("Monitored Process", WatchdogAction.WaitForProcessToRunException, null, ex);
            }
		}
		#region IDisposable Members

		/// <summary>
		/// Takes the process out, unless the Exited handler took it first, and unhooks Exited
		/// before disposing it, so an exit during disposal does not start another wait thread.
		/// </summary>
		public override void Dispose()
		{
			this.m_Disposed = true;
			this.TakeAndDisposeProcess();
			base.Dispose();
		}
		#endregion
		protected override void PropertiesChanging(IWDObjectProperties newProps)
		{
		}
	}
}
