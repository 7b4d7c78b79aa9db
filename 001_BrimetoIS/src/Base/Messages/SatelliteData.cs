/*
 * Holds one satellite's tracking state: identity, elevation and azimuth, five status booleans, two
 * info bytes and a list of FrequencyData blocks. GetObjectData packs the scalar fields into three
 * typed arrays stored under a caller-chosen key prefix, and the matching constructor reads them
 * back in the same layout. The five booleans travel as one bit mask, and each frequency block is
 * written under its own indexed key. The copy constructor and Clone copy the frequency blocks
 * deeply. The two comparers sort satellites by system, then by ID.
 */
namespace Brimeto.IS.Base.Messages
{
  using System;
  using System.Collections;
  using System.Globalization;
  using System.Runtime.Serialization;
  using Brimeto.IS.Base.GNSS;

  // ****************************************************
  // satellite data
  public class SatelliteData : System.ICloneable
  {
    /// <summary>
    /// These are indexes into the serialized arrays, and AllDouble, AllByte and AllInt16 are the
    /// array lengths (2, 2 and 5). Changing any index changes the stored layout for both
    /// GetObjectData and the deserializing constructor.
    /// </summary>
    private const int Ser_E = 0;
    private const int Ser_A = Ser_E + 1;
    private const int AllDouble = Ser_A + 1;
    private const int Ser_dI = 0;
    private const int Ser_uI = Ser_dI + 1;
    private const int AllByte = Ser_uI + 1;
    private const int Ser_Id = 0;
    private const int Ser_Ss = Ser_Id + 1;
    private const int Ser_Gf = Ser_Ss + 1;
    private const int Ser_Fdc = Ser_Gf + 1;
    private const int Ser_Cb = Ser_Fdc + 1;
    private const int AllInt16 = Ser_Cb + 1;

    public SatelliteData()
    {
    }

    /// <summary>
    /// Scalars are copied through src's properties, but each frequency block is cloned, so the copy
    /// shares neither the list nor its blocks with src.
    /// </summary>
    public SatelliteData(SatelliteData src)
    {
      m_SatID = src.SatID;
      m_SatelliteSystem = src.SatelliteSystem;
      m_GloFrequencyChannel = src.GloFrequencyChannel;

      m_Elevation = src.Elevation;
      m_Azimuth = src.Azimuth;

      m_MultipathReduction = src.MultipathReduction;
      m_CodeSmoothing = src.CodeSmoothing;
      m_PhaseSmoothing = src.PhaseSmoothing;
      m_Unhealthy = src.Unhealthy;
      m_RaimFault = src.RaimFault;


      m_ValidDataInfo = src.ValidDataInfo;
      m_AddUsefulInfo = src.AddUsefulInfo;

      m_FrequencyBlock = src.CopyFrequencyBlock();
    }

    /// <summary>
    /// The prefix str must be the same one given to GetObjectData. The Int16 array is read first
    /// because it holds the block count that drives the loop below.
    /// </summary>
    public SatelliteData(SerializationInfo info, string str)
    {
      Int16[] int16 = (Int16[])info.GetValue(str + "I16", typeof(Int16[]));
      m_SatID = int16[Ser_Id];
      m_SatelliteSystem = (SatelliteType)int16[Ser_Ss];
      m_GloFrequencyChannel = int16[Ser_Gf];

      double[] dou = (double[])info.GetValue(str + "Dou", typeof(double[]));
      m_Elevation = dou[Ser_E];
      m_Azimuth = dou[Ser_A];

      byte[] byt = (byte[])info.GetValue(str + "Byt", typeof(byte[]));
      m_ValidDataInfo = byt[Ser_dI];
      m_AddUsefulInfo = byt[Ser_uI];

      // Bits are 0x20 Unhealthy, 0x10 CodeSmoothing, 0x8 PhaseSmoothing, 0x4 MultipathReduction
      // and 0x2 RaimFault, and 0x1 is ignored. For example, 0x24 sets Unhealthy and
      // MultipathReduction and leaves the rest false.
      Int16 flags = int16[Ser_Cb];
      if ((flags & 0x20) == 0) m_Unhealthy = false; else m_Unhealthy = true;
      if ((flags & 0x10) == 0) m_CodeSmoothing = false; else m_CodeSmoothing = true;
      if ((flags & 0x8) == 0) m_PhaseSmoothing = false; else m_PhaseSmoothing = true;
      if ((flags & 0x4) == 0) m_MultipathReduction = false; else m_MultipathReduction = true;
      if ((flags & 0x2) == 0) m_RaimFault = false; else m_RaimFault = true;

      // Blocks are read from keys str+"FD"+0 upward, in the order they were written, and appended
      // to the list.
      int noOfBlocks = int16[Ser_Fdc];
      for (int i = 0; i < noOfBlocks; i++)
      {
        FrequencyData newBlock = new FrequencyData(info, str + "FD" + i);
        m_FrequencyBlock.Add(newBlock);
      }
    }

