/*
 * Bundles per-satellite EphemerisProcessResult entries, keyed by satellite ident string, into four
 * dictionaries: precise and broadcast, each for the current and the previous set. It also carries
 * a timestamp and a consistent time. The default constructor creates four empty dictionaries. The
 * copy constructor, used by Clone, rebuilds each dictionary by cloning every entry but shares both
 * GPSTime references. GetBestSatelliteVector prefers a precise entry over a broadcast one and
 * hands back a clone. RemovePreciseState drops an entry from the current precise list only.
 */
using System;
using System.Collections.Generic;

using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base.Messages
{
    [Serializable]
    public class MEphemerisProcessResultMessage : MBaseMessage
    {
        /// <summary>
        /// Keys use the default string comparer, so lookups are exact and case-sensitive. The
        /// lookup methods dereference the current precise and broadcast lists, so assigning null to
        /// either makes those calls throw.
        /// </summary>
        private Dictionary<string, EphemerisProcessResult> m_PreciseList;
        private Dictionary<string, EphemerisProcessResult> m_BroadcastList;
        private Dictionary<string, EphemerisProcessResult> m_PreciseListPrevious;
        private Dictionary<string, EphemerisProcessResult> m_BroadcastListPrevious;
        /// <summary>
        /// Neither time is set by any constructor here, so both stay null until assigned.
        /// </summary>
        private GPSTime m_Timestamp;
        private GPSTime m_ConsistentTime;

        public GPSTime ConsistentTime
        {
            get { return m_ConsistentTime; }
            set { m_ConsistentTime = value; }
        }
        /// <summary>
        /// The setter stores the caller's dictionary itself, so entries added to it later appear in
        /// this message.
        /// </summary>
        public Dictionary<string, EphemerisProcessResult> PreciseList
        {
            set { m_PreciseList = value; }
            get { return m_PreciseList; }
        }

        public Dictionary<string, EphemerisProcessResult> BroadcastList
        {
            set { m_BroadcastList = value; }
            get { return m_BroadcastList; }
        }

        public Dictionary<string, EphemerisProcessResult> PreciseListPrevious
        {
            set { m_PreciseListPrevious = value; }
            get { return m_PreciseListPrevious; }
        }

        public Dictionary<string, EphemerisProcessResult> BroadcastListPrevious
        {
            set { m_BroadcastListPrevious = value; }
            get { return m_BroadcastListPrevious; }
        }
        public GPSTime Timestamp
        {
            get { return m_Timestamp; }
            set { m_Timestamp = value; }
        }

        /// <summary>
        /// Starting with empty dictionaries lets GetBestSatelliteVector and RemovePreciseState run
        /// on a new message without null checks.
        /// </summary>
        public MEphemerisProcessResultMessage()
        {
            m_PreciseList = new Dictionary<string, EphemerisProcessResult>();
            m_BroadcastList = new Dictionary<string, EphemerisProcessResult>();
            m_PreciseListPrevious = new Dictionary<string, EphemerisProcessResult>();
            m_BroadcastListPrevious = new Dictionary<string, EphemerisProcessResult>();
        }

        /// <summary>
        /// Because this() runs first, a list that is null in the source stays an empty dictionary
        /// in the copy.
        /// </summary>
        public MEphemerisProcessResultMessage(MEphemerisProcessResultMessage mes)
            : this()
        {
            if (mes.PreciseList != null)
                m_PreciseList = CopyEphemDictionary(mes.m_PreciseList);
            if (mes.m_BroadcastList != null)
                m_BroadcastList = CopyEphemDictionary(mes.m_BroadcastList);
            if (mes.m_PreciseListPrevious != null)
                m_PreciseListPrevious = CopyEphemDictionary(mes.m_PreciseListPrevious);
            if (mes.m_BroadcastListPrevious != null)
                m_BroadcastListPrevious = CopyEphemDictionary(mes.m_BroadcastListPrevious);

            // Both times are shared by reference with the source message, not cloned.
            m_Timestamp = mes.Timestamp;
            m_ConsistentTime = mes.m_ConsistentTime;
        }

        /// <summary>
        /// Builds a new dictionary with the same keys and a Clone of each value, so results in the
        /// copy can be changed independently. A null value in the source throws.
        /// </summary>
        private Dictionary<string, EphemerisProcessResult> CopyEphemDictionary(Dictionary<string, EphemerisProcessResult> orig)
        {
            Dictionary<string, EphemerisProcessResult> d = new Dictionary<string, EphemerisProcessResult>();

            foreach (KeyValuePair<string, EphemerisProcessResult> o in orig)
            {
                d.Add(o.Key, (EphemerisProcessResult)o.Value.Clone());
            }

            return d;
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            return new MEphemerisProcessResultMessage(this);
        }

        #endregion
        /// <summary>
        /// Gets the best satellite vector (could be broadcast or precise).
        /// </summary>
        /// <param name="satident">The satellite ident string.</param>
        /// <returns>The best result that matched the requested satident</returns>
        public EphemerisProcessResult GetBestSatelliteVector(string satident)
        {
            //search the precise list 1st
            if (m_PreciseList.ContainsKey(satident))
                return (EphemerisProcessResult) m_PreciseList[satident].Clone();

            //search the broadcast list
            if (m_BroadcastList.ContainsKey(satident))
                return (EphemerisProcessResult) m_BroadcastList[satident].Clone();


            // Returned when the ident is in neither current list; the Previous lists are never
            // searched.
            return null;
        }

        /// <summary>
        /// An ident that is not present is ignored. Afterwards GetBestSatelliteVector for that
        /// ident falls back to a broadcast entry, if there is one.
        /// </summary>
        public void RemovePreciseState(string satIdentToRemove)
        {
            if (m_PreciseList.ContainsKey(satIdentToRemove))
                m_PreciseList.Remove(satIdentToRemove);
        }
    }
}
