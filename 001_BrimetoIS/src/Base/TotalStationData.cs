using System;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Properties;

namespace Brimeto.IS.Base
{
	using System.Runtime.Serialization;


	/// <summary>
	/// Measurement data from the total station independantly of the station time stamp.
	/// </summary>
	[Serializable]
	public class TotalStationData
	{
		#region private members

		/// <summary>
		/// sender time
		/// </summary>
		private GPSTime m_MeasurementTimeStamp;

		/// <summary>
		/// sender configuration name
		/// </summary>
		private string m_SenderConfiguration=String.Empty;

		/// <summary>
		/// station id, enumerated by the system administrator
		/// </summary>
		private int m_InstrumentID;

		/// <summary>
		/// station key, deprecated
		/// </summary>
		private int m_InstrumentKey;

		/// <summary>
		/// station name, deprecated
		/// </summary>
		private string m_InstrumentName=String.Empty;

		/// <summary>
		/// instrument height from reference position
		/// </summary>
		private double m_InstrumentHeight = 0.0;

		/// <summary>
		/// horizontal collimation error of Total station
		/// </summary>
		private double m_HzCollimation = 0.0;

		/// <summary>
		/// the j parameter used in the model to calculate refracition in the observed vertical angle
		/// </summary>
		private double m_JConstant = 0.0;

		/// <summary>
		/// the n parameter used in the model to calculate refracition in the observed vertical angle
		/// </summary>
		private double m_NConstant = 0.0;

		/// <summary>
		/// the scale factor used in the model to calculate refracition in the observed vertical angle
		/// </summary>
		private double m_ScaleFactor = 0.0;

		/// <summary>
		/// the vertical collimation error of Total station
		/// </summary>
		private double m_VCollimation = 0.0;

		/// <summary>
		/// the refraction coeffecient used inthe model to calculate refracition in the observed vertical angle
		/// </summary>
		private double m_RefractionCoeff = 0.0;

		/// <summary>
		/// flag telling whether the position of the station is fixed
		/// </summary>
		private bool m_IsFixed=false;

		/// <summary>
		/// instrument's firmaware version
		/// </summary>
		private string m_InstrumentFirmwareVersion=String.Empty;

		/// <summary>
		/// instrument's serial number
		/// </summary>
		private string m_InstrumentSerialNumber=String.Empty;

		/// <summary>
		/// The start of round (i.e. measurement set) time of the measurements below.
		/// </summary>
		private GPSTime m_StartOfRound;

		/// <summary>
		/// The end of round (i.e. measurement set) time of the measurements below.
		/// </summary>
		private GPSTime m_EndOfRound;

		#endregion private members
        

		#region properties
        /// <summary>
        /// Name of the sender configuration; set from the constructor and carried along in
        /// serialization and copies.
        /// </summary>
        public string SenderConfiguration
        {
            get
            { return m_SenderConfiguration; }
            set
            { m_SenderConfiguration=value;}
        }

        /// <summary>
        /// type conversion: valueClass <-> measurement time
        /// </summary>
        public GPSTime MeasurementTimeStamp
		{
			get
			{ return m_MeasurementTimeStamp; }
			set
			{ m_MeasurementTimeStamp=value;}
		}

		/// <summary>
		/// type conversion: valueClass <-> instrument ID
		/// </summary>
		public int InstrumentID
		{
			get
			{ return m_InstrumentID; }
			set
			{ m_InstrumentID=value; }
		}

		/// <summary>
		/// type conversion: valueClass <-> instrument key
		/// </summary>
		public int InstrumentKey
		{
			get
			{ return m_InstrumentKey; }
			set
			{ m_InstrumentKey=value; }
		}

        /// <summary>
        /// type conversion: valueClass <-> instrument name
        /// </summary>
		public string InstrumentName
		{
			get
			{ return m_InstrumentName; }
			set
			{ m_InstrumentName=value; }
		}

		/// <summary>
		/// Gets or sets the instrument height.
		/// </summary>
		/// <value>The instrument height.</value>
		public double InstrumentHeight
		{
			get { return m_InstrumentHeight; }
			set { m_InstrumentHeight = value; }
		}

