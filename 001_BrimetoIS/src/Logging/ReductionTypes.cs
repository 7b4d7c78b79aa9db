using System;

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// The reduction type.
	/// </summary>
	[Serializable]
	public enum ReductionTypes
	{
		/// <summary>
		/// No reduction
		/// </summary>
		RedNone,
		/// <summary>
		/// Minimum distance between log items in reduced set
		/// </summary>
		RedMinDist,
		/// <summary>
		/// Minimum, Maximum, Mean
		/// </summary>
		RedMMM
	}
}
