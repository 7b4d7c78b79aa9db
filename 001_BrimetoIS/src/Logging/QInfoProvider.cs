namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Interface QueueInformation.
	/// </summary>
	public interface QInfoProvider
	{
		string QueueInformation { get; }
		string ProcessIdentifier { get; }
	}
}
