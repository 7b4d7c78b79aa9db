using System;
using System.Data;
using Brimeto.IS.Base;

namespace Brimeto.IS.Logging {
    /// <summary>
    /// Encapsulation of one log item in this application.
    /// Additionally to the common <c>BaseLogItem</c>, it contains all fields that can occur in the
    /// measurement storage table.
    /// </summary>
    [Serializable]
    public class StorageLogItem : EventLogItem {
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
        public const string KEY_FILETYPE = "FileType";
        /// <summary>
        /// Key name of a log field within the log field dictionary
        /// </summary>
        public const string KEY_EPOCHS = "WrittenEpochs";
        /// <summary>
        /// Key name of a log field within the log field dictionary
        /// </summary>
        public const string KEY_EPOCHSPERFILE = "EpochsPerFile";
        /// <summary>
        /// Key name of a log field within the log field dictionary
        /// </summary>
        public const string KEY_AVGSATS = "AvgSats";
        /// <summary>
        /// Key name of a log field within the log field dictionary
        /// </summary>
        public const string KEY_DATARATE = "DataRate";
        /// <summary>
        /// Key name of a log field within the log field dictionary
        /// </summary>
        public const string KEY_FILESTARTDATE = "FileStartDate";
        /// <summary>
        /// Key name of a log field within the log field dictionary
        /// </summary>
        public const string KEY_PATH = "Path";
        /// <summary>
        /// Key name of a log field within the log field dictionary
        /// </summary>
        public const string KEY_UNIQUEIDENTIFIER = "UniqueIdentifier";
        /// <summary>
        /// Key name of a log field within the log field dictionary
        /// </summary>
        public const string KEY_STORAGEINTEGRITY = "StorageIntegrity";
        /// <summary>
        /// No log items in storage database are deleted due to retention time.
        /// </summary>
        public override int DeletePercentage {
            // A share of zero keeps every storage record out of the percentage-based thinning that
            // other log tables undergo.
            get {
                return 0;
            }
        }

        /// <summary>Read or write access to the station code</summary>
        public string StationCode {
            get {
                // Unlike the other string setters, this one stores null as given, so reading it
                // back can yield null.
                return (string) this.Fields[KEY_STATIONCODE].Value;
            }
            set {
                this.Fields[KEY_STATIONCODE].Value = value;
            }
        }

        /// <summary>Read or write access to the file name</summary>
        public string FileName {
            get {
                return (string) this.Fields[KEY_FILENAME].Value;
            }
            set {
		// The empty string stands in for null so that the non-null column receives a value.
		if (value == null) {
			// avoid null strings for db nullability reasons
			value = string.Empty;
		}
                this.Fields[KEY_FILENAME].Value = value;
            }
        }

        /// <summary>Read or write access to the file type</summary>
        public string FileType {
            get {
                return (string) this.Fields[KEY_FILETYPE].Value;
            }
            set {
		if (value == null) {
			// avoid null strings for db nullability reasons
			value = string.Empty;
		}
                this.Fields[KEY_FILETYPE].Value = value;
            }
        }

        /// <summary>Read or write access to the epochs count</summary>
        public int Epochs {
            get {
                return (int) this.Fields[KEY_EPOCHS].Value;
            }
            set {
                this.Fields[KEY_EPOCHS].Value = value;
            }
        }

        /// <summary>Read or write access to the epochs per file number</summary>
        public int EpochsPerFile {
            get {
                return (int) this.Fields[KEY_EPOCHSPERFILE].Value;
            }
            set {
                this.Fields[KEY_EPOCHSPERFILE].Value = value;
            }
        }

        /// <summary>Read or write access to the average satellites count</summary>
        public double AvgSats {
            get {
                return (double) this.Fields[KEY_AVGSATS].Value;
            }
            set {
                this.Fields[KEY_AVGSATS].Value = value;
            }
        }

        /// <summary>Read or write access to the data rate</summary>
        public double DataRate {
            get {
                return (double) this.Fields[KEY_DATARATE].Value;
            }
            set {
                this.Fields[KEY_DATARATE].Value = value;
            }
        }

        /// <summary>Read or write access to the starting date of the file</summary>
        public DateTime FileStartDate {
            get {
                // Times are stored as DateTime ticks in a long column, so Kind is not kept and a
                // read value always has Kind Unspecified.
                return new DateTime((long) this.Fields[KEY_FILESTARTDATE].Value);
            }
            set {
                this.Fields[KEY_FILESTARTDATE].Value = value.Ticks;
            }
        }

