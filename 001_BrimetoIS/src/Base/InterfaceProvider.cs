using System;
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Remoting;

namespace Brimeto.IS.Base 
{
	/// <summary>
	/// Implements an <c>IInterfaceProvider</c>, which is essentially a 
	/// collection/mapping between <c>IModule</c> instances and <c>Identity</c>
	/// instances.
	/// </summary>
	public class InterfaceProvider : IDisposable, IInterfaceProvider 
	{
		private readonly Identity m_ParentIdentity;
		private readonly Dictionary<Identity, IModule> m_LocalModuleTable; // For singleton modules
		private readonly Hashtable m_InterfaceTable; // Interface cache
		private object m_SyncObject = new object();

		/// <summary>
		/// Initializes a new <c>InterfaceProvider</c>. You will need to use the
		/// static <c>Create</c> method to wrap this object up for remoting.
		/// </summary>
		/// <param name="parentIdent">The parent <c>Identity</c> for locality issues.</param>
		public InterfaceProvider(Identity parentIdent, Dictionary<Identity, IModule> moduleTable) 
		{
			this.m_InterfaceTable = new Hashtable();
			this.m_ParentIdentity = parentIdent;
			this.m_LocalModuleTable = moduleTable;
		}

		/// <summary>
		/// Syncrhonized access to get a new reference to an <c>IModule</c> 
		/// instance based on an <c>Identity</c> parameter.
		/// </summary>
		/// <param name="type">The string representation of the type to ask for</param>
		/// <param name="identity">The identity of the module being requested.</param>
		/// <returns>If the request is unfulfilled, the method returns <c>null</c>.</returns>
		public IModule Request(string type, Identity identity) 
		{
			IModule module;

			lock (this.m_SyncObject) 
			{
				module = null;
				if(identity == null) return module;
				// The cache is keyed by Uri string, which matches Identity equality, so any
				// identity with the same resolved Uri hits the same entry.
				ModInterface refObj = (ModInterface)m_InterfaceTable[identity.Uri];
				if (refObj != null) 
				{
					// Each hit raises the count that Release lowers; the entry leaves the cache
					// only when it reaches zero.
					refObj.RequestCounter++;
					return refObj.ModuleInterface;
				} //end modInfo != null

				// Modules in the same container as this provider come from the shared local table
				// and are never cached or counted.
				if (identity.MyContainer != null && identity.MyContainer.Equals(this.m_ParentIdentity)) 
				{
					// <c>Identity</c> is associated with the same
					// container as the one that created this instance.
					m_LocalModuleTable.TryGetValue(identity, out module);
				} 
				else 
				{
					// This Interface is asking for a new remote identity 
					// (under another container though)
					if(RemoteUri.IsLocalUri(identity.Uri)) 
					{
						// Local uris are rewritten with MakeLocalhostUri before connecting.
						module = (IModule)RemotingServices.Connect(typeof(IModule), RemoteUri.MakeLocalhostUri(identity.Uri));
					}
					else 
					{
						module = (IModule)RemotingServices.Connect(typeof(IModule), identity.Uri);
					}
					ModInterface rtp = new ModInterface(type, module, identity, true);
					rtp.RequestCounter++;
					// Add throws on a duplicate key; inside the lock the lookup above rules that
					// out for Request.
					m_InterfaceTable.Add(identity.Uri, rtp);
				}				
			}			
			return module;
		}
		
