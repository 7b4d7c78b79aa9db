using System;
using System.Runtime.Remoting.Lifetime;

namespace Brimeto.IS.Base.Notifier.Internal
{
	/// <summary>
	/// Keeps remoting proxies alive: each time a lease expires it is renewed by five minutes, with
	/// no limit.
	/// </summary>
	public class LeaseSponsorNotify : System.Runtime.Remoting.Lifetime.ISponsor
	{
		/// <summary>
		/// Autoamtically adds 5 minutes to the proxies of the lease time once they had expired.
		/// </summary>
		/// <param name="lease">the ILease object</param>
		/// <returns>the addtional 5 minutes</returns>
		public TimeSpan Renewal(ILease lease)
		{
			return new TimeSpan(0, 5, 0);
		}
	}
}
