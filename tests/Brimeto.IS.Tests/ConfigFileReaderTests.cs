/*
 * Tests that ConfigFileReader.ReadValueFromNode reads values out of an XML config file in three
 * cases. A value is read from an add element's value attribute matched by key, or from an
 * attribute named by the key itself. An absent key gives an empty string, and truncated XML makes
 * the call throw XmlException. Each test writes its own temporary file, which is deleted when
 * xUnit disposes the class instance after the test.
 */
using System;
using System.IO;
using System.Xml;
using Brimeto.IS.Base.XMLHandling;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// ConfigFileReader.ReadValueFromNode on appSettings files as the service and the UI read them.
	/// </summary>
	public class ConfigFileReaderTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for every test, so each test gets its own GUID-named file
		/// and parallel tests never share one.
		/// </summary>
		private readonly string m_File = Path.Combine(Path.GetTempPath(), "base1-" + Guid.NewGuid().ToString("N") + ".config");

		public void Dispose()
		{
			// The file is written by every test, so it exists by the time of the delete.
			File.Delete(m_File);
		}

		[Theory]
		[InlineData("TSAServicePort", "19000")]
		[InlineData("TSAServiceUri", "TSAService")]
		[InlineData("DBServerURI", "")]
		public void ReadsTheValueOfAnAppSettingsKey(string key, string expected)
		{
			File.WriteAllText(m_File,
				"<?xml version=\"1.0\" encoding=\"utf-8\"?>\n" +
				"<configuration>\n" +
				"\t<appSettings>\n" +
				"\t\t<!-- the service's TcpChannel -->\n" +
				"\t\t<add key=\"TSAServicePort\" value=\"19000\" />\n" +
				"\t\t<add key=\"TSAServiceUri\" value=\"TSAService\" />\n" +
				"\t</appSettings>\n" +
				"</configuration>\n");

			// DBServerURI is not in the file, so the reader is expected to return an empty string,
			// not null and not an exception.
			Assert.Equal(expected, new ConfigFileReader().ReadValueFromNode(m_File, "appSettings", key));
		}

		[Fact]
		public void ReadsAnAttributeNamedByTheKeyAndThrowsOnBrokenXml()
		{
			File.WriteAllText(m_File, "<configuration><appSettings><server TSAServicePort=\"19001\" /></appSettings></configuration>");
			// Here there is no add element, and the key names an attribute on a child of
			// appSettings directly.
			Assert.Equal("19001", new ConfigFileReader().ReadValueFromNode(m_File, "appSettings", "TSAServicePort"));

			File.WriteAllText(m_File, "<configuration><appSettings>");
			Assert.Throws<XmlException>(() => new ConfigFileReader().ReadValueFromNode(m_File, "appSettings", "TSAServicePort"));
		}
	}
}
