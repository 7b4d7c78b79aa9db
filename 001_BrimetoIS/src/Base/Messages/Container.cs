using System;

namespace Brimeto.IS.Base.Messages
{
	/// <summary>
	/// <remarks>
	/// This message is sent from the central container when we want it to "load" a specific
	/// configuration. Its reply is either <seealso cref="MLoadConfigStarted"/> or <seealso cref="MLoadConfigFinished"/>
	/// depending on whether the call succeeds immediately or processes in the background.
	/// </remarks>
	/// </summary>
	[Serializable()]
	public abstract class MLoadOrUnloadConfig : MBaseMessage
	{
		#region Member Propeties
		private Identity m_ContainerIdent;

		public Identity ContainerIdent
		{
			get
			{
				return m_ContainerIdent;
			}
		}
		#endregion Member Properties

		#region Constructors & Destructors
		protected MLoadOrUnloadConfig(Identity containerIdent):
			base()
		{
			m_ContainerIdent = containerIdent;
		}

		protected MLoadOrUnloadConfig(MLoadOrUnloadConfig msgToCopy):
			base(msgToCopy)
		{
			m_ContainerIdent = msgToCopy.ContainerIdent;
		}
		#endregion Constructors & Destructors

		#region ICloneable Members
		/// <summary>
		/// Calls the copy constructor of the concrete type by reflection. Every subclass therefore
		/// needs a public constructor taking its own type, or Clone fails with
		/// MissingMethodException.
		/// </summary>
		public override object Clone()
		{
			return Activator.CreateInstance(GetType(), new object[]{this});
		}
		#endregion ICloneable Members
	} // End of MLoadOrUnloadConfig
	
	[Serializable()]
	public class MLoadConfigStarted : MLoadOrUnloadConfig
	{
		#region Member Properties
		/// <summary>
		/// Lets the receiver know how many module load reports to expect before the finished
		/// message.
		/// </summary>
		private int m_NumModulesToLoad;

		public int NumModulesToLoad
		{
			get
			{
				return m_NumModulesToLoad;
			}
		}
		#endregion Member Properties

		#region Constructors & Destructors
		public MLoadConfigStarted(Identity containerIdent, int numModulesToLoad) :
			base(containerIdent)
		{
			m_NumModulesToLoad = numModulesToLoad;
		}

		public MLoadConfigStarted(MLoadConfigStarted msgToCopy):
			base(msgToCopy)
		{
			m_NumModulesToLoad = msgToCopy.NumModulesToLoad;
		}
		#endregion Constructors & Destructors
	} // End of MLoadConfigStarted

	[Serializable()]
	public class MLoadConfigFinished : MLoadOrUnloadConfig
	{
		#region Constructors & Destructors
		public MLoadConfigFinished(Identity containerIdent) :
			base(containerIdent)
		{}

		public MLoadConfigFinished(MLoadConfigFinished msgToCopy):
			base(msgToCopy)
		{}
		#endregion Constructors & Destructors
	} // End of MLoadConfigFinished

	[Serializable()]
	public class MUnloadConfigStarted : MLoadOrUnloadConfig
	{
		#region Constructors & Destructors
		public MUnloadConfigStarted(Identity containerIdent) :
			base(containerIdent)
		{}

		public MUnloadConfigStarted(MUnloadConfigStarted msgToCopy):
			base(msgToCopy)
		{}
		#endregion Constructors & Destructors
	} // End of MUnloadConfigStarted

	[Serializable()]
	public class MUnloadConfigFinished : MLoadOrUnloadConfig
	{
		#region Constructors & Destructors
		public MUnloadConfigFinished(Identity containerIdent) :
			base(containerIdent)
		{}

		public MUnloadConfigFinished(MUnloadConfigFinished msgToCopy):
			base(msgToCopy)
		{}
		#endregion Constructors & Destructors
	} // End of MUnloadConfigFinished
}
