namespace Brimeto.IS.Reporting
{
	/// <summary>
	/// Specifies the list of available report formats.
	/// </summary>
	public enum FormatTypes
	{
		/// <summary>
		/// Comma seperated values.
		/// </summary>
		CSV,
		/// <summary>
		/// Extensible markup language.
		/// </summary>
		XML, 
		/// <summary>
		/// Hyper text 
		/// </summary>
		HTML, 
		/// <summary>
		/// ExtensibleStylesheetLanguage(XSL) FormattingObjects(FO).
		/// </summary>
		XSLFO,
		/// <summary>
		/// Portable document format.
		/// </summary>
		PDF
	};
}
