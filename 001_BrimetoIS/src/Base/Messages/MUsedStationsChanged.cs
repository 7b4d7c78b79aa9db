using System;
using System.Collections.Generic;
using Brimeto.Geodetic.Antenna;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
  /* ID: IS2.0-PublicInterfaces-MUsedStationsChanged-MUsedStationsChanged-001
   * 
   * Notifies that the Used Stations list has changed.
   *
   */
  [Serializable]
  public class MUsedStationsChanged : MBaseMessage
  {
    /// <summary>
    /// The constructors copy the array, but the setter stores the caller's array by reference.
    /// </summary>
    private int[] m_Stations;   // list of station numbers
    public int[] Stations
    {
      get { return m_Stations; }
      set { m_Stations = value; }
    }
    /// <summary>
    /// Initialize used stations changed message.
    /// </summary>
    /// <param name="stations">List of used station numbers</param>
    public MUsedStationsChanged(int[] stations)
    {
      // The array is cloned so later changes by the caller don't reach the message; a null array
      // throws here.
      m_Stations = (int[])stations.Clone();
    }
    // ID: IS2.0-PublicInterfaces-MUsedStationsChanged-MUsedStationsChanged-002

    /// <summary>
    /// Copy constructor
    /// </summary>
    public MUsedStationsChanged(MUsedStationsChanged source)
      : base((INotifyMessage)source)
    {
      // The array is cloned again, so each copied message owns its own station list.
      m_Stations = (int[])source.Stations.Clone();
    }

    public override object Clone()
    {
      return new MUsedStationsChanged(this);
    }
  }
}
