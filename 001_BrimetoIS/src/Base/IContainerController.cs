using System;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Watchdog;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.Messages;
using Brimeto.IS.Base.StationInfo;
using Brimeto.Geodetic.Math;
using Brimeto.Geodetic.Antenna;



namespace Brimeto.IS.Base
{
  /// <summary>
  /// The interface for the container controller.
  /// </summary>
  public interface IContainerController : IController,
										IDisposable,
                    IByteCounter,
										IBrimetoService,
										IMonitoredObject,
										IRemoteMessageSender
  {

    #region additional
    /// <summary>
    /// Occurs when a central controller was started
    /// </summary>
    event CentralControllerStartedEventHandler CentralControllerStarted;

    /// <summary>Create the service and request Identity</summary> 
    /// <param name="parent">module to register as containing parent</param>
    /// <param name="moduleInterfaceType">id of the creator</param>
    /// <param name="userParam">user specific param passed to container</param>
    Identity CreateModule(Identity parent, string moduleInterfaceType, ValueType userParam);
    #endregion

    #region module discovery
    /// <summary>
    /// Returns the identities of modules that implement the named interface.
    /// </summary>
    Identity[] GetModuleReferences(string moduleInterface);

    /// <summary>
    /// Returns the module of this interface type that runs the given configuration.
    /// </summary>
    Identity RequestModule(string interfaceType, string configurationName);

    /// <summary>
    /// Returns every module of the interface type.
    /// </summary>
    Identity[] RequestModules(string interfaceType);
    #endregion

    #region mc: central controller internals

    /// <summary>
    /// Notify container controller that the central controller was
    /// released. The central controller notifies its containers thats
    /// it is shutting down, so that the container controler can reacordingly
    /// do some actions.
    /// </summary>
    void CentralControllerReleased();

    /// <summary>
    /// Informs the central controller that a module will be / was created.
    /// The central controller adds the module identity to its internal structures
    /// </summary>
    /// <param name="moduleIdentity">Identity of the created module</param>
    /// <param name="baseModule">The object created from the module factory</param>
    /// <param name="previousIdentity">The previous module identifier</param>
    /// <param name="userParam">The parameter from the create module call originating
    /// in the module proxy
    /// </param>
    void ModuleCreated(
        Identity moduleIdentity,
        IModule baseModule,
        Identity previousIdentity,
        ValueType userParam);

    /// <summary>
    /// Inform the central controller about a module being destroyed by this container
    /// </summary>
    /// <param name="moduleIdentity">Identity of the destroyed module</param>
    void ModuleDestroyed(Identity moduleIdentity);
    #endregion

    /// <summary>
    /// Names of the module groups this container may host.
    /// </summary>
    string[] GroupsToHost
    {
      get;
    }

    /// <summary>
    /// Gives access to the object that hands out module interfaces.
    /// </summary>
    InterfaceProvider InterfaceProvideObject
    {
      get;
    }

    /// <summary>
    /// The central controller this container belongs to.
    /// </summary>
    ICentralController MyCentralController
    {
      get;
    }

    /// <summary>
    /// The notification server of the central controller.
    /// </summary>
    INotifyServer CentralControllerNotifyServer
    {
      get;
    }

    /// <summary>
    /// rTime is a decimal, which keeps fractional seconds free of binary rounding.
    /// </summary>
    MEphemerisProcessResultMessage GetSatelliteVectorsForEpoch(decimal rTime);

    /// <summary>
    /// Returns the RINEX header comments for the station.
    /// </summary>
    string[] GetRinexComment(int uniqueStationId);

    /// <summary>
    /// Both angles are returned through out parameters. The return value reports whether they could
    /// be calculated.
    /// </summary>
    bool CalculateElevationAzimuth(double[] receiverPosXYZ, int gpsweek, double gpsseconds, string satident, out double azimuth, out double elevation);

    /// <summary>
    /// Records the receiver serial number and firmware version for a station.
    /// </summary>
    void SetReceiverSerialAndFirmware(int uniqueStationId, string serialNr, string firmwareVer);
    
    void SetRinexComment(int uniqueStationId, string[] rinexComment);
    
    /// <summary>
    /// Sets the leap-second count that LeapSeconds then reports.
    /// </summary>
    void SetLeapSeconds(int leapSeconds);
    
    void UpdateProductProperties(IPropertiesContainer prodProps);

    /// <summary>
    /// Extends the product properties with the station data supplied before applying them.
    /// </summary>
    void ExtendAndUpdateProductProperties(IProductStationDataProvider prodStationData);

    /// <summary>
    /// Sets a new reference position for one station.
    /// </summary>
    void SetReferencePosition(Vector newRefPos, int uniqueStationID);

    /// <summary>
    /// Returns the cached phase table for the antenna type.
    /// </summary>
    AntennaPhaseTableCache GetAntennaPhaseTable(int antType);

    void InitializeSymphonyServer();

    /// <summary>
    /// The project is returned as an object and must be passed back to CloseProject.
    /// </summary>
    object CreateNewProject();

    void CloseProject(object project);

    /// <summary>
    /// Returns the stored reference position of the station.
    /// </summary>
    Vector GetReferencePosition(int uniqueStationID);

    /// <summary>
    /// Check whether an item with given name exists.
    /// </summary>
    /// <param name="ownerConfiNameAndPointName">Concatenated owner and point name</param>
    /// <returns>Is point available ?</returns>
    bool IsPointAvailable(string ownerConfiNameAndPointName);

    /// <summary>
    /// Get the UniqueId of a station with given full name (with owener name).
    /// </summary>
    /// <param name="ownerConfiNameAndPointName">Concatenated owner and point name</param>
    /// <returns>UniqueID of the station with the given name</returns>
    int GetUniqueIDByOwnerStationName(string ownerConfiNameAndPointName);

    /// <summary>
    /// Get the full station name (owner names) by unique ID.
    /// </summary>
    /// <param name="uniqueID">UniqueID of station</param>
    /// <returns>Full station name of the station</returns>
    string GetOwnerStationName(int uniqueID);

    /// <summary>
    /// Get ITRF position for specific time with station motion (velocity) taken into account.
    /// If there is only one fixed reference position available then this will be used.
    /// </summary>
    /// <param name="uniqueStationID">IP: UniqueID of associated station</param>
    /// <param name="sessionStartTime">Start time of GPS processing session (for calculation of
    /// the epoch for the approximate (current) reference position)</param>
    /// <returns>ITRF position with station motion taken into account</returns>
    Vector GetITRFCurrent(int uniqueStationID, DateTime sessionStartTime);

    /// <summary>
    /// Seconds this container waits before it starts the automatic load.
    /// </summary>
    int TimeToAutoLoad
    {
      get;
    }

    /// <summary>
    /// Stops the auto coincident configurations load, which was started
    /// when the container controller was started, this happens if
    /// a module from another configuration is loaded.
    /// (remark: called by module, for example the serverclient)
    /// </summary>
    void DisableAutoLoad();

    /// <summary>
    /// Start auto load immediately for this container.
    /// </summary>
    void StartAutoLoadNow();
  }
}
