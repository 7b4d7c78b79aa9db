using System;
using System.Collections.Generic;
using Brimeto.IS.Base.StationInfo;

namespace Brimeto.IS.Base.Messages
{
    /// <summary>
    /// Station data has been updated
    /// </summary>
    [Serializable]
    public class MStationDataUpdate : MBaseMessage
    {
        private StationData m_ModifiedStation;
        /// <summary>
        /// The change type is a raw integer with no enum here. Senders and receivers must agree on
        /// its values.
        /// </summary>
        private Int32 m_ChangeType;

        /// <summary>
        /// The modified station
        /// </summary>
        public StationData ModifiedStation
        {
            get { return m_ModifiedStation; }
        }

        /// <summary>
        /// Gets the change type
        /// </summary>
        public Int32 ChangeType
        {
            get { return m_ChangeType; }
        }

        /// <summary>
        /// Initializes the message
        /// </summary>
        /// <param name="stationData">The modified station data</param>
        /// <param name="changeType">The change type</param>
        public MStationDataUpdate(StationData stationData, Int32 changeType)
        {
            // Stored by reference. Only the copy constructor clones the station data.
            m_ModifiedStation = stationData;
            m_ChangeType = changeType;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">The source from which the copy should be made.</param>
        public MStationDataUpdate(MStationDataUpdate source)
            : base(source)
        {
            // The source station must be non-null because it is cloned without a check.
            m_ModifiedStation = (StationData)source.ModifiedStation.Clone();
            m_ChangeType = source.ChangeType;
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MStationDataUpdate res = new MStationDataUpdate(this);
            return res;
        }
        #endregion
    }

    /// <summary>
    /// Station data has been updated
    /// </summary>
    [Serializable]
    public class MStationListUpdate : MBaseMessage
    {
        private StationDataList m_StationList;
        /// <summary>
        /// Maps station id to change type, using the same integer codes as
        /// MStationDataUpdate.ChangeType.
        /// </summary>
        private Dictionary<Int32, Int32> m_ModificationList;

        /// <summary>
        /// The modified station
        /// </summary>
        public StationDataList StationList
        {
            get { return m_StationList; }
            set { m_StationList = value; }
        }

        /// <summary>
        ///  The set of changes made, as key=stationId, value=changeType
        /// </summary>
        public IDictionary<Int32, Int32> ModificationList
        {
            // Exposed as IDictionary, but it is the live instance, so a caller that edits it
            // changes this message.
            get { return m_ModificationList; }
        }

        /// <summary>
        /// Initializes the message
        /// </summary>
        /// <param name="stationData">The modified station data</param>
        /// <param name="modList">The set of changes made, as key=stationId, value=changeType</param>
        public MStationListUpdate(StationDataList stationData, Dictionary<Int32, Int32> modList)
        {
            m_StationList = stationData;
            m_ModificationList = modList;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">The source from which the copy should be made.</param>
        public MStationListUpdate(MStationListUpdate source)
            : base(source)
        {
            // Both the station list and the modification map must be non-null here. The map is
            // rebuilt entry by entry so that the copy shares no state with the source.
            m_StationList = (StationDataList)source.StationList.Clone();
            m_ModificationList = new Dictionary<Int32, Int32>(source.m_ModificationList.Count);
            foreach (KeyValuePair<Int32, Int32> ent in source.m_ModificationList)
            {
                m_ModificationList.Add(ent.Key, ent.Value);
            }
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MStationListUpdate res = new MStationListUpdate(this);
            return res;
        }
        #endregion
    }
}
