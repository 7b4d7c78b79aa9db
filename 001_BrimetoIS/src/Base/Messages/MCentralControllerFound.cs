/*
 * Message carrying a central controller's identity; the identity constructor stores the reference
 * unchanged, while the copy constructor, used by Clone, copies base message state and a clone of
 * the identity.
 */
using System;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This message signal the appearing of a central controller.
	/// </summary>
	[Serializable()]
	public class MCentralControllerFound : MBaseMessage
	{
		private readonly Identity m_CentralControllerIdent;
		public Identity CentralControllerIdent
		{
			get
			{
				return m_CentralControllerIdent;
			}
		}

		public MCentralControllerFound(Identity centralIdent)
		{
			m_CentralControllerIdent = centralIdent;
		}

		public MCentralControllerFound(MCentralControllerFound foundSource)
			: base(foundSource)
		{
			// Throws if the source holds no identity.
			m_CentralControllerIdent = foundSource.CentralControllerIdent.Clone();
		}

		public override object Clone()
		{
			MCentralControllerFound tmp = new MCentralControllerFound(this);
			return tmp;
		}
	}
}
