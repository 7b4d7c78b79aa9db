/*
 * Enumerations for satellite systems, signal tracking types and data-stream flags.
 */
namespace Brimeto.IS.Base.GNSS
{
	public enum SatelliteType
	{
		GPS = 0,
		SBAS,
		GLONASS,
		GALILEO,
		QZSS,
		MAX_SUPPORT
	}

	public enum TrackType
	{
		CA = 0,
		P,
		EnhancedCrossCorr,
		L2C_CM,
		L2C_CL,
		L2C_CML,
		L5_I,
		L5_Q,
		L5_IQ,
		Y,
		M,
		MAX_TYPES,

		/// <summary>
		/// Set to 255, outside the counted range that ends at MAX_TYPES (11).
		/// </summary>
		TYPE_UNDEF = 255
	}

	public enum RdaFlags
	{
		DONT_MODIFY_DATASTREAM = 0,
		DEFAULT_FLAGS = 1
	}
}