        /// <summary>Read access to the ending date of the file</summary>
        public DateTime FileEndDate {
            get {
                // This is derived, not stored: start plus (EpochsPerFile - 1) intervals of
                // DataRate seconds. Example: 3600 epochs at 1.0 s gives start + 3599 s, the time
                // of the last epoch.
                DateTime date = new DateTime((long) this.Fields[KEY_FILESTARTDATE].Value);
                // DataRate is treated here as seconds between epochs, so it must be set together
                // with EpochsPerFile for the end time to mean anything.
                date = date.AddSeconds(DataRate * (EpochsPerFile-1));
                return date;
            }
        }

        /// <summary>Read or write access to the path to the stored file</summary>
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
	    /// <summary>
	    /// Read or write access to the Storage Integrity status
	    /// </summary>
	    /// <seealso cref="StorageIntegrityStatus"/>
	    public StorageIntegrityStatus StorageIntegrityStatus {
		    get {
			    // The column holds a plain int, and this switch is the only mapping between stored
			    // numbers and enum members. Unknown numbers read back as UNDEFINED.
			    switch ((int)this.Fields[KEY_STORAGEINTEGRITY].Value) {
				    case 0:
					    return StorageIntegrityStatus.ORINGINALFILE;
				    case 1:
					    return StorageIntegrityStatus.SIYFILE;
				    case 2:
					    return StorageIntegrityStatus.ORIGINALFILEBUTCHECKED;
				    default:
					    return StorageIntegrityStatus.UNDEFINED;
			    }
		    }

		    set {
			    // The numbers 0, 1 and 2 must match the getter's switch. Any other member,
			    // UNDEFINED included, is written as 3, which reads back as UNDEFINED.
			    switch (value) {
				    case StorageIntegrityStatus.ORINGINALFILE:
					    this.Fields[KEY_STORAGEINTEGRITY].Value = 0;
					    break;
				    case StorageIntegrityStatus.SIYFILE:
					    this.Fields[KEY_STORAGEINTEGRITY].Value = 1;
					    break;
				    case StorageIntegrityStatus.ORIGINALFILEBUTCHECKED:
					    this.Fields[KEY_STORAGEINTEGRITY].Value = 2;
					    break;
				    default:
					    this.Fields[KEY_STORAGEINTEGRITY].Value = 3;
					    break;
			    }

		    }
	    }

        private string m_ShortDesc = "Storage LogItem";
        /// <summary>
        /// Standard constructor, used for deserialization or preferably 
        /// only manual serialization using <see cref="Brimeto.IS.BaseLogItem.FillRowFromItemStrictly"/>
        /// </summary>
        public StorageLogItem() : base() {
            // Each field needs an entry here before any property touches it, because the property
            // getters index Fields by key and cast Value directly. The default value's CLR type
            // must match that cast.
            Fields.Add(KEY_STATIONCODE,new FieldDescriptor(KEY_STATIONCODE, string.Empty, new FieldType(DALDataTypes.String, true, false)));
            Fields.Add(KEY_FILENAME,new FieldDescriptor(KEY_FILENAME, string.Empty, new FieldType(DALDataTypes.Text, true, false)));
            Fields.Add(KEY_FILETYPE,new FieldDescriptor(KEY_FILETYPE, string.Empty, new FieldType(DALDataTypes.Text, true, false)));
            Fields.Add(KEY_EPOCHS,new FieldDescriptor(KEY_EPOCHS, 0, new FieldType(DALDataTypes.Int, true, false)));
            Fields.Add(KEY_EPOCHSPERFILE,new FieldDescriptor(KEY_EPOCHSPERFILE, 0, new FieldType(DALDataTypes.Int, true, false)));
            Fields.Add(KEY_AVGSATS,new FieldDescriptor(KEY_AVGSATS, 0.0, new FieldType(DALDataTypes.Double, true, false)));
            Fields.Add(KEY_DATARATE,new FieldDescriptor(KEY_DATARATE, 0.0, new FieldType(DALDataTypes.Double, true, false)));
            // The default of 0L is tick zero, so an unset start date reads as DateTime.MinValue.
            Fields.Add(KEY_FILESTARTDATE,new FieldDescriptor(KEY_FILESTARTDATE, 0L, new FieldType(DALDataTypes.Long, true, false)));
            Fields.Add(KEY_PATH,new FieldDescriptor(KEY_PATH, string.Empty, new FieldType(DALDataTypes.Memo, true, false)));
            Fields.Add(KEY_UNIQUEIDENTIFIER,new FieldDescriptor(KEY_UNIQUEIDENTIFIER, String.Empty, new FieldType(DALDataTypes.Text, true, false)));
	    Fields.Add(KEY_STORAGEINTEGRITY, new FieldDescriptor(KEY_STORAGEINTEGRITY, 0, new FieldType(DALDataTypes.Int, true, false)));
        }

