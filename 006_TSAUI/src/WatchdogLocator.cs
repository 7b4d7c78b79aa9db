using System;
using Brimeto.IS.Base.Watchdog;
using Brimeto.IS.Watchdog;

namespace TSA.UI
{
	/// <summary>
	/// Locates and connects to the watchdog TCP server, by default on the local machine.
	/// </summary>
	public class WatchdogLocator
	{
		public static Brimeto.IS.Watchdog.IWatchdog Connect()
		{
			return Connect(TSA.UI.MainForm.TSAServicePort, 
				"localhost", TSA.UI.MainForm.TSAServiceUri);
		}

		public static Brimeto.IS.Watchdog.IWatchdog Connect(ushort port)
		{
			return Connect(port, "localhost", TSA.UI.MainForm.TSAServiceUri);
		}

		public static Brimeto.IS.Watchdog.IWatchdog Connect(ushort port, string machineName)
		{
			return Connect(port, machineName, TSA.UI.MainForm.TSAServiceUri);
		}

		/// <summary>
		/// Returns null rather than throwing when the endpoint is unreachable or the call fails, so
		/// callers must check for null.
		/// </summary>
		public static Brimeto.IS.Watchdog.IWatchdog Connect(ushort port, string machineName, string uri)
		{
			Brimeto.IS.Watchdog.IWatchdog watchdog = null;

			try
			{
				// Try to connect with the "remote" or local machine...
				watchdog = (Brimeto.IS.Watchdog.IWatchdog)Activator.GetObject(typeof(Brimeto.IS.Watchdog.IWatchdog), string.Concat("tcp://", machineName, ":", port, "/", uri));

				// Do some "pointless" calls so we can guarantee that the watchdog is on the other side of the 
				// wire.eg "if it's not listening" just get an exception.
				watchdog.ToString();
			}
			catch (Exception)
			{
				// Any failure, including a bad URL or a refused connection, is reported as null.
				watchdog = null;
			}
			return watchdog;
		}
	}
}
