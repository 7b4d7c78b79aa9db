/*
 * Lists watchdog events and actions, and serves for example as the Action of ErrorEventArgs.
 * Undefined is -1 and the other members count up from Idle = 0 in declaration order. The Off
 * placeholders therefore hold numeric slots, and inserting or removing any member shifts the value
 * of every member after it.
 */
namespace Brimeto.IS.Base.Watchdog
{
	public enum WatchdogAction
	{
		Undefined = -1,
		Idle,

		MonitorResourceStarted,
		MonitorResourceWarningOccurred,
		MonitorResourceActionOccurre

		,Off1,

		Off2,

		Off3,
		
		Off4,

		Off5,

		Off6,

		Off7,

		Off8,

		Off9,

		CommunicationEstablished,
		CommunicateToAssemblyFailed
		,

		Off10,

		Off11,

		Off12,

		ShortenModuleByVomOccurred,

		/// <summary>
		/// RemoteMessageSender reports this action when calling a receiver throws something other
		/// than a socket or remoting exception.
		/// </summary>
		FireRemoteEventErrorOccurred,
		FireRemoteEventResponsibilityTransferred,
		Off15,

		Off16,

		Off17,

		ShutdownDomCommandReceived,
		ShutdownDdmCommandReceived,
		ShutdownRsmCommandReceived,
		ShutdownAllCommandReceived,

		Off18,

		Off19,

		DiagMessageReceived,
		ModuleReadingDataFileCopied,
		ModuleReadingDataFileDeleted,
		ModuleReadingDataReceivedFromServer,
		ModuleReadingDataSentToServer,
		ModuleStatusDataSentToServer,
		ModuleStatusDataReceivedFromServer,
		ServiceStartedEventReceived,
		ServiceStoppedEventReceived,

		Off20,

		Off21,

		WatchdogCommandReceived,
		RemoteControllerStartedEventReceived
        ,
        DomMemoryCutback
        ,
        DomMemoryRestore
	}
}
