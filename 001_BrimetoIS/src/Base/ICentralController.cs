using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using Brimeto.Geodetic.Antenna;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.StationInfo;
using Brimeto.IS.Base.Watchdog;
#pragma warning disable 618



namespace Brimeto.IS.Base
{

  /// <summary>
	///	The interface for the central controller.
	/// </summary>
  public interface ICentralController : IController, IDisposable, IByteCounter, IBrimetoService, IMonitoredObject, IRemoteMessageSender
  {
    #region mc: controller registration
    /// <summary>
    ///  Registers a container controller who asks for a CC
    /// </summary>
    /// <param name="identity">the container identity</param>
    void RegisterContainer(Identity identity);

    /// <summary>
    /// The response to the method RegisterContainer 
    /// </summary> 
    /// <param name="identity">the container identity</param>
    void RegisterContainerDone(Identity identity);

    /// <summary>
    /// Releases a container controller.
    /// </summary>
    /// <param name="identity">the identity of the container</param>
    void ReleaseContainer(Identity identity);


    /// <summary>
    /// Registers another central controller as slave.    
    /// </summary> 
    /// <param name="centralIdent">the identity of the central controller to be the slave</param>
    void RegisterCentralControllerAsSlave(Identity centralIdent);

    /// <summary>
    /// The response to the method RegisterCentralControllerAsSlave
    /// </summary> 
    /// <param name="centralIdent">the identity of the central controller</param>
    void RegisterAsSlaveDone(Identity centralIdent);

    /// <summary>
    /// remove this cc as a possible slave, first we have to figure out 
    /// who was the lost cc's master, then we have to remove the slave from that guys list
    /// if there are no other slaves, remove this guy from the masterslave serverlist
    /// </summary> 
    /// <param name="centralIdent">the central controller will be released as slave</param>
    void ReleaseCentralControllerAsSlave(Identity centralIdent);

		/// <summary>
		/// registers another central controller as a master. 
    /// After sucessful registering it will send RegisterAsSlaveDone
    /// to registering cc 
		/// </summary> 
		/// <param name="centralIdent">the identity of the central controller that becomes a master</param>
    void RegisterCentralControllerAsMaster(Identity centralIdent);
    #endregion

    #region mc: binary synchronisation
    /// <summary>
    /// Sends local settings to another controller and returns the merged result.
    /// </summary>
    SynchronizeContainer SynchronizeSettings(SynchronizeContainer settingsToSynch);

    /// <summary>
    /// Reconciles the state list of a lost controller. isSourceDecisive decides whether the source
    /// list wins when the two disagree.
    /// </summary>
    IDictionary SyncStateListForLostCC(IDictionary sourceCcStateList, bool isSourceDecisive);
    #endregion

    #region mc: create modules method

    /// <summary>
    /// Adapted form methode CreateModules in Modules.h
    /// returns an child that is an instance of moduleinterfaceType
    /// without a Request, returns modules with pure containment relation
    /// 
    /// CreateModules searches the Serverlist for a list of possible
    /// modules of that type that can be hosted on that container.
    /// retrieve the containerlist that belongs to this list API
    /// </summary> 
    /// <param name="hostIdent">the container that host the module </param>
    /// <param name="parent">the central controller that shall handle this module</param>
    /// <param name="moduleInterfaceType">the fully qualified name of the type expected</param>
    /// <param name="moduleGroup">a certain module group just needed if the interface fits already 
    /// to many modules</param>    
    /// <param name="userParam">a module specific parameter needed to create the module </param>
    /// <returns>newly created module identity</returns>
    Identity CreateModule(Identity hostIdent, Identity parent, string moduleInterfaceType, string moduleGroup, ValueType userParam);
    #endregion

    #region mc: auto load
    /// <summary>
    /// Gets the dictionary of active containers and seconds to wait
    /// before auto load for this container.
    /// </summary>
    /// <returns>Dictionary with container identities and seconds to wait</returns>
    Dictionary<Identity, int> GetTimesToAutoLoad();

    /// <summary>
    /// Gets the dictionary of active containers and seconds to wait
    /// before auto load for a certain container.
    /// Remark: The method getTimesToAutoLoadOfThisCC does not make any sense,
    /// because in this case the local ContainerController could have called
    /// GetTimeToAutoLoad on the CentralController directly and would
    /// have got all containers.
    /// </summary>
    /// <returns>Dictionary with container identities and
    /// seconds to wait for this container</returns>
    Dictionary<Identity, int> GetTimesToAutoLoadOfThisCC();

    /// <summary>
    /// Disables the auto load procedure for a certain container.
    /// </summary>
    /// <param name="containerIdent">Container identity of the sending container</param>
    void DisableAutoLoad(Identity containerIdent);

    /// <summary>
    /// Start auto load immediately for a certain container.
    /// </summary>
    /// <param name="containerIdent">Container identity of the sending container</param>
    void StartAutoLoadNow(Identity containerIdent);
    #endregion