		/// <summary>
		/// Syncrhonized access to get a new reference to an <c>IBinaryProvider</c> 
		/// instance based on an <c>Identity</c> parameter.
		/// </summary>
		/// <param name="type">The string representation of the type to ask for</param>
		/// <param name="identity">The identity of the module being requested.</param>
		/// <returns>If the request is unfulfilled, the method returns <c>null</c>.</returns>
		public IBinaryProvider RequestBinaryProvider(string type, Identity identity) 
		{			
			// Only type names ending in "IBinaryProvider" are served; others get null.
			if (!type.EndsWith("IBinaryProvider")) return null;
			
			IBinaryProvider bin=null;
			if(identity == null) return bin;
			// This path takes the same lock as Request, so it is serialized with it.
			lock (this.m_SyncObject) 
			{
				ModInterface modInfo = (ModInterface)m_InterfaceTable[identity.Uri];
				if (modInfo != null) 
				{
					modInfo.RequestCounter++;
					return (IBinaryProvider)modInfo.ModuleInterface;;
				} 
				else if (identity.MyContainer != null && identity.MyContainer.Equals(this.m_ParentIdentity)) 
				{
					// Like Request, an identity missing from the local table yields null.
					IModule localModule;
					m_LocalModuleTable.TryGetValue(identity, out localModule);
					bin=(IBinaryProvider)localModule;	
				} 
				else 
				{
					bin=(IBinaryProvider)RemotingServices.Connect(typeof(IModule), identity.Uri);
					ModInterface modInterface= new ModInterface(type, (IModule)bin, identity, true);
					modInterface.RequestCounter++; 
					m_InterfaceTable.Add(identity.Uri, modInterface);
				} //end local or remote else
			}
			return bin;
		}

		public void Release(Identity identity) 
		{
			lock (this.m_SyncObject) 
			{
				ModInterface modInfo = (ModInterface)m_InterfaceTable[identity.Uri];
				if (modInfo==null)
					return;
				modInfo.RequestCounter--;
				// Only cached remote entries are counted; releasing a local module or an unknown
				// identity does nothing.
				if (modInfo.RequestCounter == 0) 
				{
					m_InterfaceTable.Remove(modInfo.Identity.Uri);
				}
			}
		}
		
		public void ReleaseBinaryProvider(Identity identity) 
		{
			this.Release(identity);
		}

		/// <summary>
		/// Removes a interface given an identity
		/// </summary>
		/// <param name="identity">Identity to remove</param>
		public void Remove(Identity identity) 
		{
			// Removes the entry whatever its count, so later Release calls for it do nothing.
			lock (this.m_SyncObject) 
			{
				ModInterface modInfo = (ModInterface)m_InterfaceTable[identity.Uri];
				if (modInfo==null)
					return;
				m_InterfaceTable.Remove(modInfo.Identity.Uri);
			}
		}
		/// <summary>
		/// Returns the type of the module object
		/// If the interface was not provided, it abruptly send back a null reference
		/// </summary>
		/// <param name="identity">Identity than includes the interface type</param>
		/// <returns>type of the module</returns>
		public Type GetType(Identity identity) 
		{
			ModInterface modInfo = (ModInterface)m_InterfaceTable[identity.Uri];
			if (modInfo==null)
				return null;
			// This returns the type of the module held by the cache entry.
			return modInfo.ModuleInterface.GetType();
		}
		
		/// <summary>
		/// This method removes all container level access and renders the target
		/// module inoperable
		/// </summary>
		public void Dispose() 
		{
			// Only the cache is cleared; the shared local module table is left untouched.
			this.m_InterfaceTable.Clear();
			return;			
		}

		/// <summary>
		/// plain struct containing the information about a remote object
		/// </summary>
		public class ModInterface 
		{
			protected string				interfaceType;
			public int							requestCounter;
			protected Identity				identity;
			protected IModule				moduleInterface;
			protected System.Runtime.Remoting.ObjRef	moduleReference;
			protected bool					isRemote;

			public ModInterface(string iTypeName, IModule mod, Identity ident, bool isRem) 
			{
				this.interfaceType = iTypeName;
				this.requestCounter = 0;
				this.moduleInterface = mod;
				this.identity = ident;
				this.isRemote = isRem;
			}

			public System.Runtime.Remoting.ObjRef ModuleReference 
			{
				get { return this.moduleReference; }
				set { this.moduleReference = value; }
			}
			public string InterfaceType
			{
				get { return this.interfaceType; }
			}
			public int RequestCounter 
			{ 
				get { return this.requestCounter; }
				set { this.requestCounter = value; }
			}
			public bool IsRemote 
			{
				get { return this.isRemote; }
			}
			public IModule ModuleInterface 
			{
				get { return this.moduleInterface; }
			}
			public Identity Identity 
			{ 
				get { return this.identity; }
			}
		}
	}
}
