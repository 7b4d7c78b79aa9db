using System;
using System.Collections.Generic;
using Brimeto.IS.Modules;

namespace Brimeto.IS.Base.Messages
{
    /// <summary>
    /// Observation data has been updated.
    /// </summary>
    [Serializable]
    public class MSynchronizedObservationBlocks : MBaseMessage
    {
        /// <summary>
        /// May be null. The copy constructor keeps null as null rather than making an empty list.
        /// </summary>
        private List<ObservationData> m_ObservationDatas;
        private GPSTime m_ReceiveTimeStamp;

        /// <summary>
        /// The list of observation datas that have been received
        /// </summary>
        public List<ObservationData> ObservationDatas
        {
            get { return m_ObservationDatas; }
            set { m_ObservationDatas = value; }
        }

        /// <summary>
        /// The receive time stamp
        /// </summary>
        public GPSTime ReceiveTimeStamp
        {
            get { return m_ReceiveTimeStamp; }
            set { m_ReceiveTimeStamp = value; }
        }

        /// <summary>
        /// Creates a new MSynchronizedObservationBlocks
        /// </summary>
        /// <param name="observationDatas">The observation data that was just received.</param>
        /// <param name="receiveTimeStamp">The receive time stamp</param>
        public MSynchronizedObservationBlocks(List<ObservationData> observationDatas, GPSTime receiveTimeStamp)
        {
            m_ObservationDatas = observationDatas;
            m_ReceiveTimeStamp = receiveTimeStamp;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">The source from which the copy should be made.</param>
        public MSynchronizedObservationBlocks(MSynchronizedObservationBlocks source)
            : base(source)
        {
            //copy the observation data list
            if (source.ObservationDatas != null)
            {
                // Each observation is cloned, so receivers of a copy cannot change blocks seen by
                // other receivers. A null entry in the list would throw.
                m_ObservationDatas = new List<ObservationData>();
                foreach (ObservationData data in source.ObservationDatas)
                {
                    m_ObservationDatas.Add((ObservationData)data.Clone());
                }
            }
            // The receive time is shared with the source and not cloned.
            m_ReceiveTimeStamp = source.ReceiveTimeStamp;
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MSynchronizedObservationBlocks res = new MSynchronizedObservationBlocks(this);
            return res;
        }
        #endregion
    }
}
