namespace Brimeto.IS.Logging
{
	/// <summary>	
	/// Interface for reducing a list of log items.
	/// </summary>
	public interface IReduction 
	{
		/// <summary>
		/// Reduces a list of <see cref="ILogItem"/>.
		/// </summary>
		/// <param name="allItems">The list of log items.</param>
		/// <returns>The reduced set of <see cref="EventLogItem"/> as <see cref="EventLogItemCollection"/>.</returns>
		EventLogItemCollection Reduce(EventLogItem[] allItems); 
	}
}
