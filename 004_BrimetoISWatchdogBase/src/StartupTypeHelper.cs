/*
 * Reads and changes a named Windows service's start mode through WMI's Win32_Service class. Both
 * methods scan service instances for an exact, case-sensitive Name match and stop at the first;
 * reading maps StartMode onto the two-valued StartupType, and writing calls ChangeStartMode with
 * the enum's name.
 */
using System;
using System.ServiceProcess;
using System.Management;
using Brimeto.IS.Base;

namespace Brimeto.IS.Watchdog.Base
{
    public class StartupTypeHelper
    {
        public static StartupType GetStartupType(String service)
        {
            // Also the answer when no service has this name.
            StartupType startupType = StartupType.Automatic;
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
                                object startMode  = mcRow["StartMode"];
								// Only the exact string "Auto" counts as automatic; any other
								// mode, such as Disabled, or a missing value reads as Manual.
								if (startMode is string && ((string)startMode) == "Auto")
								{
									startupType = StartupType.Automatic;
								}
								else
								{
									startupType = StartupType.Manual;
								}
                                break;
                            }
                        }
                    }
                }
            }
            return startupType;
        }
        public static void SetStartupType(String service, StartupType startMode)
        {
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
                                // The StartupType member name, such as Automatic or Manual, is
                                // passed as the StartMode text; with no matching service nothing
                                // is invoked.
                                mcRow.InvokeMethod("ChangeStartMode", new object[] { startMode.ToString() });
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
}