        /// <summary>
        /// Gets or sets horizontal collimation error of Total station
        /// </summary>
		public double HzCollimation
		{
			get { return m_HzCollimation; }
			set { m_HzCollimation = value; }
		} 

        /// <summary>
        /// Parameter of the refraction model for the observed vertical angle.
        /// </summary>
        public double JConstant
        {
            get { return m_JConstant; }
            set { m_JConstant = value; }
        } 

        public double NConstant
        {
            get { return m_NConstant; }
            set { m_NConstant = value; }
        } 

        public double ScaleFactor
        {
            get { return m_ScaleFactor; }
            set { m_ScaleFactor = value; }
        } 

        /// <summary>
        /// Gets or sets vertical collimation error of Total station
        /// </summary>
        public double VCollimation
		{
			get { return m_VCollimation; }
			set { m_VCollimation = value; }
		} 

        public double RefractionCoeff
        {
            get { return m_RefractionCoeff; }
            set { m_RefractionCoeff = value; }
        } 

        /// <summary>
        /// Determines whether the instrument's position is fixed.
        /// </summary>
        public bool IsFixed
		{
			get { return m_IsFixed;}
			set { m_IsFixed = value; }
		}

		/// <summary>
		/// Gets or sets the firmware version of instrument .
		/// </summary>
		/// <value>The firmware version of instrument.</value>
		public string InstrumentFirmwareVersion
		{
			get { return m_InstrumentFirmwareVersion; }
			set { m_InstrumentFirmwareVersion = value; }
		}

		/// <summary>
		/// Gets or sets the serial number of instrument .
		/// </summary>
		/// <value>The serial number of instrument.</value>
		public string InstrumentSerialNumber
		{
			get { return m_InstrumentSerialNumber; }
			set { m_InstrumentSerialNumber = value; }
		}

		/// <summary>
		/// Gets or sets the start of round (i.e. measurement set) time of the measurements.
		/// </summary>
		/// <value>The start of round (i.e. measurement set) time of the measurements .</value>
		public GPSTime StartOfRound
		{
			get { return this.m_StartOfRound; }
			set { this.m_StartOfRound = value; }
		}

		/// <summary>
		/// Gets or sets the end of round (i.e. measurement set) time of the measurements.
		/// </summary>
		/// <value>The end of round (i.e. measurement set) time of the measurements .</value>
		public GPSTime EndOfRound
		{
			get { return this.m_EndOfRound; }
			set { this.m_EndOfRound = value; }
		}
		
		#endregion properties


