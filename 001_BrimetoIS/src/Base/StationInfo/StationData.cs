/*
 * Holds the data of one measuring station: its identity, antenna, receiver and RINEX header
 * details, and an original position that may carry velocities. The public properties compare the
 * new value with the stored one and usually report changes through SetModified, while the Set*
 * methods assign directly without that call. The original position is moved to a reference time by
 * CalculateAndAdaptVelocityOffset and stored as the position on the selected plate. The rotation
 * helpers build a local frame from the current antenna ground point. GetChangeType sorts
 * differences between two instances into bit flags, and Write, Read and CopyFrom move the state to
 * or from property keys or another instance.
 */
namespace Brimeto.IS.Base.StationInfo
{
	using System;
    using System.Globalization;

	using Brimeto.IS.Base.Properties;
	using Brimeto.IS.Logging;
    using Brimeto.Geodetic.Math;

    [Serializable()]
	public class StationData : PropertiesBase
	{
		#region Region enumerations

		/// <summary>
		/// CurrentType decides what Write stores: only Receiver writes the position, antenna and
		/// receiver entries.
		/// </summary>
		[Serializable()]
		public enum StationType { Receiver, Totalstation };

		#endregion

		#region Region change types

		/// <summary>
		/// Bit flags that GetChangeType ORs together, so differences in two groups give a combined
		/// value, e.g. CHANGE_POSITION | CHANGE_RECEIVER = 0x06.
		/// </summary>
		public const int NO_CHANGE = 0x00;
		public const int CHANGE_DISPLAY = 0x01;
		public const int CHANGE_RECEIVER = 0x02;
		public const int CHANGE_POSITION = 0x04;

		#endregion

		#region Region constants

		/// <summary>
		/// Prefix of the base-object Name. UniqueID, SetUniqueID and OutsideTheGeofence set Name to
		/// this text, a dot and the unique id, e.g. "Station Data.7" for id 7.
		/// </summary>
		public const string		STATION_DATA = "Station Data";

		#endregion

		#region Region variables

		#region Station variables

		/// <summary>
		/// Fields tagged with Property2Database carry the DAL data type they map to. Untagged
		/// fields such as m_UniqueID, the serial numbers and the offsets have no such tag.
		/// </summary>
		[Property2Database(DALDataTypes.Int32, NotNull = true, Index = false)]
		protected int			m_StationId = -1;
		[Property2Database(DALDataTypes.StringMax255)]
		protected string		m_StationName = String.Empty;
		[Property2Database(DALDataTypes.StringMax20)]
		protected string		m_StationCode = String.Empty;
		[Property2Database(DALDataTypes.StringMax255)]
		protected string	    m_MyOwnAgency = String.Empty;
		[Property2Database(DALDataTypes.StringMax255)]
		protected string	    m_MyOwnObserver = String.Empty;
		/// <summary>
		/// Separate from m_StationId: this value forms the Name suffix, and GetChangeType compares
		/// it in the group that sets CHANGE_POSITION.
		/// </summary>
		private int			m_UniqueID = -1;
        /// <summary>
        /// Source of every plate calculation. The coordinate setters change this object in place,
        /// so a reference obtained from OriginalPosition sees those changes.
        /// </summary>
        [Property2Database(DALDataTypes.ByteArray, Recursive = true)]
        private Position        m_OriginalPosition = new Position();

		#endregion

		#region Antenna variables

		private int			m_AntennaType = 185;
		[Property2Database(DALDataTypes.StringMax255)]
		private string		m_AntennaManufacturer = String.Empty;
		[Property2Database(DALDataTypes.StringMax255)]
		private string		m_AntennaName = String.Empty;
		private string		m_AntennaCharCode = String.Empty;
		private string		m_AntennaSerialNr = String.Empty;
		private string		m_AntennaRinexName = String.Empty;
		[Property2Database(DALDataTypes.StringMax255)]
		private string		m_AntennaHeightMeasurementMethod = String.Empty;
		[Property2Database(DALDataTypes.Double)]
		private double		m_InstrumentHeight;
        /// <summary>
        /// Together with m_OffsetArpToApc this gives OffsetGroundPointToARP. Neither offset is
        /// written by Write or compared in GetChangeType, but CopyFrom copies both.
        /// </summary>
        private double      m_OffsetGroundPointToAPC;
		/// <summary>
        /// Distance between the ARP (Antenna Reference Point) and the APC (Antenna Phase Center)
		/// </summary>
		private double		m_OffsetArpToApc;
        private int         m_AntennaHeightMeasurementIndex;
		#endregion
		
		#region Receiver variables

        private int         m_ReceiverType = 45;
		[Property2Database(DALDataTypes.StringMax255)]
		private string		m_ReceiverName = String.Empty;
		[Property2Database(DALDataTypes.StringMax255)]
		private string		m_ReceiverManufacturer = String.Empty;
        private int         m_ReceiverManufacturerID;
		private string		m_ReceiverSerialNr = String.Empty;
		private string		m_ReceiverFirmwareVer = String.Empty;
		/// <summary>
		/// Always has at least three entries. Every reallocation uses Math.Max(length, 3), and the
		/// other paths reuse the existing array, so RinexComment1 to RinexComment3 can index 0, 1
		/// and 2 directly.
		/// </summary>
		private string[]	m_RinexComment = new string[] { "", "", "" };

