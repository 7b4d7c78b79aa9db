/*
 * Event-log item that records a change of master: the inherited group, source and resource strings
 * plus the old and new master names, stored in the DeterminationOfMaster table. Names are required
 * strings of type StringMax255, and a null name is stored as empty. The item renders itself as one
 * comma-separated key=value line, which serves as both ToString and LongDescription.
 */
using System;
using System.Data;
using System.Runtime.Serialization;
using Brimeto.IS.Base;
using Brimeto.IS.Logging;

namespace Brimeto.IS.Logging 
{
  /// <summary>
  /// DetermineMasterLogItem Class.
  /// Event log item for Determine Master events.
  /// </summary>
  [Serializable] public class DetermineMasterLogItem : IdLogItem, ILogItem
  {
    public const string KEY_OLDMASTER = "OldMaster";
    public const string KEY_NEWMASTER = "NewMaster";

    /// <summary>
    /// Read/write access the old master name property.
    /// </summary>
    public string OldMaster 
    {
      get { return (string)Fields[KEY_OLDMASTER].Value; }
      set 
      {
        // Null is turned into empty because the NotNull descriptor would ignore a null assignment
        // and keep the previous value.
        if (value == null) { value = string.Empty; }
        Fields[KEY_OLDMASTER].Value = value;
      }
    }

    /// <summary>
    /// Read/write access the new master name property.
    /// </summary>
    public string NewMaster 
    {
      get { return (string)Fields[KEY_NEWMASTER].Value; }
      set 
      {
        if (value == null) { value = string.Empty; }
        Fields[KEY_NEWMASTER].Value = value;
      }
    }

    public DetermineMasterLogItem() 
    {
      // Registered in the parameterless constructor, which the other constructors chain to, so
      // each key is added only once.
      Fields.Add(KEY_OLDMASTER, new FieldDescriptor(KEY_OLDMASTER, string.Empty, new FieldType(DALDataTypes.StringMax255,true,false)));
      Fields.Add(KEY_NEWMASTER, new FieldDescriptor(KEY_NEWMASTER, string.Empty, new FieldType(DALDataTypes.StringMax255,true,false)));
    }

    public DetermineMasterLogItem(string source, string group, DateTime time, 
      string resource, string oldMaster, string newMaster) : this()
    {
      EventTime                   = time;
      Source                      = source;
      Group                       = group;
      Resource                    = resource;
      OldMaster                   = oldMaster;
      NewMaster                   = newMaster;
    }

    public DetermineMasterLogItem(DataRow dataRow) : this() { FillItemFromRowStrictly(this, dataRow); }

    public override int DeletePercentage {get {return 0;}}

    public override PrimaryKey PrimaryKey {get {return null;}}

    public override string TableName { get { return "DeterminationOfMaster"; } }

    public override int DefaultLifetime { get { return 8; } }

    public override string ToString()
    {
      string ret = ""; 
      ret += "EventTime=" + EventTime;
      ret += ", Source=" + Source;
      ret += ", Group=" + Group;
      ret += ", Resource=" + Resource;
      ret += ", OldMaster=" + OldMaster;
      ret += ", NewMaster=" + NewMaster;
      return ret;
    }

    /// <summary>
    /// The short description is only the resource name, so items for the same resource share it.
    /// </summary>
    public override string ShortDescription  {get {return Resource;} }
    public override string LongDescription { get { return ToString(); } }

    public override void FillDataRow(DataRow row) 
    {
      FillRowFromItemStrictly(row, this);
    }

    /// <summary>
    /// Creates the fields through this() before SetObjectData restores their values.
    /// </summary>
    public DetermineMasterLogItem(SerializationInfo info, StreamingContext context) : this() { SetObjectData(info, context); }
  }
}
