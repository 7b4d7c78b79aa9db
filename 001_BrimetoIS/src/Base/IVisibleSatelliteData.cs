/*
 * Describes a visible satellite by azimuth, elevation, almanac and ephemeris health, and its
 * trajectory.
 */
namespace Brimeto.IS.Base
{
  /// <summary>
  /// Members form three color blocks of five directions, so value is block times five plus
  /// direction; RISING_RED is 5 + 3 = 8.
  /// </summary>
  public enum Trajectory
  {
    DESCENDING_GREEN = 0,
    DOWN_GREEN,
    HORIZONTAL_GREEN,
    RISING_GREEN,
    UP_GREEN,
    DESCENDING_RED,
    DOWN_RED,
    HORIZONTAL_RED,
    RISING_RED,
    UP_RED,
    DESCENDING_YELLOW,
    DOWN_YELLOW,
    HORIZONTAL_YELLOW,
    RISING_YELLOW,
    UP_YELLOW
  }



  /// <summary>
  /// Satellite data interface, defines satellite specific member
  public interface IVisibleSatelliteData : ISatelliteData
  {
    double Azimuth { get; }

    double Elevation { get; }

    bool AlmanacHealth { get; }

    bool EphemerisHealth { get; }

    Trajectory CurrentTrajectory { get; }
  }
}
