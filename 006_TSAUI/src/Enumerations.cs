using System;
using System.Windows.Forms;

namespace TSA.UI
{
	public enum Arguments
	{
		start,
		stop,
		restart,
		closeui,
		noprompt
	}

	/// <summary>
	/// Delegate for the watchdog events
	/// </summary>
	public delegate void Enabler(bool enable);

	/// <summary>
	/// The overall state of the process
	/// </summary>
	public enum OverallState
	{
		/// <summary>
		/// Values are distinct bits, so states can be combined as flags and tested with bitwise
		/// AND.
		/// </summary>
		Unknown = 0x01,
		EverythingOK = 0x02,
		NoWatchdogConnection = 0x04,
		ApplicationsNotRunning = 0x08,
		ApplicationsUnhealthy = 0x10,
		ServicesNotRunning = 0x20,
		ServicesUnhealthy = 0x40
	}
}
