namespace Brimeto.IS.GlobalStringTables
{
	/// <summary>
	/// Target of the alias <c>gen</c> that Brimeto.IS.Base declares in its notifier and
	/// properties files; nothing is read through it.
	/// </summary>
	public static class GlobalGenerated
	{
	}
}
