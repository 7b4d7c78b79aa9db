/*
 * Event-log item for a downloaded ephemeris file that stores its path and file name in the
 * EphemerisDownload table. It derives directly from EventLogItem, so it has no group, source or
 * resource columns. Rows are identified by a primary key made of both fields.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using Brimeto.IS.Logging;

namespace Brimeto.IS.Logging 
{

  [Serializable] public class EphemerisDownloadLogItem : EventLogItem
  {
    public const string KEY_PATH = "Path";
    public const string KEY_FILENAME = "FileName";

    public override int DeletePercentage {get {return 0;}}

    /// <summary>
    /// Gets the path of the downloaded ephemeris file.
    /// </summary>
    public string Path
    {
      get {return (string)Fields[KEY_PATH].Value;}
      // Unlike FileName, this setter does not turn null into empty, so the NotNull descriptor
      // ignores a null assignment and the previous value stays.
      set {Fields[KEY_PATH].Value = value;}
    }

    /// <summary>
    /// Gets the filename of the downloaded Ephemeris file.
    /// </summary>
    public string FileName 
    {
      get {return (string)Fields[KEY_FILENAME].Value;}
      set 
      {
        if (value == null) { value = string.Empty; }
        Fields[KEY_FILENAME].Value = value;
      }
    }

    public EphemerisDownloadLogItem() 
    {
      // Path is declared StringMax2047 and the file name StringMax255; both are required and
      // default to empty.
      Fields.Add(KEY_PATH,     new FieldDescriptor(KEY_PATH,     string.Empty, new FieldType(DALDataTypes.StringMax2047,true,false)));
      Fields.Add(KEY_FILENAME,  new FieldDescriptor(KEY_FILENAME,  string.Empty, new FieldType(DALDataTypes.StringMax255, true,false)));
    }

    /// <summary>
    /// Instantiate a EphemerisDownload LogItem.
    /// </summary>
    /// <param name="time">Event time.</param>
    /// <param name="path">Downloaded ephemeris path.</param>
    /// <param name="fileName">File name of the downloaded ephemeris file.</param>
    public EphemerisDownloadLogItem(DateTime time, string path, string fileName) : this() 
    {
      EventTime       = time;
      Path            = path;
      FileName        = fileName;
    }

    public EphemerisDownloadLogItem(DataRow row) : this() {FillItemFromRowStrictly(this, row);}

    /// <summary>
    /// A new PrimaryKey is built over the Path and FileName descriptors on every access.
    /// </summary>
    public override PrimaryKey PrimaryKey {get {return new PrimaryKey(Fields[KEY_PATH], Fields[KEY_FILENAME]);}}

    public override string TableName { get { return "EphemerisDownload"; } }

    public override int DefaultLifetime { get { return 1344; } }

    private string m_ShortDesc = "EphemerisDownload LogItem";
    public override string ShortDescription  {get {return m_ShortDesc;} }
    public override string LongDescription
    {
      get { return m_ShortDesc + ": " + "\n" + 
                "\tPath: " + Path + 
                "\n\tFile name: " + FileName + 
                "\n"; }
    }

    /// <summary>
    /// Creates the fields through this() before SetObjectData restores their values.
    /// </summary>
    public EphemerisDownloadLogItem(SerializationInfo info, StreamingContext context) : this() { SetObjectData(info, context); }
  }
}
