/*
 * Keeps remoting objects alive: a sponsor is registered on an object's lease and renews it by 30
 * seconds whenever asked. A static table maps each object to its sponsor so it can be unregistered
 * later.
 */
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Lifetime;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// remote objects die too early...
	/// </summary>
  [Serializable]
	public class LifetimeSponsor : ISponsor
	{
		private static Hashtable m_Object2Sponsor = new Hashtable();

		private string	m_Id;

		public LifetimeSponsor(string id)
		{
			m_Id = id;
		}
		public TimeSpan Renewal( ILease lease)
		{
			// renew for 30 seconds
			return new TimeSpan(0, 0, 30);
		}

		public static void AddSponsor(MarshalByRefObject obj, string id)
		{
			LifetimeSponsor theSponsor = new LifetimeSponsor(id);

			ILease theLease = (ILease)RemotingServices.GetLifetimeService(obj);
			if(theLease == null)
				return;

			theLease.Register(theSponsor);

			m_Object2Sponsor[obj] = theSponsor;
		}

		/// <summary>
		/// Objects without a lease are skipped; an InvalidOperationException from the lease is
		/// ignored.
		/// </summary>
		public static void ReleaseSponsor(MarshalByRefObject obj)
		{
			try
			{
				ILease theLease = (ILease)RemotingServices.GetLifetimeService(obj);
				if(theLease == null)
					return;

				theLease.Unregister((LifetimeSponsor)m_Object2Sponsor[obj]);
				m_Object2Sponsor.Remove(obj);
			}
			catch(InvalidOperationException){}
		}
	}
}
