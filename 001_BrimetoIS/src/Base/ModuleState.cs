namespace Brimeto.IS.Base
{
	/// <summary>
	///  Module states
	/// </summary>

  public enum ModuleState
	{
    /// <summary>
    /// A module that is running and has been located.
    /// </summary>
    Running_Found,
    Stopped,
    /// <summary>
    /// A module that is no longer reachable, as distinct from one that was deliberately stopped.
    /// </summary>
    Lost,
	};
}
