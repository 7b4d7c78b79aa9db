/*
 * Holds one surveyed point: its three coordinates, whether it is fixed, its point type, its prism
 * constant and the name of the configuration that owns it, on top of the station data kept by its
 * base class. Every public setter records the change through SetModified. Copies go through
 * CopyFrom, which clones the coordinates and then hands over to the base class. Read and Write map
 * the fields to named property-key values in invariant number format, so the stored text does not
 * depend on the locale. The owner configuration and the station name combine into the
 * owner-qualified name that lists use to find points.
 */
using System;
using System.Runtime.CompilerServices;

using Brimeto.Geodetic.Math;

using Brimeto.IS.Logging;
using Brimeto.IS.Base.Properties;

namespace Brimeto.IS.Base.StationInfo
{
    [Serializable]
    public class PointData : StationData
    {
        public const string TYPE = "Point Data";

        /// <summary>
        /// Stored as an Int32 database column, and written to property keys under the name
        /// "IsBacksight".
        /// </summary>
        [Property2Database(DALDataTypes.Int32)]
        private bool m_IsFixed;

        [Property2Database(DALDataTypes.StringMax50)]
        private PointType m_TypeOfPoint;

        /// <summary>
        /// Unlike the neighbouring fields it carries no Property2Database attribute, and the
        /// property has no setter, so only the constructors, CopyFrom and Read set it.
        /// </summary>
        private double m_PrismConstant;


        /// <summary>
        /// A new point starts unfixed, of type TotalStation, with no owner configuration and a
        /// prism constant of NaN.
        /// </summary>
        public PointData() 
            : this(new CoordinateValues(), false, PointType.TotalStation,string.Empty,Double.NaN)
        {
        }

        /// <summary>
        /// Converts the vector through its ToArray result into a new CoordinateValues before
        /// delegating.
        /// </summary>
        public PointData(Brimeto.Geodetic.Math.Vector coord, bool isFixed, PointType ptType,string compEngineName, double prismConstant)
			: this(new CoordinateValues(coord.ToArray), isFixed, ptType,compEngineName, prismConstant)
		{

		}

        /// <summary>
        /// Element 0 is northing, 1 is easting and 2 is elevation, as the properties below index
        /// it.
        /// </summary>
        [Property2Database(DALDataTypes.ByteArray, Recursive = true)]
        private CoordinateValues m_Coordinates = new CoordinateValues();

        [Property2Database(DALDataTypes.StringMax255)]
        private string m_OwnerConfiguration = string.Empty;

        /// <summary>
        /// CurrentType is set to Totalstation whatever ptType is passed; ptType only sets
        /// TypeOfPoint. The coordinate object is kept as given, not copied.
        /// </summary>
        public PointData(CoordinateValues coord, bool isFixed, PointType ptType,string compEngineName, double prismConstant)
            : base(PointData.TYPE)
        {
            CurrentType = StationType.Totalstation;

            m_Coordinates = coord;
            m_IsFixed = isFixed;
            m_TypeOfPoint = ptType;
            m_OwnerConfiguration = compEngineName;
            m_PrismConstant = prismConstant;
        }

        /// <summary>
        /// base(src) runs first, then CopyFrom copies this class's fields and calls base.CopyFrom
        /// once more.
        /// </summary>
        public PointData(PointData src)
            : base(src)
        {
            CopyFrom(src);
        }

        public CoordinateValues Coordinates
        {
            get { return m_Coordinates; }
            // Stores the given object itself, so this point and the caller then share it.
            set 
            { 
                m_Coordinates = value;
                SetModified();
            }
        }

        public double Northing
        {
            get { return m_Coordinates[0]; }
            // Writes into the current coordinate object in place, so any other holder of the same
            // object sees the new value.
            set 
            {
                m_Coordinates[0] = value;
                SetModified();
            }
        }

        public double Easting
        {
            get { return m_Coordinates[1]; }
            set 
            { 
                m_Coordinates[1] = value;
                SetModified();
            }
        }

        public double Elevation
        {
            get { return m_Coordinates[2]; }
            set 
            {
                m_Coordinates[2] = value;
                SetModified();
            }
        }

        public bool IsFixed
        {
            get { return m_IsFixed; }
            set 
            {
                m_IsFixed = value;
                SetModified();
            }
        }

        public PointType TypeOfPoint
        {
            get{ return m_TypeOfPoint;}
            set{ m_TypeOfPoint = value;SetModified();}
        }

