using System;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// A span of time to be played back, with its possible source.
	/// </summary>
	[Serializable]
	public class PlayBackSpan
	{
		/// <summary>
		/// From and To are stored as given; nothing checks that From precedes To.
		/// </summary>
		public System.DateTime From;
		public System.DateTime To;
		// the host:port of the possible source
		public string Source;


		public PlayBackSpan(DateTime from, DateTime to, string source)
		{
			this.From	= from;
			this.To		= to;
			this.Source	= source;
		}
	}
}
