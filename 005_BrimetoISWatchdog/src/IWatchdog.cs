/*
 * Contract for the watchdog's control surface, combining mail sending and remote messaging with
 * lists of watched processes and services. Callers can start, stop and restart services singly or
 * all objects at once, query state, and register or release delegates keyed by message type and
 * string key.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using Brimeto.IS.Base;

namespace Brimeto.IS.Watchdog
{
    public interface IWatchdog
        : IMailSender, Brimeto.IS.Base.Watchdog.IRemoteMessageSender
    {
        void ReleaseDelegate(
                Brimeto.IS.Base.Watchdog.MessageType msgType,
                string key,
                Delegate d);

        void RegisterDelegate(
                Brimeto.IS.Base.Watchdog.MessageType msgType,
                string key,
                Delegate d);

        List<ProcessProperties> Processes { get; }
        List<ServiceProperties> Services { get; }
        ushort SocketPort { get; }

        void AddOrChangeProcess(ProcessProperties pProps);

        /// <summary>
        /// Processes are removed by file name plus arguments, but their state is looked up by a
        /// single command line.
        /// </summary>
        void RemoveProcess(string fileName, string arguments);

        void ChangeService(ServiceProperties sProps);

        void StartAll();

        void StopAll();

        void RestartAll();

        IWDObjectState GetServiceState(string serviceName);

        IWDObjectState GetProcessState(string commandLine);

        void StartService(string serviceName);

        void StopService(string serviceName);

        void RestartService(string serviceName);

        WatchdogVersion GetVersion();
    }
}
