/*
 * Hosts a remoting-published monitor that keeps two registries, one of Windows services and one of
 * processes, and persists their settings through property keys. It reacts to their health and
 * running-state changes with mail, event-log entries and remote notifications. Start reads the
 * port and URI from TSAService.config, builds a zipped TCP remoting channel, publishes this object
 * and opens a plain TCP listener on a pool thread. It then fills both registries from the service
 * provider and the stored process keys. Stop tears this down in roughly reverse order. Both
 * dictionaries are shared between remote callers and event threads, so each is touched under its
 * own lock object in most places.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Threading;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;

using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Http;
using System.Runtime.Remoting.Channels.Tcp;

using Brimeto.IS.Base.CustomSinks;
using Brimeto.IS.Base.ZippingSinks;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.Watchdog;

using Brimeto.IS.Watchdog.Service;
using Brimeto.IS.Watchdog.Base;

using Brimeto.IS.Watchdog;

namespace Brimeto.IS.Watchdog.Service
{
    public class Watchdog : MarshalByRefObject, IWatchdog, IMailSender, Brimeto.IS.Base.Watchdog.IRemoteMessageSender, Brimeto.IS.Base.Watchdog.IRemoteMessageReceiver
    {
        /// <summary>
        /// Guards m_ServiceList; every add, remove, enumeration and Start/Stop/Restart on a service
        /// takes this lock.
        /// </summary>
        private object m_ServiceListLock = new object();
        /// <summary>
        /// Service wrappers keyed by service name, which is also the Identifier that ChangeService
        /// looks up.
        /// </summary>
        private Dictionary<string, WatchdogService> m_ServiceList = new Dictionary<string, WatchdogService>();

        /// <summary>
        /// Guards m_ProcessList; held while a process is created, changed, persisted, removed or
        /// enumerated.
        /// </summary>
        private object m_ProcessListLock = new object();
        /// <summary>
        /// Process wrappers keyed by ProcessProperties.Identifier; RemoveProcess and
        /// GetProcessState look entries up by a command-line string instead.
        /// </summary>
        private Dictionary<string, WatchdogProcess> m_ProcessList = new Dictionary<string, WatchdogProcess>();

        /// <summary>
        /// Port the OS picks for the listener in OpenSocket; it stays 0 until that pool-thread work
        /// item has started listening.
        /// </summary>
        private ushort m_SocketPort;

        private WatchdogProperties m_WatchdogProperties;

        private SMTPClient m_SmtpClient;

        private string m_MyRemoteObjectUri;

        /// <summary>
        /// Fans typed messages out to remote receivers registered through RegisterEventHandler.
        /// </summary>
        private Brimeto.IS.Base.Watchdog.RemoteMessageSender m_RemoteMessageSender = new Brimeto.IS.Base.Watchdog.RemoteMessageSender(new TimeSpan(30, 0, 0, 0), 500);
        /// <summary>
        /// Local callbacks in two levels, message type then key, each holding one multicast
        /// delegate; m_MonitoredObjectCallbacks also serves as its own lock object.
        /// </summary>
        private Dictionary<MessageType, Dictionary<string, Delegate>> m_MonitoredObjectCallbacks = new Dictionary<MessageType, Dictionary<string, Delegate>>();

        // this creates an infinite live span in the application domain
        // so that this object is still alive when accessed remotely
        public override Object InitializeLifetimeService() { return null; }
        
        /// <summary>
        /// Opens and registers a TCP port and marshals this
        /// object to make it remotely accessable.
        /// </summary>
        public void Start()
        {
            // Settings come from TSAService.config in the application base directory, not from the
            // application's own config file.
            Brimeto.IS.Base.XMLHandling.ConfigFileReader fileReader = new Brimeto.IS.Base.XMLHandling.ConfigFileReader();

            ushort port;
            string myRemoteObjectUri;
            string appDir;
            string strPort;
            try
            {
                // ApplicationBase may lack a trailing backslash, so one is appended before the
                // file name is concatenated.
                appDir = AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                if (!appDir.EndsWith("\\"))
                {
                    appDir += "\\";
                }
                strPort = fileReader.ReadValueFromNode(appDir + "TSAService.config", "appSettings", "TSAServicePort");
                // ushort.Parse throws on a missing or non-numeric value or one above 65535; the
                // catch below logs it and rethrows, so Start fails before any channel is
                // registered.
                port = ushort.Parse(strPort);
                myRemoteObjectUri = fileReader.ReadValueFromNode(appDir + "TSAService.config", "appSettings", "TSAServiceUri");
            }
            catch (Exception x)
            {
                Brimeto.IS.Base.EventLogger.Log(x, false, "TSA Service reading config file 'TSAService.config'", Logging.Groups.Group_Framework, DateTime.UtcNow);
                throw;
            }

            // Kept in a field because every WatchdogService and WatchdogProcess created later
            // receives this same instance.
            m_WatchdogProperties = WatchdogProperties.DefaultProperties;

            var watchdogRootKey = WatchdogProperties.WatchdogRootKey;

            
            // Mail settings are read from the watchdog root key; the key is closed right after, so
            // it is used for this read only.
            m_SmtpClient = new SMTPClient();

            m_SmtpClient.MailSettings = MailSettings.Read(watchdogRootKey);


            watchdogRootKey.Close();

            // Client chain is the binary formatter followed by the custom client sink that loads
            // the zipping sink type named here, so outgoing messages are serialized before they
            // are zipped.
            Hashtable propsClientSink = new Hashtable();
            propsClientSink.Add("customSinkType", "Brimeto.IS.Base.ZippingSinks.ZippingClientSink, Brimeto.IS.Base");
            ArrayList providerDataClientSink = new ArrayList();
            CustomClientSinkProvider clientSinkProvider = new CustomClientSinkProvider(propsClientSink, providerDataClientSink);

            BinaryClientFormatterSinkProvider formatterSinkProvider = new BinaryClientFormatterSinkProvider();
            formatterSinkProvider.Next = clientSinkProvider;

            // Server chain runs the other way: the zipping server sink sees the incoming message
            // first and hands it on to the binary formatter.
            Hashtable propsServerSink = new Hashtable();
            propsServerSink.Add("customSinkType", "Brimeto.IS.Base.ZippingSinks.ZippingServerSink, Brimeto.IS.Base");
            CustomServerSinkProvider serverSinkProvider = new CustomServerSinkProvider(propsServerSink, providerDataClientSink);

            BinaryServerFormatterSinkProvider sinkProvider = new BinaryServerFormatterSinkProvider();
            // Low type filter level restricts which types the binary formatter will deserialize
            // from incoming calls.
            sinkProvider.TypeFilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
            serverSinkProvider.Next = sinkProvider;

            // register a tcp channel and marshal this object
            Hashtable props = new Hashtable();
            // The same port from the config file is put in the published URI built below.
            props.Add("port", port);
            // With useIpAddress false the channel identifies itself by machine name rather than by
            // IP address.
            props.Add("useIpAddress", false);

			// A single channel carries both client and server sink chains, so calls from this
			// object to remote receivers also go through the zipping sinks.
			TcpChannel channel = new TcpChannel(props, formatterSinkProvider, serverSinkProvider);
			ChannelServices.RegisterChannel(channel, false);

            // Custom errors off means remote callers receive full exception details instead of a
            // generic remoting error.
            RemotingConfiguration.CustomErrorsMode = CustomErrorsModes.Off;

            // register the TSA object
            try
            {
                // Published as the class, not as IWatchdog: monitored objects call back through IRemoteMessageReceiver.
                RemotingServices.Marshal(this, myRemoteObjectUri, typeof(Watchdog));
                m_MyRemoteObjectUri = "tcp://" + Dns.GetHostName() + ":" + port + "/" + myRemoteObjectUri;
                // The listener loop never returns, so it runs on a pool thread to let Start
                // continue.
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.OpenSocket));
            }
            catch (Exception)
            {
                // Rethrown unchanged, so a marshalling failure ends Start after the channel is
                // registered but before any service or process is loaded.
                throw;
            }
            
            // register delegate to react on recieved errors
            ErrorManager.ErrorOccurred += new EventHandler<Brimeto.IS.Base.Watchdog.ErrorEventArgs>(ErrorManager_ErrorOccurred);

            // register delegates to get notifications when services are added / removed
            BrimetoServiceProvider.ServiceAdded += new EventHandler<ServiceArgs>(BrimetoServiceProvider_ServiceAdded);
            // Handlers are attached before the provider starts, so services reported while the
            // initial scan below runs are not missed.
            BrimetoServiceProvider.ServiceRemoved += new EventHandler<ServiceArgs>(BrimetoServiceProvider_ServiceRemoved);
            // start to get notifications when services are added / removed
            BrimetoServiceProvider.Start();

            // scan all service controllers and add all watchdog services
            foreach (ServiceArgs x in BrimetoServiceProvider.BrimetoServices)
            {
                // Already installed services go through the same handler as newly added ones, with
                // a null sender.
                BrimetoServiceProvider_ServiceAdded(null, x);
            }
            {
                // Each subkey of the processes key holds one stored process; AddOrChangeProcess
                // writes it back and sends ProcessAdded for each.
                IPropertyKey subkey = WatchdogProperties.ProcessesKey;

                string[] processKeys = subkey.GetSubKeyNames();
                foreach (string procKeyName in processKeys)
                {
                    ProcessProperties readProps = ProcessProperties.Read(subkey, procKeyName);
                    AddOrChangeProcess(readProps);
                }

                subkey.Close();
            }
        }


        /// <summary>
        /// Port 0 lets the OS choose a free port, which is published afterwards through SocketPort;
        /// each accepted connection gets its own background thread, so a stalled client never
        /// blocks the accept loop.
        /// </summary>
        private void OpenSocket(object state)
        {
            try
            {
                TcpListener listener = new TcpListener(IPAddress.Any, 0);
                listener.Start();

                // Read back from the bound endpoint because the real port is known only after
                // Start.
                m_SocketPort = (ushort)(listener.LocalEndpoint as IPEndPoint).Port;

                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();

                    ParameterizedThreadStart monitorClientStart = new ParameterizedThreadStart(this.MonitorClient);
                    Thread monitorClientThread = new Thread(monitorClientStart);
                    // Background threads do not keep the process alive once the service stops.
                    monitorClientThread.IsBackground = true;
                    monitorClientThread.Start(client);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Holds a connection open by blocking on one read of up to 8 bytes; when data arrives, the
        /// peer closes or the read fails, the using block disposes the client, which closes the
        /// connection.
        /// </summary>
        private void MonitorClient(Object client)
        {
            using (TcpClient clientRef = client as TcpClient)
            {
                byte[] buffer = new byte[8];

                try
                {
                    // The return value is ignored; the read is used only to wait, and what was
                    // received is never looked at.
                    clientRef.GetStream().Read(buffer, 0, buffer.Length);
                }

                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Stops the services, unregisters the TCP port
        /// Unmarshals this object
        /// </summary>
        public void Stop()
        {
            // Disconnecting first stops new remote calls from reaching the lists while they are
            // being emptied.
            RemotingServices.Disconnect(this);

            BrimetoServiceProvider.Stop();
            // unregister all new service delegates
            BrimetoServiceProvider.ServiceAdded -= new EventHandler<ServiceArgs>(BrimetoServiceProvider_ServiceAdded);
            BrimetoServiceProvider.ServiceRemoved -= new EventHandler<ServiceArgs>(BrimetoServiceProvider_ServiceRemoved);

            lock (m_ServiceListLock)
            {
                // Each service is unsubscribed before disposal, so disposal cannot raise events
                // into this object.
                foreach (WatchdogService svc in m_ServiceList.Values)
                {
                    StopMonitoringAndDisposeService(svc);
                }

                m_ServiceList.Clear();
            }

            lock (m_ProcessListLock)
            {
                foreach (WatchdogProcess proc in m_ProcessList.Values)
                {
                    proc.HealthChanging -= new EventHandler<Brimeto.IS.Base.HealthEventArgs>(proc_HealthChanging);
                    proc.RunningStateChanging -= new EventHandler<RunningEventArgs>(proc_RunningStateChanging);
                    proc.Dispose();
                }

                // The ErrorManager handler is removed only after every service and process has
                // been disposed.
                m_ProcessList.Clear();
            }

            // unregister all error delegates
            ErrorManager.ErrorOccurred -= new EventHandler<Brimeto.IS.Base.Watchdog.ErrorEventArgs>(ErrorManager_ErrorOccurred);
        }

        /// <summary>
        /// Every reported error goes to remote ErrorOccurred receivers first and is then logged
        /// with origin, action, full stack trace and message, in that order.
        /// </summary>
        private void ErrorManager_ErrorOccurred(object sender, Brimeto.IS.Base.Watchdog.ErrorEventArgs e)
        {
            m_RemoteMessageSender.SendMessageToReceiver(MessageType.ErrorOccurred, null, e);

            string arg1 = e.Origin;
            string arg2 = e.Action.ToString();
            string arg3 = Brimeto.IS.Base.EventLogger.GetFullStackTrace(e.Exception);
            string arg4 = e.Exception.Message;
            Brimeto.IS.Base.EventLogger.Log(new string[] {arg1, arg2, arg3, arg4}, Brimeto.IS.Base.Severity.Error, "TSA", Brimeto.IS.Logging.Groups.Group_Framework, "TSA_GenericError", DateTime.UtcNow);
        }

        /// <summary>
        /// Uses the indexer, so a name missing from the list throws KeyNotFoundException. The
        /// stored properties are deleted, the wrapper is unhooked and disposed, and only then is
        /// ServiceRemoved sent, outside the lock, with the old properties and null as new.
        /// </summary>
        private void BrimetoServiceProvider_ServiceRemoved(object sender, ServiceArgs e)
        {
            WatchdogService svc = null;
            lock (m_ServiceListLock)
            {
                svc = m_ServiceList[e.ServiceName];

                IPropertyKey servicesKey = WatchdogProperties.ServicesKey;
            // delete all properties
                ((ServiceProperties)svc.WDObjectProperties).Delete(servicesKey);
            // close Service Key
            servicesKey.Close();

                StopMonitoringAndDisposeService(svc);

                m_ServiceList.Remove(e.ServiceName);
            }

            m_RemoteMessageSender.SendMessageToReceiver(MessageType.ServiceRemoved, e.ServiceName, new ConfEventArgs(svc.WDObjectProperties, null));
        }

        /// <summary>
        /// Unsubscribes both handlers before Dispose; Stop and ServiceRemoved both depend on this
        /// pairing.
        /// </summary>
        private void StopMonitoringAndDisposeService(WatchdogService svc)
        {
                svc.HealthChanging -= new EventHandler<Brimeto.IS.Base.HealthEventArgs>(svc_HealthChanging);
                svc.RunningStateChanging -= new EventHandler<RunningEventArgs>(svc_RunningStateChanging);
            svc.Dispose();
        }

        /// <summary>
        /// Builds properties with defaults, overlays anything stored via Read, writes the result
        /// back and wraps the service. Dictionary.Add throws ArgumentException if the name is
        /// already present. ServiceAdded carries null as old and the new properties as new.
        /// </summary>
        private void BrimetoServiceProvider_ServiceAdded(object sender, ServiceArgs e)
        {
            WatchdogService svc = null;

            lock (m_ServiceListLock)
            {
                ServiceProperties sProps = new ServiceProperties(e.ServiceName, e.StartType);
                // AutoRestart and Enabled are assigned before Read, so these defaults are what
                // Write persists for any value Read does not replace.
                sProps.AutoRestart = m_WatchdogProperties.DefaultValue_AutoRestart;
                sProps.Enabled = true;
                IPropertyKey subkey = WatchdogProperties.ServicesKey;
                // save default values
                sProps.Read(subkey);
                sProps.Write(subkey);
                subkey.Close();

                svc = new WatchdogService(sProps, BrimetoServiceProvider.GetServiceController(e.ServiceName), true, m_WatchdogProperties, m_MyRemoteObjectUri, this);

                svc.HealthChanging += new EventHandler<Brimeto.IS.Base.HealthEventArgs>(svc_HealthChanging);
                svc.RunningStateChanging += new EventHandler<RunningEventArgs>(svc_RunningStateChanging);

                m_ServiceList.Add(e.ServiceName, svc);
            }

            m_RemoteMessageSender.SendMessageToReceiver(MessageType.ServiceAdded, e.ServiceName, new ConfEventArgs(null, svc.WDObjectProperties));
        }

        /// <summary>
        /// Reacts only to transitions into NotRunning on enabled services. Mail additionally needs
        /// MailSettings, while the event-log entry does not. The remote notification is sent for
        /// every transition, whatever the state or Enabled flag.
        /// </summary>
        private void svc_RunningStateChanging(object sender, RunningEventArgs e)
        {
            WatchdogService svc = sender as WatchdogService;

            // Send E-Mail
            if (svc.WDObjectProperties.Enabled && m_SmtpClient.MailSettings != null && e.NewState == RunningState.NotRunning)
            {
                try
                {
                    String displayName = (svc.WDObjectProperties as ServiceProperties).DisplayName;
                    string restart;
                    // A null RestartUtc is reported as "Disabled"; otherwise the UTC restart time
                    // is formatted as text.
                    if (e.RestartUtc == null)
                    {
                        restart = "Disabled";
                    }
                    else
                    {
                        restart = e.RestartUtc.Value.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    m_SmtpClient.SendMail(new MailSubjectInfo("TSA", "Service", "not running", displayName), new MailBodyInfo("Running", "a service", "Service: " + displayName, "Not Running", String.Empty, Dns.GetHostName(), restart));
                }
                catch (Exception x)
                {
                    // Mail failures are passed on rather than thrown, so the event-log entry and
                    // remote message below still happen.
                    HandleMailError(x);
                }
            }

            if (svc.WDObjectProperties.Enabled && e.NewState == RunningState.NotRunning)
            {
                string restart = "Disabled";
                if (e.RestartUtc != null)
                {
                    restart = e.RestartUtc.Value.ToString("yyyy-MM-dd HH:mm:ss");
                }
                string displayName = (svc.WDObjectProperties as ServiceProperties).DisplayName;
                Brimeto.IS.Base.EventLogger.Log(new string[] {"Running", "service", "Service: " + displayName, "Not Running", String.Empty, restart}, Brimeto.IS.Base.Severity.Warning, "TSA", Brimeto.IS.Logging.Groups.Group_Framework, "TSA_Event", DateTime.UtcNow);
            }

            m_RemoteMessageSender.SendMessageToReceiver(MessageType.ServiceRunningStateChanging, svc.ServiceName, e);
        }

        /// <summary>
        /// Same three steps as the running-state handler, triggered by a change to Unhealthy
        /// instead of NotRunning.
        /// </summary>
        private void svc_HealthChanging(object sender, Brimeto.IS.Base.HealthEventArgs e)
        {
            WatchdogService svc = sender as WatchdogService;

            // Send E-Mail
            if (svc.WDObjectProperties.Enabled && m_SmtpClient.MailSettings != null && e.NewState == Brimeto.IS.Base.HealthState.Unhealthy)
            {
                try
                {
                    String displayName = (svc.WDObjectProperties as ServiceProperties).DisplayName;
                    string restart;
                    if (e.RestartUtc == null)
                    {
                        restart = "Disabled";
                    }
                    else
                    {
                        restart = e.RestartUtc.Value.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    m_SmtpClient.SendMail(new MailSubjectInfo("TSA", "Service", "unhealthy", displayName), new MailBodyInfo("Health", "a service", "Service: " + displayName, "Unhealthy", String.Empty, Dns.GetHostName(), restart));
                }
                catch (Exception x)
                {
                    HandleMailError(x);
                }
            }

            if (svc.WDObjectProperties.Enabled && e.NewState == Brimeto.IS.Base.HealthState.Unhealthy)
            {
                string restart = "Disabled";
                if (e.RestartUtc != null)
                {
                    restart = e.RestartUtc.Value.ToString("yyyy-MM-dd HH:mm:ss");
                }
                string displayName = (svc.WDObjectProperties as ServiceProperties).DisplayName;
                Brimeto.IS.Base.EventLogger.Log(new string[] {"Health", "service", "Service: " + displayName,"Unhealthy", String.Empty, restart}, Brimeto.IS.Base.Severity.Warning, "TSA", Brimeto.IS.Logging.Groups.Group_Framework, "TSA_Event", DateTime.UtcNow);
            }

            m_RemoteMessageSender.SendMessageToReceiver(MessageType.ServiceHealthChanging, svc.ServiceName, e);
        }

        /// <summary>
        /// Prefers the inner exception's message, which often holds the underlying cause when SMTP
        /// errors are wrapped; the error is reported through ErrorManager with this host as origin.
        /// </summary>
        private static void HandleMailError(Exception x)
        {
            string innermessage;
            if (x.InnerException != null)
            {
                innermessage = x.InnerException.Message;
            }
            else
            {
                innermessage = x.Message;
            }
            String errmsg = String.Format("Could not send an EMail.\nReason: {0}", innermessage);
            ErrorManager.FireErrorOccurred("TSA@" + Dns.GetHostName(), WatchdogAction.SendEMail, null, new Exception(errmsg));
        }

        /// <summary>
        /// Same pattern for processes; the reported name is the start file name with surrounding
        /// quotes removed, and remote receivers are keyed by the process command line.
        /// </summary>
        private void proc_HealthChanging(object sender, Brimeto.IS.Base.HealthEventArgs e)
        {
            WatchdogProcess proc = sender as WatchdogProcess;

            // Send E-Mail
            if (proc.WDObjectProperties.Enabled && m_SmtpClient.MailSettings != null && e.NewState == Brimeto.IS.Base.HealthState.Unhealthy)
            {
                try
                {
                    string app = (proc.WDObjectProperties as ProcessProperties).StartInfo.FileName;
                    // A quoted path is cut after the opening quote up to the next quote:
                    // "\"C:\\Tools\\a b.exe\" -x" becomes C:\Tools\a b.exe, and Path.GetFileName
                    // then gives "a b.exe" for the subject.
                    if (app.StartsWith("\""))
                    {
                        app = app.Substring(1);
                        app = app.Substring(0, app.IndexOf("\""));
                    }
                    string args = (proc.WDObjectProperties as ProcessProperties).StartInfo.Arguments;

                    m_SmtpClient.SendMail(new MailSubjectInfo("TSA", "Application", "unhealthy", Path.GetFileName(app)), new MailBodyInfo("Health", "an application", "Application: " + app, "Unhealthy", "Arguments: " + args, Dns.GetHostName(), "No automatic restart."));
                }
                catch (Exception x)
                {
                    HandleMailError(x);
                }
            }

            if (proc.WDObjectProperties.Enabled && e.NewState == Brimeto.IS.Base.HealthState.Unhealthy)
            {
                string app = (proc.WDObjectProperties as ProcessProperties).StartInfo.FileName;
                if (app.StartsWith("\""))
                {
                    app = app.Substring(1);
                    app = app.Substring(0, app.IndexOf("\""));
                }
                string args = (proc.WDObjectProperties as ProcessProperties).StartInfo.Arguments;

                Brimeto.IS.Base.EventLogger.Log(new string[] {"Health", "application", "Application: " + app,"Unhealthy", "Arguments: " + args, "No automatic restart."}, Brimeto.IS.Base.Severity.Warning, "TSA", Brimeto.IS.Logging.Groups.Group_Framework, "TSA_Event", DateTime.UtcNow);
            }

            m_RemoteMessageSender.SendMessageToReceiver(MessageType.ProcessHealthChanging, proc.CommandLine, e);
        }

        /// <summary>
        /// Mirrors proc_HealthChanging for transitions into NotRunning; the mail and log text
        /// states no automatic restart rather than a restart time.
        /// </summary>
        private void proc_RunningStateChanging(object sender, RunningEventArgs e)
        {
            WatchdogProcess proc = sender as WatchdogProcess;

            // Send E-Mail
            if (proc.WDObjectProperties.Enabled && m_SmtpClient.MailSettings != null && e.NewState == RunningState.NotRunning)
            {
                try
                {
                    string app = (proc.WDObjectProperties as ProcessProperties).StartInfo.FileName;
                    if (app.StartsWith("\""))
                    {
                        app = app.Substring(1);
                        app = app.Substring(0, app.IndexOf("\""));
                    }
                    string args = (proc.WDObjectProperties as ProcessProperties).StartInfo.Arguments;

                    m_SmtpClient.SendMail(new MailSubjectInfo("TSA", "Application", "not running", Path.GetFileName(app)), new MailBodyInfo("Running", "an application", "Application: " + app, "Not Running", "Arguments: " + args, Dns.GetHostName(), "No automatic restart."));
                }
                catch (Exception x)
                {
                    HandleMailError(x);
                }
            }

            if (proc.WDObjectProperties.Enabled && e.NewState == RunningState.NotRunning)
            {
                string app = (proc.WDObjectProperties as ProcessProperties).StartInfo.FileName;
                if (app.StartsWith("\""))
                {
                    app = app.Substring(1);
                    app = app.Substring(0, app.IndexOf("\""));
                }
                string args = (proc.WDObjectProperties as ProcessProperties).StartInfo.Arguments;

                Brimeto.IS.Base.EventLogger.Log(new string[] {"Running", "application", "Application: " + app, "Not Running", "Arguments: " + args, "No automatic restart."}, Brimeto.IS.Base.Severity.Warning, "TSA", Brimeto.IS.Logging.Groups.Group_Framework, "TSA_Event", DateTime.UtcNow);
            }

            m_RemoteMessageSender.SendMessageToReceiver(MessageType.ProcessRunningStateChanging, proc.CommandLine, e);
        }

        /// <summary>
        /// Returns Clone() results built under the lock, so callers get a snapshot list instead of
        /// the live property objects.
        /// </summary>
        public List<ProcessProperties> Processes
        {
            get
            {
                List<ProcessProperties> procs = new List<ProcessProperties>();
                lock (m_ProcessListLock)
                {
                    foreach (WatchdogProcess proc in m_ProcessList.Values)
                    {
                        procs.Add(proc.WDObjectProperties.Clone() as ProcessProperties);
                    }
                }

                return procs;
            }
        }

        /// <summary>
        /// Same snapshot approach as Processes, taken under the service lock.
        /// </summary>
        public List<ServiceProperties> Services
        {
            get
            {
                List<ServiceProperties> serviceProperties = new List<ServiceProperties>();

                lock (m_ServiceListLock)
                {
                    foreach (WatchdogService svc in m_ServiceList.Values)
                    {
                        serviceProperties.Add(svc.WDObjectProperties.Clone() as ServiceProperties);
                    }
                }

                return serviceProperties;
            }
        }

        /// <summary>
        /// Null input throws ArgumentException. An unknown Identifier creates, persists, subscribes
        /// and registers a new wrapper and sends ProcessAdded. A known one is changed only when the
        /// properties are not Equal: it is persisted and ProcessConfChanged carries old and new. An
        /// Equal update does nothing.
        /// </summary>
        public void AddOrChangeProcess(ProcessProperties pProps)
        {
            if (pProps == null)
            {
                throw new ArgumentException("Cannot Add/Change process with a null reference.");
            }

            WatchdogProcess proc = null;

            lock (m_ProcessListLock)
            {
                proc = null;

                if (m_ProcessList.ContainsKey(pProps.Identifier))
                {
                    proc = m_ProcessList[pProps.Identifier];

                    IWDObjectProperties oldProps = proc.WDObjectProperties;

                    if (!oldProps.Equals(pProps))
                    {
                        // The existing wrapper keeps running with new properties; it is not
                        // recreated, so its event subscriptions stay in place.
                        proc.WDObjectProperties = pProps;

                        IPropertyKey processesSubkey = WatchdogProperties.ProcessesKey;

                        pProps.Write(processesSubkey);

                        processesSubkey.Close();

                        m_RemoteMessageSender.SendMessageToReceiver(MessageType.ProcessConfChanged, pProps.Identifier, new ConfEventArgs(oldProps, pProps));
                    }
                }
                else
                {
                    proc = new WatchdogProcess(pProps, m_WatchdogProperties, m_MyRemoteObjectUri, this);

                    IPropertyKey processesSubkey = WatchdogProperties.ProcessesKey;

                    pProps.Write(processesSubkey);

                    processesSubkey.Close();

                    proc.HealthChanging += new EventHandler<Brimeto.IS.Base.HealthEventArgs>(proc_HealthChanging);
                    proc.RunningStateChanging += new EventHandler<RunningEventArgs>(proc_RunningStateChanging);

                    // Registered after subscribing, so the process never sits in the list without
                    // its handlers attached.
                    m_ProcessList.Add(pProps.Identifier, proc);

                    m_RemoteMessageSender.SendMessageToReceiver(MessageType.ProcessAdded, pProps.Identifier, new ConfEventArgs(null, pProps));
                }
            }
        }

        /// <summary>
        /// The key is fileName, a space, then arguments: "app.exe" and "-x" give "app.exe -x", and
        /// empty arguments leave a trailing space. An entry is found only when its Identifier
        /// equals that string; otherwise the call does nothing.
        /// </summary>
        public void RemoveProcess(string fileName, string arguments)
        {
            if (fileName == null || arguments == null)
            {
                throw new ArgumentException("Cannot remove process with a null reference.");
            }

            string commandLine = fileName + " " + arguments;

            WatchdogProcess proc = null;
            lock (m_ProcessListLock)
            {
                if (m_ProcessList.ContainsKey(commandLine))
                {
                    proc = m_ProcessList[commandLine];

                    IPropertyKey processesSubkey = WatchdogProperties.ProcessesKey;
                    (proc.WDObjectProperties as ProcessProperties).Delete(processesSubkey);
                    processesSubkey.Close();

                    m_ProcessList.Remove(commandLine);

                    proc.HealthChanging -= new EventHandler<Brimeto.IS.Base.HealthEventArgs>(proc_HealthChanging);
                    proc.RunningStateChanging -= new EventHandler<RunningEventArgs>(proc_RunningStateChanging);

                    proc.Dispose();

                    // Sent after disposal but still under the process lock, with the removed
                    // properties as old and null as new.
                    m_RemoteMessageSender.SendMessageToReceiver(MessageType.ProcessRemoved, commandLine, new ConfEventArgs(proc.WDObjectProperties, null));
                }
            }
        }

        /// <summary>
        /// Only updates services already in the list; an unknown Identifier is ignored silently.
        /// Unequal properties are swapped into the running wrapper, persisted and announced with
        /// old and new values.
        /// </summary>
        public void ChangeService(ServiceProperties sProps)
        {
            if (sProps == null)
            {
                throw new ArgumentException("Cannot change service with a null reference.");
            }

            WatchdogService svc = null;

            lock (m_ServiceListLock)
            {
                if (m_ServiceList.ContainsKey(sProps.Identifier))
                {
                    svc = m_ServiceList[sProps.Identifier];

                    IWDObjectProperties oldProps = svc.WDObjectProperties;

                    if (!oldProps.Equals(sProps))
                    {
                        svc.WDObjectProperties = sProps;

                        IPropertyKey servicesSubkey = WatchdogProperties.ServicesKey;

                        sProps.Write(servicesSubkey);

                        servicesSubkey.Close();

                        m_RemoteMessageSender.SendMessageToReceiver(MessageType.ServiceConfChanged, sProps.Identifier, new ConfEventArgs(oldProps, sProps));
                    }
                }
            }
        }

        /// <summary>
        /// Only enabled services are started; the service lock is held for the whole loop, so adds
        /// and removals wait until it ends.
        /// </summary>
        public void StartAll()
        {
            lock (m_ServiceListLock)
            {
                foreach (WatchdogService svc in m_ServiceList.Values)
                {
                    if (svc.WDObjectProperties.Enabled)
                    {
                    svc.Start();
                }
            }
        }
        }

        /// <summary>
        /// Like StartAll, skipping disabled services and holding the lock throughout.
        /// </summary>
        public void StopAll()
        {
            lock (m_ServiceListLock)
            {
                foreach (WatchdogService svc in m_ServiceList.Values)
                {
                    if (svc.WDObjectProperties.Enabled)
                    {
                    svc.Stop();
                }
            }
        }
        }

        /// <summary>
        /// Restarts enabled services one after another under the service lock.
        /// </summary>
        public void RestartAll()
        {
            lock (m_ServiceListLock)
            {
                foreach (WatchdogService svc in m_ServiceList.Values)
                {
                    if (svc.WDObjectProperties.Enabled)
                    {
                    svc.Restart();
                }
            }
        }
        }

        #region IWatchdog Members

        /// <summary>
        /// Returns the state of the service with the specified name
        /// </summary>
        /// <param name="serviceName">The name of the service</param>
        /// <returns>The state of the service with the specified name</returns>
        public IWDObjectState GetServiceState(string serviceName)
        {
            // Reads without taking m_ServiceListLock; an unknown name makes the dictionary indexer
            // throw KeyNotFoundException.
            return m_ServiceList[serviceName].State;
        }

        /// <summary>
        /// Returns the state of the process with the specified command line
        /// </summary>
        /// <param name="commandLine">The command line of the process</param>
        /// <returns>The state of the process with the specified command line</returns>
        public IWDObjectState GetProcessState(string commandLine)
        {
            // The key must match the Identifier a process was added under; an unknown key throws
            // KeyNotFoundException.
            return m_ProcessList[commandLine].State;
        }

        /// <summary>
        /// Starts the service
        /// </summary>
        public void StartService(string serviceName)
        {
            lock (m_ServiceListLock)
            {
                // Unknown names are ignored rather than reported.
                if (m_ServiceList.ContainsKey(serviceName))
                {
                m_ServiceList[serviceName].Start();
            }
        }
        }

        /// <summary>
        /// Stops the service
        /// </summary>
        public void StopService(string serviceName)
        {
            lock (m_ServiceListLock)
            {
                if (m_ServiceList.ContainsKey(serviceName))
                {
                m_ServiceList[serviceName].Stop();
                }
            }
        }

        /// <summary>
        /// Restarts the service
        /// </summary>
        public void RestartService(string serviceName)
        {
            lock (m_ServiceListLock)
            {
                if (m_ServiceList.ContainsKey(serviceName))
                {
                m_ServiceList[serviceName].Restart();
            }
        }
        }

        /// <summary>
        /// Stays 0 until OpenSocket has bound the listener on its pool thread.
        /// </summary>
        public ushort SocketPort
        {
            get { return m_SocketPort; }
        }

        public WatchdogVersion GetVersion()
        {
            Assembly asm = Assembly.GetExecutingAssembly();
            Version version = asm.GetName().Version;
            // The descriptive text comes from the file's Comments version field, apart from the
            // assembly version number.
            string versionString = FileVersionInfo.GetVersionInfo(asm.Location).Comments;

            return new WatchdogVersion(version, versionString);
        }

        #endregion

        #region IMailSender Members

        public MailSettings MailSettings
        {
            set
            {
                // A non-null value is forced to Enabled before comparing, so settings that differ
                // only in that flag count as equal to enabled current settings.
                if (value != null)
                {
                    value.Enabled = true;
                }

                // Persists only when something changed. Setting null clears the client's settings,
                // and the handlers then skip mail because they test for null.
                if (m_SmtpClient.MailSettings == null || !m_SmtpClient.MailSettings.Equals(value))
                {
                    m_SmtpClient.MailSettings = value;

                    IPropertyKey watchdogRootKey = WatchdogProperties.WatchdogRootKey;

                    MailSettings.Write(watchdogRootKey, value);

                    watchdogRootKey.Close();
                }
            }

            get
            {
                // Falls back to the stored settings and then to MailSettings.Default. Neither
                // fallback is assigned to the client, so mail stays off until the setter is
                // called.
                if (m_SmtpClient.MailSettings != null)
                {
                    return m_SmtpClient.MailSettings;
                }

                IPropertyKey watchdogRootKey = WatchdogProperties.WatchdogRootKey;

                MailSettings settings = MailSettings.Read(watchdogRootKey);
                watchdogRootKey.Close();

                if (settings != null)
                {
                return settings;
                }
                else
                {
                    return MailSettings.Default;
                }
            }
        }

        /// <summary>
        /// The given settings are used for this mail only and are neither stored nor persisted.
        /// </summary>
        public void SendTestMail(MailSettings settings, MailSubjectInfo subject, MailBodyInfo body)
        {
            m_SmtpClient.SendTestMail(settings, subject, body);
        }

        #endregion

        #region IRemoteMessageSender Members

        /// <summary>
        /// A uri and key pair identifies a remote receiver; the bookkeeping lives in
        /// m_RemoteMessageSender.
        /// </summary>
        public void RegisterEventHandler(MessageType msgType, string uri, string key)
        {
            m_RemoteMessageSender.RegisterEventHandler(msgType, uri, key);
        }

        public void ReleaseEventHandler(MessageType msgType, string uri, string key)
        {
            m_RemoteMessageSender.ReleaseEventHandler(msgType, uri, key);
        }

        #endregion

        #region IRemoteMessageReceiver Members

        /// <summary>
        /// Registering under an existing key combines delegates, so the same delegate registered
        /// twice is invoked twice per Call.
        /// </summary>
        public void RegisterDelegate(MessageType msgType, string key, Delegate d)
        {
            lock (m_MonitoredObjectCallbacks)
            {
                Dictionary<string, Delegate> delegatesForMsgType;
                m_MonitoredObjectCallbacks.TryGetValue(msgType, out delegatesForMsgType);

                if (delegatesForMsgType == null)
                {
                    delegatesForMsgType = new Dictionary<string, Delegate>();
                    m_MonitoredObjectCallbacks.Add(msgType, delegatesForMsgType);
                }

                if (delegatesForMsgType.ContainsKey(key))
                {
                    delegatesForMsgType[key] = Delegate.Combine(delegatesForMsgType[key], d);
                }
                else
                {
                    delegatesForMsgType.Add(key, d);
                }
            }
        }

        /// <summary>
        /// Delegate.Remove drops the last matching occurrence; when nothing is left the key is
        /// removed, but the per-type dictionary stays even if it becomes empty.
        /// </summary>
        public void ReleaseDelegate(MessageType msgType, string key, Delegate d)
        {
            lock (m_MonitoredObjectCallbacks)
            {
                Dictionary<string, Delegate> delegatesForMsgType;
                m_MonitoredObjectCallbacks.TryGetValue(msgType, out delegatesForMsgType);

                if (delegatesForMsgType != null && delegatesForMsgType.ContainsKey(key))
                {
                    Delegate changedDelegate = Delegate.Remove(delegatesForMsgType[key], d);

                    if (changedDelegate == null)
                    {
                        delegatesForMsgType.Remove(key);
                    }
                    else
                    {
                        delegatesForMsgType[key] = changedDelegate;
                    }
                }
            }
        }

        /// <summary>
        /// Only MonitoredObjectHealthChanging is dispatched; every other message type is ignored.
        /// </summary>
        public void Call(object sender, EventArgs e, MessageType msgType, string key)
        {

            switch (msgType)
            {
                case MessageType.MonitoredObjectHealthChanging:
                    {
                        Delegate sink = null;
                        lock (m_MonitoredObjectCallbacks)
                        {
                            Dictionary<string, Delegate> delegatesForMsgType;
                            m_MonitoredObjectCallbacks.TryGetValue(msgType, out delegatesForMsgType);
                            if (delegatesForMsgType != null)
                                delegatesForMsgType.TryGetValue(key, out sink);
                        }

                        // The delegate is fetched under the lock but invoked after it is released,
                        // so handlers run without holding m_MonitoredObjectCallbacks.
                        if (sink != null)
                        {
                            foreach (Delegate del in sink.GetInvocationList())
                            {
                                // Reflection wraps a handler's exception in
                                // TargetInvocationException, and that exception ends the loop, so
                                // later handlers in the list are not called.
                                del.Method.Invoke((del).Target, new object[] { sender, e });
                            }
                        }
                    }
                    break;
            }
        }

        #endregion
    }
}
