using System;
using Brimeto.Geodetic.Antenna;
using Brimeto.Geodetic.Math;
using System.Windows.Forms;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
  /* ID: IS2.0-PublicInterfaces-MUserInterface-MUIInfoMessage-001
     * 
     * Message to display information to UI. 
     * 
     */
  [Serializable]
  public class MUIInfoMessage : MBaseMessage
  {
    /// <summary>
    /// These default to empty strings rather than null, so a message built without text still has
    /// text to show.
    /// </summary>
    private string m_DisplayString = "";            // message text
    private string m_Caption = "";                  // caption in window
    private MessageBoxIcon m_Icon;                  // icon in message box
    private MessageBoxButtons m_Buttons;            // buttons in message box

    public string DisplayString
    {
      get { return m_DisplayString; }
      set { m_DisplayString = value; }
    }
    public string Caption
    {
      get { return m_Caption; }
      set { m_Caption = value; }
    }
    public MessageBoxIcon Icon
    {
      get { return m_Icon; }
      set { m_Icon = value; }
    }
    public MessageBoxButtons Buttons
    {
      get { return m_Buttons; }
      set { m_Buttons = value; }
    }

    /// <summary>
    /// Constructor
    /// </summary>
    public MUIInfoMessage()
    {
    }

    /// <summary>
    /// Initialize UI information message.
    /// </summary>
    /// <param name="displayString">Text displayed in message box</param>
    public MUIInfoMessage(string displayString)
    {
      // The caption stays empty and the icon and buttons keep their enum defaults unless the
      // caller sets them later.
      m_DisplayString = displayString;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    public MUIInfoMessage(MUIInfoMessage source)
      : base((INotifyMessage)source)
    {
      // All four display fields are copied, so a cloned message shows the same box as its source.
      m_DisplayString = source.DisplayString;
      m_Caption = source.Caption;
      m_Buttons = source.Buttons;
      m_Icon = source.Icon;
    }

    public override object Clone()
    {
      // ID: IS2.0-PublicInterfaces-MUIInfoMessage-MUIInfoMessage-002
      return new MUIInfoMessage(this);
    }
  }

 #region MUIAdmin
  /* ID: IS2.0-PublicInterfaces-MUserInterface-MUIAdmin-001
   * 
   * Derived message class that is used internally in the UI for
   * internal admin.
   */
  [Serializable]
  public class MUIAdmin : MBaseMessage
  {
    /// <summary>
    /// This is the base for the internal UI control messages MReset and MConnect, which add their
    /// own fields.
    /// </summary>
    public MUIAdmin()
      : base()
    {
    }
    // ID: IS2.0-PublicInterfaces-MUserInterface-MUIAdmin-002

    /// <summary>
    /// Copy constructor
    /// </summary>
    public MUIAdmin(MUIAdmin source)
      : base((INotifyMessage)source)
    {
    }

    /// <summary>
    /// Derived admin messages override this so that each clone keeps its concrete type.
    /// </summary>
    public override object Clone()
    {
      // ID: IS2.0-PublicInterfaces-MUserInterface-MUIAdmin-003
      MUIAdmin admin = new MUIAdmin(this);
      return admin;
    }
  }
  #endregion
  #region MReset
  /* ID: IS2.0-PublicInterfaces-MUserInterface-MReset-001
   * 
   * Derived message class that will be used to reset a presentation
   */
  [Serializable]
  public class MReset : MUIAdmin
  {
    /// <summary>
    /// Constructor of default reset message.
    /// </summary>
    public MReset()
    {
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="source">Message to copy from</param>
    public MReset(MReset source)
      : base(source)
    {
    }

    /// <summary>
    /// Used by Notifier to copy message when put onto Bus.
    /// </summary>
    /// <returns>Copy of the message.</returns>
    public override object Clone()
    {
      // ID: IS2.0-PublicInterfaces-MUserInterface-MReset-002
      MReset reset = new MReset(this);
      // The clone is an MReset rather than an MUIAdmin, so receivers can still tell the reset
      // apart by type.
      return reset;
    }
  }
  #endregion
  #region MConnect
  /* ID: IS2.0-PublicInterfaces-MUserInterface-MConnect-001
   * 
   * Derived message class that will be used to connect notifier between servers and often used
   * to connect central controller between different process.
   * The message will be sent direct to the process receiving the connect host.
   */
  [Serializable]  
  public class MConnect : MUIAdmin
  {
    /// <summary>
    /// The controller reference is shared with the message and never cloned, so every copy points
    /// at the same controller.
    /// </summary>
    ICentralController m_Controller;
    public ICentralController Controller
    {
      get
      {
        return m_Controller;
      }
    }

    /// <summary>
    /// The controller may be null; nothing here checks it.
    /// </summary>
    public MConnect(ICentralController controller) : base()
    {
      m_Controller = controller;
    }

    /// <summary>
    /// Copy constructor
    /// </summary>
    /// <param name="source">Message to copy from</param>
    public MConnect(MConnect source) : base(source)
    {
      // Only the reference is copied, so the source and the copy refer to the same controller
      // object.
      m_Controller = source.Controller;
    }

    /// <summary>
    /// Used by Notifier to copy message when put onto Bus.
    /// </summary>
    /// <returns>Copy of the message.</returns>
    public override object Clone()
    {
      // ID: IS2.0-PublicInterfaces-MUserInterface-MConnect-002
      MConnect conn = new MConnect(this);
      // The clone keeps the controller reference so it can be delivered directly to the receiving
      // process.
      return conn;
    }
  }
  #endregion
  #region MUpdateViewMessage
  /* ID: IS2.0-PublicInterfaces-MUserInterface-MUpdateViewMessage-001
   * 
   * Notifies a remote Client that local spatial database has been updated.
   */
  [Serializable]
  public class MUpdateViewMessage : MBaseMessage
  {
    public MUpdateViewMessage()
    {
      // ID: IS2.0-PublicInterfaces-MUserInterface-MUpdateViewMessage-002
    }

    /// <summary>
    /// The message has no fields of its own, so the clone is built with the default constructor.
    /// </summary>
    public override object Clone()
    {
      // ID: IS2.0-PublicInterfaces-MUserInterface-MUpdateViewMessage-003
      MUpdateViewMessage updateContentMessage = new MUpdateViewMessage();
      return updateContentMessage;
    }
  }
  #endregion
}
