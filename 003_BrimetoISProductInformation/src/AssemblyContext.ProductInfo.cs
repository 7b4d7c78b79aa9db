namespace Brimeto.IS.ProductInformation
{
	/// <summary>
	/// The IProductInfo members that describe the product's order number, dongle and properties.
	/// </summary>
	public sealed partial class AssemblyContext
	{
		#region Implementation of IProductInfo

		/// <summary>
		/// Gets the order number of the product; the service administrator has none, so it is empty.
		/// </summary>
		public string GetProductOrderNumber()
		{
			return string.Empty;
		}

		/// <summary>
		/// Gets the serial prefix of a dongle for adjustment; the service administrator uses no
		/// dongle, so it is empty.
		/// </summary>
		public string GetDongleSerialPrefix()
		{
			return string.Empty;
		}

		/// <summary>
		/// Gets the product properties; the service administrator has none, so it is null.
		/// </summary>
		public object GetProductProperties()
		{
			return null;
		}

		#endregion
	}
}
