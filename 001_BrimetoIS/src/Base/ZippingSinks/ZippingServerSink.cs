/*
 * Server-side counterpart to ZippingClientSink. It checks inbound requests for the marker and
 * inflates compressed ones. It also records in AddressStore whether the sending IP compressed.
 * ProcessRequest passes "Zipped" through state to ProcessResponse, so the reply is compressed
 * exactly when the request was. Byte totals go to the server counters in ByteCounter.
 */
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Channels;
using System.IO;
using ICSharpCode.SharpZipLib.Zip.Compression.Streams;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Brimeto.IS.Base.CustomSinks;


namespace Brimeto.IS.Base.ZippingSinks
{
	public class ZippingServerSink: BaseCustomSink
	{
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

				// The counters get the inflated size and the compressed size without the marker.
				ByteCounter.AddServerCountIn(count, zippedLength);

				iis.Close();

				stream.Close();

				mem.Flush();

				mem.Position = 0;

				stream = mem;
			}
		}

		protected override void ProcessRequest(IMessage message, ITransportHeaders headers, ref Stream stream, ref object state)
		{
			if ( stream == null ) return;
			bool isZipped = false;
			long count = Counting.CountBytesByCopying(ref stream, ref isZipped, false);
			// Without the __IPAddress header, the request is still processed, but AddressStore is
			// not updated for it.
			IPAddress ip = ( IPAddress ) headers["__IPAddress"];
			string ipAddress = null;
			if ( ip != null ) ipAddress = ip.ToString();

			if ( isZipped )

			{
				// Recording this IP as a compressing sender lets ZippingClientSink compress its
				// own requests to that host for the next five minutes.
				if ( ipAddress != null ) AddressStore.Touch(ipAddress, true);

				// state is the only link to ProcessResponse. If it is not set here, the reply goes
				// out uncompressed.
				state = "Zipped"; InflateInput(ref stream, count); return;
			}

			if ( ipAddress != null ) AddressStore.Touch(ipAddress, false);

			ByteCounter.AddServerCountIn(count, 0);
		}

		private void ZipOutput(ref Stream stream)
		{
			using ( MemoryStream mem = new MemoryStream() )
			{
				using ( DeflaterOutputStream os = new DeflaterOutputStream(mem) )
				{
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

					// The copy gets the compressed marker first, which the client's
					// ProcessResponse reads to decide on inflating.
					long zipped = Counting.CountBytesByCopying(ref stream, ref isZipped, true);

					ByteCounter.AddServerCountOut(count, zipped);
				}
			}
		}

		private void Output(ref Stream stream)
		{
			bool isNo = false;

			long count = Counting.CountBytesByCopying(ref stream, ref isNo, true);

			ByteCounter.AddServerCountOut(count, 0);
		}

		protected override void ProcessResponse(IMessage message, ITransportHeaders headers, ref Stream stream, object state)
		{
			if ( stream == null ) return;

			// Any other state, including null, sends the reply uncompressed with the uncompressed
			// marker.
			if ( state != null && ( string ) state == "Zipped" ) { ZipOutput(ref stream); return; }

			Output(ref stream);
		}
	}
}
