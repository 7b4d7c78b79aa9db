namespace Brimeto.IS.Base
{
	/// <summary>
	/// Valid health state of a module
	/// </summary>
	public enum HealthState
	{
		/// <summary>
		/// The values are explicit, so Unknown stays 0 and is the default of an uninitialised
		/// field.
		/// </summary>
		Unknown = 0,

		Healthy = 1,

		/// <summary>
		/// Anything other than Healthy, including Unknown, is not a confirmed healthy state.
		/// </summary>
		Unhealthy = 2
	}


	/// <summary>
	/// Reason for a change of health state
	/// </summary>
	public enum HealthChangeReasons
	{
		/// <summary>
		/// Reason unknown
		/// </summary>
		Unknown = 0,
		/// <summary>
		/// Connection lost
		/// </summary>
		NoConnection = 1,
		/// <summary>
		/// No data connection of this type available
		/// </summary>
		NoUri = 2,
		/// <summary>
		/// Operator interaction via console
		/// </summary>
		ConsoleCommand = 3,
		/// <summary>
		/// Limit reached
		/// </summary>
		MemoryLimitReached = 4,
	}
}
