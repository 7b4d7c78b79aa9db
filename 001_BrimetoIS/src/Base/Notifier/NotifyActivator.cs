using System;
using Gis.Global.Exceptions;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Services;

using gen = Brimeto.IS.GlobalStringTables.GlobalGenerated;
using Brimeto.IS.Base.Notifier.Internal;

namespace Brimeto.IS.Base.Notifier
{
	/// <summary>
	/// Factory which creates notifyClients.
    /// A NotifyClient is an object which can register itself to any number of NotifyServers.
    /// A NotifyClient can consume NotifyCreated, NotifyDeleted and NotifyChanged messages.
    /// To create a NotifyClient the method CreateClient(string name, MonitoredObjectBase parent) is used.
    /// To create a NotifyServer on which the client can subscrive the method CreateServer(string componentUri) is used.
	/// </summary>
	public class NotifyActivator
	{        
        /// <summary>
        /// The fixed name each process uses for its process notify server under its local channel.
        /// </summary>
        const string ProcessUriName = "process.rem";

		/// <summary>
		/// Creates a notifying client with the specified name.
		/// </summary>
		/// <param name="name">the name of the client</param>
		/// <param name="parent">the monitored object of the client</param>
		/// <returns>the notification client</returns>
		public static INotifyClient CreateClient(string name, MonitoredObjectBase parent)
		{
            return new NotifyClient(name, parent);
		}

        /// <summary>
        /// notifyServers holds local servers keyed by component URI, and notifyProxy holds remote
        /// proxies keyed by server URI. Each is guarded by its own SyncRoot.
        /// </summary>
        private static Hashtable notifyServers = new Hashtable() ;
        private static Hashtable notifyProxy = new Hashtable();

        /// <summary>
        /// Creates a notifying server for the specified component URI,
        /// or returns the one already created for it.
        /// </summary>
        /// <param name="componentUri">the URI of the component</param>
        /// <returns>the notification server</returns>
        public static INotifyServer CreateServer(string componentUri)
        {
            // The URI is checked before the lock, so an invalid one never gets into the table.
            if (!RemoteUri.IsValidUri(componentUri))
            {
                throw new System.UriFormatException("The componentUri " + componentUri + " has an invalid format.");
            }

            lock(notifyServers.SyncRoot)
            {
                // Repeated calls with the same URI return the same server instance.
                NotifyServer ret = (NotifyServer)notifyServers[componentUri];
                if (ret == null)
                {
                    ret = new NotifyServer(componentUri, false) ;                    
                    notifyServers.Add(componentUri, ret) ;
                }
                return ret;
            }
        }
        /// <summary>
        /// When the client URI equals the server's own URI, the local server is removed and
        /// disposed. Otherwise the client's registration is dropped from the proxy, and the server
        /// is disposed once no registrations remain.
        /// </summary>
        public static void DisposeServer(INotifyServer notifyServer, string componentClientUri)
        {
            NotifyServer myNotifyServer = (NotifyServer)notifyServer;
            string componentServerUri = myNotifyServer.ComponentUri;

            if (componentServerUri == componentClientUri)
            {
                lock (notifyServers.SyncRoot)
                {
                    if (notifyServers.ContainsKey(componentServerUri))
                    {
                        INotifyServer ret = (NotifyServer)notifyServers[componentServerUri];
                        if (ret != null)
                        {
                            notifyServers.Remove(componentServerUri);
                            ret.Dispose();
                        }
                        // Returning here stops a local server from also being released as a proxy.
                        return;
                    }
                }
            }

            lock (notifyProxy.SyncRoot)
            {
                if (notifyProxy.ContainsKey(componentServerUri))
                {
                    NotifyProxy ret = (NotifyProxy)notifyProxy[componentServerUri];
                    ret.ReleaseInterface(componentClientUri);
                    if (ret.RegisteredInterfaces.Count == 0)
                    {
                        // RemoveFromList takes the same proxy lock again; Monitor locks are
                        // re-entrant, so this does not deadlock.
                        RemoveFromList(componentServerUri);
                        myNotifyServer.Dispose();
                    }
                }  
            }  
        }

        internal static NotifyServer[] GetServers()
        {
            lock (notifyServers.SyncRoot)
            {
                // Returns a copy taken under the lock, so callers can iterate while servers are
                // added or removed.
                NotifyServer[] retval = new NotifyServer[notifyServers.Count];
                notifyServers.Values.CopyTo(retval, 0);
                return retval;            
            }
        }