    /// <summary>
    /// Every key is prefixed with str, so several instances can share one SerializationInfo only if
    /// each uses a different prefix. With str "S3", the keys are "S3I16", "S3Dou", "S3Byt", then
    /// "S3FD0", "S3FD1" and so on.
    /// </summary>
    public void GetObjectData(SerializationInfo info, string str)
    {
      // Each bit is added at most once, so the sum equals a bitwise OR, and the largest value,
      // 0x3E, fits in Int16.
      int flags = 0;
      if (m_Unhealthy) flags += 0x20;
      if (m_CodeSmoothing) flags += 0x10;
      if (m_PhaseSmoothing) flags += 0x8;
      if (m_MultipathReduction) flags += 0x4;
      if (m_RaimFault) flags += 0x2;

      double[] dou = new double[AllDouble];
      dou[Ser_E] = m_Elevation;
      dou[Ser_A] = m_Azimuth;

      byte[] byt = new byte[AllByte];
      byt[Ser_dI] = m_ValidDataInfo;
      byt[Ser_uI] = m_AddUsefulInfo;

      Int16[] int16 = new Int16[AllInt16];
      int16[Ser_Id] = m_SatID;
      int16[Ser_Ss] = (Int16)m_SatelliteSystem;
      int16[Ser_Gf] = m_GloFrequencyChannel;
      int16[Ser_Cb] = (Int16)flags;
      int16[Ser_Fdc] = (Int16)m_FrequencyBlock.Count;

      info.AddValue(str + "I16", int16, typeof(Int16[]));
      info.AddValue(str + "Dou", dou, typeof(double[]));
      info.AddValue(str + "Byt", byt, typeof(byte[]));

      // The index i must match the key the constructor builds for the same block.
      for (int i = 0; i < m_FrequencyBlock.Count; i++)
      {
        FrequencyData d = (FrequencyData)m_FrequencyBlock[i];
        d.GetObjectData(info, str + "FD" + i);
      }

    }


    public short SatID
    {
      get { return m_SatID; }
      set { m_SatID = value; }
    }

    public SatelliteType SatelliteSystem
    {
      get { return m_SatelliteSystem; }
      set { m_SatelliteSystem = value; }
    }

    /// <summary>
    /// This is a system letter plus the ID padded to two digits in invariant culture, so GPS 5
    /// gives "G05" and GLONASS 12 gives "R12". SBAS and any other system give an empty string, the
    /// same rule as GetSatName.
    /// </summary>
    public string SatName
    {
      get
      {
        switch (m_SatelliteSystem)
        {
          case SatelliteType.GPS:
            return "G" + m_SatID.ToString("d2", NumberFormatInfo.InvariantInfo);
          case SatelliteType.GLONASS:
            return "R" + m_SatID.ToString("d2", NumberFormatInfo.InvariantInfo);
          case SatelliteType.SBAS:
          default:
            return String.Empty;
        }
      }
    }


    public short GloFrequencyChannel
    {
      get { return m_GloFrequencyChannel; }
      set { m_GloFrequencyChannel = value; }
    }
    /// <summary>
    /// This stays short.MaxValue until it is set, while the deserializing constructor always
    /// overwrites it.
    /// </summary>
    private short m_GloFrequencyChannel = short.MaxValue;

    public int NumberOfFrequencyBlocks
    {
      get { return m_FrequencyBlock.Count; }
    }

    public double Elevation
    {
      get { return m_Elevation; }
      set { m_Elevation = value; }
    }

    public double Azimuth
    {
      get { return m_Azimuth; }
      set { m_Azimuth = value; }
    }

    public bool MultipathReduction
    {
      get { return m_MultipathReduction; }
      set { m_MultipathReduction = value; }
    }

    public bool CodeSmoothing
    {
      get { return m_CodeSmoothing; }
      set { m_CodeSmoothing = value; }
    }

    public bool PhaseSmoothing
    {
      get { return m_PhaseSmoothing; }
      set { m_PhaseSmoothing = value; }
    }

