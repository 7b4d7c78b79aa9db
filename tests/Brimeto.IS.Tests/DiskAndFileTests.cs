/*
 * Checks three things: disk space queries, file-name filters, and file-size formatting. The filter
 * test writes the default filter list to a uniquely named key in the property store and reads it
 * back through a second open. It deletes the key tree in finally so nothing stays in the registry.
 * The other tests are table-driven calls on static helpers and hold no state.
 */
using System;
using System.IO;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.Storage;
using Microsoft.Win32;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// Disk space (DiskManager), file filters (FileFilter, FileFilterList kept in the
	/// store) and file-size formatting (FileSizeConversion).
	/// </summary>
	public class DiskAndFileTests
	{
		[Fact]
		public void DiskSpaceOfTheDriveHoldingAPath()
		{
			string path = Path.GetTempPath();
			ulong total = DiskManager.GetTotalDiskSpace(path);
			ulong free = DiskManager.GetFreeDiskSpace(path);
			Assert.True(total > 0);
			Assert.InRange(free, 1UL, total);
			// A bare drive letter without a colon or separator is rejected with
			// ArgumentOutOfRangeException rather than resolved to a drive.
			Assert.Throws<ArgumentOutOfRangeException>(() => DiskManager.GetFreeDiskSpace("C"));
		}

		[Fact]
		public void DefaultFiltersAreKeptInTheStoreAndMatchRecordedFiles()
		{
			string name = "geo2-FileFilters-" + Guid.NewGuid().ToString("N");
			try
			{
				using (IPropertyKey key = PropertyAdmin.OpenTDE(name))
				{
					// Nothing stored: all files.
					FileFilterList all = FileFilterList.Read(key);
					// Reading from a new, empty key yields the single ALL filter, so an
					// unconfigured store lets every file through.
					Assert.Equal(1, all.Count);
					Assert.Equal(FileFilter.ALL, all[0]);
					Assert.True(all.Matches("anything.x"));

					FileFilter.DefaultFileFilters.Write(key);
				}
				FileFilterList back;
				// The key is opened a second time to prove the list was persisted in the store,
				// not just held in the first key object.
				using (IPropertyKey key = PropertyAdmin.OpenTDE(name))
					back = FileFilterList.Read(key);
				Assert.Equal(FileFilter.DefaultFileFilters, back);
				Assert.Equal(15, back.Count);
				Assert.True(back.Matches(@"D:\data\station\r0011230.org"));
				Assert.True(back.Matches("r0011230.20o"));
				Assert.True(back.Matches("igs20001.sp3"));
				// Both the extension's length and its last letter count: .20o matches, while .20x
				// and .200o do not.
				Assert.False(back.Matches("r0011230.20x"));
				Assert.False(back.Matches("r0011230.200o"));
				Assert.False(back.Matches("archive.z"));     // filters are case-sensitive
				// An empty list built in code matches nothing, unlike a list read from an empty
				// store, which holds ALL.
				Assert.False(new FileFilterList().Matches("r0011230.org"));
			}
			finally
			{
				// The false argument keeps DeleteSubKeyTree from throwing if the test failed
				// before the key was created.
				Registry.LocalMachine.DeleteSubKeyTree(PropertyAdmin.TDERoot + PropertyAdmin.KeySeparator + name, false);
			}
		}

		[Theory]
		[InlineData("*.org", "x.org", true)]
		[InlineData("*.org", "xorg", false)]        // '.' is literal
		[InlineData("r?.t01", "r1.t01", true)]
		[InlineData("r?.t01", "r.t01", false)]      // '?' is exactly one character
		[InlineData("a+b(1).[x]", "a+b(1).[x]", true)]
		[InlineData("a+b(1).[x]", "aab1.x", false)]
		[InlineData("*", "na*me", false)]           // wildcards do not stand for '*'
		public void WildcardsAndLiteralCharacters(string filter, string fileName, bool matches)
		{
			Assert.Equal(matches, FileFilter.Parse(filter).Matches(fileName));
		}

		[Theory]
		[InlineData("*.org; *.tmt", 2)]
		[InlineData("*.org;*.tmt", 1)]              // only "; " separates
		[InlineData("C:*.org; *.tmt; a|b", 1)]       // invalid entries are dropped
		public void FilterListSplitsAndDropsInvalidEntries(string text, int count)
		{
			// In the third case the entries with a drive prefix and with a pipe are dropped,
			// leaving only *.tmt.
			Assert.Equal(count, new FileFilterList(text).Count);
		}

		[Theory]
		[InlineData("*.org", true, "*.org")]
		[InlineData("", false, "")]
		[InlineData(@"c:\data/<x>|*.org", false, "cdatax*.org")]
		public void SyntaxCheckAndCorrection(string text, bool valid, string corrected)
		{
			Assert.Equal(valid, FileFilter.Parse(text) != null);
			// MakeCorrect strips the characters a filter may not hold: from c:\data/<x>|*.org the
			// colon, both slashes, the angle brackets and the pipe go, leaving cdatax*.org.
			Assert.Equal(corrected, FileFilter.MakeCorrect(text));
		}

		[Theory]
		[InlineData(1023L, 3, "1023 Bytes")]
		[InlineData(1024L, 3, "1.000 KB")]
		[InlineData(1536L, 0, "2.000 KB")]
		[InlineData(18874368L, 3, "18.000 MB")]
		[InlineData(5368709120L, 3, "5.000 GB")]
		[InlineData(1649267441664L, 1, "1.500 TB")]
		[InlineData(1125899906842624L, 3, "1.000 PB")]
		[InlineData(long.MaxValue, 3, "8.000 EB")]
		public void SizeIsFormattedInTheLargestUnit(long bytes, int rounding, string text)
		{
			// Rounding is the number of decimals the value is rounded to, yet the text always
			// shows three: 1536 bytes is 1.5 KB, printed as 2.000 with rounding 0, and
			// 1649267441664 bytes is 1.5 TB, printed as 1.500 with rounding 1. Values under 1024
			// stay in Bytes without decimals, and long.MaxValue rounds up to 8.000 EB.
			Assert.Equal(text, FileSizeConversion.FormatSize(bytes, rounding));
		}
	}
}
