namespace Brimeto.IS.Base.Packaging
{
  using System;
  using System.Collections.Generic;
  using System.Text;
  using System.Globalization;

  /// <summary>
  /// Package option. Part of a Package.
  /// </summary>
  public class PackageOption
  {
    private int m_PackageOptionId;
    private string m_PackageOptionName;

    private uint m_MaxQuantity;

    private Dictionary<ProtectionType, Boolean> m_DefaultFlags;
    private Dictionary<ProtectionCount, UInt16> m_DefaultCounts;

    /// <summary>
    /// Creates a new PackageOption
    /// </summary>
    /// <param name="packageOptionName">Option name</param>
    /// <param name="packageOptionId">Package option id</param>
    /// <param name="defaultFlags">Default flags for package option</param>
    /// <param name="defaultCounts">Dictionary of default counts</param>
    /// <param name="maxQuantity">The maximum quantity this option can be selected for</param>
    internal PackageOption(String packageOptionName, int packageOptionId, IDictionary<ProtectionType, bool> defaultFlags , IDictionary<ProtectionCount, UInt16> defaultCounts, uint maxQuantity)
    {
      // maxQuantity is stored as given; nothing here checks it against requested quantities.
      if (packageOptionName == null) throw new ArgumentException("Cannot create PackageOption without name", "packageOptionName");
      if (defaultFlags == null) throw new ArgumentException("Cannot create PackageOption without default flags", "defaultFlags");
      if (defaultCounts == null) throw new ArgumentException("Cannot create PackageOption without default counts", "defaultCounts");

      m_PackageOptionName = packageOptionName;
      m_PackageOptionId = packageOptionId;
      m_DefaultFlags = new Dictionary<ProtectionType, bool>(defaultFlags);
      m_DefaultCounts = new Dictionary<ProtectionCount, UInt16>(defaultCounts);
      m_MaxQuantity = maxQuantity;
    }


    /// <summary>
    /// Gets the option id
    /// </summary>
    public int PackageOptionId
    {
      get { return m_PackageOptionId; }
    }


    /// <summary>
    /// Gets the option description
    /// </summary>
    public string PackageOptionName
    {
      get { return m_PackageOptionName; }
    }


    /// <summary>
    /// Gets the maximum quantity allowed for this option
    /// </summary>
    public uint MaxQuantity
    {
      get { return m_MaxQuantity; }
    }


    /// <summary>
    /// Gets the default flags
    /// </summary>
    public Dictionary<ProtectionType, bool> DefaultFlags
    {
      get { return new Dictionary<ProtectionType, bool>(m_DefaultFlags); }
    }


    /// <summary>
    /// Gets the default counts
    /// </summary>
    public Dictionary<ProtectionCount, UInt16> DefaultCounts
    {
      get { return new Dictionary<ProtectionCount, UInt16>(m_DefaultCounts); }
    }


    /// <summary>
    /// Creates a description string from the specified Package Options
    /// </summary>
    /// <param name="selectedPackageOptions">Package options for which to create description</param>
    /// <returns>Description string</returns>
    public static String CreateDescription(Dictionary<PackageOption, UInt32> selectedPackageOptions)
    {
      StringBuilder sb = new StringBuilder();
      foreach (KeyValuePair<PackageOption, UInt32> kvp in selectedPackageOptions)
      {
        sb.AppendFormat("{0}x {1}, ", kvp.Value.ToString(CultureInfo.InvariantCulture), kvp.Key.m_PackageOptionId.ToString(CultureInfo.InvariantCulture));
      }

      if (sb.Length > 0)
      {
        // Removes the trailing ", " left by the last entry.
        sb = sb.Remove(sb.Length - 2, 2);
      }

      return sb.ToString();
    }

    /// <summary>
    /// Creates a description string from the specified Package Options
    /// </summary>
    /// <param name="selectedPackageOptions">Package options (identified by id) for which to create description</param>
    /// <returns>Description string</returns>
    public static String CreateDescription(Dictionary<int, UInt32> selectedPackageOptions)
    {
      StringBuilder sb = new StringBuilder();
      foreach (KeyValuePair<int, UInt32> kvp in selectedPackageOptions)
      {
        sb.AppendFormat("{0}x {1}, ", kvp.Value.ToString(CultureInfo.InvariantCulture), kvp.Key.ToString(CultureInfo.InvariantCulture));
      }

      if (sb.Length > 0)
      {
        sb = sb.Remove(sb.Length - 2, 2);
      }

      return sb.ToString();
    }

    /// <summary>
    /// Creates a description string from the specified Package Options
    /// </summary>
    /// <param name="selectedPackageOptions">Package options for which to create description</param>
    /// <returns>Description string</returns>
    public static String CreateExtendedDescription(Dictionary<int, UInt32> selectedPackageOptions)
    {
      StringBuilder sb = new StringBuilder();
      PackageOption po;
      foreach (KeyValuePair<int, UInt32> kvp in selectedPackageOptions)
      {
        po = ProductList.FindPackageOptions(kvp.Key);
        if (po != null)
        {
          sb.AppendFormat("{0}x {1}, ", kvp.Value.ToString(CultureInfo.InvariantCulture), po.PackageOptionName);
        }
      }

      if (sb.Length > 0)
      {
        sb = sb.Remove(sb.Length - 2, 2);
      }

      return sb.ToString();
    }

    /// <summary>
    /// Creates a description string from the specified Package Options
    /// </summary>
    /// <param name="selectedPackageOptions">Package options for which to create description</param>
    /// <returns>Description string</returns>
    public static String CreateExtendedDescription(Dictionary<PackageOption, UInt32> selectedPackageOptions)
    {
      StringBuilder sb = new StringBuilder();
      PackageOption po;
      foreach (KeyValuePair<PackageOption, UInt32> kvp in selectedPackageOptions)
      {
        po = kvp.Key;
        if (po != null)
        {
          sb.AppendFormat("{0}x {1}, ", kvp.Value.ToString(CultureInfo.InvariantCulture), po.PackageOptionName);
        }
      }

      if (sb.Length > 0)
      {
        sb = sb.Remove(sb.Length - 2, 2);
      }

      return sb.ToString();
    }


    /// <summary>
    /// Creates a list of Package Option id/quantity pairs from the provided description string
    /// </summary>
    /// <param name="description">Package option description</param>
    /// <returns>List of package option id/quantity pairs</returns>
    public static Dictionary<int, uint> FromDescription(String description)
    {
      if (description == null)
        description = String.Empty;
      
      Dictionary<int, uint> result = new Dictionary<int, uint>();

      String[] pairs = description.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
      foreach (String pair in pairs)
      {
        // Splitting on 'x' only works for numeric ids. Any pair that does not yield exactly two
        // parts is ignored.
        String[] values = pair.Trim().Split(new char[] { 'x' }, StringSplitOptions.RemoveEmptyEntries);
        if (values.Length == 2)
        {
          // Non-numeric parts throw a FormatException, and a repeated id throws an
          // ArgumentException from Add.
          UInt32 quantity = UInt32.Parse(values[0].Trim(), CultureInfo.InvariantCulture);
          int id = Int32.Parse(values[1].Trim(), CultureInfo.InvariantCulture);

          result.Add(id, quantity);
        }
      }

      return result;
    }


  } // class PackageOption

}