    public bool Unhealthy
    {
      get { return m_Unhealthy; }
      set { m_Unhealthy = value; }
    }

    public bool RaimFault
    {
      get { return m_RaimFault; }
      set { m_RaimFault = value; }
    }

    public byte ValidDataInfo
    {
      get { return m_ValidDataInfo; }
      set { m_ValidDataInfo = value; }
    }

    public byte AddUsefulInfo
    {
      get { return m_AddUsefulInfo; }
      set { m_AddUsefulInfo = value; }
    }

    /// <summary>
    /// This exposes the live list, not a copy, so calling AddFrequencyBlock or RemoveFrequencyBlock
    /// while enumerating makes the enumerator throw.
    /// </summary>
    public IEnumerable FrequencyDataBlock
    {
      get { return m_FrequencyBlock; }
    }




    public void AddFrequencyBlock(FrequencyData freqData)
    {
      m_FrequencyBlock.Add(freqData);
    }

    public void RemoveFrequencyBlock(FrequencyData freqData)
    {
      // ArrayList.Remove drops only the first element that matches by Equals and does nothing if
      // there is no match.
      m_FrequencyBlock.Remove(freqData);
    }

    private short m_SatID;
    private SatelliteType m_SatelliteSystem;
    private double m_Elevation;
    private double m_Azimuth;

    private bool m_MultipathReduction;
    private bool m_CodeSmoothing;
    private bool m_PhaseSmoothing;
    private bool m_Unhealthy;
    private bool m_RaimFault;

    private byte m_ValidDataInfo;
    private byte m_AddUsefulInfo;
    private ArrayList m_FrequencyBlock = new ArrayList();


    /// <summary>
    /// This is the static form of SatName, for callers that have an ID and a system but no
    /// instance.
    /// </summary>
    public static string GetSatName(short satID, SatelliteType satSys)
    {
      switch (satSys)
      {
        case SatelliteType.GPS:
          return "G" + satID.ToString("d2", NumberFormatInfo.InvariantInfo);
        case SatelliteType.GLONASS:
          return "R" + satID.ToString("d2", NumberFormatInfo.InvariantInfo);
        case SatelliteType.SBAS:
        default:
          return String.Empty;
      }
    }


    private ArrayList CopyFrequencyBlock()
    {
      ArrayList destination = new ArrayList();
      // The foreach cast requires every element to be a FrequencyData; any other element type
      // throws InvalidCastException.
      foreach (FrequencyData src in m_FrequencyBlock)
      {
        destination.Add(src.Clone());
      }

      return destination;
    }


    #region ICloneable Members

    /// <summary>
    /// This goes through the copy constructor, so the clone gets its own cloned frequency blocks.
    /// </summary>
    public object Clone()
    {
      SatelliteData sd = new SatelliteData(this);
      return sd;
    }

    #endregion
  }

  // ****************************************************
  // satellite ID comparer;
  // sorts first by system, then by ID within system
  internal class SatIDComparer : IComparer
  {
    #region IComparer Members

    /// <summary>
    /// Within one system, satellites are ordered by ascending SatID. Across systems the ID is
    /// ignored, so G30 sorts before R01 whenever GPS's enum value is lower than GLONASS's.
    /// </summary>
    public int Compare(object x, object y)
    {
      SatelliteData x_satData = (SatelliteData)x;
      SatelliteData y_satData = (SatelliteData)y;

      if (x_satData.SatelliteSystem == y_satData.SatelliteSystem)
      {
        if (x_satData.SatID < y_satData.SatID) return -1;
        else if (x_satData.SatID == y_satData.SatID) return 0;
        else return 1;
      }
      else
      {
        // The comparer holds no state, so making a new one on each call changes no result.
        SatSystemComparer satSysCompare = new SatSystemComparer();
        return satSysCompare.Compare(x, y);
      }

    }

    #endregion
  }


  // ****************************************************
  // satellite system comparer
  internal class SatSystemComparer : System.Collections.IComparer
  {
    #region IComparer Members

    public int Compare(object x, object y)
    {
      SatelliteData x_satData = (SatelliteData)x;
      SatelliteData y_satData = (SatelliteData)y;

      // The order follows the numeric values of the SatelliteType members, so reordering that enum
      // reorders sorted lists.
      if (x_satData.SatelliteSystem < y_satData.SatelliteSystem) return -1;
      else if (x_satData.SatelliteSystem == y_satData.SatelliteSystem) return 0;
      else return 1;
    }

    #endregion
  }
}
