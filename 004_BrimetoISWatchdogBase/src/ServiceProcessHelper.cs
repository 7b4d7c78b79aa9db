/*
 * Finds the process ID of a named Windows service by walking Win32_Service instances over WMI and
 * taking the first whose Name matches exactly.
 */
using System;
using System.Management;
using System.ServiceProcess;
using Brimeto.IS.Base;

namespace Brimeto.IS.Watchdog.Base
{
	public class ServiceProcessHelper
	{
		public static uint GetServiceProcess(String service)
		{
			// Stays 0 when no service matches or its ProcessId is not a uint.
			uint pid = 0;
			using (ManagementClass mc = new ManagementClass("Win32_Service"))
			{
				using (ManagementObjectCollection moc = mc.GetInstances())
				{
					foreach (ManagementObject mo in moc)
					{
						using (ManagementObject mcRow = mo)
						{
							Object name = mcRow["Name"];
							if (name is string && ((string)name) == service)
							{
								object oPid = mcRow["ProcessId"];
								if (oPid is uint)
								{
									pid = (uint)oPid;
								}
								break;
							}
						}
					}
				}
			}
			return pid;
		}
	}

}
