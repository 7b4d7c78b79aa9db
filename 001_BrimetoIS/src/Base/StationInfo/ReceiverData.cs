/*
 * Holds one receiver's manufacturer name and ID, its name and its type code. The constructor sets
 * all four values and the properties only read them, so an instance does not change after it is
 * built.
 */
using System;

namespace Brimeto.IS.Base.StationInfo
{
  /// <summary>
	/// Summary description for ReceiverData.
	/// </summary>
  [Serializable]
	public class ReceiverData
	{
    private string m_Manufacturer = string.Empty;
    public string Manufacturer{get{return m_Manufacturer;}}
    private string m_Name = string.Empty;
    public string Name {get{return m_Name;}}
    private int m_Type = 0;
    public int Type{get{ return m_Type;}}
    private int m_ManufacturerID;
    public int ManufacturerID {get{ return m_ManufacturerID;}}
    

    public ReceiverData(string manu, int manuID, string name, int type)
	  {
      m_Manufacturer = manu;
      m_ManufacturerID = manuID;
      m_Name = name;
      m_Type = type;
	  }
	}
}
