/*
 * Ephemeris record for one satellite, built on SatInfoData, which receives the satellite number.
 * The scalar values are plain get/set properties, while position, velocity and acceleration are
 * kept as double arrays. The copy constructor, also used by Clone, copies every scalar and takes a
 * fresh copy of each array, so a clone can be changed without touching the source.
 */
namespace Brimeto.IS.Base.Messages
{
    using System;
    using Brimeto.Geodetic.Math;

    [Serializable()] public class GLOEphemerisData : SatInfoData,ICloneable
    {
        /// <summary>
        /// Validity and decode times are each split into a week number and seconds within the week,
        /// kept as separate unsigned fields.
        /// </summary>
        private ushort m_WeekNumberValTime;
        private uint   m_WeekSecondsValTime;
        private ushort m_WeekNumberDecodeTime;
        private uint   m_WeekSecondsDecodeTime;
        private ushort m_GlnDayNumber;
        private uint   m_ReferenceTime_tb_GLN;
        private ushort m_LeapSeconds;
        private byte   m_Flags;
        private uint   m_StartDecode_tk_GLN;
        private byte   m_AgeOfData;
        private byte   m_EphemerisSource;
        /// <summary>
        /// Signed, unlike the other byte fields, so negative channel values are stored as given.
        /// </summary>
        private sbyte  m_FDMAChannel;
        private byte   m_Health;
        private byte   m_SatelliteType;
        private byte   m_UDRE;
        private double m_TauC;
        private double m_TauN;
        private double m_GammaN;
        private double m_TauGPS;
        private double m_L1L2Delay;

        /// <summary>
        /// Each vector starts as three zeros; nothing checks the length of an array assigned later
        /// through the setters.
        /// </summary>
        private double[] m_Position = new double[3];
        private double[] m_Velocity = new double[3];
        private double[] m_Acceleration = new double[3];


        public ushort WeekNumberValTime { 
            get{ return m_WeekNumberValTime;}
            set{m_WeekNumberValTime  = value;}
        }

        public uint WeekSecondsValTime { 
            get{ return m_WeekSecondsValTime;}
            set{m_WeekSecondsValTime  = value;}
        }

        public ushort WeekNumberDecodeTime { 
            get{ return m_WeekNumberDecodeTime;}
            set{m_WeekNumberDecodeTime  = value;}
        }

        public uint WeekSecondsDecodeTime { 
            get{ return m_WeekSecondsDecodeTime;}
            set{m_WeekSecondsDecodeTime  = value;}
        }

        public ushort GlnDayNumber { 
            get{ return m_GlnDayNumber;}
            set{m_GlnDayNumber  = value;}
        }

        public uint ReferenceTime_tb_GLN { 
            get{ return m_ReferenceTime_tb_GLN;}
            set{m_ReferenceTime_tb_GLN  = value;}
        }

        public ushort LeapSeconds { 
            get{ return m_LeapSeconds;}
            set{m_LeapSeconds  = value;}
        }

        public byte Flags { 
            get{ return m_Flags;}
            set{m_Flags  = value;}
        }

        public uint StartDecode_tk_GLN { 
            get{ return m_StartDecode_tk_GLN;}
            set{m_StartDecode_tk_GLN  = value;}
        }

        public byte AgeOfData { 
            get{ return m_AgeOfData;}
            set{m_AgeOfData  = value;}
        }

        public byte EphemerisSource { 
            get{ return m_EphemerisSource;}
            set{m_EphemerisSource  = value;}
        }

        public sbyte FDMAChannel { 
            get{ return m_FDMAChannel;}
            set{m_FDMAChannel  = value;}
        }

        public byte Health { 
            get{ return m_Health;}
            set{m_Health  = value;}
        }

		public byte SatelliteType { 
			get{ return m_SatelliteType;}
			set{m_SatelliteType  = value;}
		}

        public byte UDRE { 
            get{ return m_UDRE;}
            set{m_UDRE  = value;}
        }

        /// <summary>
        /// The getter hands out the stored array itself, so writing an element through it changes
        /// this object; only the copy constructor makes a separate copy.
        /// </summary>
        public double[] Position { 
            get{ return m_Position;}
            set{m_Position  = value;}
        }

        public double[] Velocity { 
            get{ return m_Velocity;}
            set{m_Velocity  = value;}
        }

        public double[] Acceleration { 
            get{ return m_Acceleration;}
            set{m_Acceleration  = value;}
        }



		/// <summary>
		/// Clock and delay parameters are kept as plain doubles; no unit conversion takes place in
		/// this class.
		/// </summary>
		public double TauC { 
			get{ return m_TauC;}
			set{m_TauC  = value;}
		}

		public double TauN { 
			get{ return m_TauN;}
			set{m_TauN  = value;}
		}

		public double GammaN { 
			get{ return m_GammaN;}
			set{m_GammaN  = value;}
		}

		public double TauGPS { 
			get{ return m_TauGPS;}
			set{m_TauGPS  = value;}
		}

		public double L1L2Delay { 
			get{ return m_L1L2Delay;}
			set{m_L1L2Delay  = value;}
		}

		/// <summary>
		/// Passes the satellite number to SatInfoData; all other members keep their zero defaults
		/// and the three vectors stay zero-filled.
		/// </summary>
		public GLOEphemerisData(short satNumber):base(satNumber)
        {
        }


        /// <summary>
        /// Of the base part, only source.SatID is passed on, through the base constructor.
        /// </summary>
        public GLOEphemerisData(GLOEphemerisData source):base(source.SatID)
        {
            this.m_WeekNumberValTime = source.WeekNumberValTime;
            this.m_WeekSecondsValTime = source.WeekSecondsValTime;
            this.m_WeekNumberDecodeTime = source.WeekNumberDecodeTime;
            this.m_WeekSecondsDecodeTime = source.WeekSecondsDecodeTime;
            this.m_GlnDayNumber = source.GlnDayNumber;
            this.m_ReferenceTime_tb_GLN = source.ReferenceTime_tb_GLN;
            this.m_LeapSeconds = source.LeapSeconds;
            this.m_Flags = source.Flags;
            this.m_StartDecode_tk_GLN = source.StartDecode_tk_GLN;
            this.m_AgeOfData = source.AgeOfData;
            this.m_EphemerisSource = source.EphemerisSource;
            this.m_FDMAChannel = source.FDMAChannel;
            this.m_Health = source.Health;
            this.m_SatelliteType = source.m_SatelliteType;
            this.m_UDRE = source.UDRE;
            // Array Clone copies the elements, and since they are doubles the new arrays are fully
            // independent of the source's; an array of any length is copied as it is.
            this.m_Position = (double[])source.Position.Clone();
            this.m_Velocity = (double[])source.Velocity.Clone();
            this.m_Acceleration = (double[])source.Acceleration.Clone();
            this.m_TauC = source.TauC;
            this.m_TauN = source.TauN;
            this.m_GammaN = source.GammaN;
            this.m_TauGPS = source.TauGPS;
            this.m_L1L2Delay = source.L1L2Delay;
        }


        /// <summary>
        /// Returns the copy as object, so callers cast it back to GLOEphemerisData.
        /// </summary>
        public object Clone()
        {
            return new GLOEphemerisData(this);
        }
    }
}
