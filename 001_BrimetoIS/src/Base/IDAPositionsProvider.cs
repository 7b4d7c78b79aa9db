using Brimeto.IS.Base.StationInfo;



namespace Brimeto.IS.Base
{
	/// <summary>
	/// General interface to implement by modules that deliver position information
	/// for GPSAnalyst module. Returns the latest positions for display
	/// </summary>
	public interface IDAPositionsProvider
	{
    #region DAPositionsProvider
    /// <summary>
    ///  GetLatestData returns an DAPositions object containing the
    /// most recent data from the module or ship. while GetLatestDataValid returns the
    // most recent DAPositions with valid type as member of source (4 only if available, if not
    // check for 5, 4, 3)
		/// </summary>
		/// <returns>must not be null</returns>
    DAPositions GetLatestDAPositions();

    /// <summary>
    /// Returns the most recent positions whose type is valid, which can be older than those from
    /// GetLatestDAPositions.
    /// </summary>
    DAPositions GetLatestValidDAPositions();
    #endregion
		/// <summary>
		/// Returns an array with the station ids that are paticipating in the provided solution
		/// </summary>
		/// <returns>int array or null</returns>
		int[] GetUsedStations();

		/// <summary>
		/// Returns the position type provided. If the provider does not participate in a
		/// +type positioning then it should return its own position type
		/// </summary>
		/// <returns>position type as integer</returns>
		int GetPositionType();

		/// <summary>
		/// If the module provides absolute vectors they can be marked here
		/// </summary>
		/// <returns>true if yes</returns>
    bool ProvideAbsoluteVectors();


    /// <summary>
    /// if the module run external this will be set via the message to
    /// tell the position service how long to wait until it assumes
    /// the marker as non existing
    /// </summary>
    /// <returns>the time interval the next positions is expected</returns>
    double ExpectedInterval();

    /// <summary>
    /// Checks whether this data provider provides data of type ITerrestrialDataProvider
    /// </summary>
    /// <returns>true if does</returns>
    bool ProvideTerrestrialData { get; }

    /// <summary>
    /// Returns both answers through out parameters: whether this is a synchronizer and whether the
    /// NMEA receiver type is to be synchronised.
    /// </summary>
    void IsSynchronizerAndTypeToSynchronizeNMEAReceiver(out bool isSynchronizer, out bool isNMEAReceiverModuleTypeToSynchronize);
  }
}
