using System;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This message is used to check whether a central controller is still existing
	/// </summary>
	[Serializable()]
	public class MPing : MBaseMessage, IDiscardableNotifyMessage
	{
		private readonly Identity m_CentralControllerIdent;
		public Identity CentralControllerIdent
		{
			get
			{
				return m_CentralControllerIdent;
			}
		}

		public MPing(Identity centralIdent)
		{
			m_CentralControllerIdent = centralIdent;
		}

		public MPing(MPing pingSource)
			: base(pingSource)
		{
			// The identity is cloned; a ping built with a null identity throws when copied.
			m_CentralControllerIdent = pingSource.CentralControllerIdent.Clone();
		}

		public override object Clone()
		{
			MPing tmp = new MPing(this);
			return tmp;
		}
	}
}