		#region constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="TotalStationData"/> class.
		/// </summary>
		/// <param name="measTimeStamp">The measurements timestamp.</param>
		/// <param name="senderConfiguration">The sender configuration name.</param>
		/// <param name="startRound">The start of round time.</param>
		/// <param name="endRound">The end of round time.</param>
		public TotalStationData(
            GPSTime measTimeStamp,
            string senderConfiguration,
            GPSTime startRound,
            GPSTime endRound) 
		{
			// Only the time stamps and sender configuration are set here; numeric fields stay at
			// 0.0, strings at empty and IsFixed at false until assigned.
			m_MeasurementTimeStamp = measTimeStamp;
			m_SenderConfiguration = senderConfiguration;
			m_StartOfRound = startRound;
			m_EndOfRound = endRound;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="TotalStationData"/> class.
		/// </summary>
		/// <param name="source">The source.</param>
		public TotalStationData(TotalStationData source)
		{
			// Copies every field one by one, so a field added to the class must also be added here
			// or copies will silently lose it.
			m_InstrumentID = source.InstrumentID;
			m_InstrumentKey = source.InstrumentKey;
			m_InstrumentName = source.InstrumentName;
			m_IsFixed = source.IsFixed;
			m_MeasurementTimeStamp = source.MeasurementTimeStamp;
			m_SenderConfiguration = source.SenderConfiguration;
			m_InstrumentHeight = source.InstrumentHeight;
            m_HzCollimation = source.HzCollimation;
            m_JConstant = source.JConstant;
            m_NConstant = source.NConstant;
            m_RefractionCoeff = source.RefractionCoeff;
            m_ScaleFactor = source.ScaleFactor;
            m_VCollimation = source.VCollimation;
			m_InstrumentFirmwareVersion = source.InstrumentFirmwareVersion;
			m_InstrumentSerialNumber = source.InstrumentSerialNumber;
			m_StartOfRound = source.StartOfRound;
			m_EndOfRound = source.EndOfRound;
		}

		#endregion constructors


		#region serializing stuff
		
		/// <summary>
		/// Initializes a new instance of the <see cref="TotalStationData"/> class.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		public TotalStationData(SerializationInfo info, StreamingContext context) 
		{
			// The field keys read here must match the ones written in GetObjectData exactly;
			// renaming any key on one side breaks reading of previously serialized data.
			m_MeasurementTimeStamp = new GPSTime(info.GetDecimal("rT"));
			m_SenderConfiguration = info.GetString("c");
			m_InstrumentID = info.GetInt32("i");
			m_InstrumentKey = info.GetInt32("ik");
			m_InstrumentName = info.GetString("in");
			m_IsFixed = info.GetBoolean("fi");
			m_InstrumentHeight = info.GetDouble("ih");
			m_HzCollimation = info.GetDouble("hc");
            m_JConstant = info.GetDouble("j"); 
            m_NConstant = info.GetDouble("n");
            m_RefractionCoeff = info.GetDouble("rc");
            m_ScaleFactor = info.GetDouble("sf");
            m_VCollimation = info.GetDouble("vc");          
            m_InstrumentFirmwareVersion = info.GetString("fw");
			m_InstrumentSerialNumber = info.GetString("sn");
			// Round times are rebuilt from decimals, so GPSTime has to stay constructible from the
			// decimal form it is stored in.
			m_StartOfRound = new GPSTime(info.GetDecimal("sR"));
			m_EndOfRound = new GPSTime(info.GetDecimal("eR"));
		}

		/// <summary>
		/// Populates a <see cref="SerializationInfo"></see> with the data needed to serialize the target object.
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"></see> to populate with data.</param>
		/// <param name="context">The destination (see <see cref="StreamingContext"></see>) for this serialization.</param>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Each key is short to keep the serialized stream small; keep this list and the
			// deserializing constructor in step, one key per field.
			info.AddValue("rT",m_MeasurementTimeStamp);
			info.AddValue("c",m_SenderConfiguration);
			info.AddValue("i",m_InstrumentID);
			info.AddValue("ik",m_InstrumentKey);
			info.AddValue("in",m_InstrumentName);
			info.AddValue("fi",m_IsFixed);
			info.AddValue("ih",m_InstrumentHeight);
			info.AddValue("hc",m_HzCollimation);
            info.AddValue("j",m_JConstant);
            info.AddValue("n",m_NConstant);
            info.AddValue("rc",m_RefractionCoeff);
            info.AddValue("sf",m_ScaleFactor);
            info.AddValue("vc",m_VCollimation);
            info.AddValue("fw",m_InstrumentFirmwareVersion);
			info.AddValue("sn",m_InstrumentSerialNumber);
			info.AddValue("sR",m_StartOfRound);
			info.AddValue("eR",m_EndOfRound);
		}

		#endregion serializing stuff


