namespace Brimeto.IS.Base
{
	/// <summary>
	/// Receiver dependent options
	/// </summary>
	public class BrimetoReceiverOptions
	{
		#region Private/Protected constants
		/// <summary>
		/// Constant for number of supported receiver for remote download. If a new receiver will arrive and it is
		/// supporting remote download then increase this value by one.
		/// </summary>
		private const int NUM_SUPP_RECEIVER = 11;
		/// <summary>
		/// Constant for number of supported receiver which supports L1Only functionality. If a new receiver will
		/// arrive and it is support L1Only mode then increase this value by one.
		/// </summary>
		private const int NUM_L1_RECEIVER = 2;
		/// <summary>
		/// Constant for number of supported receiver which supports only concise.
		/// </summary>
		private const int NUM_ONLY_CONCISE_RECEIVER = 5;
		/// <summary>
		/// Constant for number of supported receiver which supports concise remote download.
		/// </summary>
		private const int NUM_SUPP_DOWNLOAD_RECEIVER = 8;

		/// <summary>
		/// Constant for number of supported receiver which supports protected download/tracking functionality
		/// If a new receiver will arrive and it is supporting protected tracking but no download
		/// support yet, then increase this value.
		/// </summary>
		private const int NUM_PROTECTED_DOWNLOAD_RECEIVER = 5;
		/// <summary>
		/// Constant for number of supported receiver which supports protected tracking functionality.
		/// If a new receiver will arrive and it is supporting protected tracking but no download
		/// support yet, then increase this value.
		/// </summary>
		private const int NUM_PROTECTED_RECEIVER = 8;
		
		
		#endregion
		#region private variables
		/// <summary>
		/// Static, so the flag applies to every caller in the process; the list properties below
		/// read it on each get, so changing it changes what later calls return.
		/// </summary>
		private static bool m_SupportProtectedReceivers = false;
		#endregion
		#region public properties
		/// <summary>
		/// Tells whether protected receiver are supported or not.
		/// Protected receiver wont have any outputs by default nor will they be able to use special outputs commands.
		/// </summary>
		public static bool SupportProtectedReceivers 
		{
			get{return m_SupportProtectedReceivers;}
			set{m_SupportProtectedReceivers = value;}
		}
		
		/// <summary>
		/// Gets the Number of Supported Receivers
		/// </summary>
		public static int NumSupportedReceiver{ get { return NUM_SUPP_RECEIVER; } }

