/*
 * Wraps an ObservationUpdate in a message type derived from MBaseMessage and forwards every
 * property and the name lookup to that one inner object. Reads and writes go straight through, so
 * a change made via the wrapper is a change to the wrapped ObservationUpdate, and the reverse. The
 * copy constructor, and therefore Clone, gives the new message the same inner ObservationUpdate
 * instead of building a new one, so clones share their satellite lists. The three subclasses add
 * no state and only override Clone so that a clone keeps the subclass type.
 */
using System;
using Brimeto.IS.Base.GNSS;
using Brimeto.IS.Base.Messages;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Summary description for MObservationUpdate.
	/// </summary>
    [Serializable]
    public class MObservationUpdate : MBaseMessage
    {
        #region Private Members

        /// <summary>
        /// Callers of the second constructor must pass a non-null ObservationUpdate, because every
        /// forwarding member dereferences this field.
        /// </summary>
        private ObservationUpdate m_ObsDataForDisplay;

        #endregion Private Members

        #region Properties

        public ObservationUpdate ObservationUpdate
        {
            get { return (m_ObsDataForDisplay); }
        }

        #endregion Properties

        #region Constructors

        public MObservationUpdate() : base()
        {
            m_ObsDataForDisplay = new ObservationUpdate();
        }

        public MObservationUpdate( ObservationUpdate obsDataForDisplay) : base()
        {
            m_ObsDataForDisplay = obsDataForDisplay;
        }

        /// <summary>
        /// Copies the reference, not the data: original and copy point at the same
        /// ObservationUpdate, so a list changed through one is seen through the other.
        /// </summary>
        public MObservationUpdate( MObservationUpdate src) : base( src)
        {
            m_ObsDataForDisplay = src.m_ObsDataForDisplay;
        }
        #endregion Constructors        

        #region Get and Set Methods
        /// <summary>
        /// Receive Time Stamp in Rogue Time Format.
        /// </summary>
        public GPSTime ReceiveTimeStamp
        {
            get { return (m_ObsDataForDisplay.ReceiveTimeStamp); }
            set { m_ObsDataForDisplay.ReceiveTimeStamp = value; }
        }
        /// <summary>
        /// The Satellites In View.
        /// </summary>
        public VisibleSatellitesList SatellitesInView
        {
            get { return (m_ObsDataForDisplay.SatellitesInView); }
        }
        /// <summary>
        /// get no of sats in view.
        /// </summary>
        public int NumberOfSatsInView
        {
            get { return (m_ObsDataForDisplay.NumberOfSatsInView); }
        }
        /// <summary>
        /// Get the Tracked Satellites.
        /// </summary>
        public TrackedSatellitesList TrackedSatellites
        {
            get { return (m_ObsDataForDisplay.TrackedSatellites); }
        }
        /// <summary>
        /// GetNumberOfTrackedSats
        /// </summary>
        public int NumberOfTrackedSats
        {
            get { return (m_ObsDataForDisplay.NumberOfTrackedSats); }
        }

        /// <summary>
        /// Gets the RAW Data Satellites List.
        /// </summary>
        public RawDataAnalysisList RawDataSatellites
        {
            get { return (m_ObsDataForDisplay.RawDataSatellites); }
        }

        /// <summary>
        /// Returns the number of raw data satellites.
        /// </summary>
        public int NumberOfPreProcessedSats
        {
            // Forwards to NumberOfRawDataSatellites, i.e. the count of the same raw data analysis
            // list that RawDataSatellites returns.
            get { return (m_ObsDataForDisplay.NumberOfRawDataSatellites); }
        }

        public Brimeto.IS.Base.Messages.MaxFrequencyDescriptor FreqDescriptor 
        { 
            get { return m_ObsDataForDisplay.FreqDescriptor; }
            set { m_ObsDataForDisplay.FreqDescriptor = value; }
        }

        #endregion Get and Set Methods

        #region CLONEABLE

        /// <summary>
        /// Goes through the copy constructor, so the returned message shares its ObservationUpdate
        /// with this one; the subclasses override this so a clone keeps their own type.
        /// </summary>
        public override object Clone()
        {
            MObservationUpdate outMsg = new MObservationUpdate(this);
            return (outMsg);
        }

        #endregion CLONEABLE

        #region Get Message Name

        /// <summary>
        /// The subclasses below do not override this, so they report this same name.
        /// </summary>
        public override string MessageName
        {
            get { return ("MObservationUpdate"); }
        }

        #endregion

        #region Method to check if the name is present in the satellite list.

        /// <summary>
        /// Method to check if the name is present in the satellite list.
        /// </summary>
        /// <param name="satName">Name of the Satellite.</param>
        /// <param name="dataType">The satellite list to search.</param>
        /// <returns>True if present, false if not present.</returns>
        public bool ContainsSatName(string satName, ObsDataType dataType)
        {
            return m_ObsDataForDisplay.ContainsSatName(satName, dataType);
        }

        #endregion

    }

    /// <summary>
    /// These three subclasses carry no members of their own; each differs from the base only by
    /// type, and each Clone override calls its own copy constructor, which chains to the base one
    /// and so shares the wrapped ObservationUpdate.
    /// </summary>
    [Serializable]
    public class MObservationUpdate_BW_Open : MObservationUpdate
    {
        public MObservationUpdate_BW_Open(ObservationUpdate obsDataForDisplay)
            : base(obsDataForDisplay) { }

        public MObservationUpdate_BW_Open( MObservationUpdate_BW_Open source)
            : base(source){}

        public override object Clone()
        {
            return new MObservationUpdate_BW_Open(this);
        }
    }

    [Serializable]
    public class MObservationUpdate_BW_Controlled : MObservationUpdate
    {
        public MObservationUpdate_BW_Controlled(ObservationUpdate obsDataForDisplay)
            : base(obsDataForDisplay) { }

        public MObservationUpdate_BW_Controlled( MObservationUpdate_BW_Controlled source)
            : base( source) { }

        public override object Clone()
        {
            return new MObservationUpdate_BW_Controlled(this);
        }
    }

    [Serializable]
    public class MObservationUpdate_BW_Restricted : MObservationUpdate
    {
        public MObservationUpdate_BW_Restricted(ObservationUpdate obsDataForDisplay)
            : base(obsDataForDisplay) { }

        public MObservationUpdate_BW_Restricted( MObservationUpdate_BW_Restricted source)
            : base( source) { }

        public override object Clone()
        {
            return new MObservationUpdate_BW_Restricted(this);
        }
    }
}
