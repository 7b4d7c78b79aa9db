using System.IO;
using Brimeto.IS.Base;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// INI files through IniFileReader (kernel32's profile functions; under Mono the
	/// stand-in libkernel32.so of stubs/kernel32).
	/// </summary>
	public class IniFileTests
	{
		[Fact]
		public void ValuesWrittenAreReadBackBySectionAndKey()
		{
			string path = Path.Combine(Path.GetTempPath(), "geo-inifile-" + System.Guid.NewGuid().ToString("N") + ".ini");
			try
			{
				Assert.Equal("", IniFileReader.IniReadValue("Receiver", "Port", path));   // no file yet

				IniFileReader.IniWriteValue("Receiver", "Port", "COM1", path);
				IniFileReader.IniWriteValue("Receiver", "Baud", "9600", path);
				IniFileReader.IniWriteValue("Network", "Port", "5017", path);
				IniFileReader.IniWriteValue("receiver", "port", "COM2", path);      // names ignore case

				Assert.Equal("COM2", IniFileReader.IniReadValue("Receiver", "Port", path));
				Assert.Equal("9600", IniFileReader.IniReadValue("RECEIVER", "baud", path));
				Assert.Equal("5017", IniFileReader.IniReadValue("Network", "Port", path));
				Assert.Equal("", IniFileReader.IniReadValue("Network", "Baud", path));

				// Values longer than the 255 character buffer are cut.
				IniFileReader.IniWriteValue("Long", "Value", new string('x', 300), path);
				Assert.Equal(254, IniFileReader.IniReadValue("Long", "Value", path).Length);
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
