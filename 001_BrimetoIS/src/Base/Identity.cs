using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using Brimeto.IS.GlobalStringTables;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// <para>
	/// This class defines the concept of an identity within the framework.  
	/// The identity class is a serializable class that can be passed from 
	/// one System.AppDomain to another, and run inside that AppDomain.
	/// </para>
	/// <para>
	/// This class is used extensively by the framework and is critical to its function.  
	/// Here is a description of the purpose of each of the fields:
	/// </para>
	/// <para>
	/// <list type="table">
	/// <listheader>
	///   <term>channel</term>
	///   <description>the type of communication channel the framework uses between domains (usually TCP)</description>
	/// </listheader>
	/// <item>
	///   <term>typename</term>
	///   <description>the type of the application being configured</description>
	/// </item>
	/// <item>
	///   <term>ident</term>
	///   <description>an identifier used for internal framework purposes</description>
	/// </item>
	/// </list>
	/// </para>
	/// <para>
	/// Normally this information would be serialized to a uri format: [protocol]://[hostname]:[port]/[typename].[identifier]
	/// i.e. tcp://localhost:5001/YYY.1234 where YYY is 'CentralController' for the controller, or the derivative of Activator.IType for the activators.
	/// </para>
	/// </summary>
	[Serializable] 
	public class Identity
	{
		/// <summary>
		/// A constant that can be used to bypass DNS.Resolve calls.
		/// Should be used only for testing purposes.
		/// </summary>
		public const string DontResolveChannel = "__NO-DNS-RESOLUTION-OF-CHANNEL__";

		/// <summary>
		/// Handles the containers expiration activation strategies
		/// </summary>
		private ActivationFlag m_Activation;
		private bool m_IsDecisive;
		
		/// <summary>
		/// Type name of the interface of the module
		/// </summary>
		private string m_InterfaceTypeName;

		//A parent container instance is any instance but Root container
		private Identity m_MyParent;
		// Creator node identity (null if Root container)
		private Identity m_MyContainer;
		
		private VersionManager m_Version;
		//this doesnt read directly from file
		private IModuleInfo m_ModuleInfo;

		/// <summary>
		/// When it is a container, this is a property which holds the container
		/// usage that has been defined at request time.
		/// </summary>
		public string ContainerUsage
		{
			get { return m_ContainerUsage; }
		}
		
		/// <summary>
		/// Identity of the container that created this container 
		/// </summary>
		public Identity MyParent
		{
			get { return m_MyParent; }
			set { m_MyParent = value; }
		}

		/// <summary>
		/// Container identity
		/// </summary>
		public Identity MyContainer
		{
			get { return m_MyContainer; }
			set { m_MyContainer = value; }
		}

		/// <summary>
		/// Defines the containers expiration activation strategy
		/// </summary>
		public ActivationFlag Activation
		{
			get { return m_Activation; }
			set { m_Activation = value; }
		}

		/// <summary>
		/// Interface version for the activator type name
		/// </summary>
		public string InterfaceType
		{
			get { return m_InterfaceTypeName; }	
		}
		
		/// <summary>
		/// Channel used to create the remote access
		/// </summary>
		public string Channel
		{
			get { return m_Channel; }
		}
		
		/// <summary>
		/// A string that holds the TypeName of a module 
		/// </summary>
		public string TypeName
		{
			get { return m_TypeName; }		
		}

		/// <summary>
		/// Unique identifier of the module or container
		/// </summary>
		public string Ident
		{
			get { return m_Ident; }
		}
		
		/// <summary>
		/// Computer name (for serialized output)
		/// </summary>
		public string ComputerName 
		{
			get 
			{
				UriBuilder ub = new UriBuilder(m_Channel);
				return ub.Host;
			}
		}
		
		/// <summary>
		/// Readable name of the module
		/// </summary>
		public string ReadableName 
		{
			get 
			{
				// Throws if ModuleInfo is null.
				return ModuleInfo.Name + " [" + ConfigurationName + "]";
			}
		}

		/// <summary>
		/// Gets the Uri representation of the object identity.
		/// </summary>
		public string Uri 
		{
			get 
			{ 
				return m_Channel + m_TypeName + "." + m_Ident; 
			}
		}

		/// <summary>
		/// Gets the name portion of the Uri representation of the object identity.
		/// </summary>
		public string UriName 
		{
			get { return this.m_TypeName + "." + this.m_Ident; /* Concatenate the module type name, a period, AND the Index key */ }
		}

		public VersionManager Version 
		{
			get { return m_Version; }
			set { m_Version = value; }
		}

		public string ConfigurationName 
		{
			get { return m_ConfigurationName; }
			set { m_ConfigurationName = value;}
		}	

		public bool IsDecisive 
		{
			get { return m_IsDecisive; }
			set { m_IsDecisive = value; }
		}	

		public Identity(String channel, string typeName, string ident, Identity parent, Identity container, string iTypeName) 
			: this(channel, typeName, ident, parent, container, iTypeName, "") { }

		readonly String m_Channel = "";

		readonly String m_TypeName = "";
		
		readonly String m_Ident = "";

		/// <summary>
		/// The container usage given on the container request
		/// </summary>
		readonly String m_ContainerUsage = "";

		string m_ConfigurationName = String.Empty;

		/// <summary>
		/// Initializes a new instance of the Identity class, using the specified parameters.
		/// </summary>
		/// <param name="channel"></param>
		/// <param name="typeName"></param>
		/// <param name="ident"></param>
		/// <param name="parent"></param>
		/// <param name="container"></param>
		/// <param name="iTypeName"></param>
		/// <param name="containerUsage"></param>
		public Identity(String channel, string typeName, string ident, Identity parent, Identity container, string iTypeName, string containerUsage) 
		{
			// The channel is lowercased before resolution, so the comparison with
			// DontResolveChannel and the later Uri equality ignore case in the scheme and host
			// part.
			m_Channel = channel.ToLower();			
			m_TypeName = typeName;
			m_Ident = ident;
			m_MyParent = parent;
			m_MyContainer = container;
			m_InterfaceTypeName = iTypeName;
			m_ContainerUsage = containerUsage;
			// Resolution runs last, after every field is set, and replaces the lowercased channel
			// with one whose host is the DNS name; this can throw on lookup failure, so
			// construction fails rather than producing an unresolved identity.
			m_Channel = CheckAndResolveChannel();
		}

		/// <summary>
		/// Initializes a new instance of the Identity class to be a duplication of another
		/// instance.
		/// </summary>
		/// <param name="identity"></param>
		public Identity(Identity identity)
		{
			// Channel is copied as already resolved, so no DNS lookup happens on clone.
			m_Channel = identity.Channel;
			m_TypeName = identity.TypeName;
			m_Ident = identity.Ident;			
			m_ContainerUsage = identity.m_ContainerUsage;
			m_InterfaceTypeName = identity.InterfaceType;
			m_IsDecisive = identity.IsDecisive;

			// Container and parent are cloned, but ModuleInfo is shared by reference with the
			// source.
			this.Activation = identity.Activation;
			if(identity.MyContainer != null)
				m_MyContainer = identity.MyContainer.Clone();
			if(identity.MyParent != null)
				m_MyParent = identity.MyParent.Clone();
			m_ModuleInfo = identity.ModuleInfo;
			m_ConfigurationName = identity.ConfigurationName;
			if (identity.Version != null) 
			{
				//this avoids separate copy code, if we add another item
				m_Version = new VersionManager(identity.m_Version);
			}
		}

		/// <summary>
		/// Initializes an instance of the Identity class, using the specified uri string.
		/// </summary>
		/// <param name="uri">A string containing the Uri associated with this Identity instance.</param>
		public Identity(string uri) 
		{ 
			Uri instanceUri = new Uri(uri);
			this.m_Channel = instanceUri.GetComponents(UriComponents.Scheme | UriComponents.Host | UriComponents.Port | UriComponents.KeepDelimiter, UriFormat.Unescaped);

			string remainder = instanceUri.GetComponents(UriComponents.Path, UriFormat.Unescaped);
			// The split is on the last period, so a type name may itself contain periods:
			// "A.B.1234" gives TypeName "A.B" and Ident "1234". A path with no period makes
			// lastDot -1 and Substring throws.
			int lastDot = remainder.LastIndexOf(".");
			this.m_TypeName = remainder.Substring(0, lastDot);
			this.m_Ident = remainder.Remove(0, lastDot + 1);
			// Unlike the main constructor, the channel is not lowercased here before resolution.
			this.m_Channel = this.CheckAndResolveChannel();
			return; 
		}

		/// <summary>
		/// Returns a copy of a specified Identity instance.
		/// </summary>
		/// <returns>A clone to the specified object.</returns>
		public Identity Clone() 
		{
			return new Identity(this);
		}

		/// <summary>
		/// A helper method for resolving host name when flushing
		/// the channel uri to string
		/// </summary>
		string CheckAndResolveChannel() 
		{
			// The sentinel channel skips DNS entirely and is stored in its original casing.
			if (m_Channel.ToLower().Equals(DontResolveChannel.ToLower())) 
			{
				return DontResolveChannel;
			}
			try 
			{			
				UriBuilder ub = new UriBuilder(m_Channel);
				// A literal loopback address is rejected outright instead of being resolved;
				// "localhost" is accepted and resolved to the machine's DNS name.
				if (ub.Host.Equals("127.0.0.1")) 
				{
					throw new UriFormatException("Channel " + m_Channel + " is invalid because it cannot be resolved to its real name.  You can use \"localhost\" instead.");
				}
				IPHostEntry he = new IPHostEntry(Dns.GetHostEntry(ub.Host));
				he.HostName = he.HostName.ToLower();
				
				// If DNS returns "localhost" the channel would not identify the host from another
				// machine, so it is rejected.
				if (he.HostName.Equals("localhost")) 
				{
					throw new UriFormatException("Channel " + m_Channel + " could not be resolved to real DNS host name! This should never happen and probably means that the implementation of System.Net.Dns.Resolve() has changed.");	
				}
				
				// Replacing the host means two identities written with "localhost" and the real
				// host name end up with the same Uri and compare equal.
				ub.Host = he.HostName;									  
				
				return ub.ToString();
			} 
			catch (UriFormatException) 
			{
				//bubble up
				throw;
			} 
			catch (SocketException) 
			{
				//Bubble up
				throw;
			} 
			catch (Exception) 
			{
				//Bubble up
				throw;
			}
		}
		
		#region Equals
		/// <summary>
		/// Determines whether the specified Object is equal an instance of the Identity class, by examining its value.
		/// </summary>
		/// <param name="obj">An instance of the Object class.</param>
		/// <returns>True if the specified Object is equal to this instance of the Identity class; otherwise False.</returns>
		public override bool Equals(Object obj)
		{
			if(obj == null) return false;
			// Equality and hashing rest only on Uri, so parent, container, version, activation and
			// configuration name are ignored; two identities with the same channel, type name and
			// ident are the same key.
			return (obj is Identity ? ((Identity)obj).Uri.Equals(this.Uri) : false);
		}

		/// <summary>
		/// Gets the HashCode for this Identity instance.
		/// </summary>
		/// <returns>The HashCode of this Identity instance.</returns>
		public override int GetHashCode() 
		{
			return this.Uri.GetHashCode();
		}

		#endregion

		/// <summary>
		/// Returns the Uri representation of this identity.
		/// </summary>
		/// <returns>The Uri of this identity.</returns>
		public override string ToString()
		{
			return this.Uri;
		}
		
		/// <summary>
		/// Determine if this identity is a module, i.e. neither a container,
		/// a central controller nor a (incomplete) root.
		/// </summary>
		/// <returns>True if this is a module otherwise false</returns>
		public bool IsModule() 
		{ 
			// A module is whatever is not one of the four reserved type names; the checks are
			// exact, case-sensitive string matches.
			return !IsContainer() && !IsController() && !IsRoot() && !IsIncompleteRoot();
		}
		
		/// <summary>
		///  Determine if this identity is a central controller.
		/// </summary>
		/// <returns>True if this is a central controller otherwise false</returns>
		public bool IsController()
		{ 
			if (TypeName == "CentralController") 
				return true;
			return false;
		}

		/// <summary>
		///  Determine if this identity is a container.
		/// </summary>
		/// <returns>True if this is a container otherwise false</returns>
		public bool IsContainer() 
		{ 
			if (TypeName == "Container") 
				return true; 
			return false; 
		}
		
		/// <summary>
		/// Determines if this identity is a root container
		/// </summary>
		/// <returns>True if this is a root container otherwise false</returns>
		public bool IsRoot() 
		{ 
			if (TypeName == "Root") 
				return true; 
			return false;
		}

		public bool IsIncompleteRoot()
		{
			return TypeName == "Incomplete";
		}
		
		/// <summary>
		/// Determines if this identity is a singleton module
		/// </summary>
		/// <returns>True if this is a singleton module otherwise false</returns>
		public bool IsSingletonModule
		{ 
			// Throws if ModuleInfo has not been assigned, since the constructors other than the
			// copy constructor leave it null.
			get { return m_ModuleInfo.IsSingleton; }
		}

		/// <summary>
		/// Determines if this identity is for a local channel
		/// </summary>
		/// <returns>True if this is for a local channel otherwise false</returns>
		public bool IsLocal() 
		{ 
			return RemoteUri.IsLocalChannel(this.m_Channel); 
		}		

		/// <summary>
		/// Get host name itself (without domain name)
		/// </summary>
		/// <returns></returns>
		public string GetShortHostName()
		{
			UriBuilder ub = new UriBuilder(m_Channel);
			// Keeps the first label only, e.g. "host1.example.org" gives "host1".
			return ub.Host.Split('.')[0];
		}

		/// <summary>
		/// More friendly string for identity related messages to the log file
		/// </summary>
		/// <returns></returns>
		public string GetLoggingName()
		{
			return GetShortHostName() + "." + this.UriName;
		}

		public IModuleInfo ModuleInfo 
		{
			get
			{
				return m_ModuleInfo;
			}
			set 
			{
				m_ModuleInfo = value;
			}
		}
	}
}
