/*
 * Wraps an external sensor's raw byte stream for messaging: ExternalSensorRawData owns a copy of
 * the bytes, MExternalSensorRawData carries one inside an MBaseMessage, and
 * MStorageExternalSensorRawData is the same message under its own type. Every constructor and
 * Clone goes through the ExternalSensorRawData constructor, so each new object gets its own byte
 * array.
 */
#region

using System;

using Brimeto.IS.Base.Notifier;

#endregion

namespace Brimeto.IS.Base.Messages
{
    /// <summary>
    /// This class encapsulates raw data from a external sensor.
    /// </summary>
    [Serializable]
    public class ExternalSensorRawData : ICloneable
    {
        #region Members

        /// <summary>
        /// Sensor data
        /// </summary>
        private byte[] m_ExternalSensorStream;

        #endregion

        #region Methodes

        /// <summary>
        /// Gets or sets the external sensor stream.
        /// </summary>
        /// <value>The external sensor stream.</value>
        public byte[] ExternalSensorStream
        {
            get { return m_ExternalSensorStream; }
            // Unlike the constructor, the setter stores the given array itself, and the getter
            // hands out the stored array rather than a copy.
            set { m_ExternalSensorStream = value; }
        }

        #endregion

        /// <summary>
        /// Copies the bytes, so later changes to the caller's array do not reach this object; a
        /// null stream throws at stream.Length.
        /// </summary>
        public ExternalSensorRawData(byte[] stream)
        {
            m_ExternalSensorStream = new byte[stream.Length];
            stream.CopyTo(m_ExternalSensorStream, 0);
        }

        public object Clone()
        {
            return new ExternalSensorRawData(m_ExternalSensorStream);
        }
    }

    [Serializable]
    public class MExternalSensorRawData : MBaseMessage
    {
        private ExternalSensorRawData m_RawData;

        /// <summary>
        /// Gets the external sensor stream.
        /// </summary>
        /// <value>The external sensor stream.</value>
        public byte[] ExternalSensorStream
        {
            get { return m_RawData.ExternalSensorStream; }
        }

        public MExternalSensorRawData(byte[] data)
        {
            m_RawData = new ExternalSensorRawData(data);
        }

        public MExternalSensorRawData(MExternalSensorRawData source)
            : base(source)
        {
            m_RawData = new ExternalSensorRawData(source.ExternalSensorStream);
        }

        public override object Clone()
        {
            return new MExternalSensorRawData(this);
        }
    }

    [Serializable]
    public class MStorageExternalSensorRawData : MExternalSensorRawData
    {
        public MStorageExternalSensorRawData(byte[] data)
            : base(data)
        { }

        public MStorageExternalSensorRawData(MExternalSensorRawData source)
            : base(source)
        { }

        public override object Clone()
        {
            // Overridden so a clone keeps the storage type; the inherited Clone would return a
            // plain MExternalSensorRawData.
            return new MStorageExternalSensorRawData(this);
        }
    }
}
