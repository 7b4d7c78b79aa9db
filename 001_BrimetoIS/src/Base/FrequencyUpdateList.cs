using System.Collections;

namespace Brimeto.IS.Base
{
    // This class has tobe serializable as it is part of ObservationUpdate class and MObservationupdate
    // class that can be passed accross .net remoting to the server
	/// <summary>
	/// FrequencyUpdateList
	/// </summary>
	[System.Serializable]
	public	class	FrequencyUpdateList : CollectionBase
	{
		/// <summary>
		/// Add an frequency update.
		/// </summary>
		/// <param name="freqUpdate" type="Brimeto.IS.Base.IFrequencyUpdate">
		///     <para>
		/// The IFrequencyUpdate Object.</para>
		/// </param>
		/// <returns>Added Frequency Update Object.</returns>
		public IFrequencyUpdate Add(IFrequencyUpdate freqUpdate) 
		{
			// This is Serializable because ObservationUpdate and the message classes carry it
			// across processes. Every item added must also be serializable, or serializing the
			// whole graph fails.
			List.Add( freqUpdate);
			return (freqUpdate);
		}
		
		/// <summary>
		/// Method to get all the Frequency updates.
		/// </summary>
		/// <returns>Frequency updates.</returns>
        public IFrequencyUpdate[] GetValues()
		{
			// The array is a snapshot copy of the current items; changing the list afterwards does
			// not affect it.
			IFrequencyUpdate[] arr = new IFrequencyUpdate[List.Count];
			List.CopyTo( arr, 0 );
			return( arr );
		}
		/// <summary>
		/// Removes a specific type from the list.
		/// </summary>
		/// <param name="freqUpdate">Frequency Update.</param>
		public void Remove( IFrequencyUpdate freqUpdate) { List.Remove( freqUpdate) ; }
		/// <summary>
		/// Checks whether the list contains a specific item.
		/// </summary>
		/// <param name="freqUpdate">Frequency Update.</param>
		/// <returns>True if present, false if not present.</returns>
		public bool Contains( IFrequencyUpdate freqUpdate) { return(List.Contains(freqUpdate)); }
		/// <summary>
		/// Gets and Sets the FrequencyUpdateList.
		/// </summary>
		public IFrequencyUpdate this[ int i] 
		{
			// An index outside 0 to Count-1 throws ArgumentOutOfRangeException from the underlying
			// ArrayList.
			get { return((IFrequencyUpdate)InnerList[i]); }
			set { List[i] = value; }
		}
	}
}