    #region mc: mass config handling
    /// <summary>
    /// Lists the names of saved configurations.
    /// </summary>
    List<string> GetConfigNames();

    /// <summary>
    /// Saves under the given name on every controller, not only on this one.
    /// </summary>
    void SaveConfigOnAllControllers(string configName);

    /// <summary>
    /// Saves the current configuration on every controller under its existing name.
    /// </summary>
    void SaveCurrentConfigOnAllControllers();


    /// <summary>
    /// Unloads the active configuration on all controllers.
    /// </summary>
    void UnloadCurrentConfigOnAllControllers();




    /// <summary>
    /// Loads the named configuration on all controllers.
    /// </summary>
    void LoadConfigOnAllControllers(string configName);

    /// <summary>
    /// Deletes the named configuration on all controllers.
    /// </summary>
    void DeleteConfigOnAllControllers(string configName);

    /// <summary>
    /// Renames the current configuration on all controllers; only the new name is passed.
    /// </summary>
    void RenameConfigOnAllControllers(string newConfigName);
    #endregion

    #region mc: login / support
    /// <summary>
    /// Returns whether the login succeeds. accessLevel and dbMissing are ref parameters that the
    /// implementation writes back to the caller.
    /// </summary>
    bool AuthenticateLogin(string userName, string password, ref int accessLevel, ref bool dbMissing);
    #endregion

    #region cc discovery
    /// <summary>
    /// Returns every central controller that can be reached.
    /// </summary>
    Identity[] GetAllAvailableCC();

    ///<summary>Includes status information</summary>  
    IDictionary GetAllCCStates();

    #endregion

    #region mc: module management
    /// <summary> Sets a new parent for a module and removes all references to it from its old parent.
    /// </summary>
    /// <param name="moduleIdent">The identity of the module to move</param>
    /// <param name="destContainerIdent">Identity of the container controller to move the module to</param>  
    void MoveModule(Identity moduleIdent, Identity destContainerIdent);

    #endregion


    #region jobs

    /// <summary>
    /// Registers a job and returns the identifier used by the other job calls, together with its
    /// type.
    /// </summary>
    string AddJob(BaseJob job);

    /// <summary>
    /// Applies changed properties to an existing job.
    /// </summary>
    void ModifyJob(JobProperties changedProps);

    /// <summary>
    /// Jobs are addressed by the pair of job type and identifier.
    /// </summary>
    void RemoveJob(string jobType, string jobIdent);

    void RemoveAllJobs(string jobType);

    /// <summary>
    /// Returns all jobs of one type as a non-generic collection.
    /// </summary>
    ICollection GetJobs(string jobType);

    ICollection GetJobProps(string jobType);

    ICollection GetAllJobProps();

    /// <summary>
    /// Stops a running job without removing it from the list.
    /// </summary>
    void AbortJob(string jobType, string jobIdent);

    void AbortAllJobs();

    bool IsJobRunning(string jobType, string jobIdent);

    /// <summary>
    /// Returns when the job runs next.
    /// </summary>
    DateTime GetNextRunTimeForJob(string jobType, string jobIdent);

    /// <summary>
    /// Reports whether the next run time must be recalculated.
    /// </summary>
    bool JobHasToCheckNextRunTime(string jobType, string jobIdent);

    #endregion jobs
    #region io
    /// <summary>
    /// Returns directory entries in serializable form so that they can cross a remoting boundary.
    /// </summary>
    DirectoryInfoSerializable[] GetDirectories(string fullPath);

    FileInfoSerializable[] GetFiles(string fullPath);

    FileInfoSerializable[] GetFiles(string fullPath, string searchPattern);

    string[] GetLogicalDrives();

    /// <summary>
    /// The result is unsigned, so it can never be negative.
    /// </summary>
    ulong GetFreeDiskSpace(string absolutePath);

    ulong GetTotalDiskSpace(string absolutePath);

    void CreateDirectory(string fullPath);
    #endregion

    #region system

		#region network
    /// <summary>
    /// Returns the network domain of this machine.
    /// </summary>
    string GetCurrentDomain();

    NetworkComputersEnum GetDomains();

    NetworkComputersEnum GetComputersInDomain(string domain);

    NetworkShareCollection GetSharesOfComputer(string computerName);



    /// <summary>
    /// Returns this machine's own IP addresses.
    /// </summary>
    IPAddress[] DnsGetLocalIPs();

    IPHostEntry DnsGetEntry(string hostName);

    /// <summary>
    /// The timeout is a ushort, so at most 65535 ms, about 65.5 seconds, can be requested.
    /// </summary>
    IPHostEntry DnsGetEntry(string hostName, ushort timeOutMillis);



