/*
 * Entry point of the tray UI. It parses one optional option such as start, stop, restart, closeui
 * or noprompt, and a named mutex allows a single running instance. The first instance builds
 * MainForm and runs a message loop with no main window until Application.Exit. A later instance
 * instead closes the other TSA processes, stays silent, or reports that the UI is already running.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Brimeto.IS.Base;
using System.Diagnostics;
using Brimeto.IS.Watchdog;
using System.ComponentModel;
using Brimeto.IS.Base.OSLib;
using System.Threading;
using System.Security.Permissions;
using System.Collections.Generic;
using Brimeto.IS.Base.Transport;
using System.Runtime.Remoting;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.Watchdog;
namespace TSA.UI
{
	internal class UIApp
	{
		/// <summary>
		/// Name of the mutex shared by every instance.
		/// </summary>
		private static string m_AppGuid = "{25A97035-4842-49e8-B368-66D8C93B7FDE}";

		private static void ShowUsage()
		{
			Console.WriteLine("Usage: " + Path.GetFileName(Application.ExecutablePath) + " [option]\n");
			Console.WriteLine("Options: one of start/stop/restart\n");
		}

		[STAThread]
		static void Main(string[] args)
		{
      PropertyAdmin.SetRootLocation(true);
			Application.EnableVisualStyles();      
			Application.SetCompatibleTextRenderingDefault(false);
			Application.DoEvents();


			using (Mutex mutex = new Mutex(false, m_AppGuid))
			{
				// The value -1 marks no option. The loop casts each index to Arguments, so it
				// relies on members numbered from 0 without gaps. Both /Start and -start are
				// lower-cased and stripped to start. Only args[0] is read, and an unmatched value
				// prints usage and exits.
				Arguments arg = (Arguments)(-1);

				if (args.Length > 0)
				{
					for (int i = 0; i < Enum.GetValues(typeof(Arguments)).Length; i++)
					{
						if (args[0].ToLower().TrimStart('/', '-') == ((Arguments)i).ToString())
						{
							arg = (Arguments)i;
						}
					}

					if (arg < 0)
					{
						ShowUsage();
						return;
					}
				}

				// WaitOne(0) tests without blocking; false means another instance owns the mutex.
				if (!mutex.WaitOne(0, false))
				{
					if (arg == Arguments.closeui)
					{
						int current = Process.GetCurrentProcess().Id;
						List<Process> processes = new List<Process>();
            processes.AddRange(Process.GetProcesses());

						// A process that cannot be inspected or has exited throws from MainModule
						// and is skipped. Each matching process other than this one is asked to
						// close its main window, and is killed if that request fails.
						foreach (Process process in processes)
						{
							try
							{
								string processname = process.MainModule.FileName;
								if (processname.EndsWith("TSA.exe", true, System.Globalization.CultureInfo.InvariantCulture) ||
								  processname.EndsWith("TSA.vshost.exe", true, System.Globalization.CultureInfo.InvariantCulture) ||
								  processname.EndsWith("TSA.UI.vshost.exe", true, System.Globalization.CultureInfo.InvariantCulture) ||
								  processname.EndsWith("TSA.UI.exe", true, System.Globalization.CultureInfo.InvariantCulture))
								{
									if (process.Id != current)
									{
										if (!process.CloseMainWindow())
										{
											process.Kill();
										}
									}
								}
							}
							catch (Win32Exception) { }
							catch (InvalidOperationException) { }
						}
					}
					else if (arg != Arguments.noprompt)
					{
						MessageBox.Show("TSA UI already running.", "TSA", MessageBoxButtons.OK, MessageBoxIcon.Information);
					}
					return;
				}

				try
				{
					EventLogger.AddLoggerLast(EventLogger.CreateEventLoggerMsgBox("TSA UI", false));
				  MainForm form = new MainForm(arg);
					// The constructor disposes the form when the user declines or the service
					// cannot start, so the loop runs only for a live form. Application.Run without
					// a form returns only on Application.Exit.
					if (!form.Disposing && !form.IsDisposed)
					{
						Application.Run();
					}
					form.Close();
				}
				catch (Exception e)
				{
					// Startup failures, including config errors rethrown by MainForm, are reported
					// through ErrorManager instead of escaping Main.
					ErrorManager.FireErrorOccurred("TSA UI", WatchdogAction.Unknown, null, e);
				}
			}
		}
	}
}
