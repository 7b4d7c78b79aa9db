/*
 * Message carrying the identity of a central controller, built either from an identity, which it
 * keeps as passed, or from another such message, whose identity it clones; Clone goes through that
 * copy constructor.
 */
using System;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This message signal a Central created action.
	/// </summary>
	[Serializable()]
	public class MCentralControllerCreated : MBaseMessage
	{
		private readonly Identity m_CentralControllerIdent;
		public Identity CentralControllerIdent
		{
			get
			{
				return m_CentralControllerIdent;
			}
		}

		public MCentralControllerCreated(Identity centralIdent)
		{
			m_CentralControllerIdent = centralIdent;
		}

		public MCentralControllerCreated(MCentralControllerCreated createdSource)
			: base(createdSource)
		{
			// The source must hold a non-null identity, or the Clone call throws.
			m_CentralControllerIdent = createdSource.CentralControllerIdent.Clone();
		}

		public override object Clone()
		{
			MCentralControllerCreated tmp = new MCentralControllerCreated(this);
			return tmp;
		}
	}
}
