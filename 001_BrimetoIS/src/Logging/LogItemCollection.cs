/*
 * Keeps an ordered list of ILogItem entries in an inner ArrayList, with typed add, remove and
 * index access, and passes the ICollection and enumeration members straight to that list.
 */
using System;
using System.Collections;

using Brimeto.IS.Base;

namespace Brimeto.IS.Logging
{
	[Serializable]
	public class LogItemCollection : ICollection
	{
		#region Public Functions/Properties

		public LogItemCollection()
		{
			m_List = new ArrayList();
		}

		public LogItemCollection(ILogItem[] items)
		{
			// ArrayList copies the array's elements, so later changes to the array do not affect
			// this collection.
			m_List = new ArrayList(items);
		}

		public void Clear()
		{
			m_List.Clear();
		}

		public ILogItem LastItem
		{
			get 
			{
				// On an empty collection this indexes -1, which ArrayList rejects with
				// ArgumentOutOfRangeException.
				return this[m_List.Count - 1];
			}
		}

		public ILogItem this[int index]
		{
			get 
			{
				return (ILogItem)m_List[index];
			}
			set 
			{
				m_List[index] = value;
			}
		}

		public int Add(ILogItem item)
		{
			// Returns the index where the item landed, which is the previous Count.
			return m_List.Add(item);
		}

		public void AddRange(LogItemCollection items)
		{
			// Works because this class implements ICollection, so the items are appended in their
			// enumeration order.
			m_List.AddRange(items);
		}

		public void Remove(ILogItem item)
		{
			// Only the first entry equal to the item is removed; a missing item is ignored.
			m_List.Remove(item);
		}

		public void RemoveAt(int index)
		{
			m_List.RemoveAt(index);
		}

		#endregion

		#region ICollection Members

		public bool IsSynchronized
		{
			get
			{
				return m_List.IsSynchronized;
			}
		}

		public int Count
		{
			get
			{
				return m_List.Count;
			}
		}

		public void CopyTo(Array array, int index)
		{
			m_List.CopyTo(array, index);
		}

		public object SyncRoot
		{
			get
			{
				return m_List.SyncRoot;
			}
		}
		#endregion

		#region IEnumerable Members

		public System.Collections.IEnumerator GetEnumerator()
		{
			return m_List.GetEnumerator();
		}

		#endregion

		private ArrayList   m_List;
	}
}
