/*
 * Carries one service's name and startup type as event data; both are fixed by the constructor and
 * only read afterwards, with no setters.
 */
using System;

namespace Brimeto.IS.Watchdog.Base
{
	/// <summary>
	/// A service found or lost by BrimetoServiceProvider.
	/// </summary>
	public class ServiceArgs : EventArgs
	{
		private string m_ServiceName;
		private StartupType m_StartType;

		public ServiceArgs(string serviceName, StartupType startType)
		{
			m_ServiceName = serviceName;
			m_StartType = startType;
		}

		public string ServiceName
		{
			get { return m_ServiceName; }
		}

		public StartupType StartType
		{
			get { return m_StartType; }
		}
	}
}
