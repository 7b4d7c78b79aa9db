using System;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This message transports information about Voltage and Temperature, transported is
	/// the info for each receiver in the received group, the id of the message is derived from the first receiver
	/// </summary>
	[Serializable()]
	public class MVoltageTemperatureInfo : MBaseMessage
	{
		private short m_Temperature;
		/// <summary>
		/// Temperature in degrees Celsius
		/// </summary>
		public short Temperature
		{
			get
			{
				return m_Temperature;
			}
			set
			{
				m_Temperature = value;
			}
		}

		private ushort m_BatteryRemaining;
		/// <summary>
		/// Gets and sets the remaining battery
		/// </summary>
		public ushort BatteryRemaining
		{
			get
			{
				return m_BatteryRemaining;
			}
			set
			{
				m_BatteryRemaining = value;
			}
		}

		private double m_VoltageOnCurrentSupply;
		/// <summary>
		/// Voltage on the voltage supply (main or backup)
		/// </summary>
		public double VoltageOnCurrentSupply
		{
			get
			{
				return m_VoltageOnCurrentSupply;
			}
			set
			{
				m_VoltageOnCurrentSupply = value;
			}
		}

		private double m_ExtPower1;
		/// <summary>
		/// Gets or sets the External power 1
		/// </summary>
		public double ExtPower1
		{
			get
			{
				return m_ExtPower1;
			}
			set
			{
				m_ExtPower1 = value;
			}
		}

		private double m_ExtPower2;
		/// <summary>
		/// Gets or sets the External power 2
		/// </summary>
		public double ExtPower2
		{
			get
			{
				return m_ExtPower2;
			}
			set
			{
				m_ExtPower2 = value;
			}
		}

		private double m_BatteryPower1;
		/// <summary>
		/// Gets or sets the battery volatage 1
		/// </summary>
		public double BatteryPower1
		{
			get
			{
				return m_BatteryPower1;
			}
			set
			{
				m_BatteryPower1 = value;
			}
		}

		private double m_BatteryPower2;
		/// <summary>
		/// Gets or sets the Battery voltage 2
		/// </summary>
		public double BatteryPower2
		{
			get
			{
				return m_BatteryPower2;
			}
			set
			{
				m_BatteryPower2 = value;
			}
		}

		/// <summary>
		/// Starts as empty rather than null, so the text is non-null unless set to null.
		/// </summary>
		private string m_CurrentSource = string.Empty;
		/// <summary>
		/// Gets or sets the current source
		/// </summary>
		public string CurrentSource
		{
			get
			{
				return m_CurrentSource;
			}
			set
			{
				m_CurrentSource = value;
			}
		}

		/// <summary>
		/// Normal constructor
		/// </summary>
		public MVoltageTemperatureInfo()
		{
			
		}

		/// <summary>
		/// Copy Constructor
		/// </summary>
		/// <param name="source">Source to clone</param>
		public MVoltageTemperatureInfo(MVoltageTemperatureInfo source)
			: base(source)
		{
			m_Temperature = source.Temperature;
			m_BatteryRemaining = source.BatteryRemaining;
			m_VoltageOnCurrentSupply = source.VoltageOnCurrentSupply;
			m_ExtPower1 = source.ExtPower1;
			m_ExtPower2 = source.ExtPower2;
			m_BatteryPower1 = source.BatteryPower1;
			m_BatteryPower2 = source.BatteryPower2;
			m_CurrentSource = source.CurrentSource;
		}

		/// <summary>
		/// Clone the actual object
		/// </summary>
		/// <returns>The cloned and new object</returns>
		public override object Clone()
		{
			MVoltageTemperatureInfo tmp = new MVoltageTemperatureInfo(this);
			return tmp;
		}
	}
}
