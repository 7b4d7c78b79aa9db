namespace Brimeto.IS.Base.Notifier.Internal
{
	/// <summary>
	/// Categories used for tracing the notification service.
	/// </summary>
	internal enum TraceCategory
	{
		/// <summary>
		/// The categories mark the post, registration and queue paths of the notification service,
		/// each for local and for remote use.
		/// </summary>
		Posts,
		LocalRegistrations,
		LocalQueue,
		RemoteRegistrations,
		RemoteQueue
	}
}
