namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Represents the integrity state of a stored file.
	/// </summary>
	public enum StorageIntegrityStatus
	{
		/// <summary>
		/// The member name is spelled as shown; renaming it changes how it appears wherever the
		/// name is written out.
		/// </summary>
		ORINGINALFILE,
		SIYFILE,
		ORIGINALFILEBUTCHECKED,
		UNDEFINED
	}
}
