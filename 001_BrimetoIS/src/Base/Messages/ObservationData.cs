using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;

namespace Brimeto.IS.Base.Messages
{
    /// <summary>
    /// Base class for time-synchronizable navigation data
    /// </summary>
    [Serializable]
    public class ObservationData : ICloneable, ISynchronizableData, ISerializable
    {
        // Indexes to serialized dictionary entries
        private const int Ser_uS = 0;
        private const int Ser_sI = 1;
        private const int Ser_tW = 2;
        private const int Ser_sDc = 3;
        private const int AllInt16 = 4;
        private const int Ser_tS = 0;
        private const int Ser_gO = 1;
        private const int Ser_cO = 2;
        private const int AllDouble = 3;
        private const int Ser_cP = 0;
        private const int Ser_aP = 1;
        private const int Ser_rP = 2;
        private const int Ser_bM = 3;
        private const int AllBool = 4;

        /// <summary>The Unique station ID used for rover radio communication</summary>
        /// <remarks>Unique stations have IDs spanning 0x40 - 0x5F</remarks>
        private int m_UniqueStationID;
        /// <summary>The LRK station ID as defined in a 3771 message.</summary>
        /// <remarks>
        /// The LRK station ID span 0x60 - 0x9F.  Note that if a unique station
        /// ID is used in RTK radio communication, the 3771 station ID
        /// will change accordingly (see Kb ID#10034).
        /// </remarks>
        private int m_StationID;
        /// <summary>The motion configuration of the base, implemented as a serial string identifier</summary>
        private string m_SenderConfiguration;
        /// <summary>The observation time week component of the observation.</summary>
        private int m_WeekNumber;
        /// <summary>The seconds component of the observation time in [sec].</summary>
        private double m_ReceiveTime;
        /// <summary>The time stamp corresponding to the epoch of the observation.</summary>
        [NonSerialized]
        private GPSTime m_ReceiveTimeStamp;
        /// <summary>The receiver clock offset in [sec] for the GPS clock.</summary>
        private double m_ClockOffset;
        /// <summary>Indicates whether there is a GPS to GLONASS time offset transmitted in the message.</summary>
        private bool m_GpsGloOffsetPresent;
        /// <summary>Indicates whether the RAIM filter has been applied to the collection of SV
        /// observations in the message.  If it has been applied, this flag should stay
        /// true for all subsequent observations output by the rover.</summary>
        private bool m_RaimInfoPresent;
        /// <summary>Indicates that there is another byte of message header data not handled in this version of the code</summary>
        private bool m_AnotherFlagBytePresent;
        /// <summary>The GPS to GLONASS transmitted time offset in [sec].</summary>
        private double m_GpsGlonassTimeOffset;
        /// <summary>Gives the number of faulty SVs currently flagged by the RAIM filter.  The SVs
        /// are identified by setting/resetting the number of bits in this parameter.</summary>
        private int m_RaimInfo;
        /// <summary>Array list of satellite measurement data blocks</summary>
        [NonSerialized]
        private ArrayList m_SatelliteData;
        [NonSerialized]
        private SortedDictionary<int, short> m_IndexDict = new SortedDictionary<int, short>();
        [NonSerialized]
        private MaxFrequencyDescriptor m_FreqDescriptor = new MaxFrequencyDescriptor();
        /// <summary>True if the satellite data block has been modified</summary>
        private bool m_SatBlockModified;

        /// <summary>The Unique station ID used for rover radio communication</summary>
        /// <remarks>Unique stations have IDs spanning 0x40 - 0x5F</remarks>
        public int UniqueStationID
        {
            get { return m_UniqueStationID; }
            set { m_UniqueStationID = value; }
        }

        /// <summary>The station ID as defined in the 3771 message.</summary>
        /// <remarks>
        /// The LRK station ID span 0x60 - 0x9F.  Note that if a unique station
        /// ID is used in RTK radio communication, the 3771 station ID
        /// will change accordingly (see Kb ID#10034).
        /// </remarks>
        public int StationID
        {
            get { return m_StationID; }
            set { m_StationID = value; }
        }

