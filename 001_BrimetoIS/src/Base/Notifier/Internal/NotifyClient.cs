/*
 * Delivers notification messages to subscriber callbacks on one background thread per client, so
 * senders never wait on slow subscribers. EnqueueMessage stores a cloned message with its callback
 * list under m_NotifyClientLockObject, starts the worker on first use and otherwise wakes it
 * through m_WaitingMessageEvent. Run drains the queue, invoking each callback outside the lock
 * while m_DeadlockTimer and m_CurrentCallback let the timer thread log a callback that runs too
 * long. When the queue grows past the configured length, the oldest data message's age decides
 * whether a share of the data messages is dropped and whether the parent is marked unhealthy.
 * Dispose sets m_Disposed and signals the event so the worker can leave its loop.
 */
using System;
using System.Threading;
using System.Timers;
using System.Runtime.Remoting;
using System.Net.Sockets;
using Brimeto.Geodetic.Math;
using Brimeto.IS.Base.Time;
using Brimeto.IS.Logging;

namespace Brimeto.IS.Base.Notifier.Internal
{
    /// <summary>
    /// NotifyClient.
    /// </summary>
    internal class NotifyClient : INotifyClient, IDisposable
    {
        const int MaxQueueLength = 0;

        private readonly string m_Uri = "Default";
        private readonly MessageQueue m_WaitingMessageQueue;
        /// <summary>
        /// Auto-reset, so a Set that arrives while Run is busy stays signalled until the next
        /// WaitOne and a wake-up between the Count check and the wait is not lost.
        /// </summary>
        private readonly AutoResetEvent m_WaitingMessageEvent = new AutoResetEvent(false);
        private Thread m_Thread;

        private readonly TraceNotifySwitch m_TraceQueue;
        private bool m_Disposed;

        private MonitoredObjectBase m_MonitoredObject;

        /// <summary>
        /// Guards every read and change of m_WaitingMessageQueue made by enqueuing callers and by
        /// the Run thread.
        /// </summary>
        private Object m_NotifyClientLockObject;

        private System.Timers.Timer m_DeadlockTimer;
        private NotifyCallback m_CurrentCallback;
        /// <summary>
        /// Guards m_CurrentCallback, which is written by Run and Dispose and read by the timer's
        /// Elapsed handler on another thread.
        /// </summary>
        private object m_TimerLock = new object();

        /// <summary>
        /// init.
        /// </summary>
        public NotifyClient(string uri, MonitoredObjectBase parent)
        {
            m_Uri = uri;
            m_TraceQueue = new TraceNotifySwitch(TraceCategory.LocalQueue, m_Uri);
            m_WaitingMessageQueue = new MessageQueue(MaxQueueLength, m_TraceQueue);
            m_MonitoredObject = parent;
            m_NotifyClientLockObject = new Object();

            // 360000 ms is six minutes; with the default AutoReset the handler fires again every
            // six minutes for as long as the same callback keeps running.
            m_DeadlockTimer = new System.Timers.Timer(360000); //6 minutes
            m_DeadlockTimer.Elapsed += new ElapsedEventHandler(m_DeadlockTimer_Elapsed);
        }

        private void m_DeadlockTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            lock (m_TimerLock)
            {
                // Run or Dispose may clear the callback just as the timer elapses; the lock makes
                // this check and the logging below see one consistent value.
                if (m_CurrentCallback == null)
                    return; //callback no longer active, just ignore.

                EventLogger.Log(new string[] { m_CurrentCallback.Target.GetType().ToString(), m_CurrentCallback.Method.Name }, Severity.Error, m_Uri, Groups.Group_Framework, "NotifyClient_CallbackDeadlock", DateTime.UtcNow);
            }
        }

        ~NotifyClient()
        {
            Dispose();
        }

