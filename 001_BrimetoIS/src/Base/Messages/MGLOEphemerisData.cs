/*
 * Wraps one GLONASS ephemeris record, a GLOEphemerisData, in a message that derives from
 * MBaseMessage and implements ISatInfoData. Every value property reads or writes the same-named
 * field of that single record, so the message holds no ephemeris state of its own. Each
 * constructor takes a freshly built record or a clone, and MyGLOEphemerisData hands out a clone,
 * so those paths never leave the record shared with a caller. The class is abstract; the Storage
 * and System subclasses in the document supply Clone through their copy constructors.
 */
using System;
using Brimeto.Geodetic.Math;
using Brimeto.IS.Base.GNSS;
using Brimeto.IS.Base.Notifier;


namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Summary description for MGLOEphemerisData.
	/// </summary>
	/// 
	[Serializable()]
	public abstract class MGLOEphemerisData : MBaseMessage, ISatInfoData
	{
		#region Field Members

		/// <summary>
		/// The single record behind every property; each constructor assigns it, and if it were
		/// null every getter and setter would throw.
		/// </summary>
		private GLOEphemerisData m_MyGLOEphemerisData;

		#endregion Field Members

		#region Constructors

		public MGLOEphemerisData ( short satNumber )
		{
			// Builds an empty record for the given satellite number; all other values stay at
			// whatever the GLOEphemerisData constructor gives them.
			m_MyGLOEphemerisData = new GLOEphemerisData ( satNumber );
		}

		public MGLOEphemerisData ( GLOEphemerisData gloData )
		{
			// Clones the caller's record so later changes to gloData do not reach this message; a
			// null gloData throws when Clone is called.
			this.m_MyGLOEphemerisData = ( GLOEphemerisData ) gloData.Clone ();
		}

		public MGLOEphemerisData ( MGLOEphemerisData source ) : base ( source )
		{
			// Chains to the base copy constructor for the MBaseMessage state, then clones the
			// record so the source and the copy can be changed apart.
			m_MyGLOEphemerisData = ( GLOEphemerisData ) source.m_MyGLOEphemerisData.Clone ();
		}

		#endregion Constructors

		#region Properties

        public override string MessageName
        {
            get { return "MGLOEphemerisData"; }
        }

        public GLOEphemerisData MyGLOEphemerisData
		{
			// Returns a clone, so edits on the result leave the message unchanged; change the
			// message through the pass-through setters instead.
			get { return (GLOEphemerisData)m_MyGLOEphemerisData.Clone ();}
		}

		public UInt16 WeekNumberValTime
		{
			get { return m_MyGLOEphemerisData.WeekNumberValTime; }
			set { m_MyGLOEphemerisData.WeekNumberValTime = value;}
		}

		public UInt32 WeekSecondsValTime
		{
			get {return m_MyGLOEphemerisData.WeekSecondsValTime;}
			set { m_MyGLOEphemerisData.WeekSecondsValTime = value;}
		}

		public UInt16 WeekNumberDecodeTime
		{
			get { return m_MyGLOEphemerisData.WeekNumberDecodeTime;}
			set { m_MyGLOEphemerisData.WeekNumberDecodeTime = value;}
		}

		public UInt32 WeekSecondsDecodeTime
		{
			get { return m_MyGLOEphemerisData.WeekSecondsDecodeTime;}
			set { m_MyGLOEphemerisData.WeekSecondsDecodeTime = value;}
		}

		public UInt16 GlnDayNumber
		{
			get { return m_MyGLOEphemerisData.GlnDayNumber;}
			set { m_MyGLOEphemerisData.GlnDayNumber = value;}
		}

		public UInt32 ReferenceTime_tb_GLN
		{
			get { return m_MyGLOEphemerisData.ReferenceTime_tb_GLN;}
			set { m_MyGLOEphemerisData.ReferenceTime_tb_GLN = value;}
		}

		public UInt16 LeapSeconds
		{
			get { return m_MyGLOEphemerisData.LeapSeconds;}
			set { m_MyGLOEphemerisData.LeapSeconds = value;}
		}

		public byte Flags
		{
			get { return m_MyGLOEphemerisData.Flags;}
			set { m_MyGLOEphemerisData.Flags = value;}
		}

		public UInt32 StartDecode_tk_GLN
		{
			get { return m_MyGLOEphemerisData.StartDecode_tk_GLN;}
			set { m_MyGLOEphemerisData.StartDecode_tk_GLN = value;}
		}

		public Byte AgeOfData
		{
			get { return m_MyGLOEphemerisData.AgeOfData;}
			set { m_MyGLOEphemerisData.AgeOfData = value;}
		}

		public Byte EphemerisSource
		{
			get { return m_MyGLOEphemerisData.EphemerisSource;}
			set { m_MyGLOEphemerisData.EphemerisSource = value;}
		}

		public SByte FDMAChannel
		{
			get { return m_MyGLOEphemerisData.FDMAChannel;}
			set { m_MyGLOEphemerisData.FDMAChannel = value;}
		}

		public Byte Health
		{
			get { return m_MyGLOEphemerisData.Health;}
			set { m_MyGLOEphemerisData.Health = value;}
		}

		public Byte SatelliteType
		{
			get { return m_MyGLOEphemerisData.SatelliteType;}
			set { m_MyGLOEphemerisData.SatelliteType = value;}
		}

		public Byte UDRE
		{
			get { return m_MyGLOEphemerisData.UDRE;}
			set { m_MyGLOEphemerisData.UDRE = value;}
		}

		public Double[] Position
		{
			// The arrays pass straight to and from the record, and this class makes no copy of
			// them.
			get { return m_MyGLOEphemerisData.Position; }
			set { m_MyGLOEphemerisData.Position = value; }
		}

		public Double[] Velocity
		{
			get { return m_MyGLOEphemerisData.Velocity; }
			set { m_MyGLOEphemerisData.Velocity = value; }
		}

		public Double[] Acceleration
		{
			get { return m_MyGLOEphemerisData.Acceleration; }
			set { m_MyGLOEphemerisData.Acceleration = value; }
		}

		public Double TauC
		{
			get { return m_MyGLOEphemerisData.TauC;}
			set { m_MyGLOEphemerisData.TauC = value; }
		}

		public Double TauN
		{
			get { return m_MyGLOEphemerisData.TauN;}
			set { m_MyGLOEphemerisData.TauN = value; }
		}

		public Double GammaN
		{
			get { return m_MyGLOEphemerisData.GammaN;}
			set { m_MyGLOEphemerisData.GammaN = value; }
		}

		public Double TauGPS
		{
			get { return m_MyGLOEphemerisData.TauGPS;}
			set { m_MyGLOEphemerisData.TauGPS = value; }
		}

		public Double L1L2Delay
		{
			get { return m_MyGLOEphemerisData.L1L2Delay;}
			set { m_MyGLOEphemerisData.L1L2Delay = value; }
		}

		public Int16 SatID
		{
			get { return m_MyGLOEphemerisData.SatID;}
			set { m_MyGLOEphemerisData.SatID = value; }
		}

        public string Output
        {
            // Builds display text from the current SatID, named by SatelliteData.GetSatName as a
            // GLONASS satellite, so changing SatID changes this text.
            get { return "Ephemeris of satellite: " + Brimeto.IS.Base.Messages.SatelliteData.GetSatName(m_MyGLOEphemerisData.SatID, 
                Brimeto.IS.Base.GNSS.SatelliteType.GLONASS); }
        }

        #endregion Properties
	}
}