		/// <summary>
		/// Gets an array with all Brimeto concise IDs
		/// </summary>
		public static int[] SupportedIdConcised 
		{
			get
			{
				// Array sizes come from the constants: 11 IDs with protected receivers, 11 - 8 = 3
				// without. Adding an ID here means updating NUM_SUPP_RECEIVER or
				// NUM_PROTECTED_RECEIVER, or the index writes go out of bounds.
				if (m_SupportProtectedReceivers)
				{
					// Holds the same eleven IDs that IsSupportedBrimetoId accepts, in the same
					// order; keep the two in step.
					int[] ids = new int[NumSupportedReceiver];
					ids[0] = TReceiverIDs.BRIMETO_4700;
					ids[1] = TReceiverIDs.BRIMETO_MS750;
					ids[2] = TReceiverIDs.BRIMETO_5700;
					ids[3] = TReceiverIDs.BRIMETO_NETRS;
					ids[4] = TReceiverIDs.BRIMETO_BD950;
					ids[5] = TReceiverIDs.BRIMETO_R7;
					ids[6] = TReceiverIDs.BRIMETO_SPS750;
					ids[7] = TReceiverIDs.BRIMETO_SPS770;
					ids[8] = TReceiverIDs.BRIMETO_SPS850;
					ids[9] = TReceiverIDs.BRIMETO_R8Model2;
					ids[10] = TReceiverIDs.BRIMETO_NetR5;
					return ids;
				}
				else
				{
					// 11 - 8 = 3 slots, filled by the only IDs counted as non-protected here: 26,
					// 29 and 45.
					int[] ids = new int[NumSupportedReceiver - NUM_PROTECTED_RECEIVER];
					ids[0] = TReceiverIDs.BRIMETO_5700;
					ids[1] = TReceiverIDs.BRIMETO_NETRS;
					ids[2] = TReceiverIDs.BRIMETO_NetR5;
					return ids;
				}
			}
		}
		/// <summary>
		/// Gets an array with all Brimeto enhanced IDs
		/// </summary>
		public static int[] SupportedIdEnhanced 
		{
			// This list does not depend on SupportProtectedReceivers; it is the six IDs for which
			// SupportsEnhancedFormat returns true.
			get
			{
				// The size is written as a literal, not taken from a constant, so it must match
				// the number of IDs set below.
				int[] ids = new int[6];
				ids[0] = TReceiverIDs.BRIMETO_4700;
				ids[1] = TReceiverIDs.BRIMETO_MS750;
				ids[2] = TReceiverIDs.BRIMETO_5700;
				ids[3] = TReceiverIDs.BRIMETO_NETRS;
				ids[4] = TReceiverIDs.BRIMETO_BD950;
				ids[5] = TReceiverIDs.BRIMETO_R7;
				return ids;
			}
		}
		/// <summary>
		/// Gets an array with all Brimeto concised IDs for which remote download is supported.
		/// </summary>
		public static int[] SupportedIdConcisedRemoteDownload 
		{
			get
			{
				// Sizes are 8 with protected receivers and 8 - 5 = 3 without. The reduced list
				// keeps 26, 29 and 45, the same as the reduced concise list.
				if (m_SupportProtectedReceivers) 
				{
					// These eight IDs are exactly the ones SupportInternalDataLogging accepts.
					int[] ids = new int[NUM_SUPP_DOWNLOAD_RECEIVER];
					ids[0] = TReceiverIDs.BRIMETO_5700;
					ids[1] = TReceiverIDs.BRIMETO_NETRS;
					ids[2] = TReceiverIDs.BRIMETO_R7; 
					ids[3] = TReceiverIDs.BRIMETO_SPS750;
					ids[4] = TReceiverIDs.BRIMETO_SPS770;
					ids[5] = TReceiverIDs.BRIMETO_SPS850;
					ids[6] = TReceiverIDs.BRIMETO_R8Model2;
					ids[7] = TReceiverIDs.BRIMETO_NetR5;
					return ids;
				}
				else
				{
					int[] ids = new int[NUM_SUPP_DOWNLOAD_RECEIVER - NUM_PROTECTED_DOWNLOAD_RECEIVER];
					ids[0] = TReceiverIDs.BRIMETO_5700;
					ids[1] = TReceiverIDs.BRIMETO_NETRS;
					ids[2] = TReceiverIDs.BRIMETO_NetR5;
					return ids;
				}
			}
		}
		/// <summary>
		/// Gets an array with all Brimeto enhanced IDs for which remote download is supported.
		/// </summary>
		public static int[] SupportedIdEnhancedRemoteDownload 
		{
			get
			{
				// Fixed at three entries, whatever the value of SupportProtectedReceivers.
				int[] ids = new int[3];
				ids[0] = TReceiverIDs.BRIMETO_5700;
				ids[1] = TReceiverIDs.BRIMETO_NETRS;
				ids[2] = TReceiverIDs.BRIMETO_R7; 
				return ids;
			}
		}
		/// <summary>
		/// Gets the Number of Supported Receivers which supports L1Only
		/// </summary>
		public static int NumSupportedReceiverL1{ get { return NUM_L1_RECEIVER; } }
		/// <summary>
		/// Gets an array with all Brimeto IDs wich supports L1Only
		/// </summary>
		public static int[] SupportedIdL1 
		{
			get
			{
				// Sized by NUM_L1_RECEIVER, which NumSupportedReceiverL1 reports.
				int[] ids = new int[NUM_L1_RECEIVER];
				ids[0] = TReceiverIDs.BRIMETO_5700;
				ids[1] = TReceiverIDs.BRIMETO_SPS770;
				return ids;
			}
		}
		#endregion

