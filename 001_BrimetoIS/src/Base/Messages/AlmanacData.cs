/*
 * Holds the almanac orbit and health values of one satellite, tagged with its satellite system and
 * with the ID kept in the abstract base class. Properties are plain get/set pairs over private
 * fields, SatName builds a display name from system and ID, and the copy constructor duplicates
 * every field into a new instance.
 */
using System;
using System.Globalization;

using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base.Messages
{
  [Serializable]
  public abstract class SatInfoData
  {
    /// <summary>
    /// Stores the satellite ID; the parameterless constructor below leaves it at 0.
    /// </summary>
    public SatInfoData(short satID)
    {
      m_SatID = satID;
    }

    public SatInfoData()
    {
    }

    public short SatID
    {
      get { return m_SatID; }
      set { m_SatID = value; }
    }
    private short m_SatID;
  }

  /// <summary>
  /// GPS data contained in almanac message
  /// </summary>
  [Serializable]
  public class AlmanacData : SatInfoData
  {
    public string SatName
    {
      get
      {
        // The prefix comes from the system, and the ID is padded to two digits with invariant
        // formatting: GPS with ID 5 gives "G05", GLONASS with ID 12 gives "R12", and any other
        // system gives an empty string.
        switch (m_SatSystem)
        {
          case SatelliteType.GPS:
            return "G" + SatID.ToString("d2", NumberFormatInfo.InvariantInfo);
          case SatelliteType.GLONASS:
            return "R" + SatID.ToString("d2", NumberFormatInfo.InvariantInfo);
          default:
            return string.Empty;
        }
      }
    }

    public SatelliteType SatSystem
    {
      get { return m_SatSystem; }
      set { m_SatSystem = value; }
    }

    public uint AlmDecodeTime
    {
      get { return m_AlmDecodeTime; }
      set { m_AlmDecodeTime = value; }
    }

    public ushort WeekNumber
    {
      get { return m_WeekNumber; }
      set { m_WeekNumber = value; }
    }

    public uint TOA
    {
      get { return m_TOA; }
      set { m_TOA = value; }
    }

    public double SqrtA
    {
      get { return m_SqrtA; }
      set { m_SqrtA = value; }
    }

    public double Eccent
    {
      get { return m_Eccent; }
      set { m_Eccent = value; }
    }

    public double ISubo
    {
      get { return m_ISubo; }
      set { m_ISubo = value; }
    }

    public double OmegaDot
    {
      get { return m_OmegaDot; }
      set { m_OmegaDot = value; }
    }

    public double OmegaSubo
    {
      get { return m_OmegaSubo; }
      set { m_OmegaSubo = value; }
    }

    public double Omega
    {
      get { return m_Omega; }
      set { m_Omega = value; }
    }

    public double MSubo
    {
      get { return m_MSubo; }
      set { m_MSubo = value; }
    }

    public byte AlmHealth
    {
      get { return m_AlmHealth; }
      set { m_AlmHealth = value; }
    }

    public AlmanacData(short satID) : base(satID)
    {
    }

    /// <summary>
    /// Copies the base ID and each of the twelve fields; a null source throws
    /// NullReferenceException when the base ID is read.
    /// </summary>
    public AlmanacData(AlmanacData source)
      : base(source.SatID)
    {
      m_SatSystem = source.m_SatSystem;
      m_AlmDecodeTime = source.m_AlmDecodeTime;
      m_WeekNumber = source.m_WeekNumber;
      m_TOA = source.m_TOA;
      m_SqrtA = source.m_SqrtA;
      m_Eccent = source.m_Eccent;
      m_ISubo = source.m_ISubo;
      m_OmegaDot = source.m_OmegaDot;
      m_OmegaSubo = source.m_OmegaSubo;
      m_Omega = source.m_Omega;
      m_MSubo = source.m_MSubo;
      m_AlmHealth = source.m_AlmHealth;
    }

    private SatelliteType m_SatSystem;
    private uint m_AlmDecodeTime;
    private ushort m_WeekNumber;
    private uint m_TOA;
    private double m_SqrtA;
    private double m_Eccent;
    private double m_ISubo;
    private double m_OmegaDot;
    private double m_OmegaSubo;
    private double m_Omega;
    private double m_MSubo;
    private byte m_AlmHealth;
   }
}
