using System;
using Brimeto.IS.Base;

namespace Brimeto.IS.Example.MonitoredService
{
	/// <summary>
	/// The object the watchdog polls. MonitoredObjectBase answers the pings, tells its health and
	/// checks the memory every minute against UnhealthyMemLimitMB in the TDE key of the service name.
	/// </summary>
	public class ExampleObject : MonitoredObjectBase
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceName">Service name, also the TDE key of the memory limit.</param>
		public ExampleObject(string serviceName) : base(serviceName, true)
		{
		}

		/// <summary>Published for the service's lifetime: no lease.</summary>
		public override Object InitializeLifetimeService() { return null; }
	}
}