        /// <summary>
        /// The sender configuration string transmitted in the observation message.
        /// It follows the format "GPSSatCollectionConfig-(motion config #)"
        /// </summary>
        /// <remarks>This field is NOT transmitted over Group 15 protcols as of 1/12/07's Base
        /// Station Reference Manual Rev A.  It will, however, be transmitted by
        /// newer Base Stations, using a CMR+ Type 6 message.</remarks>
        public string SenderConfiguration
        {
            get { return m_SenderConfiguration; }
            set { m_SenderConfiguration = value; }
        }

        /// <summary>
        /// The GPS Week Number of the observation, to be used in conjunction with 
        /// ReceiveTime to ascertain the satellite position.  (Week rollovers must
        /// be handled!)  Range is 0 - 9999.
        /// </summary>
        public int WeekNumber
        {
            get { return m_WeekNumber; }
            set { m_WeekNumber = value; }
        }

        /// <summary>
        /// The observation time of the measurements (coincident with
        /// actual epoch of measurements), in seconds of week rounded
        /// to the nearest millisecond.
        /// </summary>
        public double ReceiveTime
        {
            get { return m_ReceiveTime; }
            set { m_ReceiveTime = value; }
        }

        /// <summary>
        /// GPS time stamp representing epoch of observation.  This
        /// time is uncorrected for receiver clock offset.
        /// </summary>
        public GPSTime ReceiveTimeStamp
        {
            get { return m_ReceiveTimeStamp; }
            set { m_ReceiveTimeStamp = value; }
        }

        /// <summary>Receiver clock offset in [sec] -- for the GPS clock if >= 1 satellite is present.</summary>
        public double ClockOffset
        {
            get { return m_ClockOffset; }
            set { m_ClockOffset = value; }
        }

        /// <summary>Indicates the number of satellites present in the SatelliteDataBlock.</summary>
        public int NumberOfSatellites
        {
            // Counts list entries, so duplicates added through AddSatellite each count.
            get { return m_SatelliteData.Count; }
        }

        public bool GpsGloOffsetPresent
        {
            get { return m_GpsGloOffsetPresent; }
            set { m_GpsGloOffsetPresent = value; }
        }
        public bool RaimInfoPresent
        {
            get { return m_RaimInfoPresent; }
            set { m_RaimInfoPresent = value; }
        }
        public bool AnotherFlagBytePresent
        {
            get { return m_AnotherFlagBytePresent; }
            set { m_AnotherFlagBytePresent = value; }
        }
        public double GpsGlonassTimeOffset
        {
            get { return m_GpsGlonassTimeOffset; }
            set { m_GpsGlonassTimeOffset = value; }
        }
        public int RaimInfo
        {
            get { return m_RaimInfo; }
            set { m_RaimInfo = value; }
        }
        /// <summary>
        /// Frequency descriptor containing the maximum number of
        /// GPS and GLONASS frequencies present in any satellite data block
        /// with the same time stamp as the base observation.
        /// This descriptor, while slightly redundant, simplifies association
        /// of individual blocks of satellite data with the 3771 message stream,
        /// thus simplifying message synchronization.  It also allows the user
        /// to quickly see how up-to-date is the 3771 data available, and
        /// request update if needed.
        /// </summary>
        public MaxFrequencyDescriptor FreqDescriptor
        {
            get { return m_FreqDescriptor; }
            set { m_FreqDescriptor = value; }
        }
        /// <summary>Gives access to the list of satellite measurement data blocks transmitted in the
        /// observation message.</summary>
        public IEnumerable SatelliteDataBlock
        {
            get { return m_SatelliteData; }
        }

        public string SatelliteString
        {
            get
            {
                // Sort by PRN
                string str = "[ ";
                // Sorting in place reorders the shared list, so the flag must be set to invalidate
                // the index positions even though this is only a getter.
                m_SatelliteData.Sort(0, m_SatelliteData.Count, new SatIDComparer());
                m_SatBlockModified = true;
                foreach (SatelliteData satData in m_SatelliteData)
                {
                    // Any system other than GPS is labelled "R".
                    if (satData.SatelliteSystem == GNSS.SatelliteType.GPS)
                        str += "G";
                    else
                        str += "R";
                    // Two-digit invariant format, so PRN 5 prints as "05" on any culture.
                    str += satData.SatID.ToString("d2", System.Globalization.NumberFormatInfo.InvariantInfo);
                    str += " ";
                }
                str += "]";
                return str;
            }
        }

