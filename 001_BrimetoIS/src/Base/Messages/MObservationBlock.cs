/*
 * Presents an observation record, an ObservationData, as a message; nearly every property and both
 * satellite methods forward to that record. The full constructors chain to the parameterless one,
 * which creates an empty record, and then fill it through the property setters, storing the
 * receive time both as a GPSTime and as separate week and seconds. Subclasses can swap the record
 * through the protected MyObservationData setter, and the copy constructor clones it instead of
 * sharing it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Brimeto.Geodetic.Math;
using Brimeto.IS.Base.GNSS;
using Brimeto.IS.Base.Notifier;


namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Summary description for MObservationBlock.
	/// </summary>
	/// 
	[Serializable()]
	public class MObservationBlock : MBaseMessage
	{
		#region Members

		/// <summary>
		/// The live record; ObservationBlock returns it without a copy, so changes made through
		/// that getter alter this message.
		/// </summary>
		private ObservationData m_ObservationBlock;

		#endregion Members

        #region Properties

        public override string MessageName
        {
            get { return "MObservationBlock"; }
        }

        /// <summary>
        /// Write-only hook for subclasses; it stores the given record as is, with no clone,
        /// replacing the one the parameterless constructor made.
        /// </summary>
        protected ObservationData MyObservationData
		{
			set { m_ObservationBlock = value;}
		} 

		public ObservationData ObservationBlock
		{
			get { return m_ObservationBlock;}
		}

		public Int32 WeekNumber
		{
			get { return m_ObservationBlock.WeekNumber;}
			set { m_ObservationBlock.WeekNumber = value;}
		}

		public Double ReceiveTime
		{
			get { return m_ObservationBlock.ReceiveTime;}
			set { m_ObservationBlock.ReceiveTime = value;}
		}

		public GPSTime ReceiveTimeStamp
		{
			get { return m_ObservationBlock.ReceiveTimeStamp;}
			set { m_ObservationBlock.ReceiveTimeStamp = value; }
		}

		public Double ClockOffset
		{
			get { return m_ObservationBlock.ClockOffset;}
			set { m_ObservationBlock.ClockOffset = value;}
		}

		public Int32 NumberOfSatellites
		{
			get { return m_ObservationBlock.NumberOfSatellites;}
		}

		public Boolean GpsGloOffsetPresent
		{
			get				{ return m_ObservationBlock.GpsGloOffsetPresent;}
			set				{ m_ObservationBlock.GpsGloOffsetPresent = value;}
		}

		public Boolean RaimInfoPresent
		{
			get { return m_ObservationBlock.RaimInfoPresent;}
			set { m_ObservationBlock.RaimInfoPresent = value;}
		}

		public Boolean AnotherFlagBytePresent
		{
			get { return m_ObservationBlock.AnotherFlagBytePresent;}
			set { m_ObservationBlock.AnotherFlagBytePresent = value;}
		}

		public Double GpsGlonassTimeOffset
		{
			get { return m_ObservationBlock.GpsGlonassTimeOffset;}
			set { m_ObservationBlock.GpsGlonassTimeOffset = value;}
		}

		public Int32 RaimInfo
		{
			get { return m_ObservationBlock.RaimInfo;}
			set { m_ObservationBlock.RaimInfo = value;}
		}

		public MaxFrequencyDescriptor FreqDescriptor
		{
			get { return m_ObservationBlock.FreqDescriptor;}
		}

		public String SatelliteString
		{
			get { return m_ObservationBlock.SatelliteString;}
		}

		public IEnumerable SatelliteDataBlock
		{
			get { return m_ObservationBlock.SatelliteDataBlock;}
		} 

		public void AddSatellite ( SatelliteData satData )
		{
			m_ObservationBlock.AddSatellite ( satData );
		}

		public void RemoveSatellite ( SatelliteData satData )
		{
			m_ObservationBlock.RemoveSatellite ( satData );
		}

		public Int32 UniqueStationID
		{
			get { return m_ObservationBlock.UniqueStationID;}
			set { m_ObservationBlock.UniqueStationID = value;}
		}

		public Int32 StationID
		{
			get { return m_ObservationBlock.StationID; }
			set { m_ObservationBlock.StationID = value;}
		}

		public String SenderConfiguration
		{
			get { return m_ObservationBlock.SenderConfiguration;}
			set { m_ObservationBlock.SenderConfiguration = value;}
		}

		#endregion Properties

		#region Public Methods

		public MObservationBlock ( int weekNumber, double receiveTime, double clockOffset, 
			bool gpsGloOffsetPresent, bool raimInfoPresent, bool anotherFlagBytePresent, 
			double gpsGlonassTimeOffset, int raimInfo ) : 
			this ( new GPSTime ( weekNumber, receiveTime ), clockOffset, gpsGloOffsetPresent,
			       raimInfoPresent, anotherFlagBytePresent, gpsGlonassTimeOffset, raimInfo )
		{
		}

		public MObservationBlock ( GPSTime receiveTime, double clockOffset, 
			bool gpsGloOffsetPresent, bool raimInfoPresent, bool anotherFlagBytePresent, 
			double gpsGlonassTimeOffset, int raimInfo ) : this ()
		{
			ReceiveTimeStamp = receiveTime;
			// Week and seconds come from the same GPSTime as ReceiveTimeStamp, so the three values
			// start in step.
			WeekNumber = receiveTime.Week;
			ReceiveTime = receiveTime.Seconds;
			ClockOffset = clockOffset;
			GpsGloOffsetPresent = gpsGloOffsetPresent;
			RaimInfoPresent = raimInfoPresent;
			AnotherFlagBytePresent = anotherFlagBytePresent;
			// Reads the flag back through its property after it was set above, so this line must
			// stay after that assignment; with the flag false the offset is stored as 0.0, so an
			// offset of 0.5 becomes 0.0.
			GpsGlonassTimeOffset = GpsGloOffsetPresent ? gpsGlonassTimeOffset : 0.0;
			// Same rule for RAIM: a raimInfo of 3 with RaimInfoPresent false is stored as 0.
			RaimInfo = RaimInfoPresent ? raimInfo : 0;
		}

		public MObservationBlock ()
		{
			m_ObservationBlock = new ObservationData();
		}

		public MObservationBlock ( MObservationBlock src ) : base ( src )
		{
			// After the base copies the MBaseMessage part, the source record is cloned rather than
			// shared.
			m_ObservationBlock = (ObservationData) src.m_ObservationBlock.Clone ();
		}

		public override Object Clone ()
		{
			MObservationBlock rc = new MObservationBlock ( this );

			return rc;
		}

		#endregion Public Methods
	}
}
