namespace Brimeto.IS.Base
{
	/// <summary>
	/// Protection products (AssemblyContext.GetProtectionProduct) beyond the ProductName values.
	/// </summary>
	public class htpProtectionLevel
	{
		/// <summary>the product for the extreme environment: it runs without leap seconds</summary>
		public const int Extreme = (int)ProductName.PN_AllProducts + 1;
	}
}
