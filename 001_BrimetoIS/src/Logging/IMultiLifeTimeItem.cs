namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Interface MultiLifeTimeItem.
	/// </summary>
	public interface IMultiLifeTimeItem : IMultiTableItem
	{
		int DefaultLifetime { set; }
	}
}
