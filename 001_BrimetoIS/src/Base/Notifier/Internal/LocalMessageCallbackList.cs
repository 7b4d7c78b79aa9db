using System;
using System.Collections;

namespace Brimeto.IS.Base.Notifier.Internal
{
  /* ID: IS2.0-PublicInterfaces-LocalMessageCallbackList-LocalMessageCallbackList-001
   * 
   * Maintain a hashtable with message type as key containing a LocalCallbackList. 
   * 
   */
  class LocalMessageCallbackList
  {

    /// <summary>
    /// This maps each message type to a LocalCallbackList; an entry exists only while that list has
    /// clients.
    /// </summary>
    Hashtable messageHashtable = new Hashtable();

    /// <summary>
    /// Get callbacks for messageType for supplied client
    /// </summary>
    /// <param name="messageType">Message type for which we want to get callback</param>
    /// <param name="client">The callback client</param>
    /// <returns>The currently registered callback of supplied type, null if no registration exist</returns>
    public NotifyCallback GetCallbacks(Type messageType, INotifyClient client)
    {
      // An unregistered type yields null rather than an empty list.
      LocalCallbackList tree = (LocalCallbackList)messageHashtable[messageType];
      if (tree == null)
      {
        return null;
      }
      else
      {
        return tree.GetCallback(client);
      }
    }
    /// <summary>
    /// Set callback for messageType. Note that a client can only have one registered callback for a message type at the time.
    /// </summary>
    /// <param name="messageType">Message type</param>
    /// <param name="client">Registered callback client</param>
    /// <param name="callback">Callback to use</param>
    public void AddCallback(Type messageType, INotifyClient client, NotifyCallback callback)
    {
      LocalCallbackList tree = (LocalCallbackList)messageHashtable[messageType];
      if (tree == null)
      {
        tree = new LocalCallbackList();
        messageHashtable.Add(messageType, tree);
      }
      // The duplicate-target rule of LocalCallbackList applies here for each message type.
      tree.AddCallback(client, callback);
    }

    /// <summary>
    /// Delete a callback for message type
    /// </summary>
    /// <param name="messageType">Message type</param>
    /// <param name="client">Client to remove</param>
    /// <param name="callback">Callback to remove</param>
    public void RemoveCallback(Type messageType, INotifyClient client, NotifyCallback callback)
    {
      LocalCallbackList tree = (LocalCallbackList)messageHashtable[messageType];
      if (tree == null)
      {
        return;
      }
      else 
      {
        tree.RemoveCallback(client, callback);
        // A type with no clients left is dropped, so the table never holds empty lists.
        if (tree.Count == 0)
          messageHashtable.Remove(messageType);
      }
    }

    /// <summary>
    /// This returns the live list and not a copy, so changes made afterwards show through it.
    /// </summary>
    public LocalCallbackList GetCallbackList(Type messageType)
    {
      return (LocalCallbackList)messageHashtable[messageType];
    }
  }
}
