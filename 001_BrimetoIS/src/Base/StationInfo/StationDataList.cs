/*
 * Keeps a set of StationData objects keyed by UniqueID and hands out new IDs when stations are
 * added. Whenever the reference time or its granularity changes, it recomputes each station's
 * current position on its plate. DateTimeToCalculateWith cuts the reference time down to a day,
 * month or year start, and Add and both setters pass that value to CalculateCurrentPosOnPlate.
 * Read and Write store each station in its own subkey. Read rebuilds the list through Add, so IDs
 * are checked again. HasListChanged and FindModifiedStations compare this list with another list
 * by ID.
 */
using System;
using Brimeto.IS.Base.Notification;
using Brimeto.Geodetic.Antenna;
using Brimeto.IS.Base.Properties;
using System.Collections.Generic;
using Brimeto.IS.Base.StationInfo;

namespace Brimeto.IS.Base.StationInfo
{
	/// <summary>
	/// collection of Stations to calculate
	/// </summary>
  [Serializable]
  public class StationDataList : PropertiesBase
  {
    #region members
    public const string TYPE = "Station List";

    private DateTime m_CurrentReferenceTime = DateTime.MinValue;
    private ReferenceTimeCurrentEpoch m_ReferenceTimeType = ReferenceTimeCurrentEpoch.CurrentYear;

    /// <summary>
    /// Holds the last ID handed out. IncreaseUniqueIDCounter rebuilds it from the current highest
    /// ID each time rather than counting up from its own value.
    /// </summary>
    private int m_UniqueIDCounter = 0;
    private Dictionary<int, StationData> m_StationDataListToSearch = new Dictionary<int, StationData>();
    #endregion

    public DateTime CurrentReferenceTime
    {
      set
      {
        // Positions are recalculated only when the value really changes, so setting the same time
        // again costs nothing.
        if (m_CurrentReferenceTime != value)
        {
          m_CurrentReferenceTime = value;
          foreach (StationData sd in m_StationDataListToSearch.Values)
          {
              sd.CalculateCurrentPosOnPlate(DateTimeToCalculateWith());
          }
        }
      }
    }

    public ReferenceTimeCurrentEpoch ReferenceTimeType
    {
      set
      {
        if (m_ReferenceTimeType != value)
        {
          m_ReferenceTimeType = value;
          foreach (StationData sd in m_StationDataListToSearch.Values)
          {
              sd.CalculateCurrentPosOnPlate(DateTimeToCalculateWith());
          }
        }
      }
    }

    /// <summary>
    /// For example, a time in mid-July at 14:30 gives the first of July at midnight with
    /// CurrentMonth and the first of January with CurrentYear. Any other enum value matches no case
    /// and returns DateTime.MinValue.
    /// </summary>
    public DateTime DateTimeToCalculateWith()
    {
      DateTime dt = DateTime.MinValue;

      switch (m_ReferenceTimeType)
      {
        case ReferenceTimeCurrentEpoch.CurrentDay:
          dt = new DateTime(m_CurrentReferenceTime.Year, m_CurrentReferenceTime.Month, m_CurrentReferenceTime.Day);
          break;
        case ReferenceTimeCurrentEpoch.CurrentMonth:
          dt = new DateTime(m_CurrentReferenceTime.Year, m_CurrentReferenceTime.Month, 1);
          break;
        case ReferenceTimeCurrentEpoch.CurrentYear:
          dt = new DateTime(m_CurrentReferenceTime.Year, 1, 1);
          break;
      }
      return dt;
    }

    /// <summary>
    /// Returns null for an unknown ID instead of throwing, because TryGetValue leaves sd at its
    /// default.
    /// </summary>
    public StationData this[int uniqueID]
    {
        get 
        {
            StationData sd;
            m_StationDataListToSearch.TryGetValue(uniqueID, out sd);
            return sd;
        }
    }

    #region constructor/destructor

    /// <summary>
    /// constructor for serialization
    /// </summary>
    public StationDataList() : this(DateTime.MinValue, ReferenceTimeCurrentEpoch.CurrentYear)
    {
    }

    /// <summary>
    /// constructor
    /// </summary>
    /// <param name="curRefTime"></param>
    /// <param name="refTimeType"></param>
    public StationDataList(DateTime curRefTime, ReferenceTimeCurrentEpoch refTimeType) : base(TYPE)
    {
      m_CurrentReferenceTime = curRefTime;
      m_ReferenceTimeType = refTimeType;
    }

    public StationDataList(StationDataList eProp)
      : base (eProp)
    {
      this.CopyFrom(eProp);
    }

    #endregion

      /// <summary>
      /// Returns true if the counts differ or an ID is in one list but not the other. The contents
      /// of stations that share an ID are not compared.
      /// </summary>
      public bool HasListChanged(StationDataList listToCmp)
      {
          if (this.Count != listToCmp.Count)
              return true;

          foreach (StationData sd in listToCmp.Values)
          {
              if (!this.ContainsKey(sd.UniqueID))
                  return true;
          }

          foreach(StationData sd in this.Values)
          {
              if (!listToCmp.ContainsKey(sd.UniqueID))
                  return true;
          }
          return false;
      }

      /// <summary>
      /// Builds a map from UniqueID to the positive result of GetChangeType, for stations in
      /// listToScan that have a match by ID here. Stations that are in only one list never appear
      /// in the map.
      /// </summary>
      public Dictionary<int,int> FindModifiedStations(StationDataList listToScan)
      {
          Dictionary<int, int> changedModificators = new Dictionary<int,int>();

          int changeRes;

          foreach (StationData sd in listToScan.Values)
          {
              changeRes = 0;
              if (this.ContainsKey(sd.UniqueID))
              {
                  changeRes = sd.GetChangeType(this[sd.UniqueID]);
              }
              if (changeRes > 0)
                  changedModificators.Add(sd.UniqueID, changeRes);
          }
          return changedModificators;
      }

