using System;

namespace Brimeto.Geodetic.Math
{
	/// <summary>
	/// A column vector of doubles: the coordinates, offsets and observations of the geodetic
	/// calculations (XYZ, north/east/height).
	/// </summary>
	[Serializable]
	public class Vector : ICloneable
	{
		#region private members
		private double[] m_Elements;
		#endregion

		#region constructors
		/// <summary>
		/// A vector of the given dimension with all elements zero.
		/// </summary>
		public Vector(int dimension)
		{
			m_Elements = new double[dimension];
		}

		/// <summary>
		/// A vector holding a copy of the given elements.
		/// </summary>
		public Vector(double[] elements)
		{
			m_Elements = (double[])elements.Clone();
		}
		#endregion

		#region properties
		/// <summary>
		/// The number of elements.
		/// </summary>
		public int Dimension
		{
			get { return m_Elements.Length; }
		}

		/// <summary>
		/// The element at index i.
		/// </summary>
		public double this[int i]
		{
			get { return m_Elements[i]; }
			set { m_Elements[i] = value; }
		}

		/// <summary>
		/// A copy of the elements as an array.
		/// </summary>
		public double[] ToArray
		{
			get { return (double[])m_Elements.Clone(); }
		}
		#endregion

		#region methods
		/// <summary>
		/// Sets every element to the given value.
		/// </summary>
		public void SetAllElementsTo(double value)
		{
			for (int i = 0; i < m_Elements.Length; i++)
				m_Elements[i] = value;
		}

		public object Clone()
		{
			return new Vector(m_Elements);
		}
		#endregion

		#region operators
		public static Vector operator +(Vector a, Vector b)
		{
			CheckDimensions(a, b);
			Vector result = new Vector(a.Dimension);
			for (int i = 0; i < a.Dimension; i++)
				result[i] = a[i] + b[i];
			return result;
		}

		public static Vector operator -(Vector a, Vector b)
		{
			CheckDimensions(a, b);
			Vector result = new Vector(a.Dimension);
			for (int i = 0; i < a.Dimension; i++)
				result[i] = a[i] - b[i];
			return result;
		}

		/// <summary>
		/// The dot product.
		/// </summary>
		public static double operator *(Vector a, Vector b)
		{
			CheckDimensions(a, b);
			double sum = 0.0;
			for (int i = 0; i < a.Dimension; i++)
				sum += a[i] * b[i];
			return sum;
		}

		public static Vector operator *(Vector a, double factor)
		{
			Vector result = new Vector(a.Dimension);
			for (int i = 0; i < a.Dimension; i++)
				result[i] = a[i] * factor;
			return result;
		}

		private static void CheckDimensions(Vector a, Vector b)
		{
			if (a.Dimension != b.Dimension)
				throw new ArgumentException("Dimensions of the vectors don't match");
		}
		#endregion
	}
}
