/*
 * Describes one driver connection record for the "DriverConnections" table: both endpoints, the
 * module, timing, rate and a redundancy flag. As with the outage item, the parameterless
 * constructor registers all thirteen fields, and the typed properties wrap those entries. Six of
 * the string setters turn null into an empty string, and redundancy is stored as one of two string
 * constants. The item is keyed on start time, module name and connection id. DependentItems
 * appends a DataOutageLogItem, whose foreign key points back at those same three columns.
 */
#region Using_Directives

using System;
using System.Runtime.Serialization;
using Brimeto.IS.Base;
using System.Data;


#endregion

namespace Brimeto.IS.Logging
{
    [Serializable]
    public class RConnectionLogItem : BaseLogItem, ILogItem
    {
        #region constants
        /// <summary>
        /// These are the only two values the IsRedundant setter ever writes into the redundancy
        /// field.
        /// </summary>
        public const string REDUNDANT= "redundant";
        public const string DEFAULT="default";

        public const string KEY_STARTTIME = "StartTime";
        public const string KEY_ENDTIME = "EndTime";
        public const string KEY_INCONNECTIONNAME = "InConnectionName";
        public const string KEY_INCONNECTIONADDRESS = "InConnectionAddress";
        public const string KEY_INCONNECTIONTYPE	= "InConnectionType";
        public const string KEY_MODULENAME	= "ModuleName";
        public const string KEY_OUTCONNECTIONADDRESS	= "OutConnectionAddress";
        public const string KEY_OUTCONNECTIONTYPE	= "OutConnectionType";
        public const string KEY_EFFECTIVECONNECTIONSPAN	= "EffectiveConnectionSpan";
        public const string KEY_MEANBYTERATE	= "MeanByteRate";
        public const string KEY_ISREDUNDANT	= "IsRedundant";
        public const string KEY_CONNECTIONID = "ConnectionId";
        public const string KEY_DRIVERSIDE = "DriverSide";
        #endregion constants

        #region properties
        /// <summary>
        /// The field defaults to DateTime.MaxValue, unlike the outage item, which starts at
        /// MinValue.
        /// </summary>
        public System.DateTime ConnectionStartTime {
            get {
                return (DateTime)Fields[KEY_STARTTIME].Value;
            }
            set {
                Fields[KEY_STARTTIME].Value = value;
            }
        }

        /// <summary>
        /// Starts null, and no constructor here sets it.
        /// </summary>
        public System.DateTime? ConnectionEndTime {
            get {
                return (DateTime?)Fields[KEY_ENDTIME].Value;
            }
            set {
                Fields[KEY_ENDTIME].Value = value;
            }
        }

        /// <summary>
        /// This setter turns null into an empty string. The same guard appears on the InAddress,
        /// InConnectionType, ModuleName, OutAddress and OutConnectionType setters.
        /// </summary>
        public string InConnectionName {
            get {
                return (string)Fields[KEY_INCONNECTIONNAME].Value;
            }
            set {
                if(value == null) {
                    value = string.Empty;
                }
                Fields[KEY_INCONNECTIONNAME].Value = value;
            }
        }

        public string InAddress {
            get {
                return (string)Fields[KEY_INCONNECTIONADDRESS].Value;
            }
            set {
                if(value == null) {
                    value = string.Empty;
                }
                Fields[KEY_INCONNECTIONADDRESS].Value = value;
            }
        }

        public string InConnectionType {
            get {
                return (string)Fields[KEY_INCONNECTIONTYPE].Value;
            }
            set {
                if(value == null) {
                    value = string.Empty;
                }
                Fields[KEY_INCONNECTIONTYPE].Value = value;
            }
        }

        public string ModuleName {
            get {
                return (string)Fields[KEY_MODULENAME].Value;
            }
            set {
                if(value == null) {
                    value = string.Empty;
                }
                Fields[KEY_MODULENAME].Value = value;
            }
        }

        public string OutAddress {
            get {
                return (string)Fields[KEY_OUTCONNECTIONADDRESS].Value;
            }
            set {
                if(value == null) {
                    value = string.Empty;
                }
                Fields[KEY_OUTCONNECTIONADDRESS].Value = value;
            }
        }

        public string OutConnectionType {
            get {
                return (string)Fields[KEY_OUTCONNECTIONTYPE].Value;
            }
            set {
                if(value == null) {
                    value = string.Empty;
                }
                Fields[KEY_OUTCONNECTIONTYPE].Value = value;
            }
        }

        /// <summary>
        /// A nullable span read from the EffectiveConnectionSpan field. No constructor here sets
        /// it, so it reads null until assigned.
        /// </summary>
        public int? EffectiveConnectionTime {
            get {
                return (int?)Fields[KEY_EFFECTIVECONNECTIONSPAN].Value;
            }
            set {
                Fields[KEY_EFFECTIVECONNECTIONSPAN].Value = value;
            }
        }

