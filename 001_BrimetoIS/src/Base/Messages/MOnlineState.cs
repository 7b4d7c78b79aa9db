using System;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// message that transports infos about Receiver
	/// is sent as soon as the info becomes available (if at least one parameter was changed)
	/// </summary>
	[Serializable()]
	public class MReceiverInfo : MBaseMessage
	{
		private DateTime m_EpochTime;
		private string m_MessageType;
		private string m_ExtendedInformation;

		public DateTime EpochTime
		{
			get
			{
				return m_EpochTime;
			}
		}

		public string MessageType
		{
			get
			{
				return m_MessageType;
			}
		}

		public string ExtendedInformation
		{
			get
			{
				return m_ExtendedInformation;
			}
		}

		public MReceiverInfo(DateTime epoch, string type, string extInfo)
		{
			m_EpochTime = epoch;
			m_MessageType = type;
			m_ExtendedInformation = extInfo;
		}

		public MReceiverInfo(MReceiverInfo src)
			: base(src)
		{
			m_EpochTime = src.EpochTime;
			m_MessageType = src.MessageType;
			m_ExtendedInformation = src.ExtendedInformation;
		}

		public override object Clone()
		{
			MReceiverInfo tmp = new MReceiverInfo(this);
			return tmp;
		}

		/// <summary>
		/// Fixed name shared with all subclasses, which do not override it.
		/// </summary>
		public override string MessageName
		{
			get
			{
				return "MReceiverInfo";
			}
		}

	}

	/// <summary>
	/// The subclasses differ from MReceiverInfo only by type and all keep MessageName
	/// "MReceiverInfo", so code that routes by type can tell them apart while name-based handling
	/// treats them alike.
	/// </summary>
	[Serializable()]
	public class MReceiverInfo_Always : MReceiverInfo
	{
		public MReceiverInfo_Always(DateTime epoch, string type, string extInfo)
			: base(epoch, type, extInfo)
		{

		}

		public MReceiverInfo_Always(MReceiverInfo_Always source)
			: base(source)
		{

		}

		public override object Clone()
		{
			return new MReceiverInfo_Always(this);
		}
	}

	[Serializable()]
	public class MReceiverInfo_BW_Open : MReceiverInfo
	{
		public MReceiverInfo_BW_Open(DateTime epoch, string type, string extInfo)
			: base(epoch, type, extInfo)
		{

		}

		public MReceiverInfo_BW_Open(MReceiverInfo_BW_Open source)
			: base(source)
		{

		}

		public override object Clone()
		{
			return new MReceiverInfo_BW_Open(this);
		}
	}

	[Serializable()]
	public class MReceiverInfo_BW_Controlled : MReceiverInfo
	{
		public MReceiverInfo_BW_Controlled(DateTime epoch, string type, string extInfo)
			: base(epoch, type, extInfo)
		{

		}

		public MReceiverInfo_BW_Controlled(MReceiverInfo_BW_Controlled source)
			: base(source)
		{

		}

		public override object Clone()
		{
			return new MReceiverInfo_BW_Controlled(this);
		}
	}
	[Serializable()]
	public class MReceiverInfo_BW_Restricted : MReceiverInfo
	{
		public MReceiverInfo_BW_Restricted(DateTime epoch, string type, string extInfo)
			: base(epoch, type, extInfo)
		{

		}

		public MReceiverInfo_BW_Restricted(MReceiverInfo_BW_Restricted source)
			: base(source)
		{

		}

		public override object Clone()
		{
			return new MReceiverInfo_BW_Restricted(this);
		}
	}



	/// <summary>
	/// message that transports infos about warnings about the receiver
	/// is sent as soon as the info becomes available (if at least one parameter was changed)
	/// </summary>
	[Serializable()]
	public class MReceiverWarning : MBaseMessage
	{
		private string m_WarningText;

		public string WarningText
		{
			get
			{
				return m_WarningText;
			}
			// Unlike MReceiverInfo, the warning text stays writable after construction.
			set
			{
				m_WarningText = value;
			}
		}

		public MReceiverWarning(string warningTxt)
		{
			m_WarningText = warningTxt;
		}

		public MReceiverWarning(MReceiverWarning src)
			: base(src)
		{
			m_WarningText = src.WarningText;
		}

		public override object Clone()
		{
			MReceiverWarning tmp = new MReceiverWarning(this);
			return tmp;
		}

		public override string MessageName
		{
			get
			{
				return "MReceiverWarning";
			}
		}

	}
	/// <summary>
	/// Differs from MReceiverWarning only by type; MessageName stays "MReceiverWarning".
	/// </summary>
	[Serializable()]
	public class MReceiverWarning_BW_Open : MReceiverWarning
	{
		public MReceiverWarning_BW_Open(string warningTxt)
			: base(warningTxt)
		{

		}

		public MReceiverWarning_BW_Open(MReceiverWarning_BW_Open source)
			: base(source)
		{

		}

		public override object Clone()
		{
			return new MReceiverWarning_BW_Open(this);
		}
	}

	[Serializable()]
	public class MReceiverWarning_BW_Controlled : MReceiverWarning
	{
		public MReceiverWarning_BW_Controlled(string warningTxt)
			: base(warningTxt)
		{

		}

		public MReceiverWarning_BW_Controlled(MReceiverWarning_BW_Controlled source)
			: base(source)
		{

		}

		public override object Clone()
		{
			return new MReceiverWarning_BW_Controlled(this);
		}
	}
	[Serializable()]
	public class MReceiverWarning_BW_Restricted : MReceiverWarning
	{
		public MReceiverWarning_BW_Restricted(string warningTxt)
			: base(warningTxt)
		{

		}

		public MReceiverWarning_BW_Restricted(MReceiverWarning_BW_Restricted source)
			: base(source)
		{

		}

		public override object Clone()
		{
			return new MReceiverWarning_BW_Restricted(this);
		}
	}
	/// <summary>
	/// Receiver settings
	/// Implemented only for kinematic
	/// </summary>
	[Serializable()]
	public class ReceiverAntennaInfo
	{
		private string m_SerialNumber;
		/// <summary>
		/// Get the serial number
		/// </summary>
		public string SerialNumber
		{
			get
			{
				// Trim throws when the serial number was given as null.
				return m_SerialNumber.Trim();
			}
		}

		private string m_ReceiverType;
		/// <summary>
		/// gets the receiver type
		/// </summary>
		public string ReceiverType
		{
			get
			{
				return m_ReceiverType.Trim();
			}
		}

		private string m_FirmwareVersion;
		/// <summary>
		/// Get the Firmware version
		/// </summary>
		public string FirmwareVersion
		{
			get
			{
				return m_FirmwareVersion;
			}
		}

		private string m_BootVersion;
		/// <summary>
		/// Get the boot version
		/// </summary>
		public string BootVersion
		{
			get
			{
				return m_BootVersion;
			}
		}

		/// <summary>
		/// Gets the overall receiver information as a string
		/// </summary>
		/// <returns>The receiver information</returns>
		public string GetReceiverInfo()
		{
			// Uses the untrimmed fields, so padding from the receiver shows in this text, unlike
			// the trimmed properties.
			return "Serial Number: " + m_SerialNumber + ", ReceiverType: " + m_ReceiverType + ", Nav: " + FirmwareVersion + ", Boot: " + BootVersion;
		}
		/// <summary>
		/// Name of the information (always)
		/// </summary>
		public string Name
		{
			get
			{
				return "Receiver information: ";
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="serialNr">Serial number</param>
		/// <param name="recType">Type (Type A, Type B about knowledge of movement</param>
		/// <param name="firmVers">Firmware Version</param>
		/// <param name="bootVers">Boot version</param>
		/// <param name="convert">Whether the versions are converted</param>
		public ReceiverAntennaInfo(string serialNr, string recType, string firmVers, string bootVers, bool convert)
		{
			double firmware = 0.0;
			double boot = 0.0;
			if (convert)
			{
				//Convert info into string version
				System.Globalization.NumberFormatInfo numberFormat = new System.Globalization.NumberFormatInfo();
				// Only the decimal digit count is set on an invariant-style format, so decimals
				// use "."; NumberDecimalDigits does not affect the default ToString format, so 2.1
				// prints as "2.1", not "2.10".
				numberFormat.NumberDecimalDigits = 2;

				if (firmVers != null)
				{
					firmware = Convert.ToDouble(firmVers);
					firmware = firmware / 100;
					m_FirmwareVersion = firmware.ToString(numberFormat);

				}
				if (bootVers != null)
				{
					boot = Convert.ToDouble(bootVers);
					boot = boot / 100;
					m_BootVersion = boot.ToString(numberFormat);
				}
			}
			else
			{
				m_FirmwareVersion = firmVers;
				m_BootVersion = bootVers;
			}
			m_SerialNumber = serialNr;
			m_ReceiverType = recType;
		}

	}
	/// <summary>
	/// This message is used for the time the receiver is using
	/// </summary>
	[Serializable()]
	public class MGPSTimeAndWeek : MBaseMessage
	{
		/// <summary>
		/// The receiver time
		/// </summary>
		private DateTime m_GPSTime;
		
		/// <summary>
		/// Gets the time
		/// </summary>
		public DateTime GPSTime
		{
			get
			{
				return m_GPSTime;
			}
		}

		/// <summary>
		/// The week number
		/// </summary>
		private int m_GPSWeek;
		
		/// <summary>
		/// Gets the week
		/// </summary>
		public int GPSWeek
		{
			get
			{
				return m_GPSWeek;
			}
		}

		/// <summary>
		/// The UTC offset 
		/// </summary>
		private int m_UTCOffset;
		/// <summary>
		/// Gets the UTC offset
		/// </summary>
		public int UTCOffset
		{
			get
			{
				return m_UTCOffset;
			}
		}

		private string m_TimeMode;
		/// <summary>
		/// Gets the time mode
		/// </summary>
		public string TimeMode
		{
			get
			{
				return m_TimeMode;
			}
		}
		/// <summary>
		/// Gets the output text
		/// </summary>
		public string Text
		{
			get
			{
				// ToLongTimeString uses the current culture and shows only the time of day, not
				// the date.
				string timeW = this.GPSTime.ToLongTimeString();
				timeW += ", GPS Week: " + this.GPSWeek.ToString();
				timeW += ", UTC Offset: " + this.UTCOffset.ToString();
				timeW += ", Time Mode: " + this.TimeMode;
				return timeW;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="time">Time</param>
		/// <param name="week">Week number</param>
		/// <param name="utcOffset">UTCOffset</param>
		/// <param name="mode">Time mode</param>
		public MGPSTimeAndWeek(DateTime time, int week, int utcOffset, string mode)
		{
			m_GPSTime = time;
			m_GPSWeek = week;
			m_UTCOffset = utcOffset;
			m_TimeMode = mode;
		}

		/// <summary>
		/// copy constructor
		/// </summary>
		/// <param name="source">Source object</param>
		public MGPSTimeAndWeek(MGPSTimeAndWeek source)
			: base(source)
		{
			m_GPSTime = source.GPSTime;
			m_GPSWeek = source.GPSWeek;
			m_UTCOffset = source.UTCOffset;
			m_TimeMode = source.TimeMode;
		}

		/// <summary>
		/// Clones the object
		/// </summary>
		/// <returns>The cloned object</returns>
		public override object Clone()
		{
			MGPSTimeAndWeek tmp = new MGPSTimeAndWeek(this);
			return tmp;
		}

		/// <summary>
		/// Gets the message name
		/// </summary>
		public override string MessageName
		{
			// Returns a display label rather than the type name used by other messages.
			get
			{
				return "Receivers current time: ";
				 
			}
		}
	}
	/// <summary>
	/// This class is used for the receiver options 
	/// </summary>
	[Serializable()]
	public class ReceiverOptions
	{
		/// <summary>
		/// The current port id
		/// </summary>
		private int m_CurrentPortID;
		/// <summary>
		/// Gets the current port id
		/// </summary>
		public int CurrentPortID
		{
			get
			{
				return m_CurrentPortID;
			}
		}

		/// <summary>
		/// The receiver id
		/// </summary>
		private int m_ReceiverID;
		/// <summary>
		/// Gets the receiver id
		/// </summary>
		public int ReceiverID
		{
			get
			{
				return m_ReceiverID;
			}
		}
		/// <summary>
		/// Gets the overall options
		/// </summary>
		public string OptionOutput
		{
			get 
			{
				// The numbers use default formatting, so the port prints as e.g. "Current Port: 2,
				// ReceiverID: 5".
				return "Current Port: " + m_CurrentPortID + ", ReceiverID: " + m_ReceiverID ;	
			}
		}
		/// <summary>
		/// Name for output
		/// </summary>
		public string Name
		{
			get
			{
				return "Receiver options: ";
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="portID">Port id</param>
		/// <param name="receiverID">Receiver id</param>
		public ReceiverOptions(int portID, int receiverID)
		{
			m_CurrentPortID = portID;
			m_ReceiverID = receiverID;
		}
		
	}
}
