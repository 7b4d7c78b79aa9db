using System;

namespace Brimeto.IS.Base.Watchdog
{
	/// <summary>
	/// Process-wide point where the watchdog parts report their errors; the UI and the service
	/// subscribe to ErrorOccurred to show, log or forward them.
	/// </summary>
	public static class ErrorManager
	{
		/// <summary>
		/// Raised by FireErrorOccurred.
		/// </summary>
		public static event EventHandler<ErrorEventArgs> ErrorOccurred;

		/// <summary>
		/// Raises ErrorOccurred with the given error; without a subscriber nothing happens.
		/// </summary>
		/// <param name="origin">origin of the error</param>
		/// <param name="action">action during which the error occurred</param>
		/// <param name="errorKey">The error key, or null.</param>
		/// <param name="ex">A valid Exception object or null.</param>
		public static void FireErrorOccurred(string origin, WatchdogAction action, string errorKey, Exception ex)
		{
			EventHandler<ErrorEventArgs> handler = ErrorOccurred;

			if ( handler != null )
			{
				handler(null, new ErrorEventArgs(origin, action, errorKey, ex));
			}
		}
	}
}
