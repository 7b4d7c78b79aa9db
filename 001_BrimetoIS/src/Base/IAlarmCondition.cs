namespace Brimeto.IS.Base
{
	/// <summary>
	/// Simple access interface to retrieve information about an AlarmCondition
	/// that allows it to work together with a module.
	/// </summary>
	public interface IAlarmCondition
	{
		/// <summary>
		/// The name of this AlarmCondition.
		/// </summary>
		string Name { get; }

		/// <summary>
		/// The name of the module that created this AlarmCondition.
		/// </summary>
		string ModuleName { get; }

    /// <summary>
    /// The level this AlarmCondition represents.
    /// </summary>
    AlarmLevel Level { get; }
	}
}
