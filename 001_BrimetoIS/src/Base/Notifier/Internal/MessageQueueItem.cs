/*
 * Pairs a notifier message with its destination object. MessageQueue stores these items and, in
 * Dequeue(item), removes one only when it is the same reference as the queue head.
 */
using System;

namespace Brimeto.IS.Base.Notifier.Internal
{
  /* ID: IS2.0-PublicInterfaces-MessageQueueItem-MessageQueueItem-001
   * 
   * Notifier internals. A message with extra parameters 
   * 
   */
  class MessageQueueItem
  {
    public readonly INotifyMessage Message;
    public readonly Object Destination;

    #region Constructors
    public MessageQueueItem(INotifyMessage message, Object destination)
    {
      Message = message;
      Destination = destination;
    }
    #endregion
  }
}
