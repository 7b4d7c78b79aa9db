/*
 * Holds the view data for one visible satellite: a name and trajectory fixed at construction and
 * read-only afterwards, plus two health flags, elevation and azimuth that can be changed freely
 * with no range checks. ObservationUpdate serializes instances of it and stores elevation and
 * azimuth as shorts in tenths, so these values keep only one decimal after a round trip.
 */
using System;
using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Summary description for VisibleSatelliteData.
	/// </summary>
	[Serializable]
	public class VisibleSatelliteData : IVisibleSatelliteData, ISatelliteData
	{
        #region Private Members
        private bool m_AlmanacHealth;
        private double m_Azimuth;
        private double m_Elevation;
        private bool m_EphemerisHealth;
        /// <summary>
        /// Set only in the constructor; ObservationUpdate writes it as a short under V{i}t and
        /// passes it back through the constructor on read.
        /// </summary>
        private Trajectory m_CurrentTrajectory;
        private string m_SatName;
        #endregion Private Members

        #region Get and Set Methods

        /// <summary>
        /// Satellite Name.
        /// </summary>
        public string SatName
        {
            get { return( m_SatName ); }
        }
        /// <summary>
        /// Current Trajectory.
        /// </summary>
        public Trajectory CurrentTrajectory
        {
            get { return( m_CurrentTrajectory ); }
        }
        /// <summary>
        /// Ephemeris health.
        /// </summary>
        public bool EphemerisHealth
        {
            get { return( m_EphemerisHealth ); }
            set{ m_EphemerisHealth = value; }
        }
        /// <summary>
        /// Almanac Health
        /// </summary>
        public bool AlmanacHealth
        {
            get { return( m_AlmanacHealth ); }
            set{ m_AlmanacHealth = value; }
        }
        /// <summary>
        /// Elevation of the satellite.
        /// </summary>
        public double Elevation
        {
            get { return( m_Elevation ); }
            set{ m_Elevation = value; }
        }
        /// <summary>
        /// Same handling as Elevation when sent: multiplied by 10 and cast to short, e.g. 123.45
        /// travels as 1234 and returns as 123.4.
        /// </summary>
        public double Azimuth
        {
            get { return(m_Azimuth); }
            set { m_Azimuth = value; }
        }
        #endregion Get and Set Methods

        #region Constructors
		/// <summary>
		/// VisibleSatelliteData object's sole constructor.
		/// </summary>
        public VisibleSatelliteData( string name, Trajectory curTrack)
		{
            m_SatName = name;
            m_CurrentTrajectory = curTrack;
		}
        #endregion Constructors
	}
}