        /// <summary>
        /// This property is backed by the field keyed KEY_MEANBYTERATE. It starts null.
        /// </summary>
        public double? MeanBitrate {
            get {
                return (double?)Fields[KEY_MEANBYTERATE].Value;
            }
            set {
                Fields[KEY_MEANBYTERATE].Value = value;
            }
        }

        /// <summary>
        /// The getter returns true only when the stored string equals REDUNDANT. Any other content
        /// reads as false, including the empty string the field starts with. After any assignment
        /// the field holds exactly REDUNDANT or DEFAULT.
        /// </summary>
        public bool IsRedundant {
            get {
                return ( string)Fields[KEY_ISREDUNDANT].Value == REDUNDANT;
            }
            set {
                if ( value == true ) {
                    Fields[KEY_ISREDUNDANT].Value = REDUNDANT;
                }
                else
                    Fields[KEY_ISREDUNDANT].Value = DEFAULT;
            }
        }

        /// <summary>
        /// The stored value must be a boxed int for this unboxing cast to succeed.
        /// </summary>
        public int ConnectionId {
            get {
                return (int) Fields[KEY_CONNECTIONID].Value;
            }
            set {
                Fields[KEY_CONNECTIONID].Value = value;
            }
        }

        /// <summary>
        /// Unlike the other string setters, this one stores null as given.
        /// </summary>
        public string DriverSide {
            get {
                return (string)Fields[KEY_DRIVERSIDE].Value;
            }
            set {
                Fields[KEY_DRIVERSIDE].Value = value;
            }
        }


        #endregion

        #region members
        string m_ShortDesc = "Connection LogItem";
        #endregion

        #region ctor
        /// <summary>
        /// Registers all thirteen fields. The property accessors, PrimaryKey, LongDescription and
        /// the row and serialization constructors all depend on these entries existing.
        /// </summary>
        public RConnectionLogItem() : base() {

            // Add all the fields specific to this log item type
            Fields.Add(KEY_STARTTIME, new FieldDescriptor(KEY_STARTTIME, System.DateTime.MaxValue, new FieldType(DALDataTypes.DATETIME, true , false)));
            Fields.Add(KEY_ENDTIME, new FieldDescriptor(KEY_ENDTIME, null , new FieldType(DALDataTypes.DATETIME, false , true)));
            Fields.Add(KEY_INCONNECTIONNAME, new FieldDescriptor(KEY_INCONNECTIONNAME, string.Empty, new FieldType(DALDataTypes.STRING, true , false)));
            Fields.Add(KEY_INCONNECTIONADDRESS, new FieldDescriptor(KEY_INCONNECTIONADDRESS, string.Empty, new FieldType(DALDataTypes.STRING, true , false)));
            Fields.Add(KEY_INCONNECTIONTYPE, new FieldDescriptor(KEY_INCONNECTIONTYPE, string.Empty, new FieldType(DALDataTypes.STRING, true , false)));
            Fields.Add(KEY_MODULENAME, new FieldDescriptor(KEY_MODULENAME, string.Empty, new FieldType(DALDataTypes.STRING, true , false)));
            Fields.Add(KEY_OUTCONNECTIONADDRESS, new FieldDescriptor(KEY_OUTCONNECTIONADDRESS, string.Empty, new FieldType(DALDataTypes.STRING, true , false)));
            Fields.Add(KEY_OUTCONNECTIONTYPE, new FieldDescriptor(KEY_OUTCONNECTIONTYPE, string.Empty, new FieldType(DALDataTypes.STRING, true , false)));
            // These two optional numeric fields start null, which is why their properties are
            // nullable.
            Fields.Add(KEY_EFFECTIVECONNECTIONSPAN, new FieldDescriptor(KEY_EFFECTIVECONNECTIONSPAN, null, new FieldType(DALDataTypes.INTEGER, false , false)));
            Fields.Add(KEY_MEANBYTERATE, new FieldDescriptor(KEY_MEANBYTERATE, null, new FieldType(DALDataTypes.DOUBLE, false , false)));
            // The redundancy field starts as an empty string, which IsRedundant reports as false.
            Fields.Add(KEY_ISREDUNDANT, new FieldDescriptor(KEY_ISREDUNDANT,string.Empty, new FieldType(DALDataTypes.CHAR, true , false)));
            Fields.Add(KEY_CONNECTIONID, new FieldDescriptor(KEY_CONNECTIONID,0, new FieldType(DALDataTypes.INTEGER, true , false)));
            Fields.Add(KEY_DRIVERSIDE, new FieldDescriptor(KEY_DRIVERSIDE, string.Empty, new FieldType(DALDataTypes.CHAR, true , false)));

        }
        #endregion ctor

        #region Initialization Constructor

