using System;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// This message signals the finishing of startup of a container. All central controllers are registered
	/// </summary>
	[Serializable()]
	public class MContainerStartupFinished : MBaseMessage
	{
		private readonly Identity m_Identity;
		public Identity Identity
		{
			get
			{
				return m_Identity;
			}
		}

		public MContainerStartupFinished(Identity identity)
		{
			m_Identity = identity;
		}

		/// <summary>
		/// The copy constructor clones the identity so the copy shares no Identity instance with
		/// its source; a null identity in the source throws here.
		/// </summary>
		public MContainerStartupFinished(MContainerStartupFinished finishedSource)
			: base(finishedSource)
		{
			m_Identity = finishedSource.Identity.Clone();
		}

		public override object Clone()
		{
			MContainerStartupFinished tmp = new MContainerStartupFinished(this);
			return tmp;
		}
	}
}
