using System;
using Brimeto.IS.Base.GlobalStringTables.Base;
using System.Globalization;
using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Essentielle Information ueber Alamanche von allen uns bekannten Satelliten
	/// </summary>
	[Serializable()] public class  MAlmanacData :MBaseMessage, ISatInfoData
	{
        private AlmanacData m_MyAlmanacData;
        /// <summary>
        /// Almanach satellite data 
        /// </summary>
        public AlmanacData MyAlmanacData
        {
            get { return m_MyAlmanacData; }
        }

        /// <summary>
        /// Satellite Short Name
        /// </summary>
        public string SatName
        {
            get 
            {
                // Only GPS and GLONASS get a prefix letter with a two-digit number. Example: GPS
                // SatID 7 gives "G07". Any other system returns an empty string.
                switch (m_MyAlmanacData.SatSystem)
                {
                    case SatelliteType.GPS:
                        // The invariant format keeps the digits the same under every culture.
                        return "G" + m_MyAlmanacData.SatID.ToString("d2", NumberFormatInfo.InvariantInfo);
                    case SatelliteType.GLONASS:
                        return "R" + m_MyAlmanacData.SatID.ToString("d2", NumberFormatInfo.InvariantInfo);
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// type of satellite
        /// </summary>
        public SatelliteType SatSystem
        {
            get
            {
                return m_MyAlmanacData.SatSystem;
            }
            set
            {
                m_MyAlmanacData.SatSystem = value;
            }
        }

        /// <summary>
        /// Almanac Decode time in seconds in Float
        /// </summary>
        public uint AlmDecodeTime
        {
            get { return m_MyAlmanacData.AlmDecodeTime; }
            set { m_MyAlmanacData.AlmDecodeTime = value; }
        }

        /// <summary>
        /// Week Number
        /// </summary>
        public ushort WeekNumber
        {
            get { return m_MyAlmanacData.WeekNumber; }
            set { m_MyAlmanacData.WeekNumber = value; }
        }

        /// <summary>
        /// Almanach reference week time
        /// </summary>
        public uint TOA
        {
            get { return m_MyAlmanacData.TOA; }
            set { m_MyAlmanacData.TOA = value; }
        }

        /// <summary>
        /// square root of the semi-major axis
        /// </summary>
        public double SqrtA
        {
            get { return m_MyAlmanacData.SqrtA; }
            set { m_MyAlmanacData.SqrtA = value; }
        }

        /// <summary>
        /// Eccentricity
        /// </summary>
        public double Eccent
        {
            get { return m_MyAlmanacData.Eccent; }
            set { m_MyAlmanacData.Eccent = value; }
        }

        /// <summary>
        /// Orbit inclination offset
        /// </summary>
        public double ISubo
        {
            get { return m_MyAlmanacData.ISubo; }
            set { m_MyAlmanacData.ISubo = value; }
        }

        /// <summary>
        /// Rate of right ascension
        /// </summary>
        public double OmegaDot
        {
            get { return m_MyAlmanacData.OmegaDot; }
            set { m_MyAlmanacData.OmegaDot = value; }
        }

        /// <summary>
        /// Right ascension
        /// </summary>
        public double OmegaSubo
        {
            get { return m_MyAlmanacData.OmegaSubo; }
            set { m_MyAlmanacData.OmegaSubo = value; }
        }

        /// <summary>
        /// Argument of perigree
        /// </summary>
        public double Omega
        {
            get { return m_MyAlmanacData.Omega; }
            set { m_MyAlmanacData.Omega = value; }
        }

        /// <summary>
        /// mean anomaly
        /// </summary>
        public double MSubo
        {
            get { return m_MyAlmanacData.MSubo; }
            set { m_MyAlmanacData.MSubo = value; }
        }

        /// <summary>
        /// Almanac satellite health
        /// </summary>
        public byte AlmHealth
        {
            get { return m_MyAlmanacData.AlmHealth; }
            set { m_MyAlmanacData.AlmHealth = value; }
        }

        /// <summary>
        /// Output of Data as MBaseMesage Data;
        /// </summary>
        public string Output
        {
            get
            {
                // Uses SatelliteData.GetSatName rather than SatName, so this text can differ from
                // SatName for systems other than GPS and GLONASS.
                return "Almanac of satellite: " + SatelliteData.GetSatName(m_MyAlmanacData.SatID, m_MyAlmanacData.SatSystem);
            }
        }


        /// <summary>
        /// This constructor does not call the base copy constructor, so a new almanac message
        /// starts with an empty trace route.
        /// </summary>
        public MAlmanacData(short satNumber)
        {
            m_MyAlmanacData = new AlmanacData(satNumber);
        }

        ///	<summary>
        /// Copy operator for objects of type MAlmanacData.
        ///	</summary>
        /// <param name="source">The source code area from where data are copied.</param>
        public MAlmanacData(MAlmanacData source):base(source)
        {
            // The base copy constructor carries over the trace route, and the almanac itself is
            // copied through the AlmanacData copy constructor.
            this.m_MyAlmanacData = new AlmanacData(source.MyAlmanacData);
        }

        /// <summary>
        /// Creates a copy of MAlmanacData.
        /// </summary>
        /// <returns>Deep copy of the element.</returns>
        public override object Clone()
        {
            MAlmanacData cc = new MAlmanacData(this);
            return cc;
        }

        /// <summary>
        /// Message-name for MAlmanacData.
        /// </summary>
        public override string MessageName
        {
            get
            {
                return "MAlmanacData";
            }
        }
        #region Implementation of ISatInfoData

        /// <summary>
        /// Satellite id number of the satellite
        /// </summary>
        public short SatID
        {
            get { return m_MyAlmanacData.SatID; }
            set { m_MyAlmanacData.SatID = value; }
        }


        #endregion Implementation of ISatInfoData
	}
}
