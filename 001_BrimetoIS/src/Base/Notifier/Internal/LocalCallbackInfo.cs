namespace Brimeto.IS.Base.Notifier.Internal
{
  /* 
   * Notifier internals. The callbacks registered by one client. 
   * 
   */
  class LocalCallbackInfo
  {
    /// <summary>
    /// Each client's callbacks are combined into one multicast delegate.
    /// </summary>
    public readonly INotifyClient m_NotifyClient;   // the registered client
    public NotifyCallback m_Callbacks;              // callbacks of the client

    public LocalCallbackInfo(INotifyClient notifyClient)
    {
      m_NotifyClient = notifyClient;
      // The callbacks start as null, and the first AddCallback combines into that null.
      m_Callbacks = null;
    }
  }
}
