namespace Brimeto.IS.Base.Properties
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using Microsoft.Win32;

	///	<summary>
	///	Property key of the registry. Values keep the type they are written with: int as DWORD,
	///	string as string, byte, short and ushort as binary values tagged with their type; any
	///	other value (for example ticks as long) is stored as its text, as the registry itself
	///	stores it, and is read back as string.
	///	</summary>
	public sealed class PropertyKeyBrimeto : PropertyKeyEcrypted
	{
		#region Fields
		/// <summary>
		/// The registry keys open in this process, by full name. Mono's registry lets a RegistryKey
		/// share its handle with every other RegistryKey of the same key in the process, so closing
		/// one would cut off the others (e.g. the watchdog's processes key while it adds a process
		/// through a second one); therefore all property keys of one registry key share one
		/// RegistryKey, closed with the last of them.
		/// </summary>
		private static readonly Dictionary<string, SharedKey> s_OpenKeys = new Dictionary<string, SharedKey> (StringComparer.OrdinalIgnoreCase);
		/// <summary>
		/// An open registry key and the number of open property keys using it.
		/// </summary>
		private sealed class SharedKey
		{
			public RegistryKey Key;
			public string Name;
			public int Users;
		}
		/// <summary>
		/// The shared registry key; null once closed.
		/// </summary>
		private SharedKey m_Shared;
		/// <summary>
		/// The open registry key; null once closed.
		/// </summary>
		private RegistryKey m_Key;
		/// <summary>
		/// Full name of the key, kept after Close.
		/// </summary>
		private readonly string m_Path;
		#endregion

		#region Constructors
		///	<summary>
		///	Returns a property key over a shared open registry key.
		///	</summary>
		private PropertyKeyBrimeto (SharedKey shared)
		{
			m_Shared = shared;
			m_Key = shared.Key;
			m_Path = shared.Key.Name;
		}
		///	<summary>
		///	Opens a sub key of a registry key, creating it when it is missing.
		///	</summary>
		///	<param name="parent">The open registry key (or hive) the path starts at.</param>
		///	<param name="keyName">The path below parent; may hold several levels.</param>
		///	<returns>The opened key.</returns>
		internal static PropertyKeyBrimeto Open (RegistryKey parent, string keyName)
		{
			string name = parent.Name + @"\" + keyName;
			lock (s_OpenKeys)
			{
				SharedKey shared;
				if (!s_OpenKeys.TryGetValue (name, out shared))
				{
					shared = new SharedKey ();
					shared.Key = parent.CreateSubKey (keyName);
					shared.Name = name;
					s_OpenKeys.Add (name, shared);
				}
				shared.Users++;
				return new PropertyKeyBrimeto (shared);
			}
		}
		#endregion

		#region Function Implementations
		///	<summary>
		///	Gets the full name of the registry key.
		///	</summary>
		public override string Path
		{
			get
			{
				return m_Path;
			}
		}
		///	<summary>
		///	Closes the property key; the registry key is closed, and its changes written to the
		///	store, with the last property key using it.
		///	</summary>
		public override void Close ()
		{
			lock (s_OpenKeys)
			{
				if (m_Shared != null)
				{
					if (--m_Shared.Users == 0)
					{
						SharedKey open;
						if (s_OpenKeys.TryGetValue (m_Shared.Name, out open) && open == m_Shared)
							s_OpenKeys.Remove (m_Shared.Name);
						m_Shared.Key.Close ();
					}
					m_Shared = null;
					m_Key = null;
				}
			}
		}
		///	<summary>
		///	Deletes the named sub key with all its sub keys.
		///	</summary>
		///	<param name="keyName">Name of the sub key being deleted.</param>
		///	<returns>True if the key existed and was deleted; otherwise false.</returns>
		public override bool Delete (string keyName)
		{
			if (!KeyExists (keyName))
				return false;
			m_Key.DeleteSubKeyTree (keyName);
			// Registry keys open on the deleted keys are gone with them: later opens make new ones.
			string name = m_Shared.Name + @"\" + keyName;
			lock (s_OpenKeys)
			{
				List<string> deleted = new List<string> ();
				foreach (string open in s_OpenKeys.Keys)
				{
					if (string.Equals (open, name, StringComparison.OrdinalIgnoreCase) || open.StartsWith (name + @"\", StringComparison.OrdinalIgnoreCase))
						deleted.Add (open);
				}
				foreach (string open in deleted)
					s_OpenKeys.Remove (open);
			}
			return true;
		}
		///	<summary>
		///	Deletes the named value; a missing value is ignored.
		///	</summary>
		///	<param name="valueName">Name of the value being deleted.</param>
		public override void DeleteValue (string valueName)
		{
			m_Key.DeleteValue (valueName, false);
		}
		///	<summary>
		///	Opens the sub key, creating it when it is missing.
		///	</summary>
		///	<param name="keyName">The name of the sub key; may hold several levels.</param>
		///	<returns>The opened key.</returns>
		public override IPropertyKey Open (string keyName)
		{
			return Open (m_Key, keyName);
		}
		///	<summary>
		///	Stores a value.
		///	</summary>
		///	<param name="keyName">The name of the value being stored.</param>
		///	<param name="obj">The value being stored.</param>
		///	<returns>True if the value was stored; false for a null value.</returns>
		public override bool Write (string keyName, object obj)
		{
			if (obj == null)
				return false;
			switch (Type.GetTypeCode (obj.GetType ()))
			{
				case TypeCode.Int32:
					m_Key.SetValue (keyName, obj, RegistryValueKind.DWord);
					break;
				case TypeCode.Byte:
					m_Key.SetValue (keyName, new byte[] { (byte)TypeCode.Byte, (byte)obj }, RegistryValueKind.Binary);
					break;
				case TypeCode.Int16:
					m_Key.SetValue (keyName, Tagged (TypeCode.Int16, BitConverter.GetBytes ((short)obj)), RegistryValueKind.Binary);
					break;
				case TypeCode.UInt16:
					m_Key.SetValue (keyName, Tagged (TypeCode.UInt16, BitConverter.GetBytes ((ushort)obj)), RegistryValueKind.Binary);
					break;
				default:
					if (obj is string[])
						m_Key.SetValue (keyName, obj, RegistryValueKind.MultiString);
					else
						m_Key.SetValue (keyName, obj.ToString (), RegistryValueKind.String);
					break;
			}
			return true;
		}
		///	<summary>
		///	Stores a Boolean value as DWORD 1 or 0.
		///	</summary>
		///	<param name="keyName">The name of the value being stored.</param>
		///	<param name="obj">The value being stored.</param>
		///	<returns>True always.</returns>
		public override bool Write (string keyName, bool obj)
		{
			m_Key.SetValue (keyName, obj ? 1 : 0, RegistryValueKind.DWord);
			return true;
		}
		///	<summary>
		///	Reads the value with the type it was written with.
		///	</summary>
		///	<param name="keyName">The name of the value to read.</param>
		///	<param name="defaultValue">The value returned when the value is missing.</param>
		///	<returns>The stored value, or the default.</returns>
		public override object Read (string keyName, object defaultValue)
		{
			object value = m_Key.GetValue (keyName);
			if (value == null)
				return defaultValue;
			byte[] binary = value as byte[];
			if (binary != null && binary.Length > 0)
			{
				switch ((TypeCode)binary[0])
				{
					case TypeCode.Byte:
						return binary[1];
					case TypeCode.Int16:
						return BitConverter.ToInt16 (binary, 1);
					case TypeCode.UInt16:
						return BitConverter.ToUInt16 (binary, 1);
				}
			}
			return value;
		}
		/// <summary>
		///	Reads a Boolean value.
		///	</summary>
		///	<param name="keyName">Name of the value being read.</param>
		///	<param name="defaultValue">The value returned when the value is missing.</param>
		/// <returns>The stored value, or the default.</returns>
		public override bool Read (string keyName, bool defaultValue)
		{
			object value = m_Key.GetValue (keyName);
			if (value == null)
				return defaultValue;
			return Convert.ToBoolean (value, CultureInfo.InvariantCulture);
		}
		/// <summary>
		///	Writes all changes to the store.
		///	</summary>
		public override void Flush ()
		{
			m_Key.Flush ();
		}
		///	<summary>
		///	Returns the names of the sub keys that are 8-char hex strings.
		///	</summary>
		public override ArrayList GetIdent ()
		{
			ArrayList idents = new ArrayList ();
			foreach (string name in m_Key.GetSubKeyNames ())
			{
				int ident;
				if (name.Length == 8 && int.TryParse (name, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out ident))
					idents.Add (name);
			}
			return idents;
		}
		///	<summary>
		///	Determines if the sub key exists.
		///	</summary>
		public override bool KeyExists (string keyName)
		{
			using (RegistryKey sub = m_Key.OpenSubKey (keyName))
			{
				return sub != null;
			}
		}
		/// <summary>
		///	Returns the names of the values of this key.
		/// </summary>
		public override string[] GetValueNames ()
		{
			return m_Key.GetValueNames ();
		}
		/// <summary>
		/// Returns the names of the sub keys of this key.
		/// </summary>
		public override string[] GetSubKeyNames ()
		{
			return m_Key.GetSubKeyNames ();
		}
		/// <summary>
		/// Returns the bytes of a value behind the byte of its type.
		/// </summary>
		private static byte[] Tagged (TypeCode type, byte[] bytes)
		{
			byte[] tagged = new byte[bytes.Length + 1];
			tagged[0] = (byte)type;
			bytes.CopyTo (tagged, 1);
			return tagged;
		}
		#endregion
	}
}
