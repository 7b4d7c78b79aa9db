using System;
using System.Collections.Generic;
using System.ServiceProcess;

using Brimeto.IS.Base.Watchdog;

namespace Brimeto.IS.Watchdog.Base
{
	/// <summary>
	/// Knows the installed services whose names start with one of the BrimetoServicePrefixes.
	/// After Start() it scans the service list every UpdateRateSeconds_ScanServices seconds and
	/// raises ServiceAdded / ServiceRemoved for the services that came and went since the last
	/// scan; the services found by Start() itself are in BrimetoServices, no event is raised for them.
	/// </summary>
	public static class BrimetoServiceProvider
	{
		private static object m_Lock = new object();
		private static Dictionary<string, ServiceArgs> m_Services = new Dictionary<string, ServiceArgs>();
		private static System.Timers.Timer m_Timer;
		private static WatchdogProperties m_Props;

		public static event EventHandler<ServiceArgs> ServiceAdded;
		public static event EventHandler<ServiceArgs> ServiceRemoved;

		public static void Start()
		{
			lock (m_Lock)
			{
				m_Props = WatchdogProperties.DefaultProperties;
				m_Services.Clear();
				Scan();

				m_Timer = new System.Timers.Timer(1000 * m_Props.UpdateRateSeconds_ScanServices);
				m_Timer.Elapsed += new System.Timers.ElapsedEventHandler(Timer_Elapsed);
				m_Timer.AutoReset = false;
				m_Timer.Start();
			}
		}

		public static void Stop()
		{
			lock (m_Lock)
			{
				if (m_Timer != null)
				{
					m_Timer.Stop();
					m_Timer.Dispose();
					m_Timer = null;
				}
				m_Services.Clear();
			}
		}

		/// <summary>
		/// The services known since the last scan.
		/// </summary>
		public static List<ServiceArgs> BrimetoServices
		{
			get
			{
				lock (m_Lock)
				{
					return new List<ServiceArgs>(m_Services.Values);
				}
			}
		}

		public static ServiceController GetServiceController(string serviceName)
		{
			return new ServiceController(serviceName);
		}

		/// <summary>
		/// The events are raised under the lock, so that none comes after Stop() has returned.
		/// </summary>
		private static void Timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			lock (m_Lock)
			{
				if (m_Timer == null)
				{
					return;
				}
				Dictionary<string, ServiceArgs> before = new Dictionary<string, ServiceArgs>(m_Services);
				try
				{
					Scan();

					foreach (ServiceArgs x in before.Values)
					{
						if (!m_Services.ContainsKey(x.ServiceName) && ServiceRemoved != null)
							ServiceRemoved(null, x);
					}
					foreach (ServiceArgs x in m_Services.Values)
					{
						if (!before.ContainsKey(x.ServiceName) && ServiceAdded != null)
							ServiceAdded(null, x);
					}
				}
				finally
				{
					m_Timer.Start();
				}
			}
		}

		/// <summary>
		/// Refills m_Services from the service list; a failed scan keeps the last list.
		/// </summary>
		private static void Scan()
		{
			try
			{
				Dictionary<string, ServiceArgs> found = new Dictionary<string, ServiceArgs>();
				foreach (ServiceController sc in ServiceController.GetServices())
				{
					using (sc)
					{
						foreach (string prefix in m_Props.BrimetoServicePrefixes)
						{
							if (sc.ServiceName.StartsWith(prefix))
							{
								StartupType startType = m_Services.ContainsKey(sc.ServiceName)
									? m_Services[sc.ServiceName].StartType
									: StartupTypeHelper.GetStartupType(sc.ServiceName);
								found[sc.ServiceName] = new ServiceArgs(sc.ServiceName, startType);
								break;
							}
						}
					}
				}
				m_Services = found;
			}
			catch (Exception ex)
			{
				ErrorManager.FireErrorOccurred("Brimeto Service Provider", WatchdogAction.RefreshStatus, null, ex);
			}
		}
	}
}
