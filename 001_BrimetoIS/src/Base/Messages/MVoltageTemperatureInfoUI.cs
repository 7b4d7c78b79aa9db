using System;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This message transports information about Voltage and Temperature, transported is
	/// the info for each receiver in the received group, the id of the message is derived from the first receiver
	/// </summary>
	[Serializable()]
	public class MVoltageTemperatureInfoUI : MVoltageTemperatureInfo
	{
		private int m_UniqueStationID;
		/// <summary>
		/// Gets the unique station ID
		/// </summary>
		public int UniqueStationID
		{
			get
			{
				return m_UniqueStationID;
			}
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="data">Object with the information</param>
		/// <param name="uniqueId">The unique ID</param>
		public MVoltageTemperatureInfoUI(MVoltageTemperatureInfo data, int uniqueId)
			: base(data)
		{
			m_UniqueStationID = uniqueId;
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		/// <param name="data">Source Object</param>
		public MVoltageTemperatureInfoUI(MVoltageTemperatureInfoUI data)
			: base(data)
		{
			m_UniqueStationID = data.UniqueStationID;
		}
		/// <summary>
		/// Clone the actual object
		/// </summary>
		/// <returns>The cloned and new object</returns>
		public override object Clone()
		{
			MVoltageTemperatureInfoUI tmp = new MVoltageTemperatureInfoUI(this);
			return tmp;
		}
	}
}
