namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// Represents the data output mode requested by a command.
	/// </summary>
	public enum CmdType
	{
		/// <summary>
		/// The numbers follow the order of declaration, so new modes belong before Unknown or at
		/// the end to keep existing values unchanged.
		/// </summary>
		AllData,
		NoData,
		Paused,
		SlowObs,
		ObsOnly,
		FastBase,
		Unknown
	}
}
