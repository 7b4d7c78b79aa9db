/*
 * Wraps one GPS ephemeris record, a GPSEphemerisData, in a message that derives from MBaseMessage
 * and implements ISatInfoData, in the same way as the GLONASS wrapper. Each value property
 * forwards straight to the same-named field of the private record. Constructors either build a new
 * record for a satellite number or clone an existing record or message, and the record getter
 * returns a clone, so callers change the message only through its setters. The class is abstract;
 * the Storage and System subclasses supply Clone.
 */
using System;
using Brimeto.Geodetic.Math;
using Brimeto.IS.Base.GNSS;
using Brimeto.IS.Base.Notifier;


namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Summary description for MGPSEphemerisData.
	/// </summary>
	/// 
	[Serializable()]
	public abstract class MGPSEphemerisData : MBaseMessage, ISatInfoData
	{
		#region Field Members

		/// <summary>
		/// Backing record for every property; only the constructors assign it, and no setter exists
		/// to replace it afterwards.
		/// </summary>
		private GPSEphemerisData m_MyGPSEphemerisData;

		#endregion Field Members

		#region Constructors

		public MGPSEphemerisData ( short satNumber )
		{
			// Starts from an empty record for the given satellite number; the remaining fields
			// hold whatever the GPSEphemerisData constructor gives them.
			m_MyGPSEphemerisData = new GPSEphemerisData ( satNumber );
		}

		public MGPSEphemerisData ( GPSEphemerisData gpsData )
		{
			// Takes a clone so the caller keeps its own record; a null gpsData throws when Clone
			// is called.
			this.m_MyGPSEphemerisData = ( GPSEphemerisData ) gpsData.Clone ();
		}

		public MGPSEphemerisData ( MGPSEphemerisData source ) : base ( source )
		{
			// Copy path for the subclass Clone methods: the base copies the MBaseMessage part, and
			// the record is cloned so the two messages do not share it.
			m_MyGPSEphemerisData = ( GPSEphemerisData ) source.m_MyGPSEphemerisData.Clone ();
		}

		#endregion Constructors

		#region Properties

        public override string MessageName
        {
            get { return "MGPSEphemerisData"; }
        }

        public GPSEphemerisData MyGPSEphemeriesData
		{
			// Hands out a clone rather than the live record, so changes made to the result are not
			// seen by this message.
			get { return (GPSEphemerisData)m_MyGPSEphemerisData.Clone ();}
		}

		public UInt16 EphWeekNumber
		{
			get { return m_MyGPSEphemerisData.EphWeekNumber;}
			set { m_MyGPSEphemerisData.EphWeekNumber = value;}
		}

		public UInt16 IODC
		{
			get { return m_MyGPSEphemerisData.IODC;}
			set { m_MyGPSEphemerisData.IODC = value;}
		}

		public Byte IODE
		{
			get { return m_MyGPSEphemerisData.IODE;}
			set { m_MyGPSEphemerisData.IODE = value;}
		}

		public UInt32 TOW
		{
			get {return m_MyGPSEphemerisData.TOW;}
			set { m_MyGPSEphemerisData.TOW = value;}
		}

		public UInt32 TOC
		{
			get {return m_MyGPSEphemerisData.TOC;}
			set { m_MyGPSEphemerisData.TOC = value;}
		}

		public UInt32 TOE
		{
			get {return m_MyGPSEphemerisData.TOE;}
			set { m_MyGPSEphemerisData.TOE = value;}
		}

		public Double TGD
		{
			get {return m_MyGPSEphemerisData.TGD;}
			set { m_MyGPSEphemerisData.TGD = value;}
		}

		public Double AF2
		{
			get {return m_MyGPSEphemerisData.AF2;}
			set { m_MyGPSEphemerisData.AF2 = value;}
		}

		public Double AF1
		{
			get {return m_MyGPSEphemerisData.AF1;}
			set { m_MyGPSEphemerisData.AF1 = value;}
		}

		public Double AF0
		{
			get {return m_MyGPSEphemerisData.AF0;}
			set { m_MyGPSEphemerisData.AF0 = value;}
		}

		public Double CRS
		{
			get {return m_MyGPSEphemerisData.CRS;}
			set { m_MyGPSEphemerisData.CRS = value;}
		}

		public Double DeltaN
		{
			get {return m_MyGPSEphemerisData.DeltaN;}
			set { m_MyGPSEphemerisData.DeltaN = value;}
		}

		public Double MSub0
		{
			get {return m_MyGPSEphemerisData.MSub0;}
			set { m_MyGPSEphemerisData.MSub0 = value;}
		}

		public Double CUC
		{
			get {return m_MyGPSEphemerisData.CUC;}
			set { m_MyGPSEphemerisData.CUC = value;}
		}

		public Double Eccentricity
		{
			get {return m_MyGPSEphemerisData.Eccentricity;}
			set { m_MyGPSEphemerisData.Eccentricity = value;}
		}

		public Double CUS
		{
			get {return m_MyGPSEphemerisData.CUS;}
			set { m_MyGPSEphemerisData.CUS = value;}
		}

		public Double SqrtA
		{
			get {return m_MyGPSEphemerisData.SqrtA;}
			set { m_MyGPSEphemerisData.SqrtA = value;}
		}

		public Double CIC
		{
			get {return m_MyGPSEphemerisData.CIC;}
			set { m_MyGPSEphemerisData.CIC = value;}
		}

		public Double OmegaSub0
		{
			get {return m_MyGPSEphemerisData.OmegaSub0;}
			set { m_MyGPSEphemerisData.OmegaSub0 = value;}
		}

		public Double CIS
		{
			get {return m_MyGPSEphemerisData.CIS;}
			set { m_MyGPSEphemerisData.CIS = value;}
		}

		public Double ISub0
		{
			get {return m_MyGPSEphemerisData.ISub0;}
			set { m_MyGPSEphemerisData.ISub0 = value;}
		}

		public Double CRC
		{
			get {return m_MyGPSEphemerisData.CRC;}
			set { m_MyGPSEphemerisData.CRC = value;}
		}

		public Double Omega
		{
			get {return m_MyGPSEphemerisData.Omega;}
			set { m_MyGPSEphemerisData.Omega = value;}
		}

		public Double OmegaDot
		{
			get {return m_MyGPSEphemerisData.OmegaDot;}
			set { m_MyGPSEphemerisData.OmegaDot = value;}
		}

		public Double IDot
		{
			get {return m_MyGPSEphemerisData.IDot;}
			set { m_MyGPSEphemerisData.IDot = value;}
		}

        /// <summary>
        /// Flags is a 32-bit value here, while the GLONASS wrapper exposes a single byte; both only
        /// forward to their records.
        /// </summary>
        public UInt32 Flags
		{
			get {return m_MyGPSEphemerisData.Flags;}
			set { m_MyGPSEphemerisData.Flags = value;}
		}

		public Int32 DataOnL2P
		{
			get { return m_MyGPSEphemerisData.DataOnL2P;}
			set { m_MyGPSEphemerisData.DataOnL2P = value;}
		}

		public Int32 L2Code
		{
			get { return m_MyGPSEphemerisData.L2Code;}
			set { m_MyGPSEphemerisData.L2Code = value;}
		}

		public Int32 AntiSpoofEphem
		{
			get {return  m_MyGPSEphemerisData.AntiSpoofEphem;}
			set { m_MyGPSEphemerisData.AntiSpoofEphem = value;}
		}

		public Int32 SVHealth
		{
			get { return m_MyGPSEphemerisData.SVHealth;}
			set { m_MyGPSEphemerisData.SVHealth = value;}
		}

		public Int32 Fit
		{
			get {return m_MyGPSEphemerisData.Fit;}
			set { m_MyGPSEphemerisData.Fit = value;}
		}

		public Int32 URA
		{
			get { return m_MyGPSEphemerisData.URA;}
			set { m_MyGPSEphemerisData.URA = value;}
		}

		public Int32 Alert
		{
			get {return m_MyGPSEphemerisData.Alert;}
			set { m_MyGPSEphemerisData.Alert = value;}
		}

		public Int32 SVConfig
		{
			get {return m_MyGPSEphemerisData.SVConfig;}
			set { m_MyGPSEphemerisData.SVConfig = value;}
		}

		public Int32 AntiSpoof
		{
			get {return m_MyGPSEphemerisData.AntiSpoof;}
			set { m_MyGPSEphemerisData.AntiSpoof = value;}
		}

		public Int16 SatID
		{
			// SatID is settable, and Output reads it on each call, so a new value shows up in the
			// next Output text.
			get { return m_MyGPSEphemerisData.SatID;}
			set { m_MyGPSEphemerisData.SatID = value;}
		}

        public string Output
        {
            // Names the satellite through SatelliteData.GetSatName with the GPS satellite type,
            // after a fixed label.
            get { return "Ephemeris of satellite: " + Brimeto.IS.Base.Messages.SatelliteData.GetSatName(m_MyGPSEphemerisData.SatID,
                Brimeto.IS.Base.GNSS.SatelliteType.GPS); }
        }
        #endregion Properties
    }
}