        /// <summary>
        /// Technical API.
        /// Creates a notifying server which can communicates with a notifying server on a different appdomain.
        /// For example used inside the controller to communicate with notifying servers inside TS processes.
        /// Used by legacy code and Container to TS communication. In other areas the notitify proxy has only internal use.
        /// If connect is used without Container / ProcessGateway only the logger will be connected, because the logger is in a different appdomain, too.
        /// </summary>
        /// <param name="componentServerUri">the URI of the component server</param>
        /// <param name="componentClientUri">the URI of the component client</param>
        /// <returns>a NotifyComponent which offers INotifyServer</returns>
        public static INotifyServer Connect(string componentServerUri, string componentClientUri)
        {
            if (!RemoteUri.IsValidUri(componentServerUri))
            {
                throw new System.UriFormatException("The component server URI " + componentServerUri + " has an invalid format.");
            }
            // Local-channel URIs resolve straight to the local table with no proxy. This gives
            // null when no server was created for the URI, and the read is not locked.
            if (RemoteUri.IsLocalChannel(componentServerUri))
            {
                return (NotifyServer)notifyServers[componentServerUri];
            }
            if (RemoteObjects.Enabled)
            {
                lock (notifyProxy.SyncRoot)
                {
                    NotifyProxy ret = (NotifyProxy)notifyProxy[componentServerUri] ;
                    // An existing proxy is reused, and the client is only added to its
                    // registrations, so each server URI has at most one proxy.
                    if (ret != null)
                    {
                        ret.RegisterInterface(componentClientUri);
                        return ret;
                    }
                    ret = new NotifyProxy(componentServerUri, componentClientUri) ;
                    notifyProxy.Add(componentServerUri, ret) ;
                    return ret;
                }
            }
            else 
            {
                // Without remote objects, a URI that is not on the local channel cannot be served.
                throw new Exception("Could not find a remote notify proxy for " + componentServerUri);
            }
        }

        private static void RemoveFromList(string componentUri)
        {
            if (RemoteObjects.Enabled)
            {
                lock (notifyProxy.SyncRoot)
                {
                    NotifyProxy ret = (NotifyProxy)notifyProxy[componentUri];
                    if (ret != null)
                    {
                        notifyProxy.Remove(componentUri);
                    }
                }           
            }
        }

        internal static bool IsStillInProxyList(string componentUri)
        {
            lock (notifyProxy.SyncRoot)
            {
                return notifyProxy.ContainsKey(componentUri);
            }
        }
        
        private static INotifyServer processNotify = null;


        /// <summary>
        /// In each child process a notifying server will be created
        /// Which offers the notifcations to be delegated to the proper placec
        /// inside the child process
        /// </summary>
        public static void CreateRemoteableProcessNotify()
        {
            // The null check is not locked, but CreateServer returns the same server for the same
            // URI, so a race ends with one server.
            if (processNotify == null)
            {
                string processUri = RemoteUri.GetLocalChannel() + ProcessUriName;
                processNotify = CreateServer(processUri);
            }
        }
        public static string GetRemoteableProcessNotifyUri()
        {
            return RemoteUri.GetLocalChannel() + ProcessUriName;
        }
        public static void SetProcessNotify(INotifyServer notifyServer)
        {
            processNotify = notifyServer;
        }
        public static INotifyServer GetProcessNotify()
        {
            return processNotify;
        }
        /// <summary>
        /// Disposes the process server, then every local server, then every proxy, then the posting
        /// threads. The tables are iterated without their locks.
        /// </summary>
        public static void DisposeAll()
        {
            if (processNotify != null)
                if (processNotify is NotifyServer)
                {
                    NotifyServer ns = (NotifyServer)processNotify;
                    ns.Dispose();
                }

            foreach (NotifyServer _notifyServer in notifyServers.Values)
            {
                _notifyServer.Dispose();
            }
            notifyServers.Clear();

            if (notifyProxy != null)
            {
                foreach (NotifyProxy _notifyProxy in notifyProxy.Values)
                {
                    _notifyProxy.Dispose();
                }
                notifyProxy.Clear();
            }
            RemotePoster.Dispose();
        }
    }
}
