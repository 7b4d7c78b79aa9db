#if _DEBUG 
#define TRACE
#endif
using System;

using System.Collections;
using System.Runtime.Remoting;

namespace Brimeto.IS.Base.Notifier.Internal
{
    internal class NotifyProxy : NotifyServer, IRemoteNotifyClient
    {
        private readonly IRemoteNotifyServer m_RemoteNotifyServer;
        private readonly string m_ServerUri;
        private string m_ClientUri;
        private string m_AdditionalClientUri;
        private readonly string m_MyUri;

        private ArrayList m_RegisteredInterfaces = new ArrayList();

        internal ArrayList RegisteredInterfaces
        {
            get { return (ArrayList)m_RegisteredInterfaces.Clone(); }
        }

        public NotifyProxy(string componentServerUri, string componentClientUri)
            : base(componentServerUri, true)
        {
            m_MyUri = componentServerUri;
            m_ServerUri = RemoteNotifyUri.UriToServerUri(componentServerUri);

            string ncUriWithoutTcp;

            AssembleClientUri(componentServerUri, componentClientUri, out ncUriWithoutTcp);

            // checks to see if we are on a local machine.
            if (RemoteUri.IsLocalUri(m_ServerUri))
            {
                m_RemoteNotifyServer = (IRemoteNotifyServer)RemotingServices.Connect(typeof(IRemoteNotifyServer), RemoteUri.MakeLocalhostUri(m_ServerUri));
            }
            else
            {
                m_RemoteNotifyServer = (IRemoteNotifyServer)RemotingServices.Connect(typeof(IRemoteNotifyServer), m_ServerUri);
            }

            RemoteObjects.Marshal(this, ncUriWithoutTcp, typeof(IRemoteNotifyClient));

            AddSponsor();
            m_RegisteredInterfaces.Add(componentClientUri);
        }

        ~NotifyProxy()
        {
            this.Dispose();
        }

        public override void Dispose()
        {
            if (m_RegisteredInterfaces.Count > 0)
            {
                return;
            }

            ReleaseSponsor();
            RemotingServices.Disconnect(this);

            base.Dispose();
            GC.SuppressFinalize(this);
        }

        private void AssembleClientUri(string serverUri, string clientUri, out string ncUriWithoutTcp)
        {
            string networkClientUri = RemoteNotifyUri.UriToClientUri(serverUri);

            ncUriWithoutTcp = networkClientUri.Remove(0, 6);

            // Strip tcp://
            m_ClientUri = RemoteUri.GetLocalChannel() + ncUriWithoutTcp;

            try
            {
                if (!clientUri.StartsWith("__NO-DNS-RESOLUTION-OF-CHANNEL__"))
                {
                    m_AdditionalClientUri = RemoteUri.GetLocalChannel() + RemoteUri.GetObjectUriName(clientUri) + "/" + ncUriWithoutTcp;
                }
            }
            catch (UriFormatException)
            {
                // Do nothing... there is no additional client uri to assemble.
            }
        }

        public static string DisassembleClientUri(string clientUri)
        {
            string result;

            try
            {
                UriBuilder builder = new UriBuilder(clientUri);
                string[] split = builder.Path.TrimStart('/').Split('/');

                // Get the uriName.
                string uriName = split[0];

                // Reconstruct the path.
                builder.Path = '/' + uriName;
                result = builder.ToString();
            }
            catch (UriFormatException)
            {
                result = clientUri;
            }

            return result;
        }

        public void RegisterInterface(string componentClientUri)
        {
            if (m_RegisteredInterfaces.Contains(componentClientUri))
            {
                return;
            }
            m_RegisteredInterfaces.Add(componentClientUri);
        }

        public void ReleaseInterface(string componentClientUri)
        {
            m_RegisteredInterfaces.Remove(componentClientUri);
        }

        public override void RegisterCallback(Type messageType, INotifyClient iClient, NotifyCallback callback, bool useFixedConnection)
        {
            // User registered a local callback, so register them.
            base.RegisterCallback(messageType, iClient, callback, useFixedConnection);

            // Inform the server that the client registered a callback.
            m_RemoteNotifyServer.RegisterClient(messageType, m_ClientUri, m_AdditionalClientUri, useFixedConnection);
        }

        public override void ReleaseCallback(Type messageType, INotifyClient iClient, NotifyCallback callback)
        {
            // Unregister the user's callback
            base.ReleaseCallback(messageType, iClient, callback);

            // after releasing the callback, check to see if any callback now exists
            // for this message type. If now empty, release the connection to the server.
            if (!IsRegistered(messageType))
            {
                // Inform the server that the client is no longer interested in receiving the message.
                m_RemoteNotifyServer.ReleaseClient(messageType, m_ClientUri);
            }
        }

        public override void PostMessage(INotifyMessage message)
        {
            // Forward the User's post to the server.
            m_RemoteNotifyServer.PostMessage(message);
        }

        public void RemotePostMessage(INotifyMessage message)
        {
            // Internal Only... post the message to the local registered callbacks.
            PostLocalMessage(message);
        }
    }
}
