using System.Drawing;
using Brimeto.IS.GlobalStringTables;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// The string-table job through 002's AssemblyContext, with the 003 plug-in that it loads
	/// from the output folder.
	/// </summary>
	public class StringTableTests
	{
		[Fact]
		public void StringsAndProductResources()
		{
			// A string and a formatted string for a group and key.
			Assert.Equal("Value must be within the range of", AssemblyContext.GetResourceString("Validation", "ValidationFailed_NotWithinRange"));
			Assert.Equal("StationID: 12", AssemblyContext.GetFormattedResourceString("Validation", "StationID_Display", new string[] { "12" }));
			// A key another group lacks comes from Framework; a key no table has gives the missing text.
			Assert.Equal("EventLogger ignoring exception: {0}", AssemblyContext.GetResourceString("Validation", "EventLogger_Exception_Continue"));
			Assert.Equal("String resource NoSuchKey missing from Brimeto.IS.GlobalStringTables.Tools", AssemblyContext.GetResourceString("Tools", "NoSuchKey"));

			// Product strings and icons come from the plug-in (its icon is 32x32), what it lacks
			// from 002's Product table (16x16 icons).
			Assert.Equal("Brimeto Service Administrator", AssemblyContext.GetProductString("ProductName"));
			Assert.Equal("TSA", AssemblyContext.GetResourceString("Product", "ProductNameAbr"));
			Assert.Equal("GR8", AssemblyContext.GetProductString("ProductDonglePrefix"));
			Icon icon = AssemblyContext.GetProductIcon("ProductIcon");
			Assert.Equal(32, icon.Width);
			Assert.Equal(16, AssemblyContext.GetProductIcon("TDEIcon").Width);
			Assert.Equal(16, AssemblyContext.GetProductImage("NoSuchImage").Width);
		}
	}
}
