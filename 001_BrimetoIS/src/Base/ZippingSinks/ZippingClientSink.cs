/*
 * Client-side remoting sink that can deflate outgoing requests and inflate compressed responses,
 * counting bytes through ByteCounter. In a UI process, the static DoZip switch decides compression
 * for every request. Otherwise a request is compressed only if its target host recently sent this
 * process compressed requests, as recorded by ZippingServerSink in AddressStore. Responses are
 * checked for the marker and inflated whenever it says they are compressed.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels;
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using System.Runtime.Remoting;
using System.Net;
using System.Net.Sockets;
using Brimeto.IS.Base.CustomSinks;



namespace Brimeto.IS.Base.ZippingSinks
{
	public class ZippingClientSink: BaseCustomSink
	{
		/// <summary>
		/// Defaults to UI mode. In that mode AddressStore is ignored and only DoZip matters.
		/// </summary>
		private static bool m_IsUiProcess = true;
		private static bool m_DoZip = false;

		public static bool IsUiProcess
		{
			set
			{
				m_IsUiProcess = value;

				// Switching into UI mode clears the cached host data learned from inbound traffic.
				if ( m_IsUiProcess ) AddressStore.Clear();
			}
		}

		public static bool DoZip
		{
			set
			{
				m_DoZip = value;
			}
		}

		private void ZipOutput(ref Stream stream)
		{
			using ( MemoryStream mem = new MemoryStream() )
			{
				using ( DeflaterOutputStream os = new DeflaterOutputStream(mem) )
				{
					// This keeps closing the deflater from closing mem. The outer using later
					// disposes mem only after stream has been replaced by the new copy from
					// CountBytesByCopying.
					os.IsStreamOwner = false;

					long count = 0;

					int val;

					while ( ( val = stream.ReadByte() ) != -1 )
					{
						byte x = ( byte ) val;

						os.WriteByte(x);

						count++;
					}

					os.Close();

					stream.Close();

					mem.Position = 0;

					stream = mem;

					bool isZipped = true;

					// Passing isZipped true makes the copy start with the compressed marker. The
					// returned size is the deflated byte count without the marker.
					long zipped = Counting.CountBytesByCopying(ref stream, ref isZipped, true);

					ByteCounter.AddClientCountOut(count, zipped);
				}
			}
		}

		private void Output(ref Stream stream)
		{
			bool isNo = false;

			long count = Counting.CountBytesByCopying(ref stream, ref isNo, true);

			ByteCounter.AddClientCountOut(count, 0);
		}

		protected override void ProcessRequest(IMessage message, ITransportHeaders headers, ref Stream stream, ref object state)
		{
			if ( stream == null ) return;

			if ( m_IsUiProcess && m_DoZip )
			{
				ZipOutput(ref stream); return;
			}

			if ( m_IsUiProcess && ! m_DoZip )
			{
				Output(ref stream); return;
			}

			// When there is no target URI, the host cannot be looked up and the request goes out
			// uncompressed.
			string uri = ( string ) message.Properties["__Uri"];

			if ( uri == null )
			{
				Output(ref stream); return;
			}

			Uri requestUri = new Uri(uri, UriKind.RelativeOrAbsolute);

			ZipState zState = null;

			if ( requestUri.IsAbsoluteUri )
			{
				zState = AddressStore.Host2Zip(requestUri.Host);
			}
			else
			{
				try
				{
					// A relative URI is treated as addressing this machine, so this machine's own
					// host name is looked up. A DNS failure leaves zState null, and the request is
					// sent uncompressed.
					System.Net.IPHostEntry hostEntry = Dns.GetHostEntry(Dns.GetHostName());

					zState = AddressStore.Host2Zip(hostEntry.HostName.ToUpper());
				}
				catch ( SocketException )
				{
				}
			}

			if ( zState == null )
			{
				Output(ref stream); return;
			}

			if ( zState.ZipNow ) { ZipOutput(ref stream); return; }

			Output(ref stream);
		}

		/// <summary>
		/// zippedLength is the compressed size after the marker was stripped. The counter records
		/// the inflated size next to it.
		/// </summary>
		private void InflateInput(ref Stream stream, long zippedLength)
		{
			using ( InflaterInputStream iis = new InflaterInputStream(stream) )
			{
				MemoryStream mem = new MemoryStream();

				long count = 0;

				int n;

				byte[] buf = new byte[50];

				while ( ( n = iis.Read(buf, 0, buf.Length) ) != 0 )
				{
					mem.Write(buf, 0, n);
					count += n;
				}

				ByteCounter.AddClientCountIn(count, zippedLength);

				iis.Close();

				stream.Close();

				mem.Flush();

				mem.Position = 0;

				stream = mem;
			}
		}

		protected override void ProcessResponse(IMessage message, ITransportHeaders headers, ref Stream stream, object state)
		{
			if ( stream == null ) return;

			bool isZipped = false;

			long count = Counting.CountBytesByCopying(ref stream, ref isZipped, false);

			if ( isZipped )
			{
				// The compressed response replaces stream with its inflated copy, and it is
				// counted inside InflateInput rather than below.
				InflateInput(ref stream, count); return;
			}
			
			ByteCounter.AddClientCountIn(count, 0);
		}
	}
}