    /// <summary>
    /// Resolves on this machine; DnsResolveRemote resolves on another central controller instead.
    /// </summary>
    IPAddress[] DnsResolveHere(string hostName);

    /// <summary>
    /// The timeout is limited to 65535 ms by its ushort type.
    /// </summary>
    IPAddress[] DnsResolveHere(string hostName, ushort timeOutMillis);

    /// <summary>
    /// Reverse lookup from an address to a host name.
    /// </summary>
    string DnsResolveHere(IPAddress ipAddress);

    string DnsResolveHere(IPAddress ipAddress, ushort timeOutMillis);

    /// <summary>
    /// Resolves the name on the given remote central controller, which can see a different network.
    /// </summary>
    IPAddress[] DnsResolveRemote(Identity remoteCentralController, string hostName);

    string DnsResolveRemote(Identity remoteCentralController, IPAddress ipAddress);

    IPAddress[] DnsResolveRemote(Identity remoteCentralController, string hostName, ushort timeOutMillis);

    string DnsResolveRemote(Identity remoteCentralController, IPAddress ipAddress, ushort timeOutMillis);




    /// <summary>
    /// Serial ports present on this machine.
    /// </summary>
    string[] GetLocalComPorts();

    /// <summary>
    /// Serial ports present on the given controller.
    /// </summary>
    string[] GetRemoteComPorts(Identity ccIdent);

    List<string> GetRemoteModems(Identity remoteCentralController);

    List<string> GetLocalModems();

    /// <summary>
    /// Reports whether a modem exists on this machine.
    /// </summary>
    bool IsLocalModemAvailable();
    #endregion

    /// <summary>
    /// Returns the network adapters as a Hashtable.
    /// </summary>
    Hashtable GetLocalNetworkAdapters();

    /// <summary>
    /// Finds the local adapter with the given MAC address.
    /// </summary>
    NetworkAdapter FindLocalNetworkAdapter(string macAddress);

    Hashtable GetRemoteNetworkAdapters(Identity remoteCentralController);

    NetworkAdapter FindRemoteNetworkAdapter(Identity remoteCentralController, string macAddress);
    #endregion system
    #region prop: database / registry
    /// <summary>
    /// Lists the stored property identifiers under a path on the given controller.
    /// </summary>
    ArrayList GetPropertyIdents(string path, Identity cc);

    /// <summary>
    /// The container is passed by ref, so the implementation may replace the caller's reference.
    /// </summary>
    void Read(string path, ref IPropertiesContainer property, string selectedIdent, Identity cc);

    /// <summary>
    /// Returns whether the key was deleted.
    /// </summary>
    bool DeleteKey(string rootPath, string keyName, Identity cc);

    void Write(string path, IPropertiesContainer property, Identity cc);

    /// <summary>
    /// Writes the properties and also records the change against the user and the module.
    /// </summary>
    void WriteAndLogChanges(string userName, Identity moduleIdent, string path, IPropertiesContainer property, Identity cc);
    #endregion
    #region teip : frames and tdeSetting query

    /// <summary>
    /// Returns the names of the reference frames.
    /// </summary>
    string[] GetFrameNames();

    ///<summary>Get the PlateNames used by TDE</summary>
    string[] GetTectonicPlateNames();

    ///<summary>Get the current SystemProperties from DB via the TDE or Database module</summary>
    SystemProperties GetCurrentTDESettings();

    ///<summary>Get the current StationDataList from DB via the TDE or Database module</summary>
    StationDataList GetCurrentStationList();

    ///<summary>Write the current SystemProperties to DB via the TDE or Database module</summary>
    void UpdateTDESettings(SystemProperties tdeSet, StationDataList stationList, string user, IPropertiesContainer prodPropCont);

    /// <summary>
    /// Returns the properties of the current product.
    /// </summary>
    IPropertiesContainer GetCurrentProductProperties();

    /// <summary>
    /// Maps antenna model keys to names.
    /// </summary>
    Dictionary<string, string> AntennaModels { get; }

    List<AntennaData> AllAntennaData { get; }

    List<ReceiverData> AllReceiverData { get; }

    /// <summary>
    /// Checks whether a vertical height can be derived for this antenna type, instrument height and
    /// measurement method.
    /// </summary>
    bool TrueVerticalHeightValid(int antType, double instrHeight, int measureIndex);
    #endregion teip

    #region watchdog
    /// <summary>
    /// The URI of the database server.
    /// </summary>
    string DbServerUri { get; }

    /// <summary>
    /// Modules of the current configuration on this controller only.
    /// </summary>
    List<string> ModuleListOfCurrentConfigThisCC { get; }
    #endregion

    /// <summary>
    /// Tries an ODBC connection from the controller that hosts the module and returns whether it
    /// succeeded.
    /// </summary>
    bool CheckOdbcConnection(Identity ccOfModule, string databaseName, string userLogin, string userPassword);
  }

}