        /// <summary>
        /// Write self to an IPropertyKey.
        /// </summary>
        /// <param name="key"></param>
        public void Write(IPropertyKey key)
        {
            // Times are stored as tick counts so they can be read back with Int64.Parse in Read
            // without any date format or culture.
            key.Write("MeasurementTime [Ticks]", m_MeasurementTimeStamp.GPSDateTime.Ticks);
            key.Write("Instrument ID", m_InstrumentID);
            key.Write("Instrument Key", m_InstrumentKey);
            key.Write("Instrument Name", m_InstrumentName);
            // Doubles are written with the invariant culture so a decimal comma on one machine
            // cannot break parsing on another.
            key.Write("Instrument Height [m]", m_InstrumentHeight.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            key.Write("HzCollimation", m_HzCollimation.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) );
            key.Write("JConstant", m_JConstant.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) ); 
            key.Write("NConstant", m_NConstant.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) );
            key.Write("ScaleFactor", m_ScaleFactor.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) );
            key.Write("VCollimation", m_VCollimation.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) );
            key.Write("RefractionCoeff", m_RefractionCoeff.ToString(System.Globalization.NumberFormatInfo.InvariantInfo) );
            key.Write("IsFixed", m_IsFixed);
            key.Write("Instrument FwVersion", m_InstrumentFirmwareVersion);
            key.Write("Instrument SerialNr", m_InstrumentSerialNumber);
            key.Write("StartRound [Ticks]", m_StartOfRound.GPSDateTime.Ticks);
            key.Write("EndRound [Ticks]", m_EndOfRound.GPSDateTime.Ticks);
        }


        /// <summary>
        /// Reads self from an IPropertyKey.
        /// </summary>
        /// <param name="key"></param>
        public void Read(IPropertyKey key)
        {
            // A missing time entry falls back to DateTime.MinValue ticks, giving the earliest
            // possible time rather than an exception.
            this.m_MeasurementTimeStamp = new GPSTime(new DateTime(
                Int64.Parse((string)key.Read("MeasurementTime [Ticks]",
                DateTime.MinValue.Ticks.ToString()))));
            // Each read passes the current field value as default, so a missing entry leaves that
            // field unchanged.
            this.m_InstrumentID = (int) key.Read("Instrument ID", this.m_InstrumentID);
            this.m_InstrumentKey = (int) key.Read("Instrument Key", this.m_InstrumentKey);
            this.m_InstrumentName = (string) key.Read("Instrument Name", this.m_InstrumentName);
            // The default here is formatted and parsed with the invariant culture, matching Write.
            string temp = (string) key.Read("Instrument Height [m]", this.m_InstrumentHeight.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            this.m_InstrumentHeight = Double.Parse(temp,System.Globalization.NumberFormatInfo.InvariantInfo);
            temp = (string) key.Read("HzCollimation", this.m_HzCollimation.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            this.m_HzCollimation = Double.Parse(temp,System.Globalization.NumberFormatInfo.InvariantInfo);
            temp = (string) key.Read("JConstant", this.m_JConstant.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            this.m_JConstant = Double.Parse(temp,System.Globalization.NumberFormatInfo.InvariantInfo);
            temp = (string) key.Read("NConstant", this.m_NConstant.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            this.m_NConstant = Double.Parse(temp,System.Globalization.NumberFormatInfo.InvariantInfo);
            temp = (string) key.Read("ScaleFactor", this.m_ScaleFactor.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            this.m_ScaleFactor = Double.Parse(temp,System.Globalization.NumberFormatInfo.InvariantInfo);
            temp = (string) key.Read("VCollimation", this.m_VCollimation.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            this.m_VCollimation = Double.Parse(temp,System.Globalization.NumberFormatInfo.InvariantInfo);
            temp = (string) key.Read("RefractionCoeff", this.m_RefractionCoeff.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            this.m_RefractionCoeff = Double.Parse(temp,System.Globalization.NumberFormatInfo.InvariantInfo);
            // The casts assume the key returns the same type it was written with; a mismatched
            // type throws InvalidCastException.
            this.m_IsFixed = key.Read("IsFixed", m_IsFixed);
            this.m_InstrumentFirmwareVersion = (string) key.Read("Instrument FwVersion", this.m_InstrumentFirmwareVersion);
            this.m_InstrumentSerialNumber = (string) key.Read("Instrument SerialNr", this.m_InstrumentSerialNumber);
            this.m_StartOfRound = new GPSTime(new DateTime(
                Int64.Parse((string)key.Read("StartRound [Ticks]",
                DateTime.MinValue.Ticks.ToString()))));
            this.m_EndOfRound = new GPSTime(new DateTime(
                Int64.Parse((string)key.Read("EndRound [Ticks]",
                DateTime.MinValue.Ticks.ToString()))));
        }
	}
}
