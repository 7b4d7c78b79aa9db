/*
 * Stores, for one message type, the remote clients to notify, keyed by client URL. Each entry
 * keeps the client proxy, the extra URI and the fixed-connection flag, and works out its authority
 * once when it is created. AddClient ignores a URL that is already present, so the first
 * registration's values stay in place. RemoveAuthority drops every entry that shares an authority.
 * Enumerating the list yields the RemoteClientInfo values.
 */
using System;
using System.Collections;
using System.Net.Sockets;

namespace Brimeto.IS.Base.Notifier.Internal
{
    internal class RemoteClientInfo
    {
        private readonly string m_Uri;
        private readonly string m_Authority;
        private readonly IRemoteNotifyClient m_Client;
        private readonly string m_AdditionalClientUri;
        private readonly bool m_Fixed;

        public string Uri { get { return m_Uri; } }
        public string Authority { get { return m_Authority; } }
        public IRemoteNotifyClient Client { get { return m_Client; } }
        public string AdditionalClientUri { get { return m_AdditionalClientUri; } }
        public bool Fixed { get { return m_Fixed; } }

        public RemoteClientInfo(string uri, IRemoteNotifyClient client, string additionalClientUri, bool isFixed)
        {
            m_Uri = uri;
            // The authority is computed once here, so later filtering by authority only compares
            // stored strings.
            m_Authority = RemoteUri.GetAuthority(m_Uri);
            m_Client = client;
            m_AdditionalClientUri = additionalClientUri;
            m_Fixed = isFixed;
        }
    }

    internal class RemoteClientList : IEnumerable
    {
        private Hashtable clientHashtable = new Hashtable();

        public void AddClient(string clientUrl, IRemoteNotifyClient client, string additionalClientUri, bool isFixed)
        {
            // The Hashtable indexer returns null for a missing key. A duplicate URL therefore
            // leaves the existing entry as it is, including its proxy and flags.
            RemoteClientInfo clientInfo = (RemoteClientInfo)clientHashtable[clientUrl];

            // If the client does not already exist, install it as callback info in the hashtable.
            if (clientInfo == null)
            {
                clientHashtable.Add(clientUrl, new RemoteClientInfo(clientUrl, client, additionalClientUri, isFixed));
            }
        }

        public void RemoveClient(string clientUrl)
        {
            // Hashtable.Remove does nothing for an unknown key, so releasing a URL twice is
            // harmless.
            clientHashtable.Remove(clientUrl);
        }

        public void RemoveAuthority(string clientAuthority)
        {
            // take a snapshot of the values, so entries can be removed while iterating.
            RemoteClientInfo[] clientInfoList = new RemoteClientInfo[clientHashtable.Count];
            // Removing entries while enumerating Hashtable.Values would throw, so the loop runs
            // over this copied array instead.
            clientHashtable.Values.CopyTo(clientInfoList, 0);
            foreach (RemoteClientInfo clientInfo in clientInfoList)
            {
                if (clientInfo.Authority == clientAuthority)
                {
                    clientHashtable.Remove(clientInfo.Uri);
                }
            }
        }

        public int Count { get { return clientHashtable.Count; } }

        #region IEnumerable Members

        /// <summary>
        /// The values come back in Hashtable order, which is not registration order.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return clientHashtable.Values.GetEnumerator();
        }

        #endregion
    }
}
