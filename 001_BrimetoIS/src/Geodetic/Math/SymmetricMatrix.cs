using System;

namespace Brimeto.Geodetic.Math
{
	/// <summary>
	/// A square symmetric matrix (a covariance or its inverse, the weight matrix). Setting
	/// [i, j] also sets [j, i].
	/// </summary>
	[Serializable]
	public class SymmetricMatrix : ICloneable
	{
		#region private members
		// the lower triangle, row by row: element (i, j) with j <= i is at i * (i + 1) / 2 + j
		private double[] m_Elements;
		private int m_Dimension;
		#endregion

		#region constructors
		/// <summary>
		/// A dimension x dimension matrix with all elements zero.
		/// </summary>
		public SymmetricMatrix(int dimension)
		{
			m_Dimension = dimension;
			m_Elements = new double[dimension * (dimension + 1) / 2];
		}
		#endregion

		#region properties
		/// <summary>
		/// The number of rows (and columns).
		/// </summary>
		public int Dimension
		{
			get { return m_Dimension; }
		}

		/// <summary>
		/// The element in row i, column j; the same as [j, i].
		/// </summary>
		public double this[int i, int j]
		{
			get { return m_Elements[Index(i, j)]; }
			set { m_Elements[Index(i, j)] = value; }
		}

		private int Index(int i, int j)
		{
			if (i < 0 || j < 0 || i >= m_Dimension || j >= m_Dimension)
				throw new IndexOutOfRangeException();
			return (j <= i) ? i * (i + 1) / 2 + j : j * (j + 1) / 2 + i;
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
			SymmetricMatrix result = new SymmetricMatrix(m_Dimension);
			m_Elements.CopyTo(result.m_Elements, 0);
			return result;
		}

		/// <summary>
		/// Inverts the matrix by its Cholesky decomposition.
		/// </summary>
		/// <param name="inverse">The inverse, or null if the matrix is not positive definite.</param>
		/// <returns>false when the matrix is not positive definite.</returns>
		public bool InversePositiveDefinite(out SymmetricMatrix inverse)
		{
			inverse = null;
			int n = m_Dimension;

			// this = L * L^T
			double[,] l = new double[n, n];
			for (int i = 0; i < n; i++)
			{
				for (int j = 0; j <= i; j++)
				{
					double sum = this[i, j];
					for (int k = 0; k < j; k++)
						sum -= l[i, k] * l[j, k];
					if (i == j)
					{
						if (!(sum > 0.0))
							return false;
						l[i, i] = System.Math.Sqrt(sum);
					}
					else
						l[i, j] = sum / l[j, j];
				}
			}

			// M = L^-1 (lower triangular)
			double[,] m = new double[n, n];
			for (int i = 0; i < n; i++)
			{
				m[i, i] = 1.0 / l[i, i];
				for (int j = 0; j < i; j++)
				{
					double sum = 0.0;
					for (int k = j; k < i; k++)
						sum -= l[i, k] * m[k, j];
					m[i, j] = sum / l[i, i];
				}
			}

			// this^-1 = M^T * M
			inverse = new SymmetricMatrix(n);
			for (int i = 0; i < n; i++)
			{
				for (int j = 0; j <= i; j++)
				{
					double sum = 0.0;
					for (int k = i; k < n; k++)
						sum += m[k, i] * m[k, j];
					inverse[i, j] = sum;
				}
			}
			return true;
		}
		#endregion

		#region operators
		public static SymmetricMatrix operator +(SymmetricMatrix a, SymmetricMatrix b)
		{
			CheckDimensions(a.Dimension, b.Dimension);
			SymmetricMatrix result = new SymmetricMatrix(a.Dimension);
			for (int i = 0; i < a.m_Elements.Length; i++)
				result.m_Elements[i] = a.m_Elements[i] + b.m_Elements[i];
			return result;
		}

		public static SymmetricMatrix operator -(SymmetricMatrix a, SymmetricMatrix b)
		{
			CheckDimensions(a.Dimension, b.Dimension);
			SymmetricMatrix result = new SymmetricMatrix(a.Dimension);
			for (int i = 0; i < a.m_Elements.Length; i++)
				result.m_Elements[i] = a.m_Elements[i] - b.m_Elements[i];
			return result;
		}

		public static Vector operator *(SymmetricMatrix a, Vector v)
		{
			CheckDimensions(a.Dimension, v.Dimension);
			Vector result = new Vector(a.Dimension);
			for (int i = 0; i < a.Dimension; i++)
			{
				double sum = 0.0;
				for (int j = 0; j < a.Dimension; j++)
					sum += a[i, j] * v[j];
				result[i] = sum;
			}
			return result;
		}

		public static SymmetricMatrix operator *(SymmetricMatrix a, double factor)
		{
			SymmetricMatrix result = new SymmetricMatrix(a.Dimension);
			for (int i = 0; i < a.m_Elements.Length; i++)
				result.m_Elements[i] = a.m_Elements[i] * factor;
			return result;
		}

		private static void CheckDimensions(int a, int b)
		{
			if (a != b)
				throw new ArgumentException("Dimensions don't match");
		}
		#endregion
	}
}
