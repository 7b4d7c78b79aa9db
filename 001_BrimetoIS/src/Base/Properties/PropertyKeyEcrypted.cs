namespace Brimeto.IS.Base.Properties
{
	using System;
	using System.Collections;
	using System.IO;
	using System.Security.Cryptography;
	using System.Text;

	///	<summary>
	///	Base of the property keys: the members every key implements, and the encryption of values
	///	(and of their names) that WriteEncrypted and ReadEncrypted use.
	///	</summary>
	public abstract class PropertyKeyEcrypted : IPropertyKey
	{
		#region Constants
		///	<summary>
		///	Password of the encrypted property values.
		///	</summary>
		protected const string CRYPTPASSWORD = "Brimeto.IS.Base.Properties.PropertyKey";

		/// <summary>
		/// Fixed salt of the key derivation; with it, equal text and password always give equal
		/// cipher text, so encrypted value names can be looked up again.
		/// </summary>
		private static readonly byte[] s_Salt = Encoding.ASCII.GetBytes("Brimeto.IS");
		#endregion

		#region Abstract Members
		///	<summary>
		///	Gets the name of the current path.
		///	</summary>
		public abstract string Path { get; }
		///	<summary>
		///	Closes the property key.
		///	</summary>
		public abstract void Close ();
		///	<summary>
		///	Deletes the named sub key.
		///	</summary>
		public abstract bool Delete (string keyName);
		///	<summary>
		///	Deletes the named value.
		///	</summary>
		public abstract void DeleteValue (string valueName);
		///	<summary>
		///	Opens the sub key specified by the key name.
		///	</summary>
		public abstract IPropertyKey Open (string keyName);
		///	<summary>
		///	Stores a value.
		///	</summary>
		public abstract bool Write (string keyName, object obj);
		///	<summary>
		///	Stores a Boolean value.
		///	</summary>
		public abstract bool Write (string keyName, bool obj);
		///	<summary>
		///	Reads a value; the default is returned when there is none.
		///	</summary>
		public abstract object Read (string keyName, object defaultValue);
		///	<summary>
		///	Reads a Boolean value; the default is returned when there is none.
		///	</summary>
		public abstract bool Read (string keyName, bool defaultValue);
		///	<summary>
		///	Writes all changes to the store.
		///	</summary>
		public abstract void Flush ();
		///	<summary>
		///	Returns the 8-char hex names of the keys underneath the current key.
		///	</summary>
		public abstract ArrayList GetIdent ();
		///	<summary>
		///	Determines if the sub key exists.
		///	</summary>
		public abstract bool KeyExists (string keyName);
		///	<summary>
		///	Returns the names of the values of the current key.
		///	</summary>
		public abstract string[] GetValueNames ();
		///	<summary>
		///	Returns the names of the sub keys of the current key.
		///	</summary>
		public abstract string[] GetSubKeyNames ();
		#endregion

		#region Encrypted Values
		///	<summary>
		///	Stores a value encrypted under its encrypted name.
		///	</summary>
		///	<param name="keyName">The name of the value to store.</param>
		///	<param name="obj">The value that gets encrypted.</param>
		///	<returns>True if successfully stored, false if not.</returns>
		public virtual bool WriteEncrypted (string keyName, object obj)
		{
			string lCryptKeyName = EncryptMessage (keyName, CRYPTPASSWORD);
			string lCryptKeyValue = EncryptMessage (obj.ToString (), CRYPTPASSWORD);

			return Write (lCryptKeyName, (object)lCryptKeyValue);
		}
		///	<summary>
		///	Reads a value stored by WriteEncrypted.
		///	</summary>
		///	<param name="keyName">The plain name of the value.</param>
		///	<param name="defaultValue">The value to return if the value isn't found.</param>
		///	<returns>The decrypted value if found; otherwise, the default value.</returns>
		public virtual object ReadEncrypted (string keyName, object defaultValue)
		{
			string lCryptKeyName = EncryptMessage (keyName, CRYPTPASSWORD);

			object found = Read (lCryptKeyName, defaultValue);
			if (found != defaultValue)
				return DecryptMessage (found.ToString (), CRYPTPASSWORD);
			else
				return defaultValue;
		}
		///	<summary>
		///	Encrypts a text with AES; the key and IV derive from the password alone, so the same
		///	text gives the same result every time.
		///	</summary>
		///	<param name="text">The plain text.</param>
		///	<param name="password">The password.</param>
		///	<returns>The cipher text in Base64.</returns>
		public static string EncryptMessage (string text, string password)
		{
			using (Aes aes = CreateAes (password))
			using (ICryptoTransform encryptor = aes.CreateEncryptor ())
			{
				byte[] plain = Encoding.UTF8.GetBytes (text);
				byte[] cipher = encryptor.TransformFinalBlock (plain, 0, plain.Length);
				return Convert.ToBase64String (cipher);
			}
		}
		///	<summary>
		///	Decrypts a text encrypted by EncryptMessage with the same password.
		///	</summary>
		///	<param name="text">The cipher text in Base64.</param>
		///	<param name="password">The password.</param>
		///	<returns>The plain text.</returns>
		public static string DecryptMessage (string text, string password)
		{
			using (Aes aes = CreateAes (password))
			using (ICryptoTransform decryptor = aes.CreateDecryptor ())
			{
				byte[] cipher = Convert.FromBase64String (text);
				byte[] plain = decryptor.TransformFinalBlock (cipher, 0, cipher.Length);
				return Encoding.UTF8.GetString (plain);
			}
		}
		/// <summary>
		/// Creates the AES algorithm with key and IV derived from the password.
		/// </summary>
		private static Aes CreateAes (string password)
		{
			Aes aes = Aes.Create ();
			using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes (password, s_Salt, 1000))
			{
				aes.Key = derive.GetBytes (32);
				aes.IV = derive.GetBytes (16);
			}
			return aes;
		}
		#endregion

		#region IDisposable
		///	<summary>
		///	Closes the key.
		///	</summary>
		public void Dispose ()
		{
			Close ();
		}
		#endregion
	}
}
