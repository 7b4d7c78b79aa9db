using System;

namespace Brimeto.Geodetic.Math
{
	/// <summary>
	/// Rotates earth-centred XYZ vectors and their covariances into the local north, east, height
	/// system at a point given by its geographic latitude and longitude, and back.
	/// </summary>
	public class RotateToLocalSystem
	{
		#region private members
		// rows: north, east, up, each in XYZ
		private double[,] m_R = new double[3, 3];
		#endregion

		/// <summary>
		/// The rotation at the given point.
		/// </summary>
		/// <param name="latitude">The latitude in radians.</param>
		/// <param name="longitude">The longitude in radians.</param>
		public RotateToLocalSystem(double latitude, double longitude)
		{
			double sinPhi = System.Math.Sin(latitude);
			double cosPhi = System.Math.Cos(latitude);
			double sinLambda = System.Math.Sin(longitude);
			double cosLambda = System.Math.Cos(longitude);

			m_R[0, 0] = -sinPhi * cosLambda;
			m_R[0, 1] = -sinPhi * sinLambda;
			m_R[0, 2] = cosPhi;
			m_R[1, 0] = -sinLambda;
			m_R[1, 1] = cosLambda;
			m_R[1, 2] = 0.0;
			m_R[2, 0] = cosPhi * cosLambda;
			m_R[2, 1] = cosPhi * sinLambda;
			m_R[2, 2] = sinPhi;
		}

		/// <summary>
		/// XYZ to north, east, height: R * xyz.
		/// </summary>
		public Vector RotateToLocal(Vector xyz)
		{
			return Rotate(xyz, false);
		}

		/// <summary>
		/// The covariance of XYZ to that of north, east, height: R * C * R^T.
		/// </summary>
		public SymmetricMatrix RotateToLocal(SymmetricMatrix covxyz)
		{
			return Rotate(covxyz, false);
		}

		/// <summary>
		/// North, east, height to XYZ: R^T * neh.
		/// </summary>
		public Vector RotateFromLocal(Vector neh)
		{
			return Rotate(neh, true);
		}

		/// <summary>
		/// The covariance of north, east, height to that of XYZ: R^T * C * R.
		/// </summary>
		public SymmetricMatrix RotateFromLocal(SymmetricMatrix covneh)
		{
			return Rotate(covneh, true);
		}

		private double R(int i, int j, bool transposed)
		{
			return transposed ? m_R[j, i] : m_R[i, j];
		}

		private Vector Rotate(Vector v, bool transposed)
		{
			if (v.Dimension != 3)
				throw new ArgumentException("Only 3-dimensional vectors can be rotated");
			Vector result = new Vector(3);
			for (int i = 0; i < 3; i++)
				for (int k = 0; k < 3; k++)
					result[i] += R(i, k, transposed) * v[k];
			return result;
		}

		private SymmetricMatrix Rotate(SymmetricMatrix c, bool transposed)
		{
			if (c.Dimension != 3)
				throw new ArgumentException("Only 3x3 matrices can be rotated");
			SymmetricMatrix result = new SymmetricMatrix(3);
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j <= i; j++)
				{
					double sum = 0.0;
					for (int k = 0; k < 3; k++)
						for (int l = 0; l < 3; l++)
							sum += R(i, k, transposed) * c[k, l] * R(j, l, transposed);
					result[i, j] = sum;
				}
			}
			return result;
		}
	}
}
