using System.Collections.Generic;



namespace Brimeto.IS.Base
{
	/// <summary>
	/// Interface to be used by Terrestrial data collection modules to
	/// deliver most recent terrestrial data through the uniform async GetLatestData call
	/// </summary>
	public interface ITerrestrialDataProvider
  {

    /// <summary>
    /// Returns a list of the control points available in the module
    /// </summary>
    /// <returns>list of integers (these are the 'uniqueStationID's)</returns>
    List<int> ControlPoints{ get;  }
  
    /// <summary>
    /// Returns the actual CSIB string to the outside world. If this
    /// string has been assembled so far then return something like
    /// 'not assembled yet' or similar
    /// </summary>
    /// <returns>the actual CSIB string</returns>
    string CurrentCSIBString { get;  }
	}
}
