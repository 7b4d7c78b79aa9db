namespace Brimeto.IS.Base.Packaging
{
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Basic definitions for product packages, seen from the server side.
  /// </summary>
  public class ProductList
  {

    /// <summary>
    /// Filled once by the static constructor. The list is only exposed as copies, so the set of
    /// products is fixed after start-up.
    /// </summary>
    private static List<Product> m_ProductList;
    public static List<Product> TheProductList
    {
      get { return new List<Product>(m_ProductList); }
    }

    /// <summary>
    /// Gets the Product with the specified id from the product list
    /// </summary>
    /// <param name="productId">Product id</param>
    /// <returns>Product if an entry exists in the product list, null otherwise.</returns>
    public static Product GetProduct(int productId)
    {
      Product result = null;

      foreach (Product product in m_ProductList)
      {
        if (product.ProductId == productId)
        {
          result = product;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Builds the entire catalogue when the type is first used. An exception here, such as a
    /// duplicate key from Add, makes the type unusable.
    /// </summary>
    static ProductList()
    {
      m_ProductList = new List<Product>();

// Product 1: Brimeto 4D Control

      // Package
      Package package_Tdm_Pp = CreatePackage_Tdm_Pp();

      // Product ids and package ids must be unique across the catalogue, because GetProduct,
      // GetPackage and FindPackageOptions all return the first match.
      Product tdmProduct = new Product(500, "Brimeto 4D Control", new Package[] { package_Tdm_Pp }, ProductName.PN_Tdm, 10);
      m_ProductList.Add(tdmProduct);

      //Brimeto 4DControl - product ID: 500

      // Package: Basic: Post processing system - id: 510


// Product 2: Brimeto Integrity Manager
      // Package Option 1
      PackageOption tim_5stations = CreateOption_Tim_5stations();
      // Package Option 2
      PackageOption tim_rt_pp = CreateOption_Tim_Rt_Pp();

      // Package 1: Brimeto Integrity Manager
      Package package_Tim_Rt = CreatePackage_Tim_Rt(tim_5stations, tim_rt_pp);

      // Package 2: Brimeto Integrity Manager
      // Attention: for new package created by copying, deifferent id must be sellected.
      Package package_Tim_Pp = CreatePackage_Tim_Pp(tim_5stations);

      Product timProduct = new Product(6266000, "Brimeto Integrity Manager", new Package[] { package_Tim_Rt, package_Tim_Pp }, ProductName.PN_Tim, 10);
      m_ProductList.Add(timProduct);

      //Brimeto Integrity Manager - product ID: 6266000

      // Package Option 1 - id: 6266030
      // Package Option 2 - id: 6266040

      // Package 1: Brimeto Integrity Manager
      //
      //  Options
      //  x Package Option - id: 6266030
      //  x Package Option - id: 6266040
      //
      //   Package - id: 6266010

      // Package 2: Brimeto Integrity Manager
      //
      //  Options
      //  x Package Option - id: 6266030
      // 
      //   Package - id: 6266020



// Product: Brimeto NTRIP Caster 
      Package package_Tnc_Default = CreatePackage_Tnc_Default();

      Product tncProduct = new Product(200, "Brimeto NTRIP Caster", new Package[] { package_Tnc_Default }, ProductName.PN_Tnc, 11);
      m_ProductList.Add(tncProduct);

      //Brimeto NTRIP Caster - product ID: 200

      // Package: Default - id: 210

    } // static ProductList

    /// <summary>
    /// Create package 'Basic: Post processing system' for product 'Brimeto 4DControl' 
    /// </summary>
    /// <returns></returns>
    private static Package CreatePackage_Tdm_Pp()
    {
      Dictionary<ProtectionType, bool> defaultFlags = new Dictionary<ProtectionType, bool>();
      defaultFlags.Add(ProtectionType.PT_ComputationEngine, true);
      defaultFlags.Add(ProtectionType.PT_DataStorage, false);
      defaultFlags.Add(ProtectionType.PT_ExternalSensor, false);
      defaultFlags.Add(ProtectionType.PT_GlonassSupport, false);
      defaultFlags.Add(ProtectionType.PT_GoogleMap, false);
      defaultFlags.Add(ProtectionType.PT_KalmanFilter, false);
      defaultFlags.Add(ProtectionType.PT_L2CSuppport, false);
      defaultFlags.Add(ProtectionType.PT_NetworkMotionEngine, false);
      defaultFlags.Add(ProtectionType.PT_NmeaInput, false);
      defaultFlags.Add(ProtectionType.PT_NmeaOutput, false);
      defaultFlags.Add(ProtectionType.PT_NtripClient, false);
      defaultFlags.Add(ProtectionType.PT_NtripServer, false);
      defaultFlags.Add(ProtectionType.PT_Playback, false);
      defaultFlags.Add(ProtectionType.PT_PPEngine, false);
      defaultFlags.Add(ProtectionType.PT_RapidMotionEngine, false);
      defaultFlags.Add(ProtectionType.PT_RtkEngine, false);
      defaultFlags.Add(ProtectionType.PT_SpsReceiver, false);
      defaultFlags.Add(ProtectionType.PT_StorageIntegrity, false);

      Dictionary<ProtectionCount, UInt16> defaultCounts = new Dictionary<ProtectionCount, UInt16>();
      // 65535 is UInt16.MaxValue, the largest count this dictionary can hold.
      defaultCounts.Add(ProtectionCount.PC_Stations, 65535);   // standard listens to stations
      defaultCounts.Add(ProtectionCount.PC_Receivers, 0);
      defaultCounts.Add(ProtectionCount.PC_Synchronizer, 0);
      defaultCounts.Add(ProtectionCount.PC_NCMountpoints, 0);

      Package package = new Package("Basic: Post processing system", 510,
                                     defaultFlags,
                                     defaultCounts,
                                    new PackageOption[] { });

      return package;
    }

    /// <summary>
    /// Crate package 'Default' for product 'Brimeto NTRIP Caster' 
    /// </summary>
    /// <returns></returns>
    private static Package CreatePackage_Tnc_Default()
    {
      Dictionary<ProtectionType, bool> defaultFlags = new Dictionary<ProtectionType, bool>();
      defaultFlags.Add(ProtectionType.PT_ComputationEngine, false);
      defaultFlags.Add(ProtectionType.PT_DataStorage, false);
      defaultFlags.Add(ProtectionType.PT_ExternalSensor, false);
      defaultFlags.Add(ProtectionType.PT_GlonassSupport, false);
      defaultFlags.Add(ProtectionType.PT_GoogleMap, false);
      defaultFlags.Add(ProtectionType.PT_KalmanFilter, false);
      defaultFlags.Add(ProtectionType.PT_L2CSuppport, false);
      defaultFlags.Add(ProtectionType.PT_NetworkMotionEngine, false);
      defaultFlags.Add(ProtectionType.PT_NmeaInput, false);
      defaultFlags.Add(ProtectionType.PT_NmeaOutput, false);
      defaultFlags.Add(ProtectionType.PT_NtripClient, false);
      defaultFlags.Add(ProtectionType.PT_NtripServer, false);
      defaultFlags.Add(ProtectionType.PT_Playback, false);
      defaultFlags.Add(ProtectionType.PT_PPEngine, false);
      defaultFlags.Add(ProtectionType.PT_RapidMotionEngine, false);
      defaultFlags.Add(ProtectionType.PT_RtkEngine, false);
      defaultFlags.Add(ProtectionType.PT_SpsReceiver, false);
      defaultFlags.Add(ProtectionType.PT_StorageIntegrity, false);

      Dictionary<ProtectionCount, UInt16> defaultCounts = new Dictionary<ProtectionCount, UInt16>();
      defaultCounts.Add(ProtectionCount.PC_Stations, 0);
      defaultCounts.Add(ProtectionCount.PC_Receivers, 0);          // standard supports no receivers
      defaultCounts.Add(ProtectionCount.PC_Synchronizer, 0);
      defaultCounts.Add(ProtectionCount.PC_NCMountpoints, 65535);  // standard supports any number of mountpoints

      // No options are offered, so this package is defined by its defaults alone.
      Package package = new Package("Default", 210,
                                     defaultFlags,
                                     defaultCounts,
                                    new PackageOption[] { });

      return package;
    }
      
    /// <summary>
    /// Create package 'Package 2' for product 'Brimeto Integrity Manager' 
    /// </summary>
    /// <param name="tim_5stations"></param>
    /// <returns></returns>
    private static Package CreatePackage_Tim_Pp(PackageOption tim_5stations)
    {
      // setup default protections for Package 2
      Dictionary<ProtectionType, bool> defaultFlags = new Dictionary<ProtectionType, bool>();
      defaultFlags.Add(ProtectionType.PT_ComputationEngine, false);
      defaultFlags.Add(ProtectionType.PT_DataStorage, true);
      defaultFlags.Add(ProtectionType.PT_ExternalSensor, true);
      defaultFlags.Add(ProtectionType.PT_GlonassSupport, true);
      defaultFlags.Add(ProtectionType.PT_GoogleMap, false);
      defaultFlags.Add(ProtectionType.PT_KalmanFilter, true);
      defaultFlags.Add(ProtectionType.PT_L2CSuppport, true);
      defaultFlags.Add(ProtectionType.PT_NetworkMotionEngine, false);
      defaultFlags.Add(ProtectionType.PT_NmeaInput, true);
      defaultFlags.Add(ProtectionType.PT_NmeaOutput, true);
      defaultFlags.Add(ProtectionType.PT_NtripClient, false);
      defaultFlags.Add(ProtectionType.PT_NtripServer, false);
      defaultFlags.Add(ProtectionType.PT_Playback, false);
      defaultFlags.Add(ProtectionType.PT_PPEngine, true);
      defaultFlags.Add(ProtectionType.PT_RapidMotionEngine, false);
      defaultFlags.Add(ProtectionType.PT_RtkEngine, false);
      defaultFlags.Add(ProtectionType.PT_SpsReceiver, false);
      defaultFlags.Add(ProtectionType.PT_StorageIntegrity, true);

      Dictionary<ProtectionCount, UInt16> defaultCounts = new Dictionary<ProtectionCount, UInt16>();
      defaultCounts.Add(ProtectionCount.PC_Stations, 10);
      defaultCounts.Add(ProtectionCount.PC_Receivers, 10);
      defaultCounts.Add(ProtectionCount.PC_Synchronizer, 65535);
      defaultCounts.Add(ProtectionCount.PC_NCMountpoints, 0);

      // create package 2
      Package tim_package_pp = new Package("Post processing system",
                                    6266020,
                                    defaultFlags,
                                    defaultCounts,
                      new PackageOption[] { tim_5stations } );
      return tim_package_pp;
    }

    /// <summary>
    /// Create package 'Package 1' for product 'Brimeto Integrity Manager' 
    /// </summary>
    /// <param name="tim_5stations"></param>
    /// <param name="tim_rt_pp"></param>
    /// <returns></returns>
    private static Package CreatePackage_Tim_Rt(PackageOption tim_5stations, PackageOption tim_rt_pp)
    {
      //setup default protections for Package 1
      Dictionary<ProtectionType, bool> defaultFlags = new Dictionary<ProtectionType, bool>();
      defaultFlags.Add(ProtectionType.PT_ComputationEngine, false);
      defaultFlags.Add(ProtectionType.PT_DataStorage, true);
      defaultFlags.Add(ProtectionType.PT_ExternalSensor, true);
      defaultFlags.Add(ProtectionType.PT_GlonassSupport, true);
      defaultFlags.Add(ProtectionType.PT_GoogleMap, false);
      defaultFlags.Add(ProtectionType.PT_KalmanFilter, true);
      defaultFlags.Add(ProtectionType.PT_L2CSuppport, true);
      defaultFlags.Add(ProtectionType.PT_NetworkMotionEngine, true);
      defaultFlags.Add(ProtectionType.PT_NmeaInput, true);
      defaultFlags.Add(ProtectionType.PT_NmeaOutput, true);
      defaultFlags.Add(ProtectionType.PT_NtripClient, true);
      defaultFlags.Add(ProtectionType.PT_NtripServer, true);
      defaultFlags.Add(ProtectionType.PT_Playback, false);
      defaultFlags.Add(ProtectionType.PT_PPEngine, false);
      defaultFlags.Add(ProtectionType.PT_RapidMotionEngine, true);
      defaultFlags.Add(ProtectionType.PT_RtkEngine, true);
      defaultFlags.Add(ProtectionType.PT_SpsReceiver, false);
      defaultFlags.Add(ProtectionType.PT_StorageIntegrity, true);

      Dictionary<ProtectionCount, UInt16> defaultCounts = new Dictionary<ProtectionCount, UInt16>();
      defaultCounts.Add(ProtectionCount.PC_Stations, 10);
      defaultCounts.Add(ProtectionCount.PC_Receivers, 10);
      defaultCounts.Add(ProtectionCount.PC_Synchronizer, 65535);
      defaultCounts.Add(ProtectionCount.PC_NCMountpoints, 0);

      // create package 1
      Package tim_package_rt = new Package("Realtime system",
              6266010,
              defaultFlags,
              defaultCounts,
              new PackageOption[] { tim_5stations, tim_rt_pp });
      return tim_package_rt;
    }

    /// <summary>
    /// Create package option 'Post processing' for product 'Brimeto Integrity Manager', package 'Package 1' 
    /// </summary>
    /// <returns></returns>
    private static PackageOption CreateOption_Tim_Rt_Pp()
    {
      // setup multiplication defaults protections for Package Option 2
      Dictionary<ProtectionType, bool> defaultFlagsM = new Dictionary<ProtectionType, bool>();
      // This option sets only PT_PPEngine and no counts.
      defaultFlagsM.Add(ProtectionType.PT_PPEngine, true);

      Dictionary<ProtectionCount, UInt16> defaultCountsM = new Dictionary<ProtectionCount, UInt16>();

      // create package option 2
      PackageOption tim_rt_pp = new PackageOption("Post processing", 6266040,
                                defaultFlagsM,
                                defaultCountsM,
                                1);
      return tim_rt_pp;
    }

    /// <summary>
    /// Create package option 'Five additional stations' for product 'Brimeto Integrity Manager', package 'Package 2' or package 1 
    /// </summary>
    /// <returns></returns>
    private static PackageOption CreateOption_Tim_5stations()
    {
      // setup multiplication defaults protections for Package Option 1
      Dictionary<ProtectionType, bool> defaultFlagsM = new Dictionary<ProtectionType, bool>();

      Dictionary<ProtectionCount, UInt16> defaultCountsM = new Dictionary<ProtectionCount, UInt16>();
      // The option adds 5 stations and 5 receivers. Up to 98 of them can be selected, so at most
      // 490 stations are added.
      defaultCountsM.Add(ProtectionCount.PC_Stations, 5); // additional stations
      defaultCountsM.Add(ProtectionCount.PC_Receivers, 5);     // additional receivers

      // create package option 1
      PackageOption tim_5stations = new PackageOption("Five additional stations", 6266030,
                                               defaultFlagsM,
                                               defaultCountsM,
                                               98);
      return tim_5stations;
    }

    /// <summary>
    /// Finds Package Options matching the given package option id
    /// </summary>
    /// <param name="packageOptionId">Package option id</param>
    /// <returns>Identified package option; null if not found</returns>
    public static PackageOption FindPackageOptions(int packageOptionId)
    {
      foreach(Product product in TheProductList)
      {
        foreach(Package package in product.Packages)
        {
          foreach(PackageOption packageOption in package.PackageOptions)
          {
            if(packageOption.PackageOptionId == packageOptionId)
            {
              return packageOption;
            }
          }
        }
      }
      return null;
    }

    /// <summary>
    /// Returns the first product whose lock-image name matches, or null.
    /// </summary>
    public static Product FindProduct(ProductName productToDisplay)
    {
      foreach (Product product in TheProductList)
      {
        if (product.PN_LockImage == productToDisplay)
        {
          return product;
        }
      }
      return null;
    }
 }
}
