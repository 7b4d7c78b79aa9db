/*
 * Ephemeris record for one GPS satellite built on SatInfoData. Clock and orbit parameters are
 * plain properties, and nine small integer fields can be read or written either one by one or
 * packed together through Flags. The copy constructor, used by Clone, copies every parameter
 * through its property and passes only the satellite id to the base class.
 */
namespace Brimeto.IS.Base.Messages
{

	using System;
	using Brimeto.Geodetic.Math;

	[Serializable()] public class GPSEphemerisData : SatInfoData,ICloneable
	{
		/// <summary>
		/// Times of week are held as unsigned whole numbers, while the orbit and clock terms are
		/// doubles; the class does no scaling of either.
		/// </summary>
		private ushort m_EphWeekNumber;
		private ushort m_IODC;
		private byte   m_IODE;
		private uint   m_TOW;
		private uint   m_TOC;
		private uint   m_TOE;
		private double m_TGD;
		private double m_AF2;
		private double m_AF1;
		private double m_AF0;
		private double m_CRS;
		private double m_DeltaN;
		private double m_MSub0;
		private double m_CUC;
		private double m_Eccentricity;
		private double m_CUS;
		private double m_SqrtA;
		private double m_CIC;
		private double m_OmegaSub0;
		private double m_CIS;
		private double m_ISub0;
		private double m_CRC;
		private double m_Omega;
		private double m_OmegaDot;
		private double m_IDot;
		/// <summary>
		/// These nine fields are the stored form of Flags; Flags itself has no backing field and is
		/// rebuilt from them on every read.
		/// </summary>
		private int    m_DataOnL2P;
		private int    m_L2Code;
		private int    m_AntiSpoofEphem;
		private int    m_SVHealth;
		private int    m_Fit;
		private int    m_URA;
		private int    m_Alert;
		private int    m_SVConfig;
		private int    m_AntiSpoof;

		public ushort EphWeekNumber { 
			get{ return m_EphWeekNumber;}
			set{m_EphWeekNumber  = value;}
		}

		public ushort IODC { 
			get{ return m_IODC;}
			set{m_IODC  = value;}
		}

		public byte IODE { 
			get{ return m_IODE;}
			set{m_IODE  = value;}
		}

		public uint TOW { 
			get{ return m_TOW;}
			set{m_TOW  = value;}
		}

		public uint TOC { 
			get{ return m_TOC;}
			set{m_TOC  = value;}
		}

		public uint TOE { 
			get{ return m_TOE;}
			set{m_TOE  = value;}
		}

		public double TGD { 
			get{ return m_TGD;}
			set{m_TGD  = value;}
		}

		public double AF2 { 
			get{ return m_AF2;}
			set{m_AF2  = value;}
		}

		public double AF1 { 
			get{ return m_AF1;}
			set{m_AF1  = value;}
		}

		public double AF0 { 
			get{ return m_AF0;}
			set{m_AF0  = value;}
		}

		public double CRS { 
			get{ return m_CRS;}
			set{m_CRS  = value;}
		}

		public double DeltaN { 
			get{ return m_DeltaN;}
			set{m_DeltaN  = value;}
		}

		public double MSub0 { 
			get{ return m_MSub0;}
			set{m_MSub0  = value;}
		}

		public double CUC { 
			get{ return m_CUC;}
			set{m_CUC  = value;}
		}

		public double Eccentricity { 
			get{ return m_Eccentricity;}
			set{m_Eccentricity  = value;}
		}

		public double CUS { 
			get{ return m_CUS;}
			set{m_CUS  = value;}
		}

		public double SqrtA { 
			get{ return m_SqrtA;}
			set{m_SqrtA  = value;}
		}

		public double CIC { 
			get{ return m_CIC;}
			set{m_CIC  = value;}
		}

		public double OmegaSub0 { 
			get{ return m_OmegaSub0;}
			set{m_OmegaSub0  = value;}
		}

		public double CIS { 
			get{ return m_CIS;}
			set{m_CIS  = value;}
		}

		public double ISub0 { 
			get{ return m_ISub0;}
			set{m_ISub0  = value;}
		}

		public double CRC { 
			get{ return m_CRC;}
			set{m_CRC  = value;}
		}

		public double Omega { 
			get{ return m_Omega;}
			set{m_Omega  = value;}
		}

		public double OmegaDot { 
			get{ return m_OmegaDot;}
			set{m_OmegaDot  = value;}
		}

		public double IDot { 
			get{ return m_IDot;}
			set{m_IDot  = value;}
		}

		public uint Flags
		{
			get
			{
				// Bit layout: DataOnL2P bit 0, L2Code bits 1 to 2, AntiSpoofEphem bit 3, SVHealth
				// bits 4 to 9, Fit bit 10, URA bits 11 to 14, Alert bit 15, SVConfig bits 16 to
				// 18, AntiSpoof bit 19. The values are shifted without masking, so each field must
				// already fit its width for the packed word to read back the same.
				UInt32 flag= (UInt32) ( m_DataOnL2P        |
					m_L2Code           << 1  |	
					m_AntiSpoofEphem   << 3  |    
					m_SVHealth         << 4  |    
					m_Fit              << 10 |    
					m_URA              << 11 |    
					m_Alert            << 15 |    
					m_SVConfig         << 16 |    
					m_AntiSpoof        << 19);
				return flag;
			}
			set
			{
				// Unpacks in the same order as the getter packs, masking each field to its width
				// and shifting the rest down; bits above 19 are dropped. Example: value 0x21 gives
				// DataOnL2P 1, L2Code 0, AntiSpoofEphem 0 and SVHealth 2, and reading Flags back
				// gives 0x21 again.
				m_DataOnL2P      = (int)(value & 0x1);
				value            = value >> 1;
				m_L2Code         = (int)(value & 0x3);
				value            = value >> 2;
				m_AntiSpoofEphem = (int)(value & 0x1);
				value            = value >> 1;
				m_SVHealth       = (int)(value & 0x3F);
				value            = value >> 6;
				m_Fit            = (int)(value & 0x1);
				value            = value >> 1;
				m_URA            = (int)(value & 0xF);
				value            = value >> 4;
				m_Alert          = (int)(value & 0x1);
				value            = value >> 1;
				m_SVConfig       = (int)(value & 0x07);
				value            = value >> 3;
				m_AntiSpoof      = (int)(value & 0x1);
				value            = value >> 1;
			}
		}

		/// <summary>
		/// Setting one of these changes the corresponding bits of Flags at its next read.
		/// </summary>
		public int DataOnL2P { 
			get{ return m_DataOnL2P;}
			set{m_DataOnL2P  = value;}
		}

		public int L2Code { 
			get{ return m_L2Code;}
			set{m_L2Code  = value;}
		}

		public int AntiSpoofEphem { 
			get{ return m_AntiSpoofEphem;}
			set{m_AntiSpoofEphem  = value;}
		}

		public int SVHealth { 
			get{ return m_SVHealth;}
			set{m_SVHealth  = value;}
		}

		public int Fit { 
			get{ return m_Fit;}
			set{m_Fit  = value;}
		}

		public int URA { 
			get{ return m_URA;}
			set{m_URA  = value;}
		}

		public int Alert { 
			get{ return m_Alert;}
			set{m_Alert  = value;}
		}

		public int SVConfig { 
			get{ return m_SVConfig;}
			set{m_SVConfig  = value;}
		}

		public int AntiSpoof { 
			get{ return m_AntiSpoof;}
			set{m_AntiSpoof  = value;}
		}

		/// <summary>
		/// Sets only the satellite number; every parameter stays zero until assigned.
		/// </summary>
		public GPSEphemerisData(short satNumber):base(satNumber)
		{
		}

		/// <summary>
		/// Copying the nine flag fields also copies Flags, since it is derived from them.
		/// </summary>
		public GPSEphemerisData(GPSEphemerisData source):base(source.SatID)
		{
			this.m_EphWeekNumber = source.EphWeekNumber;
			this.m_IODC = source.IODC;
			this.m_IODE = source.IODE;
			this.m_TOW = source.TOW;
			this.m_TOC = source.TOC;
			this.m_TOE = source.TOE; 
			this.m_TGD = source.TGD;
			this.m_AF2 = source.AF2;
			this.m_AF1 = source.AF1;
			this.m_AF0 = source.AF0;
			this.m_CRS = source.CRS;
			this.m_DeltaN = source.DeltaN; 
			this.m_MSub0 = source.MSub0;
			this.m_CUC = source.CUC;
			this.m_Eccentricity = source.Eccentricity;
			this.m_CUS = source.CUS; 
			this.m_SqrtA = source.SqrtA;
			this.m_CIC = source.CIC;
			this.m_OmegaSub0 = source.OmegaSub0;
			this.m_CIS = source.CIS;
			this.m_ISub0 = source.ISub0; 
			this.m_CRC = source.CRC;
			this.m_Omega = source.Omega;
			this.m_OmegaDot = source.OmegaDot;
			this.m_IDot = source.IDot; 
			this.m_DataOnL2P = source.DataOnL2P;
			this.m_L2Code = source.L2Code;
			this.m_AntiSpoofEphem = source.AntiSpoofEphem; 
			this.m_SVHealth = source.SVHealth;
			this.m_Fit = source.Fit;
			this.m_URA = source.URA;
			this.m_Alert = source.Alert;
			this.m_SVConfig = source.SVConfig; 
			this.m_AntiSpoof = source.AntiSpoof;		
		}

		/// <summary>
		/// Returns an independent copy as object through the copy constructor; all members are
		/// value types, so nothing is shared.
		/// </summary>
		public object Clone()
		{
			return new GPSEphemerisData(this);
		}
	}
}
