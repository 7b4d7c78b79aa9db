using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

using Brimeto.IS.Base;

namespace Brimeto.IS.Logging
{
    /// <summary>
    /// Most fundamental Log Item class. 
    /// Most of what is included in deriving classes is in this class
    /// (do not redefine any members in deriving classes!)
    /// </summary>
    [Serializable]
    public abstract class BaseLogItem : ILogItem, ISerializable
    {
        #region Construction

        /// <summary>
        /// Constructor. Creates the fields dictionary and adds the primary key field <see cref="LogTime"/>
        /// </summary>
        public BaseLogItem()
        {
            // LogTime is always the first field, defaulting to DateTime.MinValue.
            m_Fields = new Dictionary<string, FieldDescriptor>();
            m_Fields.Add(KEY_LOGTIME, new FieldDescriptor(KEY_LOGTIME, DateTime.MinValue,
                new FieldType(DALDataTypes.SQLTime, true, false)));
        }

        #endregion

        #region Log Item Creation

        /// <summary>
        /// This method fills the item with the info from the 
        /// embedded data row - exactly one item per field is expected and possible.
        /// </summary>
        /// <param name="item">The item to fill</param>
        /// <param name="row">The data row</param>
        public static void FillItemFromRowStrictly(ILogItem item, DataRow row)
        {
            Dictionary<string, FieldDescriptor> fields = item.Fields;
            if (fields.Count != row.ItemArray.Length)
                throw new ArgumentException("Data Row and Log Item do not match.", "");
            object val;
            foreach (string columnName in fields.Keys)
            {
                val = row[columnName];
                if (val == DBNull.Value) val = null;
                fields[columnName].Value = val;
            }
        }

        /// <summary>
        /// This method fills the item with the info from the 
        /// embedded data row - it only fills items required by the log item and
        /// present in the data row
        /// </summary>
        /// <param name="item">The item to fill</param>
        /// <param name="row">The data row</param>
        public static void FillItemFromRowLessStrictly(ILogItem item, DataRow row)
        {
            Dictionary<string, FieldDescriptor> fields = item.Fields;
            object val;
            foreach (string columnName in fields.Keys)
            {
                if (row.Table.Columns.Contains(columnName))
                {
                    val = row[columnName];
                    if (val == DBNull.Value) val = null;
                    fields[columnName].Value = val;
                }
            }
        }

        /// <summary>
        /// This method fills the data row with the info from the 
        /// embedded log item - exactly one item per field is expected and possible.
        /// </summary>
        /// <param name="row">The data row</param>
        /// <param name="item">The item to fill</param>
        public static void FillRowFromItemStrictly(DataRow row, ILogItem item)
        {
            Dictionary<string, FieldDescriptor> fields = item.Fields;
            if (fields.Count != row.ItemArray.Length)
                throw new ArgumentException("Data Row and Log Item do not match.", "");
            object val;
            foreach (string columnName in fields.Keys)
            {
                val = fields[columnName].Value;
                if (val == null) val = DBNull.Value;
                row[columnName] = val;
            }
        }

        /// <summary>
        /// This method fills the data row with the info stored in this log item.
        /// </summary>
        /// <param name="row">The data row to fill</param>
        public abstract void FillDataRow(DataRow row);

        #endregion

        #region prop LogTime
        /// <summary>
        /// LogTime property
        /// </summary>
        public DateTime LogTime { get { return (DateTime)m_Fields[KEY_LOGTIME].Value; } }


        /// <summary>
        /// Sets the log time to UTC now, not to be used by normal clients
        /// </summary>
        public void SetLogTimeUtcNow()
        {
            m_Fields[KEY_LOGTIME].Value = DateTime.UtcNow;
        }
        #endregion

        #region prop TableName
        /// <summary>
        /// Name of underlying data base table
        /// </summary>
        public abstract string TableName { get; }
        #endregion

        #region prop DeletePercentage
        /// <summary>
        /// Percentage when to start deleting when no space is left
        /// </summary>
        public abstract int DeletePercentage { get; }
        #endregion

        #region prop DefaultLifetime
        /// <summary>
        /// Default lifetime of log item
        /// </summary>
        public abstract int DefaultLifetime { get; }
        #endregion

        #region prop ShortDescription
        /// <summary>
        /// Short description of event
        /// </summary>
        public abstract string ShortDescription { get; }
        #endregion

        #region prop LongDescription
        /// <summary>
        /// Long description of event
        /// </summary>
        public abstract string LongDescription { get; }
        #endregion

