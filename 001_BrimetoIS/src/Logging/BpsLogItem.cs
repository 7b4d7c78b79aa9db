/*
 * Holds one receiver's sent and received counts as typed database fields and, for items built from
 * other items, statistics over them: mean, minimum, maximum, sample standard deviation and a time
 * span. Single items come from the value constructor, a DataRow or deserialization. Aggregates
 * come from merging two items or from reducing a collection. The merge constructor reads the
 * inputs' NumDataSets, means, minimums, maximums and private sums, so a raw item must first pass
 * through the single-item constructor, which seeds those values as one data set. Merging reuses
 * the pairwise StandardDeviation, which combines the sums, while reduction uses the overload that
 * walks the items.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using Brimeto.IS.Base;

namespace Brimeto.IS.Logging
{
  [Serializable] public class BpsLogItem : IdLogItem, ILogItem
  {
    public const string KEY_STATIONID = "StationID";
    public const string KEY_SENT      = "Sent";
    public const string KEY_RECEIVED  = "Received";

    private double m_MeanSent;
    private double m_MeanReceived;
    /// <summary>
    /// Minimums start at int.MaxValue and maximums at int.MinValue, so the first measured value in
    /// the collection constructor replaces them; if no value arrives, they keep these extremes.
    /// </summary>
    private int m_MinSent = int.MaxValue;
    private int m_MinReceived = int.MaxValue;
    private int m_MaxSent = int.MinValue;
    private int m_MaxReceived = int.MinValue;
    private double m_DevSent;
    private double m_DevReceived;
    private int m_NumDataSets;
    /// <summary>
    /// Time bounds start inverted in the same way, so the first event time seen becomes both the
    /// minimum and the maximum.
    /// </summary>
    private DateTime m_MinTime = DateTime.MaxValue;
    private DateTime m_MaxTime = DateTime.MinValue;
    /// <summary>
    /// Running sums of x and x² for each direction let two aggregates be merged and their deviation
    /// recomputed without the original values.
    /// </summary>
    private double m_SumOfValuesSent;
    private double m_SumOfSquaredValuesSent;
    private double m_SumOfValuesReceived;
    private double m_SumOfSquaredValuesReceived;

    /// <summary>
    /// The standard deviation of the Sent Bps.
    /// </summary>
    public double DevSent
    {
      get {return m_DevSent;}
    }
    /// <summary>
    /// The standard deviation of the Received Bps.
    /// </summary>
    public double DevReceived
    {
      get {return m_DevReceived;}
    }
    /// <summary>
    /// The mean of the Sent Bps.
    /// </summary>
    public double MeanSent
    {
      get {return m_MeanSent;}
    }
    /// <summary>
    /// The mean of the Received Bps.
    /// </summary>
    public double MeanReceived
    {
      get {return m_MeanReceived;}
    }
    /// <summary>
    /// The minimum of the Sent Bps.
    /// </summary>
    public int MinSent
    {
      get {return m_MinSent;}
    }
    /// <summary>
    /// The minimum of the Received Bps.
    /// </summary>
    public int MinReceived
    {
      get {return m_MinReceived;}
    }
    /// <summary>
    /// The maximum of the Sent Bps.
    /// </summary>
    public int MaxSent
    {
      get {return m_MaxSent;}
    }
    /// <summary>
    /// The maximum of the Received Bps.
    /// </summary>
    public int MaxReceived
    {
      get {return m_MaxReceived;}
    }

    /// <summary>
    /// The number of data sets stored in this Logitem.
    /// </summary>
    public int NumDataSets    {get {return m_NumDataSets;}}
    /// <summary>
    /// The oldest Datetime of all logitems stored in this Logitem.
    /// </summary>
    public override DateTime MinTime  {get {return m_MinTime;}}
    /// <summary>
    /// The youngest Datetime of all logitems stored in this Logitem.
    /// </summary>
    public override DateTime MaxTime  {get {return m_MaxTime;}}

    // Performs the calculation for standard deviation
    public void StandardDeviation(BpsLogItem i1, BpsLogItem i2, out double deviationSent, out double deviationReceived)
    {
      // Besides returning the deviations, this overwrites this item's own sums and count with the
      // combined totals, which is how the merge constructor gets them.
      m_SumOfSquaredValuesSent  = i1.m_SumOfSquaredValuesSent     + i2.m_SumOfSquaredValuesSent;
      m_SumOfValuesSent         = i1.m_SumOfValuesSent            + i2.m_SumOfValuesSent;
      m_SumOfSquaredValuesReceived = i1.m_SumOfSquaredValuesReceived + i2.m_SumOfSquaredValuesReceived;
      m_SumOfValuesReceived        = i1.m_SumOfValuesReceived        + i2.m_SumOfValuesReceived;
      m_NumDataSets                = i1.NumDataSets                  + i2.NumDataSets;
      // With fewer than two data sets there is no sample deviation, because n−1 in the divisor
      // below would be zero.
      if (m_NumDataSets <= 1) 
      {
        deviationSent = 0;
        deviationReceived = 0;
        return;
      }

      // Computes the sample deviation from the sums as √((n·Σx² − (Σx)²) / (n(n−1))). Example:
      // Sent values 2 and 4 give n = 2, Σx = 6 and Σx² = 20, so (40 − 36) / 2 = 2 and the
      // deviation is √2 ≈ 1.414.
      double v1 = (double)m_NumDataSets * m_SumOfSquaredValuesSent;
      double v2 = Math.Pow(m_SumOfValuesSent, 2);
      double v3 = (double)m_NumDataSets * m_SumOfSquaredValuesReceived;
      double v4 = Math.Pow(m_SumOfValuesReceived, 2);
      double d2 = ((double)m_NumDataSets * ((double)m_NumDataSets - 1));
      deviationSent      = Math.Sqrt((v1 - v2) / d2);
      deviationReceived = Math.Sqrt((v3 - v4) / d2);
    }
    
    // calculate standard deviation
    public void StandardDeviation(EventLogItemCollection values, double avgSent, double avgReceived, out double deviationSent, out double deviationReceived)
    {
      double sumOfValuesSent = 0;
      double sumOfValuesReceived = 0;
      // Starting at −1 makes the divisor k−1 for k measured items, which gives the sample
      // deviation; k of 0 or 1 falls into the zero branch. Example: Sent 2 and 4 with average 3
      // give 1 + 1 = 2, divided by 1, so √2.
      double sampleSize = -1;
      for (int i = 0; i < values.Count; i++) 
      {
        if (values[i] is NullEventLogItem) continue;// ignore areas without measurements
        sampleSize++;
        // An entry that is neither a NullEventLogItem nor a BpsLogItem makes this cast throw
        // InvalidCastException.
        BpsLogItem item = (BpsLogItem)values[i];
        sumOfValuesSent = sumOfValuesSent + Math.Pow(item.Sent - avgSent, 2);
        sumOfValuesReceived = sumOfValuesReceived + Math.Pow(item.Received - avgReceived, 2);
      }

      if (0 < sampleSize)
      {
        deviationSent = Math.Sqrt(sumOfValuesSent / sampleSize);
        deviationReceived = Math.Sqrt(sumOfValuesReceived / sampleSize);
      }
      else
      {
        deviationSent = 0;
        deviationReceived = 0;
      }
    }
    /// <summary>
    /// Constructor to create a new Bps item out of one other. Necessary for correct initialization of statistics fields
    /// </summary>
    public BpsLogItem(BpsLogItem i) : base(i.Source, i.Group, i.Resource, i.EventTime)
    {
      // This constructor calls the base directly rather than this(), so it must register the value
      // fields itself.
      AddBpsFields();
      m_NumDataSets           = 1;
      m_MeanSent              = i.Sent;
      m_MeanReceived          = i.Received;
      m_MinSent               = i.Sent;
      m_MaxSent               = i.Sent;
      m_MinReceived           = i.Received;
      m_MaxReceived           = i.Received;
      m_DevSent               = 0;
      m_DevReceived           = 0;
      m_SumOfValuesSent       = (double)i.Sent;
      m_SumOfValuesReceived   = (double)i.Received;
      m_MinTime               = i.EventTime;
      m_MaxTime               = i.EventTime;
      m_SumOfSquaredValuesSent = Math.Pow((double)i.Sent, 2);
      m_SumOfSquaredValuesReceived = Math.Pow((double)i.Received, 2);
    }
    /// <summary>
    /// Constructor to initialize the class out of two single bpslogitems
    /// </summary>
    public BpsLogItem(BpsLogItem i1, BpsLogItem i2) : base(
      i1.Source   == i2.Source    ? i1.Source   : i1.Source   + "+" + i2.Source,  
      i1.Group    == i2.Group     ? i1.Group    : i1.Group    + "+" + i2.Group,  
      i1.Resource == i2.Resource  ? i1.Resource : i1.Resource + "+" + i2.Resource, 
      DateTime.FromOADate(
        ((i1.EventTime.ToOADate() * (double)i1.NumDataSets) + (i2.EventTime.ToOADate() * (double)i2.NumDataSets)) / 
        (double)(i1.NumDataSets + i2.NumDataSets)
      )
    )
    {
      // The base call joins differing Source, Group or Resource values with "+". It takes the
      // event time as the count-weighted mean of the two OLE Automation dates: 3 sets at day 100
      // and 1 set at day 104 give (300 + 104) / 4, which is day 101.
      AddBpsFields();
      // create mean x
      double meanSentValues = 0;
      double meanReceivedValues = 0;
      // The means are weighted by data-set count. Example: mean 10 over 3 sets and mean 20 over 1
      // set give (30 + 20) / 4 = 12.5.
      meanSentValues += i1.MeanSent     * (double)i1.NumDataSets;
      meanSentValues += i2.MeanSent     * (double)i2.NumDataSets;
      meanReceivedValues += i1.MeanReceived * (double)i1.NumDataSets;
      meanReceivedValues += i2.MeanReceived * (double)i2.NumDataSets;

      m_NumDataSets               = i1.NumDataSets + i2.NumDataSets;
      double mx1 = meanSentValues     / (double)m_NumDataSets;
      double mx2 = meanReceivedValues / (double)m_NumDataSets;

      // set BpsLogItem fields
      m_MeanSent                  = mx1;
      m_MeanReceived              = mx2;
      m_MinSent                   = Math.Min(i1.MinSent, i2.MinSent);
      m_MaxSent                   = Math.Max(i1.MaxSent, i2.MaxSent);
      m_MinReceived               = Math.Min(i1.MinReceived, i2.MinReceived);
      m_MaxReceived               = Math.Max(i1.MaxReceived, i2.MaxReceived);
      // Compares Ticks because Math.Min and Math.Max have no DateTime overload; the result keeps
      // the earliest MinTime and the latest MaxTime of both inputs.
      m_MinTime = new DateTime(Math.Min(i1.m_MinTime.Ticks, i2.m_MinTime.Ticks));
      m_MaxTime = new DateTime(Math.Max(i1.m_MaxTime.Ticks, i2.m_MaxTime.Ticks));
      // calculate standard deviation
      StandardDeviation(i1, i2, out m_DevSent, out m_DevReceived);
    }

    /// <summary>
    /// Constructor to create a statistics item out of a list of logitems.
    /// </summary>
    public BpsLogItem(DateTime meanTime, EventLogItemCollection temp) : base(string.Empty, string.Empty, string.Empty, meanTime)
    {
      AddBpsFields();
      double sentSum = 0;
      double receivedSum = 0;
      // Time bounds are taken over every entry, placeholders included, while the value statistics
      // skip NullEventLogItem entries.
      foreach (EventLogItem e in temp) 
      {
        // Get biggest and smallest ever
        if (m_MaxTime < e.EventTime) 
        {m_MaxTime = e.EventTime;}
        if (m_MinTime > e.EventTime) 
        {m_MinTime = e.EventTime;}
        // Ignore placeholders without concrete values
        if (e is NullEventLogItem) continue;
        
        BpsLogItem temp_item = (BpsLogItem)e;
        sentSum += temp_item.Sent;
        receivedSum += temp_item.Received;
        // Squares add straight into the fields, which start at 0, while plain sums go through
        // locals and are stored after the loop; both are kept so later merges can use them.
        m_SumOfSquaredValuesSent += Math.Pow((double)temp_item.Sent, 2);
        m_SumOfSquaredValuesReceived += Math.Pow((double)temp_item.Received, 2);
        if (m_MaxSent     < temp_item.Sent)       {m_MaxSent = temp_item.Sent;}
        if (m_MaxReceived < temp_item.Received)   {m_MaxReceived = temp_item.Received;}
        if (m_MinSent     > temp_item.Sent)       {m_MinSent = temp_item.Sent;}
        if (m_MinReceived > temp_item.Received)   {m_MinReceived = temp_item.Received;}
        m_NumDataSets++;
      }
      m_SumOfValuesSent = sentSum;
      m_SumOfValuesReceived = receivedSum;
      // create mean x
      double mx1 = sentSum      / (double)m_NumDataSets;
      double mx2 = receivedSum  / (double)m_NumDataSets;
      m_MeanSent      = mx1;
      m_MeanReceived  = mx2;

      // calculate standard deviation
      StandardDeviation(temp, mx1, mx2, out m_DevSent, out m_DevReceived);
    }

    public BpsLogItem() 
    {
      AddBpsFields();
    }

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each constructor reaches this once, either
    /// directly or through this().
    /// </summary>
    private void AddBpsFields()
    {
      Dictionary<string, FieldDescriptor> table = Fields;
      // The fields are Int32 and NotNull with a default of 0, so the descriptor ignores a null or
      // a value that is not an int.
      table.Add(KEY_STATIONID, new FieldDescriptor(KEY_STATIONID, 0, new FieldType(DALDataTypes.Int32,true,false)));
      table.Add(KEY_SENT,      new FieldDescriptor(KEY_SENT,      0, new FieldType(DALDataTypes.Int32,true,false)));
      table.Add(KEY_RECEIVED,  new FieldDescriptor(KEY_RECEIVED,  0, new FieldType(DALDataTypes.Int32,true,false)));
    }

    public BpsLogItem(DataRow row) : this() { FillItemFromRowStrictly(this, row); }

    /// <summary>
    /// Creates a new instance of a BpsLogItem.
    /// </summary>
    public BpsLogItem(string source, string group, string resource, DateTime time, 
      int stationId, int sent, int received) : this()
    {
      Source      = source;
      Group       = group;
      Resource    = resource;
      EventTime   = time;
      StationId   = stationId;
      Sent        = sent;
      Received    = received;
    }

    /// <summary>
    /// Station id of receiver which belongs to the Bps.
    /// </summary>
    public int StationId 
    {
      get { return (int)Fields[KEY_STATIONID].Value; }
      set 
      {
        // A negative value throws before the stored field changes; the same rule holds for Sent
        // and Received.
        if (value < 0) { throw new ArgumentException("Negative value is not allowed for Station ID."); }
        Fields[KEY_STATIONID].Value = value;
      }
    }

    /// <summary>
    /// The Bps count value the receiver sent.
    /// </summary>
    public int Sent 
    {
      get { return (int)Fields[KEY_SENT].Value; }
      set 
      {
        if (value < 0) { throw new ArgumentException("Negative value is not allowed for Sent Bps."); }
        Fields[KEY_SENT].Value = value;
      }
    }

    /// <summary>
    /// The Bps count value the receiver received.
    /// </summary>
    public int Received 
    {
      get { return (int)Fields[KEY_RECEIVED].Value; }
      set 
      {
        if (value < 0) { throw new ArgumentException("Negative value is not allowed for Received Bps."); }
        Fields[KEY_RECEIVED].Value = value;
      }
    }

    public override int DeletePercentage {get {return 10;}}

    public override PrimaryKey PrimaryKey {get {return null;}}

    public override string TableName { get { return "ReceiverBps"; } }

    public override int DefaultLifetime { get { return 168; } }

    private string m_ShortDesc = "Receiver Bps LogItem";
    public override string ShortDescription  {get {return m_ShortDesc;} }
    public override string LongDescription
    {
      // The time part uses hyphens rather than colons between hour, minute and second.
      get { return ShortDescription + ": \n" + "\tEventTime: " + EventTime.ToString("yyyy-MM-dd HH-mm-ss") + 
              "\n\tStation ID: " + StationId + 
              "\n\tSent: " + Sent + 
              "\n\tReceived: " + Received + 
              "\n"; }
    }

    public override void FillDataRow(DataRow row) { FillRowFromItemStrictly(row, this);}

    // filterable fields
    public static FilterableField FilterField_StationID 
    {
      // The bounds 0 and 1023 are boxed ints, a serializable type of the same kind, so
      // FilterableField accepts them.
      get { return new FilterableField(KEY_STATIONID, typeof(int), DALDataTypes.Int32, 0, 1023); }
    }

    /// <summary>
    /// Runs this() first so the fields exist before SetObjectData restores their values.
    /// </summary>
    public BpsLogItem(SerializationInfo info, StreamingContext context) : this() { SetObjectData(info, context); }
  }
}
