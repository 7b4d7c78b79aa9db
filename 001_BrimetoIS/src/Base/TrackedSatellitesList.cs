using System;
using System.Collections;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Summary description for TrackedSatellitesList.
	/// </summary>
	public class TrackedSatellitesList: CollectionBase
	{
        #region Add/Remove Methods

        /// <summary>
        /// Add an ITrackedSatelliteData object.
        /// </summary>
        /// <param name="trackedData" type="Brimeto.IS.Base.ITrackedSatelliteData">
        ///     <para>
        /// The ITrackedSatelliteData object to be added.</para>
        /// </param>
        /// <returns>Added ITrackedSatelliteData object.</returns>
        /// <include file='examples.xml' path='Brimeto.IS.Base/TrackedSatellitesList/Add/*'/>
		public ITrackedSatelliteData Add( ITrackedSatelliteData trackedData) 
		{
			// Going through List rather than InnerList runs the CollectionBase validation and
			// notification hooks. The same item object is returned so that calls can be chained.
			List.Add( trackedData);
			return (trackedData);
		}
        /// <summary>
        /// Method to get the tracked satellites..
        /// </summary>
        /// <returns>All tracked satellites(ITrackedSatelliteData).</returns>
        /// <include file='examples.xml' path='Brimeto.IS.Base/TrackedSatellitesList/GetValues/*'/>
        public ITrackedSatelliteData[] GetValues()
		{
			// The array is sized from the current count and filled by copy, so it is a snapshot:
			// later Add or Remove calls do not change it, and an empty list gives an empty array
			// rather than null.
			ITrackedSatelliteData[] trackedDatas = new ITrackedSatelliteData[List.Count];
			List.CopyTo( trackedDatas, 0 );
			return( trackedDatas );
		}
        /// <summary>
        /// Removes a specific type from the list.
        /// </summary>
        /// <param name="trackedData">Tracked Satelite data to be removed.</param>
        /// <include file='examples.xml' path='Brimeto.IS.Base/TrackedSatellitesList/Remove/*'/>
		public void Remove( ITrackedSatelliteData trackedData) { List.Remove( trackedData) ; }
        /// <summary>
        /// Checks whether the list contains a specific item.
        /// </summary>
        /// <param name="trackedData">Tracked Satelite data.</param>
        /// <returns>True if present, false if not present.</returns>
        /// <include file='examples.xml' path='Brimeto.IS.Base/TrackedSatellitesList/Contains/*'/>
		public bool Contains( ITrackedSatelliteData trackedData) { return(List.Contains(trackedData)); }
        /// <summary>
        /// Method to check if the name is present in the satellite list.
        /// </summary>
        /// <param name="satName">Name of the Satellite.</param>
        /// <returns>True if present, false if not present.</returns>
        /// <include file='examples.xml' path='Brimeto.IS.Base/TrackedSatellitesList/ContainsName/*'/>
		public bool ContainsName( string satName) { 
	        // This is a linear scan using ordinal string equality, so matching is case-sensitive.
	        // It returns on the first hit, so duplicate names are not detected.
	        foreach( ITrackedSatelliteData satData in this)
	        {
		        if( satData.SatName == satName)
			        return true;
	        }
	        return false;
        }

        /// <summary>
        /// Gets and Sets the Tracked Satellites.
        /// </summary>
        /// <include file='examples.xml' path='Brimeto.IS.Base/TrackedSatellitesList/TSLIndexer/*'/>
        public ITrackedSatelliteData this[ int i] 
        {
            // The getter reads InnerList directly, skipping the CollectionBase hooks. The setter
            // goes through List, so replacements still run them.
            get { return((ITrackedSatelliteData)InnerList[i]); }
            set { List[i] = value; }
        }

        #endregion Add/Remove Methods
	}
}
