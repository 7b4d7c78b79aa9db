/*
 * Holds meteorological observations so they can be sent as messages. MetObservation pairs one
 * sensor type code with one value, and MetObsData groups ten such observations under a single
 * GPSTime. MMetObsData wraps a MetObsData inside an MBaseMessage and passes each accessor through
 * to it. A value of double.MinValue marks an unset reading and MAX_SENSOR_TYPES marks an untyped
 * observation, so readers must test for these before use. Copies are made by the copy
 * constructors, which build new MetObservation objects instead of sharing the source's.
 */
using System;
using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base.Messages
{
    [Serializable]
    public class MetObservation
    {
        /// <summary>
        /// MAX_SENSOR_TYPES marks an observation whose type has not been assigned; MetObsData
        /// replaces it with a real code in each of its slots.
        /// </summary>
        private MetSensorObsTypes m_SensorObsType = MetSensorObsTypes.MAX_SENSOR_TYPES;
        /// <summary>
        /// double.MinValue stands for "no reading", so a missing value is not mistaken for a
        /// measured 0.
        /// </summary>
        private double m_Observation = double.MinValue;

        public MetObservation() { }

        /// <summary>
        /// Copies both fields by value; a null Src throws NullReferenceException.
        /// </summary>
        public MetObservation(MetObservation Src)
        {
            this.m_SensorObsType = Src.SensorObsType;
            this.m_Observation = Src.Observation;
        }

        public MetSensorObsTypes SensorObsType
        {
            get { return m_SensorObsType; }
            set { m_SensorObsType = value; }
        }

        public double Observation
        {
            get { return m_Observation; }
            set { m_Observation = value; }
        }
    }

    /// <summary>
    /// Serializable covers every field, so GPSTime must also be serializable for the whole object
    /// to serialize.
    /// </summary>
    [Serializable]
    public class MetObsData : ICloneable
    {
        /// <summary>
        /// Keeps its default value until ObsTime is set, because no constructor assigns it except
        /// the copy constructor.
        /// </summary>
        private GPSTime m_ObsTime;
        /// <summary>
        /// The field initializer gives each slot its own MetObservation, so two MetObsData
        /// instances share one only if a setter hands the same object to both.
        /// </summary>
        private MetObservation m_Pressure_Mb = new MetObservation();
        private MetObservation m_DryTemp_C = new MetObservation();
        private MetObservation m_RelHumid_P = new MetObservation();
        private MetObservation m_WetZenithDelay_mm = new MetObservation();
        private MetObservation m_DryZenithDelay_mm = new MetObservation();
        private MetObservation m_TotalZenithDelay_mm = new MetObservation();
        private MetObservation m_WindAzimuth_deg = new MetObservation();
        private MetObservation m_WindSpeed_mPs = new MetObservation();
        private MetObservation m_RainIncrement_01mm = new MetObservation();
        private MetObservation m_HailIndicator = new MetObservation();

        /// <summary>
        /// Tags each of the ten slots with its type code (PR, TD, HR, ZW, ZD, ZT, WD, WS, RI, HI)
        /// and marks every value as unset, so a new object reports known types but no readings.
        /// </summary>
        public MetObsData() 
        {
            m_Pressure_Mb.SensorObsType = MetSensorObsTypes.PR;
            m_Pressure_Mb.Observation = double.MinValue;
            
            m_DryTemp_C.SensorObsType = MetSensorObsTypes.TD;
            m_DryTemp_C.Observation = double.MinValue;
            
            m_RelHumid_P.SensorObsType = MetSensorObsTypes.HR;   
            m_RelHumid_P.Observation = double.MinValue;
            
            m_WetZenithDelay_mm.SensorObsType = MetSensorObsTypes.ZW;
            m_WetZenithDelay_mm.Observation = double.MinValue;
            
            m_DryZenithDelay_mm.SensorObsType = MetSensorObsTypes.ZD;
            m_DryZenithDelay_mm.Observation = double.MinValue;
            
            m_TotalZenithDelay_mm.SensorObsType = MetSensorObsTypes.ZT;
            m_TotalZenithDelay_mm.Observation = double.MinValue;
            
            m_WindAzimuth_deg.SensorObsType = MetSensorObsTypes.WD;
            m_WindAzimuth_deg.Observation = double.MinValue;
            
            m_WindSpeed_mPs.SensorObsType = MetSensorObsTypes.WS;
            m_WindSpeed_mPs.Observation = double.MinValue;
            
            m_RainIncrement_01mm.SensorObsType = MetSensorObsTypes.RI;
            m_RainIncrement_01mm.Observation = double.MinValue;
            
            m_HailIndicator.SensorObsType = MetSensorObsTypes.HI;
            m_HailIndicator.Observation = double.MinValue;
        }

        /// <summary>
        /// The field initializers have already built new MetObservation objects here, so this
        /// copies type and value into them instead of taking Src's references, and the result
        /// shares no observation with Src. Any Src slot that was set to null makes this throw
        /// NullReferenceException.
        /// </summary>
        public MetObsData(MetObsData Src)
        {
            // Copied by plain assignment, so whether the copy is independent depends on GPSTime
            // itself.
            this.m_ObsTime = Src.ObsTime;
            // The type code is copied too, so a slot replaced in Src by an observation of another
            // type keeps that type here.
            this.m_Pressure_Mb.SensorObsType = Src.Pressure_Mb.SensorObsType;
            this.m_Pressure_Mb.Observation = Src.Pressure_Mb.Observation;
            this.m_DryTemp_C.SensorObsType = Src.DryTemp_C.SensorObsType;
            this.m_DryTemp_C.Observation = Src.DryTemp_C.Observation;
            this.m_RelHumid_P.SensorObsType = Src.RelHumid_P.SensorObsType;
            this.m_RelHumid_P.Observation = Src.RelHumid_P.Observation;
            this.m_WetZenithDelay_mm.SensorObsType = Src.WetZenithDelay_mm.SensorObsType;
            this.m_WetZenithDelay_mm.Observation = Src.WetZenithDelay_mm.Observation;
            this.m_DryZenithDelay_mm.SensorObsType = Src.DryZenithDelay_mm.SensorObsType;
            this.m_DryZenithDelay_mm.Observation = Src.DryZenithDelay_mm.Observation;
            this.m_TotalZenithDelay_mm.SensorObsType = Src.TotalZenithDelay_mm.SensorObsType;
            this.m_TotalZenithDelay_mm.Observation = Src.TotalZenithDelay_mm.Observation;
            this.m_WindAzimuth_deg.SensorObsType = Src.WindAzimuth_deg.SensorObsType;
            this.m_WindAzimuth_deg.Observation = Src.WindAzimuth_deg.Observation;
            this.m_WindSpeed_mPs.SensorObsType = Src.WindSpeed_mPs.SensorObsType;
            this.m_WindSpeed_mPs.Observation = Src.WindSpeed_mPs.Observation;
            this.m_RainIncrement_01mm.SensorObsType = Src.RainIncrement_01mm.SensorObsType;
            this.m_RainIncrement_01mm.Observation = Src.RainIncrement_01mm.Observation;
            this.m_HailIndicator.SensorObsType = Src.HailIndicator.SensorObsType;
            this.m_HailIndicator.Observation = Src.HailIndicator.Observation;
        }

        /// <summary>
        /// Returns a copy built by the copy constructor, so the clone's observations can be changed
        /// without affecting this object.
        /// </summary>
        public Object Clone()
        {
            return new MetObsData(this);
        }

        public GPSTime ObsTime
        {
            get { return m_ObsTime; }
            set { m_ObsTime = value; }
        }

        /// <summary>
        /// The getter returns the live object, so changing its Observation changes this MetObsData.
        /// The setter stores the given reference, which the caller still holds.
        /// </summary>
        public MetObservation Pressure_Mb
        {
            get { return m_Pressure_Mb; }
            set { m_Pressure_Mb = value; }
        }

        public MetObservation DryTemp_C
        {
            get { return m_DryTemp_C; }
            set { m_DryTemp_C = value; }
        }

        public MetObservation RelHumid_P
        {
            get { return m_RelHumid_P; }
            set { m_RelHumid_P = value; }
        }

        public MetObservation WetZenithDelay_mm
        {
            get { return m_WetZenithDelay_mm; }
            set { m_WetZenithDelay_mm = value; }
        }

        public MetObservation DryZenithDelay_mm
        {
            get { return m_DryZenithDelay_mm; }
            set { m_DryZenithDelay_mm = value; }
        }

        public MetObservation TotalZenithDelay_mm
        {
            get { return m_TotalZenithDelay_mm; }
            set { m_TotalZenithDelay_mm = value; }
        }

        public MetObservation WindAzimuth_deg
        {
            get { return m_WindAzimuth_deg; }
            set { m_WindAzimuth_deg = value; }
        }

        public MetObservation WindSpeed_mPs
        {
            get { return m_WindSpeed_mPs; }
            set { m_WindSpeed_mPs = value; }
        }

        public MetObservation RainIncrement_01mm
        {
            get { return m_RainIncrement_01mm; }
            set { m_RainIncrement_01mm = value; }
        }

        public MetObservation HailIndicator
        {
            get { return m_HailIndicator; }
            set { m_HailIndicator = value; }
        }
    }

    /// <summary>
    /// Combines the base message fields with one MetObsData, and the pass-through properties read
    /// and write that wrapped data directly.
    /// </summary>
    [Serializable]
    public class MMetObsData : MBaseMessage
    {
        private MetObsData m_MyMetObsData;

        /// <summary>
        /// Starts with the same typed, unset observations as a new MetObsData.
        /// </summary>
        public MMetObsData()
        {
            m_MyMetObsData = new MetObsData();
        }

        /// <summary>
        /// base(Src) copies the message fields. Src.MyMetObsData already returns a clone, and the
        /// copy constructor copies it again, so the new message shares no observation with Src.
        /// </summary>
        public MMetObsData(MMetObsData Src)
            : base(Src)
        {
            m_MyMetObsData = new MetObsData(Src.MyMetObsData);
        }

        /// <summary>
        /// Overrides the base Clone, so cloning through an MBaseMessage reference yields an
        /// MMetObsData that owns its data.
        /// </summary>
        public override Object Clone()
        {
            MMetObsData myClone = new MMetObsData(this);
            return myClone;
        }

        /// <summary>
        /// Returns a clone, so edits to the result do not reach this message; use the pass-through
        /// properties below to change values.
        /// </summary>
        public MetObsData MyMetObsData { get { return (MetObsData)m_MyMetObsData.Clone(); } }

        /// <summary>
        /// Unlike MyMetObsData, these return the wrapped MetObservation itself, so setting its
        /// Observation edits this message in place.
        /// </summary>
        public MetObservation Pressure_Mb { get { return m_MyMetObsData.Pressure_Mb; } set { m_MyMetObsData.Pressure_Mb = value; } }
        public MetObservation DryTemp_C { get { return m_MyMetObsData.DryTemp_C; } set { m_MyMetObsData.DryTemp_C = value; } }
        public MetObservation RelHumid_P { get { return m_MyMetObsData.RelHumid_P; } set { m_MyMetObsData.RelHumid_P = value; } }
        public MetObservation WetZenithDelay_mm { get { return m_MyMetObsData.WetZenithDelay_mm; } set { m_MyMetObsData.WetZenithDelay_mm = value; } }
        public MetObservation DryZenithDelay_mm { get { return m_MyMetObsData.DryZenithDelay_mm; } set { m_MyMetObsData.DryZenithDelay_mm = value; } }
        public MetObservation TotalZenithDelay_mm { get { return m_MyMetObsData.TotalZenithDelay_mm; } set { m_MyMetObsData.TotalZenithDelay_mm = value; } }
        public MetObservation WindAzimuth_deg { get { return m_MyMetObsData.WindAzimuth_deg; } set { m_MyMetObsData.WindAzimuth_deg = value; } }
        public MetObservation WindSpeed_mPs { get { return m_MyMetObsData.WindSpeed_mPs; } set { m_MyMetObsData.WindSpeed_mPs = value; } }
        public MetObservation RainIncrement_01mm { get { return m_MyMetObsData.RainIncrement_01mm; } set { m_MyMetObsData.RainIncrement_01mm = value; } }
        public MetObservation HailIndicator { get { return m_MyMetObsData.HailIndicator; } set { m_MyMetObsData.HailIndicator = value; } }
        /// <summary>
        /// Reads and writes the time of the wrapped data; MMetObsData keeps no time of its own.
        /// </summary>
        public GPSTime ObsTime { get { return m_MyMetObsData.ObsTime; } set { m_MyMetObsData.ObsTime = value; } }
    }
}
