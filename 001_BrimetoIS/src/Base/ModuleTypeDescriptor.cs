using System;
using System.Collections;

namespace Brimeto.IS.Base
{
  /* ID: IS2.0-PublicInterfaces-ModuleTypeDescriptor-ModuleTypeDescriptor-001
   * 
   * Used for determining which Modules are Client or Servers of what Types.
   * Each ModleTypeDescriptor holds a string array describing the entities of this module.
   * 
   * NOT A INTERFACE CLASS!! DO NOT CHANGE WITHOUT CONSULTING SPEC 
   * 
   */
  [Serializable]
  public class ModuleTypeDescriptor
  {
    private string[] m_Types;
    public string[] Types
    {
      get
      {
        return m_Types;
      }
      set
      {
        m_Types = value;
      }
    }
    /// <summary>
    /// The params array is stored without a copy; calling with no arguments gives an empty array.
    /// </summary>
    public ModuleTypeDescriptor(params string[] args)
    {
      m_Types = args;
    }
    public bool Contains(string searchString)
    {
      // Matching is exact and case sensitive through Object.Equals.
      if (Array.IndexOf(m_Types, searchString) > -1)
        return true; // found

      return false; // not found
    }
    /// <summary>
    /// Returns true if the two descriptors share at least one entity name.
    /// </summary>
    public bool Common(ModuleTypeDescriptor module)
    {
      if (module == null)
        return false;
      // A descriptor whose Types array is null throws here.
      foreach(string item in module.Types)
      {
        if (Contains(item))
          return true;
      }
      return false;
    }
    /// <summary>
    /// This replaces this descriptor's types with only those it shares with the given one, in that
    /// descriptor's order, and duplicates there stay duplicates.
    /// </summary>
    public bool UseCommon(ModuleTypeDescriptor module)
    {
      if (module == null)
      {
        // A null descriptor clears the types as well as returning false, so the old list is lost.
        m_Types = new string[0];
        return false;
      }
      ArrayList strings = new ArrayList();
      foreach (string item in module.Types)
      {
        if (Contains(item))
          strings.Add(item);
      }
      m_Types = (string[])strings.ToArray(typeof(string));
      if (strings.Count == 0)
        return false;

      return true;
    }
  }
}
