using System;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Summary description for TrackedSatelliteData.
	/// </summary>
	[Serializable]
	public class TrackedSatelliteData : ITrackedSatelliteData, ISatelliteData
	{
        #region Private Members
        /// <summary>
        /// The list is created once and exposed only through a getter, so callers fill it in place
        /// and can never replace it with null.
        /// </summary>
        private FrequencyUpdateList m_FrequencyBlock = new FrequencyUpdateList();
        private String m_SatName;
        #endregion Private Members

        #region Get and Set Methods
        /// <summary>
        /// Gets the frequency updates of the satellite.
        /// </summary>
        public FrequencyUpdateList FrequencyBlock
        {
            get { return( m_FrequencyBlock ); }
        }
        /// <summary>
        /// Satellite name
        /// </summary>
        public String SatName
        {
            get { return( m_SatName ); }
        }
        #endregion Get and Set Methods
        #region Constructors
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="satName">Satellite name.</param>
		public TrackedSatelliteData(String satName)
		{
			// The name has no setter. ObservationUpdate rebuilds each satellite by passing its
			// stored name to this constructor.
			m_SatName = satName;
		}
        #endregion Constructors
	}
}