        public void Dispose()
        {
            // Set first so that a callback that returns while Dispose runs makes Run break out
            // instead of touching the stopped timer.
            m_Disposed = true;
            GC.SuppressFinalize(this);

            if (m_DeadlockTimer != null)
            {
                m_DeadlockTimer.Stop();
                m_DeadlockTimer.Dispose();
                m_DeadlockTimer = null;
            }
            // Clearing under the lock makes any Elapsed already waiting on m_TimerLock return
            // without logging.
            lock (m_TimerLock)
            {
                if (m_CurrentCallback != null)
                    m_CurrentCallback = null;
            }

            if (m_Thread != null)
            {
                // Wakes a Run thread blocked in WaitOne so it re-checks m_Disposed and exits; the
                // thread is not joined.
                m_WaitingMessageEvent.Set();
                m_Thread = null;
            }
        }

        public string Uri()
        {
            return m_Uri;
        }

        public void EnqueueCallback(INotifyMessage message, NotifyCallback callback)
        {
            // GetInvocationList splits a multicast delegate, so each subscriber is invoked, timed
            // and handed a message separately.
            EnqueueMessage(message, callback.GetInvocationList());
        }

        public void EnqueueMessage(INotifyMessage message, Delegate[] callbackList)
        {
            int iMessageAge;

            lock (this.m_NotifyClientLockObject)
            {
                // Trimming happens before the new message is added, and only when the queue is
                // already longer than the configured maximum; the new message is never dropped
                // here.
                if (m_WaitingMessageQueue.Count > AppSettingTDE.MaxMessageQueueLength)
                {
                    iMessageAge = GetAgeOfMessage();
                    // A negative age means no data message is queued, so nothing is trimmed and
                    // the queue may keep growing.
                    if (iMessageAge >= 0)
                    {
                        if (IsOlderThanMaxAge(iMessageAge))
                        {
                            DeleteMessage(true);// first message is old, so delete in chunk and mark NotifyClient health unhealthy
                        }
                        else
                        {
                            DeleteMessage(false);// first message is not old, so keep them but just cut down some messages
                        }
                    }
                }

                // The queue holds the result of Clone rather than the caller's object.
                m_WaitingMessageQueue.Enqueue((INotifyMessage)message.Clone(), callbackList);
                if (this.m_TraceQueue.TraceInfo)
                {
                    this.m_TraceQueue.WriteMethod("Enqueue() count=" + this.m_WaitingMessageQueue.Count, message);
                }

                // The worker thread is created lazily by the first enqueue; later enqueues only
                // signal the event.
                if (m_Thread == null)
                {
                    m_Thread = new Thread(new ThreadStart(this.Run));
                    m_Thread.SetApartmentState(ApartmentState.MTA);
                    m_Thread.Name = "NotifyClient(" + this.m_Uri + ")";
                    m_Thread.Start();
                }
                else
                {
                    m_WaitingMessageEvent.Set();
                }
            }
        }

