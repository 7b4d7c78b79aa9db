/*
 * Records raw byte blocks with FileByteClient and checks the files it leaves behind. The bytes are
 * appended to an .org file. A .tmt file beside it holds a header and then one line per block with
 * the GPS time, the block's offset in the .org file and its length. Clock is a RealProxy posing as
 * ITimeServer whose GetTime returns whatever Time the test has set, so each block's time tag is
 * known in advance. The second test puts a callback first among the event loggers to catch
 * warnings about a folder that cannot be written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Storage;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// Raw byte recording (FileByteClient: the bytes in the .org file, each block's GPS
	/// time, offset and length in the .tmt file beside it).
	/// </summary>
	public class RawRecordingTests : IDisposable
	{
		const string Ident = "geo2raw";
		/// <summary>
		/// The path ends with a separator so that m_Dir + name is a full path, as the check on
		/// CurrentFilePathAndName expects.
		/// </summary>
		readonly string m_Dir = Path.Combine(Path.GetTempPath(), "geo2-raw-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

		/// <summary>A time reference answering GetTime with the time the test sets.</summary>
		class Clock : RealProxy
		{
			public decimal Time;
			public Clock() : base(typeof(ITimeServer)) { }
			public ITimeServer Server { get { return (ITimeServer)GetTransparentProxy(); } }
			/// <summary>
			/// Any method other than GetTime throws NotSupportedException; GetTime returns the
			/// decimal Time with no out arguments.
			/// </summary>
			public override IMessage Invoke(IMessage msg)
			{
				IMethodCallMessage call = (IMethodCallMessage)msg;
				if (call.MethodName != "GetTime")
					throw new NotSupportedException(call.MethodName);
				return new ReturnMessage(Time, null, 0, call.LogicalCallContext, call);
			}
		}

		public RawRecordingTests()
		{
			Directory.CreateDirectory(m_Dir);
		}

		public void Dispose()
		{
			Directory.Delete(m_Dir, true);
			// The default storage file lands in the working directory rather than in m_Dir, so it
			// is deleted there.
			File.Delete(Ident + FileByteClient.DefaultStorage);
			File.Delete(Ident + "startData.tmt");
		}

		static byte[] Bytes(int n, byte value)
		{
			byte[] b = new byte[n];
			for (int i = 0; i < n; i++)
				b[i] = value;
			return b;
		}

		[Fact]
		public void BlocksGoToTheOrgFileAndTheirTimeTagsToTheTmtFile()
		{
			Clock clock = new Clock();
			using (FileByteClient client = new FileByteClient(Ident, "COM1", clock.Server))
			{
				// Until a real file name is set, nothing is recorded.
				clock.Time = 1000m;
				client.SendOn(Bytes(10, 9));
				client.SetPathAndFileName(m_Dir, FileByteClient.DefaultStorage);
				client.SendOn(Bytes(10, 9));
				// DefaultStorage ignores the folder: the file appears in the working directory,
				// prefixed with the identifier.
				Assert.True(File.Exists(Ident + FileByteClient.DefaultStorage));

				client.SetPathAndFileName(m_Dir, "REF10010.org");
				// Switching to a real file name removes the default storage file.
				Assert.False(File.Exists(Ident + FileByteClient.DefaultStorage));
				clock.Time = 1261872000.12345m;
				// Time tags keep three decimals: 1261872000.12345 is written as 1261872000.123,
				// while a whole time is written with no decimals.
				client.SendOn(Bytes(100, 1));
				clock.Time = 1261872001m;
				client.SendOn(Bytes(50, 2));
				Assert.True(client.CurrentFileAccessible);
				Assert.Equal(m_Dir + "REF10010.org", client.CurrentFilePathAndName);

				// The next file gets its own header.
				client.SetPathAndFileName(m_Dir, "REF10020.org");
				client.SendOn(Bytes(7, 3));
			}

			byte[] org = File.ReadAllBytes(m_Dir + "REF10010.org");
			// The file holds 100 + 50 bytes, and the second block, of value 2, starts at offset
			// 100.
			Assert.Equal(150, org.Length);
			Assert.Equal(1, org[99]);
			Assert.Equal(2, org[100]);
			Assert.Equal(new[] {
				"#Header",
				"Version=0.02",
				"DataFile=REF10010.org",
				"ModuleIdentifier=" + Ident,
				"Interface=COM1",
				"TimeSystem=GPS",
				"#Column description: GPSTime[sec];FileOffset[bytes from start];Length[bytes]",
				"#Data",
				"1261872000.123;0;100",
				"1261872001;100;50" }, File.ReadAllLines(m_Dir + "REF10010.tmt"));

			// In the new file the offset starts again at 0, and the time is the last one set,
			// 1261872001.
			string[] second = File.ReadAllLines(m_Dir + "REF10020.tmt");
			Assert.Equal("DataFile=REF10020.org", second[2]);
			Assert.Equal("1261872001;0;7", second[second.Length - 1]);
			Assert.Equal(7, new FileInfo(m_Dir + "REF10020.org").Length);
		}

		[Fact]
		public void UnreachableFolderIsReportedOnceUntilAWriteSucceeds()
		{
			List<string> warnings = new List<string>();
			// The callback records the reason and the second parameter, which here holds the file
			// path.
			EventLogger.AddLoggerFirst(EventLogger.CreateEventLoggerCallback((p, s, src, g, r, t, gps) => warnings.Add(r + ":" + p[1])));
			Clock clock = new Clock();
			try
			{
				using (FileByteClient client = new FileByteClient(Ident, "COM1", clock.Server))
				{
					string missing = m_Dir + "missing" + Path.DirectorySeparatorChar;
					client.SetPathAndFileName(missing, "REF10010.org");
					client.SendOn(Bytes(5, 1));
					client.SendOn(Bytes(5, 1));
					Assert.False(client.CurrentFileAccessible);
					// Two failed writes give a single warning.
					Assert.Equal(new[] { "Raw_Storage_Module_AccessFileException:" + missing + "REF10010.org" }, warnings);

					client.SetPathAndFileName(m_Dir, "REF10010.org");
					client.SendOn(Bytes(5, 1));
					Assert.True(client.CurrentFileAccessible);

					client.SetPathAndFileName(missing, "REF10020.org");
					client.SendOn(Bytes(5, 1));
					// A successful write arms the warning again, so the next unreachable folder is
					// reported once more.
					Assert.Equal(2, warnings.Count);
				}
			}
			finally
			{
				EventLogger.RemoveLoggerFirst();
			}
		}
	}
}
