/*
 * Wraps a hardware protection key reached through a Superpro API object. Initialize formats the
 * API packet, initializes the API and picks a contact server, and only after that do the word
 * reads and writes in GetValue and SetValue work. Each per-unit operation first calls FindUnit to
 * point the API at the requested unit and then reads or writes words by address, so the unit
 * selection is state shared by every call on one instance. GetLockImage and SetLock move sixteen
 * words between two address blocks on the key and a LockImage byte stream. NumberUnits, GetSerial
 * and FindUnitOfSerial count the attached units and identify them. Non-zero API statuses are
 * raised as HardwareKeyException.
 */
using System;
using System.Threading;

namespace Brimeto.IS.Base
{
	public class HardwareKey
	{
		#region Construction
		public HardwareKey()
		{
			m_IsInstalled = false;
			m_LastUnit = -1;
			m_Superpro = new Superpro();
		}
		#endregion
		#region Key Manipulation
		/// <summary>
		/// Clears the installed flag so the next Initialize repeats the full API setup; until then
		/// GetValue and SetValue throw.
		/// </summary>
		public void Reset()
		{
			m_IsInstalled = false;
			m_LastUnit = -1;
		}
		/// <summary>
		/// Returns true at once when already installed. If the local contact server cannot be set,
		/// the standalone server is tried, and it throws with the second status only if both fail.
		/// </summary>
		public bool Initialize()
		{
			if (m_IsInstalled)
				return true;
			int status = Key.RNBOsproFormatPacket((short) Superpro.SPRO_APIPACKET_SIZE);
			if (status != 0)
				throw new HardwareKeyException(status);
			status = Key.RNBOsproInitialize();
			if (status != 0)
				throw new HardwareKeyException(status);
			status = Key.RNBOsproSetContactServer("RNBO_SPN_LOCAL");
			if (status != 0)
				status = Key.RNBOsproSetContactServer("RNBO_STANDALONE");
			if (status != 0)
				throw new HardwareKeyException(status);
			m_IsInstalled = true;
			return true;
		}
		public LockImage GetLockImage(int unit)
		{
			return GetLockImage(unit, "");
		}
		public LockImage GetLockImage(int unit, string uri)
		{
			LockImage lockImage =
				new LockImage(uri, DateTime.Now, ProtectionLockType.LT_Dongle);
			// Points the API at the requested unit; the reads below go to that unit.
			FindUnit(unit);

			// Read the data
			byte[] stream = new byte[32];
			// First the node code
			for (int i = 0; i < 8; i++)
			{
				// Each 16-bit word is split high byte first, so word 0x1234 gives bytes 0x12 and
				// 0x34.
				ushort val = GetValue((ushort) (16 + i));
				stream[i * 2] = (byte) ((val >> 8) & 0xff);
				stream[i * 2 + 1] = (byte) (val & 0xff);
			}
			// The second block of eight words, read from addresses 32 to 39, is packed starting at
			// byte 15.
			for (int i = 0; i < 8; i++)
			{
				ushort val = GetValue((ushort) (32 + i));
				stream[15 + i * 2] = (byte) ((val >> 8) & 0xff);
				stream[15 + i * 2 + 1] = (byte) (val & 0xff);
			}
			// Construct the image from the data
			lockImage.SetNodeCode(stream);
			return lockImage;
		}
		public void SetLock(LockImage image, int unit)
		{
			FindUnit(unit);
			// Reverses the packing of GetLockImage: each pair of bytes, high byte first, forms a
			// word written to addresses 16 to 23 and then 32 to 39.
			byte[] stream = image.GenerateBitStream();
			for (int i = 0; i < 8; i++)
			{
				ushort val =
					(ushort) ((stream[i * 2] << 8) | (stream[i * 2 + 1]));
				SetValue((ushort) (16 + i), val);
			}
			for (int i = 0; i < 8; i++)
			{
				ushort val =
					(ushort)
					((stream[15 + i * 2] << 8) | (stream[15 + i * 2 + 1]));
				SetValue((ushort) (32 + i), val);
			}
		}
		/// <summary>
		/// Returns the first unit index whose serial matches, or -1 when no unit matches or no unit
		/// is found.
		/// </summary>
		public int FindUnitOfSerial(uint serial)
		{
			int retVal = -1;
			LockImage loc;
			int numUnits = NumberUnits();
			for (int j = 0; j < numUnits; j++)
			{
				loc = GetLockImage(j);
				loc.Serial = GetSerial(j);
				if (loc.Serial == serial)
				{
					retVal = j;
					break;
				}
			}
			return retVal;
		}
		/// <summary>
		/// Counts units with one FindFirstUnit call and then FindNextUnit calls until one returns
		/// non-zero. If the first search fails, the API is cleaned up, reinitialized for the
		/// standalone server and searched once more; a second failure returns 0.
		/// </summary>
		public int NumberUnits()
		{
			int retVal = 0;
			try
			{
				ushort status = Key.RNBOsproFindFirstUnit(27839);
				if (status != 0)
				{
					Key.RNBOsproCleanup();
					// Now try it again
					InitializeStandAloneServer();
					status = Key.RNBOsproFindFirstUnit(27839);
					if (status != 0)
						return retVal;
				}
				++retVal;
				while ((status = Key.RNBOsproFindNextUnit()) == 0)
					++retVal;
			}
			catch (DllNotFoundException)
			{
				// A missing native library or an access violation inside the API is reported as
				// HardwareKeyException with status 74.
				throw new HardwareKeyException(74);
			}
			catch (AccessViolationException)
			{
				throw new HardwareKeyException(74);
			}
			return retVal;
		}
		#endregion
		#region Members
		public Superpro m_Superpro;
		protected bool m_IsInstalled;
		private int m_LastUnit;
		#endregion
		#region Private Methods
		private void InitializeStandAloneServer()
		{
			int status = Key.RNBOsproFormatPacket((short) Superpro.SPRO_APIPACKET_SIZE);
			if (status != 0)
				throw new HardwareKeyException(status);
			status = Key.RNBOsproInitialize();
			if (status != 0)
				throw new HardwareKeyException(status);
			status = Key.RNBOsproSetContactServer("RNBO_STANDALONE");
			if (status != 0)
				throw new HardwareKeyException(status);
		}
		/// <summary>
		/// Selects unit n with one FindFirstUnit call and n FindNextUnit calls, so unit 2 takes
		/// three calls; it throws if fewer units exist.
		/// </summary>
		private void FindUnit(int unit)
		{
			m_LastUnit = unit;
			ushort status = Key.RNBOsproFindFirstUnit(27839);
			if (status != 0)
				throw new HardwareKeyException(status);
			for (int i = 0; i < unit; i++)
			{
				status = Key.RNBOsproFindNextUnit();
				if (status != 0)
					throw new HardwareKeyException(status);
			}
		}
		public uint GetSerial(int unit)
		{
			FindUnit(unit);
			uint serial1 = (uint) GetValue(11);
			uint serial2 = (uint) GetValue(12);
			// The serial is built from two 16-bit words, high word first: words 0x0001 and 0x0002
			// give 0x00010002.
			return (serial1 << 16) | serial2;
		}
		public int GetVersion(int unit)
		{
			FindUnit(unit);
			int version = (int) GetValue(16);
			return version;
		}
		protected bool GetBitValue(int byteOffset, int bit)
		{
			// For bit 17, wordOffset is 1, the word at byteOffset + 1 is read and mask bit 15 is
			// tested.
			int wordOffset = bit / 16;
			int address = byteOffset + wordOffset;
			ushort val = GetValue((ushort) address);
			int flag = 16 - (bit - (wordOffset * 16));
			if ((val & (1 << flag)) != 0)
				return true;
			return false;
		}
		protected ushort GetValue(ushort address)
		{
			if (!m_IsInstalled)
				throw new HardwareKeyException(3);
			ushort status;
			ushort returnData = 0;
			// Spin till we get hardware access
			int spinCount = 0;
			// Statuses 46 and 66 are retried. The first read plus up to 20 retries makes 21 reads,
			// with 10 ms sleeps between them for about 200 ms in all; if the status is still
			// non-zero, it is thrown.
			while (((status =
				Key.RNBOsproRead(address, ref returnData)) == 46) ||
				(status == 66))
			{
				++spinCount;
				if (spinCount > 20)
					break;
				Thread.Sleep(10);
			}
			if (status != 0)
				throw new HardwareKeyException(status);
			return returnData;
		}
		protected void SetValue(ushort address, ushort val)
		{
			if (!m_IsInstalled)
				throw new HardwareKeyException(3);
			ushort status;
			int spinCount = 0;
			byte feature = 0;
			// Only status 46 is retried here, with the same limit of 21 attempts.
			while ((status = Key.RNBOsproWrite(25129,
				address, ref val, ref feature)) == 46)
			{
				++spinCount;
				if (spinCount > 20)
					break;
				Thread.Sleep(10);
			}
			if (status != 0)
				throw new HardwareKeyException(status);
		}
		#endregion
		#region Encryption
		public bool EncryptValue(int unit, byte[] stream,
			out byte[] encryptedResponse)
		{
			FindUnit(unit);
			encryptedResponse = new byte[stream.Length];
			uint dwlTicket = 0;
			ushort status = Key.RNBOsproQuery(14,
				stream, encryptedResponse, ref dwlTicket,
				(ushort) stream.Length);
			// A failing query returns false here instead of throwing; the response array keeps the
			// input's length either way.
			if (status != 0)
				return false;
			return true;
		}
		#endregion
		#region Properties
		private Superpro Key
		{
			get { return m_Superpro; }
		}
		#endregion
	}
}
