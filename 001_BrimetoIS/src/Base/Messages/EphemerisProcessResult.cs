/*
 * Holds the computed state of one satellite at an evaluation time. This includes position and
 * velocity as three-element arrays, clock error and rate, and a relativistic correction, each with
 * its own validity flag. It also holds flags for corrections already applied, evaluation and
 * receive times, an extended issue-of-data value, the orbit type, a channel number, health and an
 * accuracy value. The copy constructor copies every field, cloning the arrays and times, and Clone
 * routes through it. Custom serialization writes each field under a short key in GetObjectData and
 * reads the same keys back in the serialization constructor, so the two key lists must be kept in
 * step.
 */
using System;
using System.Text;
using System.Runtime.Serialization;

using Brimeto.IS.Base.GNSS;

namespace Brimeto.IS.Base.Messages
{
    [Serializable]
    public class EphemerisProcessResult : SatInfoData, ISerializable
    {
        /// <summary>
        /// Written as Int16 and read back with GetInt16, so every SatelliteType value used must fit
        /// that range.
        /// </summary>
        private SatelliteType m_SatSystem = 0;
        private string m_SatIdent = null;
        /// <summary>
        /// The copy constructor and GetObjectData assume a non-null array of at least three
        /// elements. A null array throws there, and elements beyond index 2 are not serialized.
        /// </summary>
        private double[] m_Position = null;
        private double[] m_Velocity = null;
        private double m_ClockError;
        private double m_ClockRate;
        private double m_RelativisticCorrection;
        /// <summary>
        /// Each Valid flag reports whether its paired value was computed. A value whose flag is
        /// false still holds whatever was last stored, which is zero by default.
        /// </summary>
        private Boolean m_ValidPosition = false;
        private Boolean m_ValidVelocity = false;
        private Boolean m_ValidClockError = false;
        private Boolean m_ValidClockRate = false;
        private Boolean m_ValidRelativisticCorrection = false;
        private Boolean m_EarthRotationApplied = false;
        private Boolean m_SatelliteAPCCorrectionApplied = false;
        private Boolean m_RelCorrInClKError = false;
        private Boolean m_Propagate = false;
        private Boolean m_Interpolate = false;
        /// <summary>
        /// Both times must be set before copying or serializing, because the copy constructor calls
        /// Clone on them and GetObjectData reads RogueTime from them.
        /// </summary>
        private GPSTime m_EvaluationTime = null;
        private GPSTime m_ReceiveTime = null;
        private UInt32 m_ExtendedIode = 0;
        /// <summary>
        /// Has no initializer, so it starts at the enum's zero value. Like SatSystem, it is
        /// narrowed to Int16 for serialization.
        /// </summary>
        private OrbitType m_OrbitType;
        private int m_EvaluationStatus = 0;
        private int m_GlnChannel = 0;
        private Boolean m_Health = false;
        private double m_SVAccuracy;

        public SatelliteType SatSystem
        {
            set { m_SatSystem = value; }
            get { return m_SatSystem; }
        }

        public string SatIdent
        {
            set { m_SatIdent = value; }
            get { return m_SatIdent; }

        }
        /// <summary>
        /// The setter keeps the caller's array itself, so later writes to that array show through
        /// this object; only the copy constructor clones it.
        /// </summary>
        public double[] Position
        {
            set { m_Position = value; }
            get { return m_Position; }
        }
        public double[] Velocity
        {
            set { m_Velocity = value; }
            get { return m_Velocity; }
        }
        public double ClockError
        {
            set { m_ClockError = value; }
            get { return m_ClockError; }
        }
        public double ClockRate
        {
            set { m_ClockRate = value; }
            get { return m_ClockRate; }
        }
        public double RelativisticCorrection
        {
            set { m_RelativisticCorrection = value; }
            get { return m_RelativisticCorrection; }
        }
        public Boolean ValidPosition
        {
            set { m_ValidPosition = value; }
            get { return m_ValidPosition; }
        }
        public Boolean ValidVelocity
        {
            set { m_ValidVelocity = value; }
            get { return m_ValidVelocity; }
        }
        public Boolean ValidClockError
        {
            set { m_ValidClockError = value; }
            get { return m_ValidClockError; }
        }
        public Boolean ValidClockRate
        {
            set { m_ValidClockRate = value; }
            get { return m_ValidClockRate; }
        }
        public Boolean ValidRelativisticCorrection
        {
            set { m_ValidRelativisticCorrection = value; }
            get { return m_ValidRelativisticCorrection; }
        }
        public Boolean EarthRotationApplied
        {
            set { m_EarthRotationApplied = value; }
            get { return m_EarthRotationApplied; }
        }
        public Boolean SatelliteAPCCorrectionApplied
        {
            set { m_SatelliteAPCCorrectionApplied = value; }
            get { return m_SatelliteAPCCorrectionApplied; }
        }
        public Boolean RelCorrInClKError
        {
            set { m_RelCorrInClKError = value; }
            get { return m_RelCorrInClKError; }
        }