        /// <summary>
        /// Sets every field except the end time, the effective span and the mean rate, which keep
        /// their null defaults. Null strings are stored as empty, except driverSide.
        /// </summary>
        public RConnectionLogItem( bool isRedundant,
            string    inConnectionName,
            string    inAddress,
            string    inConnectionType,
            string    moduleName,
            string    outAddress,
            string    outConnectionType,
            System.DateTime connectionStartTime,
            int       connectionId,
            string    driverSide) : this() {

            // Going through the properties rather than Fields applies the null-to-empty guards and
            // the bool-to-constant mapping.
            IsRedundant           = isRedundant;
            InConnectionName      = inConnectionName;
            InAddress             = inAddress;
            InConnectionType      = inConnectionType;
            ModuleName            = moduleName;
            OutAddress            = outAddress;
            OutConnectionType     = outConnectionType;
            ConnectionStartTime   = connectionStartTime;
            ConnectionId          = connectionId;
            DriverSide            = driverSide;
        }



        #endregion

        #region DataRow Constructor
        /// <summary>
        /// The chained this() registers the fields before the row values are copied in.
        /// </summary>
        public RConnectionLogItem(DataRow row) : this() {
            FillItemFromRowStrictly(this, row);
        }
        #endregion DataRow Constructor

        #region DeletePercentage
        public override int DeletePercentage {
            get {
                return 0;
            }
        }
        #endregion DeletePercentage

        #region PrimaryKey
        /// <summary>
        /// A three-field key, built fresh on each access. DataOutageLogItem.ForeignKeys references
        /// these same three columns in this order.
        /// </summary>
        public override PrimaryKey PrimaryKey {
            get {
                return new PrimaryKey(
                    Fields[KEY_STARTTIME],
                    Fields[KEY_MODULENAME],
                    Fields[KEY_CONNECTIONID]
                    );
            }
        }
        #endregion

        #region TableName
        /// <summary>
        /// DataOutageLogItem reads this name through a throwaway instance to build its foreign key,
        /// so a change here carries over to that reference.
        /// </summary>
        public override string TableName {
            get {
                return "DriverConnections";
            }
        }
        #endregion TableName

        #region DefaultLifetime
        public override int DefaultLifetime {
            get {
                return 1344;
            }
        }
        #endregion DefaultLifetime

        #region ShortDescription
        public override string ShortDescription {
            get {
                return m_ShortDesc;
            }
        }
        #endregion ShortDescription

        #region LongDescription
        /// <summary>
        /// A null end time prints as an empty string. EffectiveConnectionTime and MeanBitrate also
        /// print empty while null, and IsRedundant prints as True or False.
        /// </summary>
        public override string LongDescription {
            get {
                return m_ShortDesc + ": " +
                    "\n\tStart Time: " + this.ConnectionStartTime.ToString("yyyy-MM-dd HH-mm-ss") +
                    "\n\tEnd Time: " + ( ( this.ConnectionEndTime != null )?ConnectionEndTime.Value.ToString("yyyy-MM-dd HH-mm-ss"):this.ConnectionEndTime.ToString()) +
                    "\n\tConn. In: " + this.InConnectionName +
                    "\n\tConn. In Address: " + this.InAddress +
                    "\n\tConn. Type In: " + this.InConnectionType +
                    "\n\tModule: " + this.ModuleName +
                    "\n\tConn. Out Address: " + this.OutAddress +
                    "\n\tConn. Type Out: " + this.OutConnectionType +
                    "\n\tEffective Connection Time: " + this.EffectiveConnectionTime +
                    "\n\tMean Bit Rate: " + this.MeanBitrate +
                    "\n\tRedundant connection: " + this.IsRedundant +
                    "\n\tConnectionId: " + this.ConnectionId +
                    "\n\tIn- or Out-Driver: " + this.DriverSide +
                    "\n"
                    ;
            }
        }
        #endregion LongDescription

        #region DependentItems		
        /// <summary>
        /// Returns the base class's dependent items plus one DataOutageLogItem, the type whose
        /// foreign key references this table.
        /// </summary>
        public override ILogItem[] DependentItems {
            get {
                // Sized one larger than the base array, so the last slot is left free for the
                // appended item.
                ILogItem[] items = new ILogItem[ base.DependentItems.Length + 1];

                for (int i=0; i<base.DependentItems.Length; i++) {
                    items[i] = base.DependentItems[i];
                }

                // A fresh, default-valued DataOutageLogItem is built on each access.
                items[items.Length-1] = new DataOutageLogItem();

                return items;
            }
        }
        #endregion DependentItems

        #region FillDataRow
        public override void FillDataRow(DataRow row) {
            FillRowFromItemStrictly(row, this);
        }
        #endregion FillDataRow

        #region Serialization Constructor
        /// <summary>
        /// Chains to this() so that SetObjectData has registered fields to restore into.
        /// </summary>
        public RConnectionLogItem(SerializationInfo info, StreamingContext context) : this() {
            SetObjectData(info, context);
        }
        #endregion Serialization Constructor

    }
}