        public ObservationData()
        {
            // Initial capacity only; more than 24 satellites are still accepted.
            m_SatelliteData = new ArrayList(24);
        }
        public ObservationData(ObservationData src)
        {
            m_UniqueStationID = src.UniqueStationID;
            m_StationID = src.StationID;
            m_SenderConfiguration = src.SenderConfiguration;
            m_WeekNumber = src.WeekNumber;
            m_ReceiveTime = src.ReceiveTime;
            m_ReceiveTimeStamp = src.ReceiveTimeStamp;
            m_ClockOffset = src.ClockOffset;
            m_GpsGloOffsetPresent = src.GpsGloOffsetPresent;
            m_RaimInfoPresent = src.RaimInfoPresent;
            m_AnotherFlagBytePresent = src.AnotherFlagBytePresent;
            m_GpsGlonassTimeOffset = src.m_GpsGlonassTimeOffset;
            m_RaimInfo = src.RaimInfo;

            // Blocks are cloned so the copy and source never share block objects; a list copied by
            // reference would let edits to one show in the other.
            m_SatelliteData = src.CopySatelliteData();
            m_SatBlockModified = src.m_SatBlockModified;
            // The index is copied, not shared, and stays consistent because the cloned list keeps
            // the source order and the modified flag is copied with it.
            m_IndexDict = new SortedDictionary<int,short>(src.m_IndexDict);
            // Cloned so that updating one copy's descriptor during later adds does not change the
            // other's.
            m_FreqDescriptor = (MaxFrequencyDescriptor)src.FreqDescriptor.Clone();
        }

        /// <summary>
        /// Returns true if the list already contains a satellite with
        /// the specified satellite name.
        /// </summary>
        /// <param name="satName"></param>
        /// <returns></returns>
        public bool ContainsSatellite(string satName)
        {
            foreach (SatelliteData data in m_SatelliteData)
            {
                // Compares by name, and returns at the first match.
                if (data.SatName == satName)
                    return true;
            }
            return false;
        }

        #region Public Methods

        /// <summary>
        /// Safe method of satellite add to observation data.
        /// </summary>
        /// <param name="satData">Data for a single GPS or GLONASS satellite to add to the observation</param>
        /// <remarks>This method can't rely on dictionary indexes because the observation can be modified
        /// in vastly unpredictable ways by applications without using proper accessor methods.  Rebuilding
        /// indexes after each access is possible, but very slow because all objects in a list have to be
        /// read and assigned a new index.  This is the most computationally efficient method of ensuring index
        /// integrity by far.</remarks>
        public void AddSatellite(SatelliteData satData)
        {
            m_SatelliteData.Add(satData);
            m_SatBlockModified = true;
            // Adding can only raise the maxima, so an in-place update is enough; removal needs a
            // full rebuild instead.
            m_FreqDescriptor.Update(satData.FrequencyDataBlock);
        }

        /// <summary>
        /// Remove the specified SatelliteData object from the observation data.
        /// </summary>
        public void RemoveSatellite(SatelliteData satData)
        {
            m_SatelliteData.Remove(satData);
            // A maximum cannot be lowered incrementally, so the descriptor is recomputed from the
            // remaining blocks.
            RebuildFrequencyDescriptor();
            m_SatBlockModified = true;
        }


        /// <summary>
        /// Remove the specified SatelliteData object from the observation data.
        /// </summary>
        /// <param name="satName"></param>
        public void RemoveSatellite(string satName)
        {
            // Only the first block with this name is removed; any later duplicates stay.
            SatelliteData satData = null;
            foreach (SatelliteData s in m_SatelliteData)
            {
                if (s.SatName == satName)
                {
                    satData = s;
                    break;
                }
            }
            // An unknown name leaves the list, descriptor and index flag untouched.
            if (satData != null)
            {
                m_SatelliteData.Remove(satData);
                RebuildFrequencyDescriptor();
                m_SatBlockModified = true;
            }
        }

