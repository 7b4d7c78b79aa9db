/*
 * Describes one meteorological sensor: its observation type, model, type and unit text, accuracy
 * and a three-element position. MetSensorInfo holds these values, and MMetSensorInfo wraps one
 * inside an MBaseMessage, passes each property through to it and returns a clone from
 * MyMetSensorInfo. The copy constructor and both PosXYZ setters require exactly three position
 * elements and throw InvalidOperationException otherwise.
 */
using System;
using Brimeto.Geodetic.Antenna;
using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base.Messages
{
    [Serializable]
    public class MetSensorInfo
    {
        private MetSensorObsTypes m_SensorObsType = MetSensorObsTypes.MAX_SENSOR_TYPES;
        private String m_SensorModel = "";
        private String m_SensorType = "";
        private String m_SensorUnits = "";
        /// <summary>
        /// double.MinValue marks an accuracy that has not been set.
        /// </summary>
        private double m_Accuracy = double.MinValue;
        /// <summary>
        /// Starts as three zeros. The copy constructor fills this array one element at a time,
        /// while the PosXYZ setter replaces it.
        /// </summary>
        private double[] m_PosXYZ = new double[3];

        public MetSensorInfo() { }

        /// <summary>
        /// The copy gets its own position array, so later edits to either object's coordinates do
        /// not affect the other. A null Src or null Src.PosXYZ throws NullReferenceException before
        /// any field is copied.
        /// </summary>
        public MetSensorInfo(MetSensorInfo Src)
        {
            if (Src.PosXYZ.Length != 3)
            {
                throw new System.InvalidOperationException("Source Met sensor position used in new Met " +
                    "sensor info does not contain position with 3 elements.");
            }
            this.m_SensorObsType = Src.SensorObsType;
            this.m_SensorModel = Src.SensorModel;
            this.m_SensorType = Src.SensorType;
            this.m_SensorUnits = Src.SensorUnits;
            this.m_Accuracy = Src.Accuracy;

            this.m_PosXYZ[0] = Src.PosXYZ[0];
            this.m_PosXYZ[1] = Src.PosXYZ[1];
            this.m_PosXYZ[2] = Src.PosXYZ[2];
        }

        public object Clone()
        {
            return new MetSensorInfo(this);
        }

        public MetSensorObsTypes SensorObsType
        {
            get { return m_SensorObsType; }
            set { m_SensorObsType = value; }
        }

        public String SensorModel
        {
            get { return m_SensorModel; }
            set { m_SensorModel = value; }
        }

        public String SensorType
        {
            get { return m_SensorType; }
            set { m_SensorType = value; }
        }

        public String SensorUnits
        {
            get { return m_SensorUnits; }
            set { m_SensorUnits = value; }
        }

        public double Accuracy
        {
            get { return m_Accuracy; }
            set { m_Accuracy = value; }
        }

        /// <summary>
        /// The getter returns the stored array itself, so writing to an element changes this
        /// object.
        /// </summary>
        public double[] PosXYZ
        {
            get { return m_PosXYZ; }
            set
            {
                // A null value throws NullReferenceException here. An array of two or four
                // elements throws InvalidOperationException and leaves the old position in place.
                if (value.Length != 3)
                {
                    throw new System.InvalidOperationException("Met Sensor position usually "
                        + "contains 3 elements.");
                }
                else
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        // Stores the caller's array instead of copying its elements, so the caller
                        // keeps a live reference to this position.
                        m_PosXYZ = value;
                    }
                }
            }
        }
    }

    [Serializable]
    public class MMetSensorInfo : MBaseMessage
    {
        private MetSensorInfo m_MyMetSensorInfo;

        public MMetSensorInfo()
        {
            m_MyMetSensorInfo = new MetSensorInfo();
        }

        public MMetSensorInfo(MMetSensorInfo Src)
            : base(Src)
        {
            // Src.MyMetSensorInfo already returns a clone, which the copy constructor copies
            // again, so the new message owns its own position array.
            m_MyMetSensorInfo = new MetSensorInfo(Src.MyMetSensorInfo);
        }

        public override object Clone()
        {
            MMetSensorInfo myClone = new MMetSensorInfo(this);
            return myClone;
        }

        /// <summary>
        /// Returns a clone, so edits to the result, including its position elements, do not reach
        /// this message.
        /// </summary>
        public MetSensorInfo MyMetSensorInfo { get { return (MetSensorInfo)m_MyMetSensorInfo.Clone(); } }

        public MetSensorObsTypes SensorObsType { get { return m_MyMetSensorInfo.SensorObsType; } set { m_MyMetSensorInfo.SensorObsType = value; } }
        public String SensorModel { get { return m_MyMetSensorInfo.SensorModel; } set { m_MyMetSensorInfo.SensorModel = value; } }
        public String SensorType { get { return m_MyMetSensorInfo.SensorType; } set { m_MyMetSensorInfo.SensorType = value; } }
        public String SensorUnits { get { return m_MyMetSensorInfo.SensorUnits; } set { m_MyMetSensorInfo.SensorUnits = value; } }
        public double Accuracy { get { return m_MyMetSensorInfo.Accuracy; } set { m_MyMetSensorInfo.Accuracy = value; } }
        public double[] PosXYZ
        {
            // Returns the wrapped live array, so writing an element changes this message.
            get { return m_MyMetSensorInfo.PosXYZ; }
            set
            {
                // Runs the same length check as MetSensorInfo.PosXYZ, which checks again when the
                // value is passed on.
                if (value.Length != 3)
                {
                    throw new System.InvalidOperationException("Met Sensor position usually "
                        + "contains 3 elements.");
                }
                else
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        // Hands the caller's array to the wrapped object, which keeps that
                        // reference.
                        m_MyMetSensorInfo.PosXYZ = value;
                    }
                }
            }
        }
    }
}
