/*
 * Abstract event-log base that adds three required string columns, group, source and resource, to
 * the inherited Fields table. It exposes them as properties and as filterable fields without
 * bounds. Fields are registered once per instance: by the parameterless constructor, to which the
 * other constructors chain, or directly after deserialization by the base class.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;

namespace Brimeto.IS.Logging
{
  [Serializable] public abstract class IdLogItem : EventLogItem
  {
    public const string KEY_GROUPNAME     = "GroupName";
    public const string KEY_SOURCENAME    = "SourceName";
    public const string KEY_RESOURCENAME  = "ResourceName";

    public IdLogItem() { CreateTable();  }
    private void CreateTable() 
    {
      Dictionary<string, FieldDescriptor> table = Fields;
      // Each field is NotNull with an empty-string default; Dictionary.Add throws if a key is
      // registered twice.
      table.Add(KEY_GROUPNAME,    new FieldDescriptor(KEY_GROUPNAME,    string.Empty, new FieldType(DALDataTypes.StringMax255,true,false)));
      table.Add(KEY_SOURCENAME,   new FieldDescriptor(KEY_SOURCENAME,   string.Empty, new FieldType(DALDataTypes.StringMax255,true,false)));
      table.Add(KEY_RESOURCENAME, new FieldDescriptor(KEY_RESOURCENAME, string.Empty, new FieldType(DALDataTypes.StringMax255,true,false)));
    }

    public IdLogItem(string source, string group, string resource, DateTime eventTime) : this() 
    {
      EventTime       = eventTime;
      Group           = group;
      Source          = source;
      Resource        = resource;
    }

    /// <summary>
    /// The row is not read here; only the empty fields are registered.
    /// </summary>
    public IdLogItem(DataRow dataRow) : this() {}

    /// <summary>
    /// This constructor does not chain to this(), so it calls CreateTable after the base has
    /// restored its state.
    /// </summary>
    public IdLogItem(SerializationInfo info, StreamingContext context) : base(info, context) { CreateTable(); }

    public string Group {
      get { return (string)Fields[KEY_GROUPNAME].Value; }
      set 
      {
        // Null becomes empty because the NotNull descriptor would ignore a null assignment and
        // keep the old value.
        if (value == null) 
        {
          value = string.Empty;
        } 
        Fields[KEY_GROUPNAME].Value = value;
      }
    }

    public string Source {
      get { return (string)Fields[KEY_SOURCENAME].Value; }
      set 
      {
        if (value == null) 
        {
          value = string.Empty;
        } 
        Fields[KEY_SOURCENAME].Value = value;
      }
    }

    public string Resource {
      get { return (string)Fields[KEY_RESOURCENAME].Value; }
      set 
      {
        if (value == null) 
        {
          value = string.Empty;
        } 
        Fields[KEY_RESOURCENAME].Value = value;
      }
    }

    public override void FillDataRow(DataRow row) { FillRowFromItemStrictly(row, this);}


    // filterable fields
    public static FilterableField FilterField_Group 
    {
      // Null minimum and maximum mean this string filter has no bounds.
      get { return new FilterableField(KEY_GROUPNAME, typeof(string), DALDataTypes.StringMax255, null, null); }
    }

    public static FilterableField FilterField_Source 
    {
      get { return new FilterableField(KEY_SOURCENAME, typeof(string), DALDataTypes.StringMax255, null, null); }
    }

    public static FilterableField FilterField_Resource 
    {
      get { return new FilterableField(KEY_RESOURCENAME, typeof(string), DALDataTypes.StringMax255, null, null); }
    }
  }

}