        public Boolean Propagate
        {
            set { m_Propagate = value; }
            get { return m_Propagate; }
        }

        public Boolean Interpolate
        {
            set { m_Interpolate = value; }
            get { return m_Interpolate; }
        }

        /// <summary>
        /// Stores the given GPSTime reference as is. Only the copy constructor and deserialization
        /// replace it with another instance.
        /// </summary>
        public GPSTime EvaluationTime
        {
            set { m_EvaluationTime = value; }
            get { return m_EvaluationTime; }
        }

        public GPSTime ReceiveTime
        {
            set { m_ReceiveTime = value; }
            get { return m_ReceiveTime; }
        }

        public int EvaluationStatus
        {
            set { m_EvaluationStatus = value; }
            get { return m_EvaluationStatus; }
        }

        public UInt32 ExtendedIode
        {
            set { m_ExtendedIode = value; }
            get { return m_ExtendedIode; }

        }

        public OrbitType OrbitType
        {
            set { m_OrbitType = value; }
            get { return m_OrbitType; }

        }

        public int GlnChannel
        {
            set { m_GlnChannel = value; }
            get { return m_GlnChannel; }

        }

        public Boolean Health
        {
            set { m_Health = value; }
            get { return m_Health; }
        }

        public double SVAccuracy
        {
            set { m_SVAccuracy = value; }
            get { return m_SVAccuracy; }
        }

        /// <summary>
        /// Leaves Position, Velocity, EvaluationTime and ReceiveTime null. They must be assigned
        /// before Clone, the copy constructor or serialization is used on the object.
        /// </summary>
        public EphemerisProcessResult() { }
        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="res">results to be copied into this structure</param>
        public EphemerisProcessResult(EphemerisProcessResult res)
        {
            // SatID is the only inherited value carried over. This constructor does not chain to a
            // base copy constructor, so other base state keeps its default.
            SatID = res.SatID;
            m_SatSystem = res.m_SatSystem;
            m_SatIdent = res.m_SatIdent;
            // Clone gives the copy its own array, so editing one result's vector leaves the other
            // unchanged. A null source array throws here.
            m_Position = (double[])res.m_Position.Clone();
            m_Velocity = (double[])res.m_Velocity.Clone();
            m_ClockError = res.m_ClockError;
            m_ClockRate = res.m_ClockRate;
            m_RelativisticCorrection = res.m_RelativisticCorrection;
            m_ValidPosition = res.m_ValidPosition;
            m_ValidVelocity = res.m_ValidVelocity;
            m_ValidClockError = res.m_ValidClockError;
            m_ValidClockRate = res.m_ValidClockRate;
            m_ValidRelativisticCorrection = res.m_ValidRelativisticCorrection;
            m_EarthRotationApplied = res.m_EarthRotationApplied;
            m_SatelliteAPCCorrectionApplied = res.m_SatelliteAPCCorrectionApplied;
            m_RelCorrInClKError = res.m_RelCorrInClKError;
            m_Propagate = res.m_Propagate;
            m_Interpolate = res.m_Interpolate;
            // Times are taken through GPSTime.Clone rather than by reference. A null source time
            // throws, as with the arrays.
            m_EvaluationTime = (GPSTime)res.m_EvaluationTime.Clone();
            m_ReceiveTime = (GPSTime)res.m_ReceiveTime.Clone();
            m_EvaluationStatus = res.m_EvaluationStatus;
            m_ExtendedIode = res.m_ExtendedIode;
            m_OrbitType = res.m_OrbitType;
            m_GlnChannel = res.m_GlnChannel;
            m_Health = res.m_Health;
            m_SVAccuracy = res.m_SVAccuracy;
        }

