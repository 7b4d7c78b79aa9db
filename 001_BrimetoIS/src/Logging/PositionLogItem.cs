/*
 * Holds one logged position record as named, typed values in the inherited Fields dictionary, and
 * exposes them through typed properties that cast on each read and write. The DAPosition property
 * converts a whole DAPosition object to and from those fields. Every constructor path runs
 * CreateTable first: the default constructor calls it and the other constructors chain to it,
 * except deserialization, which calls it directly. This order matters because every getter and
 * setter indexes Fields by key and would fail on a missing key. Table name, delete percentage and
 * lifetime are kept in plain fields beside the dictionary and are written explicitly during custom
 * serialization.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Brimeto.Geodetic.Math;
using Brimeto.Geodetic.Antenna;
using Brimeto.IS.Base;

namespace Brimeto.IS.Logging
{
    [Serializable]
    public class PositionLogItem : EventLogItem, ISerializable, IMultiLifeTimeItem, IMultiTableItem
    {
        /// <summary>
        /// These constants are the dictionary keys in Fields and also the column names used by the
        /// row fill helpers, the clustered index and the filter descriptors, so renaming one
        /// renames the stored column.
        /// </summary>
        [NonSerialized]
        public const string KEY_STATION_ID = "StationID";
        [NonSerialized]
        public const string KEY_STATION_KEY = "StationKey";
        [NonSerialized]
        public const string KEY_BASE_ID = "BaseID";
        [NonSerialized]
        public const string KEY_BASE_KEY = "BaseKey";
        [NonSerialized]
        public const string KEY_POS_VEC1 = "PosVec1";
        [NonSerialized]
        public const string KEY_POS_VEC2 = "PosVec2";
        [NonSerialized]
        public const string KEY_POS_VEC3 = "PosVec3";
        [NonSerialized]
        public const string KEY_COV_MAT_X = "CovMat_X";
        [NonSerialized] 
        public const string KEY_COV_MAT_XY = "CovMat_XY";
        [NonSerialized]
        public const string KEY_COV_MAT_Y = "CovMat_Y";
        [NonSerialized] 
        public const string KEY_COV_MAT_XZ = "CovMat_XZ";
        [NonSerialized] 
        public const string KEY_COV_MAT_YZ = "CovMat_YZ";
        [NonSerialized]
        public const string KEY_COV_MAT_Z = "CovMat_Z";
        [NonSerialized]
        public const string KEY_TYPE = "Type";
        [NonSerialized]
        public const string KEY_DOP = "PDOP";
        [NonSerialized]
        public const string KEY_NUM_SAT = "NumSat";
        [NonSerialized]
        public const string KEY_NUM_SAT_GPS = "NumSatGPS";
        [NonSerialized]
        public const string KEY_ISFIXED = "IsFixed";

        #region fields
        /// <summary>
        /// Stays null after the default and DataRow constructors; it is assigned only through the
        /// IMultiTableItem.TableName setter or restored during deserialization.
        /// </summary>
        protected string m_TableName;
        #endregion


        #region properties
        /// <summary>
        /// returns or sets the GPS time of the current event providing the 
        /// corecding event timestamp
        /// </summary>
        public Brimeto.IS.Base.GPSTime GPSTime
        {
            // Each read wraps EventTime in a new GPSTime, and each write stores only GPSDateTime
            // back into EventTime, so the GPS time has no storage of its own.
            get { return new Brimeto.IS.Base.GPSTime(this.EventTime); }
            set { this.EventTime = value.GPSDateTime; }
        }

        /// <summary>
        /// returns or sets the data augmented StationID
        /// </summary>
        public Int32 StationID
        {
            // Unboxing requires the stored object to be a boxed Int32 exactly; CreateTable seeds
            // an int 0, and a value of any other boxed type (for example a long) would throw
            // InvalidCastException here.
            get { return (Int32)Fields[KEY_STATION_ID].Value; }
            set { Fields[KEY_STATION_ID].Value = value; }
        }

        /// <summary>
        /// returns or sets the unique Station-Key being the base ID when disregarding 
        /// wether the Station was a rover or a base
        /// </summary>
        public Int32 StationKey
        {
            // Unlike the other ID fields, CreateTable seeds this key with -1 rather than 0.
            get { return (Int32)Fields[KEY_STATION_KEY].Value; }
            set { Fields[KEY_STATION_KEY].Value = value; }
        }

        /// <summary>
        /// returns or sets the data augmented base ID
        /// </summary>
        public Int32 BaseID
        {
            get { return (Int32)Fields[KEY_BASE_ID].Value; }
            set { Fields[KEY_BASE_ID].Value = value; }
        }

        /// <summary>
        /// returns or sets the un-augmented base ID (as sent back by the GPS in the dynamic position message)
        /// </summary>
        public Int32 BaseKey
        {
            get { return (Int32)Fields[KEY_BASE_KEY].Value; }
            set { Fields[KEY_BASE_KEY].Value = value; }
        }

        /// <summary>
        /// returns or sets the position vector
        /// </summary>
        public Vector PositionVector
        {
            get 
            { 
                // Builds a fresh three-element vector on every read from PosVec1, PosVec2 and
                // PosVec3 in that order, so changing the returned vector does not change the item.
                return new Vector(new double[] {
                    (double)Fields[KEY_POS_VEC1].Value,
                    (double)Fields[KEY_POS_VEC2].Value,
                    (double)Fields[KEY_POS_VEC3].Value });
            }
            set
            {
                // Reads indices 0 to 2 only; the vector must have at least three elements, and any
                // further elements are dropped.
                Fields[KEY_POS_VEC1].Value = value[0];
                Fields[KEY_POS_VEC2].Value = value[1];
                Fields[KEY_POS_VEC3].Value = value[2];
            }
        }

        /// <summary>
        /// returns or sets the covariance matrix for the position
        /// </summary>
        public SymmetricMatrix CovarianceMatrix
        {
            get 
            {
                // Only six values are stored for the 3x3 matrix: the diagonal plus the entries
                // with row greater than column ([1,0], [2,0], [2,1]), and only those cells are
                // written here.
                SymmetricMatrix covMat = new SymmetricMatrix(3);
                covMat[0, 0] = (double)Fields[KEY_COV_MAT_X].Value;
                covMat[1, 0] = (double)Fields[KEY_COV_MAT_XY].Value;
                covMat[1, 1] = (double)Fields[KEY_COV_MAT_Y].Value;
                covMat[2, 0] = (double)Fields[KEY_COV_MAT_XZ].Value;
                covMat[2, 1] = (double)Fields[KEY_COV_MAT_YZ].Value;
                covMat[2, 2] = (double)Fields[KEY_COV_MAT_Z].Value;
                return covMat;
            }
            set
            {
                // Reads back the same six cells that the getter fills, so a get followed by a set
                // round-trips without change.
                Fields[KEY_COV_MAT_X].Value  = value[0, 0];
                Fields[KEY_COV_MAT_XY].Value = value[1, 0];
                Fields[KEY_COV_MAT_Y].Value  = value[1, 1];
                Fields[KEY_COV_MAT_XZ].Value = value[2, 0];
                Fields[KEY_COV_MAT_YZ].Value = value[2, 1]; 
                Fields[KEY_COV_MAT_Z].Value  = value[2, 2];
            }
        }

        /// <summary>
        /// returns or sets the position type
        /// </summary>
        public Int32 Type
        {
            get { return (Int32)Fields[KEY_TYPE].Value; }
            set { Fields[KEY_TYPE].Value = value; }
        }

        /// <summary>
        /// returns or sets the PDOP
        /// </summary>
        public Double Pdop
        {
            get { return (Double)Fields[KEY_DOP].Value; }
            set { Fields[KEY_DOP].Value = value; }
        }

        /// <summary>
        /// returns or sets the number of satallites used to calculate the position
        /// </summary>
        public Int32 NumSat
        {
            get { return (Int32)Fields[KEY_NUM_SAT].Value; }
            set { Fields[KEY_NUM_SAT].Value = value; }
        }

        /// <summary>
        /// returns or sets the number of GPS satallites used to calculate the position
        /// </summary>
        public Int32 NumSatGPS 
        { 
            get { return (Int32)Fields[KEY_NUM_SAT_GPS].Value; }
            set { Fields[KEY_NUM_SAT_GPS].Value = value; }
        }

        /// <summary>
        /// returns or sets the fixedness flag
        /// </summary>
        public bool IsFixed
        {
            // Stored as an Int32 flag; only 1 reads as true, so a stored 2 or -1 reads as false,
            // while the setter writes only 1 or 0.
            get { return (((Int32)Fields[KEY_ISFIXED].Value) == 1);  }
            set { Fields[KEY_ISFIXED].Value = value ? 1 : 0; }
        }

        /// <summary>
        /// Getter and setter copy field by field, so each read returns a new DAPosition and changes
        /// made to it are not written back unless it is assigned again.
        /// </summary>
        public DAPosition DAPosition
        {
            get 
            {
                // use the constructor where position type, timestamp, config string and number of sat
                // and gps sat is set
                DAPosition position = new DAPosition(Type, this.GPSTime, "", NumSat, NumSatGPS, Pdop);

                // set the rest of specific attributes
                position.StationID       = this.StationID;
                // StationKey and BaseKey map to the Unique* properties of DAPosition, while
                // StationID and BaseID map to the plain ID properties.
                position.UniqueStationID = this.StationKey;
                position.BaseID          = this.BaseID;
                position.UniqueBaseID    = this.BaseKey;
                position.Vector          = this.PositionVector;
                position.Covariance      = this.CovarianceMatrix;

                position.IsFixed         = this.IsFixed;

                return position;
            }
            set
            {
                // No config string is copied from the value, so a DAPosition read back through the
                // getter always carries the empty config string passed to its constructor.
                this.Type             = value.Type;
                // ReceiveTimeStamp goes through the GPSTime setter and ends up in EventTime, which
                // is the first clustered index column.
                this.GPSTime          = value.ReceiveTimeStamp;
                this.StationID        = value.StationID;
                this.StationKey       = value.UniqueStationID;
                this.BaseID           = value.BaseID;
                this.BaseKey          = value.UniqueBaseID;
                this.PositionVector   = value.Vector;
                this.CovarianceMatrix = value.Covariance;
                this.Pdop             = value.Pdop;
                this.NumSat           = value.NumSat;
                this.NumSatGPS        = value.NumSatGPS;
                this.IsFixed          = value.IsFixed;
            }
        }
        #endregion


        #region c'tor's
        /// <summary>
        /// Registers every field with its default; at this point the lifetime is 24, the delete
        /// percentage is 10 and the table name is null.
        /// </summary>
        public PositionLogItem()
        {
            this.CreateTable();
        }
        /// <summary>
        /// Goes through the explicit interface setters so that the table name is normalised; a null
        /// moduleTypeAndConfig makes the Replace call there throw NullReferenceException.
        /// </summary>
        public PositionLogItem(DAPosition daPosition, 
            string moduleTypeAndConfig, int lifeTimeHours) 
        :
            this()
        {
            ((IMultiTableItem)this).TableName = moduleTypeAndConfig;

            ((IMultiLifeTimeItem)this).DefaultLifetime = lifeTimeHours;

            // Runs last, after this() has created the fields, because the DAPosition setter writes
            // into them.
            this.DAPosition = daPosition;
        }

        /// <summary>
        /// The fields must exist before the strict fill, which is why this() runs first; the table
        /// name is not set by this path.
        /// </summary>
        public PositionLogItem(DataRow row) : this()
        {
            BaseLogItem.FillItemFromRowStrictly(this, row);
        }
        #endregion

        /// <summary>
        /// This constructor is required by the .NET Framework to support
        /// deserialization if this object.
        /// </summary>
        public PositionLogItem(SerializationInfo info, StreamingContext context) : base(info,context)
        {
            // Called after the base deserialization constructor and before SetObjectData, so the
            // keys already exist when the serialized data is applied.
            this.CreateTable();

            // The keys "t", "p" and "d" must match those written in GetObjectData. The delete
            // percentage is assigned directly here, so the 0 to 100 clamp in the interface setter
            // is not applied.
            this.m_TableName = info.GetString("t");
            this.m_DeletePercentage = info.GetInt32("p");
            this.m_DefaultLifetime = info.GetInt32("d");

            this.SetObjectData(info, context);
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so this must run only once
        /// per instance; each constructor path calls it exactly once.
        /// </summary>
        private void CreateTable()
        {
            Dictionary<string, FieldDescriptor> fields = this.Fields;

            fields.Add(KEY_STATION_ID, new FieldDescriptor(KEY_STATION_ID, 0, new FieldType(DALDataTypes.Int32)));
            fields.Add(KEY_STATION_KEY, new FieldDescriptor(KEY_STATION_KEY, -1, new FieldType(DALDataTypes.Int32)));
            fields.Add(KEY_BASE_ID, new FieldDescriptor(KEY_BASE_ID, 0, new FieldType(DALDataTypes.Int32)));
            fields.Add(KEY_BASE_KEY, new FieldDescriptor(KEY_BASE_KEY, 0, new FieldType(DALDataTypes.Int32)));

            fields.Add(KEY_POS_VEC1, new FieldDescriptor(KEY_POS_VEC1, 0.0, new FieldType(DALDataTypes.Double)));
            fields.Add(KEY_POS_VEC2, new FieldDescriptor(KEY_POS_VEC2, 0.0, new FieldType(DALDataTypes.Double)));
            fields.Add(KEY_POS_VEC3, new FieldDescriptor(KEY_POS_VEC3, 0.0, new FieldType(DALDataTypes.Double)));

            fields.Add(KEY_COV_MAT_X,  new FieldDescriptor(KEY_COV_MAT_X, 0.0, new FieldType(DALDataTypes.Double)));
            fields.Add(KEY_COV_MAT_XY, new FieldDescriptor(KEY_COV_MAT_XY, 0.0, new FieldType(DALDataTypes.Double)));
            fields.Add(KEY_COV_MAT_Y,  new FieldDescriptor(KEY_COV_MAT_Y, 0.0, new FieldType(DALDataTypes.Double)));
            fields.Add(KEY_COV_MAT_XZ, new FieldDescriptor(KEY_COV_MAT_XZ, 0.0, new FieldType(DALDataTypes.Double)));
            fields.Add(KEY_COV_MAT_YZ, new FieldDescriptor(KEY_COV_MAT_YZ, 0.0, new FieldType(DALDataTypes.Double)));
            fields.Add(KEY_COV_MAT_Z,  new FieldDescriptor(KEY_COV_MAT_Z, 0.0, new FieldType(DALDataTypes.Double)));

            fields.Add(KEY_TYPE, new FieldDescriptor(KEY_TYPE, 0, new FieldType(DALDataTypes.Int32)));
            fields.Add(KEY_DOP, new FieldDescriptor(KEY_DOP, 0.0, new FieldType(DALDataTypes.Double, false)));
            fields.Add(KEY_NUM_SAT, new FieldDescriptor(KEY_NUM_SAT, 0, new FieldType(DALDataTypes.Int32,false)));
            fields.Add(KEY_NUM_SAT_GPS, new FieldDescriptor(KEY_NUM_SAT_GPS, 0, new FieldType(DALDataTypes.Int32, false)));
            fields.Add(KEY_ISFIXED, new FieldDescriptor(KEY_ISFIXED, 0, new FieldType(DALDataTypes.Int32)));
        }
        #region LogItem methods

        /// <summary>
        /// Read-only here; callers can change the value only by casting to IMultiTableItem.
        /// </summary>
        public override int DeletePercentage
        {
            get { return this.m_DeletePercentage; }
        }

        int IMultiTableItem.DeletePercentage 
        {
            set 
            {
                // Clamps to the range 0 to 100: -5 becomes 0, 150 becomes 100, and 40 is kept.
                if (value < 0) value = 0;
                if (value > 100) value = 100;
                this.m_DeletePercentage = value; 
            }
        }

        public override string TableName
        {
            get { return this.m_TableName; }
        }

        protected int m_DeletePercentage = 10;

        string IMultiTableItem.TableName
        {
            set 
            {
                // the key is expected to identify the receiver by type and configuration
                // prepend with DAPos_
                value = value.Replace(" ", "");
                this.m_TableName = "DAPos_" + value.Replace('.','_');
            }
        }

        /// <summary>
        /// The constructor that sets this value names its argument lifeTimeHours; the default is
        /// 24.
        /// </summary>
        private int m_DefaultLifetime = 24;

        public override int DefaultLifetime
        {
            get { return this.m_DefaultLifetime; }
        }

        int IMultiLifeTimeItem.DefaultLifetime 
        {
            // Stored without validation, so zero or negative values are kept as given.
            set { this.m_DefaultLifetime = value; }
        }

        public override string ShortDescription
        {
            get { return "Positions LogItem"; }
        }

        public override string LongDescription
        {
            get { throw new System.NotImplementedException(); }
        }

        public override PrimaryKey PrimaryKey
        {
            get { return null; }
        }

        public override void FillDataRow(DataRow row)
        {
            // Counterpart of the DataRow constructor; both use the strict helpers over the same
            // Fields keys.
            BaseLogItem.FillRowFromItemStrictly(row, this);
        }

        public override string[] ClusteredIndexColumns
        {
            // Rows are ordered by event time, then station key, then base key; KEY_EVENTTIME comes
            // from the base class.
            get { return new string[] { KEY_EVENTTIME, KEY_STATION_KEY, KEY_BASE_KEY }; }
        }

        public static FilterableField FilterField_BaseKey
        {
            // Each access builds a new descriptor. The two integer key filters pass 0 and 500 as
            // their last two arguments, while the double filters below pass null for both.
            get { return new FilterableField(KEY_BASE_KEY, typeof(int), DALDataTypes.Int32, 0, 500); }
        }

        public static FilterableField FilterField_StationKey 
        {
            get { return new FilterableField(KEY_STATION_KEY, typeof(int), DALDataTypes.Int32, 0, 500); }
        }

        public static FilterableField FilterField_PosVec1
        {
            get { return new FilterableField(KEY_POS_VEC1, typeof(double), DALDataTypes.Double, null, null); }
        }

        public static FilterableField FilterField_PosVec2
        {
            get { return new FilterableField(KEY_POS_VEC2, typeof(double), DALDataTypes.Double, null, null); }
        }

        public static FilterableField FilterField_PosVec3
        {
            get { return new FilterableField(KEY_POS_VEC3, typeof(double), DALDataTypes.Double, null, null); }
        }

        public static FilterableField FilterField_CovMatX
        {
            get { return new FilterableField(KEY_COV_MAT_X, typeof(double), DALDataTypes.Double, null, null); }
        }
        public static FilterableField FilterField_CovMatXY
        {
            get { return new FilterableField(KEY_COV_MAT_XY, typeof(double), DALDataTypes.Double, null, null); }
        }
        public static FilterableField FilterField_CovMatY
        {
            get { return new FilterableField(KEY_COV_MAT_Y, typeof(double), DALDataTypes.Double, null, null); }
        }
        public static FilterableField FilterField_CovMatXZ
        {
            get { return new FilterableField(KEY_COV_MAT_XZ, typeof(double), DALDataTypes.Double, null, null); }
        }
        public static FilterableField FilterField_CovMatYZ
        {
            get { return new FilterableField(KEY_COV_MAT_YZ, typeof(double), DALDataTypes.Double, null, null); }
        }
        public static FilterableField FilterField_CovMatZ
        {
            get { return new FilterableField(KEY_COV_MAT_Z, typeof(double), DALDataTypes.Double, null, null); }
        }

        #endregion

        #region ISerializable Members

        //Implement this method to serialize data. The method is called
        //on serialization.
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base class writes its data first. The three extra values use short keys that the
            // deserialization constructor reads back, so a key renamed on one side only breaks
            // deserialization.
            base.GetObjectData(info, context);

            info.AddValue("t", this.m_TableName);
            info.AddValue("p", this.m_DeletePercentage);
            info.AddValue("d", this.m_DefaultLifetime);
        }
        #endregion
    }
}
