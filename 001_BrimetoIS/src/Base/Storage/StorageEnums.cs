/*
 * Enumerations for stored file kinds, month names and RINEX header lines, change events,
 * observation types, time systems, marker types and versions. Each starts at zero except
 * MonthStrings.
 */
namespace Brimeto.IS.Base.Storage
{
	public enum FileExtension
	{
		RAW_DATA,
		OBS_DATA,
		MET_DATA
	}

	public enum MonthStrings
	{
		/// <summary>
		/// Starting at 1 makes each month's value equal its calendar month number, so DEC is 12.
		/// </summary>
		JAN = 1,
		FEB,
		MAR,
		APR,
		MAY,
		JUN,
		JUL,
		AUG,
		SEP,
		OCT,
		NOV,
		DEC
	}

	public enum RINEXGLOEphmHeaderLines
	{
		VERSION,
		CREATESW,
		COMMENT,
		CORR_TIME_SYSTEM,
		LEAPSEC,
		ENDHEADR
	}

	public enum RINEXGNSSObsHeaderLines
	{
		VERSION,
		CREATESW,
		COMMENT,
		MARKNAME,
		MARKNUM,
		MARKTYPE,
		OBSERVER,
		RCVRNUM,
		ANTNUM,
		APROXPOS,
		ANTDLTAHEN,
		ANTDLTAXYZ,
		ANTPHSCNTR,
		ANTBXYZ,
		ANT0DIRAZ,
		ANT0DIRXYZ,
		WAVELENGTHFACT,
		CENMASSXYZ,
		OBSTYPES,
		SIGSTRUNIT,
		INTERVAL,
		FIRSTOBS,
		LASTOBS,
		RCVCLKAP,
		DCBSAP,
		SCLFTCRAP,
		LEAPSEC,
		NUMSATS,
		SVTOTOBS,
		ENDHEADR
	}

	public enum RINEXGPSEphmHeaderLines
	{
		VERSION,
		CREATESW,
		COMMENT,
		IONALPHA,
		IONBETA,
		DELTA_UTC,
		LEAPSEC,
		ENDHEADR,
		/// <summary>
		/// ENDHEADR is not the last member here; IONOCORRALPHA, IONOCORRBETA and TIMECORR follow it
		/// with values 8 to 10.
		/// </summary>
		IONOCORRALPHA,
		IONOCORRBETA,
		TIMECORR
	}

	public enum RINEXMetHeaderLines
	{
		VERSION,
		CREATESW,
		COMMENT,
		MARKNAME,
		MARKNUM,
		TOTOBS,
		SEN_MOD_TYP_ACC,
		SEN_POS_XYZ_H,
		ENDHEADR
	}

	public enum RINEXObsChangeEvents
	{
		OK,
		POWERFAIL,
		START_MOVING_ANTENNA,
		NEW_SITE_OCCUPATION,
		HEADER_INFO,
		EXTERNAL_EVENT,
		CYCLE_SLIP
	}

	public enum RINEXObservationTypes
	{
		PSEUDORANGE,
		CARRIER_PHASE,
		DOPPLER,
		SNR,
		/// <summary>
		/// MAX_TYPES equals 4, the count of observation types listed before it.
		/// </summary>
		MAX_TYPES
	}

	public enum RINEXTimeSystems
	{
		GPS,
		GLO,
		GAL
	}

	public enum RNXHdrMarkerTypes
	{
		GEODETIC,
		NON_GEODETIC,
		SPACEBORNE,
		AIRBORNE,
		WATER_CRAFT,
		GROUND_CRAFT,
		FIXED_BUOY,
		FLOATING_BUOY,
		FLOATING_ICE,
		GLACIER,
		BALLISTIC,
		ANIMAL,
		HUMAN,
		USER_DEFINED,
		/// <summary>
		/// MAX_MARK_TYPES equals 14, the count of marker types listed before it.
		/// </summary>
		MAX_MARK_TYPES
	}

	public enum RinexMSJumpFix
	{
		DO_NOTHING,
		CODE_OBS_SMTH,
		CODE_JOINT_JUMP
	}

	public enum RinexVersion
	{
		V2_00,
		V2_10,
		V2_11,
		V3_00
	}

	public enum TimeBase
	{
		GPS_TIME,
		LOCAL_TIME
	}
}