        /// <summary>
        /// decide wheter NotifyClienthealth is unhealthy by comparing threshold of age of message in hours
        /// </summary>
        private bool IsOlderThanMaxAge(int ageHours)
        {
            // Strictly greater: with a limit of 48 hours, an age of 48 is not old and 49 is.
            if (ageHours > AppSettingTDE.MaxAgeMessageHours)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// delete DataAvailableMessage or ProcessEpheremisResultMessage in chunk
        /// </summary>
        private void DeleteMessage(bool unhealthy)
        {
            int DataCount = 0;
            int DeleteCount = 0;

            // Each of the count items present now is dequeued exactly once and either dropped or
            // enqueued again, so the relative order of the kept items is unchanged.
            int count = this.m_WaitingMessageQueue.Count;
            if (count >= 1)
            {
                for (int i = 0; i < count; i++)
                {
                    MessageQueueItem mqi = m_WaitingMessageQueue.Dequeue();
                    INotifyMessage message = mqi.Message;
                    if ((message is Brimeto.IS.Base.Messages.MEphemerisProcessResultMessage) || (message is Brimeto.IS.Base.Messages.MObservationBlock)
                        || (message is Brimeto.IS.Base.Messages.MDAPosition) || (message is Brimeto.IS.Base.Messages.MDAPositions))
                    {
                        // Only the first data messages met are dropped. Example: count 200 and
                        // DeletePercentage 10 give a limit of 20, so data messages 1 to 20 are
                        // deleted and every later one is kept.
                        DataCount++;
                        //Delete just the configured percentage of these messages,becuase they stay at the head of the queue
                        //for a long time
                        if (DataCount > ((Convert.ToDouble(count) / 100) * AppSettingTDE.DeletePercentage))
                            m_WaitingMessageQueue.Enqueue(mqi);
                        else
                            DeleteCount++;
                    }
                    else
                    {
                        // Messages of other types are never deleted, only rotated through the
                        // queue.
                        m_WaitingMessageQueue.Enqueue(mqi);
                    }
                }
            }

            // The warning is logged even when DeleteCount is zero.
            string[] param = { DeleteCount.ToString() };
            EventLogger.Log(param, Severity.Warning, m_Uri, Groups.Group_Framework, "NotifyClient_MsgQueueDelete", DateTime.UtcNow);

            if (unhealthy)
                m_MonitoredObject.SetHealth(HealthState.Unhealthy);
        }

        /// <summary>
        /// get age of message 
        /// it serchs DataAvailableMessage or ProcessEpheremisResultMessage first and calculate age by hour
        /// </summary>
        private int GetAgeOfMessage()
        {
            // Only the first data message in queue order is checked; other message types are
            // ignored.
            MessageQueueItem mqiData = null;

            foreach (MessageQueueItem mqi in this.m_WaitingMessageQueue)
            {
                INotifyMessage message = mqi.Message;
                if ((message is Brimeto.IS.Base.Messages.MEphemerisProcessResultMessage) || (message is Brimeto.IS.Base.Messages.MObservationBlock)
                    || (message is Brimeto.IS.Base.Messages.MDAPosition) || (message is Brimeto.IS.Base.Messages.MDAPositions))
                {
                    mqiData = mqi;
                    break;
                }
            }
            //get timestamp of message and calculate the age in hour
            if (mqiData != null)
            {
                if (mqiData.Message is Brimeto.IS.Base.Messages.MEphemerisProcessResultMessage)
                {
                    Brimeto.IS.Base.Messages.MEphemerisProcessResultMessage message = (Brimeto.IS.Base.Messages.MEphemerisProcessResultMessage)mqiData.Message;
                    TimeSpan ts = TimeServer.StaticReference.SystemTime - message.Timestamp.GPSDateTime;
                    // Truncated toward zero: 50.7 hours gives 50. A timestamp ahead of SystemTime
                    // gives a negative value, which the caller treats like "no data message".
                    return (int)ts.TotalHours;
                }
                else if (mqiData.Message is Brimeto.IS.Base.Messages.MObservationBlock)
                {
                    Brimeto.IS.Base.Messages.MObservationBlock message = (Brimeto.IS.Base.Messages.MObservationBlock)mqiData.Message;
                    TimeSpan ts = TimeServer.StaticReference.SystemTime - message.ReceiveTimeStamp.GPSDateTime;
                    return (int)ts.TotalHours;
                }
                else if (mqiData.Message is Brimeto.IS.Base.Messages.MDAPosition)
                {
                    Brimeto.IS.Base.Messages.MDAPosition message = (Brimeto.IS.Base.Messages.MDAPosition)mqiData.Message;
                    TimeSpan ts = TimeServer.StaticReference.SystemTime - message.Position.ReceiveTimeStamp.GPSDateTime;
                    return (int)ts.TotalHours;
                }
                else if (mqiData.Message is Brimeto.IS.Base.Messages.MDAPositions)
                {
                    Brimeto.IS.Base.Messages.MDAPositions message = (Brimeto.IS.Base.Messages.MDAPositions)mqiData.Message;
                    DAPositions positions = message.Positions;
                    // The first non-null entry in BestVectors supplies the timestamp.
                    GPSTime timestamp = null;
                    if (positions != null)
                    {
                        foreach (DAPosition position in positions.BestVectors)
                        {
                            if (position != null)
                            {
                                timestamp = position.ReceiveTimeStamp;
                                break;
                            }
                        }
                    }
                    if (timestamp != null)
                    {
                        TimeSpan ts = TimeServer.StaticReference.SystemTime - timestamp.GPSDateTime;
                        return (int)ts.TotalHours;
                    }
                    else// we do not find out time stamp in this case
                        return 0;
                   
                }
            }
            // No data message found; the caller then skips trimming.
            return -1;
        }

        private void Run()
        {
            while (true)
            {
                try
                {
                    // Count is read outside the lock; only the dequeue itself is locked, and the
                    // callbacks below run unlocked so enqueuers are not blocked by a slow
                    // subscriber.
                    while (m_WaitingMessageQueue.Count > 0)
                    {

                        MessageQueueItem mqi;
                        INotifyMessage message;
                        Delegate[] callbackList;

                        lock (this.m_NotifyClientLockObject)
                        {
                            mqi = m_WaitingMessageQueue.Dequeue();
                            message = mqi.Message;
                            callbackList = (Delegate[])mqi.Destination;
                        }

                        if (this.m_TraceQueue.TraceInfo)
                        {
                            this.m_TraceQueue.WriteMethod("Dequeue&Execute", message);
                        }

                        // Every callback but the last gets its own clone, and the last gets the
                        // queued instance. Example: three callbacks give iMax 2, so indexes 0 and
                        // 1 receive clones and index 2 the original.
                        int iMax = callbackList.Length - 1;
                        NotifyCallback callback;
                        for (int i = 0; i < iMax; i++)
                        {
                            callback = (NotifyCallback)callbackList[i];
                            lock (this.m_TimerLock)
                            {
                                this.m_CurrentCallback = callback;
                            }
                            // Stop then Start restarts the six-minute countdown for each callback.
                            m_DeadlockTimer.Start();
                            callback.Invoke(message.Clone());
                            // If Dispose ran during the callback the timer is already stopped and
                            // disposed, so the loop leaves before calling Stop.
                            if (m_Disposed)
                                break; //client is disposing, just break;
                            m_DeadlockTimer.Stop();
                            lock (m_TimerLock)
                            {
                                m_CurrentCallback = null;
                            }
                        }

                        //dispatch the last callback without clone the Msg
                        callback = (NotifyCallback)callbackList[iMax];


                        // This break leaves the inner while, and the m_Disposed check after the
                        // trim then ends the thread.
                        if (m_Disposed)
                            break; //client is disposing, just break;

                        lock (this.m_TimerLock)
                        {
                            this.m_CurrentCallback = callback;
                        }
                        m_DeadlockTimer.Start();
                        callback.Invoke(message);
                        if (m_Disposed)
                            break; //client is disposing, just break;
                        m_DeadlockTimer.Stop();
                        lock (m_TimerLock)
                        {
                            m_CurrentCallback = null;
                        }

                        callbackList = null;
                        callback = null;
                        message = null;
                        mqi = null;
                    }
                    // Runs once each time the queue is drained, before the thread sleeps.
                    m_WaitingMessageQueue.TrimMessageQueue();

                    if (m_Disposed)
                        break; //client is disposing, just break;
                    // Blocks until an enqueue or Dispose signals; the outer loop then drains
                    // again.
                    m_WaitingMessageEvent.WaitOne();
                }
                catch (RemotingException)
                {
                    // An exception from a callback abandons the rest of that message's callback
                    // list; the message was already dequeued and is not retried, and the outer
                    // loop continues with the next one.
                    if (AppSettingTDE.IsService)
                    {
                        //ignore remote exception because its satellite server just goes
                        //down;
                    }
                }
                catch (SocketException)
                {
                    if (AppSettingTDE.IsService)
                    {
                        //ignore remote exception because its satellite server just goes
                        //down;
                    }
                }
                catch (Exception e)
                {
                    // Any other exception is logged and the loop keeps running, so one failing
                    // subscriber does not stop delivery for the others.
                    EventLogger.Log(e, true, "NotifyClient", Groups.Group_Framework, DateTime.UtcNow);
                }
            }
        }
    }
}
