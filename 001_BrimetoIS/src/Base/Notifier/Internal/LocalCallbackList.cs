using System;
using System.Collections;

namespace Brimeto.IS.Base.Notifier.Internal
{
  /* 
   * Notifier internals. Maintains a hashtable with client as key containing a LocalCallbackInfo. 
   * 
   */
  class LocalCallbackList : IEnumerable
  {
    private Hashtable callbackHashtable = new Hashtable();

    /// <summary>
    /// Number of registered clients
    /// </summary>
    public int Count
    {
      get { return callbackHashtable.Count; }
    }

    /// <summary>
    /// Enumerates the registered LocalCallbackInfo items
    /// </summary>
    public IEnumerator GetEnumerator()
    {
      // The hashtable must not change while this enumerator is in use, or the enumerator throws.
      return callbackHashtable.Values.GetEnumerator();
    }

    /// <summary>
    /// Get callbacks for supplied client
    /// </summary>
    /// <param name="client">The callback client</param>
    /// <returns>The registered callbacks, null if no registration exist</returns>
    public NotifyCallback GetCallback(INotifyClient client)
    {
      // A Hashtable returns null for an unknown key, so this does not throw.
      LocalCallbackInfo info = (LocalCallbackInfo)callbackHashtable[client];
      if (info == null)
        return null;
      return info.m_Callbacks;
    }

    /// <summary>
    /// Add callback for client. A callback with the same target is only added once.
    /// </summary>
    /// <param name="client">Registered callback client</param>
    /// <param name="callback">Callback to use</param>
    public void AddCallback(INotifyClient client, NotifyCallback callback)
    {
      // An entry exists only while the client has at least one callback, so m_Callbacks is
      // non-null in the else branch.
      LocalCallbackInfo info = (LocalCallbackInfo)callbackHashtable[client];
      if (info == null)
      {
        info = new LocalCallbackInfo(client);
        callbackHashtable.Add(client, info);
      }
      else
      {
        foreach (Delegate d in info.m_Callbacks.GetInvocationList())
        {
          NotifyCallback existing = (NotifyCallback)d;
          // Duplicates are judged by target object only, so a second method on the same target is
          // not added.
          if (existing.Target == callback.Target)
            return;
        }
      }
      info.m_Callbacks = (NotifyCallback)Delegate.Combine(info.m_Callbacks, callback);
    }

    /// <summary>
    /// Remove callback for client, the client is removed when no callbacks are left
    /// </summary>
    /// <param name="client">Client to remove from</param>
    /// <param name="callback">Callback to remove</param>
    public void RemoveCallback(INotifyClient client, NotifyCallback callback)
    {
      LocalCallbackInfo info = (LocalCallbackInfo)callbackHashtable[client];
      if (info == null)
        return;
      // Removing the last callback leaves null, which drops the client from the table.
      info.m_Callbacks = (NotifyCallback)Delegate.Remove(info.m_Callbacks, callback);
      if (info.m_Callbacks == null)
        callbackHashtable.Remove(client);
    }
  }
}
