using System;
using System.Data;
using Brimeto.IS.Base;

namespace Brimeto.IS.Logging {
    /// <summary>
    /// Encapsulation of one log item in this application.
    /// Additionally to the common <c>BaseLogItem</c>, it contains all fields that can occur in a
    /// measurement storage gap table.
    /// </summary>
    [Serializable]
    public class StorageGapLogItem : EventLogItem {
        /// <summary>
        /// Key name of a log field within the log field dictionary
        /// </summary>
        public const string KEY_STATIONCODE = "StationCode";
        /// <summary>
        /// Key name of a log field within the log field dictionary
        /// </summary>
        public const string KEY_FILENAME = "FileName";
        /// <summary>
        /// Key name of a log field within the log field dictionary
        /// </summary>
        public const string KEY_GAPSTARTDATE = "GapStartDate";
        /// <summary>
        /// Key name of a log field within the log field dictionary
        /// </summary>
        public const string KEY_GAPENDDATE = "GapEndDate";
        /// <summary>
        /// Key name of a log field within the log field dictionary
        /// </summary>
        public const string KEY_PATH = "Path";
        /// <summary>
        /// Key name of a log field within the log field dictionary
        /// </summary>
        public const string KEY_UNIQUEIDENTIFIER = "UniqueIdentifier";
        /// <summary>
        /// No log items in storage database are deleted due to retention time.
        /// </summary>
        public override int DeletePercentage {
            // A share of zero keeps gap records out of percentage-based thinning.
            get {
                return 0;
            }
        }

        /// <summary>Read or write access to the station code</summary>
        public string StationCode {
            get {
                return (string) this.Fields[KEY_STATIONCODE].Value;
            }
            set {
                // Unlike the other string setters, null is stored here as given.
                this.Fields[KEY_STATIONCODE].Value = value;
            }
        }

        /// <summary>Read or write access to the file name</summary>
        public string FileName {
            get {
                return (string) this.Fields[KEY_FILENAME].Value;
            }
            set {
		// The empty string replaces null so that the non-null column always gets a value.
		if (value == null) {
			// avoid null strings for db nullability reasons
			value = string.Empty;
		}
                this.Fields[KEY_FILENAME].Value = value;
            }
        }

        /// <summary>Read or write access to the gap start date</summary>
        public DateTime GapStartDate {
            get {
                // Stored as ticks in a long column, so Kind is lost on the way through the
                // database. An unset value reads as DateTime.MinValue.
                return new DateTime((long) this.Fields[KEY_GAPSTARTDATE].Value);
            }
            set {
                this.Fields[KEY_GAPSTARTDATE].Value = value.Ticks;
            }
        }

        /// <summary>Read or write access to the gap end date</summary>
        public DateTime GapEndDate {
            get {
                return new DateTime((long) this.Fields[KEY_GAPENDDATE].Value);
            }
            set {
                // Start and end are stored independently. Nothing here enforces that the end is
                // not before the start.
                this.Fields[KEY_GAPENDDATE].Value = value.Ticks;
            }
        }

        /// <summary>Read or write access to the storage path</summary>
        public string Path {
            get {
                return (string) this.Fields[KEY_PATH].Value;
            }
            set {
		if (value == null) {
			// avoid null strings for db nullability reasons
			value = string.Empty;
		}
                this.Fields[KEY_PATH].Value = value;
            }
        }
        
        /// <summary>Read or write access to the unqiue identifier</summary>
        public string UniqueIdentifier {
            get {
                return (string) this.Fields[KEY_UNIQUEIDENTIFIER].Value;
            }
            set {
		if (value == null) {
			// avoid null strings for db nullability reasons
			value = string.Empty;
		}
                this.Fields[KEY_UNIQUEIDENTIFIER].Value = value;
            }
        }

        private string m_ShortDesc = "Storage Gap LogItem";