        private bool m_OutsideTheGeofence = false;


        #endregion

        #region Rotation variables
        /// <summary>
        /// Built lazily by CreateRotation on first use. It is NonSerialized and CopyFrom does not
        /// copy it, so deserialized or copied instances start with null and build their own.
        /// </summary>
        [NonSerialized]
        private Brimeto.Geodetic.Math.RotateToLocalSystem m_Rotation;
        #endregion
        #endregion

    

        #region Region properties

        StationType m_CurrentType;
		/// <summary>
		/// Has only a protected setter; CopyFrom copies it and Write branches on it. The default is
		/// Receiver because it is the first enum member.
		/// </summary>
		public StationType CurrentType
		{
			get { return m_CurrentType; }
			protected set { m_CurrentType = value; }
		}

		public int StationId
		{
			get { return m_StationId; }
		    set
		    {
		        // The setter calls SetModified only when the value really differs, so assigning
		        // the same value again does not mark the object modified; most string properties
		        // below follow this pattern.
		        if (m_StationId != value)
		        {
		            m_StationId = value;
		            SetModified();
		        }
		    }
		}

		public string StationName
		{
			get { return m_StationName; }
		    set
		    {
		        if (m_StationName != value)
		        {
		            m_StationName = value;
		            SetModified();
		        }
		    }
		}

		public string StationCode
		{
			get { return m_StationCode; }
		    set
		    {
		        // The new code is stored first and then normalised by ExtractStationCode: an empty
		        // value is replaced by the station name, and the result is cut or padded to four
		        // characters, so reading StationCode back can differ from what was assigned.
		        if (m_StationCode != value)
		        {
		            m_StationCode = value;
		            ExtractStationCode(m_StationName);
		            SetModified();
		        }
		    }
		}

        /// <summary>
        /// determin staioncode from stationname
        /// </summary>
        /// <param name="stationName"></param>
        private void ExtractStationCode(string stationName)
        {            
            // station code
            if (m_StationCode == "")
            {
                // An empty code falls back to the given name, e.g. "Wettzell" here and "Wett"
                // after the cut below.
                m_StationCode = stationName;
            }
            // Codes are forced to exactly four characters; longer ones keep only their first four.
            if (m_StationCode.Length > 4)
            {
                m_StationCode = m_StationCode.Remove(4);
            }
            // Shorter ones are padded on the right with underscores, e.g. "AB" becomes "AB__", and
            // an empty code with an empty name becomes "____".
            if (m_StationCode.Length < 4)
            {
                m_StationCode = m_StationCode.PadRight(4, '_');
            }           
        }


		public string MyOwnAgency 
		{
			get { return m_MyOwnAgency; }
			set
			{
				if (value != m_MyOwnAgency)
				{
					m_MyOwnAgency = value;
					SetModified();
				}
			}
		}

		public string MyOwnObserver
		{
			get { return m_MyOwnObserver; }
			set
			{
				if (m_MyOwnObserver != value)
				{
					m_MyOwnObserver = value;
					SetModified();
				}
			}
		}


		
		public string AntennaManufacturer
		{
			get { return m_AntennaManufacturer; }
			set
			{
				if (m_AntennaManufacturer != value)
				{
					m_AntennaManufacturer = value;
					SetModified();
				}
			}
		}

		public string AntennaName
		{
			get { return m_AntennaName; }
		    set
		    {
		        if (m_AntennaName != value)
		        {
		            m_AntennaName = value;
		            SetModified();
		        }
		    }
		}

        public int AntennaType
        {
            get { return m_AntennaType; }
            // No SetModified call here. The same holds for AntennaCharCode, AntennaSerialNr,
            // AntennaRinexName, AntennaHeightMeasurementIndex, ReceiverType,
            // ReceiverManufacturerID, ReceiverSerialNr and ReceiverFirmwareVer. GetChangeType
            // still detects changes to all of them.
            set { m_AntennaType = value; }
        }

		public string AntennaCharCode
		{
			get { return m_AntennaCharCode; }
			set { m_AntennaCharCode = value; }
		}

		public string AntennaSerialNr
		{
			get { return m_AntennaSerialNr; }
			set
			{
				if (m_AntennaSerialNr != value)
				{
					m_AntennaSerialNr = value;
				}
			}
		}

		public string AntennaRinexName
		{
			get { return m_AntennaRinexName; }
			set
			{
				if (m_AntennaRinexName != value)
				{
					m_AntennaRinexName = value;
				}
			}
		}

        public bool AntennaNameResolved
        {
            get
            {
                // Only String.Empty counts as unresolved, so a null name also yields true; the two
                // other *Resolved properties use the same test.
                if (m_AntennaName == String.Empty)
                    return false;
                else
                    return true;
            }
        }

        public bool AntennaHeightMeasurementMethodResolved
        {
            get
            {
                if (AntennaHeightMeasurementMethod == String.Empty)
                    return false;
                else
                    return true;
            }
        }

		public string AntennaHeightMeasurementMethod
		{
			get { return m_AntennaHeightMeasurementMethod; }
			set
			{
				if (m_AntennaHeightMeasurementMethod != value)
				{
					m_AntennaHeightMeasurementMethod = value;
					SetModified();
				}
			}
		}

        public int AntennaHeightMeasurementIndex
        {
            get { return m_AntennaHeightMeasurementIndex; }
            set { m_AntennaHeightMeasurementIndex = value; }
        }

