using System;
using System.Runtime.Serialization;
using System.Data;

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// A log item marking an event 
	/// </summary>
  [Serializable]
  public abstract class EventLogItem : BaseLogItem
  {
		#region Construction
		/// <summary>
		/// Constructor 
		/// </summary>
		public EventLogItem()
      : base()
    {
		  // EventTime is stored as ticks in an integer column, with a default of MinValue ticks
		  // (0).
		  Fields.Add(KEY_EVENTTIME, new FieldDescriptor(KEY_EVENTTIME, 
        DateTime.MinValue.Ticks, 
        new FieldType(DALDataTypes.SQLInteger, true, false)));
    }

    /// <summary>
    /// Constructor builds log item from supplied event time
    /// </summary>
    /// <param name="eventTime">The supplied event time</param>
    public EventLogItem(DateTime eventTime)
      : this()
    {
      EventTime = eventTime;
    }

    /// <summary>
    /// Constructor builds log item from supplied data row
    /// </summary>
    /// <param name="dataRow">the supplied data row</param>
    public EventLogItem(DataRow dataRow)
      : this()
    {
      // This goes through the strict fill, so the row must match only LogTime and EventTime unless
      // a subclass has added fields by this point.
      FillItemFromRowStrictly(this, dataRow);
    }
		#endregion
    #region EventLogItem-Specific Data
	  /// <summary>EventTime field of the log item</summary>
	  public DateTime EventTime
		{
			get { return new DateTime((long) Fields[KEY_EVENTTIME].Value); }
			set { Fields[KEY_EVENTTIME].Value = value.Ticks; }
		}

    /// <summary>
    /// The FieldDescriptor representing the EventTime of the event
    /// </summary>
    public FieldDescriptor Field_EventTime
    {
      get { return Fields[KEY_EVENTTIME]; }
    }

	  /// <summary>
		/// Key of the field holding the event time of the log item
		/// </summary>
		public const string KEY_EVENTTIME = "EventTime";

    /// <summary>
    /// The filter field for the event time (used to filter for specifc time spans)
    /// </summary>
    public static FilterableField FilterField_EventTime
    {
      get
      {
        // The filter range spans the whole DateTime tick range.
        return new FilterableField(KEY_EVENTTIME, typeof(long), DALDataTypes.SQLInteger,
                                   DateTime.MinValue.Ticks, DateTime.MaxValue.Ticks);
      }
    }

    /// <summary> Minimal time of the log item.
    /// Setting it is not supported for EventLogItem.</summary>
    public virtual DateTime MinTime
    {
      get { return DateTime.MinValue; }
      set
      {
        throw new NotImplementedException("EventLogItem does not allow to set the MinTime property");
      }
    }

    /// <summary> Maximal time of the log item.
    /// Setting it is not supported for EventLogItem.</summary>
    public virtual DateTime MaxTime
    {
      get { return DateTime.MaxValue; }
      set
      {
        throw new NotImplementedException("EventLogItem does not allow to set the MaxTime property");
      }
    }
    #endregion
    #region Conversion to/from Db and BaseLogItem
    /// <summary>
    /// Fills a data row (DB) from the EventLogItem
    /// </summary>
    /// <param name="row">the data row to fill</param>
    public override void FillDataRow(DataRow row)
    {
      FillRowFromItemStrictly(row, this);
    }
		#endregion

		#region ToString
		public override string ToString()
		{
			return EventTime.ToString("yyyy-MM-dd HH:mm:ss");
		}
		#endregion

    # region Serialisation

		/// <summary>
		/// Serialization
		/// </summary>
    public override void GetObjectData(SerializationInfo info, StreamingContext context)
    {
      base.GetObjectData(info, context);
      // The flag is written under the key "r", alongside the field values. Both sides of
      // serialisation must agree on that key.
      info.AddValue("r", m_IsRemainder);
    }

    /// <summary>
    /// Deserialization (De-Marshalling)
    /// </summary>
    public EventLogItem(SerializationInfo info, StreamingContext context) : this()
    {
      // Restores the field values first, then the flag.
      base.SetObjectData(info, context);
      m_IsRemainder = info.GetBoolean("r");
    }
		/// <summary>
		/// Deserialization (De-Marshalling)
		/// </summary>
		protected override void SetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base restores the fields first, then the flag. The stream must contain "r", or
			// GetBoolean throws.
			base.SetObjectData(info, context);
			m_IsRemainder = info.GetBoolean("r");
		}
		#endregion

    #region IsRemainder
    /// <summary>
    /// The IsRemainder field of the log item
    /// </summary>
    public bool IsRemainder
    {
      get { return m_IsRemainder; }
      set { m_IsRemainder = value; }
    }

    #endregion
    private bool m_IsRemainder = false;
  }
}
