namespace Brimeto.IS.Base.Packaging
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// A high-level product description 
  /// </summary>
  public class Product
  {
    private List<Package> m_Packages;
    private String m_ProductName;
    private int m_ProductId;
    private ProductName m_PN_LockImage;
    private byte m_Version_LockImage;

    /// <summary>
    /// At least one package and a non-null name are required. The lock-image name and version are
    /// kept for FindProduct lookups.
    /// </summary>
    internal Product(int productId, String productName, ICollection<Package> packages, ProductName pn_lockimage, byte version_lockimage)
    {
      if (packages == null || packages.Count == 0) throw new ArgumentException("Cannot create Product without Packages", "packages");
      if (productName == null) throw new ArgumentException("Cannot create Product without product name");

      m_ProductId = productId;
      m_ProductName = productName;
      m_Packages = new List<Package>(packages);
      m_PN_LockImage = pn_lockimage;
      m_Version_LockImage = version_lockimage;
    }


    /// <summary>
    /// Gets a list of the available packages
    /// </summary>
    public List<Package> Packages
    {
      // Returns a new list each time; the Package objects themselves are shared.
      get { return new List<Package>(m_Packages); }
    }


    /// <summary>
    /// Gets the identified package
    /// </summary>
    /// <param name="packageId">Package id</param>
    /// <returns>Identified package; null if not found</returns>
    public Package GetPackage(int packageId)
    {
      Package result = null;

      foreach(Package package in m_Packages)
      {
        if (package.PackageId == packageId)
        {
          result = package;
          break;
        }
      }

      return result;
    }


    /// <summary>
    /// Gets the product name
    /// </summary>
    public string ProductName
    {
      get { return m_ProductName; }
    }


    /// <summary>
    /// Gets the product id
    /// </summary>
    public int ProductId
    {
      get { return m_ProductId; }
    }

    public ProductName PN_LockImage
    {
      get { return m_PN_LockImage; }
    }

    public byte Version_LockImage
    {
      get { return m_Version_LockImage; }
    }
  } // Product
}
