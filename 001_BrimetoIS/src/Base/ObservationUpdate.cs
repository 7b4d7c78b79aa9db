/*
 * Holds one observation snapshot, made of a receive time, a frequency/track descriptor and three
 * satellite lists (visible, tracked and raw data analysis), and controls its own serialized form
 * through ISerializable. GetObjectData flattens each list into name/value pairs under short keys
 * built from a prefix letter and indices, writing each list's length first. The serialization
 * constructor reads the same keys back in the same nesting to rebuild fresh objects. A change to a
 * key name, a stored type or a scale factor must be made in both methods the same way.
 * ContainsSatName searches one chosen list by satellite name.
 */
using System;
using System.Runtime.Serialization;
using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Summary description for ObservationUpdate.
	/// </summary>
	[Serializable]
	public class ObservationUpdate : ISerializable // this class is serialized as part of a mobservation update message
    {
        /// <summary>
        /// The attribute only affects field-by-field serialization; because the class implements
        /// ISerializable, what is sent is decided by GetObjectData and the serialization
        /// constructor.
        /// </summary>
        [NonSerialized]
        private VisibleSatellitesList m_SatellitesInView = new VisibleSatellitesList();
        [NonSerialized]
        private TrackedSatellitesList m_TrackedSatellites = new TrackedSatellitesList();
        [NonSerialized]
        private RawDataAnalysisList m_RawDataSatellites = new RawDataAnalysisList();
        [NonSerialized]
        private Messages.MaxFrequencyDescriptor m_FreqDescriptor = new Messages.MaxFrequencyDescriptor();
        /// <summary>
        /// Serialized as its RogueTime value under the key rT and rebuilt on read with the GPSTime
        /// constructor that takes that decimal.
        /// </summary>
        [NonSerialized]
        private GPSTime m_ReceiveTimeStamp;
        /// <summary>
        /// Receive Time Stamp in Rogue Time Format.
        /// </summary>
        public GPSTime ReceiveTimeStamp 
        {
            get { return(m_ReceiveTimeStamp); }
            set { m_ReceiveTimeStamp = value; }
        }
        /// <summary>
        /// The Satellites In View.
        /// </summary>
        public VisibleSatellitesList SatellitesInView
        {
            get { return(m_SatellitesInView); }
        }
        /// <summary>
        /// Gets no of sats in view.
        /// </summary>
        public int NumberOfSatsInView
        {
            // Counts are computed from the lists on each call, so they always match the current
            // list contents.
            get { return(m_SatellitesInView.Count); }
        }
        /// <summary>
        /// Gets the list of tracked satellites.
        /// </summary>
        public TrackedSatellitesList TrackedSatellites
        {
            get { return(m_TrackedSatellites); }
        }
        /// <summary>
        /// Gets Number Of Tracked Satellites
        /// </summary>
        public int NumberOfTrackedSats
        {
            get { return(m_TrackedSatellites.Count); }
        }
		/// <summary>
		/// Gets the RAW Data Satellites List.
		/// </summary>
		public RawDataAnalysisList RawDataSatellites
		{
			get { return(m_RawDataSatellites); } 
		}

		/// <summary>
		/// Returns the number of raw data satellites.
		/// </summary>
		public int NumberOfRawDataSatellites
		{
			get { return(m_RawDataSatellites.Count); }
		}
        /// <summary>
        /// Replaceable as a whole through the setter; serialization writes its
        /// AvailableFrequencyTypes list under lF and F{i}t/F{i}f.
        /// </summary>
        public Messages.MaxFrequencyDescriptor FreqDescriptor 
        { 
            get { return m_FreqDescriptor; }
            set { m_FreqDescriptor = value; }
        }

        /// <summary>
        /// Leaves the lists and descriptor at their field initializers, so a new instance starts
        /// with empty lists and a default descriptor.
        /// </summary>
        public ObservationUpdate()
        {
        }

        /// <summary>
        /// Runs after the field initializers, then replaces every list and the descriptor with new
        /// ones filled from the stream. Each section first reads a length key (lF, lV, lT, lR) and
        /// then loops that many times over indexed keys; a missing key makes the SerializationInfo
        /// getter throw, so the writer must have produced every key read here.
        /// </summary>
        public ObservationUpdate(SerializationInfo info, StreamingContext context)
        {
            // Get ReceiveTimeStamp
            m_ReceiveTimeStamp = new GPSTime( info.GetDecimal( "rT") ); // can also check for existance, since previous versions may not have it.

            // Get max list of frequency types and track types
            // keep this in front of sat in view same time, because sat's in view might have same time as previous sats and then the 
            // comparison fails
            m_FreqDescriptor = new Messages.MaxFrequencyDescriptor();

            // Read as Int16 because GetObjectData writes this length as a short.
            int lengthOfList = info.GetInt16( "lF");

            // Entries are added in written order; track and frequency types come back as shorts
            // and are cast to their enums.
            for( int i = 0; i < lengthOfList; i++ ) 
            {
                Brimeto.IS.Base.GNSS.FrequencyAndTrackType freqType = new Brimeto.IS.Base.GNSS.FrequencyAndTrackType();
                // Keys for the i-th entry are F{i}t and F{i}f, e.g. F0t and F0f for the first.
                string fCounter = "F" + Convert.ToString(i);
                freqType.trType = (Brimeto.IS.Base.GNSS.TrackType) info.GetInt16( fCounter + "t");
                freqType.frType = (Brimeto.IS.Base.GNSS.FrequencyType) info.GetInt16( fCounter + "f");
                m_FreqDescriptor.AvailableFrequencyTypes.Add( freqType );
            }

            // create the SatellitesInView
            m_SatellitesInView = new VisibleSatellitesList();
            
            // set in counter
            lengthOfList = info.GetInt16( "lV");
            
            // Name and trajectory go into the VisibleSatelliteData constructor because they have
            // no setters; the health flags and angles are assigned afterwards.
            for( int i = 0; i < lengthOfList; i++ ) 
            {
                // pass VISIBLE.[l]s (0 < l < info.GetInt) and VISIBLE.[l]t for serial.
                VisibleSatelliteData vData = new VisibleSatelliteData(
                    info.GetString( "V" + Convert.ToString(i) + "s"),
                    (Trajectory) info.GetInt16( "V" + Convert.ToString(i) + "t") );

                vData.EphemerisHealth = info.GetBoolean( "V" + Convert.ToString(i) + "eH");
                // Elevation and azimuth travel as whole tenths in a short; dividing by 10.0
                // restores one decimal, e.g. a stored 453 becomes 45.3.
                vData.Elevation = info.GetInt16("V" + Convert.ToString(i) + "e") / (double)10;
                vData.Azimuth = info.GetInt16("V" + Convert.ToString(i) + "a") / (double)10;
                vData.AlmanacHealth = info.GetBoolean( "V" + Convert.ToString(i) + "aH");

                m_SatellitesInView.Add( vData);
            }

            // TRACKED = Tracked satellites
            // create the Tracked Satellites Frequency Updates.
            m_TrackedSatellites = new TrackedSatellitesList();
            
            // set in counter
            lengthOfList = (int) info.GetInt16("lT");
            
            // Each tracked satellite has its own nested frequency list whose keys combine both
            // indices, e.g. the second frequency of the fourth satellite uses the prefix T3F1.
            for( int i = 0; i < lengthOfList; i++ ) 
            {
                // pass TRACKED.[l]s (0 < l < info.GetInt) for serial.
                TrackedSatelliteData tData = new TrackedSatelliteData( info.GetString( "T" + Convert.ToString(i) + "s"));

                // set in counter
                Int32 tSatLengthOfList = info.GetInt32( "T" + Convert.ToString(i) + "fL");

                for( int j = 0; j < tSatLengthOfList; j++ ) 
                {
                    // pass F.[l]snr, F.[l]llC and F.[l]il
                    string sCounter = "T" + Convert.ToString(i) + "F" + Convert.ToString(j);
                    FrequencyUpdate fData = new FrequencyUpdate();

                    //FrequencyAndTrackType
                    fData.NoLLICounter = info.GetInt32(sCounter + "l");
                    // Same tenths scaling as elevation, e.g. a stored 425 becomes an Snr of 42.5.
                    fData.Snr = (float)(info.GetInt16(sCounter + "s") / (double)10);
                    FrequencyAndTrackType freqAndTrackType = new FrequencyAndTrackType();
                    freqAndTrackType.frType = (FrequencyType) info.GetInt16( sCounter + "f");
                    freqAndTrackType.trType = (TrackType) info.GetInt16( sCounter + "t");
                    fData.FreqAndTrackType = freqAndTrackType;

                    tData.FrequencyBlock.Add(fData);
                }
                // Added only after all its frequencies are read, so the tracked list never holds a
                // partly built satellite.
                m_TrackedSatellites.Add(tData);
            }
            
            // RAW On
            // create the Raw Data Satellites Frequency Updates.
            m_RawDataSatellites = new RawDataAnalysisList();
			// The length was written as a short; GetInt32 converts it to int on read.
			int rawDataCount = info.GetInt32("lR");
            for( int i = 0; i < rawDataCount; i++ ) 
            {
                RawDataAnalysisData rData = new RawDataAnalysisData();
                string rCounter = "R" + Convert.ToString(i);

                // pass RAW.[l]t(gpstime), RAW.[l]s (name), RAW.[l]bD, RAW.[l]bC, RAW.[l]cC, RAW.[l]oS (timespan)...
                rData.TrackedSince = new GPSTime(
                    info.GetDecimal( rCounter + "t") );

                rData.SatName = info.GetString( rCounter + "s");
                rData.BadData = info.GetBoolean( rCounter + "bD");
                rData.BadDataCounter = info.GetUInt32( rCounter + "bC");
                rData.CycleSlipsCounter = info.GetUInt32( rCounter + "cC");
                // Rebuilt from its tick count, as written under oS, so the span comes back
                // exactly.
                rData.DataOkSince = new TimeSpan(
                    info.GetInt64( rCounter + "oS") );

                // Each BitArray is sent as its length under an l-prefixed key followed by one
                // Boolean per bit; the array is sized from that length first and the loop runs to
                // its Count, e.g. lA = 3 reads A0, A1 and A2.
                rData.AnalysisResult = new System.Collections.BitArray( info.GetInt16( rCounter + "lA"));
                for( int j = 0; j < rData.AnalysisResult.Count; j++)
                    rData.AnalysisResult[j] = info.GetBoolean( rCounter + "A" + Convert.ToString(j) );

                rData.AnalysisEpochResult = new System.Collections.BitArray( info.GetInt16( rCounter + "lE"));
                for( int j = 0; j < rData.AnalysisEpochResult.Count; j++) 
                    rData.AnalysisEpochResult[j] = info.GetBoolean( rCounter + "E" + Convert.ToString(j) );

                // Number of RawDataAnalysisBandData entries for this raw satellite, written under
                // R{i}lB.
                Int16 itemCount = info.GetInt16( rCounter + "lB");

                // Band entries nest a third index, e.g. code flag 2 of band 1 of raw entry 0 is
                // stored under R0B1C2.
                rData.AnalysisBandResult = new System.Collections.Generic.List<RawDataAnalysisBandData>();
                for( int j = 0; j < itemCount; j++)
                {
                    RawDataAnalysisBandData analBandDat = new RawDataAnalysisBandData();
                    string bCounter = rCounter + "B" + Convert.ToString(j);

                    analBandDat.FreqType = (FrequencyType)info.GetInt16( bCounter + "f");
                    analBandDat.CodeType = (TrackType)info.GetInt16( bCounter + "t");

                    analBandDat.CodeFlags = new System.Collections.BitArray( info.GetInt16( bCounter + "lC"));
                    for( int k = 0; k < analBandDat.CodeFlags.Count; k++)
                        analBandDat.CodeFlags[k] = info.GetBoolean( bCounter + "C" + Convert.ToString(k) );

                    analBandDat.PhaseFlags = new System.Collections.BitArray( info.GetInt16( bCounter + "lP"));
                    for( int k = 0; k < analBandDat.PhaseFlags.Count; k++)
                        analBandDat.PhaseFlags[k] = info.GetBoolean( bCounter + "P" + Convert.ToString(k) );

                    rData.AnalysisBandResult.Add( analBandDat );
                }

                m_RawDataSatellites.Add(rData);
            }
        }

        /// <summary>
        /// Writes every value under the key the serialization constructor expects. Counts and most
        /// enum values are cast to short, and doubles are multiplied by 10 and cast to short, which
        /// truncates toward zero, so 45.37 is stored as 453 and read back as 45.3.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Serialize ReceiveTimeStamp
            info.AddValue("rT", m_ReceiveTimeStamp.RogueTime);

            // Serialize max list of frequency types and track types
            // The list length
            info.AddValue( "lF", (short) m_FreqDescriptor.AvailableFrequencyTypes.Count );
            // The F, V, T and R prefixes keep the four lists' keys apart, so the same index can
            // appear in each without collision.
            for( int i = 0; i < m_FreqDescriptor.AvailableFrequencyTypes.Count; i++ )
            {
                Brimeto.IS.Base.GNSS.FrequencyAndTrackType freqType = m_FreqDescriptor.AvailableFrequencyTypes[i];
                string fCounter = "F" + Convert.ToString(i);
                info.AddValue( fCounter + "t", (short) freqType.trType );
                info.AddValue( fCounter + "f", (short) freqType.frType );
            }
 
            // Serialize VisibleSatellites
            // The list length
            info.AddValue( "lV", (short) m_SatellitesInView.Count );
            // Items are cast to VisibleSatelliteData, so the visible list must hold only that type
            // for this loop to run.
            for( int i = 0; i < m_SatellitesInView.Count; i++ )
            {
                // pass VISIBLE.[l]s (0 < s < Count) and VISIBLE.[l]t for serial.
                VisibleSatelliteData visData = (VisibleSatelliteData) m_SatellitesInView[i];
                string vCounter = "V" + Convert.ToString(i);
                info.AddValue( vCounter + "e", (short) (visData.Elevation * 10) );
                info.AddValue( vCounter + "a", (short) (visData.Azimuth * 10) );
                info.AddValue( vCounter + "eH", visData.EphemerisHealth );
                info.AddValue( vCounter + "aH", visData.AlmanacHealth);
                info.AddValue( vCounter + "t", (short) visData.CurrentTrajectory );
                info.AddValue( vCounter + "s", visData.SatName );
            }

            // Serialize TrackedSatellites
            // The list length
            info.AddValue( "lT", (short) m_TrackedSatellites.Count );
            // Each item is cast to TrackedSatelliteData; the satellite name goes under T{i}s and
            // its frequency list length under T{i}fL before the per-frequency keys.
            for( int i = 0; i < m_TrackedSatellites.Count; i++ )
            {
                // pass TRACKED.[l]s (0 < l < info.GetInt) for serial.
                TrackedSatelliteData trackData = (TrackedSatelliteData) m_TrackedSatellites[i];
                string tCounter = "T" + Convert.ToString(i);
                info.AddValue( tCounter + "s", trackData.SatName );

                // The list length
                info.AddValue( tCounter + "fL", (short) trackData.FrequencyBlock.Count );
                for( int j = 0; j < trackData.FrequencyBlock.Count; j++ )
                {
                    // pass F.[l]snr, F.[l]llC and F.[l]il
                    string sCounter = tCounter + "F" + Convert.ToString(j);
                    // Entries are cast to the concrete FrequencyUpdate, so every item in a
                    // FrequencyBlock must be that class or a subclass, or the cast throws
                    // InvalidCastException.
                    FrequencyUpdate freqData = (FrequencyUpdate) trackData.FrequencyBlock[j];
                    info.AddValue( sCounter + "l", freqData.NoLLICounter );
                    info.AddValue( sCounter + "s", (short) (freqData.Snr * 10) );
                    info.AddValue( sCounter + "f", (short) freqData.FreqAndTrackType.frType );
                    info.AddValue( sCounter + "t", (short) freqData.FreqAndTrackType.trType );
                }
            }

            // Serialize PreProcessedData
            // The list length
            info.AddValue( "lR", (short) m_RawDataSatellites.Count );
            // Each raw entry writes its scalar fields, then two BitArrays, then a band list whose
            // entries carry two more BitArrays each.
            for( int i = 0; i < m_RawDataSatellites.Count; i++ )
            {
                RawDataAnalysisData data = m_RawDataSatellites[i];
                string rCounter = "R" + Convert.ToString(i);
                info.AddValue( rCounter + "t", data.TrackedSince.RogueTime );
                info.AddValue( rCounter + "s", data.SatName );
                info.AddValue( rCounter + "bD", data.BadData );
                info.AddValue( rCounter + "bC", data.BadDataCounter );
                info.AddValue( rCounter + "cC", data.CycleSlipsCounter );
                info.AddValue( rCounter + "oS", data.DataOkSince.Ticks );

                info.AddValue( rCounter + "lA", (short) data.AnalysisResult.Count );
                for( int j = 0; j < data.AnalysisResult.Count; j++)
                    info.AddValue( rCounter + "A" + Convert.ToString(j), data.AnalysisResult[j] );

                info.AddValue( rCounter + "lE", (short) data.AnalysisEpochResult.Count );
                for( int j = 0; j < data.AnalysisEpochResult.Count; j++) 
                    info.AddValue( rCounter + "E" + Convert.ToString(j), data.AnalysisEpochResult[j] );

                // Add list of bands
                info.AddValue( rCounter + "lB", (short) data.AnalysisBandResult.Count );
                for( int j = 0; j < data.AnalysisBandResult.Count; j++)
                {
                    RawDataAnalysisBandData bandData = data.AnalysisBandResult[j];
                    string bCounter = rCounter + "B" + Convert.ToString(j);

                    info.AddValue( bCounter + "f", bandData.FreqType );
                    info.AddValue( bCounter + "t", bandData.CodeType );

                    info.AddValue( bCounter + "lC", (short) bandData.CodeFlags.Count );
                    for( int k = 0; k < bandData.CodeFlags.Count; k++)
                        info.AddValue( bCounter + "C" + Convert.ToString(k), bandData.CodeFlags[k] );

                    info.AddValue( bCounter + "lP", (short) bandData.PhaseFlags.Count );
                    for( int k = 0; k < bandData.PhaseFlags.Count; k++)
                        info.AddValue( bCounter + "P" + Convert.ToString(k), bandData.PhaseFlags[k] );
                }
            }
        }

        #region Other Methods

        /// <summary>
        /// Method to check if the name is present in the satellite list.
        /// </summary>
        /// <param name="satName">Name of the Satellite.</param>
        /// <param name="dataType">The satellite list to search.</param>
        /// <returns>True if present, false if not present.</returns>
        public bool ContainsSatName( string satName, ObsDataType dataType)
        {
            // A dataType matching none of the three cases leaves this null, and the method returns
            // false.
            System.Collections.CollectionBase data = null;
            switch( dataType)
            {
                case ObsDataType.TRACKED:
                    data = m_TrackedSatellites;
                    break;
                case ObsDataType.VISIBLE:
                    data = m_SatellitesInView;
                    break;
                case ObsDataType.PREPROCESSED:
                    data = m_RawDataSatellites;
                    break;
            }
	        
            if( data == null || data.Count == 0)
                return false;

            // The foreach casts every element to ISatelliteData; the match is an exact,
            // case-sensitive string comparison and returns on the first hit.
            foreach( ISatelliteData satData in data)
            {
		        if( satData.SatName == satName)
			        return true;
	        }
	        return false;
        }

        #endregion Other Methods
    }
}