        public bool ReceiverNameResolved
        {
            get
            {
                if (m_ReceiverName == String.Empty)
                    return false;
                else
                    return true;
            }
        }

		public string ReceiverName
		{
			get { return m_ReceiverName; }
		    set
		    {
		        if (m_ReceiverName != value)
		        {
		            m_ReceiverName = value;
		            SetModified();
		        }
		    }
		}

        public int ReceiverType
        {
            get { return m_ReceiverType; }
            set
            {
                if (m_ReceiverType != value)
                {
                    m_ReceiverType = value;
                }
            }
        }

		public string ReceiverManufacturer
		{
			get { return m_ReceiverManufacturer; }
			set
			{
				if (m_ReceiverManufacturer != value)
				{
					m_ReceiverManufacturer = value;
					SetModified();
				}
			}
		}

        public int ReceiverManufacturerID
        {
            get { return m_ReceiverManufacturerID; }
            set
            {
                if (m_ReceiverManufacturerID != value)
                {
                    m_ReceiverManufacturerID = value;
                }
            }
        }

		public string ReceiverSerialNr
		{
			get { return m_ReceiverSerialNr; }
			set
			{
			    if (m_ReceiverSerialNr != value)
			    {
			        m_ReceiverSerialNr = value;
			    }
			}
		}

		public string ReceiverFirmwareVer
		{
			get { return m_ReceiverFirmwareVer; }
			set
			{
				if (m_ReceiverFirmwareVer != value)
				{
					m_ReceiverFirmwareVer = value;
				}
			}
		}

		public string[] RinexComment
		{
			// Returns the internal array itself, so writing to its elements bypasses the
			// comparison and SetModified.
			get { return m_RinexComment; }
			set
			{
				// Compared element by element through ArraysEqualByValue, so assigning an equal
				// array with a different reference does nothing.
				if (!ArraysEqualByValue(m_RinexComment, value))
				{
					// A fresh array with at least three slots is filled and nulls are turned into
					// "", e.g. {"a", null} becomes {"a", "", ""}.
					m_RinexComment = new string[Math.Max (value.Length, 3)];
					value.CopyTo (m_RinexComment, 0);
					for (int Index = 0; Index < m_RinexComment.Length; Index++)
					{
						if (m_RinexComment[Index] == null)
							m_RinexComment[Index] = "";
					}

					SetModified();
				}
			}
		}
		
		public string RinexComment1
		{
			// Safe to index because m_RinexComment never has fewer than three entries.
			get { return m_RinexComment[0]; }
			set
			{
				ChangeRinexComment(0, value);
			}
		}
		public string RinexComment2
		{
			get { return m_RinexComment[1]; }
			set
			{
				ChangeRinexComment(1, value);
			}
		}
		public string RinexComment3
		{
			get { return m_RinexComment[2]; }
			set
			{
				ChangeRinexComment(2, value);
			}
		}

		private void ChangeRinexComment(int index, string value)
		{
				if (m_RinexComment[index] != value)
				{
					m_RinexComment[index] = value;

					// A null value is stored as "", so the array never holds null after this call.
					if (m_RinexComment[index] == null)
						m_RinexComment[index] = "";

					SetModified();
				}
		}

		#endregion


		#region Position variables

        public Position OriginalPosition
        {
            get { return m_OriginalPosition; }
            set
            {
                // The casts to object force a reference comparison. Re-assigning the same instance
                // after changing it therefore neither recalculates nor marks the object modified.
                // A new instance is immediately moved to the stored reference time.
                if ((object)m_OriginalPosition != (object)value)
                {
                    m_OriginalPosition = value;
                    CalculateCurrentPosOnPlate(m_CurrentReferenceTime);
                    SetModified();
                }
            }
        }
        public double OriginalPositionXCoordinate
        {
            get { return m_OriginalPosition.XCoordinate; }
            set 
            {
                // The single-coordinate setters do not compare. They always recalculate the plate
                // position and call SetModified.
                m_OriginalPosition.XCoordinate = value;
                CalculateCurrentPosOnPlate(m_CurrentReferenceTime);
                SetModified(); 
            }
        }
        public double OriginalPositionYCoordinate
        {
            get { return m_OriginalPosition.YCoordinate; }
            set 
            {
                m_OriginalPosition.YCoordinate = value;
                CalculateCurrentPosOnPlate(m_CurrentReferenceTime);
                SetModified(); 
            }
        }
        public double OriginalPositionZCoordinate
        {
            get { return m_OriginalPosition.ZCoordinate; }
            set 
            {
                m_OriginalPosition.ZCoordinate = value;
                CalculateCurrentPosOnPlate(m_CurrentReferenceTime);
                SetModified(); 
            }
        }

        public double[] OriginalPositionXYZCoordinate
        {
            get
            {
                // Returns a new array, so writing into it does not change the position.
                double[] tmpPosition = new double[3];
                tmpPosition[0] = m_OriginalPosition.XCoordinate;
                tmpPosition[1] = m_OriginalPosition.YCoordinate;
                tmpPosition[2] = m_OriginalPosition.ZCoordinate;
                return tmpPosition;
            }
            set 
            {
                // Reads indices 0 to 2, so value needs at least three elements.
                m_OriginalPosition.XCoordinate = value[0];
                m_OriginalPosition.YCoordinate = value[1];
                m_OriginalPosition.ZCoordinate = value[2];
                CalculateCurrentPosOnPlate(m_CurrentReferenceTime);
                SetModified(); 
            }
        }

