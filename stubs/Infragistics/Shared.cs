// Stand-in for Infragistics.Shared (NetAdvantage WinForms, a commercial library no registry here serves).
// TSA.UI imports the namespace without using a type from it; the stand-in's layout objects share this base.
namespace Infragistics.Shared
{
	/// <summary>
	/// Base of the layout sub-objects (appearances, bands, columns, headers).
	/// </summary>
	public abstract class SubObjectBase
	{
	}
}
