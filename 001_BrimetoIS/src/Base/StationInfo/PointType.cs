namespace Brimeto.IS.Base.StationInfo
{
	/// <summary>
	/// Represents the type of a point.
	/// </summary>
	public enum PointType
	{
		/// <summary>
		/// TotalStation is 0 and Target is 1.
		/// </summary>
		TotalStation,
		Target
	}
}
