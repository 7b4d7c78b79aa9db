/*
 * Holds one raw observation: point and instrument identifiers, angle and distance readings, their
 * standard deviations, prism and atmosphere values, and the time bounds of its round. An instance
 * can be built from timing and sender data alone, copied field by field from another instance, or
 * rebuilt from a SerializationInfo that GetObjectData fills under matching short keys. Write and
 * Read store the same values in an IPropertyKey under readable labels, with doubles as
 * invariant-culture strings and times as DateTime tick counts. Read can only find what Write
 * stored while the labels in both methods stay identical.
 */
using Soap = System.Runtime.Serialization;
using Brimeto.IS.Base.Properties;
using System;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Summary description for RawMeasurementData.
	/// This object carries all data about a raw observation.
	/// </summary>
	[Serializable]
	public class RawMeasurementData
	{
		private GPSTime m_MeasurementTimeStamp;	
		private int m_PointID;
		private int m_PointKey;			
		/// <summary>
		/// Starts as an empty string, so an instance made by the timing constructor reports an
		/// empty point name rather than null.
		/// </summary>
		private string m_PointName = string.Empty;					
		private int m_InstrumentID;
		private int m_InstrumentKey;
		private double m_TargetHeight;
		private double m_HorizontalCircleReading;
		private double m_VerticalAngle;
		private double m_SlopeDistance;
		private double m_EDMDistance;
		private double m_StdDevHorizontalCircleReading;
		private double m_StdDevVerticalAngle;
		private double m_StdDevSlopeDistance;
		private double m_DistancePPM;
		private int m_Face;
		private double m_PrismConstant;
		private double m_PrismOffset;
		private bool m_IsFixed;
		private double m_Temperature;
		private double m_Pressure;
		private GPSTime m_StartOfRound;
		private GPSTime m_EndOfRound;
	
		
		/// <summary>
		/// Its backing field is declared just below this property. The field starts empty, but the
		/// timing constructor overwrites it with whatever it is passed, null included.
		/// </summary>
		public string SenderConfiguration
		{
			get{return m_SenderConfiguration;}
			set{m_SenderConfiguration = value;}
		}
		private string m_SenderConfiguration = string.Empty;
		public GPSTime MeasurementTimeStamp
		{
			get{return m_MeasurementTimeStamp;}
			set{m_MeasurementTimeStamp = value;}
		}
		public int PointID
		{
			get{return m_PointID;}
			set {m_PointID = value;}
		}
		public int PointKey
		{
			get {return m_PointKey;}
			set {m_PointKey = value;}
		}
		public string PointName
		{
			get {return m_PointName;}
			set {m_PointName = value;} 
		}
		public int InstrumentID
		{
			get {return m_InstrumentID;}
			set {m_InstrumentID = value;}
		}
		public int InstrumentKey
		{
			get {return m_InstrumentKey;}
			set {m_InstrumentKey = value;}
		}
		public double TargetHeight
		{
			get {return m_TargetHeight;}
			set {m_TargetHeight = value;}
		}
		public double HorizontalCircleReading
		{
			get {return m_HorizontalCircleReading;}
			set {m_HorizontalCircleReading = value;}
		}
		public double VerticalAngle
		{
			get {return m_VerticalAngle;}
			set {m_VerticalAngle = value;}
		}
		public double SlopeDistance
		{
			get {return m_SlopeDistance;}
			set {m_SlopeDistance = value;}
		}
		public double EDMDistance
		{
			get {return m_EDMDistance;}
			set {m_EDMDistance= value;}
		}
		public double DistancePPM
		{
			get {return m_DistancePPM;}
			set {m_DistancePPM = value;}
		}
		public double StdDevHorizontalCircleReading
		{
			get {return m_StdDevHorizontalCircleReading;}
			set {m_StdDevHorizontalCircleReading = value;}
		}
		public double StdDevVerticalAngle
		{
			get {return m_StdDevVerticalAngle;}
			set {m_StdDevVerticalAngle = value;}
		}
		public double StdDevSlopeDistance
		{
			get {return m_StdDevSlopeDistance;}
			set {m_StdDevSlopeDistance = value;}
		}
		public int Face
		{
			get {return m_Face;}
			set {m_Face = value;}
		}
		public double PrismConstant
		{
			get {return m_PrismConstant;}
			set {m_PrismConstant = value;}
		}
		public double PrismOffset
		{
			get {return m_PrismOffset;}
			set {m_PrismOffset = value;}
		}
		public bool IsFixed
		{
			get {return m_IsFixed;}
			set {m_IsFixed = value;}
		}
		public double Temperature
		{
			get {return m_Temperature;}
			set {m_Temperature = value;}
		}
		public double Pressure
		{
			get {return m_Pressure;}
			set {m_Pressure = value;}
		}
		public GPSTime StartOfRound
		{
			get {return m_StartOfRound;}
			set {m_StartOfRound = value;}
		}
		public GPSTime EndOfRound
		{
			get {return m_EndOfRound;}
			set {m_EndOfRound = value;}
		}

		/// <summary>
		/// Sets only the timestamp, the sender configuration and the round bounds. Every reading,
		/// identifier, deviation and flag keeps its default (0, false or the empty point name)
		/// until it is assigned through the properties.
		/// </summary>
		public RawMeasurementData(GPSTime measTimeStamp, string senderConfiguration, GPSTime startRound, GPSTime endRound)
		{
			m_MeasurementTimeStamp = measTimeStamp;
			m_SenderConfiguration = senderConfiguration;
			m_StartOfRound = startRound;
			m_EndOfRound = endRound;
		}

		#region Constructors
		/// <summary>
		/// Assigns each of the 24 fields from source, one by one. A field added to the class must
		/// also be added here, or copies will carry that field's default instead of the source
		/// value. A null source throws NullReferenceException on the first property access.
		/// </summary>
		public RawMeasurementData(RawMeasurementData source)
		{
			m_Face = source.Face;
			m_HorizontalCircleReading = source.HorizontalCircleReading;
			m_InstrumentID = source.InstrumentID;
			m_InstrumentKey = source.InstrumentKey;
			m_IsFixed = source.IsFixed;
			m_MeasurementTimeStamp = source.MeasurementTimeStamp;
			m_PointID = source.PointID;
			m_PointKey = source.PointKey;
			m_PointName = source.PointName;
			m_Pressure = source.Pressure;
			m_PrismConstant = source.PrismConstant;
			m_PrismOffset = source.m_PrismOffset;
			m_SenderConfiguration = source.SenderConfiguration;
			m_SlopeDistance = source.SlopeDistance;
			m_EDMDistance = source.EDMDistance;
			m_DistancePPM = source.DistancePPM;
			m_StdDevHorizontalCircleReading = source.StdDevHorizontalCircleReading;
			m_StdDevSlopeDistance = source.StdDevSlopeDistance;
			m_StdDevVerticalAngle = source.StdDevVerticalAngle;
			m_Temperature = source.Temperature;
			m_VerticalAngle = source.VerticalAngle;
			m_TargetHeight = source.TargetHeight;
            m_StartOfRound = source.StartOfRound;
            m_EndOfRound = source.EndOfRound;
		}
		// This is for Soap serialization
		public RawMeasurementData( Soap.SerializationInfo info, Soap.StreamingContext context )
		{
			// Each value is read back under the same short key that GetObjectData writes, so the
			// two key lists must be changed together. A key that is absent from info makes its
			// SerializationInfo getter throw. The three time values are read as decimals and each
			// is wrapped in a new GPSTime.
			m_MeasurementTimeStamp = new GPSTime(info.GetDecimal("rT"));
			m_SenderConfiguration = info.GetString( "c" );
			m_Face = info.GetInt32( "f" );
			m_HorizontalCircleReading = info.GetDouble( "ha" );
			m_InstrumentID = info.GetInt32( "i");
			m_InstrumentKey = info.GetInt32( "ik" );
			m_IsFixed = info.GetBoolean( "fi" );
			m_PointID = info.GetInt32( "p" );
			m_PointKey = info.GetInt32( "pk" );
			m_PointName = info.GetString( "pn" );
			m_Pressure = info.GetDouble( "pr" );
			m_PrismConstant = info.GetDouble( "pc" );
			m_PrismOffset = info.GetDouble( "po" );
			m_SlopeDistance = info.GetDouble( "sd" );
			m_EDMDistance = info.GetDouble( "ed" );
			m_DistancePPM = info.GetDouble( "dp" );
			m_StdDevHorizontalCircleReading = info.GetDouble( "sHa" );
			m_StdDevSlopeDistance = info.GetDouble( "sSd" );
			m_StdDevVerticalAngle = info.GetDouble( "sVa" );
			m_Temperature = info.GetDouble( "t" );
			m_VerticalAngle = info.GetDouble( "va" );
			m_TargetHeight = info.GetDouble( "th" );
			m_StartOfRound = new GPSTime(info.GetDecimal("sR"));
			m_EndOfRound = new GPSTime(info.GetDecimal("eR"));
		}
		#endregion

		#region Soap Serializer Support Functions
		// This is for Soap serialization
		public virtual void GetObjectData( Soap.SerializationInfo info, Soap.StreamingContext context )
		{
			// These key strings are the contract with the deserializing constructor.
			// SerializationInfo does not care about the order in which values are added, but every
			// name here must match a name the constructor reads.
			info.AddValue( "rT", m_MeasurementTimeStamp );
			info.AddValue( "c", m_SenderConfiguration);
			info.AddValue( "f", m_Face );
			info.AddValue( "ha", m_HorizontalCircleReading );
			info.AddValue( "i", m_InstrumentID );
			info.AddValue( "ik", m_InstrumentKey );
			info.AddValue( "fi", m_IsFixed );
			info.AddValue( "p", m_PointID );
			info.AddValue( "pk", m_PointKey );
			info.AddValue( "pn", m_PointName );
			info.AddValue( "pr", m_Pressure );
			info.AddValue( "pc", m_PrismConstant );
			info.AddValue( "po", m_PrismOffset );
			info.AddValue( "sd", m_SlopeDistance );
			info.AddValue( "ed", m_EDMDistance );
			info.AddValue( "dp", m_DistancePPM );
			info.AddValue( "sHa", m_StdDevHorizontalCircleReading );
			info.AddValue( "sSd", m_StdDevSlopeDistance );
			info.AddValue( "sVa", m_StdDevVerticalAngle );
			info.AddValue( "t", m_Temperature );
			info.AddValue( "va", m_VerticalAngle );
			info.AddValue( "th", m_TargetHeight );
			info.AddValue( "sR", m_StartOfRound);
			info.AddValue( "eR", m_EndOfRound);
		}
		#endregion

		/// <summary>
		/// Stores every value except SenderConfiguration under a human-readable label, so Read
		/// leaves that field as it was. Doubles go through InvariantInfo, so 0.0123 is stored as
		/// "0.0123" whatever the thread culture is. The three times are stored as DateTime tick
		/// counts taken from GPSDateTime.
		/// </summary>
		public void Write(IPropertyKey key)
		{
			key.Write("MeasurementTime [Ticks]", MeasurementTimeStamp.GPSDateTime.Ticks);
			key.Write("Point ID", m_PointID);
			key.Write("Point Key", m_PointKey);
			key.Write("Point Name", m_PointName);
			key.Write("Instrument ID", m_InstrumentID);
			key.Write("Instrument Key", m_InstrumentKey);
			// Each label text is also the lookup key in Read. Editing a label here without the
			// same edit in Read makes Read get its fallback value for that entry.
			key.Write("Target Height [m]", m_TargetHeight.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
			key.Write("Hz CircleRead [rad]", m_HorizontalCircleReading.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
			key.Write("VAngle [rad]", m_VerticalAngle.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
			key.Write("Slope Dist [m]", m_SlopeDistance.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
			key.Write("EDM Dist [m]", m_EDMDistance.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
			key.Write("StdDev HzCircleRead", m_StdDevHorizontalCircleReading.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
			key.Write("StdDev VAngle", m_StdDevVerticalAngle.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
			key.Write("StdDev SlopeDist", m_StdDevSlopeDistance.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
			key.Write("Dist PPM", m_DistancePPM.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
			key.Write("Face", m_Face);
			key.Write("PrismConst", m_PrismConstant.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
			key.Write("PrismOffset", m_PrismOffset.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
			key.Write("Fixed", m_IsFixed);
			key.Write("Temperature", m_Temperature.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
			key.Write("Pressure", m_Pressure.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
			// The round bounds use the same tick-count form as the measurement time, which is how
			// Read turns them back into a DateTime and then a GPSTime.
			key.Write("StartRound [Ticks]", m_StartOfRound.GPSDateTime.Ticks);
			key.Write("EndRound [Ticks]", m_EndOfRound.GPSDateTime.Ticks);
		}

		/// <summary>
		/// Uses the same labels as Write, in the same order. For every numeric, text and flag
		/// entry, key.Read gets the field's current value as its second argument (doubles formatted
		/// with InvariantInfo). Whenever that value is what comes back, the field stays unchanged.
		/// </summary>
		public void Read(IPropertyKey key)
		{
			// The returned string is parsed with long.Parse and wrapped in a DateTime, then a
			// GPSTime. The fallback is DateTime.MinValue.Ticks as a string, "0", which gives
			// DateTime.MinValue. A non-numeric string makes long.Parse throw FormatException.
			m_MeasurementTimeStamp = new GPSTime(new DateTime(long.Parse((string)key.Read("MeasurementTime [Ticks]", DateTime.MinValue.Ticks.ToString()))));
			m_PointID = (int)key.Read("Point ID", m_PointID);
			m_PointKey = (int)key.Read("Point Key", m_PointKey);
			m_PointName = (string)key.Read("Point Name", m_PointName);
			m_InstrumentID = (int)key.Read("Instrument ID", m_InstrumentID);
			m_InstrumentKey = (int)key.Read("Instrument Key", m_InstrumentKey);
			// double.Parse uses InvariantInfo to match Write. For example, "2.5" reads back as 2.5
			// even under a culture whose decimal separator is a comma. Text that is not a valid
			// number throws FormatException, and the read stops partway with earlier fields
			// already overwritten.
			m_TargetHeight = double.Parse((string)key.Read("Target Height [m]", m_TargetHeight.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)), System.Globalization.NumberFormatInfo.InvariantInfo);
			m_HorizontalCircleReading = double.Parse((string)key.Read("Hz CircleRead [rad]", m_HorizontalCircleReading.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)), System.Globalization.NumberFormatInfo.InvariantInfo);
			m_VerticalAngle = double.Parse((string)key.Read("VAngle [rad]", m_VerticalAngle.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)), System.Globalization.NumberFormatInfo.InvariantInfo);
			m_SlopeDistance = double.Parse((string)key.Read("Slope Dist [m]", m_SlopeDistance.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)), System.Globalization.NumberFormatInfo.InvariantInfo);
			m_EDMDistance	= double.Parse((string)key.Read("EDM Dist [m]", m_EDMDistance.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)), System.Globalization.NumberFormatInfo.InvariantInfo);;
			m_StdDevHorizontalCircleReading = double.Parse((string)key.Read("StdDev HzCircleRead", m_StdDevHorizontalCircleReading.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)), System.Globalization.NumberFormatInfo.InvariantInfo);
			m_StdDevVerticalAngle = double.Parse((string)key.Read("StdDev VAngle", m_StdDevVerticalAngle.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)), System.Globalization.NumberFormatInfo.InvariantInfo);
			m_StdDevSlopeDistance = double.Parse((string)key.Read("StdDev SlopeDist", m_StdDevSlopeDistance.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)), System.Globalization.NumberFormatInfo.InvariantInfo);
			m_DistancePPM = double.Parse((string)key.Read("Dist PPM", m_DistancePPM.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)), System.Globalization.NumberFormatInfo.InvariantInfo);
			// Face, like the identifiers above, is cast straight to int rather than parsed from
			// text, so whatever key.Read returns here must unbox as an int.
			m_Face = (int)key.Read("Face", m_Face);
			m_PrismConstant = double.Parse((string)key.Read("PrismConst", m_PrismConstant.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)), System.Globalization.NumberFormatInfo.InvariantInfo);
			m_PrismOffset = double.Parse((string)key.Read("PrismOffset", m_PrismOffset.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)), System.Globalization.NumberFormatInfo.InvariantInfo);
			m_IsFixed = key.Read("Fixed", m_IsFixed);
			m_Temperature = double.Parse((string)key.Read("Temperature", m_Temperature.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)), System.Globalization.NumberFormatInfo.InvariantInfo);
			m_Pressure = double.Parse((string)key.Read("Pressure", m_Pressure.ToString(System.Globalization.NumberFormatInfo.InvariantInfo)), System.Globalization.NumberFormatInfo.InvariantInfo);
			// Both round bounds repeat the measurement-time parsing, with the same "0" fallback
			// that gives DateTime.MinValue when the entry is absent.
			m_StartOfRound = new GPSTime(new DateTime(long.Parse((string)key.Read("StartRound [Ticks]", DateTime.MinValue.Ticks.ToString()))));
			m_EndOfRound = new GPSTime(new DateTime(long.Parse((string)key.Read("EndRound [Ticks]", DateTime.MinValue.Ticks.ToString()))));
		}
	}
}