        /// <summary>
        /// Standard constructor, sets all fields at once
        /// </summary>
        /// <param name="time">Event time</param>
        /// <param name="stationCode">Station code</param>
        /// <param name="fileName">File name</param>
        /// <param name="epochs">Written epochs</param>
        /// <param name="epochsPerFile">Epochs per file</param>
        /// <param name="avgSats">Average number of satellites</param>
        /// <param name="dataRate">Data rate</param>
        /// <param name="fileStartTime">File starting time</param>
        /// <param name="path">path to stored file</param>
	/// <param name="fileType">type of file (e.g. RINEX)</param>
        /// <param name="uniqueIdentifier"></param>  
        /// <param name="storageIntegrityStatus"></param>  
        public StorageLogItem(DateTime time, string stationCode, string fileName, int epochs, int epochsPerFile,
            double avgSats, double dataRate, DateTime fileStartTime, string path, string fileType, string uniqueIdentifier, StorageIntegrityStatus storageIntegrityStatus)  : this() {
                // These assignments run through the property setters, so null strings become empty
                // and the integrity status is mapped to its stored number.
                EventTime = time;
                StationCode = stationCode;
                FileName = fileName;
		FileType = fileType;
                Epochs = epochs;
                EpochsPerFile = epochsPerFile;
                AvgSats = avgSats;
                DataRate = dataRate;
                FileStartDate = fileStartTime;
                Path = path;
                UniqueIdentifier = uniqueIdentifier; 
	    this.StorageIntegrityStatus = storageIntegrityStatus;
        }

        /// <summary>
        /// Standard constructor, used for deserialization or preferably only manual 
        /// serialization using <see cref="Brimeto.IS.BaseLogItem.FillRowFromItemStrictly"/>
        /// </summary>
        /// <param name="row"></param>
        public StorageLogItem(DataRow row) : this() {
            // The parameterless constructor runs first, so every field exists before the row
            // values are copied in.
            FillItemFromRowStrictly(this, row);
        }

        /// <summary>
        /// Returns the primary key of the storage item table
        /// </summary>
        public override PrimaryKey PrimaryKey {
            get {
                // A record is identified by unique identifier plus file name. Two files with the
                // same name under one identifier would address the same row.
                return new PrimaryKey(Fields[KEY_UNIQUEIDENTIFIER], Fields[KEY_FILENAME]);
            }
        }

        /// <summary>
        /// Returns the table name of the storage item table
        /// </summary>
        public override string TableName {
            get {
                return "Storage";
            }
        }

        /// <summary>
        /// Suggestion for the default lifetime in the database.
        /// </summary>
        public override int DefaultLifetime {
            get {
                // The lifetime is 1344, four times the 336 used for text log records. The unit is
                // defined by whatever consumes DefaultLifetime.
                return 1344;
            }
        }

        /// <summary>
        /// Short description for logging and showing. Logging items are shown to the user in
        /// the users' texts.
        /// </summary>
        public override string ShortDescription {
            get {
                return this.m_ShortDesc;
            }
        }

        /// <summary>
        /// Long description for logging and showing. Gives a more detailed overview of the log items' state
        /// </summary>
        public override string LongDescription {
            get {
                // FileEndDate is computed on every call, so this text reflects the current
                // DataRate and EpochsPerFile.
                return this.m_ShortDesc + ": " +
                    "\n\tStation Code: " + StationCode +
                    "\n\tFile Name: " + FileName +
                    "\n\tFile Type: " + FileType +
                    "\n\tWritten Epochs: " + Epochs +
                    "\n\tEpochs Per File: " + EpochsPerFile +
                    "\n\tAverage Sats: " + AvgSats +
                    "\n\tData Rate: " + DataRate +
                    "\n\tFile Start Time: " + FileStartDate +
                    "\n\tFile End Time: " + FileEndDate +
                    "\n\tPath: " + Path +
		    "\n\tStorage Integrity Status: " + StorageIntegrityStatus +
                    "\n";
            }
        }

        #region serialization functions

        /// <summary>
        /// Serialization constructor for binary serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public StorageLogItem(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) 
            : this()
        {
            // Fields are created by this() before SetObjectData fills them, so serialized values
            // land in existing descriptors.
            this.SetObjectData(info, context);
        }
        #endregion
    }
}
