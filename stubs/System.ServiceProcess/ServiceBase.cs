// Stand-in under Mono on Linux for System.ServiceProcess.ServiceBase, the service side of Windows' service control
// manager, whose Mono copy does not run services. Run records the process in the service database (ServiceDatabase.cs)
// and runs the services until SIGTERM (ServiceController.Stop) or SIGINT.
using System;
using System.ComponentModel;
using System.Diagnostics;
using Brimeto.Stubs;
using Mono.Unix;
using Mono.Unix.Native;

namespace System.ServiceProcess
{
	public class ServiceBase : Component
	{
		public string ServiceName { get; set; }

		public bool CanStop { get; set; }

		protected virtual void OnStart(string[] args) { }

		protected virtual void OnStop() { }

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		public static void Run(ServiceBase service)
		{
			Run(new ServiceBase[] { service });
		}

		/// <summary>
		/// Calls OnStart of each service, waits for SIGTERM or SIGINT, calls OnStop of each. The services' state is
		/// recorded as this process's: StartPending, Running once every OnStart returned, StopPending during OnStop.
		/// </summary>
		public static void Run(ServiceBase[] services)
		{
			int pid = Process.GetCurrentProcess().Id;
			UnixSignal[] signals = new UnixSignal[] { new UnixSignal(Signum.SIGTERM), new UnixSignal(Signum.SIGINT) };
			try
			{
				Record(services, pid, ServiceControllerStatus.StartPending);
				foreach (ServiceBase service in services)
					service.OnStart(new string[0]);
				Record(services, pid, ServiceControllerStatus.Running);

				UnixSignal.WaitAny(signals);

				Record(services, pid, ServiceControllerStatus.StopPending);
				foreach (ServiceBase service in services)
					service.OnStop();
			}
			catch (Exception ex)
			{
				// As the service control manager does, the failure is logged and the service ends as stopped.
				Console.Error.WriteLine(ex);
			}
			finally
			{
				foreach (ServiceBase service in services)
					ServiceDatabase.Clear(service.ServiceName, pid);
				foreach (UnixSignal signal in signals)
					signal.Dispose();
			}
		}

		/// <summary>
		/// Records pid's state for each service, but leaves alone the record of a service whose other process lives.
		/// </summary>
		static void Record(ServiceBase[] services, int pid, ServiceControllerStatus state)
		{
			string recorded;
			foreach (ServiceBase service in services)
			{
				int other = ServiceDatabase.ProcessId(service.ServiceName, out recorded);
				if (other == 0 || other == pid)
					ServiceDatabase.Record(service.ServiceName, pid, state.ToString());
			}
		}
	}
}
