using System;
using Brimeto.IS.Base;
using Brimeto.IS.GlobalStringTables;

namespace Brimeto.IS.Base {

	/// <summary>
	/// Abstract class that contains all information about and actions that need to be performed with a generic module
	/// </summary>
	[Serializable] public abstract class BaseModuleInfo : IModuleInfo {
		public const string TERR_ENG_MODULE_NAME      = "Terrestrial Engine";
		public const string MONITOR_MODULE_NAME_T4D   = "Deformation Monitor";
		public const string ALARM_MODULE_NAME         = "Alarm Manager";

		/// <summary>
		/// Returns a clone of this module info
		/// </summary>
		public abstract IModuleInfo Clone();

		/// <summary>
		/// Returns the module type for the server end of the communication channel.
		/// </summary>
		public abstract ModuleTypeDescriptor ModuleServer {
			get;
		}

		/// <summary>
		/// Returns the module type for the client end of the communication channel.
		/// </summary>
		public abstract ModuleTypeDescriptor ModuleClient {
			get;
		}

		/// <summary>
		/// Returns true if the module client information includes the given server module information.
		/// </summary>
		public bool IsClientOf(ModuleTypeDescriptor server) {
		  // Compares this module's client descriptor with the given server descriptor.
		  return ModuleClient.Common(server);
		}//end: IsClientOf

		/// <summary>
		/// Returns the name of the module
		/// </summary>
		public abstract string Name {
			get;
		}

		/// <summary>
		/// Returns the System.Type which corresponds to the module interface.
		/// </summary>
		public abstract System.Type Interface {
			get;
		}

		/// <summary>
		/// Returns a short, text string which describes the module
		/// </summary>
		public abstract string ShortDefinition {
			get;
		}

		/// <summary>
		/// Returns a long, text string which describes the module
		/// </summary>
		public abstract string LongDefinition {
			get;
		}

		/// <summary>
		/// Returns the id number corresponding to the icon used to illustrate the
		/// module.  This number must be the same for all objects monitoring the
		/// execution of the module.
		/// </summary>
		public abstract int Bitmap {
			get;
		}

		/// <summary>
		/// Returns the group name to which the module belongs
		/// </summary>
		public abstract string Group {
			get;
		}

		/// <summary>
		/// Returns the type name of the parent object of this module.
		/// </summary>
		public abstract string Type {
			get;
		}//end: Type

		/// <summary>
		/// Determines if the module is forced into the same group as its parent.
		/// False by default; child modules may override it.
		/// </summary>
		public virtual bool ForceSameGroupAsParent {
			// Child classes may override this; the base value is false.
			get {
				return false;
			}
		}

		/// <summary>
		/// Gets or sets the alarm conditions that can be associated with this module.
		/// </summary>
		public IAlarmCondition[] AlarmConditionList {
			get {
				return m_AlarmConditionList;
			}
			protected set {
				m_AlarmConditionList = value;
			}
		}

		/// <summary>
		/// Retrieves the named alarm condition defined by this module.
		/// </summary>
		public IAlarmCondition GetAlarmCondition(string name) {
			// Throws if AlarmConditionList was never set, because the array is null until a
			// subclass assigns it. The first condition with a matching name wins; null is returned
			// when none matches.
			foreach (IAlarmCondition ac in m_AlarmConditionList) {
				if (ac.Name == name)
					return ac;
			}

			return null;
		}

		public bool IsSingleton {
			get {
				return this.m_IsSingleton;
			}
			set {
				m_IsSingleton = value;
			}
		}

		/// <summary>
		/// Defaults below are the most restrictive: same configuration not allowed, and all
		/// protection counts and flags. Child classes override them as needed.
		/// </summary>
		public virtual SameConfigPolicy SameConfigPolicy {
			get {
				return SameConfigPolicy.NotAllowed;
			}
		}

		public virtual ProtectionCount ProtectionCountType {
			get {
				return ProtectionCount.PC_AllProtection;
			}
		}

		public virtual ProtectionType ProtectionFlagType {
			get {
				return ProtectionType.PT_AllProtection;
			}
		}

		protected BaseModuleInfo() {
		}

		private IAlarmCondition[] m_AlarmConditionList;
		private bool m_IsSingleton;
	}//end: BaseModuleInfo
}//end: Brimeto.IS.Base
