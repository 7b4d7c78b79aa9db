/*
 * Exercises the time and geodesy helpers. GPS time is converted between week and seconds, calendar
 * date, UTC and the GLONASS day count, including the Geodetic.Math GPSTime, which takes its leap
 * seconds from the date. MovingWeightedMean weights its mean by inverse covariance; it can be
 * grown by Add, merged with another estimator, shrunk by Sub, and invalidated. StationDataList
 * moves positions to its reference epoch by velocity, gives out unique ids and reports changes,
 * while StationData rotates vectors and covariances between Cartesian XYZ and north/east/height.
 * Diagonal builds the covariance matrices fed to these tests.
 */
using System;
using Brimeto.Geodetic.Math;
using Brimeto.IS.Base;
using Brimeto.IS.Base.StationInfo;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// GPS time, the moving weighted mean and station data (velocities, rotation to the
	/// local system, unique ids, changes).
	/// </summary>
	public class GeodeticTests
	{
		/// <summary>
		/// Builds a symmetric matrix of the argument count's size with the given values on the
		/// diagonal, leaving the other entries as a new matrix has them.
		/// </summary>
		static SymmetricMatrix Diagonal(params double[] d)
		{
			SymmetricMatrix m = new SymmetricMatrix(d.Length);
			for (int i = 0; i < d.Length; i++)
				m[i, i] = d[i];
			return m;
		}

		#region GPS time
		[Fact]
		public void GpsTimeConvertsWeekSecondsCalendarAndUtc()
		{
			// Saturday 1 January 2000 is day 6 of GPS week 1042.
			Brimeto.IS.Base.GPSTime t = new Brimeto.IS.Base.GPSTime(2000, 1, 1, 0, 0, 12.5);
			Assert.Equal(1042, t.Week);
			// Day 6 begins at 6 * 86400 = 518400 s into the week, so 12.5 s past midnight gives
			// 518412.5.
			Assert.Equal(6 * 86400 + 12.5, t.Seconds, 6);

			Brimeto.IS.Base.GPSTime w = new Brimeto.IS.Base.GPSTime(1042, 6 * 86400 + 12.5);
			// Building from week and seconds must give the same internal time as building from the
			// calendar date.
			Assert.Equal(t.RogueTime, w.RogueTime);
			Assert.Equal(new DateTime(2000, 1, 1, 0, 0, 12, 500), w.GPSDateTime);

			// UTC lags GPS time by the configured leap seconds; FromUTCTime is the inverse.
			int ls = SystemProperties.StaticLeapSecondsForExternalAccess;
			// ls is read from the system properties, so the assertion holds whatever leap-second
			// count is configured.
			Assert.Equal(w.GPSDateTime.AddSeconds(-ls), w.UTCDateTime);
			Assert.Equal(w.RogueTime, Brimeto.IS.Base.GPSTime.FromUTCTime(w.UTCDateTime).RogueTime);
			// Week 1043 at second 0 lies exactly one day after week 1042 at day 6, second 0, so
			// the difference operator yields a 86400 s TimeSpan.
			Assert.Equal(TimeSpan.FromSeconds(86400), new Brimeto.IS.Base.GPSTime(1043, 0.0) - new Brimeto.IS.Base.GPSTime(1042, 6 * 86400.0));
		}

		[Theory]
		[InlineData(2008, 3, 1, 61)]      // leap year: 31 + 29 + 1
		[InlineData(2010, 1, 10, 741)]    // second year after a leap year: 10 + 365 + 366
		public void GlonassDayNumberCountsFromTheLastLeapYear(int year, int month, int day, int expected)
		{
			Brimeto.IS.Base.GPSTime t = new Brimeto.IS.Base.GPSTime(year, month, day, 12, 0, 0);
			Assert.Equal(expected, t.GlonassDayNumber);
			// The converter takes t as a reference for the year and the day count, and must land
			// on the same calendar date; the time of day is not compared.
			Brimeto.IS.Base.GPSTime back = Brimeto.IS.Base.GPSTime.FromGlonassDaysSinceLastLeapYear(t, expected);
			Assert.Equal(new DateTime(year, month, day), back.GPSDateTime.Date);
		}

		[Fact]
		public void GeodeticGpsTimeUtcUsesTheLeapSecondsOfItsDate()
		{
			// 18 leap seconds since 2017, 13 in 2000.
			Assert.Equal(new DateTime(2020, 1, 1, 0, 0, 0), new Brimeto.Geodetic.Math.GPSTime(2020, 1, 1, 0, 0, 18).UTCDateTime);
			Assert.Equal(new DateTime(2000, 1, 1, 0, 0, 0), new Brimeto.Geodetic.Math.GPSTime(2000, 1, 1, 0, 0, 13).UTCDateTime);
		}
		#endregion

		#region moving weighted mean
		[Fact]
		public void MovingWeightedMeanWeighsByInverseCovariance()
		{
			// The argument is the dimension, and every observation and covariance must match it,
			// as the ArgumentException case below shows.
			MovingWeightedMean m = new MovingWeightedMean(2);
			Assert.True(m.Add(new double[] { 1.0, 10.0 }, Diagonal(1.0, 4.0)));
			Assert.True(m.Add(new double[] { 3.0, 20.0 }, Diagonal(3.0, 4.0)));

			Vector mean;
			SymmetricMatrix cov;
			bool identical;
			Assert.True(m.CalculateMean(out mean, out cov, out identical));
			Assert.Equal(1.5, mean[0], 9);      // (1/1 + 3/3) / (1 + 1/3)
			// Both variances of the second component are 4, so its mean is the plain average (10 +
			// 20) / 2 = 15.
			Assert.Equal(15.0, mean[1], 9);
			// The result covariance is the inverse of the summed weights: 1 / (1 + 1/3) = 0.75 and
			// 1 / (1/4 + 1/4) = 2.
			Assert.Equal(0.75, cov[0, 0], 9);
			Assert.Equal(2.0, cov[1, 1], 9);
			Assert.Equal(0.0, cov[0, 1], 9);
			Assert.False(identical);
			// Obs counts scalar components, so two observations of two components each give 4.
			Assert.Equal(4, m.Obs);
		}

		[Fact]
		public void MovingWeightedMeanSubAndMergeAgreeWithAdd()
		{
			SymmetricMatrix c = new SymmetricMatrix(2);
			c[0, 0] = 2.0; c[1, 1] = 1.0; c[0, 1] = 0.5;

			MovingWeightedMean all = new MovingWeightedMean(2);
			all.Add(new double[] { 1.0, 2.0 }, c);
			// c * 2.0 doubles the whole covariance, so this observation carries half the weight of
			// the other two.
			all.Add(new double[] { 5.0, -2.0 }, c * 2.0);
			all.Add(new double[] { 3.0, 1.0 }, c);

			MovingWeightedMean a = new MovingWeightedMean(2);
			a.Add(new double[] { 1.0, 2.0 }, c);
			MovingWeightedMean b = new MovingWeightedMean(2);
			b.Add(new double[] { 5.0, -2.0 }, c * 2.0);
			b.Add(new double[] { 3.0, 1.0 }, c);
			// Add with another estimator merges its accumulated sums, and must give the same mean
			// and covariance as feeding all three observations into one estimator.
			Assert.True(a.Add(b));

			Vector m1, m2; SymmetricMatrix c1, c2; bool i1, i2;
			all.CalculateMean(out m1, out c1, out i1);
			a.CalculateMean(out m2, out c2, out i2);
			for (int i = 0; i < 2; i++)
				Assert.Equal(m1[i], m2[i], 9);
			Assert.Equal(c1[0, 1], c2[0, 1], 9);

			// Taking the last two out again leaves the first observation.
			all.Sub(new double[] { 3.0, 1.0 }, c);
			all.Sub(new double[] { 5.0, -2.0 }, c * 2.0);
			all.CalculateMean(out m1, out c1, out i1);
			Assert.Equal(1.0, m1[0], 9);
			Assert.Equal(2.0, m1[1], 9);
			// The off-diagonal covariance also returns to that of c, so Sub removes the weights
			// exactly, not only the contributions to the mean.
			Assert.Equal(c[0, 1], c1[0, 1], 9);
		}

		[Fact]
		public void MovingWeightedMeanRulesOnIdenticalAndInvalidObservations()
		{
			MovingWeightedMean m = new MovingWeightedMean(1);
			m.Add(new double[] { 7.0 }, Diagonal(1.0));
			m.Add(new double[] { 7.0 }, Diagonal(1.0));
			Vector mean; SymmetricMatrix cov; bool identical;
			Assert.True(m.CalculateMean(out mean, out cov, out identical));
			// Two equal observations set the identical flag, which is false in the first test
			// where the values differ.
			Assert.True(identical);

			// A covariance that is not positive definite invalidates the estimator for good.
			Assert.False(m.Add(new double[] { 1.0 }, Diagonal(-1.0)));
			Assert.False(m.Add(new double[] { 1.0 }, Diagonal(1.0)));
			Assert.False(m.CalculateMean(out mean, out cov, out identical));
			// An invalid estimator returns false and leaves the mean null, so callers must check
			// the return value before using the outputs.
			Assert.Null(mean);
			// A one-component observation into a two-dimensional estimator throws, rather than
			// returning false.
			Assert.Throws<ArgumentException>(() => new MovingWeightedMean(2).Add(new double[] { 1.0 }, Diagonal(1.0)));
		}
		#endregion

		#region station data
		[Fact]
		public void StationDataPropagatesVelocitiesToTheListEpoch()
		{
			StationData sd = new StationData();
			Position pos = new Position(4000000.0, 1000000.0, 4800000.0);
			pos.XVelocity = 0.02;
			pos.YVelocity = -0.01;
			pos.PositionReferenceTime = new DateTime(2000, 1, 1);
			// Velocities are per year: X grows by 0.02 and Y shrinks by 0.01, while Z has none.
			sd.OriginalPosition = pos;

			// CurrentYear: the epoch is 1 January of the reference time's year.
			StationDataList list = new StationDataList(new DateTime(2010, 6, 15), ReferenceTimeCurrentEpoch.CurrentYear);
			list.Add(sd);
			// Years are 365.25 days long: 2000-01-01 to 2010-01-01 is 3653 days, about 10.0014
			// years, so X moves by about 0.20003.
			double years = (new DateTime(2010, 1, 1) - new DateTime(2000, 1, 1)).TotalDays / 365.25;
			Assert.Equal(4000000.0 + 0.02 * years, sd.CurrentPosOnSelectedPlate.XCoordinate, 6);
			Assert.Equal(1000000.0 - 0.01 * years, sd.CurrentPosOnSelectedPlate.YCoordinate, 6);
			Assert.Equal(4800000.0, sd.CurrentPosOnSelectedPlate.ZCoordinate, 6);
			// OffsetDueToVelocities holds the shift applied on each axis, index 0 being X.
			Assert.Equal(0.02 * years, sd.OffsetDueToVelocities[0], 6);

			// CurrentMonth moves every station to 1 June 2010.
			list.ReferenceTimeType = ReferenceTimeCurrentEpoch.CurrentMonth;
			// 2000-01-01 to 2010-06-01 is 3804 days, about 10.4148 years.
			years = (new DateTime(2010, 6, 1) - new DateTime(2000, 1, 1)).TotalDays / 365.25;
			Assert.Equal(4000000.0 + 0.02 * years, sd.CurrentPosOnSelectedPlate.XCoordinate, 6);
		}

		[Fact]
		public void StationDataRotatesToNorthEastHeightAndBack()
		{
			// AGP on the equator at longitude 90 degrees: up is +Y, east is -X, north is +Z.
			StationData sd = new StationData();
			sd.ITRFCurrentAGP = new CoordinateValues(new double[] { 0.0, 6378137.0, 0.0 });

			// The input (-1, 2, 3) in XYZ becomes north = Z = 3, east = -X = 1, height = Y = 2.
			Vector neh = sd.RotateToLocal(new Vector(new double[] { -1.0, 2.0, 3.0 }));
			Assert.Equal(3.0, neh[0], 9);
			Assert.Equal(1.0, neh[1], 9);
			Assert.Equal(2.0, neh[2], 9);

			SymmetricMatrix covxyz = Diagonal(1.0, 4.0, 9.0);
			covxyz[0, 2] = 0.5;
			SymmetricMatrix covneh;
			// The vector's value is not checked here; only the covariance output is.
			sd.RotateToLocal(new Vector(3), covxyz, out covneh);
			Assert.Equal(9.0, covneh[0, 0], 9);
			Assert.Equal(1.0, covneh[1, 1], 9);
			Assert.Equal(4.0, covneh[2, 2], 9);
			// The XZ covariance 0.5 turns into the north/east entry with its sign flipped, because
			// east is -X.
			Assert.Equal(-0.5, covneh[0, 1], 9);

			SymmetricMatrix back;
			// RotateFromLocal is the inverse rotation and must give back the XYZ vector and the XZ
			// covariance.
			Vector xyz = sd.RotateFromLocal(neh, covneh, out back);
			Assert.Equal(-1.0, xyz[0], 9);
			Assert.Equal(0.5, back[0, 2], 9);
			Assert.Equal(4.0, back[1, 1], 9);
		}

		[Fact]
		public void CoordinateTransformationGivesGeographicCoordinatesOnTheEllipsoid()
		{
			// 48 degrees north, 11 degrees east, 500 m above the GRS80 ellipsoid; and 100 m above it near the pole,
			// where a height from any but the final latitude is millimetres off.
			double a = 6378137.0, f = 1 / 298.257222101, e2 = f * (2 - f);
			foreach (double[] point in new[] { new[] { 48.0, 11.0, 500.0 }, new[] { 89.99, 11.0, 100.0 } })
			{
				double lat = point[0] * Math.PI / 180, lon = point[1] * Math.PI / 180, h = point[2];
				// n is the prime vertical radius of curvature at the latitude; these lines build
				// the Cartesian point the transformation must invert.
				double n = a / Math.Sqrt(1 - e2 * Math.Sin(lat) * Math.Sin(lat));
				Position p = new Position((n + h) * Math.Cos(lat) * Math.Cos(lon), (n + h) * Math.Cos(lat) * Math.Sin(lon), (n * (1 - e2) + h) * Math.Sin(lat));

				double phi = 0, lambda = 0, height = 0;
				// The results come back through the ref arguments, latitude and longitude in
				// radians and height in metres.
				new CoordinateTransformation().CartesianToGeographicCoord(p, ref phi, ref lambda, ref height);
				Assert.Equal(lat, phi, 10);
				Assert.Equal(lon, lambda, 10);
				Assert.True(Math.Abs(h - height) < 1e-4, "height " + height + " for " + h + " at latitude " + point[0]);
			}
			// Degrees -11 with 30 minutes give -10.5 degrees, not -11.5: the minutes are added to
			// the signed degrees, -11 + 0.5.
			Assert.Equal(-(10 + 30 / 60.0) * Math.PI / 180, CoordinateTransformation.GetRadians(-11, 30, 0.0), 12);
		}

		[Fact]
		public void StationDataListGivesUniqueIdsAndFindsChanges()
		{
			StationDataList list = new StationDataList();
			StationData a = new StationData(3);
			StationData b = new StationData(7);
			StationData c = new StationData(3);   // id taken: gets one above the highest
			StationData d = new StationData();    // unassigned
			list.Add(a); list.Add(b); list.Add(c); list.Add(d);
			// Ids 3 and 7 are taken by a and b, so c, asking for 3 again, gets 7 + 1 = 8, and d,
			// with no id, gets 9.
			Assert.Equal(8, c.UniqueID);
			Assert.Equal(9, d.UniqueID);
			// The list indexer looks stations up by unique id, not by position.
			Assert.Same(c, list[8]);

			// Changes made to the clone's stations are found against the original below, so the
			// clone holds its own station objects.
			StationDataList copy = (StationDataList)list.Clone();
			Assert.False(list.HasListChanged(copy));
			copy[7].SetStationName("renamed");
			copy[8].SetReceiverSerialNr("123");
			copy[8].SetInstrumentHeight(1.5);
			var changes = list.FindModifiedStations(copy);
			Assert.Equal(StationData.CHANGE_DISPLAY, changes[7]);
			// Change kinds are flags: a new serial number sets CHANGE_RECEIVER and a new
			// instrument height CHANGE_POSITION, while a new name alone gives CHANGE_DISPLAY.
			Assert.Equal(StationData.CHANGE_RECEIVER | StationData.CHANGE_POSITION, changes[8]);
			// Unchanged stations get no entry in the result.
			Assert.False(changes.ContainsKey(3));

			copy.Remove(copy[9]);
			// Removing a station counts as a list change even though no remaining station differs.
			Assert.True(list.HasListChanged(copy));
		}

		[Fact]
		public void PointDataEqualityFollowsItsFieldsAndStationPart()
		{
			PointData p = new PointData(new Vector(new double[] { 1.0, 2.0, 3.0 }), true, PointType.Target, "Site", 0.03);
			PointData q = (PointData)p.Clone();
			// Equality compares values, so a clone is equal though it is a separate object.
			Assert.Equal(p, q);
			q.SetStationName("other");
			Assert.NotEqual(p, q);
		}
		#endregion
	}
}