        /// <summary>constructor for .NET serialization interface</summary>
        /// <param name="info"><see cref="SerializationInfo"/>Object</param>
        /// <param name="context"><see cref="StreamingContext"/>Object</param>
        public EphemerisProcessResult(SerializationInfo info, StreamingContext context)
        {
            // Reads back exactly the keys and types written by GetObjectData. A missing or renamed
            // key makes the SerializationInfo getter throw.
            m_SatSystem = (SatelliteType)info.GetInt16("sS");
            m_SatIdent = info.GetString("sI");
            // SatID is read with GetInt16, so its value must fit an Int16 for deserialization to
            // succeed.
            SatID = info.GetInt16("sD");
            // The vectors travel as six separate doubles and are always rebuilt here as new
            // three-element arrays.
            m_Position = new double[3] { info.GetDouble("p0"), info.GetDouble("p1"), info.GetDouble("p2")};
            m_Velocity = new double[3] { info.GetDouble("v0"), info.GetDouble("v1"), info.GetDouble("v2") };
            m_ClockError = info.GetDouble("cE");
            m_ClockRate = info.GetDouble("cR");
            m_RelativisticCorrection = info.GetDouble("rC");
            m_ValidPosition = info.GetBoolean("vP");
            m_ValidVelocity = info.GetBoolean("vV");
            m_ValidClockError = info.GetBoolean("vE");
            m_ValidClockRate = info.GetBoolean("vR");
            m_ValidRelativisticCorrection = info.GetBoolean("vC");
            m_EarthRotationApplied = info.GetBoolean("rA");
            m_SatelliteAPCCorrectionApplied = info.GetBoolean("sA");
            m_RelCorrInClKError = info.GetBoolean("rE");
            m_Propagate = info.GetBoolean("p");
            m_Interpolate = info.GetBoolean("i");
            // Each time is rebuilt from the decimal RogueTime value alone, through the GPSTime
            // decimal constructor.
            m_EvaluationTime = new GPSTime(info.GetDecimal("eT"));
            m_ReceiveTime = new GPSTime(info.GetDecimal("rT"));
            m_EvaluationStatus = info.GetInt32("eS");
            m_ExtendedIode = info.GetUInt32("eI");
            m_OrbitType = (OrbitType)info.GetInt16("oT");
            m_GlnChannel=info.GetInt32("gC");
            m_Health=info.GetBoolean("H");
            m_SVAccuracy = info.GetDouble("Acc");
        }

        /// <summary>.NET serialization interface function</summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Virtual, so a subclass can add its own entries. The enum fields are narrowed to
            // Int16 to match the reads in the serialization constructor.
            info.AddValue("sS", (Int16)m_SatSystem);
            info.AddValue("sI", m_SatIdent);
            info.AddValue("sD", SatID);
            // Only indices 0 to 2 are written, and a null array throws here.
            info.AddValue("p0", m_Position[0]);
            info.AddValue("p1", m_Position[1]);
            info.AddValue("p2", m_Position[2]);
            info.AddValue("v0", m_Velocity[0]);
            info.AddValue("v1", m_Velocity[1]);
            info.AddValue("v2", m_Velocity[2]);
            info.AddValue("cE", m_ClockError);
            info.AddValue("cR", m_ClockRate);
            info.AddValue("rC", m_RelativisticCorrection);
            info.AddValue("vP", m_ValidPosition);
            info.AddValue("vV", m_ValidVelocity);
            info.AddValue("vE", m_ValidClockError);
            info.AddValue("vR", m_ValidClockRate);
            info.AddValue("vC", m_ValidRelativisticCorrection);
            info.AddValue("rA", m_EarthRotationApplied);
            info.AddValue("sA", m_SatelliteAPCCorrectionApplied);
            info.AddValue("rE", m_RelCorrInClKError);
            info.AddValue("p", m_Propagate);
            info.AddValue("i", m_Interpolate);
            // Only RogueTime is stored for each GPSTime. Any other GPSTime state is not carried
            // through serialization.
            info.AddValue("eT", m_EvaluationTime.RogueTime);
            info.AddValue("rT", m_ReceiveTime.RogueTime);
            info.AddValue("eS", m_EvaluationStatus);
            info.AddValue("eI", m_ExtendedIode);
            info.AddValue("oT", (Int16)m_OrbitType);
            info.AddValue("gC", m_GlnChannel);
            info.AddValue("H", m_Health);
            info.AddValue("Acc", m_SVAccuracy);
        }

        #region ICloneable Members
        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public object Clone()
        {
            // Delegates to the copy constructor and returns object, so callers cast the result, as
            // CopyEphemDictionary does.
            return new EphemerisProcessResult(this);
        }

        #endregion
    }
}
