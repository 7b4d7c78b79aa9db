namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Interface MultiTableItem.
	/// </summary>
	public interface IMultiTableItem
	{
		/// <summary>
		/// Write-only; it sets the table that the item is written to.
		/// </summary>
		string TableName { set; }
		int DeletePercentage { set; }
	}
}
