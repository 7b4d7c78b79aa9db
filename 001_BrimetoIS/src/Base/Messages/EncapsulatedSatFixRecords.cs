/*
 * Defines serializable data holders for parsed positioning and total-station records. Three
 * MNMEARecord subclasses add no fields. Each builds itself through the base copy constructor and
 * clones back into its own type, so the class alone marks which variant a record is. The empty
 * NMEARecord base is the common type for the other records. Each of those takes every value once
 * in its constructor and exposes it through get-only properties, so an instance cannot change
 * after it is built. No parsing, unit conversion or validation happens here: each value is stored
 * exactly as the caller passes it.
 */
using System;
using Brimeto.IS.Base.BaseSF2700;

namespace Brimeto.IS.Base.Messages
{
    /// <summary>
    /// The attribute lets the runtime serializer write every instance field. Any field added to
    /// this class later must be of a serializable type, or serialization of the whole record fails.
    /// </summary>
    [Serializable()]
    public class MNMEARecord_BW_Restricted : MNMEARecord
    {
        /// <summary>
        /// Adds no state of its own, so the only difference from the record passed in is the
        /// runtime type of the new object.
        /// </summary>
        public MNMEARecord_BW_Restricted(MNMEARecord mNMEARecord):base(mNMEARecord)
        {  
        }
        /// <summary>
        /// Overriding Clone keeps the copy an MNMEARecord_BW_Restricted. The copy takes its state
        /// from this instance through the same base copy constructor used above.
        /// </summary>
        public override Object Clone()
        {
            return new MNMEARecord_BW_Restricted(this);
        }

    }
    /// <summary>
    /// Same pattern as the restricted variant: the class adds nothing but its type.
    /// </summary>
    [Serializable()]
    public class MNMEARecord_BW_Open : MNMEARecord
    {
        /// <summary>
        /// Hands the source record to the base copy constructor and keeps nothing else.
        /// </summary>
        public MNMEARecord_BW_Open(MNMEARecord mNMEARecord)
            : base(mNMEARecord)
        {
        }
        /// <summary>
        /// Returns a new MNMEARecord_BW_Open so that the clone keeps the variant type of this
        /// record.
        /// </summary>
        public override Object Clone()
        {
            return new MNMEARecord_BW_Open(this);
        }

    }
    /// <summary>
    /// Third variant of the same wrapper; only the type differs from the other two.
    /// </summary>
    [Serializable()]
    public class MNMEARecord_BW_Controlled : MNMEARecord
    {
        public MNMEARecord_BW_Controlled(MNMEARecord mNMEARecord)
            : base(mNMEARecord)
        {
        } 
        /// <summary>
        /// Rebuilds through this class's constructor, so a clone of a controlled record stays
        /// controlled.
        /// </summary>
        public override Object Clone()
        {
            return new MNMEARecord_BW_Controlled(this);
        }

    }
    /// <summary>
    /// Empty base with no members; code can hold any of the sentence records below through this one
    /// type and test the concrete class to read its fields.
    /// </summary>
    [Serializable()]
    public class NMEARecord
    {
        public NMEARecord()
        {
        }
    }
    /// <summary>
    /// Keeps six values of a GGA sentence. The UTC time, the hemisphere letters, the geoid
    /// separation g.g, the correction age t.t and the station ID IIII in the format above are not
    /// stored. With no hemisphere field, any south or west distinction can only live in the sign of
    /// the coordinate passed in.
    /// </summary>
    [Serializable()]
    public class NMEARecord_GGA : NMEARecord
    {
        #region members

