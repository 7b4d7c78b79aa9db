namespace Brimeto.IS.Base.Properties
{
	using System;
	using System.Collections;

	///	<summary>
	///	Handles property values from XML files.
	///	</summary>
	public sealed class PropertyKeyXML : PropertyKeyEcrypted
	{
		#region Constructors
		///	<summary>
		///	Returns an XML-file-based property key.
		///	</summary>
		///	<param name="keyName">The path to the XML document on the local machine.</param>
		public PropertyKeyXML (string keyName)
		{
			// Every construction throws, so no instance ever exists and none of the members below
			// can run on a real object.
			throw new NotImplementedException ("XML property keys aren't yet implemented.");
		}
		/// <summary>
		/// The body is empty, so finalization has nothing to release.
		/// </summary>
		~PropertyKeyXML ()
		{
		}
		#endregion
		#region Function Implementations
		///	<summary>
		///	Gets the name of the current path.
		///	</summary>
		public override string Path
		{
			get
			{
				return null;
			}
		}
		///	<summary>
		///	Closes the value and the property key.
		///	</summary>
		public override void Close ()
		{
		}
		///	<summary>
		///	Deletes the named key.
		///	</summary>
		///	<param name="keyName">Name of the value being deleted.</param>
		///	<returns>True if the value was successfully deleted; otherwise, returns false.</returns>
		public override bool Delete (string keyName)
		{
			return false;
		}
		///	<summary>
		///	Deletes the named value.
		///	</summary>
		///	<param name="valueName">Name of the value being deleted.</param>
		public override void DeleteValue (string valueName)
		{
		}
		#endregion
		#region Protected Function Implementations
		///	<summary>
		///	Opens the key specified by the key name.
		///	</summary>
		///	<param name="keyName">The name of the key being open, including a backslash if it is beneath the root.</param>
		///	<returns>Always null.</returns>
		public override IPropertyKey Open (string keyName)
		{
			// Callers must check for null before using the result.
			return null;
		}
		///	<summary>
		///	Stores a value in the XML file.
		///	</summary>
		///	<param name="keyName">The name of the value being stored.</param>
		///	<param name="obj">The value being stored.</param>
		///	<returns>False always.</returns>
		public override bool Write (string keyName, object obj)
		{
			return false;
		}
		///	<summary>
		///	Stores the Boolean value in the XML file.
		///	</summary>
		///	<param name="keyName">The name of the value being stored.</param>
		///	<param name="obj">The value being stored.</param>
		///	<returns>False always.</returns>
		public override bool Write (string keyName, bool obj)
		{
			return false;
		}
		///	<summary>
		///	Stores a self-encrypted value in the XML file that is decrypted at run time.
		///	</summary>
		///	<param name="keyName">The name of the value to store.</param>
		///	<param name="obj">The value that gets encrypted.</param>
		///	<returns>True if successfully stored, false if not.</returns>
		public override bool WriteEncrypted (string keyName, object obj)
		{
			// Both the name and the value are stored encrypted, so lookups by the plain name
			// cannot find them.
			string lCryptKeyName = EncryptMessage (keyName, CRYPTPASSWORD);
			// A null obj throws here, before anything is written.
			string lCryptKeyValue = EncryptMessage (obj.ToString (), CRYPTPASSWORD);

			// Because Write always returns false, this method always returns false too.
			return Write (lCryptKeyName, (object)lCryptKeyValue);
		}
		///	<summary>
		///	Reads the specified value.
		///	</summary>
		///	<param name="keyName">The name of the value to read.</param>
		///	<param name="defaultValue">The default value if the key is not found.</param>
		///	<returns>Always null.</returns>
		public override object Read (string keyName, object defaultValue)
		{
			// This returns null even when a non-null default is given.
			return null;
		}
		/// <summary>
		///	Reads a Boolean value from the XML file.
		///	</summary>
		///	<param name="keyName">Name of the value being read.</param>
		///	<param name="defaultValue">The default value if the key is not found.</param>
		/// <returns>True if the key and value are found, otherwise false.</returns>
		public override bool Read (string keyName, bool defaultValue)
		{
			// This returns false whatever defaultValue is, so a default of true is never honored.
			return false;
		}
		/// <summary>
		///	Reads an encrypted property.
		///	</summary>
		///	<param name="keyName">The name of the property to encrypt.</param>
		///	<param name="defaultValue">The value to return if the property isn't found.</param>
		///	<returns>The decrypted value if the property is found; otherwise, the default value.</returns>
		public override object ReadEncrypted (string keyName, object defaultValue)
		{
			// The name must be encrypted exactly as WriteEncrypted does, with the same password,
			// or the stored entry is never matched.
			string lCryptKeyName = EncryptMessage (keyName, CRYPTPASSWORD);

			object found = Read (lCryptKeyName, defaultValue);
			// This compares references, not contents. A stored value that equals defaultValue but
			// is a different instance counts as found and gets decrypted.
			if (found != defaultValue)
				return DecryptMessage (found.ToString (), CRYPTPASSWORD);
			else	// Default value not found
				return defaultValue;
		}
		/// <summary>
		///	Writes all changes to disk.
		///	</summary>
		public override void Flush ()
		{
		}
		///	<summary>
		///	Returns a list (ArrayList) of 8-char hex strings identifying all of the property keys underneath the current key.
		///	</summary>
		///	<returns>Always null.</returns>
		public override System.Collections.ArrayList GetIdent ()
		{
			// Callers must treat null as no keys, not as an empty list.
			return null;
		}
		///	<summary>
		///	Determines if the key exists in the XML file.
		///	</summary>
		///	<param name="keyName">The key name to check for.</param>
		///	<returns>True if the key was found, false if not.</returns>
		public override bool KeyExists (string keyName)
		{
			return false;
		}
		/// <summary>
		///	Returns an array of all the value names associated with the current key.
		/// </summary>
		/// <returns>Always null.</returns>
		public override string[] GetValueNames ()
		{
			return null;
		}
		/// <summary>
		/// Retrieves the subkey names, if any, of the named subKey.
		/// </summary>
		/// <returns>Always null.</returns>
		public override string[] GetSubKeyNames ()
		{
			return null;
		}
		#endregion
	}
}
