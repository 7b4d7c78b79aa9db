using System;
using Brimeto.IS.Base.Properties;
using Brimeto.Geodetic.Math;
using Brimeto.IS.Logging;

namespace Brimeto.IS.Base.StationInfo
{
    [Serializable()]
    public class CoordinateValues
    {
        [Property2Database(DALDataTypes.Double, NotNull = true, Index = false)]
        private double m_X = 0.0;
        [Property2Database(DALDataTypes.Double, NotNull = true, Index = false)]
        private double m_Y = 0.0;
        [Property2Database(DALDataTypes.Double, NotNull = true, Index = false)]
        private double m_Z = 0.0;

        public CoordinateValues()
        { }

        /// <summary>
        /// The array must hold exactly three values, in X, Y, Z order.
        /// </summary>
        public CoordinateValues(double[] d)
        {
            if (d.Length != 3)
                throw new System.ArgumentException("Cannot create CoordinateValues from " + d.Length + " coordinate components.");
            this.m_X = d[0];
            this.m_Y = d[1];
            this.m_Z = d[2];
        }

        /// <summary>
        /// Copies the three values, so the new instance does not share state with other.
        /// </summary>
        public CoordinateValues(CoordinateValues other)
        {
            this.m_X = other.m_X;
            this.m_Y = other.m_Y;
            this.m_Z = other.m_Z;
        }

        /// <summary>
        /// Determines if this instance of CoorinateValues has the same values as another object
        /// </summary>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // Compares the three components exactly.
            CoordinateValues coord = (CoordinateValues)obj;
            if (this.m_X == coord.m_X && this.m_Y == coord.m_Y && this.m_Z == coord.m_Z)
                return true;
            return false;
        }

        /// <summary>
        /// Gets the hash code of this instance.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                hash = hash * 31 + m_X.GetHashCode();
                hash = hash * 31 + m_Y.GetHashCode();
                hash = hash * 31 + m_Z.GetHashCode();
                return hash;
            }
        }

        /// <summary>
        /// Determines if this instance of CoordinateValues has any value set
        /// </summary>
        /// <returns></returns>
        public bool Initialized()
        {
            // we call a value as Uninitialized if all of the XYZ members are 0.0
            if (this.m_X == 0.0 && this.m_Y == 0.0 && this.m_Z == 0.0)
                return false;
            else
                return true;
        }

        /// <summary>
        /// After Reset, Initialized() returns false, because all-zero counts as unset.
        /// </summary>
        public void Reset()
        {
            this.m_X = 0;
            this.m_Y = 0;
            this.m_Z = 0;
        }
        #region index manager

        /// <summary>
        /// get/set the specified index. If index is out of bounds, then ArgumentException is thrown
        /// </summary>
        public double this[int index]
        {
            // Index 0 is X, 1 is Y and 2 is Z. Any other index throws ArgumentException on both
            // get and set.
            get
            {
                switch (index)
                {
                    case 0: return m_X;
                    case 1: return m_Y;
                    case 2: return m_Z;
                    default:
                        throw new System.ArgumentException("Index out of bounds.");
                }
            }

            set
            {
                switch (index)
                {
                    case 0: m_X = value; break;
                    case 1: m_Y = value; break;
                    case 2: m_Z = value; break;
                    default:
                        throw new System.ArgumentException("Index out of bounds.");
                }
            }
        }

        #endregion

        public CoordinateValues Clone()
        {
            return new CoordinateValues(this);
        }

        #region Properties

        /// <summary>
        /// get/set the X coordinate value
        /// </summary>
        public double XCoordinate
        {
            get { return m_X; }
            set { m_X = value; }
        }

        /// <summary>
        /// get/set the Y coordinate value
        /// </summary>
        public double YCoordinate
        {
            get { return m_Y; }
            set { m_Y = value; }
        }

        /// <summary>
        /// get/set the Z coordinate value
        /// </summary>
        public double ZCoordinate
        {
            get { return m_Z; }
            set { m_Z = value; }
        }

        public Vector CoordinateValuesAsVector
        {
            get { return (Vector)this; }
        }
        #endregion

        // explicit type conversions
        public static explicit operator Vector(CoordinateValues cv)
        {
            // Components are taken through the indexer in X, Y, Z order.
            return new Vector(new double[] { cv[0], cv[1], cv[2] });
        }

        public static explicit operator CoordinateValues(Vector v)
        {
            // The vector's array must have exactly three elements, or the CoordinateValues
            // constructor throws.
            return new CoordinateValues(v.ToArray);
        }
    } // end CoordinateValues
}