        public bool OriginalPositionChanged
        {
            // Write-only. The assigned value is ignored, and any assignment just calls
            // SetModified.
            set { SetModified(); }
        }

		/// <summary>
		/// Instrument height in meters
		/// </summary>
		public double InstrumentHeight
		{
			get { return m_InstrumentHeight; }
			set
			{
				if(m_InstrumentHeight != value)
				{
					m_InstrumentHeight = value;
					SetModified();
				}
			}
		}

        public double OffsetGroundPointToAPC
        {
            get { return m_OffsetGroundPointToAPC; }
            set { m_OffsetGroundPointToAPC = value; }
        }

        public double OffsetArpToApc
        {
            get { return m_OffsetArpToApc; }
            set { m_OffsetArpToApc = value; }
        }

        public double OffsetGroundPointToARP
        {
            // Derived, not stored: ground-to-APC offset minus ARP-to-APC distance, e.g. 1.600 −
            // 0.065 = 1.535.
            get { return m_OffsetGroundPointToAPC - m_OffsetArpToApc; }
        }


        /// <summary>
        /// xyz coordinate of the antenna reference point (ARP)
        /// </summary>
        public CoordinateValues ITRFCurrentARP
        {
            get { return m_ITRFCurrentARP; }
            set { m_ITRFCurrentARP = value; }
        }

        /// <summary>
        /// xyz coordinate of the antenna ground point (AGP)
        /// </summary>
        public CoordinateValues ITRFCurrentAGP
        {
            get { return m_ITRFCurrentAGP; }
            // Stores the given reference. Once CreateRotation has run, a new ground point here
            // does not rebuild m_Rotation.
            set { m_ITRFCurrentAGP = value; }
        }

        public Vector OffsetToInput
        {
            get
            {
                Vector offsetToInput;
                double[] components = new double[3];
                // Each component is ground point minus plate position, e.g. X 100.5 − 100.2 = 0.3.
                // The plate position is only as current as the last CalculateCurrentPosOnPlate
                // call.
                components[0] = m_ITRFCurrentAGP[0] - m_CurrentPosOnSelectedPlate[0];
                components[1] = m_ITRFCurrentAGP[1] - m_CurrentPosOnSelectedPlate[1];
                components[2] = m_ITRFCurrentAGP[2] - m_CurrentPosOnSelectedPlate[2];
                offsetToInput = new Vector(components);
                return offsetToInput;
            }
        }

        public Vector OffsetDueToVelocities
        {
            get
            {
                Vector offsetDueToVel;
                double[] components = new double[3];
                // Without velocities the result is a zero vector, because the fresh components
                // array starts at 0.0.
                if (m_OriginalPosition.HasVelocities)
                {
                    components[0] = m_CurrentPosOnSelectedPlate[0] - m_OriginalPosition.XCoordinate;
                    components[1] = m_CurrentPosOnSelectedPlate[1] - m_OriginalPosition.YCoordinate;
                    components[2] = m_CurrentPosOnSelectedPlate[2] - m_OriginalPosition.ZCoordinate;
                    offsetDueToVel = new Vector(components);
                    return offsetDueToVel;
                }
                else
                {
                    offsetDueToVel = new Vector(components);
                    return offsetDueToVel;
                }
            }
        }

        public CoordinateValues CurrentPosOnSelectedPlate
        {
            get { return m_CurrentPosOnSelectedPlate; }
        }

        public int UniqueID
        {
            get { return m_UniqueID; }
            set 
            { 
                m_UniqueID = value;
                Name = STATION_DATA + '.' + m_UniqueID.ToString ();
            }
        }

        public bool OutsideTheGeofence
        {
            get { return m_OutsideTheGeofence; }
            set
            {
                // Setting the flag also rewrites Name from the current unique id. GetChangeType
                // counts the flag in the CHANGE_POSITION group.
                m_OutsideTheGeofence = value;
                Name = STATION_DATA + '.' + m_UniqueID.ToString();
            }
        }
        #region variables

        private CoordinateValues	m_CurrentPosOnSelectedPlate = new CoordinateValues();
        /// <summary>
        /// Starts as DateTime.MinValue. The setter-triggered recalculations use this time until
        /// CalculateCurrentPosOnPlate supplies another.
        /// </summary>
        private DateTime            m_CurrentReferenceTime = new DateTime ();
        private CoordinateValues m_ITRFCurrentAGP = new CoordinateValues();
        private CoordinateValues m_ITRFCurrentARP = new CoordinateValues();
        #endregion

        #endregion

        #region Region public methods

		public void SetStationId(int stationId)
		{
            // This and the other Set* methods assign without a change check and without calling
            // SetModified.
            m_StationId = stationId;
        }

		public void SetStationName(string stationName)
		{
            m_StationName = stationName;
		}
		public void SetStationCode(string stationCode)
        {
			// Normalises the code like the StationCode property, including the fallback to the
			// station name and the four-character rule, but without SetModified.
			if (m_StationCode != stationCode)
			{
				m_StationCode = stationCode;
				ExtractStationCode (m_StationName);
			}
        }
        
		public void SetAgency (string agency)
		{
            m_MyOwnAgency = agency;
		}

