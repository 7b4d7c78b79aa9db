using System;
using System.Collections;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Container class to store objects needed for task synchroniziation.
	/// </summary>
	[Serializable]
	public class SynchronizeContainer
	{
		#region private members

		/// <summary>
		/// An untyped IList. AddSyncObject adds only ISynchronize objects, but callers can add any
		/// object through SynchObjects.
		/// </summary>
		private IList m_SynchObjects;		

		#endregion

		#region public members

		///<summary>
		/// Returns a list of the objects supporting the interface <see cref="ISynchronize"/>
		/// to be added.
		///</summary>
		public IList SynchObjects { get { return m_SynchObjects;} }

		#endregion		

		#region constructors		

		/// <summary>
		/// Creates the basic contianer. The size is arbitrary.
		/// </summary>
		public SynchronizeContainer()
		{			
			m_SynchObjects = new ArrayList();		
		}
		/// <summary>
		/// Creates the synchronization container with the specific size
		/// </summary>
		/// <param name="arraySize">size of the container</param>
		public SynchronizeContainer(int arraySize)
		{			
			// arraySize is only the initial capacity; the list still grows past it and starts
			// empty. A negative value throws.
			m_SynchObjects = new ArrayList(arraySize);						
		}

		#endregion

		#region public methods		

		/// <summary>
		/// Adds a synchronization object,
		/// </summary>
		/// <param name="syncObject">synchronization object.</param>
		public void AddSyncObject(ISynchronize syncObject)
		{
			m_SynchObjects.Add(syncObject);
		}
		/// <summary>
		/// Returns the size of the object container.
		/// </summary>
		/// <returns>size of container</returns>
		public int Count()
		{
			return m_SynchObjects.Count;
		}
			
		#endregion
	}
}
