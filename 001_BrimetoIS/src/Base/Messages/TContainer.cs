/*
 * Declares the messages that report a container's lifecycle: created, destroyed, registered with a
 * central controller, lost and found. Each wraps one or two Identity values and implements Clone
 * through a copy constructor. That copy constructor passes the source to the MBaseMessage copy
 * constructor and calls Identity.Clone on every identity instead of reusing the reference. The
 * created and destroyed messages expose settable Identity properties, while the registered, lost
 * and found messages keep their identities in readonly fields.
 */
using System;

namespace Brimeto.IS.Base.Messages
{

	#region MContainerCreated
	[Serializable()]
	public class TContainerCreated : MBaseMessage
	{
		#region Members

		private Identity m_Identity;

		/// <summary>
		/// The identity (container string + config) of the container.
		/// </summary>
		public Identity Identity
		{
			get
			{
				return m_Identity;
			}
			// The public setter lets the identity be replaced after construction, even with null,
			// which would make a later Clone of this message throw.
			set
			{
				m_Identity = value;
			}
		}
		#endregion

		#region constructor
		public TContainerCreated(Identity identity)
		{
			this.Identity = identity;
		}

		/// <summary>
		/// The source's Identity must be non-null because it is cloned here. The plain constructor
		/// stores the given reference as is, and that reference may be null.
		/// </summary>
		public TContainerCreated(TContainerCreated createdSource):
			base(createdSource)
		{
			this.Identity = createdSource.Identity.Clone();
		}
		#endregion

		public override object Clone()
		{
			TContainerCreated theClone = new TContainerCreated(this);
			return theClone;
		}
	} 
	#endregion


	#region MContainerDestroyed
	[Serializable()]
	public class TContainerDestroyed : MBaseMessage
	{
		#region Members

		private Identity m_Identity;

		/// <summary>
		/// The identity (container string + config) of the container.
		/// </summary>
		public Identity Identity
		{
			get
			{
				return m_Identity;
			}
			set
			{
				m_Identity = value;
			}
		}
		#endregion

		#region constructor
		public TContainerDestroyed(Identity identity)
		{
			this.Identity = identity;
		}

		public TContainerDestroyed(TContainerDestroyed destroyedSource):
			base(destroyedSource)
		{
			this.Identity = destroyedSource.Identity.Clone();
		}
		#endregion

		public override object Clone()
		{
			TContainerDestroyed theClone = new TContainerDestroyed(this);
			return theClone;
		}
	} 
	#endregion


	#region MContainerRegistered
	[Serializable()]
	public class MContainerRegistered : MBaseMessage
	{
		#region Members

		private readonly Identity m_Ident;

		private readonly Identity m_CentralControllerIdent;

		public Identity Ident
		{
			get
			{
				return m_Ident;
			}
		}

		public Identity CentralControllerIdent
		{
			get
			{
				return m_CentralControllerIdent;
			}
		}
		#endregion


		#region constructor
		public MContainerRegistered(Identity containerIdent, Identity centralControllerIdent)
		{
			m_Ident = containerIdent;
			m_CentralControllerIdent = centralControllerIdent;
		}

		/// <summary>
		/// Both identities are cloned, so a registered message built with a null controller
		/// identity can be constructed but not copied.
		/// </summary>
		public MContainerRegistered(MContainerRegistered registeredSource):
			base(registeredSource)
		{
			m_Ident = registeredSource.Ident.Clone();
			m_CentralControllerIdent = registeredSource.CentralControllerIdent.Clone();
		}
		#endregion

		public override object Clone()
		{
			MContainerRegistered theClone = new MContainerRegistered(this);
			return theClone;
		}
	} 
	#endregion

	#region MContainerLost
	[Serializable()]
	public class MContainerLost : MBaseMessage
	{
		#region Members

		/// <summary>
		/// Readonly, so the lost message's identity reference is fixed by its constructor and
		/// cannot be swapped afterwards.
		/// </summary>
		private readonly Identity m_Identity;

		public Identity Identity
		{
			get
			{
				return m_Identity;
			}
		}
		#endregion


		#region constructor
		public MContainerLost(Identity identity)
		{
			m_Identity = identity;
		}

		public MContainerLost(MContainerLost lostSource):
			base(lostSource)
		{
			m_Identity = lostSource.Identity.Clone();
		}
		#endregion

		public override object Clone()
		{
			MContainerLost theClone = new MContainerLost(this);
			return theClone;
		}
	} 
	#endregion

	#region MContainerFound
	[Serializable()]
	public class MContainerFound : MBaseMessage
	{
		#region Members

		private readonly Identity m_Identity;

		public Identity Identity
		{
			get
			{
				return m_Identity;
			}
		}
		#endregion


		#region constructor
		public MContainerFound(Identity identity)
		{
			m_Identity = identity;
		}

		public MContainerFound(MContainerFound foundSource):
			base(foundSource)
		{
			m_Identity = foundSource.Identity.Clone();
		}
		#endregion

		public override object Clone()
		{
			MContainerFound theClone = new MContainerFound(this);
			return theClone;
		}
	} 
	#endregion
}