		#region public functions
		/// <summary>
		/// Check whether given receiver ID is supported or not.
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool IsSupportedBrimetoId(int receiverId)
		{
			// Every Support* check below either answers for one of these IDs or falls through to
			// its default for any other value.
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_4700:
				case TReceiverIDs.BRIMETO_MS750:
				case TReceiverIDs.BRIMETO_5700:
				case TReceiverIDs.BRIMETO_NETRS:
				case TReceiverIDs.BRIMETO_BD950: 
				case TReceiverIDs.BRIMETO_R7:
				case TReceiverIDs.BRIMETO_SPS750:
				case TReceiverIDs.BRIMETO_SPS770:
				case TReceiverIDs.BRIMETO_SPS850:
				case TReceiverIDs.BRIMETO_R8Model2:
				case TReceiverIDs.BRIMETO_NetR5:
					return true;
			}
			// Any ID not in the list, including 0 and negative numbers, is reported as
			// unsupported.
			return false;
		}
		/// <summary>
		/// Check whether the receiver with the given  ID supports maximal tracking rate of 5Hz.
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportMaxTrackingRate5Hz(int receiverId)
		{
			// Each ID listed in IsSupportedBrimetoId falls into exactly one of the 5, 10 and 20
			// Hz groups; keep it that way when adding a receiver.
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_4700:
					return true;
			}
			return false;	
		}

		/// <summary>
		/// Check whether the receiver with the given  ID supports maximal tracking rate of 10Hz.
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportMaxTrackingRate10Hz(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_MS750:
				case TReceiverIDs.BRIMETO_5700:
				case TReceiverIDs.BRIMETO_NETRS: 
				case TReceiverIDs.BRIMETO_BD950:
				case TReceiverIDs.BRIMETO_R7:
				case TReceiverIDs.BRIMETO_SPS750:
				case TReceiverIDs.BRIMETO_SPS770:
					return true;
			}
			return false;	
		}

		/// <summary>
		/// Check whether the receiver with the given  ID supports maximal tracking rate of 20Hz.
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportMaxTrackingRate20Hz(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_SPS850: 
				case TReceiverIDs.BRIMETO_R8Model2:
				case TReceiverIDs.BRIMETO_NetR5:
					return true;
			}
			return false;	
		}
		/// <summary>
		/// Check whether the receiver with the given  ID supports internal data logging.
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportInternalDataLogging(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_5700:
				case TReceiverIDs.BRIMETO_NETRS: 
				case TReceiverIDs.BRIMETO_R7:
				case TReceiverIDs.BRIMETO_SPS750:
				case TReceiverIDs.BRIMETO_SPS770:
				case TReceiverIDs.BRIMETO_SPS850:
				case TReceiverIDs.BRIMETO_R8Model2:
				case TReceiverIDs.BRIMETO_NetR5:
					return true;
			}
			return false;			
		}
		/// <summary>
		/// Check whether the receiver with the given  ID supports external sensor configuration.
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportExternalSensorConfiguration(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_4700:
				case TReceiverIDs.BRIMETO_5700:
				case TReceiverIDs.BRIMETO_BD950:
				case TReceiverIDs.BRIMETO_R7:
				case TReceiverIDs.BRIMETO_SPS750:
				case TReceiverIDs.BRIMETO_SPS770:
				case TReceiverIDs.BRIMETO_SPS850:
					return true;
			}
			return false;	
		}			
		/// <summary>
		/// Check whether the receiver with the given  ID supports FTP 
		/// download
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportFtpDownload(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_NETRS:
					return true;
			}
			return false;	
		}

		/// <summary>
		/// Check whether the receiver with the given  ID supports broadcast health
		/// ignore mode
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportIgnoreHealth(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_R7:
				case TReceiverIDs.BRIMETO_SPS750:
				case TReceiverIDs.BRIMETO_SPS770:
				case TReceiverIDs.BRIMETO_SPS850:
				case TReceiverIDs.BRIMETO_R8Model2: 
				case TReceiverIDs.BRIMETO_NetR5:
					return true;
			}
			return false;	
		}
		/// <summary>
		/// Check whether the receiver with the given  ID supports unfiltred RawL Messages
		/// (RT27)
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportRT27(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_NETRS:
				case TReceiverIDs.BRIMETO_SPS850:
				case TReceiverIDs.BRIMETO_R8Model2: 
				case TReceiverIDs.BRIMETO_NetR5:
					return true;
			}
			return false;	
		}
		/// <summary>
		/// Check whether the receiver with the given  ID supports unfiltred 
		/// Raw L1/L2 Messages
		/// (RT17 OR RT27)
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportEitherRT17OrRT27(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_NETRS:
					return true;
			}
			return false;	
		}		
		/// <summary>
		/// Check whether the receiver with the given  ID supports glonass
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportGlonass(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_SPS850: 
				case TReceiverIDs.BRIMETO_R8Model2:
				case TReceiverIDs.BRIMETO_NetR5:
					return true;
			}
			return false;	
		}
		/// <summary>
		/// Check whether the receiver with the given  ID supports L2C
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportL2CTracking(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_NETRS:
				case TReceiverIDs.BRIMETO_R7:
				case TReceiverIDs.BRIMETO_SPS750: 
				case TReceiverIDs.BRIMETO_SPS850:
				case TReceiverIDs.BRIMETO_R8Model2:
				case TReceiverIDs.BRIMETO_NetR5:
					return true;
			}
			return false;	
		}
		/// <summary>
		/// Check whether the receiver with the given  ID supports L2C and L2 Legacy
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportL2CAndL2LegacyTracking(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_NETRS:
				case TReceiverIDs.BRIMETO_SPS850:
				case TReceiverIDs.BRIMETO_R8Model2:
				case TReceiverIDs.BRIMETO_NetR5:
					return true;
			}
			return false;	
		}
		/// <summary>
		/// Check whether the receiver with the given  ID supports L5
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportL5Tracking(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_SPS850:
				case TReceiverIDs.BRIMETO_R8Model2:
				case TReceiverIDs.BRIMETO_NetR5:
					return true;
			}
			return false;	
		}
		/// <summary>
		/// Check whether the receiver with the given  ID supports Carrier smoothing
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportCarrierSmoothing(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_5700:
				case TReceiverIDs.BRIMETO_NETRS:
				case TReceiverIDs.BRIMETO_BD950:
				case TReceiverIDs.BRIMETO_R7: 
				case TReceiverIDs.BRIMETO_SPS750:
				case TReceiverIDs.BRIMETO_SPS770:
				case TReceiverIDs.BRIMETO_SPS850:
				case TReceiverIDs.BRIMETO_R8Model2:
				case TReceiverIDs.BRIMETO_NetR5:
					return true;
			}
			return false;	
		}
		/// <summary>
		/// Check whether the receiver with the given  ID supports Doppler
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportDoppler(int receiverId)
		{
			// Inverted logic: unknown IDs return true, so only the IDs listed here are reported as
			// lacking Doppler.
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_SPS850: 
				case TReceiverIDs.BRIMETO_R8Model2:
				case TReceiverIDs.BRIMETO_NetR5:
					return false;
			}
			// True for every ID not listed above, including unsupported ones.
			return true;
		}
		/// <summary>
		/// Check whether the receiver with the given  ID supports ExtSolStatus
		/// as unit volt
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportVoltageUnitVolt(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_NETRS:
					return true;
			}
			return false;	
		}
		/// <summary>
		/// Check whether the receiver with the given  ID supports voltages
		/// which can be either internal battery or true voltage
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportVoltageUnitUnknown(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_5700:
					return true;
			}
			return false;	
		}	
		/// <summary>
		/// Check whether the receiver with the given  ID supports pin26 or Lemo
		/// Used for detecting internal sensor voltage name
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportPin26AndLemoVoltageUnit(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_SPS750:
				case TReceiverIDs.BRIMETO_SPS770:
				case TReceiverIDs.BRIMETO_SPS850:
				case TReceiverIDs.BRIMETO_R8Model2:
				case TReceiverIDs.BRIMETO_NetR5:
					return true;
			}
			return false;	
		}	
		/// <summary>
		/// Check whether the receiver with the given  ID supports voltage
		/// at all or not.
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportVoltageBattery(int receiverId)
		{
			// Inverted logic: every ID except 24, including unknown ones, is treated as having
			// voltage.
			switch (receiverId)
			{
				case TReceiverIDs.BRIMETO_4700:
					return false;
			}
			return true;
		}
		/// <summary>
		/// Check whether the receiver with the given  ID supports clock steering
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportClockSteering(int receiverId)
		{
			switch(receiverId)
			{

				case TReceiverIDs.BRIMETO_5700:
				case TReceiverIDs.BRIMETO_NETRS:
				case TReceiverIDs.BRIMETO_BD950:
				case TReceiverIDs.BRIMETO_R7:
				case TReceiverIDs.BRIMETO_SPS750: 
				case TReceiverIDs.BRIMETO_SPS770:
				case TReceiverIDs.BRIMETO_SPS850:
				case TReceiverIDs.BRIMETO_R8Model2:
				case TReceiverIDs.BRIMETO_NetR5:
					return true;
			}
			return false;			
		}			
		/// <summary>
		/// Check whether the receiver with the given  ID supports enhanced log
		/// commands.
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool SupportsEnhancedFormat(int receiverId)
		{
			// Inverted logic: any ID not excluded here, including unsupported ones, is reported as
			// enhanced-capable.
			if (receiverId != TReceiverIDs.BRIMETO_SPS770 && receiverId != TReceiverIDs.BRIMETO_SPS750 &&
				receiverId != TReceiverIDs.BRIMETO_NetR5 && receiverId != TReceiverIDs.BRIMETO_R8Model2 &&
				receiverId != TReceiverIDs.BRIMETO_SPS850)
				return true;
			return false;
		}
		/// <summary>
		/// Check whether the connected receiver is SPS receiver.
		/// </summary>
		/// <param name="receiverId">Brimeto binary ID</param>
		/// <returns>true if supported otherwise false</returns>
		public static bool IsSPSReceiver(int receiverId)
		{
			switch(receiverId)
			{
				case TReceiverIDs.BRIMETO_SPS750:
				case TReceiverIDs.BRIMETO_SPS770:
				case TReceiverIDs.BRIMETO_SPS850:			
					return true;
			}
			return false;
		}
		#endregion


	}
}
