/*
 * Log record for one raw instrument measurement, held as named columns in the inherited Fields
 * collection and mapped to and from a RawMeasurementData object. CreateTable registers every
 * column with its default and type, and the typed properties read and write those entries by key.
 * The RawMeasurement property converts the whole record, turning NaN into DBNull on the way in and
 * back into NaN on the way out. Each instance carries its own table name, delete percentage and
 * lifetime, which the explicit interface setters fill and which the serialization constructor and
 * GetObjectData carry across a stream.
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
    public class RawMeasurementLogItem : EventLogItem, ISerializable, IMultiLifeTimeItem, IMultiTableItem
	{
        #region KEY's

        /// <summary>
        /// Column keys: each names one entry that CreateTable adds to Fields and that the matching
        /// property looks up, so renaming a key also renames its column.
        /// </summary>
        [NonSerialized]
        public const string KEY_POINT_ID = "PointID";
        [NonSerialized]
        public const string KEY_POINT_KEY = "PointKey";
        [NonSerialized]
        public const string KEY_POINT_NAME = "PointName"; 
        [NonSerialized]
        public const string KEY_INSTRUMENT_ID = "InstrumentID";
        [NonSerialized]
        public const string KEY_INSTRUMENT_KEY = "InstrumentKey";
        [NonSerialized]
        public const string KEY_TARGET_HEIGHT = "TargetHeight";
        [NonSerialized]
        public const string KEY_CIRCLE_HA = "HorizontalCircleReading";
        [NonSerialized]
        public const string KEY_ANGLE_VA = "VerticalAngle";
        [NonSerialized]
        public const string KEY_EDM_DIST = "EDMDistance";
        [NonSerialized]
        public const string KEY_DIST_PPM = "DistancePPM";
        [NonSerialized]
        public const string KEY_HC_SD = "StdDevHorizontal";
        [NonSerialized]
        public const string KEY_VA_SD = "StdDevVertical";
        [NonSerialized]
        public const string KEY_SLOPE_SD = "StdDevSlope";
        [NonSerialized]
        public const string KEY_FACE = "Face";
        [NonSerialized]
        public const string KEY_PRISM_CONST = "PrismConstant";
        [NonSerialized]
        public const string KEY_PRISM_OFFSET = "PrismOffset";
        [NonSerialized]
        public const string KEY_ISFIXED = "IsFixed";
        [NonSerialized]
        public const string KEY_TEMPERATURE = "Temperature";
        [NonSerialized]
        public const string KEY_PRESSURE = "Pressure";
        [NonSerialized]
        public const string KEY_START_ROUND = "StartOfRound";
        [NonSerialized]
        public const string KEY_END_ROUND = "EndOfRound";

        #endregion

        #region Properties


        /// <summary>
        /// Per-instance table name, set only through the IMultiTableItem.TableName setter or
        /// restored from serialized data.
        /// </summary>
        protected string m_TableName;

        /// <summary>
        /// Stays 0 until the IMultiTableItem.DeletePercentage setter stores a value clamped to the
        /// range 0 to 100.
        /// </summary>
        protected int m_DeletePercentage;

        /// <summary>
        /// Wraps the inherited EventTime. Reading builds a new GPSTime from it, and writing stores
        /// the value's GPSDateTime, so no GPSTime object is kept.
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
        /// The typed properties cast the boxed field value straight to their type, so a column
        /// holding DBNull, or a value of another boxed type, throws InvalidCastException.
        /// RawMeasurement reads the nullable real columns through GetRealOrNaN instead.
        /// </summary>
        public int PointID
        {
            get
            {
                return (int)Fields[KEY_POINT_ID].Value;
            }
            set
            {
                Fields[KEY_POINT_ID].Value = value;
            }
        }

        public int PointKey
        {
            get
            {
                return (int)Fields[KEY_POINT_KEY].Value;
            }
            set
            {
                Fields[KEY_POINT_KEY].Value = value;
            }
        }

        public string PointName
        {
            get
            {
                return (string)Fields[KEY_POINT_NAME].Value;
            }
            set
            {
                Fields[KEY_POINT_NAME].Value = value;
            }
        }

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

        public double TargetHeight
        {
            get
            {
                return (double)Fields[KEY_TARGET_HEIGHT].Value;
            }
            set
            {
                Fields[KEY_TARGET_HEIGHT].Value = value;
            }
        }
        
        public double HorizontalCircleReading
        {
            get
            {
                return (double)Fields[KEY_CIRCLE_HA].Value;
            }
            set
            {
                Fields[KEY_CIRCLE_HA].Value = value;
            }
        }

        public double VerticalAngle
        {
            get
            {
                return (double)Fields[KEY_ANGLE_VA].Value;
            }
            set
            {
                Fields[KEY_ANGLE_VA].Value = value;
            }
        }

        public double EDMDistance
        {
            get
            {
                return (double)Fields[KEY_EDM_DIST].Value;
            }
            set
            {
                Fields[KEY_EDM_DIST].Value = value;
            }
        }

        public double DistancePPM
        {
            get
            {
                return (double)Fields[KEY_DIST_PPM].Value;
            }
            set
            {
                Fields[KEY_DIST_PPM].Value = value;
            }
        }

        public double StdDevHorizontalCircleReading
        {
            get
            {
                return (double)Fields[KEY_HC_SD].Value;
            }
            set
            {
                Fields[KEY_HC_SD].Value = value;
            }
        }
        
        public double StdDevVerticalAngle
        {
            get
            {
                return (double)Fields[KEY_VA_SD].Value;
            }
            set
            {
                Fields[KEY_VA_SD].Value = value;
            }
        }
        
        public double StdDevSlopeDistance
        {
            get
            {
                return (double)Fields[KEY_SLOPE_SD].Value;
            }
            set
            {
                Fields[KEY_SLOPE_SD].Value = value;
            }
        }
        
        public int Face
        {
            get
            {
                return (int)Fields[KEY_FACE].Value;
            }
            set
            {
                Fields[KEY_FACE].Value = value;
            }
        }

        public double PrismConstant
        {
            get
            {
                return (double)Fields[KEY_PRISM_CONST].Value;
            }
            set
            {
                Fields[KEY_PRISM_CONST].Value = value;
            }
        }

        public double PrismOffset
        {
            get
            {
                return (double)Fields[KEY_PRISM_OFFSET].Value;
            }
            set
            {
                Fields[KEY_PRISM_OFFSET].Value = value;
            }
        }

        /// <summary>
        /// Stored as an int column: true writes 1 and false writes 0. On reading, only exactly 1
        /// counts as true, so a stored 2 reads back as false.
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

        public double Temperature
        {
            get
            {
                return (double)Fields[KEY_TEMPERATURE].Value;
            }
            set
            {
                Fields[KEY_TEMPERATURE].Value = value;
            }
        }
        public double Pressure
        {
            get
            {
                return (double)Fields[KEY_PRESSURE].Value;
            }
            set
            {
                Fields[KEY_PRESSURE].Value = value;
            }
        }

        public DateTime StartOfRound
        {
            get
            {
                return (DateTime)Fields[KEY_START_ROUND].Value;
            }
            set
            {
                Fields[KEY_START_ROUND].Value = value;
            }
        }

        public DateTime EndOfRound
        {
            get
            {
                return (DateTime)Fields[KEY_END_ROUND].Value;
            }
            set
            {
                Fields[KEY_END_ROUND].Value = value;
            }
        }

        /// <summary>
        /// Returns NaN when the field holds null or DBNull and otherwise casts to double. For
        /// example, a Pressure column set to DBNull by the RawMeasurement setter reads back as
        /// double.NaN.
        /// </summary>
        private double GetRealOrNaN(string key)
        {
            object v = Fields[key].Value;
            return (v == null || v is DBNull) ? double.NaN : (double)v;
        }

        /// <summary>
        /// The getter reads any field holding no value (null or DBNull) back as NaN;
        /// the setter stores DBNull for NaN inputs.
        /// </summary>
        public RawMeasurementData RawMeasurement
        {
            get
            {
                // The second constructor argument is an empty string because the record keeps no
                // column for it. The event time and the round start and end are rewrapped as
                // GPSTime values.
                RawMeasurementData rmd = new RawMeasurementData(GPSTime, "", new GPSTime(StartOfRound), new GPSTime(EndOfRound));

                rmd.DistancePPM = GetRealOrNaN(KEY_DIST_PPM);
                rmd.Face = Face;
                rmd.HorizontalCircleReading = GetRealOrNaN(KEY_CIRCLE_HA);
                rmd.InstrumentID = InstrumentID;
                rmd.InstrumentKey = InstrumentKey;
                rmd.IsFixed = IsFixed;
                rmd.PointID = PointID;
                rmd.PointKey = PointKey;
                rmd.PointName = PointName;
                rmd.Pressure = GetRealOrNaN(KEY_PRESSURE);
                rmd.PrismConstant = GetRealOrNaN(KEY_PRISM_CONST);
                rmd.PrismOffset = GetRealOrNaN(KEY_PRISM_OFFSET);
                rmd.EDMDistance = GetRealOrNaN(KEY_EDM_DIST);
                // SlopeDistance is not stored but derived as EDMDistance plus PrismConstant; for
                // example, 12.5 and 0.03 give 12.53. If either value is NaN, the result is NaN.
                rmd.SlopeDistance = rmd.EDMDistance + rmd.PrismConstant;
                rmd.StdDevHorizontalCircleReading = GetRealOrNaN(KEY_HC_SD);
                rmd.StdDevSlopeDistance = GetRealOrNaN(KEY_SLOPE_SD);
                rmd.StdDevVerticalAngle = GetRealOrNaN(KEY_VA_SD);
                // TargetHeight, Face, the identifiers and IsFixed are read with direct casts,
                // since the setter never writes DBNull into them.
                rmd.TargetHeight = TargetHeight;
                rmd.Temperature = GetRealOrNaN(KEY_TEMPERATURE);
                rmd.VerticalAngle = GetRealOrNaN(KEY_ANGLE_VA);

                return rmd;
            }
            set
            {
                // The event time comes from MeasurementTimeStamp. The constructor taking
                // RawMeasurementData also sets it just before calling this setter.
                GPSTime = value.MeasurementTimeStamp;
                // Each real value gets the same test: a NaN is written as DBNull directly into the
                // field, and any other number goes through its typed property.
                if (double.IsNaN(value.DistancePPM))
                {
                    Fields[KEY_DIST_PPM].Value = DBNull.Value;
                }
                else
                {
                    DistancePPM = value.DistancePPM;
                }
                Face = value.Face;
                if (double.IsNaN(value.HorizontalCircleReading))
                {
                    Fields[KEY_CIRCLE_HA].Value = DBNull.Value;
                }
                else
                {
                    HorizontalCircleReading = value.HorizontalCircleReading;
                }
                InstrumentID = value.InstrumentID;
                InstrumentKey = value.InstrumentKey;
                IsFixed = value.IsFixed;
                PointID = value.PointID;
                PointKey = value.PointKey;
                PointName = value.PointName;
                if (double.IsNaN(value.Pressure))
                {
                    Fields[KEY_PRESSURE].Value = DBNull.Value;
                }
                else
                {
                    Pressure = value.Pressure;
                }
                if (double.IsNaN(value.PrismConstant))
                {
                    Fields[KEY_PRISM_CONST].Value = DBNull.Value;
                }
                else
                {
                    PrismConstant = value.PrismConstant;
                }
                if (double.IsNaN(value.PrismOffset))
                {
                    Fields[KEY_PRISM_OFFSET].Value = DBNull.Value;
                }
                else
                {
                    PrismOffset = value.PrismOffset;
                }
                // we can calculate HD from HA and VA, so the only value needed to store is the EDM distance
                if (double.IsNaN(value.EDMDistance))
                {
                    Fields[KEY_EDM_DIST].Value = DBNull.Value;
                }
                else
                {
                    EDMDistance = value.EDMDistance;
                }
                if (double.IsNaN(value.StdDevHorizontalCircleReading))
                {
                    Fields[KEY_HC_SD].Value = DBNull.Value;
                }
                else
                {
                    StdDevHorizontalCircleReading = value.StdDevHorizontalCircleReading;
                }
                if (double.IsNaN(value.StdDevSlopeDistance))
                {
                    Fields[KEY_SLOPE_SD].Value = DBNull.Value;
                }
                else
                {
                    StdDevSlopeDistance = value.StdDevSlopeDistance;
                }
                if (double.IsNaN(value.StdDevVerticalAngle))
                {
                    Fields[KEY_VA_SD].Value = DBNull.Value;
                }
                else
                {
                    StdDevVerticalAngle = value.StdDevVerticalAngle;
                }
                // TargetHeight is copied without a NaN test, so a NaN target height is stored as a
                // NaN double rather than as DBNull.
                TargetHeight = value.TargetHeight;
                if (double.IsNaN(value.Temperature))
                {
                    Fields[KEY_TEMPERATURE].Value = DBNull.Value;
                }
                else
                {
                    Temperature = value.Temperature;
                }
                if (double.IsNaN(value.VerticalAngle))
                {
                    Fields[KEY_ANGLE_VA].Value = DBNull.Value;
                }
                else
                {
                    VerticalAngle = value.VerticalAngle;
                }
                // Round start and end are stored as plain DateTime values taken from the GPSTime
                // objects' GPSDateTime.
                StartOfRound = value.StartOfRound.GPSDateTime;
                EndOfRound = value.EndOfRound.GPSDateTime;
            }
        }

		/// <summary>
		/// Starts at -1 until the IMultiLifeTimeItem.DefaultLifetime setter or deserialization
		/// supplies a value.
		/// </summary>
		private int m_DefaultLifetime = (-1);

		#endregion

		#region Constructors

        /// <summary>
        /// Every construction path must run CreateTable before any property is touched, because
        /// each property indexes Fields by key.
        /// </summary>
        public RawMeasurementLogItem()
        {
            CreateTable();
        }

        /// <summary>
        /// Table name and lifetime are set through the explicit interface setters, so the name is
        /// normalized and prefixed; then the measurement is copied in. A null moduleTypeAndConfig
        /// throws in the name setter's Replace call.
        /// </summary>
        public RawMeasurementLogItem(RawMeasurementData rawDataObj, string moduleTypeAndConfig, int lifeTimeHours) : this()
        {
            ((IMultiTableItem)this).TableName = moduleTypeAndConfig;
            ((IMultiLifeTimeItem)this).DefaultLifetime = lifeTimeHours;
            GPSTime = rawDataObj.MeasurementTimeStamp;
            RawMeasurement = rawDataObj;
        }

        /// <summary>
        /// Builds the column set with its defaults, then hands this item and the row to the
        /// inherited FillItemFromRowStrictly.
        /// </summary>
        public RawMeasurementLogItem(DataRow row)
            : this()
        {
            FillItemFromRowStrictly(this, row);
        }
		#endregion

        #region ISerializable Members

        /// <summary>
        /// This constructor does not chain to the default one, so it calls CreateTable itself. It
        /// then reads the keys "t", "p" and "d", which must match those written in GetObjectData,
        /// and calls SetObjectData once the columns exist.
        /// </summary>
        public RawMeasurementLogItem(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            CreateTable();
            
            m_TableName = info.GetString("t");
            m_DeletePercentage = info.GetInt32("p");
            m_DefaultLifetime = info.GetInt32("d");

            SetObjectData(info, context);
        }
        #endregion

        /// <summary>
        /// Registers all 21 columns with their defaults: PointKey starts at -1, Face at 1, the
        /// round times at DateTime.MinValue, and the rest at 0, 0.0 or an empty string. The second
        /// FieldType argument is false for exactly the eleven real columns the RawMeasurement
        /// setter may set to DBNull, and true for the other ten.
        /// </summary>
        private void CreateTable()
        {
            Fields.Add(KEY_POINT_ID, new FieldDescriptor(KEY_POINT_ID, 0, new FieldType(DALDataTypes.Int, true, false)));
            Fields.Add(KEY_POINT_KEY, new FieldDescriptor(KEY_POINT_KEY, (-1), new FieldType(DALDataTypes.Int, true, false)));
            Fields.Add(KEY_POINT_NAME, new FieldDescriptor(KEY_POINT_NAME, "", new FieldType(DALDataTypes.NVarChar, true, false)));
            Fields.Add(KEY_INSTRUMENT_ID, new FieldDescriptor(KEY_INSTRUMENT_ID, 0, new FieldType(DALDataTypes.Int, true, false)));
            Fields.Add(KEY_INSTRUMENT_KEY, new FieldDescriptor(KEY_INSTRUMENT_KEY, 0, new FieldType(DALDataTypes.Int, true, false)));
            Fields.Add(KEY_CIRCLE_HA, new FieldDescriptor(KEY_CIRCLE_HA, 0.0, new FieldType(DALDataTypes.Real, false, false)));
            Fields.Add(KEY_ANGLE_VA, new FieldDescriptor(KEY_ANGLE_VA, 0.0, new FieldType(DALDataTypes.Real, false, false)));
            Fields.Add(KEY_EDM_DIST, new FieldDescriptor(KEY_EDM_DIST, 0.0, new FieldType(DALDataTypes.Real, false, false)));
            Fields.Add(KEY_DIST_PPM, new FieldDescriptor(KEY_DIST_PPM, 0.0, new FieldType(DALDataTypes.Real, false, false)));
            Fields.Add(KEY_HC_SD, new FieldDescriptor(KEY_HC_SD, 0.0, new FieldType(DALDataTypes.Real, false, false)));
            Fields.Add(KEY_VA_SD, new FieldDescriptor(KEY_VA_SD, 0.0, new FieldType(DALDataTypes.Real, false, false)));
            Fields.Add(KEY_SLOPE_SD, new FieldDescriptor(KEY_SLOPE_SD, 0.0, new FieldType(DALDataTypes.Real, false, false)));
            Fields.Add(KEY_FACE, new FieldDescriptor(KEY_FACE, 1, new FieldType(DALDataTypes.Int, true, false)));
            Fields.Add(KEY_PRISM_CONST, new FieldDescriptor(KEY_PRISM_CONST, 0.0, new FieldType(DALDataTypes.Real, false, false)));
            Fields.Add(KEY_PRISM_OFFSET, new FieldDescriptor(KEY_PRISM_OFFSET, 0.0, new FieldType(DALDataTypes.Real, false, false)));
            Fields.Add(KEY_ISFIXED, new FieldDescriptor(KEY_ISFIXED, 0, new FieldType(DALDataTypes.Int, true, false)));
            Fields.Add(KEY_TEMPERATURE, new FieldDescriptor(KEY_TEMPERATURE, 0.0, new FieldType(DALDataTypes.Real, false, false)));
            Fields.Add(KEY_PRESSURE, new FieldDescriptor(KEY_PRESSURE, 0.0, new FieldType(DALDataTypes.Real, false, false)));
            Fields.Add(KEY_TARGET_HEIGHT, new FieldDescriptor(KEY_TARGET_HEIGHT, 0.0, new FieldType(DALDataTypes.Real, true, false)));
            Fields.Add(KEY_START_ROUND, new FieldDescriptor(KEY_START_ROUND, DateTime.MinValue, new FieldType(DALDataTypes.DateTime, true, false)));
            Fields.Add(KEY_END_ROUND, new FieldDescriptor(KEY_END_ROUND, DateTime.MinValue, new FieldType(DALDataTypes.DateTime, true, false)));
        }




        #region BaseLogItem methods

        /// <summary>
        /// Returns the stored percentage, which is 0 until the interface setter has run.
        /// </summary>
        public override int DeletePercentage
        {
            get
            {
                return m_DeletePercentage;
            }
        }

        int IMultiTableItem.DeletePercentage
        {
            set
            {
                // Clamps out-of-range input: -5 is stored as 0 and 150 as 100.
                if (value < 0) value = 0;
                if (value > 100) value = 100;
                m_DeletePercentage = value;
            }
        }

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
                // Normalizes the name before prefixing it. For "Module [A.B]", the spaces are
                // dropped, "[" becomes "." and "]" is dropped, giving "Module.A.B". Every dot then
                // becomes an underscore, so the table name is "RawMeas_Module_A_B".
                value = value.Replace(" ", "");
                value = value.Replace("[", ".");
                value = value.Replace("]", "");

                m_TableName = "RawMeas_" + value.Replace('.', '_');
            }
        }

        /// <summary>
        /// Returns -1 unless a lifetime was set through the IMultiLifeTimeItem setter or restored
        /// from serialized data.
        /// </summary>
        public override int DefaultLifetime
        {
            get
            {
                return m_DefaultLifetime;
            }
        }

        int IMultiLifeTimeItem.DefaultLifetime
        {
            set
            {
                m_DefaultLifetime = value;
            }
        }

        public override string ShortDescription
        {
            get 
            {
                return "Raw Measurement LogItem";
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
        /// A row is identified by event time, point name and face, so two measurements of the same
        /// point at the same time are distinct only when taken on different faces.
        /// </summary>
        public override PrimaryKey PrimaryKey
        {
            get 
            {
                return new PrimaryKey(Fields[KEY_EVENTTIME], Fields[KEY_POINT_NAME], Fields[KEY_FACE]);
            }
        }

        /// <summary>
        /// Delegates to the inherited FillRowFromItemStrictly, the counterpart of the helper used
        /// by the DataRow constructor.
        /// </summary>
        public override void FillDataRow(DataRow row)
        {
            FillRowFromItemStrictly(row, this);
        }

        /// <summary>
        /// The clustered index uses event time, point key and instrument key, a different column
        /// set from PrimaryKey.
        /// </summary>
        public override string[] ClusteredIndexColumns
        {
            get
            {
                //the following 3 columns will be the clustered key
                return new string[] { KEY_EVENTTIME, KEY_POINT_KEY, KEY_INSTRUMENT_KEY };
            }
        }	

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Writes the base data first, then the three instance values under the keys the
        /// serialization constructor reads back.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("t", m_TableName);
            info.AddValue("p", m_DeletePercentage);
            info.AddValue("d", m_DefaultLifetime);
        }



        #endregion
    }
}