        /// <summary>
        /// Returns the owner configuration or string.Empty
        /// </summary>
        public string OwnerConfiguration 
        {
            get { return m_OwnerConfiguration; }
        }

        public double PrismConstant
        {
            get { return m_PrismConstant; }
        }

        /// <summary>
        /// Returns the point name with owner configuration.
        /// e.g. "MAGNET_AC-1"
        /// </summary>
        public string PointNameWithOwnerConfig
        {
            // With no owner configuration the result is empty rather than "_Name"; owner "AC" and
            // station "PT1" give "AC_PT1".
            get
            {
                if (OwnerConfiguration == string.Empty)
                    return string.Empty;
                return OwnerConfiguration + "_" + StationName;
            }
        }

        public override object Clone()
        {
            PointData pd = new PointData(this);
            return pd;
        }

        public override void CopyFrom(IProperties source)
        {
            PointData s = (PointData)source;
            // Cloning the coordinates keeps the copy from sharing its coordinate object with the
            // source.
            m_Coordinates = s.Coordinates.Clone();
            m_IsFixed = s.IsFixed;
            m_TypeOfPoint = s.TypeOfPoint;
            m_OwnerConfiguration = s.OwnerConfiguration;
            m_PrismConstant = s.PrismConstant;

            base.CopyFrom(source);
        }

        public override bool Equals(object obj)
        {
            PointData tmp = (PointData)obj;
            // All five of this class's fields must match before the base class is compared through
            // GetChangeType.
            if (!m_Coordinates.Equals(tmp.Coordinates) ||
                m_IsFixed != tmp.IsFixed ||
                m_TypeOfPoint != tmp.TypeOfPoint ||
                m_OwnerConfiguration != tmp.OwnerConfiguration||
                m_PrismConstant != tmp.PrismConstant)
                return false;

            if (GetChangeType(tmp) != ChangeType.UNCHANGED)
                return false;

            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override void Read(IPropertyKey key)
        {
            base.Read(key);

            // Each coordinate falls back to its current value when the key is missing, because
            // that value is passed back in as the default text.
            string strVal = (string)key.Read("Easting", Easting.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            Easting = Double.Parse(strVal, System.Globalization.NumberFormatInfo.InvariantInfo);
            strVal = (string)key.Read("Northing", Northing.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            Northing = Double.Parse(strVal, System.Globalization.NumberFormatInfo.InvariantInfo);
            strVal = (string)key.Read("Elevation", Elevation.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            Elevation = Double.Parse(strVal, System.Globalization.NumberFormatInfo.InvariantInfo);
            // A missing prism constant reads as 0, not as the NaN that a new point starts with.
            strVal = (string)key.Read("Prism constant", "0.0");
            m_PrismConstant = Double.Parse(strVal, System.Globalization.NumberFormatInfo.InvariantInfo);
            m_IsFixed = key.Read("IsBacksight", m_IsFixed);
            m_OwnerConfiguration = (string)key.Read("Site name", m_OwnerConfiguration);

            // Only the names "TotalStation" and "Target" are recognised; any other text, including
            // a missing key, leaves the current point type unchanged.
            string strPointType = (string)key.Read("Point type", "");
            switch (strPointType)
            {
                case "TotalStation":
                    m_TypeOfPoint = PointType.TotalStation;
                    break;
                case "Target":
                    m_TypeOfPoint = PointType.Target;
                    break;
            }
        }

        public override void Write(IPropertyKey key)
        {
            base.Write(key);
            key.Write("Easting", Easting.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            key.Write("Northing", Northing.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            key.Write("Elevation", Elevation.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            key.Write("Prism constant", m_PrismConstant.ToString(System.Globalization.NumberFormatInfo.InvariantInfo));
            key.Write("IsBacksight", m_IsFixed);
            key.Write("Site name", m_OwnerConfiguration);
            // Enum ToString writes the member name, which Read matches back for the two point
            // types it handles.
            key.Write("Point type", m_TypeOfPoint.ToString());
        }

        /// <summary>
        /// Returns the owne station name as owner_Name
        /// </summary>
        public static string GetOwnerStationName(string ownerConfig, string ptName)
        {
            // Unlike PointNameWithOwnerConfig, this does not check for an empty owner, so owner ""
            // and name "PT1" give "_PT1".
            return ownerConfig + "_" + ptName;
        }
    }
}
