using System;
using System.Collections;
using Brimeto.IS.Base.Messages;

namespace Brimeto.IS.Base.Notifier.Internal
{
  /* ID: IS2.0-PublicInterfaces-MessageQueue-MessageQueue-001
   * 
   * Notifier internals. Maintains a queue of messages. 
   * 
   */
  class MessageQueue
  {
    /// <summary>
    /// Every access goes through SyncRoot, so producers and consumers on different threads see a
    /// consistent queue.
    /// </summary>
    private readonly ShrinkingQueue queue;
    private readonly int discardLength;
    private readonly object root;

    #region Trace
    private readonly TraceNotifySwitch traceQueue;
    private bool traceQueueOverflow;
    private int traceDiscaredCount;
    #endregion

    /// <summary>
    /// A discard length of zero or less means the queue has no size limit.
    /// </summary>
    public MessageQueue(int discardLength, TraceNotifySwitch traceQueue)
    {
      this.traceQueue = traceQueue;
      this.discardLength = discardLength;
      queue = new ShrinkingQueue();
      root = queue.SyncRoot;
    }

    public int Count
    {
      get
      {
        // The count is read under the lock but can be out of date once the lock is released.
        int c;
        lock (root)
        {
          c = queue.Count;
        }
        return c;
      }
    }

    /// <summary>
    /// Get generator for queue
    /// </summary>
    /// <returns>Getter</returns>
    public IEnumerator GetEnumerator()
    {
      IEnumerator enumerator;
      lock (root)
      {
        // Thread is in sync now, get the enumerator we want
        enumerator = queue.GetEnumerator();
      }
      // Thread is no longer in sync, so the enumerator is
      // no longer in sync either, but this could be the deliberate 
      // intent of the caller, so return it anyway.
      return enumerator;
    }

    /// <summary>
    /// Return next MessageQueueItem in queue without removing it.
    /// </summary>
    /// <returns>Next MessageQueueItem in queue</returns>
    public MessageQueueItem Peek()
    {
      MessageQueueItem item;
      lock (root)
      {
        item = (MessageQueueItem)queue.Peek();
      }
      return item;
    }

    /// <summary>
    /// Add item to the end of the queue
    /// </summary>
    /// <param name="item">The item to enqueue</param>
    internal void Enqueue(MessageQueueItem item)
    {
      lock (root)
      {
        // When bounded, the oldest message is dropped to make room, so producers never block.
        if (discardLength> 0)
        {
          #region Trace
          // The overflow state is tracked only while warning tracing is on; traceDiscaredCount
          // counts drops in the current overflow run and is cleared once the queue falls below the
          // limit.
          if (traceQueue.TraceWarning)
          {
            if (queue.Count == discardLength && !traceQueueOverflow)
            {
              // When overflow, we add 1
              traceQueueOverflow = true;
              traceDiscaredCount = 1;
            }
            else if (traceQueueOverflow)
            {
              if (queue.Count == discardLength)
              {
                traceDiscaredCount++;
              }
              else if (queue.Count < discardLength)
              {
                traceQueueOverflow = false;
                traceDiscaredCount = 0;
              }
            }
          }
          #endregion
          // Dropping is applied whether tracing is on or off.
          if (queue.Count == discardLength)
          {
            // Take out oldest element
            queue.Dequeue();
          }
        }

        // The enqueued item is always the newest, including when an older one was dropped.
        queue.Enqueue(item);
      }
    }

    /// <summary>
    /// Add item to the end of the queue
    /// Helper for inline queuing
    /// </summary>
    /// <param name="message">Message to queue</param>
    /// <param name="destination">Destination of the message</param>
    public void Enqueue(INotifyMessage message, Object destination)
    {
      Enqueue(new MessageQueueItem(message, destination));
    }

    /// <summary>
    /// Get the GPS seconds of the first queued message that carries a time stamp
    /// </summary>
    /// <returns>GPS seconds of the first time stamped message, -1 if no such message is queued</returns>
    public double GetNextDequeueTime()
    {
      // SyncRoot is taken again inside the enumeration, so this relies on the lock being
      // re-entrant. It scans from the oldest item.
      lock (root)
      {
        double time;
        foreach (MessageQueueItem item in this)
        {
          time = GetGPSSeconds(item.Message);
          // Messages without a time stamp are skipped, so the first message with a time stamp
          // decides the result.
          if (time >= 0)
            return time;
        }
      }
      return -1;
    }

    /// <summary>
    /// Get the GPS seconds of the time stamp of a message
    /// </summary>
    /// <returns>GPS seconds of the message, -1 if the message has no time stamp</returns>
    public  double GetGPSSeconds(INotifyMessage message)
    {
      // Only these three message types carry a time; any other type returns -1.
      if (message is MDAPositions)
      {
        MDAPositions m = (MDAPositions)message;
        if (m.Positions != null && m.Positions.BestVectors.Count > 0)
          return m.Positions.BestVectors[0].ReceiveTimeStamp.Seconds;
      }
      else if (message is MDAPosition)
      {
        MDAPosition m = (MDAPosition)message;
        if (m.Position != null)
          return m.Position.ReceiveTimeStamp.Seconds;
      }
      else if (message is MObservationBlock)
      {
        MObservationBlock m = (MObservationBlock)message;
        return m.ReceiveTimeStamp.Seconds;
      }
      return -1;
    }

    /// <summary>
    /// Pops and returns the first MessageQueueItem in queue, blocking
    /// </summary>
    /// <returns>First item in queue</returns>
    public MessageQueueItem Dequeue()
    {
      MessageQueueItem item;
      lock (root)
      {
        // An empty queue throws here; this dequeue does not wait for an item.
        item = (MessageQueueItem)queue.Dequeue();
      }
      return item;
    }

    /// <summary>
    /// Dequeue a specificed item
    /// </summary>
    /// <param name="item"></param>
    public void Dequeue(MessageQueueItem item)
    {
      lock (root)
      {
        // The item is removed only if it is still at the head, so a message that was already
        // dropped or taken is not removed twice.
        if (queue.Count > 0 && item == queue.Peek())
        {
          queue.Dequeue();
        }
      }
    }

    /// <summary>
    /// Clear queue
    /// </summary>
    public void ClearQueue()
    {
      lock (root)
      {
        queue.Clear();
      }
    }

    /// <summary>
    /// Trim the size of the queue without breaking any enumerator
    /// </summary>
    public void TrimMessageQueue()
    {
      lock (root)
      {
        // This only trims spare storage, so the items and any open enumerator are left unchanged.
        queue.TrimQueue();
      }
    }
  }
}
