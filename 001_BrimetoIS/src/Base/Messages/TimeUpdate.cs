using Brimeto.Geodetic.Antenna;
using Brimeto.Geodetic.Math;
using System.Windows.Forms;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
  #region TimeUpdate
  /* ID: IS2.0-PublicInterfaces-MUpdateView-TimeUpdate-001
     * 
     * Root TimeUpdate behavior 
     * 
     */
  public class TimeUpdate : MBaseMessage
  {
    private readonly string m_SenderOfTimeData; // sender
    private readonly bool m_HasOwnWeekInformation;// Was the week boundary jump corrected
    /// <summary>
    /// Seconds since time zero, held as decimal so large second counts keep their fractional part
    /// exactly.
    /// </summary>
    private readonly decimal m_NewTimeInSec;    // new time since time 0 in sec.

    public string SenderOfTimeData
    {
      get { return m_SenderOfTimeData; }
    }

    public decimal NewTimeInSec
    {
      get { return m_NewTimeInSec; }
    }
    public bool HasOwnWeekInformation
    {
      get { return m_HasOwnWeekInformation; }
    }
    /// <summary>
    /// The sender, the time and the week flag never change after construction, which lets copies
    /// share the strings.
    /// </summary>
    public TimeUpdate(string sender, decimal newTime, bool ownWeek)
    {
      m_SenderOfTimeData = sender;
      m_NewTimeInSec = newTime;
      m_HasOwnWeekInformation = ownWeek;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="timeUpdateSrc">Time update message to copy</param>
    public TimeUpdate(TimeUpdate timeUpdateSrc)
      : base((INotifyMessage)timeUpdateSrc)
    {
      // All three fields are copied from the source's properties, together with the base state
      // from the base copy constructor.
      m_SenderOfTimeData = timeUpdateSrc.SenderOfTimeData;
      m_NewTimeInSec = timeUpdateSrc.NewTimeInSec;
      m_HasOwnWeekInformation = timeUpdateSrc.HasOwnWeekInformation;

    }

    /// <summary>
    /// Makes a deep copy of this object instance.
    /// </summary>
    /// <returns>New message of same type as this message.</returns>
    public override object Clone()
    {
      TimeUpdate timeUpdateMsg = new TimeUpdate(this);
      return timeUpdateMsg;
    }
  }
  #endregion
}
