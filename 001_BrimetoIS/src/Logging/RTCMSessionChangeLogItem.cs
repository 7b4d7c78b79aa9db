using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace Brimeto.IS.Logging
{
    /// <summary>
    /// This class implements a logging item including data about changes
    /// in RTCM send sessions. 
    /// </summary>
    [Serializable]
    public class RTCMSessionChangeLogItem : EventLogItem
    {
        #region Constructors

        /// <summary>
        /// Constructor. Redirects to base class.
        /// </summary>
        public RTCMSessionChangeLogItem()
        {
            // Same layout rules as RTCMSessionLogItem, with GPSTime stored as a tick count.
            Dictionary<string, FieldDescriptor> fields = Fields;
            fields.Add(KEY_CONFIGURATIONNAME, new FieldDescriptor(KEY_CONFIGURATIONNAME,
                string.Empty, new FieldType(DALDataTypes.SQLString, true, false)));
            fields.Add(KEY_SESSIONID, new FieldDescriptor(KEY_SESSIONID,
                0L, new FieldType(DALDataTypes.SQLInteger, true, false)));
            fields.Add(KEY_GPSTIME, new FieldDescriptor(KEY_GPSTIME,
                0L, new FieldType(DALDataTypes.SQLInteger, true, false)));
            // Smallint fields are seeded with int values, as their properties store and unbox
            // them as int. Reading one after a row filled it with another type throws
            // InvalidCastException.
            fields.Add(KEY_MODE, new FieldDescriptor(KEY_MODE,
                0, new FieldType(DALDataTypes.SQLSmallint, true, false)));
            fields.Add(KEY_REFERENCESTATIONID, new FieldDescriptor(KEY_REFERENCESTATIONID,
                0, new FieldType(DALDataTypes.SQLSmallint, true, false)));
            fields.Add(KEY_SATELLITES, new FieldDescriptor(KEY_SATELLITES,
                0, new FieldType(DALDataTypes.SQLSmallint, true, false)));
            fields.Add(KEY_ROVERSOLUTION, new FieldDescriptor(KEY_ROVERSOLUTION,
                0, new FieldType(DALDataTypes.SQLSmallint, true, false)));
        }

        /// <summary>
        /// Convenience constructor. Fills all fields/properties, but not primary key fields.
        /// </summary>
        public RTCMSessionChangeLogItem(string configurationName, long sessionID, DateTime gpsTime,
            WorkMode mode, int referenceStationID, int satellites, RoverSolution roverSolution)
            : this()
        {
            ConfigurationName = configurationName;
            SessionID = sessionID;
            // Stored as DateTime.Ticks, so the round trip keeps 100 ns precision.
            GPSTime = gpsTime;
            Mode = mode;
            ReferenceStationID = referenceStationID;
            Satellites = satellites;
            RoverSolution = roverSolution;
        }

        /// <summary>
        /// Constructor. Fills all fields/properties out of the supplied Data Row.
        /// </summary>
        /// <param name="row">the data row to extract the field info from</param>
        public RTCMSessionChangeLogItem(DataRow row)
            : this()
        {
            FillItemFromRowStrictly(this, row);
        }

        #endregion

        #region prop TableName

        /// <summary>
        /// Name of underlying data base table
        /// </summary>
        public override string TableName { get { return "RTCMSessionChanges"; } }

        #endregion

        #region prop DeletePercentage
        /// <summary>
        /// Percentage when to start deleting when no space is left
        /// </summary>
        public override int DeletePercentage { get { return 0; } }
        #endregion

        #region prop PrimaryKey
        /// <summary>
        /// Primary key of entry
        /// </summary>
        public override PrimaryKey PrimaryKey
        {
            get
            {
                // The key includes GPSTime, so each session can hold several change rows, one per
                // tick value.
                return new PrimaryKey(new FieldDescriptor[] {
					Fields[KEY_CONFIGURATIONNAME],
					Fields[KEY_SESSIONID],
					Fields[KEY_GPSTIME] });
            }
        }
        #endregion

        #region prop DefaultLifetime
        /// <summary>
        /// Default lifetime of log item
        /// </summary>
        public override int DefaultLifetime { get { return 1344; } }
        #endregion

        #region prop ShortDescription
        /// <summary>
        /// Short description of event
        /// </summary>
        public override string ShortDescription { get { return m_ShortDesc; } }
        #endregion

        #region prop LongDescription
        /// <summary>
        /// Long description of event
        /// </summary>
        public override string LongDescription
        {
            get
            {
                // ConfigurationName is left out of this text.
                return m_ShortDesc + ": "
                    + "\n\tSession ID: " + SessionID
                    + "\n\tMode: " + Mode
                    + "\n\tReference Station ID: " + ReferenceStationID
                    + "\n\tSatellites: " + Satellites
                    + "\n\tRover Solution: " + RoverSolution
                    + "\n";
            }
        }
        #endregion

        #region prop ConfigurationName
        /// <summary>
        /// ConfigurationName property
        /// </summary>
        public string ConfigurationName
        {
            get { return (string)Fields[KEY_CONFIGURATIONNAME].Value; }
            set { Fields[KEY_CONFIGURATIONNAME].Value = value; }
        }
        #endregion

        #region prop SessionID
        /// <summary>
        /// Session id property
        /// </summary>
        public long SessionID
        {
            get { return (long)Fields[KEY_SESSIONID].Value; }
            set { Fields[KEY_SESSIONID].Value = value; }
        }
        #endregion

        #region prop GPSTime
        /// <summary>
        /// GPS time property
        /// </summary>
        public DateTime GPSTime
        {
            // A null field value here throws, because GPSTime unboxes it as long.
            get { return new DateTime((long)Fields[KEY_GPSTIME].Value); }
            set { Fields[KEY_GPSTIME].Value = value.Ticks; }
        }
        #endregion

        /// <summary>
        /// Mode property
        /// </summary>
        public WorkMode Mode
        {
            get { return (WorkMode)Fields[KEY_MODE].Value; }
            // Enum values are stored as their int value, and read back by casting the stored int
            // to the enum.
            set { Fields[KEY_MODE].Value = (int)value; }
        }
        #region prop ReferenceStationID
        /// <summary>
        /// ReferenceStationID property
        /// </summary>
        public int ReferenceStationID
        {
            get { return (int)Fields[KEY_REFERENCESTATIONID].Value; }
            set { Fields[KEY_REFERENCESTATIONID].Value = value; }
        }
        #endregion

        #region prop Satellites
        /// <summary>
        /// Satellites property
        /// </summary>
        public int Satellites
        {
            get { return (int)Fields[KEY_SATELLITES].Value; }
            set { Fields[KEY_SATELLITES].Value = value; }
        }
        #endregion

        #region prop RoverSolution
        /// <summary>
        /// RoverSolution property
        /// </summary>
        public RoverSolution RoverSolution
        {
            get { return (RoverSolution)Fields[KEY_ROVERSOLUTION].Value; }
            set { Fields[KEY_ROVERSOLUTION].Value = (int)value; }
        }
        #endregion

        #region Constants

        public const string KEY_CONFIGURATIONNAME = "ConfigurationName";

        public const string KEY_SESSIONID = "SessionID";

        public const string KEY_GPSTIME = "GPSTime";

        public const string KEY_MODE = "Mode";

        public const string KEY_REFERENCESTATIONID = "ReferenceStationID";

        public const string KEY_SATELLITES = "Satellites";

        public const string KEY_ROVERSOLUTION = "RoverSolution";

        #endregion

        /// <summary>
        /// Auxiliary variable storing the short description
        /// </summary>
        private string m_ShortDesc = "RTCM Session Change LogItem";


        #region Serialisation

        /// <summary>
        /// Constructor for deserialisation. Redirects to LogItem base class.
        /// </summary>
        public RTCMSessionChangeLogItem(SerializationInfo info, StreamingContext context)
            : this()
        {
            SetObjectData(info, context);
        }

        #endregion
    }
}
