/*
 * Records one property change as a row in the PropertyLog table: the property name, its old and
 * new values as text, and the user. The parameterless constructor registers the three extra
 * columns. Every other constructor chains to it before filling values from arguments, a DataRow or
 * serialization data, and FillDataRow writes them back strictly.
 */
using System;
using System.Data;
using System.Runtime.Serialization;

using Brimeto.IS.Base;

namespace Brimeto.IS.Logging
{
    /// <summary>
    /// Represents a property change log.
    /// </summary>
	[Serializable()]
	public class PropLogItem : IdLogItem, Brimeto.IS.Base.ILogItem
    {
        #region Constants for column names ans prop names

        public const string KEY_FROMVALUE = "FromValue";
        public const string KEY_TOVALUE = "ToValue";
        public const string KEY_USERNAME = "UserName";

        #endregion


        /// <summary>
        /// Fixed at 0 for every property log item.
        /// </summary>
        public override int DeletePercentage
        {
            get
            {
                return 0;
            }
        }

        /// <summary>
        /// The setters turn null into an empty string, so From, To and UserName read back non-null
        /// after being set.
        /// </summary>
        public string From
        {
            get { return (string)Fields[KEY_FROMVALUE].Value; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                Fields[KEY_FROMVALUE].Value = value;
            }
        }

        public string To
        {
            get { return (string)Fields[KEY_TOVALUE].Value; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                Fields[KEY_TOVALUE].Value = value;
            }
        }

        public string UserName
        {
            get { return (string)Fields[KEY_USERNAME].Value; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                Fields[KEY_USERNAME].Value = value;
            }
        }

        /// <summary>
        /// From and To use the fixed-length string type and UserName the general string type. Each
        /// starts as an empty string.
        /// </summary>
        public PropLogItem()
        {
            Fields.Add(KEY_FROMVALUE, new FieldDescriptor(KEY_FROMVALUE, string.Empty, new FieldType(DALDataTypes.FixedLengthString, true, false)));
            Fields.Add(KEY_TOVALUE, new FieldDescriptor(KEY_TOVALUE, string.Empty, new FieldType(DALDataTypes.FixedLengthString, true, false)));
            Fields.Add(KEY_USERNAME, new FieldDescriptor(KEY_USERNAME, string.Empty, new FieldType(DALDataTypes.GeneralString, true, false)));

        }

        /// <summary>
        /// The property name goes into the inherited Resource field, which LongDescription prints
        /// as Property.
        /// </summary>
        public PropLogItem(string source, string group, DateTime eventTime,
                           string propName, 
                           string fromValue, string toValue,
                           string userName)
            : this()
        {
            EventTime = eventTime;
            Group = group;
            Source = source;

            Resource = propName;

            From = fromValue;
            To = toValue;
            UserName = userName;
        }

        public PropLogItem(DataRow dataRow)
            : this()
        {
            FillItemFromRowStrictly(this, dataRow);

        }

        /// <summary>
        /// Null: this item type declares no primary key.
        /// </summary>
        public override PrimaryKey PrimaryKey
        {
            get { return null; }
        }

        public override string TableName
        {
            get { return "PropertyLog"; }
        }

        public override string LongDescription
        {
            get {
                // Builds multi-line text with tab-indented lines. The time format uses hyphens
                // between hours, minutes and seconds as well as in the date.
                return ShortDescription + ": \n"
                + "\tTime: " + EventTime.ToString("yyyy-MM-dd HH-mm-ss") + "\n"
                + "\tSource: " + Source + "\n"
                + "\tGroup: " + Group + "\n"
                + "\tProperty: " + Resource + "\n"
                + "\tFrom: " + From + "\n"
                + "\tTo: " + To + "\n"
                + "\tUser: " + UserName + "\n";
            }
        }

        public override string ShortDescription
        {
            get { return "Property Log Item"; }
        }

        /// <summary>
        /// Fixed at 336 for this item type.
        /// </summary>
        public override int DefaultLifetime
        {
            get { return 336; }
        }

        public override void FillDataRow(DataRow row)
        {
            FillRowFromItemStrictly(row, this);
        }


        /// <summary>
        /// this() must run first so the three extra fields exist before SetObjectData runs.
        /// </summary>
        public PropLogItem(SerializationInfo info, StreamingContext context)
            : this()
        {
            SetObjectData(info, context);
        }
    }
}
