using System;
using Brimeto.IS.Base.Properties;



namespace Brimeto.IS.Base
{

	/// <summary>
  /// defines whether a module may be loaded more than once with the same configuration
  /// </summary>
  public enum SameConfigPolicy
  {
    /// <summary>
    /// The strictest policy: a second instance with the same configuration is refused even under
    /// another parent.
    /// </summary>
    NotAllowed,                   // no same config, including same parent 
    SameParentNotAllowed,         // same config but no same parent
    AlwaysAllowed                 // allow always
  }


  /// <summary>
  /// defines the properties a module must provide to work with central controller
  /// </summary>
  public interface IModuleInfo
	{
    #region IModuleInfo Members



		#region moduleHierarchy

    /// <summary>
    /// Tests this module against a server descriptor in the module hierarchy.
    /// </summary>
    bool IsClientOf(ModuleTypeDescriptor server);

    ModuleTypeDescriptor ModuleServer { get;  }

    ModuleTypeDescriptor ModuleClient { get;  }

		#endregion moduleHierarchy

    #region additional
    /// <summary>get the name of module see brimetoserviceinterface</summary>    
    string Name { get; }

    /// <summary>get the interface/supertype this module implements
    /// see brimetoserviceinterface</summary>   
    System.Type Interface { get; }

    /// <summary>Short definition of the module</summary>
    string ShortDefinition { get; }

    /// <summary>Long definition of the module</summary>
    string LongDefinition { get; }

    /// <summary>
    /// A module image-id in the Central Controller's default resource image-list
    /// </summary>
    int Bitmap { get; }


    #endregion additional   

    /// <summary>get the alarmconditions of the module</summary>    
    IAlarmCondition[] AlarmConditionList { get; }

    /// <summary>
    /// Looks up one alarm condition by its name among AlarmConditionList.
    /// </summary>
    IAlarmCondition GetAlarmCondition(string name);

    string Type {  get; }

    string Group {  get; }

    /// <summary>
    /// When true, the module must stay in its parent's group instead of choosing its own.
    /// </summary>
    bool ForceSameGroupAsParent { get;  }

    /// <summary>
    /// Returns a copy so that callers can alter the info without changing the registered original.
    /// </summary>
    IModuleInfo Clone();

    /// <summary>should this module be a singleton and be instantiated once on the CC</summary>
    bool IsSingleton { get; }

    /// <summary>enable same config policy</summary>
    SameConfigPolicy SameConfigPolicy { get; }

    /// <summary>protection lock flag needed for this instance</summary>
    ProtectionCount ProtectionCountType { get;  }

    /// <summary>protection stream flag needed for this instance</summary>    
    ProtectionType ProtectionFlagType { get;  }
    #endregion

	}
}
