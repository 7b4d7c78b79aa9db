// Stand-in under Mono on Linux: the service database that Windows' service control manager keeps.
// Compiled into both stand-ins (System.ServiceProcess.dll, System.Management.dll) as an internal class.
// One folder ($TSA_SERVICE_DATABASE, default /var/lib/tsa/services) holds per service:
//   <Name>.service  lines Key=Value: DisplayName, StartMode (Auto|Manual|Disabled), CommandLine
//   <Name>.process  while it runs: "<pid> <start time from /proc> <StartPending|Running|StopPending>"
//   <Name>.log      what the process started by ServiceController.Start writes to stdout and stderr
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace Brimeto.Stubs
{
	internal static class ServiceDatabase
	{
		public static string Folder
		{
			get
			{
				string folder = Environment.GetEnvironmentVariable("TSA_SERVICE_DATABASE");
				return string.IsNullOrEmpty(folder) ? "/var/lib/tsa/services" : folder;
			}
		}

		public static string PathOf(string name, string extension)
		{
			return Path.Combine(Folder, name + extension);
		}

		/// <summary>
		/// Names of all installed services, sorted.
		/// </summary>
		public static string[] Names()
		{
			if (!Directory.Exists(Folder))
				return new string[0];
			List<string> names = new List<string>();
			foreach (string file in Directory.GetFiles(Folder, "*.service"))
				names.Add(Path.GetFileNameWithoutExtension(file));
			names.Sort(StringComparer.Ordinal);
			return names.ToArray();
		}

		/// <summary>
		/// The Key=Value lines of the service's file, or null when no such service is installed.
		/// </summary>
		public static Dictionary<string, string> Read(string name)
		{
			string file = PathOf(name, ".service");
			if (!File.Exists(file))
				return null;
			Dictionary<string, string> values = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			foreach (string line in File.ReadAllLines(file))
			{
				int eq = line.IndexOf('=');
				if (eq > 0 && !line.TrimStart().StartsWith("#"))
					values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
			}
			return values;
		}

		/// <summary>
		/// Sets one key of the service's file, keeping its other lines.
		/// </summary>
		public static void Write(string name, string key, string value)
		{
			string file = PathOf(name, ".service");
			List<string> lines = new List<string>(File.ReadAllLines(file));
			int at = lines.FindIndex(l => l.IndexOf('=') > 0 && string.Equals(l.Substring(0, l.IndexOf('=')).Trim(), key, StringComparison.OrdinalIgnoreCase));
			if (at < 0)
				lines.Add(key + "=" + value);
			else
				lines[at] = key + "=" + value;
			Replace(file, string.Join("\n", lines) + "\n");
		}

		/// <summary>
		/// The process id of the service while its recorded process lives, with the state it recorded; 0 otherwise.
		/// </summary>
		public static int ProcessId(string name, out string state)
		{
			state = null;
			string[] record;
			try
			{
				record = File.ReadAllText(PathOf(name, ".process")).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			}
			catch (IOException)
			{
				return 0;
			}
			int pid;
			if (record.Length < 3 || !int.TryParse(record[0], out pid) || StartTime(pid) != record[1])
				return 0;
			state = record[2];
			return pid;
		}

		/// <summary>
		/// Records pid as the service's process, in the given state.
		/// </summary>
		public static void Record(string name, int pid, string state)
		{
			Directory.CreateDirectory(Folder);
			Replace(PathOf(name, ".process"), pid + " " + StartTime(pid) + " " + state + "\n");
		}

		/// <summary>
		/// Removes the record when it is pid's.
		/// </summary>
		public static void Clear(string name, int pid)
		{
			string state;
			if (ProcessId(name, out state) == pid)
				File.Delete(PathOf(name, ".process"));
		}

		/// <summary>
		/// Field 22 of /proc/pid/stat (start time since boot), which tells a live process from a later one with its id;
		/// null when there is no such process or it is a zombie.
		/// </summary>
		public static string StartTime(int pid)
		{
			string stat;
			try
			{
				stat = File.ReadAllText("/proc/" + pid + "/stat");
			}
			catch (IOException)
			{
				return null;
			}
			catch (UnauthorizedAccessException)
			{
				return null;
			}
			// Fields after the command name in parentheses: state is field 3, start time field 22.
			string[] fields = stat.Substring(stat.LastIndexOf(')') + 2).Split(' ');
			if (fields[0] == "Z" || fields[0] == "X")
				return null;
			return fields[19];
		}

		[DllImport("libc", SetLastError = true)]
		static extern int rename(string oldPath, string newPath);

		/// <summary>
		/// Writes the file whole at once, so that a reader never sees it half written.
		/// </summary>
		static void Replace(string file, string text)
		{
			string temp = file + "." + Guid.NewGuid().ToString("N") + ".tmp";
			File.WriteAllText(temp, text);
			if (rename(temp, file) != 0)
				throw new IOException("Cannot replace " + file + " (errno " + Marshal.GetLastWin32Error() + ")");
		}
	}
}