    /// <summary>
    /// A UniqueID of -1 means no ID has been assigned yet. Both that case and a clash with a stored
    /// ID give the station the highest ID plus one, which changes the caller's object. Its position
    /// is worked out before it is stored.
    /// </summary>
    public void Add(StationData sd)
    {
      if (sd.UniqueID == -1)
      {
        IncreaseUniqueIDCounter();
        sd.UniqueID = m_UniqueIDCounter;
      }
      else
      {
          foreach (StationData value in m_StationDataListToSearch.Values)
          {
              if (value.UniqueID == sd.UniqueID)
              {
                  IncreaseUniqueIDCounter();
                  sd.UniqueID = m_UniqueIDCounter;
                  break;
              }
          }
      }
      sd.CalculateCurrentPosOnPlate(DateTimeToCalculateWith());
      m_StationDataListToSearch.Add(sd.UniqueID, sd);
    }

    /// <summary>
    /// Sets the counter to the highest stored ID plus one: IDs {3, 7} give 8, and an empty list
    /// gives 1. Throws when the highest ID is int.MaxValue - 1.
    /// </summary>
    private void IncreaseUniqueIDCounter()
    {
      Int32 stationMax = 0;
      foreach (StationData value in m_StationDataListToSearch.Values)
      {
          if (stationMax < value.UniqueID)
              stationMax = value.UniqueID;
      }


      if ((stationMax + 1) < int.MaxValue)
        m_UniqueIDCounter = stationMax + 1;
      else
        throw new InvalidOperationException("Range for unique Station IDs is utilised!");
    }

    /// <summary>
    /// Removes whatever entry has this ID, which may not be the same instance. Does nothing if the
    /// ID is not there.
    /// </summary>
    public void Remove(StationData sd)
    {
      m_StationDataListToSearch.Remove(sd.UniqueID);
    }

    /// <summary>
    /// count of items in collection
    /// </summary>
    public int Count
    {get{return m_StationDataListToSearch.Count;}}

    public bool ContainsKey(int key)
    {
        return m_StationDataListToSearch.ContainsKey(key);
    }

    /// <summary>
    /// A live view of the dictionary: adding or removing stations while enumerating it throws.
    /// </summary>
    public System.Collections.Generic.Dictionary<int, StationData>.ValueCollection Values
    {
        get
        {
            return m_StationDataListToSearch.Values;
        }
    }

    public void Clear()
    {
      m_StationDataListToSearch.Clear();
    }

    /// <summary>
    /// A copy of the IDs at this moment, so callers can Remove stations while they loop over it.
    /// </summary>
    public int[] CloneKeys()
    {
        int[] keys = new int[m_StationDataListToSearch.Keys.Count];
        m_StationDataListToSearch.Keys.CopyTo(keys, 0);
        return keys;
    }

    /// <summary>
    /// creates a copy of this class
    /// </summary>
    /// <returns></returns>
    public override object Clone()
    {
      return new StationDataList(this);
    }

    /// <summary>
    /// copies all internal data from the specified source to this collection.
    /// </summary>
    /// <param name="source"></param>
    public override void CopyFrom(IProperties source)
    {
      base.CopyFrom(source);

      // The cast throws if source is not a StationDataList. The clones are stored under their own
      // UniqueID without recalculating positions, and a duplicate ID makes Dictionary.Add throw.
      StationDataList eSource = (StationDataList)source;
      m_CurrentReferenceTime = eSource.m_CurrentReferenceTime;
      m_ReferenceTimeType = eSource.m_ReferenceTimeType;
      m_StationDataListToSearch.Clear();

        StationData sd;


        foreach (StationData td in eSource.Values)
        {
            sd = (StationData)td.Clone();
            m_StationDataListToSearch.Add(sd.UniqueID, sd);
        }
    }

    /// <summary>
    /// writes all data to the specified key
    /// </summary>
    /// <param name="key"></param>
    public override void Write(IPropertyKey key)
    {
      base.Write(key);

      // Old subkeys are deleted first, so stations removed from the list do not stay in storage.
      String[] keys = key.GetSubKeyNames();

      for (int i = 0; i < keys.Length; i++)
      {
        key.Delete(keys[i]);
      }

      IPropertyKey valueKey;
      String valueKeyName;

      foreach (StationData sd in m_StationDataListToSearch.Values)
      {
          // Subkey names look like "12 (ABCD)": the ID, then the station code in brackets.
          valueKeyName = string.Format("{0} ({1})", sd.UniqueID.ToString(), sd.StationCode);
          valueKey = key.Open(valueKeyName);
          sd.Write(valueKey);
          valueKey.Close();
      }
    }

    /// <summary>
    /// reads all data from the specified key.
    /// </summary>
    /// <param name="key"></param>
    public override void Read(IPropertyKey key)
    {
      // The subkey name is not parsed. Each station gets its ID from its own Read, and Add may
      // still change that ID and recomputes the position with this list's reference time.
      base.Read(key);
      m_StationDataListToSearch.Clear();
      string[] valueKeys = key.GetSubKeyNames();

      string valueKeyName;
      IPropertyKey valueKey;
      StationData stationData;
      for (int i = 0; i < valueKeys.Length; i++)
      {
        valueKeyName = valueKeys[i];
        valueKey = key.Open(valueKeyName);
        stationData = new StationData();
        stationData.Read(valueKey);
        this.Add(stationData);
        valueKey.Close();
      }
    }
  }
}
