/*
 * Tests the property store that PropertyAdmin keeps in the registry. It covers typed values
 * written and read back through nested keys, listing and deleting sub-keys and values, a key
 * handle that stays usable while other handles to the same key change it, encrypted values, and
 * the hive that SetRootLocation picks for application settings. Each test instance gets its own
 * key name from a fresh GUID. Dispose removes what the tests may leave under the TDE root and
 * beside the app key x in both hives.
 */
using System;
using System.Linq;
using Brimeto.IS.Base.Properties;
using Microsoft.Win32;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// The property store (PropertyAdmin over Mono's registry), under key names unique to each test.
	/// </summary>
	public class PropertyStoreTests : IDisposable
	{
		/// <summary>
		/// xUnit creates one instance per test, so each test gets a fresh GUID and the tests do not
		/// see each other's keys.
		/// </summary>
		private readonly string m_Name = "base1-PropertyStoreTests-" + Guid.NewGuid().ToString("N");

		public void Dispose()
		{
			// false makes a missing key no error, since not every test creates one.
			Registry.LocalMachine.DeleteSubKeyTree(PropertyAdmin.TDERoot + PropertyAdmin.KeySeparator + m_Name, false);
			PropertyAdmin.SetRootLocation(true);
			// The app key x is opened in each hive only to learn the app root path; DeleteAppKey
			// then removes it along with the test's key.
			using (IPropertyKey app = PropertyAdmin.OpenApp("x"))
				DeleteAppKey(Registry.CurrentUser, app.Path);
			PropertyAdmin.SetRootLocation(false);
			using (IPropertyKey app = PropertyAdmin.OpenApp("x"))
				DeleteAppKey(Registry.LocalMachine, app.Path);
		}

		private void DeleteAppKey(RegistryKey hive, string xPath)
		{
			// xPath is "<hive>\<app root>\x": the test's key sits beside x.
			string appRoot = xPath.Substring(hive.Name.Length + 1, xPath.Length - hive.Name.Length - 3);
			hive.DeleteSubKeyTree(appRoot + "\\" + m_Name, false);
			hive.DeleteSubKeyTree(appRoot + "\\x", false);
		}

		[Fact]
		public void ValuesOfEachTypeComeBackFromANestedTdeKey()
		{
			// The long is written as ticks and comes back below as a string, which is parsed.
			long ticks = new DateTime(2000, 1, 1).Ticks;
			using (IPropertyKey key = PropertyAdmin.OpenTDE(m_Name + PropertyAdmin.KeySeparator + "Station" + PropertyAdmin.KeySeparator + "Receiver"))
			{
				Assert.True(key.Write("Int", 1843));
				key.Write("UShort", (ushort)65000);
				key.Write("Byte", (byte)200);
				key.Write("Short", (short)-1);
				key.Write("String", "Meta32");
				key.Write("Ticks", ticks);
				key.Write("Flag", true);
			}

			IPropertyKey root = PropertyAdmin.OpenTDE(m_Name);
			IPropertyKey station = root.Open("Station");
			IPropertyKey read = station.Open("Receiver");
			// Reading with an int default gives an int. The other reads pass an object default and
			// cast the result to the type that was written.
			Assert.Equal(1843, (int)read.Read("Int", 0));
			Assert.Equal((ushort)65000, (ushort)read.Read("UShort", (object)0));
			Assert.Equal((byte)200, (byte)read.Read("Byte", (object)0));
			Assert.Equal((short)-1, (short)read.Read("Short", (object)0));
			Assert.Equal("Meta32", (string)read.Read("String", string.Empty));
			Assert.Equal(ticks, long.Parse((string)read.Read("Ticks", "0")));
			// Reading with a bool default gives a bool.
			Assert.True(read.Read("Flag", false));
			// A missing value gives the default that was passed in.
			Assert.Equal("default", read.Read("Missing", "default"));
			Assert.True(read.Read("MissingFlag", true));
			read.Close();
			station.Close();
			root.Close();
		}

		[Fact]
		public void SubKeysAndValuesAreListedAndDeleted()
		{
			using (IPropertyKey key = PropertyAdmin.OpenTDE(m_Name))
			{
				// Mono's registry keeps key names in lower case (value names keep theirs).
				key.Open("a").Close();
				using (IPropertyKey b = key.Open("b"))
					b.Open("Inner").Close();
				key.Write("V1", 1);
				key.Write("V2", "two");

				// Names are compared after sorting, so the order in which they are listed does not
				// matter.
				Assert.Equal(new[] { "a", "b" }, key.GetSubKeyNames().OrderBy(n => n));
				Assert.Equal(new[] { "V1", "V2" }, key.GetValueNames().OrderBy(n => n));
				Assert.True(key.KeyExists("b"));

				// Delete removes b together with its Inner sub-key and returns true; a second
				// Delete returns false.
				Assert.True(key.Delete("b"));
				Assert.False(key.KeyExists("b"));
				Assert.False(key.Delete("b"));
				key.DeleteValue("V1");
				// DeleteValue on a value that is already gone does not throw.
				key.DeleteValue("V1");
				Assert.Equal(new[] { "V2" }, key.GetValueNames());
				Assert.Equal(new[] { "a" }, key.GetSubKeyNames());
			}
		}

		[Fact]
		public void KeyStaysUsableWhileAnotherKeyOfTheSameNameIsOpenedClosedAndItsSubKeyDeleted()
		{
			// The watchdog walks its processes key while adding a process through a second one.
			using (IPropertyKey walking = PropertyAdmin.OpenTDE(m_Name + PropertyAdmin.KeySeparator + "Processes"))
			{
				using (IPropertyKey root = PropertyAdmin.OpenTDE(m_Name))
				using (IPropertyKey adding = root.Open("Processes"))
				{
					adding.Open("p1").Close();
					adding.Open("p2").Close();
				}
				Assert.Equal(new[] { "p1", "p2" }, walking.GetSubKeyNames().OrderBy(n => n));

				IPropertyKey p1 = walking.Open("p1");
				using (IPropertyKey other = PropertyAdmin.OpenTDE(m_Name + PropertyAdmin.KeySeparator + "Processes"))
					Assert.True(other.Delete("p1"));
				p1.Close();
				// Opening p1 again through walking recreates it, and the write lands there.
				using (IPropertyKey again = walking.Open("p1"))
					again.Write("FileName", "/bin/sleep");
				Assert.Equal("/bin/sleep", walking.Open("p1").Read("FileName", string.Empty));
			}
		}

		[Fact]
		public void EncryptedValueComesBackAndIsStoredUnreadable()
		{
			using (IPropertyKey key = PropertyAdmin.OpenTDE(m_Name))
			{
				Assert.True(key.WriteEncrypted("_05Password", "s3cret"));

				string[] names = key.GetValueNames();
				// The key then holds a single value whose name is not the plain name and whose
				// content does not contain the plain text.
				Assert.Single(names);
				Assert.DoesNotContain("_05Password", names);
				Assert.DoesNotContain("s3cret", (string)key.Read(names[0], string.Empty));

				Assert.Equal("s3cret", key.ReadEncrypted("_05Password", null));
				// A missing encrypted value gives the default.
				Assert.Equal("none", key.ReadEncrypted("_04Username", "none"));
			}
		}

		[Fact]
		public void AppSettingsGoToTheHiveChosenBySetRootLocation()
		{
			// true puts app settings under HKEY_CURRENT_USER, and false under HKEY_LOCAL_MACHINE.
			PropertyAdmin.SetRootLocation(true);
			using (IPropertyKey user = PropertyAdmin.OpenApp(m_Name))
			{
				Assert.StartsWith("HKEY_CURRENT_USER", user.Path);
				user.Write("Where", "user");
			}
			PropertyAdmin.SetRootLocation(false);
			using (IPropertyKey machine = PropertyAdmin.OpenApp(m_Name))
			{
				Assert.StartsWith("HKEY_LOCAL_MACHINE", machine.Path);
				// A value written in the user hive is not seen from the machine hive.
				Assert.Equal("none", machine.Read("Where", "none"));
			}
		}
	}
}
