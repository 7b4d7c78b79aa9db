// Stand-in under Mono on Linux for WMI's Win32 classes, read from the machine: Win32_Process from /proc,
// Win32_Service from the service database (ServiceDatabase.cs), Win32_NetworkAdapterConfiguration and
// Win32_NetworkAdapter from the network interfaces (System.Net.NetworkInformation, /sys/class/net).
// Only the properties and the method the programs use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using Brimeto.Stubs;

namespace System.Management
{
	internal static class Win32Classes
	{
		public static List<ManagementObject> Instances(string className)
		{
			switch (className)
			{
				case "Win32_Process": return Processes();
				case "Win32_Service": return Services();
				case "Win32_NetworkAdapterConfiguration": return Adapters(true);
				case "Win32_NetworkAdapter": return Adapters(false);
			}
			throw new NotSupportedException("WMI class not known to the stand-in: " + className);
		}

		public static object Invoke(ManagementObject mo, string methodName, object[] args)
		{
			if (mo.m_ClassName == "Win32_Service" && methodName == "ChangeStartMode")
			{
				// Win32_Service.ChangeStartMode takes the mode's long name and stores its short one; 21 = invalid parameter.
				string mode;
				switch ((string)args[0])
				{
					case "Automatic": mode = "Auto"; break;
					case "Manual": mode = "Manual"; break;
					case "Disabled": mode = "Disabled"; break;
					default: return 21u;
				}
				ServiceDatabase.Write((string)mo["Name"], "StartMode", mode);
				mo["StartMode"] = mode;
				return 0u;
			}
			throw new NotSupportedException("WMI method not known to the stand-in: " + mo.m_ClassName + "." + methodName);
		}

		static ManagementObject New(string className)
		{
			ManagementObject mo = new ManagementObject();
			mo.m_ClassName = className;
			return mo;
		}

		[DllImport("libc", SetLastError = true)]
		static extern int readlink(string path, byte[] buffer, int size);

		static List<ManagementObject> Processes()
		{
			List<ManagementObject> list = new List<ManagementObject>();
			foreach (string dir in Directory.GetDirectories("/proc"))
			{
				uint pid;
				if (!uint.TryParse(Path.GetFileName(dir), out pid))
					continue;
				string commandLine;
				try
				{
					commandLine = File.ReadAllText(dir + "/cmdline");
				}
				catch (IOException)
				{
					continue;	// ended meanwhile
				}
				byte[] buffer = new byte[4096];
				int length = readlink(dir + "/exe", buffer, buffer.Length);
				ManagementObject mo = New("Win32_Process");
				mo["ProcessId"] = pid;
				// The arguments joined by spaces; none for kernel threads, which have no command line.
				mo["CommandLine"] = commandLine.Length == 0 ? null : string.Join(" ", commandLine.TrimEnd('\0').Split('\0'));
				mo["ExecutablePath"] = length > 0 ? Encoding.UTF8.GetString(buffer, 0, length) : null;
				list.Add(mo);
			}
			return list;
		}

		static List<ManagementObject> Services()
		{
			List<ManagementObject> list = new List<ManagementObject>();
			foreach (string name in ServiceDatabase.Names())
			{
				Dictionary<string, string> config = ServiceDatabase.Read(name);
				if (config == null)
					continue;	// removed meanwhile
				string state, startMode;
				ManagementObject mo = New("Win32_Service");
				mo["Name"] = name;
				mo["ProcessId"] = (uint)ServiceDatabase.ProcessId(name, out state);
				mo["StartMode"] = config.TryGetValue("StartMode", out startMode) ? startMode : null;
				list.Add(mo);
			}
			return list;
		}

		/// <summary>
		/// One instance per network interface, Index being its ifindex. An interface that is down counts as a disabled
		/// device (ConfigManagerErrorCode 22) without IP enabled.
		/// </summary>
		static List<ManagementObject> Adapters(bool configuration)
		{
			List<ManagementObject> list = new List<ManagementObject>();
			foreach (NetworkInterface ni in NetworkInterface.GetAllNetworkInterfaces())
			{
				string sys = "/sys/class/net/" + ni.Name + "/";
				if (!File.Exists(sys + "ifindex"))
					continue;
				uint index = uint.Parse(File.ReadAllText(sys + "ifindex").Trim());
				bool up = (Convert.ToInt32(File.ReadAllText(sys + "flags").Trim(), 16) & 1) != 0;	// IFF_UP
				ManagementObject mo = New(configuration ? "Win32_NetworkAdapterConfiguration" : "Win32_NetworkAdapter");
				mo["Index"] = index;
				if (configuration)
				{
					IPInterfaceProperties ip = ni.GetIPProperties();
					bool dhcp = false;
					try
					{
						dhcp = ip.GetIPv4Properties().IsDhcpEnabled;
					}
					catch (NetworkInformationException)
					{
						// no IPv4 on this interface
					}
					string[] addresses = ip.UnicastAddresses
						.OrderBy(a => a.Address.AddressFamily != AddressFamily.InterNetwork)
						.Select(a => a.Address.ToString()).ToArray();
					byte[] mac = ni.GetPhysicalAddress().GetAddressBytes();
					mo["IPEnabled"] = up;
					mo["DHCPEnabled"] = dhcp;
					mo["IPAddress"] = addresses.Length == 0 ? null : addresses;
					mo["MACAddress"] = mac.All(b => b == 0) ? null : string.Join(":", mac.Select(b => b.ToString("X2")));
				}
				else
				{
					mo["NetConnectionID"] = ni.Name;
					mo["ConfigManagerErrorCode"] = up ? 0u : 22u;
				}
				list.Add(mo);
			}
			return list;
		}
	}
}
