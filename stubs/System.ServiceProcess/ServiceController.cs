// Stand-in under Mono on Linux for System.ServiceProcess.ServiceController (Windows' service control manager),
// whose Mono copy throws NotImplementedException. It works on the service database of ServiceDatabase.cs.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using Brimeto.Stubs;
using Mono.Unix.Native;

namespace System.ServiceProcess
{
	public enum ServiceControllerStatus
	{
		Stopped = 1,
		StartPending = 2,
		StopPending = 3,
		Running = 4,
		ContinuePending = 5,
		PausePending = 6,
		Paused = 7,
	}

	public class TimeoutException : SystemException
	{
		public TimeoutException() { }
		public TimeoutException(string message) : base(message) { }
		public TimeoutException(string message, Exception innerException) : base(message, innerException) { }
	}

	public class ServiceController : Component
	{
		string m_ServiceName;
		string m_MachineName;
		ServiceControllerStatus? m_Status;

		public ServiceController(string name) : this(name, ".") { }

		/// <summary>
		/// Only the local machine's services are known; machineName is kept, not used.
		/// </summary>
		public ServiceController(string name, string machineName)
		{
			m_ServiceName = name;
			m_MachineName = machineName;
		}

		public string ServiceName
		{
			get { return m_ServiceName; }
		}

		public string DisplayName
		{
			get
			{
				string displayName;
				return Config().TryGetValue("DisplayName", out displayName) && displayName != "" ? displayName : m_ServiceName;
			}
		}

		/// <summary>
		/// Kept from the first read until Refresh, as Windows does.
		/// </summary>
		public ServiceControllerStatus Status
		{
			get
			{
				if (m_Status == null)
				{
					Config();
					string state;
					if (ServiceDatabase.ProcessId(m_ServiceName, out state) == 0)
						m_Status = ServiceControllerStatus.Stopped;
					else
						m_Status = (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), state);
				}
				return m_Status.Value;
			}
		}

		public void Refresh()
		{
			m_Status = null;
		}

		/// <summary>
		/// Runs the service's command line detached (own session, output to its .log) and records its process.
		/// </summary>
		public void Start()
		{
			string commandLine;
			Config().TryGetValue("CommandLine", out commandLine);
			string state;
			if (ServiceDatabase.ProcessId(m_ServiceName, out state) != 0)
				throw Error("Cannot start service {0} on computer '{1}'.", 1056);

			ProcessStartInfo psi = new ProcessStartInfo("/bin/sh", "-c 'setsid /bin/sh -c \"exec $TSA_SERVICE_COMMAND\" </dev/null >>\"$TSA_SERVICE_LOG\" 2>&1 & echo $!'");
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			psi.WorkingDirectory = "/";
			psi.EnvironmentVariables["TSA_SERVICE_COMMAND"] = commandLine;
			psi.EnvironmentVariables["TSA_SERVICE_LOG"] = ServiceDatabase.PathOf(m_ServiceName, ".log");
			int pid;
			using (Process shell = Process.Start(psi))
			{
				pid = int.Parse(shell.StandardOutput.ReadLine());
				shell.WaitForExit();
			}
			// The started program's ServiceBase.Run may have recorded itself already.
			if (ServiceDatabase.ProcessId(m_ServiceName, out state) != pid)
				ServiceDatabase.Record(m_ServiceName, pid, ServiceControllerStatus.StartPending.ToString());
		}

		/// <summary>
		/// Sends SIGTERM to the service's process; its ServiceBase.Run then calls OnStop.
		/// </summary>
		public void Stop()
		{
			Config();
			string state;
			int pid = ServiceDatabase.ProcessId(m_ServiceName, out state);
			if (pid == 0)
				throw Error("Cannot stop {0} service on computer '{1}'.", 1062);
			Syscall.kill(pid, Signum.SIGTERM);
		}

		public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
		{
			DateTime end = DateTime.UtcNow + timeout;
			Refresh();
			while (Status != desiredStatus)
			{
				if (DateTime.UtcNow >= end)
					throw new TimeoutException("Time out has expired and the operation has not been completed.");
				Thread.Sleep(250);
				Refresh();
			}
		}

		public static ServiceController[] GetServices()
		{
			return Array.ConvertAll(ServiceDatabase.Names(), name => new ServiceController(name));
		}

		/// <summary>
		/// The service's file; a service that is not installed fails as on Windows (ERROR_SERVICE_DOES_NOT_EXIST).
		/// </summary>
		System.Collections.Generic.Dictionary<string, string> Config()
		{
			System.Collections.Generic.Dictionary<string, string> config = ServiceDatabase.Read(m_ServiceName);
			if (config == null)
				throw Error("Service {0} was not found on computer '{1}'.", 1060);
			return config;
		}

		InvalidOperationException Error(string message, int win32Error)
		{
			return new InvalidOperationException(string.Format(message, m_ServiceName, m_MachineName), new Win32Exception(win32Error));
		}
	}
}
