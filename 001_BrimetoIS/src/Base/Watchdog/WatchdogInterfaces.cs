/*
 * Contracts for passing watchdog messages to remote receivers, with enumerations of the message
 * kinds and watchdog actions. A sender registers and releases handlers by message type, uri and
 * key. A receiver's Call takes the sender, the event arguments, the message type and a key.
 */
using System;

namespace Brimeto.IS.Base.Watchdog
{
	/// <summary>
	/// Receives messages forwarded by a remote sender.
	/// </summary>
	public interface IRemoteMessageReceiver
	{
		void Call(object sender, EventArgs e, MessageType msgType, string key);
	}

	/// <summary>
	/// Sends messages to registered remote receivers.
	/// </summary>
	public interface IRemoteMessageSender
	{
		void RegisterEventHandler(MessageType msgType, string uri, string key);
		/// <summary>
		/// Takes the same three values as RegisterEventHandler, so a release names the message
		/// type, uri and key that were used to register.
		/// </summary>
		void ReleaseEventHandler(MessageType msgType, string uri, string key);
	}

	/// <summary>
	/// Values run from 0 (MonitoredObjectHealthChanging) to 11 (ErrorOccurred).
	/// </summary>
	public enum MessageType
	{
		MonitoredObjectHealthChanging,
		ServiceHealthChanging,
		ServiceRunningStateChanging,
		ProcessHealthChanging,
		ProcessRunningStateChanging,
		ServiceAdded,
		ServiceRemoved,
		ProcessAdded,
		ProcessRemoved,
		ServiceConfChanged,
		ProcessConfChanged,
		ErrorOccurred
	}

	public enum WatchdogAction
	{
		AddProcess,
		RemoveProcess,
		ConfigureProcess,
		StartService,
		StopService,
		RestartService,
		ConfigureService,
		RegisterAtMonitoredObject,
		ReleaseFromMonitoredObject,
		FireRemoteEventHealthChanged,
		RegisterAtWatchdog,
		ReleaseFromWatchdog,
		FireRemoteEventServiceRunningStateChanging,
		FireRemoteEventServiceHealthChanging,
		FireRemoteEventServiceConfChanging,
		FireRemoteEventServiceRemoved,
		FireRemoteEventServiceAdded,
		FireRemoteEventProcessRunningStateChanging,
		FireRemoteEventProcessHealthChanging,
		FireRemoteEventProcessConfChanged,
		FireRemoteEventProcessRemoved,
		FireRemoteEventProcessAdded,
		FireRemoteEventErrorOccurred,
		RunTsaUi,
		RunTsaService,
		WaitForProcessToRun,
		WaitForServiceToRun,
		CheckProcessRunning,
		SendMail,
		PollResponsiveness,
		SendEMail,
		PollingStopException,
		ReatachMonitoredObjectException,
		RefreshStatus,
		ProcessManagerException,
		WaitForProcessToRunException,
		/// <summary>
		/// Unknown (36) is not the last member; CreateConnection follows it with value 37.
		/// </summary>
		Unknown,
		CreateConnection
	}
}
