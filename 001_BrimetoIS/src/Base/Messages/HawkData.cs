using System;

using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Decoded roll and pitch of one station; immutable after construction.
	/// </summary>
	[Serializable]
	public class TiltData : ICloneable
    {
		#region Members

        private bool m_UnknownFormat;

        private double m_Roll;

        private double m_Pitch;


        private GPSTime m_TimeStamp;

        private int m_UniqueStationID;

		#endregion Members

        /// <summary>
        /// Gets the unknown format.
        /// </summary>
        /// <value>The unknown format.</value>
        public bool UnknownFormat
        { 
            get { return m_UnknownFormat; } 
        }

        /// <summary>
        /// Gets the roll.
        /// </summary>
        /// <value>The roll.</value>
        public double Roll
        { 
            get { return m_Roll; } 
        }

        /// <summary>
        /// Gets the pitch.
        /// </summary>
        /// <value>The pitch.</value>
        public double Pitch
        { 
            get { return m_Pitch; } 
        }


        /// <summary>
        /// Gets the time stamp.
        /// </summary>
        /// <value>The time stamp.</value>
        public GPSTime TimeStamp
        { 
            get { return m_TimeStamp; } 
        }


        /// <summary>
        /// Gets the unique station ID.
        /// </summary>
        /// <value>The unique station ID.</value>
        public int UniqueStationID
        { 
            get { return m_UniqueStationID; } 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TiltData"/> class.
        /// </summary>
        /// <param name="format">if set to <c>true</c> unknown format.</param>
        /// <param name="roll">The roll.</param>
        /// <param name="pitch">The pitch.</param>
        /// <param name="timeStamp">The TimeStamp.</param>
        /// <param name="id">The unique station ID.</param>
        public TiltData( bool format, double roll, double pitch, GPSTime timeStamp, int id )
        {
            m_UnknownFormat = format;
            m_Roll = roll;
            m_Pitch = pitch;
            m_TimeStamp = timeStamp; 
            m_UniqueStationID = id;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TiltData"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public TiltData( TiltData source )
        {
            m_UnknownFormat = source.UnknownFormat;
            m_Roll = source.Roll;
            m_Pitch = source.Pitch;
            // The time stamp is cloned so copies do not share a mutable GPSTime.
            m_TimeStamp =( GPSTime )source.TimeStamp.Clone();
            m_UniqueStationID = source.UniqueStationID;
        }

		#region Methods

		#region ICloneable Members

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns></returns>
        public object Clone()
		{
            return new TiltData( this );
		}

		#endregion

		#endregion Methods
	}


    [Serializable]
    public class MTiltDataDecoded : MBaseMessage
    {
        private TiltData m_CurrentTiltData;


        /// <summary>
        /// Gets the current tilt data.
        /// </summary>
        /// <value>The current tilt data.</value>
        public TiltData CurrentTiltData
        { 
            get { return m_CurrentTiltData; } 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MTiltDataDecoded"/> class.
        /// </summary>
        /// <param name="roll">The roll.</param>
        /// <param name="pitch">The pitch.</param>
        /// <param name="timeStamp">The TimeStamp.</param>
        /// <param name="id">The unique station ID.</param>
        public MTiltDataDecoded( double roll, double pitch, GPSTime timeStamp, int id )
        {
            bool format;

            format = false;
            // Unlike the weather message, a single NaN value is enough to mark the tilt as unknown
            // format.
            if( Double.IsNaN( roll ) || Double.IsNaN( pitch ) )
                format = true;
                
            m_CurrentTiltData = new TiltData( format, roll, pitch, timeStamp, id ); 
        }

        /// <summary>
        /// for message cloning
        /// </summary>
        /// <param name="source">The source.</param>
        public MTiltDataDecoded( MTiltDataDecoded source )
            : base( source )
        {
            // The clone gets its own TiltData so the messages share no state.
            m_CurrentTiltData = ( TiltData ) source.CurrentTiltData.Clone();   
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new MTiltDataDecoded( this );
        }
    }
}