		public void SetAntennaManufacturer(string antennaManufacturer)
		{
			m_AntennaManufacturer = antennaManufacturer;
		}

		public void SetAntennaName (string antennaName)
		{
			m_AntennaName = antennaName;
		}
        public void SetAntennaType (int antennaType)
        {
            m_AntennaType = antennaType;
        }
		public void SetAntennaCharCode (string antennaCharCode)
		{
            m_AntennaCharCode = antennaCharCode;
		}

		public void SetAntennaSerialNr (string antennaSerialNr)
		{
			m_AntennaSerialNr = antennaSerialNr;
		}

		public void SetAntennaRinexName (string antennaRinexName)
		{
            m_AntennaRinexName = antennaRinexName;
		}

		public void SetAntennaHeightMeasurementMethod (string antennaHeightMeasurementMethod)
		{
			m_AntennaHeightMeasurementMethod = antennaHeightMeasurementMethod;
		}

        public void SetAntennaHeightMeasurementIndex(int antennaHeightMeasurementIndex)
		{
			m_AntennaHeightMeasurementIndex = antennaHeightMeasurementIndex;
		}

		public void SetReceiverName (string receiverName)
		{
            m_ReceiverName = receiverName;
		}

        public void SetReceiverType(int receiverType)
        {
            m_ReceiverType = receiverType;
        }

		public void SetReceiverManufacturer (string receiverManufacturer)
		{
			m_ReceiverManufacturer = receiverManufacturer;
		}

		public void SetReceiverSerialNr (string receiverSerialNr)
		{
			m_ReceiverSerialNr = receiverSerialNr;
		}

		public void SetReceiverFirmwareVer (string receiverFirmwareVer)
		{
			m_ReceiverFirmwareVer = receiverFirmwareVer;
		}

		public void SetRinexComment (string[] rinexComment)
		{
			if(!ArraysEqualByValue(m_RinexComment, rinexComment))
			{
				// Reallocates only when the lengths differ. With equal lengths it overwrites in
				// place. E.g. a current length of 3 and an incoming {"x", "y"} give a new
				// three-slot array whose last slot becomes "".
				if (m_RinexComment.Length != rinexComment.Length)
					m_RinexComment = new string[Math.Max (rinexComment.Length, 3)];
				rinexComment.CopyTo(m_RinexComment, 0);
				for (int Index = 0; Index < m_RinexComment.Length; Index++)
				{
					if (m_RinexComment[Index] == null)
						m_RinexComment[Index] = "";
				}
			}
		}

		public void SetOriginalPositionXYZ (double[] positionXYZ)
		{
            // Needs at least three elements. The plate position is recalculated at the stored
            // reference time, but SetModified is not called.
            m_OriginalPosition.XCoordinate = positionXYZ[0];
            m_OriginalPosition.YCoordinate = positionXYZ[1];
            m_OriginalPosition.ZCoordinate = positionXYZ[2];
            
            CalculateCurrentPosOnPlate(m_CurrentReferenceTime);
		}
        
		public void SetInstrumentHeight(double instrumentHeight)
		{
            m_InstrumentHeight = instrumentHeight;
		}


        #region Unique id
        internal void SetUniqueID(int uniqueID)
        {
            m_UniqueID = uniqueID;
            // Does the same as the UniqueID setter. Read and CopyFrom use it so Name follows the
            // loaded id.
            Name = STATION_DATA + '.' + uniqueID.ToString();
        }
        #endregion
		#endregion

		#region Region constructor/destructor
		
		#region StationData constructor/destructor

		public StationData (int uniqueId)
			: this (StationData.STATION_DATA)
		{
			// Chains to the name constructor with "Station Data". The UniqueID setter then renames
			// the object to "Station Data.<id>".
			UniqueID = uniqueId;
		}
		/// <summary>
		/// Keeps the base name "Station Data", and the unique id stays at -1.
		/// </summary>
		public StationData()
            : this(StationData.STATION_DATA)
		{
		}

		#endregion

		#region PropertiesBase constructor/destructor

