using System;
using Brimeto.IS.Base.Properties;



namespace Brimeto.IS.Base
{

	/// <summary>
	/// Every plugin module has to implement this interface.
	/// </summary>
	public interface IModule : IDisposable
	{
		#region IModule Overrides

		///<summary>Destroys the module and all of its submodules.</summary>
		void Destroy();
		///<summary>The informations about the module health for other modules</summary>
		ModuleHealth MyHealth { set; }

    ///<summary> module dependent state optional to be overriden</summary>     
    ModuleHealth.State MyHealthState { get; set; }

		/// <summary>Suspends producing data.</summary>
		/// <param name="referringModule">The identity of the module that
		/// tips the suspension off</param>
		void Suspend(Identity referringModule);
		/// <summary>Resumes producing data.</summary>
		/// <param name="oldModuleIdentity">The identity of the suspended module</param>
		/// <param name="newModuleIdentity">The identity of the module on which the
		/// outputqueue refers to</param>
		void Resume(Identity oldModuleIdentity, Identity newModuleIdentity);

		#endregion

    #region additional
    /// <summary>get the current module internal state
    ///  if a root container gets not destroyed this method should return
    ///  the last known module internal state so that when the container gets restarted
    ///  it can repopuate its module</summary>
    /// <returns>module internal state specific to implementation</returns> 
    object GetInternalState();

    /// <summary>
    /// Returns a properties container containing the properties of this module.
    /// Used to access all modules instances by their properties. The RunningModuleList
    /// does an RPC Request for a specific properties containers type and the server
    /// returns its module's instance properties container matching this type
    /// </summary>
    IPropertiesContainer GetProperties();

    /// <summary>
    /// Updates the module with a properties container that has changed somehow
    /// </summary>
    /// <param name="userName">the user performing this update</param>
    /// <param name="properties">the updated properties, the module has to extract
    /// one or more objects derived from IProperties, based on the current effective
    /// configuration name</param>
    void UpdateProperties(string userName, IPropertiesContainer properties);
    #endregion additional
    #region healh
		/// <summary>
		/// Returns the current health, which is read back through this method because MyHealth has
		/// no getter.
		/// </summary>
		ModuleHealth GetModuleHealth();
    #endregion health
    #region moduleControl
    /// <summary>
    /// Gets the creation time of this module.
    /// </summary>
    /// <returns>the date and time when this module was created</returns>
    DateTime GetCreationTime();
    #endregion moduleControl
	}
}
