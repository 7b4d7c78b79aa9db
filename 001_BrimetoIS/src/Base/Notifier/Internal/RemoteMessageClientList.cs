using System;
using System.Collections;

namespace Brimeto.IS.Base.Notifier.Internal
{
    /// <summary>
    /// Maps each message type to its RemoteClientList. RemoveClient drops a type once its list is
    /// empty, but RemoveAuthority leaves emptied lists in place.
    /// </summary>
    internal class RemoteMessageClientList
    {
        private Hashtable messageHashtable = new Hashtable();

        public void AddClient(Type messageType, string clientUrl, IRemoteNotifyClient client, string additionalClientUri, bool isFixed)
        {
            RemoteClientList clients = (RemoteClientList)messageHashtable[messageType];

            if (clients == null)
            {
                // Create a new client list if the message is not already registered.
                clients = new RemoteClientList();

                // Put it in the hash table.
                messageHashtable.Add(messageType, clients);
            }
            // Add the client to any existing or new client list.
            clients.AddClient(clientUrl, client, additionalClientUri, isFixed);
        }

        public void RemoveClient(Type messageType, string clientUrl)
        {
            // See if the message/callback is already registered.
            RemoteClientList clients = (RemoteClientList)messageHashtable[messageType];
            if (clients == null)
            {
                return;
            }

            clients.RemoveClient(clientUrl);

            if (clients.Count == 0)
            {
                // Remove the key altogether, since the list is now empty.
                messageHashtable.Remove(messageType);
            }
        }

        public void RemoveAuthority(string clientAuthority)
        {
            // Only the inner lists change here, never messageHashtable, so this enumeration stays
            // valid.
            foreach (RemoteClientList clientList in messageHashtable.Values)
            {
                clientList.RemoveAuthority(clientAuthority);
            }
        }

        /// <summary>
        /// Returns the live list, or null when the type has no entry.
        /// </summary>
        public RemoteClientList GetClientList(Type messageType)
        {
            return (RemoteClientList)messageHashtable[messageType];
        }
    }
}