        //The GGA sentence shall have the following format:
        //$GPGGA, hhmmss.ss,ddmm.mmmmmm,n,dddmm.mmmmmm,e,q,ss,y.y,a.a,M,g.g,M,t.t,IIII*hh<CR><LF>
        double m_HDOP;              //y.y          Horizontal Dilution of Precision
        int m_NumSats;              //ss           Satellite Count
        /// <summary>
        /// Holds whatever number the caller supplies. In the ddmm.mmmmmm layout shown, 4807.038
        /// would mean 48 degrees 7.038 minutes, not 4807 degrees. The class does not convert
        /// between that layout and decimal degrees.
        /// </summary>
        double m_Latitude;          //ddmm.mmmmmm
        double m_Longitude;         //dddmm.mmmmmm
        double m_Elevation;         //a.a
        /// <summary>
        /// Kept as a plain int with no range check, so any value the parser produces is accepted.
        /// </summary>
        int m_QualityIndicator;     //q
        #endregion

        #region Properties
        public double HDOP
        {
            get
            {
                return m_HDOP;
            }
        }
        public int NumSats
        {
            get
            {
                return m_NumSats;
            }
        }
        public double Latitude
        {
            get
            {
                return m_Latitude;
            }
        }
        public double Longitude
        {
            get
            {
                return m_Longitude;
            }
        }
        public double Elevation
        {
            get
            {
                return m_Elevation;
            }
        }
        public int QualityIndicator
        {
            get
            {
                return m_QualityIndicator;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Copies each argument into its field unchanged. Latitude, longitude and elevation are
        /// adjacent doubles, so passing them in the wrong order compiles and goes unnoticed. HDOP
        /// comes first and the quality indicator last, unlike their order in the sentence.
        /// </summary>
        public NMEARecord_GGA(double hDOP, int numSats, double latitude, double longitude, double elevation, int qualityIndicator)
        {
            m_HDOP = hDOP;
            m_NumSats = numSats;
            m_Latitude = latitude;
            m_Longitude = longitude;
            m_Elevation = elevation;
            m_QualityIndicator = qualityIndicator;
        }
        #endregion

    }
    /// <summary>
    /// Same shape as the GGA record, but it stores PDOP instead of HDOP. The time and mmddyy date
    /// of the GGK sentence are not kept. The format comment gives latitude as ddmm.dddddd, while
    /// the field comment below says ddmm.mmmmmm; the stored double has no notion of either.
    /// </summary>
    [Serializable()]
    public class NMEARecord_GGK : NMEARecord
    {
        #region members
        //The GGK sentence shall have the following format:
        //$GPGGK,hhmmss.ss,mmddyy,ddmm.dddddd,n,dddmm.mmmmmm,e,q,ss,p.p,y.yyy,M,a.aaa,M,x*hh<CR><LF>
        double m_PDOP;              //p.p          Position Dilution of Precision
        int m_NumSats;              //ss           Satellite Count
        double m_Latitude;          //ddmm.mmmmmm
        double m_Longitude;         //dddmm.mmmmmm
        double m_Elevation;         //a.a
        /// <summary>
        /// Unchecked int, as in the GGA record.
        /// </summary>
        int m_QualityIndicator;     //q
        #endregion

        #region Properties
        public double PDOP
        {
            get
            {
                return m_PDOP;
            }
        }
        public int NumSats
        {
            get
            {
                return m_NumSats;
            }
        }
        public double Latitude
        {
            get
            {
                return m_Latitude;
            }
        }
        public double Longitude
        {
            get
            {
                return m_Longitude;
            }
        }
        public double Elevation
        {
            get
            {
                return m_Elevation;
            }
        }
        public int QualityIndicator
        {
            get
            {
                return m_QualityIndicator;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Same parameter order as the GGA constructor with PDOP in first place, so code mapping
        /// either sentence can follow one pattern. The same risk of silently swapped doubles
        /// applies.
        /// </summary>
        public NMEARecord_GGK(double pDOP, int numSats, double latitude, double longitude, double elevation, int qualityIndicator)
        {
            m_PDOP = pDOP;
            m_NumSats = numSats;
            m_Latitude = latitude;
            m_Longitude = longitude;
            m_Elevation = elevation;
            m_QualityIndicator = qualityIndicator;
        }
        #endregion

    }
    /// <summary>
    /// Keeps only the position of an ADVAL 110 sentence. The date, hour and other leading fields
    /// and the time stamp in the format line are not stored.
    /// </summary>
    [Serializable()]
    public class NMEARecord_ADV110 : NMEARecord
    {
        #region members

        //$ADVAL,110,dd,mm,yyyy,hh,pp,nn,hhmmss.ss,LLLLLLLLLLLL,LLLLLLLLLLLL
        double m_Latitude;          //ddmm.mmmmmmmmm
        double m_Longitude;         //dddmm.mmmmmmmmm
        /// <summary>
        /// Unlike the two coordinates, this field has no layout comment, so its unit is fixed only
        /// by whoever builds the record.
        /// </summary>
        double m_Elevation;
        #endregion

        #region Properties
        public double Latitude
        {
            get
            {
                return m_Latitude;
            }
        }
        public double Longitude
        {
            get
            {
                return m_Longitude;
            }
        }
        public double Elevation
        {
            get
            {
                return m_Elevation;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Assigns the three values in the order latitude, longitude, elevation with no conversion.
        /// </summary>
        public NMEARecord_ADV110(double latitude, double longitude,double elevation)
        {
            m_Latitude = latitude;
            m_Longitude = longitude;
            m_Elevation = elevation;
        }
        #endregion

    }
    /// <summary>
    /// Start-of-session record. The uint SessionID here is the one field that all four NV record
    /// types in this file carry, and it is the value that ties a session's start, end and
    /// measurement records together.
    /// </summary>
    [Serializable()]
    public class NMEARecord_NVStart : NMEARecord
    {
        #region members
        //$PTNL,NVS,uint SessionID, uint Version, string Program, ACT_IN_DIR/SN-XXXXXX/integer sn/FW-Roversoftbuild-FWbuild/INSDUMMY.DRV/BASEMON.100
        //uint        SessionID;      This number uniquely identifies the session. Applications will choose a random number for each session. Used to match NVS records with STR records.
        //uint        Version;        This field is increased every time the NVStart format is changed.
        //string      Program;        String that identifies the application (used for auto-updates).
        //+5 additional terminated strings
        uint m_SessionID;
        /// <summary>
        /// Stored as received; this class does not compare it with any expected format version.
        /// </summary>
        uint m_Version;
        string m_Program;
        /// <summary>
        /// The four strings ending in TS keep the extra terminated strings as plain text. Prefixes
        /// such as SN- in the format line are not split off or parsed into numbers.
        /// </summary>
        string m_SerialNumberTS;
        string m_FirmwareTS;
        string m_DriverNameTS;
        string m_MonitorNameTS;
        #endregion
        #region Properties

        public uint SessionID
        {
            get
            {
                return m_SessionID;
            }
        }
        public uint Version
        {
            get
            {
                return m_Version;
            }
        }
        public string Program
        {
            get
            {
                return m_Program;
            }
        }
        public string SerialNumberTS
        {
            get
            {
                return m_SerialNumberTS;
            }
        }
        public string FirmwareTS
        {
            get
            {
                return m_FirmwareTS;
            }
        }
        public string DriverNameTS
        {
            get
            {
                return m_DriverNameTS;
            }
        }
        public string MonitorNameTS
        {
            get
            {
                return m_MonitorNameTS;
            }
        }
        #endregion
        #region public methods
        #region Constructors
        /// <summary>
        /// Stores the references it is given. Null or empty strings are accepted, so consumers of
        /// the string properties must allow for them.
        /// </summary>
        public NMEARecord_NVStart(uint sessionID, uint version, string program, string serialNumberTS, string firmwareTS, string driverNameTS, string monitorNameTS)
        {
            m_SessionID = sessionID;
            m_Version = version;
            m_Program = program;
            m_SerialNumberTS = serialNumberTS;
            m_FirmwareTS = firmwareTS;
            m_DriverNameTS = driverNameTS;
            m_MonitorNameTS = monitorNameTS;
        }
        #endregion
        #endregion
    }
    /// <summary>
    /// End-of-session marker. It holds nothing but the session number, which is the only way to
    /// link it to its matching NVStart record.
    /// </summary>
    [Serializable()]
    public class NMEARecord_NVEnd : NMEARecord
    {
        #region members
            //$PTNL,NVE,uint SessionID
        uint m_SessionID;
        #endregion
        #region Properties
        public uint SessionID
        {
            get
            {
                return m_SessionID;
            }
        }


        #endregion

        #region Constructors
        /// <summary>
        /// Single assignment; zero is accepted like any other session number.
        /// </summary>
        public NMEARecord_NVEnd(uint sessionID)
        {
            m_SessionID = sessionID;
        }
        #endregion
    }
    /// <summary>
    /// Holds one total-station setup record (NVT): the reference and point it belongs to,
    /// instrument height and constants, two feature words and orientation and collimation values.
    /// PointID and SessionID follow the same types as in the NVF record below, so the two can be
    /// matched on them.
    /// </summary>
    [Serializable()]
    public class NMEARecord_NVTotalStation : NMEARecord
    {
        #region members
        //$PTNL,NVT,uint MeasurementFlag,uint RefID, uint SessionID, ulong PointID, uint PointFlag, double InstrumentHeight,
        //  datetime MeasurementUTCTime, double J, double N,ulong TS1, ulong TS2, double Orientation, double HorzCollTh,
        //  double VertCollTh, double TiltAxis
        NVMesasurementFlag m_MeasurementFlag; // 0 Measurements are incomplete not used for CQ. 1 Residual measurements. 2 Normal measurements (used for CQ).
        uint m_ReferenceID;
        uint m_SessionID;
        ulong m_PointID;        //Point ID number of the fixed or target point. Unique during the session.
        /// <summary>
        /// The flag values in the comment are given as masks, which suggests they may be tested
        /// with bitwise AND. This class only stores the enum value.
        /// </summary>
        NVPointFlag m_PointFlag; //Flags indicating whether this is a fixed or target point 0 Fixed point mask 0x1 Targetpoint mask 0x2
        double m_InstrumentHeight;
        /// <summary>
        /// The constructor does not convert or check DateTime.Kind. The value is in UTC only if the
        /// caller supplied a UTC time.
        /// </summary>
        DateTime m_MeasurementUTCTime;
        double m_InstrumentConstantJ;
        double m_InstrumentConstantN;
        /// <summary>
        /// TS1 and TS2 of the sentence are kept as raw 64-bit numbers; no bits are decoded here.
        /// </summary>
        ulong m_TotalStationFeatures1;
        ulong m_TotalStationFeatures2;
        /// <summary>
        /// No unit is fixed or converted in this class. Orientation and the three error terms below
        /// are stored exactly as parsed.
        /// </summary>
        double m_Orientation;
        double m_HorizontalCollimationError;
        double m_VerticalCollimationError;
        double m_TiltAxisError;
        #endregion
        #region Properties
        public NVMesasurementFlag MeasurementFlag
        {
            get
            {
                return m_MeasurementFlag;
            }
        }
        public uint ReferenceID
        {
            get
            {
                return m_ReferenceID;
            }
        }
        public uint SessionID
        {
            get
            {
                return m_SessionID;
            }
        }
        public ulong PointID
        {
            get
            {
                return m_PointID;
            }
        }
        public NVPointFlag PointFlag
        {
            get
            {
                return m_PointFlag;
            }
        }
        public double InstrumentHeight
        {
            get
            {
                return m_InstrumentHeight;
            }
        }
        public DateTime MeasurementUTCTime
        {
            get
            {
                return m_MeasurementUTCTime;
            }
        }

        public double InstrumentConstantJ
        {
            get
            {
                return m_InstrumentConstantJ;
            }
        }
        public double InstrumentConstantN
        {
            get
            {
                return m_InstrumentConstantN;
            }
        }
        public ulong TotalStationFeatures1
        {
            get
            {
                return m_TotalStationFeatures1;
            }
        }
        public ulong TotalStationFeatures2
        {
            get
            {
                return m_TotalStationFeatures2;
            }
        }
        public double Orientation
        {
            get
            {
                return m_Orientation;
            }
        }
        public double HorizontalCollimationError
        {
            get
            {
                return m_HorizontalCollimationError;
            }
        }
        public double VerticalCollimationError
        {
            get
            {
                return m_VerticalCollimationError;
            }
        }
        public double TiltAxisError
        {
            get
            {
                return m_TiltAxisError;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Fifteen parameters in the field order of the NVT format comment. The trailing run of
        /// four doubles (orientation, horizontal and vertical collimation, tilt axis) can be
        /// swapped without a compiler error, so callers must keep this order exactly.
        /// </summary>
        public NMEARecord_NVTotalStation(NVMesasurementFlag measurementFlag, uint referenceID, uint sessionID, ulong pointID, NVPointFlag pointFlag,
            double instrumentHeight, DateTime measurementUTCTime, double instrumentConstantJ, double instrumentConstantN, 
            ulong totalStationFeatures1, ulong totalStationFeatures2, double orientation, double horizontalCollimationError, 
            double verticalCollimationError, double tiltAxisError)
        {
            m_MeasurementFlag = measurementFlag;
            m_ReferenceID = referenceID;
            m_SessionID = sessionID;
            m_PointID = pointID;
            m_PointFlag = pointFlag;
            m_InstrumentHeight = instrumentHeight;
            m_MeasurementUTCTime = measurementUTCTime;
            m_InstrumentConstantJ = instrumentConstantJ;
            m_InstrumentConstantN = instrumentConstantN;
            m_TotalStationFeatures1 = totalStationFeatures1;
            m_TotalStationFeatures2 = totalStationFeatures2;
            m_Orientation = orientation;
            m_HorizontalCollimationError = horizontalCollimationError;
            m_VerticalCollimationError = verticalCollimationError;
            m_TiltAxisError = tiltAxisError;
        }
        #endregion
    }
    /// <summary>
    /// Holds one observation to a fixed or target point (NVF). It stores raw slope distance,
    /// horizontal and vertical angles with their standard deviations, face, target and instrument
    /// corrections, and the atmospheric values with their PPM flag.
    /// </summary>
    [Serializable()]
    public class NMEARecord_NVFixedOrTargetPoint : NMEARecord
    {
        #region members
        //$PTNL,NVF, uint MeasurementFlag, uint RefID, uint SessionID, ulong PointID,string Name, uint PointFlag, double InstrumentHeight, datetime MeasurementUTCTime, double RawSlopeDistance, double RawSlopeDistanceStandardDeviation, uint RawSlopeDistanceStandardDeviationPPM, double RawHorizontalAngle, double RawHorizontalAngleStandardDeviation, double RawVerticalAngle, double RawVerticalAngleStandardDeviation, uint Face, double TargetConst, double Trunnion, double Sightung, double Pressure, double Temperature, double PPM, uint PPMFlag
        #region NVF
        NVMesasurementFlag m_MeasurementFlag; // 0 Measurements are incomplete not used for CQ. 1 Residual measurements. 2 Normal measurements (used for CQ).
        uint m_ReferenceID;
        uint m_SessionID;
        ulong m_PointID;        //Point ID number of the fixed or target point. Unique during the session.
        /// <summary>
        /// The only string field of the record; it may be null or empty if the caller passes that.
        /// </summary>
        string m_Name;          //Name of the fixed or target point.
        NVPointFlag m_PointFlag; //Flags indicating whether this is a fixed or target point 0 Fixed point mask 0x1 Targetpoint mask 0x2
        double m_InstrumentHeight;
        DateTime m_MeasurementUTCTime;
        double m_RawSlopeDistance;
        double m_RawSlopeDistanceStandardDeviation;
        /// <summary>
        /// This is a uint while the other standard deviations are doubles, so a fractional PPM part
        /// cannot be held here.
        /// </summary>
        uint m_RawSlopeDistanceStandardDeviationPPM;
        double m_RawHorizontalAngle;
        double m_RawHorizontalAngleStandardDeviation;
        double m_RawVerticalAngle;
        double m_RawVerticalAngleStandardDeviation;
        /// <summary>
        /// Any uint is accepted; no check limits it to particular face values.
        /// </summary>
        uint m_Face;
        double m_TargetConst;
        double m_Trunnion;
        /// <summary>
        /// The name is used as it stands in the format line; renaming it would change the public
        /// property that other code reads.
        /// </summary>
        double m_Sightung;
        double m_Pressure;
        double m_Temperature;
        /// <summary>
        /// Kept next to PPMFlag, which is the enum that qualifies this value. This class does not
        /// apply the correction to RawSlopeDistance.
        /// </summary>
        double m_PPM;
        NVPPMFlag m_PPMFlag;
        #endregion
        #endregion
        #region Properties
        public NVMesasurementFlag MeasurementFlag
        {
            get
            {
                return m_MeasurementFlag;
            }
        }
        public uint ReferenceID
        {
            get
            {
                return m_ReferenceID;
            }
        }
        public uint SessionID
        {
            get
            {
                return m_SessionID;
            }
        }
        public ulong PointID
        {
            get
            {
                return m_PointID;
            }
        }
        public string Name
        {
            get
            {
                return m_Name;
            }
        }
        public NVPointFlag PointFlag
        {
            get
            {
                return m_PointFlag;
            }
        }
        public double InstrumentHeight
        {
            get
            {
                return m_InstrumentHeight;
            }
        }
        public DateTime MeasurementUTCTime
        {
            get
            {
                return m_MeasurementUTCTime;
            }
        }

        public double RawSlopeDistance
        {
            get
            {
                return m_RawSlopeDistance;
            }
        }
        public double RawSlopeDistanceStandardDeviation
        {
            get
            {
                return m_RawSlopeDistanceStandardDeviation;
            }
        }
        public uint RawSlopeDistanceStandardDeviationPPM
        {
            get
            {
                return m_RawSlopeDistanceStandardDeviationPPM;
            }
        }
        public double RawHorizontalAngle
        {
            get
            {
                return m_RawHorizontalAngle;
            }
        }
        public double RawHorizontalAngleStandardDeviation
        {
            get
            {
                return m_RawHorizontalAngleStandardDeviation;
            }
        }
        public double RawVerticalAngle
        {
            get
            {
                return m_RawVerticalAngle;
            }
        }
        public double RawVerticalAngleStandardDeviation
        {
            get
            {
                return m_RawVerticalAngleStandardDeviation;
            }
        }
        public uint Face
        {
            get
            {
                return m_Face;
            }
        }
        public double TargetConst
        {
            get
            {
                return m_TargetConst;
            }
        }
        public double Trunnion
        {
            get
            {
                return m_Trunnion;
            }
        }
        public double Sightung
        {
            get
            {
                return m_Sightung;
            }
        }
        public double Pressure
        {
            get
            {
                return m_Pressure;
            }
        }
        public double Temperature
        {
            get
            {
                return m_Temperature;
            }
        }
        public double PPM
        {
            get
            {
                return m_PPM;
            }
        }
        public NVPPMFlag PPMFlag
        {
            get
            {
                return m_PPMFlag;
            }
        }
        #endregion
        #region Constructors
        /// <summary>
        /// Parameters map one-to-one onto the NVF format comment, from MeasurementFlag through
        /// PPMFlag, so a split sentence can be passed field by field. Long runs of adjacent doubles
        /// mean a misplaced argument still compiles. Nothing is validated, and NaN or negative
        /// values are stored unchanged.
        /// </summary>
        public NMEARecord_NVFixedOrTargetPoint(NVMesasurementFlag measurementFlag, uint referenceID, uint sessionID, ulong pointID, string name,
            NVPointFlag pointFlag, double instrumentHeight, DateTime measurementUTCTime, double rawSlopeDistance, 
            double rawSlopeDistanceStandardDeviation, uint rawSlopeDistanceStandardDeviationPPM, double rawHorizontalAngle, 
            double rawHorizontalAngleStandardDeviation, double rawVerticalAngle, double rawVerticalAngleStandardDeviation, 
            uint face, double targetConst, double trunnion, double sightung, double pressure, double temperature, double ppm, 
            NVPPMFlag ppmFlag)
        {
            m_MeasurementFlag = measurementFlag;
            m_ReferenceID = referenceID;
            m_SessionID = sessionID;
            m_PointID = pointID;
            m_Name = name;
            m_PointFlag = pointFlag;
            m_InstrumentHeight = instrumentHeight;
            m_MeasurementUTCTime = measurementUTCTime;
            m_RawSlopeDistance = rawSlopeDistance;
            m_RawSlopeDistanceStandardDeviation = rawSlopeDistanceStandardDeviation;
            m_RawSlopeDistanceStandardDeviationPPM = rawSlopeDistanceStandardDeviationPPM;
            m_RawHorizontalAngle = rawHorizontalAngle;
            m_RawHorizontalAngleStandardDeviation = rawHorizontalAngleStandardDeviation;
            m_RawVerticalAngle = rawVerticalAngle;
            m_RawVerticalAngleStandardDeviation = rawVerticalAngleStandardDeviation;
            m_Face = face;
            m_TargetConst = targetConst;
            m_Trunnion = trunnion;
            m_Sightung = sightung;
            m_Pressure = pressure;
            m_Temperature = temperature;
            m_PPM = ppm;
            m_PPMFlag = ppmFlag;

        }
        #endregion
    }
    /// <summary>
    /// Holds a result record with a reference point and a measured point, each with an ID, X/Y/Z
    /// values, antenna type and antenna height. It also holds the six distinct terms of a symmetric
    /// 3×3 covariance matrix and the satellite count, epoch count and PDOP. Point IDs here are int,
    /// unlike the ulong PointID of the NV records.
    /// </summary>
    [Serializable()]
    public class NMEARecord_MRES : NMEARecord
    {
        int m_RefID;
        double m_RefCoordX;
        double m_RefCoordY;
        double m_RefCoordZ;
        int m_RefAntennaType;
        double m_RefAntennaHeight;

        /// <summary>
        /// A signed int, so this value cannot be assigned directly to or from the ulong PointID of
        /// the NV records without a cast.
        /// </summary>
        int m_PointID;
        double m_PosVecX;
        double m_PosVecY;
        double m_PosVecZ;
        int m_AntennaType;
        double m_AntennaHeight;

        /// <summary>
        /// These six terms fill the upper triangle of a symmetric matrix; YX, ZX and ZY equal XY,
        /// XZ and YZ. The units are 10^-6 m², so CovMatXX = 4 means 4×10^-6 m² and a standard
        /// deviation in X of sqrt(4×10^-6) = 0.002 m, i.e. 2 mm.
        /// </summary>
        double m_CovMatXX;               //10^-6 m^2
        double m_CovMatXY;               //10^-6 m^2
        double m_CovMatYY;               //10^-6 m^2
        double m_CovMatXZ;               //10^-6 m^2
        double m_CovMatYZ;               //10^-6 m^2
        double m_CovMatZZ;               //10^-6 m^2

        /// <summary>
        /// Nullable, so null (count not reported) is distinct from 0 satellites. This is the only
        /// optional value in the record.
        /// </summary>
        int? m_NumSats;                  //Number of Satellites
        /// <summary>
        /// A plain int with no check that it is positive.
        /// </summary>
        int m_NumEpochs;                 //Number of recorded epochs
        double m_PDOP;

        #region Properties

        public int RefID
        {
            get
            {
                return m_RefID;
            }
        }
        public double RefCoordX
        {
            get
            {
                return m_RefCoordX;
            }
        }
        public double RefCoordY
        {
            get
            {
                return m_RefCoordY;
            }
        }
        public double RefCoordZ
        {
            get
            {
                return m_RefCoordZ;
            }
        }
        public int RefAntennaType
        {
            get
            {
                return m_RefAntennaType;
            }
        }
        public double RefAntennaHeight
        {
            get
            {
                return m_RefAntennaHeight;
            }
        }
        public int PointID
        {
            get
            {
                return m_PointID;
            }
        }
        public double PosVecX
        {
            get
            {
                return m_PosVecX;
            }
        }
        public double PosVecY
        {
            get
            {
                return m_PosVecY;
            }
        }
        public double PosVecZ
        {
            get
            {
                return m_PosVecZ;
            }
        }
        public int AntennaType
        {
            get
            {
                return m_AntennaType;
            }
        }
        public double AntennaHeight
        {
            get
            {
                return m_AntennaHeight;
            }
        }
        public double CovMatXX        //10^-6 m^2
        {
            get
            {
                return m_CovMatXX;
            }
        }
        public double CovMatXY        //10^-6 m^2
        {
            get
            {
                return m_CovMatXY;
            }
        }
        public double CovMatYY        //10^-6 m^2
        {
            get
            {
                return m_CovMatYY;
            }
        }
        public double CovMatXZ        //10^-6 m^2
        {
            get
            {
                return m_CovMatXZ;
            }
        }
        public double CovMatYZ        //10^-6 m^2
        {
            get
            {
                return m_CovMatYZ;
            }
        }
        public double CovMatZZ        //10^-6 m^2
        {
            get
            {
                return m_CovMatZZ;
            }
        }
        /// <summary>
        /// Callers must test HasValue, or use a default, before treating the result as an int;
        /// reading Value on null throws InvalidOperationException.
        /// </summary>
        public int? NumSats               //Number of Satellites
        {
            get
            {
                return m_NumSats;
            }
        }
        public int NumEpochs              //Number of recorded epochs
        {
            get
            {
                return m_NumEpochs;
            }
        }
        public double PDOP
        {
            get
            {
                return m_PDOP;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The covariance parameters come in the order XX, XY, YY, XZ, YZ, ZZ, column by column
        /// through the upper triangle, not row by row (XX, XY, XZ, YY, YZ, ZZ). Passing row order
        /// silently swaps YY and XZ. numSats is the only parameter that may be null; every value is
        /// stored without checks.
        /// </summary>
        public NMEARecord_MRES(int refID, double refCoordX, double refCoordY, double refCoordZ, int refAntennaType, double refAntennaHeight, 
            int pointID, double posVecX, double posVecY, double posVecZ, int antennaType, double antennaHeight, double covMatXX, 
            double covMatXY, double covMatYY, double covMatXZ, double covMatYZ, double covMatZZ, int? numSats, int numEpochs, double pdop)
        {
            m_RefID = refID;
            m_RefCoordX = refCoordX;
            m_RefCoordY = refCoordY;
            m_RefCoordZ = refCoordZ;
            m_RefAntennaType = refAntennaType;
            m_RefAntennaHeight = refAntennaHeight;
            m_PointID = pointID;
            m_PosVecX = posVecX;
            m_PosVecY = posVecY;
            m_PosVecZ = posVecZ;
            m_AntennaType = antennaType;
            m_AntennaHeight = antennaHeight;
            m_CovMatXX = covMatXX;
            m_CovMatXY = covMatXY;
            m_CovMatYY = covMatYY;
            m_CovMatXZ = covMatXZ;
            m_CovMatYZ = covMatYZ;
            m_CovMatZZ = covMatZZ;
            m_NumSats = numSats;
            m_NumEpochs = numEpochs;
            m_PDOP = pdop;
        }
        #endregion

    }
}
