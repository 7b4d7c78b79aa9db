using System;
using System.Collections;



namespace Brimeto.IS.Base
{
  /// <summary>
  /// Satellite data interface, definesthe common parts of tracked satellite data
  public interface ITrackedSatelliteData : ISatelliteData
  {
    /// <summary>
    /// Per-frequency values of the tracked satellite.
    /// </summary>
    FrequencyUpdateList FrequencyBlock { get; }
  }



  /// <summary>
  /// Satellite data interface, defines IRawDataAnalysisData 
  public interface IRawDataAnalysisData : ISatelliteData
  {
     /// <summary>if a cycleslip occured this counter is incremented and
    /// reset when the satellite data are not used anymore </summary>
    uint CycleSlipsCounter { get; }

    ///<summary>how often a signal was declared bad</summary>
    uint BadDataCounter { get; }

    ///<summary>start of the tracking period</summary>
    GPSTime TrackedSince { get; }

    /// <summary>timespan the data are in use since gpstime the synchronizer returns this value
    /// to decide if satellites shall be included in the pp engine solution.  </summary>
    TimeSpan DataOkSince { get; }

    /// <summary>
    /// Bits of the analysis result; the LENGTH members of the result enums give counts of the
    /// codes.
    /// </summary>
    BitArray AnalysisResult { get; }


  }

}
