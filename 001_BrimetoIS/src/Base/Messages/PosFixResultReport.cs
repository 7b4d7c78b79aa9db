/*
 * Holds the parts of a position-fix result report: PosFixResultReport ties an epoch time to a
 * PositionFixReport and an AmbResReport. PositionFixReport, DOP, SvId and AmbResReport are plain
 * containers with public fields and no checks. SvSysConv maps GPS and GLONASS between SvSys and
 * SatelliteType.
 */
using System;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// POSFIXERSLT message data structure (baseline message)
	/// </summary>
    public class PosFixResultReport
	{
		/// <summary>
		/// All three parts start null and are set independently, so a reader must check each one
		/// before use.
		/// </summary>
		private GPSTime m_EpochTime = null;
		
		private PositionFixReport m_PosReport = null;
		
		private AmbResReport	m_AmbReport = null;
		
		public PosFixResultReport()
		{
		}

		public GPSTime EpochTime
		{
			get { return m_EpochTime; }
			set { m_EpochTime = value; }
		}
		
		public PositionFixReport PosReport
		{
			get { return m_PosReport; }
			set { m_PosReport = value; }
		}
		
		public AmbResReport AmbReport
		{
			get { return m_AmbReport; }
			set { m_AmbReport = value; }
		}
	}

	public class PositionFixReport
	{
		public PositionFixReport()
		{
		}
		
		/// <summary>
		/// Enum fields start at their zero value, numbers at zero and bools at false until a
		/// producer fills them.
		/// </summary>
		public RtkFixType	m_FixType;
		public RtkInitStatus m_InitStatus;
		public RtkPosError	m_FaultFlag;
		public ObsCombType	m_SolnObsType;
	
		/// <summary>
		/// The constructor allocates none of the arrays in this class; every array starts null.
		/// </summary>
		public double[]		m_BasePos;
		public double[]		m_UserPos;
		public double[,]	m_PosCov;
	
		public DOP			m_Dop;
		public DOP			m_DopAmbFix;

		public double		m_Rms;
		public double		m_UnitVarUnfiltered;
		public double		m_UnitVarFiltered;
	
		public double		m_EpModelStat;
		public double		m_SumModelStat;
	
		public double		m_EpChiSqrProb;
		public double		m_SumChiSqrProb;

		public int			m_EpOverDet;
		public int			m_SumOverDet;

		public byte			m_NumSat;
		public byte			m_NumFixSat;

		/// <summary>
		/// No code here checks these three arrays' lengths against each other or against m_NumSat.
		/// </summary>
		public SvId[]		m_SvList;
		public bool[]		m_SvFix;
		public ushort[]		m_SvIode;

		public uint			m_ContFloatEps;
		public uint			m_ContFixEps;

		public double		m_PropAge;

		public bool			m_UserStatic;
		public bool			m_TwoDFix;
		public bool			m_NetworkRTKPos;

		public double			m_FilterRunTime;		
	}

	/// <summary>
	/// Unlike the other report classes in this file, DOP is marked Serializable. Its four valid
	/// flags start at 1, so a new DOP reports every value as valid until a flag is cleared.
	/// </summary>
	[Serializable]
	public class DOP
	{
		public double m_PDOP;			// !< 3D position dilution of precision. 
										//		If m_ValidPDOP=0 then m_PDOP not valid.
		public double m_HDOP;			// !< Horizontal dilution of precision. 
										//		If m_ValidHDOP=0 then m_HDOP not valid.
		public double m_VDOP;			// !< Vertical dilution of precision. 
										//		If m_ValidVDOP=0 then m_VDOP not valid.
		public double m_TDOP;			// !< Time dilution of precision. 
										//		If m_ValidTDOP=0 then m_TDOP not valid.

		public uint m_ValidPDOP = 1;	// !< Indicates if m_PDOP has valid value. 
										//		1=valid, 0=invalid (when integrals unresolved).
		public uint m_ValidHDOP = 1;	// !< Indicates if m_HDOP has valid value. 
										//		1=valid, 0=invalid (when integrals unresolved).
		public uint m_ValidVDOP = 1;	// !< Indicates if m_VDOP has valid value.
										//		1=valid, 0=invalid (when integrals unresolved).
		public uint m_ValidTDOP = 1;	// !< Indicates if m_TDOP has valid value. 
										//		1=valid, 0=invalid (when integrals unresolved).
	}
	
	public class SvId
	{
		public byte			m_SvId;
		public SvSys		m_SvSys;
	}

	public class SvSysConv
	{
		/// <summary>
		/// Maps eGPS and eGLONASS to the matching SatelliteType; any other value throws
		/// InvalidOperationException instead of returning a default.
		/// </summary>
		public static Brimeto.IS.Base.GNSS.SatelliteType SvSys2SatelliteType(SvSys svSys)
		{
			switch(svSys)
			{
				case SvSys.eGPS:
					return Brimeto.IS.Base.GNSS.SatelliteType.GPS;
				case SvSys.eGLONASS:
					return Brimeto.IS.Base.GNSS.SatelliteType.GLONASS;
				default:
					throw new InvalidOperationException("The conversion between " +
						"Hermes Satellite Types and Brimeto.IS.Base.GNSS satellite types currently " +
						"supports only GPS and GLONASS.");
			}
		}

		/// <summary>
		/// Inverse of SvSys2SatelliteType with the same two cases, so a round trip returns the
		/// input, e.g. GPS -&gt; eGPS -&gt; GPS.
		/// </summary>
		public static SvSys  SatelliteType2SvSys(Brimeto.IS.Base.GNSS.SatelliteType satelliteType)
		{
			switch(satelliteType)
			{
				case Brimeto.IS.Base.GNSS.SatelliteType.GPS:
					return SvSys.eGPS;
				case Brimeto.IS.Base.GNSS.SatelliteType.GLONASS:
					return SvSys.eGLONASS;
				default:
					throw new InvalidOperationException("The conversion between " +
						"Hermes Satellite Types and Brimeto.IS.Base.GNSS satellite types currently " +
						"supports only GPS and GLONASS.");
			}
		}
	}
	
	/// <summary>
	/// The m_Srh fields and m_Init fields form two groups holding the same statistics. Neither
	/// their GPSTime fields nor their candidate-position arrays are created here.
	/// </summary>
	public class AmbResReport
	{
		public uint			m_IssueNumber;
		public AmbResStatus m_AmbResStatus;

		public ReasonForNoSearch  m_NoSearchReason;
		public ReasonForNoResolve m_NoInitReason;

		public GPSTime		m_SrhTime;
		public byte			m_SrhPartial;
		public byte			m_SrhNumSat;
		public float		m_SrhAvgSat;
	
		public double[]		m_SrhCandPos;
		public double		m_SrhRatio;
		public double		m_SrhRatioProb;
		public double		m_SrhAdop;
		public double		m_SrhAdopProb;
		public double		m_SrhChiSqr;
		public double		m_SrhChiSqrProb;
		public double		m_SrhChiSqrSec;
		public double		m_SrhSecProb;
		public double		m_SrhChiSqrFlt;

		public uint			m_SrhFltOverDet;
		public uint			m_SrhCandTotal;
		public uint			m_SrhRepeatMatch;
	
		public KBIStatus	m_KbiStatus;

		public GPSTime		m_InitTime;
		public byte			m_InitNumSat;
		public float		m_InitAvgSat;

		public double[]		m_InitCandPos;
		public double		m_InitRatio;
		public double		m_InitRatioProb;
		public double		m_InitAdop;
		public double		m_InitAdopProb;
		public double		m_InitChiSqr;
		public double		m_InitChiSqrProb;
		public double		m_InitChiSqrSec;
		public double		m_InitSecProb;
		public double		m_InitChiSqrFlt;

		public uint			m_InitFltOverDet;
		public uint			m_InitCandTotal;
		public uint			m_InitRepeatMatch;
		public uint			m_InitCount;
		public uint			m_SlipCount;
	}
}
