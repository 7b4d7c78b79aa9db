namespace Brimeto.IS.Base.Packaging
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// A Package holding the description of a product component
  /// </summary>
  public class Package
  {

    private int m_PackageId;
    private string m_PackageName;
    private List<PackageOption> m_PackageOptions;

    private Dictionary<ProtectionType, Boolean> m_DefaultFlags;
    private Dictionary<ProtectionCount, UInt16> m_DefaultCounts;


    /// <summary>
    /// Creates a new Package
    /// </summary>
    /// <param name="packageName">Package name</param>
    /// <param name="packageId">Package id</param>
    /// <param name="defaultFlags">Default flags for package</param>
    /// <param name="defaultCounts">Dictionary of default counts</param>
    /// <param name="packageOptions">Optional package options</param>
    internal Package(String packageName, int packageId, IDictionary<ProtectionType, bool> defaultFlags, IDictionary<ProtectionCount, UInt16> defaultCounts, ICollection<PackageOption> packageOptions)
    {
      // Null is rejected, but an empty name or empty collections are accepted.
      if (packageName == null) throw new ArgumentException("Cannot create Package without package name", "packageName");
      if (defaultFlags == null) throw new ArgumentException("Cannot create Package without default flags", "defaultFlags");
      if (defaultCounts == null) throw new ArgumentException("Cannot create Package without default counts", "defaultCounts");
      if (packageOptions == null) throw new ArgumentException("Cannot create Package without package options", "packageOptions");

      m_PackageName = packageName;
      m_PackageId = packageId;
      // The inputs are copied, so later changes to the caller's collections do not affect this
      // Package.
      m_DefaultFlags = new Dictionary<ProtectionType, bool>(defaultFlags);
      m_DefaultCounts = new Dictionary<ProtectionCount, UInt16>(defaultCounts);
      m_PackageOptions = new List<PackageOption>(packageOptions);
    }


    /// <summary>
    /// Gets the package id
    /// </summary>
    public int PackageId
    {
      get { return m_PackageId; }
    }


    /// <summary>
    /// Gets the package name
    /// </summary>
    public string PackageName
    {
      get { return m_PackageName; }
    }


    /// <summary>
    /// Gets a list of the available PackageOptions
    /// </summary>
    public List<PackageOption> PackageOptions
    {
      // Returns a new list on each call; adding to or removing from it leaves the package
      // unchanged, though the options themselves are shared.
      get { return new List<PackageOption>(m_PackageOptions); }
    }


    /// <summary>
    /// Retrieves the PackageOption indentified by packageOptionId
    /// </summary>
    /// <param name="packageOptionId">Package option id</param>
    /// <returns>Identified PackageOption; null if id not found</returns>
    public PackageOption GetPackageOption(int packageOptionId)
    {
      PackageOption result = null;

      foreach (PackageOption packageOption in m_PackageOptions)
      {
        if (packageOption.PackageOptionId == packageOptionId)
        {
          result = packageOption;
          break;
        }
      }

      return result;
    }


    /// <summary>
    /// Gets the default flags
    /// </summary>
    public Dictionary<ProtectionType, bool> DefaultFlags
    {
      // Returns a copy, so callers cannot change the stored defaults through it.
      get { return new Dictionary<ProtectionType, bool>(m_DefaultFlags); }
    }


    /// <summary>
    /// Gets the default counts
    /// </summary>
    public Dictionary<ProtectionCount, UInt16> DefaultCounts
    {
      get { return new Dictionary<ProtectionCount, UInt16>(m_DefaultCounts); }
    }


  } // class Package

}
