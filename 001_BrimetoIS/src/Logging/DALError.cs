using System;

using Brimeto.IS.Base;


namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Abstract error (or for that matter simple log text).
	/// </summary>
	[Serializable]
	public struct DALError
	{
		/// <summary>
		/// GPS timestamp of the DALError.
		/// </summary>
		public DateTime TimeStamp;

		/// <summary>
		/// The error's text.
		/// </summary>
		public string MessageText;

		/// <summary>
		/// The error's severity.
		/// </summary>
		public Severity Severity;

		/// <summary>
		/// Initializes a new instance of the <see cref="DALError"/> struct.
		/// </summary>
		/// <param name="timeStamp">The TimeStamp.</param>
		/// <param name="messageText">The messageText.</param>
		/// <param name="severity">The Severity.</param>
		public DALError(DateTime timeStamp, string messageText, Severity severity)
		{
			TimeStamp = timeStamp;
			MessageText = messageText;
			Severity = severity;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Brimeto.IS.Logging.DALError"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current <see cref="Brimeto.IS.Logging.DALError"/>.
		/// </returns>
		public override string ToString()
		{
			// TimeStamp is printed as is with a UTC prefix, so callers must pass a UTC value;
			// seconds are the finest resolution shown.
			return string.Format("UTC {0}\t{1}\t{2}", TimeStamp.ToString("yyyy-MM-dd HH:mm:ss"), Severity.ToString(), MessageText);
		}
	}
}
