namespace Brimeto.IS.Base
{
    using System;
    using System.Threading;
    using System.Collections.Generic;

    /// <summary>
    /// A simple thread safe queue implementation where another thread can synchronize on
    /// a <see cref="ManualResetEvent"/> to be signaled of pending work units. Dequeueing
    /// does automatically reset and requeueing does signal the event.
    /// </summary>
    public class SignalingQueue<T> : Queue<T>, IDisposable
    {
        #region Fields private

        /// <summary>
        /// Guards the base queue and the disposed flag together, so a signal change and the count
        /// it depends on are always updated as one step.
        /// </summary>
        private object m_Lock;
        private ManualResetEvent m_Signal;
        private bool m_IsDisposed;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes the <see cref="M:SignalingQueue"/> base class
        /// and the resetted <see cref="M:ManualResetEvent"/>.
        /// </summary>
        public SignalingQueue()
            : base()
        {
            m_Lock = new Object();
            // Starts unsignaled because the queue starts empty; the event is set while items are
            // pending and reset when the last one is taken.
            m_Signal = new ManualResetEvent(false);
        }

        #endregion

        #region Properties public
        /// <summary>
        /// Gets a <see cref="WaitHandle"/> to be used for synchronization.
        /// </summary>
        public WaitHandle Signal
        {
            get { return this.m_Signal; }
        }
        #endregion

        #region Body

        /// <summary>
        /// Inserts an object at the end of the <see cref="Queue"/>.
        /// </summary>
        /// <param name="item">
        /// The <see cref="object"/> to add.
        /// The value can be null for reference types.
        /// </param>
        public new void Enqueue(T item)
        {
            lock (m_Lock)
            {
                // Don't equeue, if disposed
                if (this.m_IsDisposed)
                    return;

                // The count is at least one after this call, so the event is set on every enqueue,
                // including a null item.
                base.Enqueue(item);
                if (this.Count > 0)
                    m_Signal.Set();
            }
        }

        /// <summary>
        /// Removes and returns the object at the beginning of the <see cref="Queue"/>.
        /// </summary>
        /// <returns>
        /// The object that is removed from the beginning of the <see cref="Queue"/>.
        /// </returns>
        /// <exception cref="InvalidOperationException">
        /// The <see cref="Queue"/> is empty.
        /// </exception>
        public new T Dequeue()
        {
            T item;
            lock (m_Lock)
            {
                // Resets only when taking the last item, so a waiter is not woken for an empty
                // queue; after dispose the closed handle is not touched.
                if (this.Count == 1 && !this.m_IsDisposed)
                {
                    m_Signal.Reset();
                }
                // Throws InvalidOperationException on an empty queue; waking on the signal does
                // not guarantee an item, because dispose also sets it.
                item = base.Dequeue();
            }
            return item;
        }

        /// <summary>
        /// Disposes this <see cref="SignalingQueue"/>, signals
        /// waiting threads and closes the signal handle.
        /// </summary>
        public void Dispose()
        {
            lock (m_Lock)
            {
                // Sets before closing so waiting threads wake up; later calls do nothing.
                if (!this.m_IsDisposed && (null != this.m_Signal))
                {
                    // Notify observer thread
                    this.m_Signal.Set();
                    // Dispose our handle
                    this.m_Signal.Close();
                    // forbid any items to go on the list
                    this.m_IsDisposed = true;
                }
            }
        }

        /// <summary>
        /// Returns, whether this object is disposed.
        /// </summary>
        public bool IsDisposed
        {
            get { return this.m_IsDisposed; }
        }

        #endregion
    }
}
