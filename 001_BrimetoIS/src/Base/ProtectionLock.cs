/*
 * Enumerates products, lock kinds, protected features and counted resources, and an internal lock
 * that answers whether a feature or product is set, gives a resource count and describes a
 * feature.
 */
namespace Brimeto.IS.Base
{
	public enum ProductName
	{
		PN_Tim = 0,
		PN_Tnc = 1,
		PN_Ttg = 2,
		PN_Tdm = 3,
		PN_Mimic = 4,
		/// <summary>
		/// Follows the five products, so its value 5 equals their count.
		/// </summary>
		PN_AllProducts = 5,
	}


  public enum ProtectionLockType
	{
		LT_Dongle = 0,
		LT_Software = 1
	}

  public enum ProtectionType
	{
		PT_Playback = 0,
		PT_NtripClient = 1,
		PT_NtripServer = 2,
		PT_NmeaInput = 3,
		PT_SpsReceiver = 4,
		PT_L2CSuppport = 5,
		PT_GlonassSupport = 6,
		PT_ExternalSensor = 7,
		PT_DataStorage = 8,
		PT_StorageIntegrity = 9,
		PT_PPEngine = 10,
		PT_RtkEngine = 11,
    PT_RapidMotionEngine = 12,
    PT_NetworkMotionEngine = 13,
    PT_KalmanFilter = 14,
		PT_NmeaOutput = 15,
		PT_GoogleMap = 16,
		PT_ComputationEngine = 17,
		/// <summary>
		/// Follows the eighteen features, so its value 18 equals their count.
		/// </summary>
		PT_AllProtection = 18,
	}

  public enum ProtectionCount
  {
    PC_NCMountpoints = 0,
    PC_Receivers = 1,
    PC_Synchronizer = 2,
		PC_Stations = 3,
    /// <summary>
    /// Follows the four counted resources, so its value 4 equals their count.
    /// </summary>
    PC_AllProtection = 4
  }

  internal interface ILock
  {
    bool IsEnabled(ProtectionType pt);

    bool IsProductNameSet(ProductName productName);

    int Count(ProtectionCount pc);

    string GetDescription(ProtectionType pt);
  }

}
