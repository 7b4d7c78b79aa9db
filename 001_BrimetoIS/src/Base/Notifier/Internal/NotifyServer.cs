#if _DEBUG 
#define TRACE
#endif
using System;

using System.Diagnostics;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

using Brimeto.IS.Base;
using Brimeto.IS.Base.Messages;

namespace Brimeto.IS.Base.Notifier.Internal
{
    internal partial class NotifyServer : MarshalByRefObject, INotifyServer, IRemoteNotifyServer, IDisposable
    {
        private readonly string m_ComponentUri;
        private ISponsor m_MySponsor;
        internal readonly TraceNotifySwitch traceRegistrations;
        internal readonly TraceNotifySwitch tracePosts;
        public string ComponentUri { get { return m_ComponentUri; } }
        private readonly LocalMessageCallbackList messageCallbackList = new LocalMessageCallbackList();
        private readonly RemoteMessageClientList messageClientList = new RemoteMessageClientList();

        public NotifyServer(string componentUri, bool isStub)
        {
            m_ComponentUri = componentUri;

            traceRegistrations = new TraceNotifySwitch(TraceCategory.LocalRegistrations, RemoteNotifyUri.UriToServerUri(m_ComponentUri));
            tracePosts = new TraceNotifySwitch(TraceCategory.Posts, RemoteNotifyUri.UriToServerUri(m_ComponentUri));

            if (!isStub)
            {
                string uriName = RemoteUri.GetObjectUriName(m_ComponentUri);
                string remoteUriName = RemoteNotifyUri.UriNameToServerUriName(uriName);
                RemoteObjects.Marshal(this, remoteUriName, typeof(IRemoteNotifyServer));
                AddSponsor();
            }
        }

        ~NotifyServer()
        {
            this.Dispose();
        }

        public virtual void Dispose()
        {
            ReleaseSponsor();
            RemoteObjects.Disconnect(this);

            GC.SuppressFinalize(this);
        }

        public bool IsRegistered(Type messageType)
        {
            return (messageCallbackList.GetCallbackList(messageType) != null);
        }

        public virtual void RegisterCallback(Type messageType, INotifyClient iClient, NotifyCallback callback, bool useFixedConnection)
        {
            lock (messageCallbackList)
            {
                messageCallbackList.AddCallback(messageType, iClient, callback);
            }
        }

        public virtual void ReleaseCallback(Type messageType, INotifyClient iClient, NotifyCallback callback)
        {
            lock (messageCallbackList)
            {
                messageCallbackList.RemoveCallback(messageType, iClient, callback);
            }
        }

        public void PostLocalMessage(INotifyMessage message)
        {
            Type messageType = message.GetType();

            LocalCallbackList list = messageCallbackList.GetCallbackList(messageType);
            if (list == null)
            {
                return;
            }

            lock (messageCallbackList)
            {
                foreach (LocalCallbackInfo info in list)
                {
                    INotifyClient iClient = info.m_NotifyClient;

                    if (message.HasBeenDeliveredTo(info.m_NotifyClient.Uri(), null))
                    {
                        continue;
                    }
                    NotifyCallback callback = info.m_Callbacks;
                    iClient.EnqueueMessage(message, callback.GetInvocationList());
                }
            }
        }

        public void PostLocalMessage(INotifyMessage message, string clientAuthority)
        {
            Type messageType = message.GetType();

            LocalCallbackList list = messageCallbackList.GetCallbackList(messageType);
            if (list == null)
            {
                return;
            }

            lock (messageCallbackList)
            {
                foreach (LocalCallbackInfo info in list)
                {
                    INotifyClient iClient = info.m_NotifyClient;

                    if (message.HasBeenDeliveredTo(info.m_NotifyClient.Uri(), null))
                    {
                        continue;
                    }

                    string authority = RemoteUri.GetAuthority(info.m_NotifyClient.Uri());
                    if (authority == clientAuthority)
                    {
                        NotifyCallback callback = info.m_Callbacks;
                        iClient.EnqueueMessage(message, callback.GetInvocationList());
                    }
                }
            }
        }

        public void RegisterClient(Type messageType, string remoteClientUri, string additionalClientUri, bool fixedConnection)
        {
            IRemoteNotifyClient clientCallback = null;

            if (RemoteUri.IsLocalUri(remoteClientUri))
            {
                remoteClientUri = RemoteUri.MakeLocalhostUri(remoteClientUri);
            }

            // if using network channels, the clientCallback will need to be an remote interface, for example from clintCallbackInterface.Process(messageType, callback);

            // Following works for local .NET remote objects //
            clientCallback = (IRemoteNotifyClient)RemotingServices.Connect(typeof(IRemoteNotifyClient), remoteClientUri);

            lock (messageClientList)
            {
                // if the client is not already registered, then add it,
                // otherwise, just add the callback.
                messageClientList.AddClient(messageType, remoteClientUri, clientCallback, additionalClientUri, fixedConnection);
            }
        }

