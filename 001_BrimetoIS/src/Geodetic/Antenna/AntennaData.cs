namespace Brimeto.Geodetic.Antenna
{
	/// <summary>
	/// The data of an antenna type, as ICentralController lists them.
	/// </summary>
	[System.Serializable]
	public class AntennaData
	{
	}

	/// <summary>
	/// The phase centre table of an antenna type, as IContainerController returns it.
	/// </summary>
	[System.Serializable]
	public class AntennaPhaseTableCache
	{
	}
}
