/*
 * Describes one data-outage record for the "DataOutages" table, with a start, an optional end, and
 * the connection it belongs to. The constructor registers every field in the inherited Fields
 * collection, and the typed properties read and write through those entries. The other
 * constructors all chain to the parameterless one first, so those entries exist before anything
 * fills them. The item is keyed on its start time plus the three columns that point back to an
 * RConnectionLogItem row, and that link cascades.
 */
#region Using_Directives

using Brimeto.IS.Base;
using System;
using System.Data;
using System.Runtime.Serialization;
#endregion

namespace Brimeto.IS.Logging
{
    [Serializable]
    public class DataOutageLogItem : BaseLogItem, ILogItem
    {
        #region constants
        /// <summary>
        /// Each key does two jobs: it registers a field in the constructor, and it looks that field
        /// up in the accessors and PrimaryKey. Renaming a constant therefore changes both together.
        /// </summary>
        public const string KEY_STARTTIME = "StartTime";
        public const string KEY_ENDTIME = "EndTime";
        public const string KEY_CONNECTIONSTART = "ConnectionStart";
        public const string KEY_MODULENAME = "ModuleName";
        public const string KEY_CONNECTIONID = "ConnectionId";
       #endregion

        #region properties
        /// <summary>
        /// The getter unboxes the stored value. The field starts at DateTime.MinValue, so this cast
        /// does not meet null unless something stores null later.
        /// </summary>
        public System.DateTime OutageStartTime {
            get {
                return (DateTime)Fields[KEY_STARTTIME].Value;
            }
            set {
                Fields[KEY_STARTTIME].Value = value;
            }
        }

        /// <summary>
        /// This is the only field that starts as null. The initialization constructor never sets
        /// it, so it reads null until it is assigned.
        /// </summary>
        public System.DateTime? OutageEndTime {
            get {
                return (DateTime?)Fields[KEY_ENDTIME].Value;
            }
            set {
                Fields[KEY_ENDTIME].Value = value;
            }
        }

        public DateTime ConnectionStart {
            get {
                return (DateTime)Fields[KEY_CONNECTIONSTART].Value;
            }
            set {
                Fields[KEY_CONNECTIONSTART].Value = value;
            }
        }

        public string ModuleName {
            get {
                return (string)Fields[KEY_MODULENAME].Value;
            }
            set {
                Fields[KEY_MODULENAME].Value = value;
            }
        }

        /// <summary>
        /// The stored value must be a boxed int. Unboxing to int rejects other numeric types such
        /// as a boxed long.
        /// </summary>
        public int ConnectionId {
            get {
                return (int) Fields[KEY_CONNECTIONID].Value;
            }
            set {
                Fields[KEY_CONNECTIONID].Value = value;
            }
        }
        #endregion

        #region members
        string m_ShortDesc = "Data Outage LogItem";
        #endregion

        #region ctor
        /// <summary>
        /// Every other constructor runs this one first. Without it, the key lookups in the
        /// properties, PrimaryKey and the fill helpers would find no registered fields.
        /// </summary>
        public DataOutageLogItem() : base() {

            // Add all the fields specific to this log item type
            Fields.Add(KEY_STARTTIME, new FieldDescriptor(KEY_STARTTIME, DateTime.MinValue, new FieldType(DALDataTypes.DATETIME, true , true)));
            Fields.Add(KEY_ENDTIME, new FieldDescriptor(KEY_ENDTIME, null , new FieldType(DALDataTypes.DATETIME, false , true)));
            Fields.Add(KEY_CONNECTIONSTART, new FieldDescriptor(KEY_CONNECTIONSTART, DateTime.MinValue, new FieldType(DALDataTypes.DATETIME, true , false)));
            Fields.Add(KEY_MODULENAME, new FieldDescriptor(KEY_MODULENAME, string.Empty, new FieldType(DALDataTypes.STRING, true , false)));
            Fields.Add(KEY_CONNECTIONID, new FieldDescriptor(KEY_CONNECTIONID,0, new FieldType(DALDataTypes.INTEGER, true , false)));
        }
        #endregion ctor