        /// <summary>
        /// Returns a deep copy of the requested SatelliteData object, or null if it
        /// is not found.
        /// </summary>
        /// <param name="iSatSys">Satllite system as defined in Brimeto.IS.Base.Messages.SatelliteData</param>
        /// <param name="iPRNID">PRN ID of the measured satellite</param>
        /// <returns>null if the requested satellite observables are not found</returns>
        public SatelliteData GetSatDataCopy(int iSatSys, int iPRNID)
        {            
            SatelliteData res = null;

            // The index is rebuilt lazily: every path that reorders or changes the list sets
            // m_SatBlockModified, and the stored short positions are only valid against the list
            // as it was at the last rebuild.
            if (m_SatBlockModified)
            {
                RebuildIndexDict();
                m_SatBlockModified = false;
            }

            // The key packs system and PRN into one int; with PRNs below 37 each pair stays
            // distinct, e.g. system 1, PRN 5 gives 42. RebuildIndexDict must use the same formula
            // or lookups miss.
            int key = iPRNID + iSatSys * 37;

            if (m_IndexDict.ContainsKey(key))
            {
                int index = m_IndexDict[key];
                // A clone is returned so callers cannot alter the stored block through the result.
                res = (SatelliteData)((SatelliteData)m_SatelliteData[index]).Clone();
            }
            else 
                res = null;

            return res;
        }

        private void RebuildFrequencyDescriptor()
        {
            // A fresh descriptor is started so maxima from removed blocks are dropped; with an
            // empty list it keeps its initial values.
            m_FreqDescriptor = new MaxFrequencyDescriptor();

            foreach (SatelliteData satData in m_SatelliteData)
            {
                m_FreqDescriptor.Update(satData.FrequencyDataBlock);
            }
        }

        private void RebuildIndexDict()
        {
            m_IndexDict.Clear();
            // Positions are stored as short, so a list longer than 32767 blocks would overflow the
            // index.
            short satIndex = 0;
            foreach (SatelliteData satData in m_SatelliteData)
            {
                // Dictionary.Add throws on a duplicate key, so two blocks with the same system and
                // SatID make this rebuild fail; AddSatellite does not reject duplicates.
                m_IndexDict.Add(satData.SatID + (int)satData.SatelliteSystem * 37, satIndex);
                satIndex++;
            }
        }
        #endregion


        #region ISerializable Members

        /// <summary>
        /// Constructor for use by formatter when deserializing an object from a stream
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public ObservationData(SerializationInfo info, StreamingContext context)
        {
            // The array slots follow the Ser_ constants, and the Int16, Double and Bool groups
            // each restart at zero, so slot 1 means a different field in each array.
            short[] I16arr = (short[])info.GetValue("I16", typeof(short[]));			// Array of 2-byte deserialized ints
            double[] dou = (double[])info.GetValue("Dou", typeof(double[]));			// Array of 8-byte deserialized doubles
            bool[] bol = (bool[])info.GetValue("Boo", typeof(bool[]));			// Array of 1-byte deserialized boos

            // Values were narrowed to short on write, so an ID or week above 32767 comes back
            // changed rather than as stored.
            m_UniqueStationID = I16arr[Ser_uS];
            m_StationID = I16arr[Ser_sI];
            m_SenderConfiguration = info.GetString("sC");
            m_WeekNumber = I16arr[Ser_tW];
            m_ReceiveTime = dou[Ser_tS];
            // The time stamp is not serialized; it is rebuilt here from week and seconds, so any
            // stamp that differed from those two values is lost.
            m_ReceiveTimeStamp = new GPSTime(m_WeekNumber, m_ReceiveTime);
            m_GpsGloOffsetPresent = bol[Ser_cP];
            m_GpsGlonassTimeOffset = dou[Ser_gO];
            m_ClockOffset = dou[Ser_cO];
            m_AnotherFlagBytePresent = bol[Ser_aP];
            m_RaimInfoPresent = bol[Ser_rP];
            m_RaimInfo = info.GetInt32("rI");
            // The count comes from the writer, and each block is read under key "SD" plus its
            // index; a stream with fewer entries fails on the missing key.
            int nSats = I16arr[Ser_sDc];

            // The capacity is only an initial size; the list grows past 24 if needed.
            m_SatelliteData = new ArrayList(24); // Save some time initializing the capacity
            for (int i = 0; i < nSats; i++)
            {
                SatelliteData data = new SatelliteData(info, "SD" + i);
                m_SatelliteData.Add(data);
            }
            // The restored flag is cleared right after, because RebuildIndexDict below brings the
            // index in line with the list just read.
            m_SatBlockModified = bol[Ser_bM];
            m_FreqDescriptor = new MaxFrequencyDescriptor(info, "fD");
            // Index dictionary can be easily rebuilt.  It amounts to roughly 2/3 of the
            // serialized Observation data, so we don't want to put it on the wire every second.
            m_IndexDict = new SortedDictionary<int, short>();
            // Not called with the flag reset, so the first lookup after deserializing may rebuild
            // once more if the stored flag was true.
            RebuildIndexDict();
        }

