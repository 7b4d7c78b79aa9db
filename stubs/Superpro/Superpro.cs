// STAND-IN: the Sentinel SuperPro dongle driver and its .NET wrapper class are a device that Mono
// on Linux does not have. This class stands in for the wrapper with the members HardwareKey uses,
// and answers as a machine with no dongle attached: the API can be set up, but no unit is ever
// found, so HardwareKey.NumberUnits() is 0, no licence image can be read and every read, write or
// query reports "unit not found". It holds no licence data and no way to make any.
// Compiled into Brimeto.IS.Base (see 001_BrimetoIS/Brimeto.IS.Base.csproj).

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Stand-in for the SuperPro API wrapper on a machine without a dongle.
	/// </summary>
	public class Superpro
	{
		/// <summary>Size of the API packet to format.</summary>
		public const int SPRO_APIPACKET_SIZE = 1028;

		// Status codes of the API.
		private const ushort SP_SUCCESS = 0;
		private const ushort SP_INVALID_PACKET = 2;
		private const ushort SP_UNIT_NOT_FOUND = 3;
		private const ushort SP_INVALID_PARAMETER = 16;

		private bool m_Formatted;
		private bool m_Initialized;

		public int RNBOsproFormatPacket(short size)
		{
			if (size < SPRO_APIPACKET_SIZE)
				return SP_INVALID_PACKET;
			m_Formatted = true;
			return SP_SUCCESS;
		}

		public int RNBOsproInitialize()
		{
			if (!m_Formatted)
				return SP_INVALID_PACKET;
			m_Initialized = true;
			return SP_SUCCESS;
		}

		public int RNBOsproSetContactServer(string serverName)
		{
			if (!m_Initialized)
				return SP_INVALID_PACKET;
			if (string.IsNullOrEmpty(serverName))
				return SP_INVALID_PARAMETER;
			return SP_SUCCESS;
		}

		public void RNBOsproCleanup()
		{
			m_Formatted = false;
			m_Initialized = false;
		}

		public ushort RNBOsproFindFirstUnit(int developerId)
		{
			return m_Initialized ? SP_UNIT_NOT_FOUND : SP_INVALID_PACKET;
		}

		public ushort RNBOsproFindNextUnit()
		{
			return m_Initialized ? SP_UNIT_NOT_FOUND : SP_INVALID_PACKET;
		}

		public ushort RNBOsproRead(ushort address, ref ushort data)
		{
			return m_Initialized ? SP_UNIT_NOT_FOUND : SP_INVALID_PACKET;
		}

		public ushort RNBOsproWrite(int writePassword, ushort address, ref ushort data, ref byte accessCode)
		{
			return m_Initialized ? SP_UNIT_NOT_FOUND : SP_INVALID_PACKET;
		}

		public ushort RNBOsproQuery(int address, byte[] queryData, byte[] response, ref uint response32, ushort length)
		{
			return m_Initialized ? SP_UNIT_NOT_FOUND : SP_INVALID_PACKET;
		}
	}
}
