using System;
using Brimeto.IS.Base.Messages;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
  /* ID: IS2.0-PublicInterfaces-MNotifyRemoteFound-MNotifyRemoteFound-001
   * 
   * Notification that a Remote has been found on a specified channel 
   */
  [Serializable]
  public class MNotifyRemoteFound : MBaseMessage
  {
    private readonly string m_Channel;    // string channel describing the remote found
    public string Channel
    {
      get { return m_Channel; }
    }

    /// <summary>
    /// Initialize remote found message.
    /// </summary>
    /// <param name="foundChannel">Channel on which the remote was found</param>
    public MNotifyRemoteFound(string foundChannel)
    {
      // The channel is stored as given, so null or empty passes through unchanged.
      m_Channel = foundChannel;
    }
    // ID: IS2.0-PublicInterfaces-MNotifyRemoteFound-MNotifyRemoteFound-002

    /// <summary>
    /// Copy constructor
    /// </summary>
    public MNotifyRemoteFound(MNotifyRemoteFound remoteFoundSource)
      : base((INotifyMessage)remoteFoundSource)
    {
      // The base copy constructor copies the shared message state, and only the channel is copied
      // here.
      m_Channel = remoteFoundSource.Channel;
    }

    /// <summary>
    /// Makes a deep copy of this object instance.
    /// </summary>
    /// <returns>New message of same type as this message.</returns>
    public override object Clone()
    {
      // The copy goes through the copy constructor, so fields added later must be copied there
      // too.
      MNotifyRemoteFound remoteFoundMsg = new MNotifyRemoteFound(this);
      return remoteFoundMsg;
    }
  }
}
