/*
 * Describes one logged RTCM send session as a row in the RTCMSessions table: the configuration and
 * session that identify it, the user's name and phone number, and the connection name, address and
 * type. Every value lives in the Fields dictionary inherited from the base log item classes and is
 * keyed by the column names declared below. The typed properties, the data row filling and
 * serialization therefore all read and write the same FieldDescriptor objects. The parameterless
 * constructor runs first on every path, because it creates the eight fields that the other
 * constructors and the row and serialization routines expect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace Brimeto.IS.Logging
{
    /// <summary>
    /// This class implements a logging item including data about 
    /// RTCM send sessions. 
    /// </summary>
    [Serializable]
    public class RTCMSessionLogItem : EventLogItem
    {
        #region Constructors

        /// <summary>
        /// Constructor. Redirects to base class.
        /// </summary>
        public RTCMSessionLogItem()
        {
            // Runs after the base constructors, which already added the LogTime and EventTime
            // fields, so the item ends up with ten fields. Add throws if a key repeats, so none of
            // the keys below may equal those two.
            Dictionary<string, FieldDescriptor> fields = Fields;
            fields.Add(KEY_CONFIGURATIONNAME, new FieldDescriptor(KEY_CONFIGURATIONNAME,
                string.Empty, new FieldType(DALDataTypes.SQLString, true, false)));
            // The default is 0L, not 0, because the SessionID getter unboxes as long and a boxed
            // int would throw InvalidCastException.
            fields.Add(KEY_SESSIONID, new FieldDescriptor(KEY_SESSIONID,
                0L, new FieldType(DALDataTypes.SQLInteger, true, false)));
            fields.Add(KEY_FIRSTNAME, new FieldDescriptor(KEY_FIRSTNAME,
                string.Empty, new FieldType(DALDataTypes.SQLText, true, false)));
            fields.Add(KEY_LASTNAME, new FieldDescriptor(KEY_LASTNAME,
                string.Empty, new FieldType(DALDataTypes.SQLText, true, false)));
            fields.Add(KEY_PHONENUMBER, new FieldDescriptor(KEY_PHONENUMBER,
                string.Empty, new FieldType(DALDataTypes.SQLText, true, false)));
            fields.Add(KEY_CONNECTIONNAME, new FieldDescriptor(KEY_CONNECTIONNAME,
                string.Empty, new FieldType(DALDataTypes.SQLString, true, false)));
            fields.Add(KEY_CONNECTIONADDRESS, new FieldDescriptor(KEY_CONNECTIONADDRESS,
                string.Empty, new FieldType(DALDataTypes.SQLString, true, false)));
            fields.Add(KEY_CONNECTIONTYPE, new FieldDescriptor(KEY_CONNECTIONTYPE,
                string.Empty, new FieldType(DALDataTypes.SQLString, true, false)));
        }

        /// <summary>
        /// Convenience constructor. Fills all fields/properties, but not primary key fields.
        /// </summary>
        public RTCMSessionLogItem(string configurationName, long sessionID,
            string firstName, string lastName, string phoneNumber,
            string connectionName, string connectionAddress, string connectionType)
            : this()
        {
            // LogTime and EventTime keep their constructor defaults here and are set separately,
            // for example through SetLogTimeUtcNow or the EventTime property.
            ConfigurationName = configurationName;
            SessionID = sessionID;
            FirstName = firstName;
            LastName = lastName;
            PhoneNumber = phoneNumber;
            ConnectionName = connectionName;
            ConnectionAddress = connectionAddress;
            ConnectionType = connectionType;
        }

        /// <summary>
        /// Constructor. Fills all fields/properties out of the supplied Data Row.
        /// </summary>
        /// <param name="row">the data row to extract the field info from</param>
        public RTCMSessionLogItem(DataRow row)
            : this()
        {
            // The row needs exactly ten columns named after the field keys, or ArgumentException
            // is thrown. DBNull values become null; the string properties return null as is, but
            // the SessionID getter throws when it unboxes null.
            FillItemFromRowStrictly(this, row);
        }

        #endregion

        #region prop TableName

        /// <summary>
        /// Name of underlying data base table
        /// </summary>
        public override string TableName { get { return "RTCMSessions"; } }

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
                // Built on each access from the item's session ID and configuration name fields,
                // in that order.
                return new PrimaryKey(new FieldDescriptor[] {
					Fields[KEY_SESSIONID],
					Fields[KEY_CONFIGURATIONNAME] });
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
                // Null strings show as empty text here; the phone number is stored but does not
                // appear in this text.
                return m_ShortDesc + ": "
                    + "\n\tConfiguration Name: " + ConfigurationName
                    + "\n\tSession ID: " + SessionID
                    + "\n\tLast Name: " + LastName
                    + "\n\tFirst Name: " + FirstName
                    + "\n\tConnection Name: " + ConnectionName
                    + "\n\tConnection Address: " + ConnectionAddress
                    + "\n\tConnection Type: " + ConnectionType
                    + "\n";
            }
        }
        #endregion

        #region prop ConfigurationName
        /// <summary>
        /// Configuration name property
        /// </summary>
        public string ConfigurationName
        {
            // Casts the stored object to string, so a value of another type placed there by a row
            // fill throws InvalidCastException here.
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
            // Needs the stored value to be a boxed long; the setter ensures this, and a row fill
            // must supply an Int64 column value.
            get { return (long)Fields[KEY_SESSIONID].Value; }
            set { Fields[KEY_SESSIONID].Value = value; }
        }
        #endregion

        #region prop FirstName
        /// <summary>
        /// FirstName property
        /// </summary>
        public string FirstName
        {
            // Like the other string properties, this accepts null and stores it unchanged;
            // FillDataRow later writes it to the row as DBNull.
            get { return (string)Fields[KEY_FIRSTNAME].Value; }
            set { Fields[KEY_FIRSTNAME].Value = value; }
        }
        #endregion

        #region prop LastName
        /// <summary>
        /// LastName property
        /// </summary>
        public string LastName
        {
            get { return (string)Fields[KEY_LASTNAME].Value; }
            set { Fields[KEY_LASTNAME].Value = value; }
        }
        #endregion

        #region prop PhoneNumber
        /// <summary>
        /// PhoneNumber property
        /// </summary>
        public string PhoneNumber
        {
            get { return (string)Fields[KEY_PHONENUMBER].Value; }
            set { Fields[KEY_PHONENUMBER].Value = value; }
        }
        #endregion

        #region prop ConnectionName
        /// <summary>
        /// ConnectionName property
        /// </summary>
        public string ConnectionName
        {
            get { return (string)Fields[KEY_CONNECTIONNAME].Value; }
            set { Fields[KEY_CONNECTIONNAME].Value = value; }
        }
        #endregion

        #region prop ConnectionAddress
        /// <summary>
        /// ConnectionAddress property
        /// </summary>
        public string ConnectionAddress
        {
            get { return (string)Fields[KEY_CONNECTIONADDRESS].Value; }
            set { Fields[KEY_CONNECTIONADDRESS].Value = value; }
        }
        #endregion

        #region prop ConnectionType
        /// <summary>
        /// ConnectionType property
        /// </summary>
        public string ConnectionType
        {
            get { return (string)Fields[KEY_CONNECTIONTYPE].Value; }
            set { Fields[KEY_CONNECTIONTYPE].Value = value; }
        }
        #endregion

        #region Constants

        /// <summary>
        /// These key strings also serve as data row column names, because the row fill methods
        /// index rows by them; renaming one changes the column the item expects.
        /// </summary>
        public const string KEY_CONFIGURATIONNAME = "ConfigurationName";

        public const string KEY_SESSIONID = "SessionID";

        public const string KEY_FIRSTNAME = "FirstName";

        public const string KEY_LASTNAME = "LastName";

        public const string KEY_PHONENUMBER = "PhoneNumber";

        public const string KEY_CONNECTIONNAME = "ConnectionName";

        public const string KEY_CONNECTIONADDRESS = "ConnectionAddress";

        public const string KEY_CONNECTIONTYPE = "ConnectionType";

        #endregion

        /// <summary>
        /// Auxiliary variable storing the short description
        /// </summary>
        private string m_ShortDesc = "RTCM Session LogItem";


        #region Serialisation

        /// <summary>
        /// Constructor for deserialisation. Redirects to LogItem base class.
        /// </summary>
        public RTCMSessionLogItem(SerializationInfo info, StreamingContext context)
            : this()
        {
            // this() has already created all ten fields before SetObjectData reads one value per
            // field key, typed by that field, and then the remainder flag. A stream that lacks any
            // of those names makes SerializationInfo throw SerializationException.
            SetObjectData(info, context);
        }

        #endregion
    }
}
