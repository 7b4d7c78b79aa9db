using System.ServiceProcess;

namespace Brimeto.IS.Example.MonitoredService
{
	/// <summary>
	/// Entry point. Main stands outside the ServiceBase class, so that Mono loads System.ServiceProcess
	/// from the program's folder (the service control manager stand-in) rather than its own copy.
	/// </summary>
	static class Program
	{
		static void Main()
		{
			ServiceBase.Run(new ExampleHost());
		}
	}
}
