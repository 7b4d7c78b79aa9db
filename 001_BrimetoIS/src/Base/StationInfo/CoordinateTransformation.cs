using System;

namespace Brimeto.IS.Base.StationInfo
{
	/// <summary>
	/// Converts earth-centred cartesian coordinates (XYZ, meters) of the station data into
	/// geographic coordinates (latitude, longitude in radians, ellipsoidal height in meters) on
	/// the ellipsoid of the ITRF (GRS80).
	/// </summary>
	public class CoordinateTransformation
	{
		#region constants
		/// <summary>semi-major axis of GRS80 in meters</summary>
		private const double SEMI_MAJOR_AXIS = 6378137.0;
		/// <summary>inverse flattening of GRS80</summary>
		private const double INVERSE_FLATTENING = 298.257222101;
		#endregion

		/// <summary>
		/// XYZ to latitude, longitude (radians) and ellipsoidal height.
		/// </summary>
		public void CartesianToGeographicCoord(CoordinateValues xyz, out double latitude, out double longitude, out double height)
		{
			Convert(xyz[0], xyz[1], xyz[2], out latitude, out longitude, out height);
		}

		/// <summary>
		/// XYZ of a position to latitude, longitude (radians) and ellipsoidal height.
		/// </summary>
		public void CartesianToGeographicCoord(Position position, ref double latitude, ref double longitude, ref double height)
		{
			Convert(position.XCoordinate, position.YCoordinate, position.ZCoordinate, out latitude, out longitude, out height);
		}

		/// <summary>
		/// Degrees, minutes and seconds to radians.
		/// </summary>
		public static double GetRadians(int degrees, int minutes, double seconds)
		{
			return (degrees + minutes / 60.0 + seconds / 3600.0) * Math.PI / 180.0;
		}

		private static void Convert(double x, double y, double z, out double latitude, out double longitude, out double height)
		{
			double f = 1.0 / INVERSE_FLATTENING;
			double e2 = f * (2.0 - f);
			double p = Math.Sqrt(x * x + y * y);

			longitude = Math.Atan2(y, x);
			// iterate latitude and height until the latitude no longer changes
			latitude = Math.Atan2(z, p * (1.0 - e2));
			height = 0.0;
			for (int i = 0; i < 10; i++)
			{
				double sinPhi = Math.Sin(latitude);
				double n = SEMI_MAJOR_AXIS / Math.Sqrt(1.0 - e2 * sinPhi * sinPhi);
				double cosPhi = Math.Cos(latitude);
				height = (Math.Abs(cosPhi) > 1e-10) ? p / cosPhi - n : Math.Abs(z) - n * (1.0 - e2);
				double next = Math.Atan2(z, p * (1.0 - e2 * n / (n + height)));
				bool converged = Math.Abs(next - latitude) < 1e-12;
				latitude = next;
				if (converged)
					break;
			}
			// the height from the final latitude
			double sinLat = Math.Sin(latitude);
			height = p * Math.Cos(latitude) + z * sinLat - SEMI_MAJOR_AXIS * Math.Sqrt(1.0 - e2 * sinLat * sinLat);
		}
	}

	/// <summary>
	/// The change of station data, as StationData.GetChangeType returns it.
	/// </summary>
	public class ChangeType
	{
		/// <summary>nothing that GetChangeType compares has changed</summary>
		public const int UNCHANGED = StationData.NO_CHANGE;
	}
}
