using System;

using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Decoded weather reading of one station; immutable after construction.
	/// </summary>
	[Serializable]
	public class MetData : ICloneable
    {
		#region Members

        private bool m_UnknownFormat;

        private double m_Temperature;

        private double m_Humidity;

        private double m_Pressure;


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
        /// Gets the temperature.
        /// </summary>
        /// <value>The temperature.</value>
        public double Temperature
        { 
            get { return m_Temperature; } 
        }

        /// <summary>
        /// Gets the humidity.
        /// </summary>
        /// <value>The humidity.</value>
        public double Humidity
        { 
            get { return m_Humidity; } 
        }

        /// <summary>
        /// Gets the pressure.
        /// </summary>
        /// <value>The pressure.</value>
        public double Pressure
        { 
            get { return m_Pressure; } 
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
        /// Initializes a new instance of the <see cref="MetData"/> class.
        /// </summary>
        /// <param name="format">if set to <c>true</c> unknown format.</param>
        /// <param name="temp">The temperature.</param>
        /// <param name="hum">The humidity.</param>
        /// <param name="hPa">The ha.</param>
        /// <param name="timeStamp">The time stamp.</param>
        /// <param name="id">The unique station ID.</param>
        public MetData( bool format, double temp, double hum, double hPa, GPSTime timeStamp, int id )
        {
            m_Humidity = hum;
            m_Pressure = hPa;
            m_Temperature = temp;
            m_UnknownFormat = format;
            // The time stamp is stored without copying, unlike the copy constructor.
            m_TimeStamp =timeStamp; 
            m_UniqueStationID = id;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MetData"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        public MetData( MetData source )
        {
            m_Humidity = source.Humidity;
            m_Pressure = source.Pressure;
            m_Temperature = source.Temperature;
            m_UnknownFormat = source.UnknownFormat;
            // The time stamp is cloned so copies do not share a mutable GPSTime.
            m_TimeStamp =(GPSTime) source.TimeStamp.Clone(); 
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
            return new MetData( this );
		}

		#endregion

		#endregion Methods
	}


    [Serializable]
    public class MMetDataDecoded : MBaseMessage
    {
        private MetData m_CurrentMetData;


        /// <summary>
        /// Gets the current met data.
        /// </summary>
        /// <value>The current met data.</value>
        public MetData CurrentMetData
        { 
            get { return m_CurrentMetData; } 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MMetDataDecoded"/> class.
        /// </summary>
        /// <param name="temp">The temperature.</param>
        /// <param name="hum">The humidity.</param>
        /// <param name="hPa">The pressure.</param>
        /// <param name="timeStamp">The TimeStamp.</param>
        /// <param name="id">The unique station ID.</param>
        public MMetDataDecoded( double temp, double hum, double hPa, GPSTime timeStamp, int id )
        {
            bool format;

            format = false;
            // The reading counts as unknown format only when all three values are NaN; a single
            // NaN keeps it marked as known.
            if( Double.IsNaN( temp ) && Double.IsNaN( hum ) && Double.IsNaN( hPa ) )
                format = true;
                
            m_CurrentMetData = new MetData( format, temp, hum, hPa, timeStamp, id ); 
        }
        
        /// <summary>
        /// for message cloning
        /// </summary>
        /// <param name="source">The source.</param>
        public MMetDataDecoded( MMetDataDecoded source )
            : base( source )
        {
            // The clone gets its own MetData so the messages share no state.
            m_CurrentMetData = ( MetData ) source.CurrentMetData.Clone();   
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            return new MMetDataDecoded( this );
        }
    }
}
