using System;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This message signal a Central destroyed action. The implementor is not existing any more.
	/// </summary>
	[Serializable()]
	public class MCentralControllerDestroyed : MBaseMessage
	{
		private readonly Identity m_CentralControllerIdent;
		public Identity CentralControllerIdent
		{
			get
			{
				return m_CentralControllerIdent;
			}
		}

		public MCentralControllerDestroyed(Identity centralIdent)
		{
			m_CentralControllerIdent = centralIdent;
		}

		/// <summary>
		/// The identity is cloned, so each copy carries its own Identity; a null source identity
		/// throws.
		/// </summary>
		public MCentralControllerDestroyed(MCentralControllerDestroyed destroyedSource)
			: base(destroyedSource)
		{
			m_CentralControllerIdent = destroyedSource.CentralControllerIdent.Clone();
		}

		public override object Clone()
		{
			MCentralControllerDestroyed tmp = new MCentralControllerDestroyed(this);
			return tmp;
		}
	}
}
