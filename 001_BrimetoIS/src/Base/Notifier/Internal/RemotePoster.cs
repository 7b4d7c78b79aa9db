using System;
using System.Collections;

namespace Brimeto.IS.Base.Notifier.Internal
{
	/// <summary>
	/// Summary description for RemotePoster.
	/// </summary>
	internal class RemotePoster
	{
		#region public static methods
        /// <summary>
        /// Maps a client authority to its one posting thread, so all messages for one authority go
        /// out in order on that thread. Guarded by its SyncRoot.
        /// </summary>
        private static Hashtable remotePosters = new Hashtable();
		public static void PostMessageToClients(INotifyMessage message, RemoteClientList clientList)
		{
			// One clone is shared by every client's queue, so later changes to the caller's
			// message do not reach queued posts.
			INotifyMessage clonedMsg = (INotifyMessage)message.Clone();
			foreach(RemoteClientInfo currClientInfo in clientList)
			{
                //  enqueue the message if the message has not been delivered to the
                //  specific client yet
                if(!message.HasBeenDeliveredTo(currClientInfo.Uri
                    , currClientInfo.AdditionalClientUri))
                {
                	// The thread is keyed by authority, not by the client URI, so clients behind
                	// the same authority share one thread and one queue.
                	string remotePosterKey = currClientInfo.Authority;
                    IRemoteNotifyClient currClient = currClientInfo.Client;
                    bool currClientFixed = currClientInfo.Fixed;
                    RemotePosterThread remotePoster;
                    // Look-up and insert happen under one lock so two callers cannot create two
                    // threads for the same authority; the message is enqueued under it too, so
                    // ReleaseClient cannot take and dispose the thread in between.
                    lock(remotePosters.SyncRoot)
                    {
                        remotePoster = (RemotePosterThread)remotePosters[remotePosterKey];
                        if(remotePoster == null)
                        {
                            remotePoster = new RemotePosterThread(remotePosterKey, currClientFixed, NotifyActivator.GetProcessNotify());
                            remotePosters.Add(remotePosterKey, remotePoster);
                        }
                        remotePoster.EnqueueMessage(clonedMsg, currClient);
                    }
                }//end if not message delivered
			}//end foreach clientList
		}
		#endregion
        /// <summary>
        /// Tells every server to drop the authority first, then stops its posting thread; a missing
        /// thread is skipped.
        /// </summary>
        public static void ReleaseClient(string clientAuthority)
        {
            NotifyServer[] notifyServer = NotifyActivator.GetServers();
            foreach(NotifyServer _notifyServer in notifyServer)
            {
                _notifyServer.ReleaseClient(clientAuthority);               
            }
            {                        
                {
                    RemotePosterThread remotePoster;
                    lock(remotePosters.SyncRoot)
                    {
                        remotePoster = (RemotePosterThread)remotePosters[clientAuthority];
                        remotePosters.Remove(clientAuthority);                        
                    }

                    if(remotePoster != null)
                    {
                        // Disposed outside the lock so stopping the thread does not hold up other
                        // posters.
                        remotePoster.Dispose();
                    }
                }
            }
        }
        /// <summary>
        /// Iterates without the lock, so it must not run while messages are still being posted.
        /// </summary>
        public static void Dispose()
        {
            foreach(RemotePosterThread thread in remotePosters.Values)
            {
                thread.Dispose();
            }
            remotePosters.Clear();
            
        }
	}
}