        #region Initialization Constructor
        /// <summary>
        /// The outage end time is not a parameter, so it keeps its null default.
        /// </summary>
        public DataOutageLogItem(DateTime outageStartTime, DateTime connectionStartTime, string moduleName, int connectionId)
            : this()
        {
            OutageStartTime = outageStartTime;
            ConnectionStart = connectionStartTime;
            ModuleName = moduleName;
            ConnectionId = connectionId;

        }

        #endregion

        #region DataRow Constructor
        /// <summary>
        /// The call to this() must run before the row is copied in, so that the fill has registered
        /// fields to write into.
        /// </summary>
        public DataOutageLogItem(DataRow row) : this() {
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
        /// Builds a new key object on each access from four fields. The last three are also the
        /// foreign-key columns used in ForeignKeys below.
        /// </summary>
        public override PrimaryKey PrimaryKey {
            get {
                return new PrimaryKey(
                    Fields[KEY_STARTTIME],
                    Fields[KEY_CONNECTIONSTART],
                    Fields[KEY_MODULENAME],
                    Fields[KEY_CONNECTIONID]
                    );
            }
        }
        #endregion

         #region ForeignKeys
        /// <summary>
        /// Creates a throwaway RConnectionLogItem only to read its table name and field names. The
        /// reference therefore follows whatever that class reports.
        /// </summary>
        public override ForeignKey[] ForeignKeys {
            get {
                RConnectionLogItem connectionItem = new RConnectionLogItem();

                // The columns pair by position: ConnectionStart with StartTime, then ModuleName
                // and ConnectionId with the fields of the same name. This matches the three-column
                // primary key of RConnectionLogItem in the same order. Both actions are Cascade.
                return new ForeignKey[] {
                                            new ForeignKey(connectionItem.TableName, connectionItem.Fields[RConnectionLogItem.KEY_STARTTIME].Name + "," +
                                                                                     connectionItem.Fields[RConnectionLogItem.KEY_MODULENAME].Name + "," +
                                                                                     connectionItem.Fields[RConnectionLogItem.KEY_CONNECTIONID].Name,
                                                                                     "ConnectionStart,ModuleName,ConnectionId", 
                                                                                     ForeignKey.Actions.Cascade, 
                                                                                     ForeignKey.Actions.Cascade, typeof(RConnectionLogItem)),
                                        };
            }
        }
        #endregion ForeignKeys

        #region TableName
        public override string TableName {
            get {
                return "DataOutages";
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
        /// When the end time is null, Nullable.ToString yields an empty string, so the line ends
        /// after the label. ConnectionStart uses the default culture-dependent DateTime format
        /// rather than the "yyyy-MM-dd HH-mm-ss" pattern.
        /// </summary>
        public override string LongDescription {
            get {
                return m_ShortDesc + ": " +
                    "\n\tStart Time: " + this.OutageStartTime.ToString("yyyy-MM-dd HH-mm-ss")+
                    "\n\tEnd Time: " + ( ( this.OutageEndTime != null )?OutageEndTime.Value.ToString("yyyy-MM-dd HH-mm-ss"):this.OutageEndTime.ToString()) +
                    "\n\tConnection Start: " + this.ConnectionStart +
                    "\n\tModule name: " + this.ModuleName +
                    "\n\tConnectionId: " + this.ConnectionId +
                    "\n"
                    ;
            }
        }
        #endregion LongDescription


        #region FillDataRow
        public override void FillDataRow(DataRow row) {
            FillRowFromItemStrictly(row, this);
        }
        #endregion FillDataRow

        #region Serialization Constructor
        /// <summary>
        /// Chains to this() so that SetObjectData finds registered fields to restore into.
        /// </summary>
        public DataOutageLogItem(SerializationInfo info, StreamingContext context) : this() {
            SetObjectData(info, context);
        }
        #endregion Serialization Constructor
    }
}
