/*
 * Log record for one total station instrument setup, held as named columns in the inherited Fields
 * collection and mapped to and from a TotalStationData object through the TotalStation property.
 * CreateTable registers the columns, the typed properties read and write them by key, and session
 * start and end are kept as tick counts in 64-bit columns. The table name is built from a module
 * string through the IMultiTableItem setter. The delete percentage is fixed at 0, and the lifetime
 * keeps its initial -1 unless restored from serialized data.
 */
using System;
using System.Data;
using System.Runtime.Serialization;

using Brimeto.IS.Base;

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Enoughs said.
	/// </summary>
    [Serializable]
    public class TotalStationLogItem : EventLogItem, ISerializable, IMultiTableItem
	{
        #region KEY's

        /// <summary>
        /// Column keys: each names one entry that CreateTable adds to Fields and that the matching
        /// property looks up by that key.
        /// </summary>
        [NonSerialized]
        public const string KEY_INSTRUMENT_ID = "InstrumentID";
        [NonSerialized]
        public const string KEY_INSTRUMENT_KEY = "InstrumentKey";
        [NonSerialized]
        public const string KEY_INSTRUMENT_NAME = "InstrumentName";
        [NonSerialized]
        public const string KEY_INSTRUMENT_HEIGHT = "InstrumentHeight";
        [NonSerialized]
        public const string KEY_HZ_COLLIMATION = "HzCollimation";
        [NonSerialized]
        public const string KEY_J_CONSTANT = "JConstant";
        [NonSerialized]
        public const string KEY_N_CONSTANT = "NConstant";
        [NonSerialized]
        public const string KEY_SCALE_FACTOR = "ScaleFactor";
        [NonSerialized]
        public const string KEY_VCOLLIMATION = "VCollimation";
        [NonSerialized]
        public const string KEY_REFR_COEFF = "RefractionCoeff";
        [NonSerialized]
        public const string KEY_ISFIXED = "IsFixed";
        [NonSerialized]
        public const string KEY_SESSION_START = "SessionStartTime";
        [NonSerialized]
        public const string KEY_SESSION_END = "SessionEndTime";
        [NonSerialized]
        public const string KEY_FW_VERSION = "InstrFirmwareVersion";
        [NonSerialized]
        public const string KEY_SERIAL_NR = "SerialNr";

        #endregion

        #region Properties


        /// <summary>
        /// Set only by the IMultiTableItem.TableName setter or restored from serialized data.
        /// </summary>
        protected string m_TableName;

        /// <summary>
        /// Wraps the inherited EventTime; no separate GPSTime is stored.
        /// </summary>
        public GPSTime GPSTime
        {
            get
            {
                return new GPSTime(EventTime);
            }
            set
            {
                EventTime = value.GPSDateTime;
            }
        }

        /// <summary>
        /// Each typed property casts the boxed field value straight to its type. There is no NaN or
        /// DBNull handling here, so a DBNull value throws InvalidCastException.
        /// </summary>
        public int InstrumentID
        {
            get
            {
                return (int)Fields[KEY_INSTRUMENT_ID].Value;
            }
            set
            {
                Fields[KEY_INSTRUMENT_ID].Value = value;
            }
        }

        public int InstrumentKey
        {
            get
            {
                return (int)Fields[KEY_INSTRUMENT_KEY].Value;
            }
            set
            {
                Fields[KEY_INSTRUMENT_KEY].Value = value;
            }
        }

        public string InstrumentName
        {
            get
            {
                return (string)Fields[KEY_INSTRUMENT_NAME].Value;
            }
            set
            {
                Fields[KEY_INSTRUMENT_NAME].Value = value;
            }
        }

        public double InstrumentHeight
        {
            get
            {
                return (double)Fields[KEY_INSTRUMENT_HEIGHT].Value;
            }
            set
            {
                Fields[KEY_INSTRUMENT_HEIGHT].Value = value;
            }
        }

        /// <summary>
        /// Kept as an int: true stores 1 and false stores 0, and only a stored 1 reads back as
        /// true.
        /// </summary>
        public bool IsFixed
        {
            get
            {
                return (int)Fields[KEY_ISFIXED].Value == 1;
            }
            set
            {
                Fields[KEY_ISFIXED].Value = value ? 1 : 0;
            }
        }

        public double HzCollimation
        {
            get
            {
                return (double)Fields[KEY_HZ_COLLIMATION].Value;
            }
            set
            {
                Fields[KEY_HZ_COLLIMATION].Value = value;
            }
        }

        public double JConstant
        {
            get
            {
                return (double)Fields[KEY_J_CONSTANT].Value;
            }
            set
            {
                Fields[KEY_J_CONSTANT].Value = value;
            }
        }

        public double NConstant
        {
            get
            {
                return (double)Fields[KEY_N_CONSTANT].Value;
            }
            set
            {
                Fields[KEY_N_CONSTANT].Value = value;
            }
        }

        public double ScaleFactor
        {
            get
            {
                return (double)Fields[KEY_SCALE_FACTOR].Value;
            }
            set
            {
                Fields[KEY_SCALE_FACTOR].Value = value;
            }
        }

        public double VCollimation
        {
            get
            {
                return (double)Fields[KEY_VCOLLIMATION].Value;
            }
            set
            {
                Fields[KEY_VCOLLIMATION].Value = value;
            }
        }

        public double RefractionCoeff
        {
            get
            {
                return (double)Fields[KEY_REFR_COEFF].Value;
            }
            set
            {
                Fields[KEY_REFR_COEFF].Value = value;
            }
        }

        public string InstrumentFwVersion
        {
            get
            {
                return (string)Fields[KEY_FW_VERSION].Value;
            }
            set
            {
                Fields[KEY_FW_VERSION].Value = value;
            }
        }

        public string InstrumentSerialNr
        {
            get
            {
                return (string)Fields[KEY_SERIAL_NR].Value;
            }
            set
            {
                Fields[KEY_SERIAL_NR].Value = value;
            }
        }

		public TotalStationData TotalStation
		{
			get
			{
                // Builds the data object from the event time, an empty second argument and the
                // session times wrapped as GPSTime. The session times are not assigned again below
                // because the constructor already received them.
                TotalStationData tsd = new TotalStationData(GPSTime, "", new GPSTime(SessionStart), new GPSTime(SessionEnd));

                tsd.HzCollimation = HzCollimation;
                tsd.InstrumentHeight = InstrumentHeight;
                tsd.InstrumentID = InstrumentID;
                tsd.InstrumentKey = InstrumentKey;
                tsd.InstrumentName = InstrumentName;
                tsd.IsFixed = IsFixed;
                tsd.JConstant = JConstant;
                tsd.NConstant = NConstant;
                tsd.RefractionCoeff = RefractionCoeff;
                tsd.ScaleFactor = ScaleFactor;
                tsd.VCollimation = VCollimation;
                tsd.InstrumentFirmwareVersion = InstrumentFwVersion;
                tsd.InstrumentSerialNumber = InstrumentSerialNr;
            
                return tsd;
            }
			set
			{
                // Copies every column, mapping the data's StartOfRound and EndOfRound onto
                // SessionStart and SessionEnd. No value is checked for NaN or null.
                GPSTime = value.MeasurementTimeStamp;
                HzCollimation = value.HzCollimation;
                InstrumentHeight = value.InstrumentHeight;
                InstrumentID = value.InstrumentID;
                InstrumentKey = value.InstrumentKey;
                InstrumentName = value.InstrumentName;
                IsFixed = value.IsFixed;
                JConstant = value.JConstant;
                NConstant = value.NConstant;
                RefractionCoeff = value.RefractionCoeff;
                ScaleFactor = value.ScaleFactor;
                VCollimation = value.VCollimation;
                InstrumentFwVersion = value.InstrumentFirmwareVersion;
                InstrumentSerialNr = value.InstrumentSerialNumber;
                SessionStart = value.StartOfRound.GPSDateTime;
                SessionEnd = value.EndOfRound.GPSDateTime;
            }
		}

        /// <summary>
        /// Stored as DateTime ticks in a BigInt column. The default of 0 ticks reads back as
        /// DateTime.MinValue, and a value that is not a boxed long throws on the cast.
        /// </summary>
        public DateTime SessionStart
        {
            get
            {
                return new DateTime((long)Fields[KEY_SESSION_START].Value);
            }
            set
            {
                Fields[KEY_SESSION_START].Value = value.Ticks;
            }
        }
        public DateTime SessionEnd
        {
            get
            {
                return new DateTime((long)Fields[KEY_SESSION_END].Value);
            }
            set
            {
                Fields[KEY_SESSION_END].Value = value.Ticks;
            }
        }
		
		/// <summary>
		/// Starts at -1; only deserialization changes it, since this class has no lifetime setter.
		/// </summary>
		private int m_DefaultLifetime = (-1);
	

		#endregion

		#region Constructors

        /// <summary>
        /// Every construction path must run CreateTable first, because each property indexes Fields
        /// by key.
        /// </summary>
        public TotalStationLogItem()
        {
            CreateTable();
        }

		/// <summary>
		/// Sets the normalized table name through the explicit interface setter, then copies the
		/// data; the lifetime stays -1. A null moduleTypeAndConfig throws in the name setter.
		/// </summary>
		public TotalStationLogItem(TotalStationData totalStData, string moduleTypeAndConfig) : this()
		{
            ((IMultiTableItem)this).TableName = moduleTypeAndConfig;
			TotalStation = totalStData;
		}

        /// <summary>
        /// Builds the column set with its defaults, then hands this item and the row to the
        /// inherited FillItemFromRowStrictly.
        /// </summary>
        public TotalStationLogItem(DataRow row)
            : this()
        {
            FillItemFromRowStrictly(this, row);
        }
		#endregion

        #region ISerializable Members

        /// <summary>
        /// Does not chain to the default constructor, so it calls CreateTable itself. It reads only
        /// "t" and "d", the two keys GetObjectData writes, and then calls SetObjectData.
        /// </summary>
        public TotalStationLogItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            CreateTable();
            
            m_TableName = info.GetString("t");
            m_DefaultLifetime = info.GetInt32("d");

            SetObjectData(info, context);
        }
        #endregion

        /// <summary>
        /// Registers 15 columns. Session start and end default to 0 ticks as BigInt, names and
        /// version strings to empty, and numeric values to 0 or 0.0. The second FieldType argument
        /// is true on every column.
        /// </summary>
        private void CreateTable()
        {
            Fields.Add(KEY_INSTRUMENT_ID, new FieldDescriptor(KEY_INSTRUMENT_ID, 0, new FieldType(DALDataTypes.Int, true, false)));
            Fields.Add(KEY_INSTRUMENT_KEY, new FieldDescriptor(KEY_INSTRUMENT_KEY, 0, new FieldType(DALDataTypes.Int, true, false)));
            Fields.Add(KEY_INSTRUMENT_NAME, new FieldDescriptor(KEY_INSTRUMENT_NAME, "", new FieldType(DALDataTypes.NVarChar, true, false)));
            Fields.Add(KEY_INSTRUMENT_HEIGHT, new FieldDescriptor(KEY_INSTRUMENT_HEIGHT, 0.0, new FieldType(DALDataTypes.Real, true, false)));
            Fields.Add(KEY_HZ_COLLIMATION, new FieldDescriptor(KEY_HZ_COLLIMATION, 0.0, new FieldType(DALDataTypes.Real, true, false)));
            Fields.Add(KEY_J_CONSTANT, new FieldDescriptor(KEY_J_CONSTANT, 0.0, new FieldType(DALDataTypes.Real, true, false)));
            Fields.Add(KEY_N_CONSTANT, new FieldDescriptor(KEY_N_CONSTANT, 0.0, new FieldType(DALDataTypes.Real, true, false)));
            Fields.Add(KEY_SCALE_FACTOR, new FieldDescriptor(KEY_SCALE_FACTOR, 0.0, new FieldType(DALDataTypes.Real, true, false)));
            Fields.Add(KEY_VCOLLIMATION, new FieldDescriptor(KEY_VCOLLIMATION, 0.0, new FieldType(DALDataTypes.Real, true, false)));
            Fields.Add(KEY_REFR_COEFF, new FieldDescriptor(KEY_REFR_COEFF, 0.0, new FieldType(DALDataTypes.Real, true, false)));
            Fields.Add(KEY_ISFIXED, new FieldDescriptor(KEY_ISFIXED, 0, new FieldType(DALDataTypes.Int, true, false)));
            Fields.Add(KEY_SESSION_START, new FieldDescriptor(KEY_SESSION_START, (long)0, new FieldType(DALDataTypes.BigInt, true, false)));
            Fields.Add(KEY_SESSION_END, new FieldDescriptor(KEY_SESSION_END, (long) 0, new FieldType(DALDataTypes.BigInt, true, false)));
            Fields.Add(KEY_FW_VERSION, new FieldDescriptor(KEY_FW_VERSION, "", new FieldType(DALDataTypes.NVarChar, true, false)));
            Fields.Add(KEY_SERIAL_NR, new FieldDescriptor(KEY_SERIAL_NR, "", new FieldType(DALDataTypes.NVarChar, true, false)));
            
        }

		#region BaseLogItem methods

        public override string TableName
        {
            get 
            {
                return m_TableName;
            }
        }

        /// <summary>
        /// add the event as member of a logging table collection
        /// </summary>
        string IMultiTableItem.TableName
        {
            set
            {
                // Uses the same normalization as the raw measurement record with a different
                // prefix: "Station [X.Y]" becomes "Station.X.Y" and then
                // "TotalStation_Station_X_Y".
                value = value.Replace(" ", "");
                value = value.Replace("[", ".");
                value = value.Replace("]", "");

                m_TableName = "TotalStation_" + value.Replace('.', '_');
            }
        }

        public override int DefaultLifetime
        {
            get
            {
                // temporary; there's no interface function for this method
                return m_DefaultLifetime;
            }
        }

        public override int DeletePercentage
        {
            get
            {
                //TotalStation Log cannot be deleted partly
                return 0;
            }
        }

        /// <summary>
        /// Accepts and discards any value, so DeletePercentage always stays 0.
        /// </summary>
        int IMultiTableItem.DeletePercentage
        {
            set
            {/*TotalStation Log cannot be deleted partly*/ }
        }

        public override string ShortDescription
        {
            get 
            {
                return "TotalStation Instrument LogItem";
            }
        }

        public override string LongDescription
        {
            get 
            {
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// A row is identified by session start and instrument name; the clustered index below uses
        /// event time and instrument key instead.
        /// </summary>
        public override PrimaryKey PrimaryKey
        {
            get 
            {
                return new PrimaryKey(Fields[KEY_SESSION_START], Fields[KEY_INSTRUMENT_NAME]);
            }
        }

        /// <summary>
        /// Delegates to the inherited FillRowFromItemStrictly, the counterpart of the DataRow
        /// constructor's helper.
        /// </summary>
        public override void FillDataRow(DataRow row)
        {
            FillRowFromItemStrictly(row, this);
        }

        public override string[] ClusteredIndexColumns
        {
            get
            {
                //the following 2 columns will be the clustered key
                return new string[] { KEY_EVENTTIME, KEY_INSTRUMENT_KEY };
            }
        }	

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Writes the base data, then the table name and lifetime under the keys the serialization
        /// constructor reads. No delete percentage is written because it is fixed at 0.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("t", m_TableName);
            info.AddValue("d", m_DefaultLifetime);
        }



        #endregion
    }
}
