/*
 * Holds one per-frequency reading for a tracked satellite: a signal-to-noise value, a counter and
 * a frequency/track type pair, each a plain get/set field with no checks. ObservationUpdate writes
 * and reads these three values for each entry of a tracked satellite's FrequencyBlock.
 */
using System;
using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// Summary description for FrequencyUpdate.
	/// </summary>
	[Serializable]
	public class FrequencyUpdate : IFrequencyUpdate
	{
        #region Private Members
        /// <summary>
        /// Only one decimal survives a trip through ObservationUpdate serialization, e.g. 42.57 is
        /// sent as 425 and read back as 42.5.
        /// </summary>
        private float m_Snr;
        private int m_NoLLICounter;
        private FrequencyAndTrackType m_FreqAndTrackType;
        #endregion Private Members
        #region Get and Set Methods
        /// <summary>
        /// Signal to Noise ratio.
        /// </summary>
        public float Snr
		{
            get { return( m_Snr ); }
            set { m_Snr = value; }
		}
        /// <summary>
        /// No LLI Counter.
        /// </summary>
        public int NoLLICounter
		{
            get { return( m_NoLLICounter ); }
            set { m_NoLLICounter = value; }
		}
        /// <summary>
        /// FreqAndTrackType
        /// </summary>
        public FrequencyAndTrackType FreqAndTrackType
        {
            get { return(m_FreqAndTrackType); }
            set { m_FreqAndTrackType = value; }
        }
        #endregion Get and Set Methods
	}
}
