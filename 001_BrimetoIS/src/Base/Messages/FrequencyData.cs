/*
 * Holds the measurements of one signal (signal-to-noise ratio, pseudorange, phase, Doppler, cycle
 * slip counter and flag values) together with the frequency and tracking type pair they belong to.
 * Copies are made through the copy constructor, which Clone also uses. For custom serialization,
 * GetObjectData writes the values and the (info, str) constructor reads them back. Both build
 * their keys from the caller's prefix str, so several instances can share one SerializationInfo as
 * long as each uses a distinct prefix and both sides use the same one.
 */
namespace Brimeto.IS.Base.Messages
{
	using System;
	using Brimeto.IS.Base.GNSS;
	using Brimeto.Geodetic.Math;
    

	///<summary>Stores and keeps track of Core GPS satellite data.</summary>
	public class FrequencyData : ICloneable
	{
		#region Serialization

		/// <summary>
		/// Slots in the double array exchanged under the "Dou" key; GetObjectData and the
		/// serialization constructor must use the same slot for each value.
		/// </summary>
		private const int Ser_Snr = 0;
		private const int Ser_Code = 1;
		private const int Ser_Phase = 2;
		private const int Ser_Doppler = 3;
		private const int Ser_AllFreq = 4;

		#endregion

		#region Membervariables
		private FrequencyAndTrackType m_Freq = new FrequencyAndTrackType();
		private float				  m_Snr;
		private double				  m_PseudoRange;
		private double				  m_Phase;
		private ushort				  m_CycleSlipCounter;
		private double				  m_Doppler;
		private byte				  m_MeasurementFlags;
		private bool				  m_AnotherMeasurementBytePresent;
		#endregion

		#region Properties
		/// <summary>
		/// Reads and writes the frequency part of m_Freq directly, so changing it alters the pair
		/// that MaxFrequencyDescriptor.Update reads together with TypeOfTracking.
		/// </summary>
		public FrequencyType FreqType
		{
			get
			{
				return m_Freq.frType;
			}
			set
			{
				m_Freq.frType = value;
			}
		}
		public TrackType TypeOfTracking
		{
			get
			{
				return m_Freq.trType;
			}
			set
			{
				m_Freq.trType = value;
			}
		}
		public float Snr {get{ return m_Snr;} set{m_Snr = value;}}
		public double PseudoRange {get{ return m_PseudoRange;} set{m_PseudoRange = value;}}
		public double Phase {get{ return m_Phase;} set{m_Phase = value;}}
		public ushort  CycleSlipCounter {get{ return m_CycleSlipCounter;} set{m_CycleSlipCounter = value;}}
		public double Doppler {get{ return m_Doppler;} set{m_Doppler = value;}}
		public byte MeasurementFlags {get{ return m_MeasurementFlags;} set{m_MeasurementFlags = value;}}
		public bool AnotherMeasurementBytePresent {get{ return m_AnotherMeasurementBytePresent;} set{m_AnotherMeasurementBytePresent = value;}}
		#endregion

		#region Constructor/Destructor
	
		///<summary>The default Constructor</summary>
		public FrequencyData()
		{
		}

		///<summary>Standard Copy-Constructor</summary>
		///<param name="src"> The object to copy from </param>
		public FrequencyData(FrequencyData src)
		{
			// Takes the pair through m_Freq.Clone() rather than copying the reference; the other
			// members are value types.
			this.m_Freq = src.m_Freq.Clone(); ;
			this.m_Snr = src.Snr;
			this.m_PseudoRange = src.PseudoRange;
			this.m_Phase = src.Phase;
			this.m_CycleSlipCounter = src.CycleSlipCounter;
			this.m_Doppler = src.Doppler;
			this.m_MeasurementFlags = src.MeasurementFlags;
			this.m_AnotherMeasurementBytePresent = src.AnotherMeasurementBytePresent;
		}

		public FrequencyData( System.Runtime.Serialization.SerializationInfo info,string str)
		{
			// The frequency pair reads its own entries under the same prefix first. The
			// measurement values then come from one double array, and Snr is narrowed back to
			// float from the double that GetObjectData wrote.
			m_Freq = new FrequencyAndTrackType(info,str);
			double[] doubles = (double[])info.GetValue(str+"Dou",typeof(double[]));
			m_Snr         = (float)doubles[Ser_Snr];
			m_PseudoRange = doubles[Ser_Code];
			m_Phase       = doubles[Ser_Phase];
			m_Doppler     = doubles[Ser_Doppler];
			m_CycleSlipCounter = info.GetUInt16(str+"sC");
			m_MeasurementFlags = info.GetByte(str+"mF");
			m_AnotherMeasurementBytePresent = info.GetBoolean(str+"aF");
	
		}

		public void GetObjectData( System.Runtime.Serialization.SerializationInfo info, string str )
		{
			double[] doubles = new double[4];

			doubles[Ser_Snr]   = m_Snr;
			doubles[Ser_Code]  = m_PseudoRange;  
			doubles[Ser_Phase] = m_Phase;
			doubles[Ser_Doppler] = m_Doppler;

			m_Freq.GetObjectData(info,str);
			info.AddValue(str+"Dou",doubles,typeof(double[]) );  
			info.AddValue(str+"sC",m_CycleSlipCounter);
			info.AddValue(str+"mF",m_MeasurementFlags);
			info.AddValue(str+"aF",m_AnotherMeasurementBytePresent);

	
		}
		#endregion

		#region ICloneable Members
		public object Clone()
		{
			return new FrequencyData(this);
		}

		#endregion
	}
}
