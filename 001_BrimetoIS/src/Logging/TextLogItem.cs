/*
 * Holds one text log entry as named fields in the inherited field dictionary, which the base
 * helpers copy to and from a data row by those keys. Typed properties convert on each access: a
 * GPS time is split into week and seconds fields that are set or cleared together, the severity is
 * kept as its enum name, and the parameter array is packed into one comma-separated string with
 * embedded commas doubled. The getters re-decode the stored values on every read.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Brimeto.IS.Base;

namespace Brimeto.IS.Logging {
    [Serializable]
    public class TextLogItem : IdLogItem, ITextLogItem {
        /// <summary>
        /// Separator between packed parameters; a doubled separator inside the packed string stands
        /// for a literal comma within one parameter.
        /// </summary>
        private static readonly char m_Separator = ',';
        private static readonly string m_SeparDouble = ",,";

        /// <summary>
        /// Field keys, also used as the column names the row helpers match against.
        /// </summary>
        public const string KEY_GPSWEEK = "GPSWeek";
        public const string KEY_GPSWEEKSECONDS = "GPSWeekSeconds";
        public const string KEY_SEVERITY = "Severity";
        public const string KEY_TEXTFIELD = "TextField";
        public const string KEY_PARAMLIST = "ParamList";

        /// <summary>
        /// Severity starts as an empty string, so reading Level before it is set fails in
        /// Enum.Parse; the GPS fields start null, which makes EventTimeGPS return null.
        /// </summary>
        public TextLogItem() : base() {
            Fields.Add(KEY_GPSWEEK, new FieldDescriptor(KEY_GPSWEEK, null, new FieldType(DALDataTypes.Int, false, false)));
            Fields.Add(KEY_GPSWEEKSECONDS, new FieldDescriptor(KEY_GPSWEEKSECONDS, null, new FieldType(DALDataTypes.Double, false, false)));
            Fields.Add(KEY_SEVERITY, new FieldDescriptor(KEY_SEVERITY, String.Empty, new FieldType(DALDataTypes.String, false, false)));
            Fields.Add(KEY_TEXTFIELD, new FieldDescriptor(KEY_TEXTFIELD, String.Empty, new FieldType(DALDataTypes.Memo, true, false)));
            Fields.Add(KEY_PARAMLIST, new FieldDescriptor(KEY_PARAMLIST, String.Empty, new FieldType(DALDataTypes.Memo, true, false)));
        }


        /// <summary>
        /// Every value goes through its property setter, so the parameters are escaped and packed
        /// here and the GPS time is split into its two fields.
        /// </summary>
        public TextLogItem(string source, string group, DateTime eventTime, GPSTime eventTimeGPS, string resource,
        Severity level, params string[] paramList) : this() {
            Level = level;
            ParamList = paramList;
            Resource = resource;
            EventTime = eventTime;
            EventTimeGPS = eventTimeGPS;
            Group = group;
            Source = source;
        }

        /// <summary>
        /// The copy is built through the full constructor from this item's property values, so the
        /// parameter list is decoded and packed again.
        /// </summary>
        public TextLogItem Clone() {
            return new TextLogItem(Source, Group, EventTime, EventTimeGPS, Resource, Level, ParamList);
        }

        #region ParamList Conversion

        /// <summary>
        /// Example: ["a,b", "c"] becomes "a,,b,c". A null or empty array gives the empty string,
        /// and so does an array holding one empty string, which reads back as no parameters.
        /// </summary>
        private string Array2String(string[] paramList) {
            if (paramList == null || paramList.Length == 0) {
                return String.Empty;
            }

            StringBuilder builder = new StringBuilder(Escape(paramList[0]));
            for (int i = 1; i < paramList.Length; i++) {
                builder.Append(m_Separator);
                builder.Append(Escape(paramList[i]));
            }
            return builder.ToString();
        }

        /// <summary>
        /// Doubles each comma so the decoder can tell it from a separator.
        /// </summary>
        private string Escape(string p) {
            return p.Replace(m_Separator.ToString(), m_SeparDouble);
        }

        private string[] String2Array(string paramListString) {
            // Only the exact empty string yields no parameters. A lone "," yields two empty
            // elements.
            if (paramListString == string.Empty) {
                return new string[] { };
            }

            // Records where each parameter begins: a single comma starts a new one at the next
            // index, while a comma pair is skipped over as one escaped character.
            char[] chars = paramListString.ToCharArray();
            List<int> paramStarts = new List<int>();
            paramStarts.Add(0);
            for (int i = 0; i < chars.Length; i++) {
                if (chars[i] == m_Separator) {
                    //catch end limits
                    try {
                        // Looking one past the last character throws, and the catch ends the
                        // lookahead there. A trailing single comma opens an empty last parameter.
                        if (chars[i + 1] == m_Separator) {
                            //escaped separator, do not add an index
                            i++;
                        } else {
                            paramStarts.Add(i + 1);
                        }
                    } catch (IndexOutOfRangeException) {
                        paramStarts.Add(i + 1);
                    }
                }
            }

            // Each parameter except the last ends one character before the next start, which drops
            // the separator. Example: "a,,b,c" gives starts 0 and 5, so the slices are "a,,b" and
            // "c", which unescape to "a,b" and "c".
            string[] retVal = new string[paramStarts.Count];
            for (int i = 0; i < paramStarts.Count; i++) {
                int begin = paramStarts[i];
                if (i < paramStarts.Count - 1) {
                    int paramLength = paramStarts[i + 1] - begin - 1;
                    retVal[i] = Unescape(paramListString.Substring(begin, paramLength));
                } else {
                    retVal[i] = Unescape(paramListString.Substring(begin));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Turns each comma pair back into one comma. It runs only on single slices, so it never
        /// sees a real separator.
        /// </summary>
        private string Unescape(string p) {
            return p.Replace(m_SeparDouble, m_Separator.ToString());
        }

        #endregion

        /// <summary>
        /// Starts from the default field set, so every key exists before the row values are copied
        /// in.
        /// </summary>
        public TextLogItem(DataRow dataRow) : this() {
            FillItemFromRowStrictly(this, dataRow);
        }

        public override int DeletePercentage {
            get {
                return 10; // delete TextLogItems randomly, because they are many and unimportant
            }
        }

        /// <summary>
        /// Returns null unless both week and seconds are present. Setting null clears both fields,
        /// so they never go out of step through this property.
        /// </summary>
        public GPSTime EventTimeGPS {
            get {
                if ((Fields[KEY_GPSWEEK].Value == null)
                    || (Fields[KEY_GPSWEEKSECONDS].Value == null)) {
                    return null;
                }

                return new GPSTime((int)Fields[KEY_GPSWEEK].Value, (double)Fields[KEY_GPSWEEKSECONDS].Value);
            }
            set {
                if (value == null) {
                    Fields[KEY_GPSWEEK].Value = null;
                    Fields[KEY_GPSWEEKSECONDS].Value = null;
                    return;
                }

                Fields[KEY_GPSWEEK].Value = value.Week;
                Fields[KEY_GPSWEEKSECONDS].Value = value.Seconds;
            }
        }

        /// <summary>
        /// Stored as the enum name; parsing ignores case, so a row value such as "warning" still
        /// maps to its member.
        /// </summary>
        public Severity Level {
            get {
                return (Severity)Enum.Parse(typeof(Severity), (string)Fields[KEY_SEVERITY].Value, true);
            }
            set {
                Fields[KEY_SEVERITY].Value = value.ToString();
            }
        }

        /// <summary>
        /// Null is stored as an empty string, so the getter returns an empty string rather than
        /// null after a null assignment.
        /// </summary>
        public string Text {
            get {
                return (string)Fields[KEY_TEXTFIELD].Value;
            }
            set {
		if (value == null) {
			// avoid null strings for db nullability reasons
			value = string.Empty;
		}
                Fields[KEY_TEXTFIELD].Value = value;
            }
        }

        /// <summary>
        /// Each read builds a new array from the packed string, so changing an element of the
        /// result does not change the item; assign the whole array instead.
        /// </summary>
        public string[] ParamList {
            get {
                return String2Array((string)Fields[KEY_PARAMLIST].Value);
            }
            set {
                Fields[KEY_PARAMLIST].Value = Array2String(value);
            }
        }

        public override PrimaryKey PrimaryKey {
            get {
                return null;
            }
        }

        public override string TableName {
            get {
                return "Logging";
            }
        }

        public override int DefaultLifetime {
            get {
                return 336;
            }
        }

        /// <summary>
        /// Copies every registered field into the row by key, in the reverse direction of the row
        /// constructor.
        /// </summary>
        public override void FillDataRow(DataRow row) {
            FillRowFromItemStrictly(row, this);
        }

        /// <summary>
        /// The parameter list is not included here, and LongDescription reuses this text unchanged.
        /// </summary>
        public override string ToString() {
            string myStr = "";
            myStr += "EventTime=" + EventTime;
            myStr += ", EventTimeGPS=" + EventTimeGPS;
            myStr += ", Source=" + Source;
            myStr += ", Group=" + Group;
            myStr += ", Resource=" + Resource;
            myStr += ", Level=" + Level;
            myStr += ", Text=\"" + Text + "\"";
            return myStr;
        }
        public override string ShortDescription {
            get {
                return Resource;
            }
        }

        public override string LongDescription {
	    get {
	    	return ToString();
	    }
        }

        #region serialization functions

        /// <summary>
        /// Serialization constructor for binary serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public TextLogItem(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context) 
            : this() {
            this.SetObjectData(info, context);
        }
        #endregion
    }
}
