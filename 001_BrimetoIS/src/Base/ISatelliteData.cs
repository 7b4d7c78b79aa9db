namespace Brimeto.IS.Base
{
  /// <summary>
  /// Satellite data interface, defines satellite specific member
  public interface ISatelliteData
  {
    /// <summary>
    /// Name of the satellite.
    /// </summary>
    string SatName { get;  }
  }

}
