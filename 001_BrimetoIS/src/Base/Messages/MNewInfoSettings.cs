/*
 * Field-free notification message that also implements IDiscardableNotifyMessage; its copy
 * constructor only copies base message state, and Clone returns a new instance built from it.
 */
using System;
using Brimeto.IS.Base.Notifier;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This message informs about new info settings
	/// </summary>
	[Serializable()]
	public class MNewInfoSettings : MBaseMessage, IDiscardableNotifyMessage
	{
		public MNewInfoSettings()
		{
		}

		public MNewInfoSettings(MNewInfoSettings settingsSource)
			: base(settingsSource)
		{
		}

		public override object Clone()
		{
			MNewInfoSettings tmp = new MNewInfoSettings(this);
			return tmp;
		}
	}
}
