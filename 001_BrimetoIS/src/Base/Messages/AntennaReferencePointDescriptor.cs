namespace Brimeto.IS.Base.Messages
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;

    using Brimeto.IS.Base.Properties;

    /// <summary>
    /// Container for antenna reference point information.
    /// </summary>
    [Serializable]
    public class AntennaReferencePointDescriptor : ICloneable
    {
        /// <summary>
        /// Type name of instances of this class.
        /// </summary>
        public const string TYPENAME = "ArpInfo";

        /// <summary>
        /// The station id taken from the antenna management file.
        /// </summary>
        private ushort m_StationId;

        /// <summary>
        /// The epoch of the reference coordinates.
        /// </summary>
        private short m_ItrfYear;

        /// <summary>
        /// Indicates if the reference point is valid for GPS.
        /// </summary>
        private bool m_IsGps;

        /// <summary>
        /// Indicates if the reference point is valid for GLONASS.
        /// </summary>
        private bool m_IsGlonass;

        /// <summary>
        /// Indicates if the reference point is valid for Galileo.
        /// </summary>
        private bool m_IsGalileo;

        /// <summary>
        /// Indicates if the reference point is considered non-physical.
        /// </summary>
        /// <remarks>
        /// We interpret that to be reference points that have inexistent (or invalid) ITRF XYZ
        /// (ECEF) coordinates for a given epoch date. But note that NGS's antenna management files
        /// contain some ARP entries with indeed no Cartesian ITRF coordinates, but with their
        /// geodetic counterparts (ITRF lat/lon/hgt) only. For those cases, we still treat the
        /// reference points as non-physical, because we require the Cartesian coordinates for
        /// various purposes.
        /// </remarks>
        private bool m_IsNonPhysical;

        /// <summary>
        /// Indicates if the reference point has a single oscillator for transmission and reception.
        /// </summary>
        private bool m_HasSingleOscillator;

        /// <summary>
        /// The ECEF X coordinate (meters) of the reference point.
        /// </summary>
        private double m_Ecef_X;

        /// <summary>
        /// The ECEF Y coordinate (meters) of the reference point.
        /// </summary>
        private double m_Ecef_Y;

        /// <summary>
        /// The ECEF Z coordinate (meters) of the reference point.
        /// </summary>
        private double m_Ecef_Z;

        /// <summary>
        /// Indicates if an ITRF height is available.
        /// </summary>
        /// <remarks>
        /// Height is NOT normally available, however version 2 of the antenna management file
        /// supplies the field.
        /// </remarks>
        private bool m_HeightAvailable;

        /// <summary>
        /// The ITRF height (meters) of the reference point above the ITRF ellipsoid at the station.
        /// </summary>
        private double m_Height;

        /// <summary>
        /// Gets or sets the station id.
        /// </summary>
        public ushort StationId
        {
            get { return m_StationId; }

            set { m_StationId = value; }
        }

        /// <summary>
        /// Gets or sets an ITRF year (epoch) for the coordinates.
        /// </summary>
        public short ItrfYear
        {
            get { return m_ItrfYear; }

            set { m_ItrfYear = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is GPS.
        /// </summary>
        public bool IsGps
        {
            get { return m_IsGps; }

            set { m_IsGps = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is GLONASS.
        /// </summary>
        public bool IsGlonass
        {
            get { return m_IsGlonass; }

            set { m_IsGlonass = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is Galileo.
        /// </summary>
        public bool IsGalileo
        {
            get { return m_IsGalileo; }

            set { m_IsGalileo = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is non physical.
        /// </summary>
        public bool IsNonPhysical
        {
            get { return m_IsNonPhysical; }

            set { m_IsNonPhysical = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has a single oscillator for
        /// transmission and reception.
        /// </summary>
        public bool HasSingleOscillator
        {
            get { return m_HasSingleOscillator; }

            set { m_HasSingleOscillator = value; }
        }

        /// <summary>
        /// Gets or sets the ECEF X coordinate.
        /// </summary>
        public double Ecef_X
        {
            get { return m_Ecef_X; }

            set { m_Ecef_X = value; }
        }

        /// <summary>
        /// Gets or sets the ECEF Y coordinate.
        /// </summary>
        public double Ecef_Y
        {
            get { return m_Ecef_Y; }

            set { m_Ecef_Y = value; }
        }

        /// <summary>
        /// Gets or sets the ECEF Z coordinate.
        /// </summary>
        public double Ecef_Z
        {
            get { return m_Ecef_Z; }

            set { m_Ecef_Z = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [height available].
        /// </summary>
        public bool HeightAvailable
        {
            get { return m_HeightAvailable; }

            set { m_HeightAvailable = value; }
        }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        public double Height
        {
            get { return m_Height; }

            set { m_Height = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AntennaReferencePointDescriptor"/> class,
        /// while also specifying an ellipsoid height.
        /// </summary>
        /// <param name="stationId">The station id.</param>
        /// <param name="itrfYear">The ITRF year (epoch) for the coordinates.</param>
        /// <param name="isGps">Whether valid for GPS.</param>
        /// <param name="isGlonass">Whether valid for GLONASS.</param>
        /// <param name="isGalileo">Whether valid for Galileo.</param>
        /// <param name="isNonPhysical">Whether non-physical.</param>
        /// <param name="hasSingleOscillator">Whether a single oscillator for transmit and receive.</param>
        /// <param name="ecef_x">The ECEF X coordinate.</param>
        /// <param name="ecef_y">The ECEF Y coordinate.</param>
        /// <param name="ecef_z">The ECEF Z coordinate.</param>
        /// <param name="height">The ITRF height.</param>
        public AntennaReferencePointDescriptor(ushort stationId, short itrfYear, bool isGps, bool isGlonass, bool isGalileo, bool isNonPhysical, bool hasSingleOscillator, double ecef_x, double ecef_y, double ecef_z, double height)
            : this(stationId, itrfYear, isGps, isGlonass, isGalileo, isNonPhysical, hasSingleOscillator, ecef_x, ecef_y, ecef_z)
        {
            // The chained ten-argument constructor runs first and clears the flag and zeroes the
            // height, so these two assignments must stay here, after it, to mark the height as
            // present.
            m_HeightAvailable = true;
            m_Height = height;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AntennaReferencePointDescriptor"/> class,
        /// without specifying a height. For backward interface compatability with version 1 of the
        /// specification.
        /// </summary>
        /// <param name="stationId">The station id.</param>
        /// <param name="itrfYear">The ITRF year (epoch) for the coordinates.</param>
        /// <param name="isGps">Whether valid for GPS.</param>
        /// <param name="isGlonass">Whether valid for GLONASS.</param>
        /// <param name="isGalileo">Whether valid for Galileo.</param>
        /// <param name="isNonPhysical">Whether non-physical.</param>
        /// <param name="hasSingleOscillator">Whether a single oscillator for transmit and receive.</param>
        /// <param name="ecef_x">The ECEF X coordinate.</param>
        /// <param name="ecef_y">The ECEF Y coordinate.</param>
        /// <param name="ecef_z">The ECEF Z coordinate.</param>
        public AntennaReferencePointDescriptor(ushort stationId, short itrfYear, bool isGps, bool isGlonass, bool isGalileo, bool isNonPhysical, bool hasSingleOscillator, double ecef_x, double ecef_y, double ecef_z)
        {
            m_StationId = stationId;
            m_ItrfYear = itrfYear;
            m_IsGps = isGps;
            m_IsGlonass = isGlonass;
            m_IsGalileo = isGalileo;
            m_IsNonPhysical = isNonPhysical;
            m_HasSingleOscillator = hasSingleOscillator;
            m_Ecef_X = ecef_x;
            m_Ecef_Y = ecef_y;
            m_Ecef_Z = ecef_z;
            // Without a height the flag stays false and the height is held at 0. Equality, Clone
            // and Write all test this flag before they use the height.
            m_HeightAvailable = false;
            m_Height = 0;
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public static bool operator ==(AntennaReferencePointDescriptor x, AntennaReferencePointDescriptor y)
        {
            // The casts to object compare references, so these null checks do not re-enter this
            // operator and recurse. Two nulls are equal, and one null against an instance is not.
            if ((object)x == null && (object)y == null)
            {
                return true;
            }

            if (((object)x == null) || ((object)y == null))
            {
                return false;
            }

            // Coordinates are compared exactly, with no tolerance, so two points that differ by
            // any amount in any axis are unequal.
            if (x.m_Ecef_X != y.m_Ecef_X)
            {
                return false;
            }

            if (x.m_Ecef_Y != y.m_Ecef_Y)
            {
                return false;
            }

            if (x.m_Ecef_Z != y.m_Ecef_Z)
            {
                return false;
            }

            if (x.m_HasSingleOscillator != y.m_HasSingleOscillator)
            {
                return false;
            }

            if (x.m_HeightAvailable != y.m_HeightAvailable)
            {
                return false;
            }

            // Both flags are already known to match here, so the height counts only when both
            // sides have one. A height set through the property while the flag is false is
            // ignored.
            if (x.m_HeightAvailable)
            {
                if (x.m_Height != y.m_Height)
                {
                    return false;
                }
            }

            if (x.m_IsGalileo != y.m_IsGalileo)
            {
                return false;
            }

            if (x.m_IsGlonass != y.m_IsGlonass)
            {
                return false;
            }

            if (x.m_IsGps != y.m_IsGps)
            {
                return false;
            }

            if (x.m_IsNonPhysical != y.m_IsNonPhysical)
            {
                return false;
            }

            if (x.m_ItrfYear != y.m_ItrfYear)
            {
                return false;
            }

            if (x.m_StationId != y.m_StationId)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        public static bool operator !=(AntennaReferencePointDescriptor x, AntennaReferencePointDescriptor y)
        {
            // This defers to ==, so the two operators always agree, null operands included.
            return !(x == y);
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>True when equal, otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // The is test fails for null and for other types, so Equals(null) returns false. An
            // instance of a derived type passes and is compared on these fields only.
            if (!(obj is AntennaReferencePointDescriptor))
            {
                return false;
            }

            return this == (AntennaReferencePointDescriptor)obj;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data
        /// structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = m_StationId.GetHashCode();
                hash = (hash * 31) + m_ItrfYear.GetHashCode();
                hash = (hash * 31) + m_IsGps.GetHashCode();
                hash = (hash * 31) + m_IsGlonass.GetHashCode();
                hash = (hash * 31) + m_IsGalileo.GetHashCode();
                hash = (hash * 31) + m_IsNonPhysical.GetHashCode();
                hash = (hash * 31) + m_HasSingleOscillator.GetHashCode();
                hash = (hash * 31) + m_Ecef_X.GetHashCode();
                hash = (hash * 31) + m_Ecef_Y.GetHashCode();
                hash = (hash * 31) + m_Ecef_Z.GetHashCode();
                hash = (hash * 31) + m_HeightAvailable.GetHashCode();
                if (m_HeightAvailable)
                {
                    hash = (hash * 31) + m_Height.GetHashCode();
                }

                return hash;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String"/> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // Only the coordinates appear, each right-aligned in 15 characters with four decimals
            // and a point as separator, whatever the current culture. For example, 4027893.6719 is
            // 12 characters and prints after three spaces.
            return string.Format(CultureInfo.InvariantCulture, "X: {0,15:F4}, Y: {1,15:F4}, Z: {2,15:F4}", m_Ecef_X, m_Ecef_Y, m_Ecef_Z);
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public object Clone()
        {
            // The constructor is chosen from the flag so that the copy keeps HeightAvailable. When
            // the flag is false the copy's height is 0, which equality ignores, so the copy still
            // equals this instance.
            if (m_HeightAvailable)
            {
                return new AntennaReferencePointDescriptor(m_StationId, m_ItrfYear, m_IsGps, m_IsGlonass, m_IsGalileo, m_IsNonPhysical, m_HasSingleOscillator, m_Ecef_X, m_Ecef_Y, m_Ecef_Z, m_Height);
            }
            else
            {
                return new AntennaReferencePointDescriptor(m_StationId, m_ItrfYear, m_IsGps, m_IsGlonass, m_IsGalileo, m_IsNonPhysical, m_HasSingleOscillator, m_Ecef_X, m_Ecef_Y, m_Ecef_Z);
            }
        }

        /// <summary>
        /// Reads the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static AntennaReferencePointDescriptor Read(IPropertyKey key)
        {
            // The names go into a list only so the presence of each value can be tested before
            // anything is read.
            List<string> names = new List<string>(key.GetValueNames());

            // All ten values must be present, or null is returned and nothing is read. Height is
            // the only optional value, so the defaults passed below are not what the presence
            // check relies on.
            if ((names.Contains("StationId")) &&
                (names.Contains("ItrfYear")) &&
                (names.Contains("IsGps")) &&
                (names.Contains("IsGlonass")) &&
                (names.Contains("IsGalileo")) &&
                (names.Contains("IsNonPhysical")) &&
                (names.Contains("HasSingleOscillator")) &&
                (names.Contains("ECEF_X")) &&
                (names.Contains("ECEF_Y")) &&
                (names.Contains("ECEF_Z")))
            {
                // These unboxing casts need the stored value to be exactly a boxed ushort and a
                // boxed short, the types Write stores. A value boxed as any other type, int
                // included, throws InvalidCastException.
                ushort stationId = (ushort)key.Read("StationId", (object)0);
                short itrfYear = (short)key.Read("ItrfYear", (object)(-1));
                bool isGps = key.Read("IsGps", false);
                bool isGlonass = key.Read("IsGlonass", false);
                bool isGalileo = key.Read("IsGalileo", false);
                bool isNonPhysical = key.Read("IsNonPhysical", false);
                bool hasSingleOscillator = key.Read("HasSingleOscillator", false);
                // Coordinates are stored as text and parsed with the invariant culture, so values
                // written under one regional setting read back the same under another. Text that
                // is not a number throws FormatException.
                double ecef_x = double.Parse((string)key.Read("ECEF_X", (object)"0.0"), CultureInfo.InvariantCulture);
                double ecef_y = double.Parse((string)key.Read("ECEF_Y", (object)"0.0"), CultureInfo.InvariantCulture);
                double ecef_z = double.Parse((string)key.Read("ECEF_Z", (object)"0.0"), CultureInfo.InvariantCulture);

                // Whether a Height value is present decides which constructor runs, and so whether
                // HeightAvailable is set on the result.
                if (names.Contains("Height"))
                {
                    double height = Convert.ToDouble(key.Read("Height", (object)string.Empty), CultureInfo.InvariantCulture);

                    return new AntennaReferencePointDescriptor(stationId, itrfYear, isGps, isGlonass, isGalileo, isNonPhysical, hasSingleOscillator, ecef_x, ecef_y, ecef_z, height);
                }

                return new AntennaReferencePointDescriptor(stationId, itrfYear, isGps, isGlonass, isGalileo, isNonPhysical, hasSingleOscillator, ecef_x, ecef_y, ecef_z);
            }

            return null;
        }

        /// <summary>
        /// Writes the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        public void Write(IPropertyKey key)
        {
            // These value names must match the ones Read checks for. Renaming one makes Read
            // return null for stores written under the old name.
            key.Write("StationId", (object)m_StationId);
            key.Write("ItrfYear", (object)m_ItrfYear);
            key.Write("IsGps", m_IsGps);
            key.Write("IsGlonass", m_IsGlonass);
            key.Write("IsGalileo", m_IsGalileo);
            key.Write("IsNonPhysical", m_IsNonPhysical);
            key.Write("HasSingleOscillator", m_HasSingleOscillator);
            key.Write("ECEF_X", (object)m_Ecef_X.ToString(CultureInfo.InvariantCulture));
            key.Write("ECEF_Y", (object)m_Ecef_Y.ToString(CultureInfo.InvariantCulture));
            key.Write("ECEF_Z", (object)m_Ecef_Z.ToString(CultureInfo.InvariantCulture));

            // Height is written only when available. On the next Read the missing Height value
            // selects the constructor that leaves the flag cleared.
            if (HeightAvailable)
            {
                key.Write("Height", (object)m_Height.ToString(CultureInfo.InvariantCulture));
            }
        }
    }
}