        /// <summary>
        /// Standard constructor, used for deserialization or preferably 
        /// only manual serialization using <see cref="Brimeto.IS.BaseLogItem.FillRowFromItemStrictly"/>
        /// </summary>
        public StorageGapLogItem() : base() {
            // Every key used by the properties must be registered here, with a default whose type
            // matches the getter's cast: long for the dates.
            Fields.Add(KEY_STATIONCODE,new FieldDescriptor(KEY_STATIONCODE, string.Empty, new FieldType(DALDataTypes.String, true, false)));
            Fields.Add(KEY_FILENAME,new FieldDescriptor(KEY_FILENAME, string.Empty, new FieldType(DALDataTypes.Text, true, false)));
            Fields.Add(KEY_GAPSTARTDATE,new FieldDescriptor(KEY_GAPSTARTDATE, 0L, new FieldType(DALDataTypes.Long, true, false)));
            Fields.Add(KEY_GAPENDDATE,new FieldDescriptor(KEY_GAPENDDATE, 0L, new FieldType(DALDataTypes.Long, true, false)));
            Fields.Add(KEY_PATH,new FieldDescriptor(KEY_PATH, String.Empty, new FieldType(DALDataTypes.Memo, true, false)));
            Fields.Add(KEY_UNIQUEIDENTIFIER,new FieldDescriptor(KEY_UNIQUEIDENTIFIER, String.Empty, new FieldType(DALDataTypes.Text, true, false)));
        }

        /// <summary>
        /// Standard constructor, sets all fields at once
        /// </summary>
        /// <param name="time">Event time</param>
        /// <param name="stationCode">Station code</param>
        /// <param name="fileName">File name</param>
        /// <param name="gapStartTime">Gap starting time</param>
        /// <param name="gapEndTime">Gap ending time</param>
        /// <param name="path">path to stored file</param>
        /// <param name="uniqueIdentifier"></param>      
        public StorageGapLogItem(DateTime time, string stationCode, string fileName, DateTime gapStartTime, DateTime gapEndTime, string path, string uniqueIdentifier) : this() {
            // Going through the setters turns null file name, path and identifier into empty
            // strings.
            EventTime = time;
            StationCode = stationCode;
            FileName = fileName;
            GapStartDate = gapStartTime;
            GapEndDate = gapEndTime;
            Path = path;
            UniqueIdentifier = uniqueIdentifier;
        }

        /// <summary>
        /// Standard constructor, used for deserialization or preferably only manual 
        /// serialization using <see cref="Brimeto.IS.BaseLogItem.FillRowFromItemStrictly"/>
        /// </summary>
        /// <param name="row"></param>
        public StorageGapLogItem(DataRow row) : this() {
            // this() creates the field set first, so the row copy has descriptors to fill.
            FillItemFromRowStrictly(this, row);
        }

        /// <summary>
        /// Returns the primary key of the storage gap item table
        /// </summary>
        public override PrimaryKey PrimaryKey {
            get {
                // Both gap bounds are part of the key, so several gaps for the same file are
                // separate rows. A gap with changed bounds is a different record.
                return new PrimaryKey(this.Fields[KEY_UNIQUEIDENTIFIER], this.Fields[KEY_FILENAME], this.Fields[KEY_GAPSTARTDATE], this.Fields[KEY_GAPENDDATE]);
            }
        }

        /// <summary>
        /// Returns the table name of the storage gap item table
        /// </summary>
        public override string TableName {
            get {
                return "StorageGaps";
            }
        }

        /// <summary>
        /// Suggestion for the default lifetime in the database.
        /// </summary>
        public override int DefaultLifetime {
            get {
                // This is the same lifetime as the storage records, so gaps and the files they
                // belong to age out together.
                return 1344;
            }
        }

        /// <summary>
        /// Short description for logging and showing. Logging items are shown to the user in
        /// the users' texts.
        /// </summary>
        public override string ShortDescription {
            get {
                return m_ShortDesc;
            }
        }

        /// <summary>
        /// Long description for logging and showing. Gives a more detailed overview of the log items' state
        /// </summary>
        public override string LongDescription {
            get {
                // The labels read "File" but show the gap bounds.
                return m_ShortDesc + ": " +
                    "\n\tStation Code: " + StationCode +
                    "\n\tFile Name: " + FileName +
                    "\n\tFile Start Time: " + GapStartDate +
                    "\n\tFile End Time: " + GapEndDate +
                    "\n\tPath: " + Path +
                    "\n";
            }
        }

        #region serialization functions

        /// <summary>
        /// Serialization constructor for binary serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public StorageGapLogItem(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) 
            : this() {
            this.SetObjectData(info, context);
        }
        #endregion
    }
}
