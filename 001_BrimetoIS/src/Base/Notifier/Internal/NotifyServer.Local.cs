using System;
using System.Diagnostics;

namespace Brimeto.IS.Base.Notifier.Internal
{
    internal partial class NotifyServer
    {
        /// <summary>
        /// Lists the URIs of the local clients registered for messageType (the counterpart of
        /// GetRemoteMessageReceivers, for the trace of posted messages).
        /// </summary>
        [Conditional("TRACE")]
        internal void GetLocalMessageReceivers(Type messageType, ref string[] receiverList)
        {
            lock (messageCallbackList)
            {
                LocalCallbackList list = messageCallbackList.GetCallbackList(messageType);

                if (list == null)
                {
                    receiverList = new string[0];
                    return;
                }

                receiverList = new string[list.Count];
                int i = 0;
                foreach (LocalCallbackInfo info in list)
                {
                    receiverList[i++] = info.m_NotifyClient.Uri();
                }
            }
        }
    }
}
