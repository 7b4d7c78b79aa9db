using System;
using Brimeto.IS.Base.Notifier;



namespace Brimeto.IS.Base
{
	/// <summary>
	/// All module factories have to implement this interface.
	/// </summary>
	public interface IModuleFactory
	{
		/// <summary>
		/// Creates an instance of the module specified by moduleInterface
		/// </summary>
		/// <param name="moduleInterfaceName">The interface name of the module to create</param>
		/// <param name="moduleCount">
		///														The number for the new module.
		///														The module factory will usually use
		///														this number in combination with the
		///														interface name to store settings.
		/// </param>
		/// <param name="container">the container the module is running in</param>
		/// <param name="containerNotify">The notification client of the container the module is running in</param>
		/// <param name="parentIdentity">The identity of the parent.</param>
		/// <param name="userParam">The parameter that was maybe passed from the client</param>
		IModule CreateModule(
			string moduleInterfaceName,
			int moduleCount,
			IContainerController container,
			INotifyServer containerNotify,
			Identity parentIdentity,
			System.ValueType userParam);

    /// <summary>
    /// Gets the type of the interface the module this factory creates supports.
    /// </summary>
    Type GetInterface();
	}
}
