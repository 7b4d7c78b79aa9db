#region

using System;
using System.Collections;

#endregion

namespace Brimeto.IS.Logging
{
    /// <summary>
    /// Describes a collection of event log items.
    /// </summary>
    [Serializable]
    public class EventLogItemCollection : ICollection
    {
        #region Fields

        /// <summary>
        /// List
        /// </summary>
        private ArrayList m_List;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EventLogItemCollection"/> class.
        /// </summary>
        public EventLogItemCollection()
        {
            // The list is untyped; only Add accepts EventLogItem, but Remove takes any object.
            m_List = new ArrayList();
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="EventLogItemCollection"/> class.
        /// </summary>
        /// <param name="items">The items.</param>
        public EventLogItemCollection(EventLogItem[] items)
        {
            m_List = new ArrayList();
            // A null array throws NullReferenceException here.
            foreach (EventLogItem item in items)
            {
                Add(item);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears this list.
        /// </summary>
        public void Clear()
        {
            m_List.Clear();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the last item.
        /// </summary>
        /// <value></value>
        public EventLogItem LastItem
        {
            // Throws ArgumentOutOfRangeException on an empty collection, since Count - 1 is -1.
            get { return (EventLogItem) m_List[m_List.Count - 1]; }
        }


        /// <summary>
        /// Gets the <see cref="EventLogItem"/> at a given index.
        /// </summary>
        /// <value></value>
        public EventLogItem this[int index]
        {
            get { return (EventLogItem) m_List[index]; }
        }

        #endregion

        /// <summary>
        /// Add an event log item to this list.
        /// </summary>
        /// <param name="item">The item.</param>
        public int Add(EventLogItem item)
        {
            // Returns the zero-based index the item was stored at.
            return m_List.Add(item);
        }

        /// <summary>
        /// Add multiple items to this list.
        /// </summary>
        /// <param name="items">The items.</param>
        public void AddRange(EventLogItemCollection items)
        {
            // Passing this same collection would modify it while it is enumerated and throw
            // InvalidOperationException.
            foreach (EventLogItem item in items)
            {
                Add(item);
            }
        }

        /// <summary>
        /// Removes a list of items.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="count">The count.</param>
        public void RemoveRange(int index, int count)
        {
            // Throws if index and count do not describe a range inside the list.
            m_List.RemoveRange(index, count);
        }

        /// <summary>
        /// Remove an item from this list.
        /// </summary>
        /// <param name="obj">The obj.</param>
        public void Remove(object obj)
        {
            m_List.Remove(obj);
        }

        #region ICollection Members

        /// <summary>
        /// Gets a value indicating whether access to the <see cref="T:System.Collections.ICollection"></see> is synchronized (thread safe).
        /// </summary>
        /// <value></value>
        /// <returns>true if access to the <see cref="T:System.Collections.ICollection"></see> is synchronized (thread safe); otherwise, false.</returns>
        public bool IsSynchronized
        {
            // Reflects the inner ArrayList, which is not synchronized; callers must lock SyncRoot
            // themselves.
            get { return m_List.IsSynchronized; }
        }

        /// <summary>
        /// Gets the size of the list.
        /// </summary>
        /// <value>The size of the list.</value>
        public int Count
        {
            get { return m_List.Count; }
        }

        /// <summary>
        /// Copies information into an existing collection.
        /// </summary>
        /// <param name="array">one-dimensional array of Object that is the destination of the elements copied from <see cref="T:System.Collections.ICollection"></see>. The array must have zero-based indexing.</param>
        /// <param name="index">zero-based index in array at which copying starts.</param>
        public void CopyTo(Array array, int index)
        {
            m_List.CopyTo(array, index);
        }

        /// <summary>
        /// Gets an object that can be used to synchronize access to the <see cref="T:System.Collections.ICollection"></see>.
        /// </summary>
        /// <value></value>
        /// <returns>A Object that can be used to synchronize access to the <see cref="T:System.Collections.ICollection"></see>.</returns>
        public object SyncRoot
        {
            get { return m_List.SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that can iterate through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator"></see> that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator GetEnumerator()
        {
            return m_List.GetEnumerator();
        }

        #endregion
    }
}
