using Brimeto.IS.Base.Messages;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Members up to eRTK_POS_AMB_DIFF are grouped as valid solutions and the later ones as no
	/// solution, so inserting a member in the wrong place shifts that grouping and every number
	/// after it.
	/// </summary>
	public enum RtkPosError
	{
		// Valid RTK Solutions
		eRTK_POS_OK,			
		eRTK_POS_HIGH_RMS,
		eRTK_POS_AMB_DIFF,		
 
		// No Solution														
		eRTK_NO_POS_HIGH_PDOP,
		eRTK_NO_POS_INVALID_REF_SAT,
			eRTK_NO_POS_FEW_SATS,
		eRTK_NO_POS_FEW_OBS, 
		eRTK_NO_POS_BAD_CONFIG,
		eRTK_NO_POS_PROC,
		eRTK_NO_POS_STN_DATA,
		eRTK_NO_POS_RESET_STN_POS,
		eRTK_NO_POS_MISSING_REF_STN_DATA,
		eRTK_NO_POS_NO_MULTI_BAND_REF_DATA,
		eRTK_NO_POS_NO_MULTI_BAND_ROV_DATA,
		eRTK_NO_POS_SAT_BELOW_SNR_MASK_REF,
		eRTK_NO_POS_SAT_BELOW_SNR_MASK_ROV,
		eRTK_NO_POS_GENERAL_SNR_FAULT,
		eRTK_NO_POS_NO_SYNC_DATA,
		eRTK_NO_POS_DATA_MISMATCH,
		eRTK_NO_POS_MODEL_FAULT,
		eRTK_NO_POS_DATA_PREPARATION_FAULT,

		// Status of solutions
		eRTK_BAD_OBJECT
	}

	/// <summary>
	/// The numbers run from 0 in the order shown, and eOBS_COMB_MAX stays last so it can serve as
	/// the count of combinations.
	/// </summary>
	public enum ObsCombType
	{
		eOBS_COMB_L1_ONLY = 0,		/* L1 observation only */
		eOBS_COMB_L2_ONLY,			/* L2 observation only */
		eOBS_COMB_NARROW_LANE_L1L2,	/* Narrow lane observations from L1 and L2 */
		eOBS_COMB_WIDE_LANE_L1L2,	/* Wide lane observations from L1 and L2 */
		eOBS_COMB_IONO_FREE_L1L2,	/* Iono-free observations from L1 and L2 */
		eOBS_COMB_IONO_L1L2,		/* Iono observations from L1 and L2 */
		eOBS_COMB_MIN_ERROR_L1L2,	/* Minimum Error iono observations from L1 and L1 */
		eOBS_COMB_MAX
	}

	/// <summary>
	/// Represents the Real-time Kinematic (RTK) initialization state.
	/// </summary>
	public enum RtkInitStatus 
	{
		/// <summary>
		/// RTK initialization state is unknown
		/// </summary>
		eRTK_INIT_STATUS_UNKNOWN,

		/// <summary>
		/// A new 'floating' initialization.
		/// </summary>
		eRTK_INIT_NEW_FLOAT,

		/// <summary>
		/// Unable to initialize, but held last initialization.
		/// </summary>
		eRTK_INIT_HELD_FLOAT,

		/// <summary>
		/// New 'fixed' initialization. Achieved through search algorithm. 
		/// </summary>
		eRTK_INIT_NEW_INIT,

		/// <summary>
		/// Held last 'fixed' initialization. 
		/// </summary>
		eRTK_INIT_HELD_INIT,

		/// <summary>
		/// Conflicting initializations. Search algorithm did not match last known initialization.
		/// </summary>
		eRTK_INIT_PART_INIT,

		/// <summary>
		/// Held last 'floating' initialization. RMS too high.
		/// </summary>
		eRTK_INIT_SUSPECT_HIGH_RMS,

		/// <summary>
		/// Held last 'floating' initialization. Last initialization mismatched with search algorithm.
		/// </summary>
		eRTK_INIT_SUSPECT_MISMATCH,

		/// <summary>
		/// Lost last initialization. User definied reason.
		/// </summary>
		eRTK_INIT_LOST_UNKNOWN,

		/// <summary>
		/// Lost last initialization. RMS too high.
		/// </summary>
		eRTK_INIT_LOST_HIGH_RMS,

		/// <summary>
		/// Lost last initialization. Search algorithm mismatch.
		/// </summary>
		eRTK_INIT_LOST_MISMATCH,

		/// <summary>
		/// Lost the last initialization. Too few satellites.
		/// </summary>
		eRTK_INIT_LOST_SVS
	}
	
	/// <summary>
	/// Represents the state of a real-time position solution.
	/// </summary>
	public enum RtkFixType
	{
		/// <summary>
		/// Unknown state of solution.
		/// </summary>
		eRTK_NO_POS_TYPE = 0,

		//FLOAT SOLUTIONS
		/// <summary>
		/// New float solution. 
		/// </summary>
		eRTK_FLOAT_FULL,		
		/// <summary>
		/// Position solution is propagated from a previous fixed solution.
		/// </summary>
		eRTK_FLOAT_PROP,

		//FIXED SOLUTIONS
		/// <summary>
		/// Position solution is full search from current observations.
		/// </summary>
		eRTK_FIX_FULL,	
		/// <summary>
		/// Position solution is propagated from a previous fixed solution.
		/// </summary>
		eRTK_FIX_PROP
	}
	
	/// <summary>
	/// The numbers follow the order of declaration, so reordering changes every value that is
	/// stored or sent.
	/// </summary>
	public enum AmbResStatus
	{
		eRES_STATUS_NOT_SET,
		eRES_STATUS_NO_SEARCH,
		eRES_STATUS_FULL_SEARCH,
		eRES_STATUS_CYCLE_SLIP_FIXING,
		eRES_STATUS_RESOLVED
	}
	
	public enum ReasonForNoSearch
	{
		eNO_SRH_CLEAR,
		eNO_SRH_ALREADY_RESOLVED,
		eNO_SRH_NOT_STATIC_FOR_KBI,
		eNO_SRH_OTF_DISABLED,
		eNO_SRH_INSUFFICIENT_OBS,
		eNO_SRH_BASELINE_TOO_LONG,
		eNO_SRH_HIGH_FLT_RMS,
	}

	public enum ReasonForNoResolve
	{
		eNO_RES_CLEAR,
		eNO_RES_LOW_SEARCH_RATIO,
		eNO_RES_ADOP_TOO_HIGH,
		eNO_RES_CHI_SQR_TOO_HIGH,
		eNO_RES_SEARCH_MISMATCH,
		eNO_RES_NO_CANDIDATE,
		eNO_RES_LARGE_AMB_FRACTION,
		eNO_RES_LARGE_FLT_FIX_OFFSET
	}

	public enum KBIStatus
	{
        eKBI_INIT_INACTIVE,
		eKBI_INIT_VERIFY,
		eKBI_INIT_PASSED,
		eKBI_INIT_FAILED
	}
}
