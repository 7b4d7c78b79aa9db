/*
 * Message naming a central controller by its identity; Clone builds a new instance through the
 * copy constructor, which copies base state and holds the result of Identity.Clone rather than the
 * source's reference.
 */
using System;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This message signal that a central controller has been lost
	/// </summary>
	[Serializable()]
	public class MCentralControllerLost : MBaseMessage
	{
		private readonly Identity m_CentralControllerIdent;
		public Identity CentralControllerIdent
		{
			get
			{
				return m_CentralControllerIdent;
			}
		}

		public MCentralControllerLost(Identity centralIdent)
		{
			// Stores the caller's reference, not a copy.
			m_CentralControllerIdent = centralIdent;
		}

		public MCentralControllerLost(MCentralControllerLost lostSource)
			: base(lostSource)
		{
			m_CentralControllerIdent = lostSource.CentralControllerIdent.Clone();
		}

		public override object Clone()
		{
			MCentralControllerLost tmp = new MCentralControllerLost(this);
			return tmp;
		}
	}
}
