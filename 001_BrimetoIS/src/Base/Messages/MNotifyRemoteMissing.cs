using Brimeto.IS.Base.Traits;

namespace Brimeto.IS.Base.Messages
{
    /// <summary>
    /// Notification used when sending via remoting to another channel, but that channel is  
    /// missing.
    /// </summary>
    [System.Serializable]
    public class MNotifyRemoteMissing : MBaseMessage
    {
        /// <summary>
        /// Both fields are readonly, so a message never changes after it is built and a copy can
        /// simply share the strings.
        /// </summary>
        private readonly string m_Channel;
        private readonly string m_SenderUri;

        /// <summary>
        /// Channel that caused this notification to be sent
        /// </summary>
        public string Channel
        {
            get { return m_Channel; }
        }

        /// <summary>
        /// Url of message sender.
        /// </summary>
        public string SenderUri
        {
            get { return m_SenderUri; }
        }

        /// <summary>
        /// Constructs and initializes this class.
        /// </summary>
        /// <param name="missingChannel">Channel which is missing</param>
        /// <param name="senderUri">URI (remoting, not Channel URI) reference for object sending the notification.</param>
        public MNotifyRemoteMissing(string missingChannel, string senderUri)
        {
            m_Channel = missingChannel;
            m_SenderUri = senderUri;
        }

        /// <summary>
        /// Copy Constructor
        /// </summary>
        /// <param name="missingSource">The object from which the copy should be made.</param>
        public MNotifyRemoteMissing(MNotifyRemoteMissing missingSource)
            : base(missingSource)
        {
            // Strings are immutable, so assigning them gives a full copy.
            m_Channel = missingSource.Channel;
            m_SenderUri = missingSource.SenderUri;
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MNotifyRemoteMissing res = new MNotifyRemoteMissing(this);
            return res;
        }
        #endregion
    }
}