		/// <summary>
		/// Copy Constructor.
		/// </summary>
		/// <param name="lProp"> IProperties object.</param>
		public StationData(StationData lProp)  : base ( lProp )
		{
			// CopyFrom clones the position and coordinate objects, so the copy shares none of them
			// with lProp. m_Rotation stays null until first used.
			CopyFrom( lProp );
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="propName"> base-object name.</param>
		public StationData(string propName)   : base ( propName )
		{		
		}

		#endregion

		#endregion

		#region Region class overrides

		/// <summary>
		/// Clone.
		/// </summary>
		/// <returns> object. </returns>
		public override object Clone()
		{
			// Goes through the copy constructor, so the clone gets its own position and coordinate
			// objects.
			return new StationData(this);
		}

		/// <summary>
		/// Compare.
		/// </summary>
		/// <param name="obj"> object.</param>
		/// <returns> bool. </returns>
		public override bool Equals( Object obj )
		{
			// Two StationData instances are equal when GetChangeType finds no differing group. The
			// offsets, CurrentType and the plate and ITRF coordinates take no part in it, so
			// instances that differ only there compare equal.
			if( obj is StationData)
			{
				StationData prop = (StationData) obj;

				if( GetChangeType (prop) != NO_CHANGE )
					return false;

				return true;
			}
			else
				return base.Equals(obj);
		}

		/// <summary>
		/// GetHashCode.
		/// </summary>
		/// <returns> int. </returns>
		public override int GetHashCode()
		{
			return base.GetHashCode ();
		}

		public int GetChangeType (StationData toCmp)
		{
			int	changeValue = NO_CHANGE;

			// Position group: geometry, antenna data, unique id and the geofence flag. E.g. a
			// different AntennaName alone yields CHANGE_POSITION.
			if (m_UniqueID != toCmp.UniqueID ||
				m_InstrumentHeight != toCmp.InstrumentHeight ||
                !m_OriginalPosition.Equals (toCmp.OriginalPosition) ||
				m_AntennaManufacturer != toCmp.AntennaManufacturer ||
				m_AntennaName != toCmp.AntennaName ||
				m_AntennaType != toCmp.AntennaType ||
				m_AntennaCharCode != toCmp.AntennaCharCode ||
				m_AntennaSerialNr != toCmp.AntennaSerialNr ||
				m_AntennaRinexName != toCmp.AntennaRinexName ||
				m_AntennaHeightMeasurementMethod != toCmp.AntennaHeightMeasurementMethod ||
                m_AntennaHeightMeasurementIndex != toCmp.AntennaHeightMeasurementIndex ||
                m_OutsideTheGeofence != toCmp.OutsideTheGeofence)
				changeValue |= CHANGE_POSITION;

			// Display group: naming, agency and observer. A changed StationCode alone yields
			// CHANGE_DISPLAY.
			if (m_StationName != toCmp.StationName ||
				m_StationId != toCmp.StationId ||
				m_StationCode != toCmp.StationCode ||
				m_MyOwnAgency != toCmp.MyOwnAgency ||
				m_MyOwnObserver != toCmp.MyOwnObserver)
				changeValue |= CHANGE_DISPLAY;

			// Receiver group, including the RINEX comments compared by value. With a different
			// AntennaName as well, the result would be 0x06.
			if (m_ReceiverName != toCmp.ReceiverName ||
				m_ReceiverType != toCmp.m_ReceiverType ||
				m_ReceiverManufacturer != toCmp.m_ReceiverManufacturer ||
                m_ReceiverManufacturerID != toCmp.m_ReceiverManufacturerID ||
				m_ReceiverSerialNr != toCmp.m_ReceiverSerialNr ||
				m_ReceiverFirmwareVer != toCmp.m_ReceiverFirmwareVer ||
				!this.ArraysEqualByValue (m_RinexComment, toCmp.RinexComment))
				changeValue |= CHANGE_RECEIVER;
			

			return changeValue;
		}

		/// <summary>
		/// ToString.
		/// </summary>
		/// <returns> string. </returns>
		public override String ToString()
		{
			return m_StationName;
		}

		public override void Write(IPropertyKey key)
		{
			if( key == null )
				return;

            key.Write("UniqueID", m_UniqueID);
            key.Write("StationID", m_StationId);
			key.Write( "PointID", m_StationName );
			key.Write( "Station code", m_StationCode );
			// Written as an invariant-culture string, so 1.5 is always "1.5"; Read parses it back
			// with the invariant format.
			key.Write( "InstrumentHeight", m_InstrumentHeight.ToString(System.Globalization.CultureInfo.InvariantCulture));

			// Only receivers write the position, antenna type, measurement index, receiver data
			// and RINEX comments.
			if ( m_CurrentType == StationType.Receiver )
			{
                m_OriginalPosition.Write (key);
                key.Write ("Antenna Type", m_AntennaType);
                key.Write("Antenna MeasurementIndex", m_AntennaHeightMeasurementIndex);
				key.Write ("ReceiverType", m_ReceiverType);
				key.Write( "Receiver Serial Number", m_ReceiverSerialNr );
				key.Write( "Receiver Firmware Version", m_ReceiverFirmwareVer );			
				key.Write( "RINEX Header Comment", m_RinexComment );					
			}
			key.Write( "Own Agency", m_MyOwnAgency );
			key.Write( "Own Observer", m_MyOwnObserver );

			// The base entries are written after the station entries.
			base.Write( key );
		}

		public override void Read(IPropertyKey key)
		{
			if( key == null )
				return;

            // Each Read passes the current field value as the default for a missing key. The
            // exception is InstrumentHeight, which falls back to "0.0". Position and antenna
            // entries are read whatever CurrentType is.
            m_StationId = (int)key.Read("StationID", m_StationId);
			m_StationName = (string)key.Read( "PointID", m_StationName);
			m_StationCode = (string)key.Read( "Station code", m_StationCode );
			m_OriginalPosition.Read (key);
			m_InstrumentHeight =
                double.Parse((string)key.Read("InstrumentHeight", "0.0"), NumberFormatInfo.InvariantInfo);

            // SetUniqueID is used rather than a plain assignment so that Name is rebuilt from the
            // loaded id.
            int uniqueID = (int)key.Read("UniqueID", m_UniqueID);
            SetUniqueID(uniqueID);
            m_AntennaType = (int)key.Read ("Antenna Type", m_AntennaType);
            m_AntennaHeightMeasurementIndex = (int)key.Read("Antenna MeasurementIndex", m_AntennaHeightMeasurementIndex);
			m_MyOwnAgency = (string)key.Read ("Own Agency", m_MyOwnAgency);
			m_MyOwnObserver = (string)key.Read ("Own Observer", m_MyOwnObserver);
			//Versionsunterschied bei Receiver: Fehler beim Einlesen vorbeugen			
			key.Delete( "ReceiverName" );
			// No receiver name is read, so m_ReceiverName keeps its current value.
			m_ReceiverType = (int)key.Read ("ReceiverType", m_ReceiverType);
			m_ReceiverSerialNr = (string)key.Read ("Receiver Serial Number", m_ReceiverSerialNr);
            m_ReceiverFirmwareVer = (string)key.Read("Receiver Firmware Version", m_ReceiverFirmwareVer);
			string[] RinexComment = (string[])key.Read ("RINEX Header Comment", m_RinexComment);
			// Copies at most the first three entries, from the last to the first, into the
			// existing array. Extra entries are dropped and fewer entries leave the other slots
			// unchanged, e.g. a read {"x"} replaces only index 0.
			for (int Index = Math.Min (RinexComment.Length, 3) - 1; Index >= 0; Index--)
			{
				m_RinexComment[Index] = RinexComment[Index];
			}

			base.Read(key);
		}

        public override void CopyFrom( Brimeto.IS.Base.Properties.IProperties source )
		{
			// The base state is copied first. The station fields are copied only when source is a
			// StationData.
			base.CopyFrom( source );

			if( source is StationData )
			{
				StationData prop = (StationData)source;
				m_CurrentType = prop.CurrentType;
				m_InstrumentHeight = prop.InstrumentHeight;
                // The plate position is cloned, so a later recalculation on either station
                // leaves the other station's plate position untouched.
                m_CurrentPosOnSelectedPlate = prop.CurrentPosOnSelectedPlate.Clone();
                m_CurrentReferenceTime = prop.m_CurrentReferenceTime;
                m_ITRFCurrentARP = prop.ITRFCurrentARP.Clone();
                m_ITRFCurrentAGP = prop.ITRFCurrentAGP.Clone();
                m_OriginalPosition = prop.OriginalPosition.Clone();
                m_StationName = prop.StationName;
                m_StationCode = prop.StationCode;
				m_StationId = prop.m_StationId;
                SetUniqueID(prop.UniqueID);
				m_AntennaHeightMeasurementMethod = prop.AntennaHeightMeasurementMethod;
                m_AntennaHeightMeasurementIndex = prop.AntennaHeightMeasurementIndex;
				m_AntennaManufacturer = prop.AntennaManufacturer;
				m_AntennaName = prop.m_AntennaName;
                m_AntennaType = prop.AntennaType;
                m_AntennaCharCode = prop.AntennaCharCode;
				m_AntennaSerialNr = prop.AntennaSerialNr;
				m_AntennaRinexName = prop.AntennaRinexName;
				m_MyOwnAgency = prop.MyOwnAgency;
				m_MyOwnObserver = prop.m_MyOwnObserver;
                m_OffsetGroundPointToAPC = prop.m_OffsetGroundPointToAPC;
				m_OffsetArpToApc = prop.OffsetArpToApc;
				m_ReceiverName = prop.ReceiverName;
                m_ReceiverType = prop.ReceiverType;
				m_ReceiverManufacturer = prop.ReceiverManufacturer;
				m_ReceiverManufacturerID = prop.ReceiverManufacturerID;
				m_ReceiverSerialNr = prop.ReceiverSerialNr;
				m_ReceiverFirmwareVer = prop.ReceiverFirmwareVer;
                m_OutsideTheGeofence = prop.OutsideTheGeofence;
                // Same rule as the RinexComment setter: at least three slots, with nulls replaced
                // by "".
                m_RinexComment = new string[Math.Max(prop.RinexComment.Length, 3)];
				prop.RinexComment.CopyTo (m_RinexComment, 0);
				for (int Index = 0; Index < m_RinexComment.Length; Index++)
				{
					if (m_RinexComment[Index] == null)
						m_RinexComment[Index] = "";
				}
			}
		}

		#endregion

		#region Region general public methods

		public bool ChangeStationName (object newMarkerNr)
		{
            // set station code with first characters from stationname
            if (m_StationCode == "")
            {
                // The code is derived from the new name only while it is empty, e.g. name
                // "Potsdam" gives "Pots". This happens before the name is assigned.
                ExtractStationCode ((string)newMarkerNr);
            }
			// Goes through the StationName property, so the change check and SetModified apply. A
			// non-string argument makes the cast throw InvalidCastException.
			StationName = (string)newMarkerNr;
			return true;
		}

		public bool ChangeStationCode (object newCode)
		{
			// The Change* methods route through the property setters and always return true.
			StationCode = (string)newCode;
			return true;
		}

        public bool ChangeAgency (object newAgency)
		{
			MyOwnAgency = (string)newAgency;
			return true;
		}

		public bool ChangeObserver (object newObserver)
		{
            MyOwnObserver = (string)newObserver;
			return true;
		}

		public bool ChangeAntennaSerialNr (object newSerialNr)
		{
			AntennaSerialNr = (string)newSerialNr;
			return true;
		}

		public bool ChangeAntennaManufacturer (object newManufacturer)
		{
			AntennaManufacturer = (string)newManufacturer;
			return true;
		}

		public bool ChangeRinexCommment1 (object newValue)
		{
			RinexComment1 = (string)newValue;
			return true;
		}

		public bool ChangeRinexCommment2 (object newValue)
		{
			RinexComment2 = (string)newValue;
			return true;
		}

		public bool ChangeRinexCommment3 (object newValue)
		{
			RinexComment3 = (string)newValue;
			return true;
		}

		internal void CalculateCurrentPosOnPlate (DateTime currentReferenceTime)
		{
            if (m_CurrentReferenceTime != currentReferenceTime)
            {
                // The time is kept so later coordinate setters recalculate at the same moment.
                m_CurrentReferenceTime = currentReferenceTime;
            }
            // The result is written back into m_CurrentPosOnSelectedPlate, overwriting its
            // previous values.
            m_CurrentPosOnSelectedPlate = CalculateAndAdaptVelocityOffset(currentReferenceTime, m_CurrentPosOnSelectedPlate);
        }

        public CoordinateValues CalculateSessionStartPosWithVelocities(DateTime sessionStart)
        {
            CoordinateValues posToBeCalculated;
            double[] buff = new double[3];
            // A fresh object is used so the plate position and the stored reference time stay
            // untouched.
            posToBeCalculated = new CoordinateValues(buff);
            posToBeCalculated = CalculateAndAdaptVelocityOffset(sessionStart, posToBeCalculated);
            return posToBeCalculated;
        }

        private CoordinateValues CalculateAndAdaptVelocityOffset(DateTime refTime, 
                CoordinateValues coordValuesToAdapt)
        {
            double positionOffsetX = 0.0;
            double positionOffsetY = 0.0;
            double positionOffsetZ = 0.0;
            if (m_OriginalPosition.HasVelocities)
            {
                // Offset per axis = elapsed seconds × velocity ÷ SECONDS_PER_YEAR. E.g. XVelocity
                // 0.02 with refTime SECONDS_PER_YEAR seconds after the position time gives +0.02,
                // and an earlier refTime gives a negative offset.
                TimeSpan diffTimeSpan = refTime - m_OriginalPosition.PositionReferenceTime;
                positionOffsetX = diffTimeSpan.TotalSeconds * m_OriginalPosition.XVelocity / Position.SECONDS_PER_YEAR;
                positionOffsetY = diffTimeSpan.TotalSeconds * m_OriginalPosition.YVelocity / Position.SECONDS_PER_YEAR;
                positionOffsetZ = diffTimeSpan.TotalSeconds * m_OriginalPosition.ZVelocity / Position.SECONDS_PER_YEAR;
            }
            // Without velocities the offsets stay 0.0 and the result equals the original
            // coordinates. The passed object is filled in and returned.
            coordValuesToAdapt.XCoordinate = m_OriginalPosition.XCoordinate + positionOffsetX;
            coordValuesToAdapt.YCoordinate = m_OriginalPosition.YCoordinate + positionOffsetY;
            coordValuesToAdapt.ZCoordinate = m_OriginalPosition.ZCoordinate + positionOffsetZ;
           
            return coordValuesToAdapt;
        }


        public Vector RotateToLocal(Vector xyz, SymmetricMatrix covxyz, out SymmetricMatrix covneh)
        {
            if (m_Rotation == null)
                CreateRotation();
            // The covariance and the vector are turned with the same rotation, so both stay in one
            // frame.
            covneh = m_Rotation.RotateToLocal(covxyz);
            return m_Rotation.RotateToLocal(xyz);
        }
        public Vector RotateToLocal(Vector xyz)
        {
            if (m_Rotation == null)
                CreateRotation();
            return m_Rotation.RotateToLocal(xyz);
        }

        public Vector RotateFromLocal(Vector neh)
        {
            if (m_Rotation == null)
                CreateRotation();
            return m_Rotation.RotateFromLocal(neh);
        }

        public Vector RotateFromLocal(Vector neh, SymmetricMatrix covneh, out SymmetricMatrix covxyz)
        {
            if (m_Rotation == null)
                CreateRotation();
            covxyz = m_Rotation.RotateFromLocal(covneh);
            return m_Rotation.RotateFromLocal (neh);
        }

        private void CreateRotation()
        {
            double latitude_DP = 0.0;
            double longitude_DP = 0.0;
            double height_DP = 0.0;
            CoordinateTransformation transHandler = new CoordinateTransformation();
            // Only latitude and longitude of the current ground point define the local frame; the
            // height is discarded.
            transHandler.CartesianToGeographicCoord (m_ITRFCurrentAGP, 
                out latitude_DP, out longitude_DP, out height_DP);
            m_Rotation = new RotateToLocalSystem (latitude_DP, longitude_DP);
        }
        //utility methods
		private bool ArraysEqualByValue (System.Array a1, System.Array a2)
		{
			// The same reference, including two nulls, counts as equal.
			if(a1 == a2)
			{
				return true;
			}
			if(a1 == null || a2 == null || a1.Length != a2.Length)
			{
				return false;
			}
			else
			{
				for (int i=0; i<a1.Length; i++)
				{	
					// Per element, two nulls are equal, one null is unequal, and otherwise Equals
					// decides, e.g. {"a", ""} versus {"a", null} gives false.
					if (a1.GetValue (i) != null || a2.GetValue (i) != null)
					{
						if (a1.GetValue (i) == null || a2.GetValue (i) == null || !a1.GetValue(i).Equals(a2.GetValue(i)))
						{
							return false;
						}
					}
				}
				return true;
			}
		}
		#endregion
    }
}
