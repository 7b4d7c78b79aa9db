using System;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This message asks to release the master
	/// </summary>
	[Serializable()]
	public class MReleaseMaster : MBaseMessage, IDiscardableNotifyMessage
	{
		public MReleaseMaster()
		{
		}

		public MReleaseMaster(MReleaseMaster releaseSource)
			: base(releaseSource)
		{
		}

		public override object Clone()
		{
			MReleaseMaster tmp = new MReleaseMaster(this);
			return tmp;
		}
	}
}
