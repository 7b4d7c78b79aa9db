/*
 * Copies a remoting message stream into memory while counting its bytes. It also handles a
 * two-byte marker that says whether the payload is deflated. Outbound, it prepends the marker
 * chosen by isZipped. Inbound, it reads and strips the marker and sets isZipped from it.
 * DebugOutput keeps the last bytes written in a small ring buffer.
 */
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;
using System.Text;
using System.Diagnostics;
using System.IO;


namespace Brimeto.IS.Base.ZippingSinks
{
	public class Counting
	{
		private static byte[] m_Buffer = new byte[80];
		private static int m_Index = 0;

		private static int m_Id = Process.GetCurrentProcess().Id;

		/// <summary>
		/// The caller's stream is closed and replaced by a MemoryStream positioned at 0. The
		/// returned count excludes the marker. For example, a 100-byte outbound payload becomes a
		/// 102-byte stream, and the method returns 100.
		/// </summary>
		public static long CountBytesByCopying(ref Stream stream, ref bool isZipped, bool isOutbound)
		{
			long count = 0;

			MemoryStream mem = new MemoryStream();

			byte[] buf = new byte[1024];

			if ( isZipped )
			if ( isOutbound )
			{
				mem.WriteByte(0xd0);
				mem.WriteByte(0x0d);
			}

			if ( ! isZipped )
			if ( isOutbound )
			{
				mem.WriteByte(0x00);
				mem.WriteByte(0xdd);
			}

			if ( ! isOutbound )
			{
				// If the first two bytes match neither marker, isZipped keeps the value passed in,
				// and those two bytes are still dropped.
				byte b1 = ( byte ) stream.ReadByte();
				byte b2 = ( byte ) stream.ReadByte();

				if ( b1 == 0xd0 && b2 == 0x0d )
				{
					isZipped = true;
				}

				if ( b1 == 0x00 && b2 == 0xdd )
				{
					isZipped = false;
				}
			}

			int n = 0;

			while ( ( n = stream.Read(buf, 0, buf.Length) ) > 0 )
			{
				mem.Write(buf, 0, n);
				count += n;
			}

			mem.Position = 0;

			stream.Close();

			stream = mem;

			return count;
		}

		public static void DebugOutput(byte data)
		{
			// When the index reaches 80 it wraps to 0, so the oldest byte is overwritten next.
			if ( Counting.m_Index == Counting.m_Buffer.Length ) Counting.m_Index = 0;

			Counting.m_Buffer[Counting.m_Index++] = data;
		}

		private static string EncodeHex(byte[] buffer)
		{
			StringBuilder sb = new StringBuilder();

			foreach ( byte b in buffer )
			{
				sb.Append(string.Format("{0:x} ", b));
			}

			return sb.ToString();
		}

		private static string EncodeUnicode(byte[] buffer)
		{
			return Encoding.Unicode.GetString(buffer);
		}

		private static string EncodeAscii(byte[] buffer)
		{
			return Encoding.ASCII.GetString(buffer);
		}
	}
}