        public void ReleaseClient(Type messageType, string remoteClientUri)
        {
            if (RemoteUri.IsLocalUri(remoteClientUri))
            {
                remoteClientUri = RemoteUri.MakeLocalhostUri(remoteClientUri);
            }

            lock (messageClientList)
            {
                messageClientList.RemoveClient(messageType, remoteClientUri);
            }
        }
        internal void ReleaseClient(string clientAuthority)
        {
            lock (messageClientList)
            {
                messageClientList.RemoveAuthority(clientAuthority);
            }
        }

        public void PostRemoteMessage(INotifyMessage message)
        {
            RemoteClientList clientList = messageClientList.GetClientList(message.GetType());

            if (clientList == null)
            {
                return;
            }
            
            lock (messageClientList)
            {
                RemotePoster.PostMessageToClients(message, clientList);
            }
        }

        public void PostRemoteMessage(INotifyMessage message, string clientAuthority)
        {
            RemoteClientList clientList = messageClientList.GetClientList(message.GetType());

            if (clientList == null)
            {
                return;
            }

            RemoteClientList filteredByAuthorityList = new RemoteClientList();

            lock (messageClientList)
            {
                foreach (RemoteClientInfo clientInfo in clientList)
                {
                    if (clientInfo.Authority == clientAuthority)
                    {
                        filteredByAuthorityList.AddClient(clientInfo.Uri, clientInfo.Client, clientInfo.AdditionalClientUri, clientInfo.Fixed);
                    }
                }

                RemotePoster.PostMessageToClients(message, filteredByAuthorityList);
            }
        }

        public virtual void PostMessage(INotifyMessage message)
        {
            message.AddRouteEntry(m_ComponentUri);

            PostLocalMessage(message);
            PostRemoteMessage(message);
        }

        public virtual void PostMessage(INotifyMessage message, string clientAuthority)
        {
            message.AddRouteEntry(m_ComponentUri);

            PostLocalMessage(message, clientAuthority);
            PostRemoteMessage(message, clientAuthority);
        }

        // Similar to PostMessage, but doesn't deliver message to remote clients.
        // NOTE: This should be used with caution, as it does not provide proper distribution in tiered systems.
        // It is however useful when applying an metadata update to a message that doesn't require distribution.
        public virtual void PostMessageLocally(INotifyMessage message)
        {
            message.AddRouteEntry(m_ComponentUri);

            PostLocalMessage(message);
        }

        protected void AddSponsor()
        {
            if (m_MySponsor != null)
            {
                m_MySponsor = null;
            }
            // Create the sponsor for this object.
            m_MySponsor = new LeaseSponsorNotify();

            // Get reference to lease for this object.
            ILease lease = (ILease)RemotingServices.GetLifetimeService(this);
            if (lease == null)
            {
                return;
            }

            // Register the sponsor with the lease.
            lease.Register(m_MySponsor);
        }

        // Client is shutting down, so unregister sponsor from the lease.
        // You should call this method just before the client shuts down.
        protected void ReleaseSponsor()
        {
            if (m_MySponsor == null)
            {
                return;
            }

            // Optional call. Unregisters a particular sponsor from the leasing
            // services sponsorship list. Implements ISponsor.Unregister
            ILease lease = (ILease)RemotingServices.GetLifetimeService(this);
            if (lease == null)
            {
                return;
            }

            lease.Unregister(m_MySponsor);

            lease.Renew(new TimeSpan(0, 0, 10));
        }

        [Conditional("TRACE")]
        internal void GetRemoteMessageReceivers(Type messageType, ref string[] receiverList)
        {
            RemoteClientList list = messageClientList.GetClientList(messageType);

            if (list == null)
            {
                receiverList = new string[0];
                return;
            }

            receiverList = new string[list.Count];
            int i = 0;
            foreach (RemoteClientInfo info in list)
            {
                receiverList[i++] = info.Authority;
            }
        }
        [Conditional("TRACE")]
        protected internal void TracePostMessage(string postMethod, System.ICloneable message)
        {
            if (!AppSettingTDE.ShowPingMessages && message as MPing != null)
            {
                return;
            }

            Type messageType = message.GetType();

            string[] localReceiverList = new string[0];
            GetLocalMessageReceivers(messageType, ref localReceiverList);

            // note: this will always be empty on clients
            string[] remoteReceiverList = new string[0];
            GetRemoteMessageReceivers(messageType, ref remoteReceiverList);

            int i = 0;
            int j = 0;

            string receiverList = "{";
            if (localReceiverList.Length > 0)
            {
                receiverList += localReceiverList[i++];
            }
            else if (remoteReceiverList.Length > 0)
            {
                receiverList += remoteReceiverList[j++];
            }
            while (i < localReceiverList.Length)
            {
                receiverList += ", " + localReceiverList[i];
                i++;
            }
            while (j < remoteReceiverList.Length)
            {
                receiverList += ", " + remoteReceiverList[j];
                j++;
            }
            receiverList += "}";
        }
    }
}
