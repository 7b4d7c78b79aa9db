using System;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
  /* ID: IS2.0-PublicInterfaces-MProtectionChanged-MProtectionChanged-001
   * 
   * Notifies the client that the current Lock protection has been changed.
   * This message is used to lock or unlock a user interface because past
   * information is lost by changing the lock set.
   *
   */
  [Serializable]
  public class MProtectionChanged : MBaseMessage
  {
    private readonly LockSet m_LockSet;       // container with locked items.

    /// <summary>
    /// Initialize protection changed message.
    /// </summary>
    /// <param name="lSet">Container with locked items</param>
    public MProtectionChanged(LockSet lSet)
    {
      // The lock set is stored by reference here; only the copy constructor clones it.
      m_LockSet = lSet;
    }
    // ID: IS2.0-PublicInterfaces-MProtectionChanged-MProtectionChanged-002

    /// <summary>
    /// Container with locked items.
    /// </summary>
    public LockSet Lock
    {
      get { return m_LockSet; }
    }
    // ID: IS2.0-PublicInterfaces-MProtectionChanged-MProtectionChanged-003

    /// <summary>
    /// Copy constructor
    /// </summary>
    public MProtectionChanged(MProtectionChanged source)
      : base((INotifyMessage)source)
    {
      // The lock set is cloned so a copy never shares locked items with its source; this throws if
      // the source lock set is null.
      m_LockSet = source.Lock.Clone();
    }

    public override object Clone()
    {
      return new MProtectionChanged(this);
    }
  }
}
