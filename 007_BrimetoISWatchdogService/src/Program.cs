using System.ServiceProcess;

namespace Brimeto.IS.Watchdog.Service
{
	// Main stands outside WatchdogHost: Mono resolves the base class of the entry point's class before it
	// looks in the program folder, and would take its own System.ServiceProcess instead of the one beside the exe.
	static class Program
	{
		static void Main() { ServiceBase.Run(new WatchdogHost()); }
	}
}
