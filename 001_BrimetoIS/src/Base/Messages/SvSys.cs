namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// define satellite-system
	/// </summary>
	public enum SvSys
	{
		/// <summary> GPS system </summary>
		eGPS = 1,
		/// <summary> GLONASS system </summary>
		eGLONASS,
		/// <summary> GALILEO system </summary>
		eGALILEO,
		/// <summary> WAAS system </summary>
		eWAAS,
		/// <summary> EGNOS system </summary>
		eEGNOS,
		/// <summary> MSAS system </summary>
		eMSAS,
		/// <summary> maximum of system </summary>
		eMAX_SV_SYS
	}
}