        /// <summary>
        /// Called when serializing an object using a formatter
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // An array of short as a compact way of sending integers on the wire
            short[] I16arr = new short[AllInt16];
            // Casting to short silently truncates values outside -32768 to 32767; the reading
            // constructor widens them back as they are.
            I16arr[Ser_uS] = (short)m_UniqueStationID;
            I16arr[Ser_sI] = (short)m_StationID;
            I16arr[Ser_tW] = (short)m_WeekNumber;
            // The reader uses this count to know how many "SD" entries to read, so it must equal
            // the number written in the loop below.
            I16arr[Ser_sDc] = (short)m_SatelliteData.Count;
            // Field count in I16arr should match AllInt16

            info.AddValue("I16", I16arr, typeof(short[]));
            
            info.AddValue("sC", m_SenderConfiguration);

            double[] dou = new double[AllDouble];
            dou[Ser_tS] = m_ReceiveTime;
            dou[Ser_gO] = m_GpsGlonassTimeOffset;
            dou[Ser_cO] = m_ClockOffset;
            // Field count in dou should match AllDouble

            info.AddValue("Dou", dou, typeof(double[]));

            // AllBool must cover the highest Ser_ bool index plus one, otherwise the assignment
            // throws IndexOutOfRangeException.
            bool[] boo = new bool[AllBool];
            boo[Ser_cP] = m_GpsGloOffsetPresent;
            boo[Ser_aP] = m_AnotherFlagBytePresent;
            boo[Ser_rP] = m_RaimInfoPresent;
            // Written so the reader restores the same modified state.
            boo[Ser_bM] = m_SatBlockModified;
            // Field count in boo should match AllBool
            info.AddValue("Boo", boo, typeof(bool[]));

            info.AddValue("rI", m_RaimInfo);

            for (int i = 0; i < m_SatelliteData.Count; i++)
            {
                SatelliteData satData = (SatelliteData)m_SatelliteData[i];
                // Each block writes under its own prefix, which must match the "SD" plus index
                // keys the reading constructor asks for.
                satData.GetObjectData(info, "SD" + i);
            }
            // Written after the blocks and read back under the same "fD" prefix.
            m_FreqDescriptor.GetObjectData(info, "fD");
        }

        #endregion

        /// <summary>
        /// Used in object duplication -- ensures that cloning objects don't share the list of sat data blocks.
        /// Each satellite data block is cloned into the new list.
        /// </summary>
        /// <returns></returns>
        private ArrayList CopySatelliteData()
        {
            ArrayList satList = new ArrayList(24);
            foreach (SatelliteData sat in m_SatelliteData)
            {
                satList.Add(sat.Clone());
            }
            return satList;
        }

        #region ICloneable Members

        public object Clone()
        {
            ObservationData od = new ObservationData(this);
            return od;
        }

        #endregion
    }
}
