using System;

namespace Brimeto.IS.Base
{
  /* ID: IS2.0-PublicInterfaces-ModuleInterfaceInfo-ModuleInterfaceInfo-001
 * 
 * Contains information about interfaces and RGUID assigned to a particular server.
 * Each server has one ModuleInterfaceInfo.
 */
  public class ModuleInterfaceInfo
  {
    /// <summary>
    /// The constructor never sets Description or Interface, so they always hold null.
    /// </summary>
    public readonly string Description;                 // description for the module interface
    public readonly Type Interface;                     // interface type
    private readonly string m_Name;                       // name identification for storing
    private readonly Type m_ModuleInterface;              // What interface are we implementing?
    private readonly string m_ShortDefinition;            // short description of what it is
    private readonly string m_LongDefinition;             // detailed description of what it is, meant as context help in the future.
    private readonly int m_Bitmap;                        // Index to what bitmap is associated with this server.
    private readonly ModuleTypeDescriptor m_ModuleClient; // this is the client descriptor
    private readonly ModuleTypeDescriptor m_ModuleServer; // this is the server descriptor
    /// <summary>
    /// This wrapped object is used for the client check and the alarm list, which are asked of it
    /// on every call instead of being copied.
    /// </summary>
    private IModuleInfo m_ModuleInfo;                     // the actual module info object
    /// <summary>
    /// When true, the module is put in its parent's group even though that may produce duplicate
    /// entries.
    /// </summary>
    private readonly bool m_ForceSameGroupAsParent;       // Use the same group as parent (may cause duplicates)

    /// <summary>
    /// This is not known when the module info is read, so the loader sets it after construction.
    /// </summary>
    private string m_DllName;                             // the file from which this module was loaded
    private string m_Group;                               // groups this plugin into a group for auto enumeration purposes.

    /// <summary>
    /// Every descriptive value is copied once from the module at construction, and a null module
    /// throws here.
    /// </summary>
    public ModuleInterfaceInfo(IModuleInfo module)
    {
      m_ModuleInfo = module;
      m_ModuleInterface = module.Interface;
      m_Name = module.Name;
      m_ShortDefinition = module.ShortDefinition;
      m_LongDefinition = module.LongDefinition;
      m_Bitmap = module.Bitmap;
      m_ModuleClient = module.ModuleClient;
      m_ModuleServer = module.ModuleServer;
      m_Group = module.Group;
      m_ForceSameGroupAsParent = module.ForceSameGroupAsParent;
    }

    /// <summary>
    /// The actual module info object that this module Interface info object is wrapping
    /// </summary>
    public IModuleInfo ModuleInfo
    {
      get { return m_ModuleInfo; }
    }
    #region methods
    /// <summary>
    /// The check is passed to the wrapped module, so its rules apply rather than the copied
    /// descriptors.
    /// </summary>
    public bool IsClientOf(ModuleTypeDescriptor server)
    {
      return m_ModuleInfo.IsClientOf(server);
    }
    #endregion
    #region properties
    public string Group
    {
      get { return m_Group; }
    }
    public bool ForceSameGroupAsParent
    {
      get { return m_ForceSameGroupAsParent; }
    }
    public string Name
    {
      get { return m_Name; }
    }
    public Type ModuleInterface
    {
      get { return m_ModuleInterface; }
    }
    public string ShortDefinition
    {
      get { return m_ShortDefinition; }
    }
    public string LongDefinition
    {
      get { return m_LongDefinition; }
    }
    public int Bitmap
    {
      get { return m_Bitmap; }
    }
    public ModuleTypeDescriptor ModuleClient
    {
      get { return m_ModuleClient; }
    }
    public ModuleTypeDescriptor ModuleServer
    {
      get { return m_ModuleServer; }
    }
    public string DllName
    {
      get { return m_DllName; }
      set { m_DllName = value; }
    }
    /// <summary>
    /// The alarm list is read from the wrapped module each time, so later changes there show
    /// through.
    /// </summary>
    public IAlarmCondition[] AlarmConditionList
    {
      get { return m_ModuleInfo.AlarmConditionList; }
    }
    #endregion
    #region overrule
    /// <summary>
    /// Returns the name, so lists and combo boxes show the module by name.
    /// </summary>
    public override string ToString()
    {
      return m_Name;
    }
    #endregion
  }
}