        #region prop PrimaryKey
        /// <summary>
        /// Primary key of entry
        /// </summary>
        public abstract PrimaryKey PrimaryKey { get; }
        #endregion

        #region prop Fields
        /// <summary>
        /// Database fields (fields of log item that have to be stored in db table)
        /// </summary>
        public virtual Dictionary<string, FieldDescriptor> Fields
        {
            get { return m_Fields; }
        }
        #endregion

        #region prop FilterableFields
        /// <summary>
        /// Fields to filter. Implementation for BaseLogItem returns an empty ArrayList.
        /// </summary>
        private ArrayList GetFilterableFields()
        {
            ArrayList ret = new ArrayList();
            // Base class has no filterable fields
            return ret;
        }
        #endregion

        #region prop ForeignKeys 
        /// <summary>
        /// Foreign Keys Descriptors of Log Item. Default Implementation
        /// returns an empty array.
        /// </summary>
        public virtual ForeignKey[] ForeignKeys
        {
            get { return new ForeignKey[] { }; }
        }
        #endregion

        #region prop DependentItems
        /// <summary>
        /// Descriptor of log items to be deleted together with this log item (but
        /// that are not referenced through Foreign Keys), e.g. a log item describing
        /// details about the item. Arranged as Dependent log item type name + field name
        /// Default Implementation returns an empty Array.
        /// </summary>
        public virtual ILogItem[] DependentItems
        {
            get { return new BaseLogItem[] { }; }
        }
        #endregion

        #region ToString()
        /// <summary>
        /// Default implementation for ToString()
        /// </summary>
        public override string ToString()
        {
            return LogTime.ToString("yyyy-MM-dd HH:mm:ss");
        }
        #endregion

        /// <summary>
        /// This method may be used for classes that have a variable number of fields
        /// depending on configuration.
        /// </summary>
        public virtual void CreateFields()
        {
        }

        #region ApproxSize

        private const int FIELD_DEF_SIZE = 50;

        /// <summary>
        /// This is an estimate: 50 per field plus the data size. Strings count 2 bytes per char,
        /// int and uint 4, double and DateTime 8, byte arrays their length. Long and null values
        /// count nothing. For example, one 10-char string field plus one int field gives 100 + 24 =
        /// 124.
        /// </summary>
        public virtual int ApproxSize
        {
            get
            {
                int dataSize = 0;
                object val;
                foreach (FieldDescriptor fieldDesc in this.Fields.Values)
                {
                    val = fieldDesc.Value;
                    if (val is string)
                    {
                        dataSize += 2 * (((string)val).Length);
                    }
                    else if (val is int || val is uint)
                    {
                        dataSize += 4;
                    }
                    else if (val is Byte[])
                    {
                        dataSize += (((byte[])val).Length);
                    }
                    else if (val is double)
                    {
                        dataSize += 8;
                    }
                    else if (val is DateTime)
                    {
                        dataSize += 8;
                    }
                }

                return (FIELD_DEF_SIZE * this.Fields.Count + dataSize);
            }
        }
        #endregion // ApproxSize

        public virtual string[] ClusteredIndexColumns
        {
            get
            {
                return new string[] { KEY_LOGTIME };
            }
        }

        /// <summary>
        /// Key of the field holding the log time of the log item
        /// </summary>
        public const string KEY_LOGTIME = "LogTime";

        #region Storage

        /// <summary>
        /// Map that stores all Data Fields
        /// </summary>
        [NonSerialized]
        private Dictionary<string, FieldDescriptor> m_Fields;

        #endregion

        #region Serialisation

        /// <summary>
        /// Serializes the Log Item to a SerializationStream of a server object
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // This is the live dictionary, not a copy.
            Dictionary<string, FieldDescriptor> fields = Fields;
            foreach (string key in fields.Keys)
            {
                info.AddValue(key, fields[key].Value);
            }
        }

        /// <summary>
        /// Deserialization (De-Marshalling) Constructor.
        /// </summary>
        public BaseLogItem(SerializationInfo info, StreamingContext context)
        {
        }

        /// <summary>
        /// Sets the Log Item's field types according to a SerializationStream of a server object
        /// </summary>
        protected virtual void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            Dictionary<string, FieldDescriptor> fields = Fields;
            foreach (string key in fields.Keys)
            {
                // Every field key must be present in the stream, or GetValue throws.
                fields[key].Value = info.GetValue(key, fields[key].Type);
            }
        }
        #endregion
    }
}
