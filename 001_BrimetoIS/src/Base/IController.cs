using System;
using System.Collections;
using System.Collections.Generic;
using Brimeto.IS.Logging;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Base.Time;
using Brimeto.IS.Base.StationInfo;
using Brimeto.Geodetic.Math;


namespace Brimeto.IS.Base
{

    /// <summary>
    /// The interface controller.
    /// </summary>
    public interface IController : IDisposable, IByteCounter
    {
        /// <summary>
        /// Name of the configuration that is currently loaded.
        /// </summary>
        string CurrentConfig { get; }

        /// <summary>
        /// Stops the SNTP time server.
        /// </summary>
        void StopSNTPServer();

        /// <summary>
        /// Returns the identity of the central controller.
        /// </summary>
        Identity GetCentralControllerIdent();
        #region mc: module controll
        /// <summary>
        /// Starts a module with its properties and a saved internal state. previousIdentity links
        /// the module to an earlier instance.
        /// </summary>
        void StartModule(Identity moduleIdentity, IPropertiesContainer pCont,
          object internalState, Identity previousIdentity);

        /// <summary>
        /// When destroyChildren is true, the submodules are destroyed as well.
        /// </summary>
        void DestroyModule(Identity identity, bool destroyChildren);
        #endregion mc: controll

        #region module suspend / resume
        /// <summary>Suspends producing modules.</summary>
        /// <param name="referringModule">The identity of the module that
        /// tips the suspension off</param>
        void SuspendModules(Identity referringModule);

        /// <summary>Resumes producing data.</summary>
        /// <param name="oldModuleIdentity">The identity of the suspended module</param>
        /// <param name="newModuleIdentity">The identity of the module on which the
        /// outputqueue refers to</param>
        void ResumeModules(Identity oldModuleIdentity, Identity newModuleIdentity);
        #endregion module suspend / resume

        #region mc : module discovery
        /// <summary>
        /// Returns the central controllers that were lost or released.
        /// </summary>
        Identity[] RequestLostAndReleasedCentralControllers();

        /// <summary>
        /// Returns the known container controllers.
        /// </summary>
        Identity[] RequestContainer();

        /// <summary>
        /// Returns the modules of one container; the overload without an argument covers every
        /// module.
        /// </summary>
        Identity[] RequestModules(Identity containerIdentity);

        Identity[] RequestModules();

        #endregion mc: module discovery


        /// <summary>
        /// Gets the identity of the current module.
        /// </summary>
        Identity MyIdentity { get;}

        #region mc: remoting control
        /// <summary>
        /// Tests whether the remoting connection is working.
        /// </summary>
        void RemotingTest();
        #endregion mc

        #region mc: check version / update compability
        /// <summary>
        /// Checks whether the given version can work with this controller.
        /// </summary>
        bool IsVersionCompatible(VersionManager versionToCheck);

        /// <summary>
        /// Returns the version information of this controller.
        /// </summary>
        VersionManager GetVersionManager();
        #endregion mc

        #region time handling public members
        /// <summary>
        /// Gets the TimeReference object for device synchonizaton. Used in
        /// ContainerController and CentralController
        /// </summary>
        ITimeServer TimeReference { get; }
        #endregion

        #region  time handling public members for operator: playback, fast forward, step back, etc..

        /// <summary>
        /// Gets TimeServer Settings for the selected container
        /// </summary>
        /// <param name="containerIdent"> identity of container controller whose time service should be accessed</param>
        /// <returns>Container specified TimeServiceSettings</returns>
        TimeServerSettings GetTimeServerSettings(Identity containerIdent);

        ///<summary>returns Current Time</summary>
        DateTime GetTime(eTimeType time);

        ///<summary>Sets the Time Lapse Ratio</summary> 
        ///<param name="containerIdent"> Identity of container controller</param>
        ///<param name="timeLapseRatio">rate at which  time will progress in playback mode</param>
        void TuneTimeServer(Identity containerIdent, double timeLapseRatio);

        ///<summary>Pushes the time ahead by specified number of seconds.</summary>
        ///<param name="containerIdent"> Identity of container controller</param>
        ///<param name="secondsToPush">seconds for which we need to push time ahaed</param>
        void PushTimeServerAhead(Identity containerIdent, double secondsToPush);

        ///<summary>Specifies when the time server should start playback</summary>
        ///<param name="containerIdent"> Identity of container controller</param>
        ///<param name="startTime">start time for the playback</param>
        void SetStartTime(Identity containerIdent, System.DateTime startTime);

        ///<summary>Specifies until when the time server should playback.</summary>
        ///<param name="containerIdent"> Identity of container controller</param>
        ///<param name="endTime">end time for the playback</param>
        void SetEndTime(Identity containerIdent, System.DateTime endTime);

        ///<summary>Specifies whether to respect the RunPeriod when searching for data during  playback</summary>
        ///<param name="containerIdent"> Identity of container controller</param>  
        void ApplyRunPeriod(Identity containerIdent, bool doApply);
        #endregion time handling
        #region notify server
        /// <summary>Gets this module notification server</summary>
        INotifyServer MyNotifyServer { get; }
        #endregion notify server
        #region locking
        /// <summary>
        /// The set of locks held by this controller.
        /// </summary>
        LockSet LockSet { get;  }
        #endregion mc: locking
        #region prop: database / registry
        /// <summary>
        /// Lists the property identifiers stored under a path.
        /// </summary>
        ArrayList GetPropertyIdents(string path);

        /// <summary>
        /// The property is passed by ref, so the callee may replace the caller's instance.
        /// </summary>
        void Read(string path, ref IProperties property);

        void Write(string path, IProperties property);

        /// <summary>
        /// containerIdent selects which stored container is read into the ref parameter.
        /// </summary>
        void Read(string path, ref IPropertiesContainer property, string containerIdent);

        /// <summary>
        /// Returns whether the key was deleted.
        /// </summary>
        bool DeleteKey(string rootPath, string keyName);

        void Write(string path, IPropertiesContainer property);

        /// <summary>
        /// Writes the properties and records the change against the user and the module.
        /// </summary>
        void WriteAndLogChanges(string userName, Identity moduleIdent, string path, IPropertiesContainer property);
        #endregion mc: readdatabase
        #region mc: auto load configurations
        ///<summary>
        /// Saves the current config and broadcasts the new config name to all
        /// container controllers.
        /// The CC registers to RM_ConfigChanged and sends MConfigChanged from there. 
        /// The container controller receives MConfigChanged and again the CC does send a message to its container controllers (if any)
        ///</summary>
        void SaveConfig(string configName);

        /// <summary>
        /// Loads the named configuration on this controller only.
        /// </summary>
        void LoadConfig(string configName);

        /// <summary>
        /// Deletes the named configuration.
        /// </summary>
        void DeleteConfig(string configName);

        /// <summary>
        /// Renames the current configuration; only the new name is passed.
        /// </summary>
        void RenameConfig(string newConfigName);

        /// <summary>
        /// Unloads the configuration that is active now.
        /// </summary>
        void UnloadCurrentConfig();

        /// <summary>
        /// Returns the full data record of one station.
        /// </summary>
        StationData GetStationData(int uniqueStationID);

        /// <summary>
        /// Returns the station's current ITRF antenna reference point position.
        /// </summary>
        Vector GetITRFCurrentARP(int uniqueStationID);

        /// <summary>
        /// Returns the station's original position.
        /// </summary>
        Vector GetOriginalPostion(int uniqueStationID);

        /// <summary>
        /// Get type of input ref pos, plusminus offset to its reference ellipsoid.
        /// Used in coordinate component analysis.
        /// </summary>
        /// <param name="uniqueStationId">the requested is it</param>
        /// <returns>offset vector of ITRF to input frame</returns>
        Vector GetOffsetITRFToInput(int uniqueStationId);

        /// <summary>
        /// Height offset from the ground point to the antenna phase centre.
        /// </summary>
        double GetOffsetGroundpointToAPC(int uniqueStationID);

        /// <summary>
        /// Height offset from the ground point to the antenna reference point.
        /// </summary>
        double GetOffsetGroundpointToARP(int uniqueStationID);

        /// <summary>
        /// Offset from the antenna reference point to the phase centre.
        /// </summary>
        double GetOffsetArpToApc(int uniqueStationID);

        /// <summary>
        /// Turns an XYZ vector into local north, east and height at the station.
        /// </summary>
        Vector RotateToLocal(int uniqueStationID, Vector xyz);

        /// <summary>
        /// Also transforms the covariance, which is returned through covneh.
        /// </summary>
        Vector RotateToLocal(int uniqueStationID, Vector xyz, SymmetricMatrix covxyz, out SymmetricMatrix covneh);

        /// <summary>
        /// The inverse of RotateToLocal.
        /// </summary>
        Vector RotateFromLocal(int uniqueStationID, Vector neh);

        /// <summary>
        /// Also transforms the covariance back, which is returned through covxyz.
        /// </summary>
        Vector RotateFromLocal(int uniqueStationID, Vector neh, SymmetricMatrix covneh, out SymmetricMatrix covxyz);

        /// <summary>
        /// Maps a unique station ID to the station ID.
        /// </summary>
        int GetStationId(int uniqueStationId);

        /// <summary>
        /// Returns the antenna type of the station.
        /// </summary>
        int GetAntennaType(int uniqueStationId);

        /// <summary>
        /// Returns the observer of the station.
        /// </summary>
        string GetObserver(int uniqueStationId);

        /// <summary>
        /// Returns the agency of the station.
        /// </summary>
        string GetAgency(int uniqueStationId);

        string GetReceiverFirmwareVersion(int uniqueStationId);

        string GetReceiverSerialNr(int uniqueStationId);

        /// <summary>
        /// Name of the antenna model.
        /// </summary>
        string AntennaModelName
        {
            get;
        }

        /// <summary>
        /// Leap-second count used to convert between GPS time and UTC.
        /// </summary>
        int LeapSeconds
        {
            get;
        }

        /// <summary>
        /// Returns the receiver type of the station.
        /// </summary>
        int GetReceiverType(int uniqueStationId);

        /// <summary>
        /// Receiver IDs are short values, as GetReceiverIDByName returns them.
        /// </summary>
        string GetReceiverNameById(short receiverId);

        /// <summary>
        /// Get the receiver type (RECV_TYPE_*) for a receiver name (case insensitive).
        /// </summary>
        /// <param name="receiverName">Receiver name (case insensitive)</param>
        /// <returns>RECV_TYPE_* constant</returns>
        short GetReceiverIDByName(string receiverName);

        /// <summary>
        /// Returns receiver names filtered by manufacturer and data format.
        /// </summary>
        List<string> GetReceiverNames(string Manufacturer, string dataFormat);

        /// <summary>
        /// Unique IDs of all stations that are known.
        /// </summary>
        int[] StationUniqueIDs
        {
            get;
        }

        /// <summary>
        /// Returns the factor for a bandwidth type.
        /// </summary>
        double BandwidthFactor(int bandWidthType);

        /// <summary>
        /// Returns a clone, so changes to it do not alter the stored product properties.
        /// </summary>
        IProductProperties GetProductPropertiesCloneByName(string propName);

        /// <summary>
        /// defaultValue is returned when no value is stored under the key.
        /// </summary>
        object ReadApp(string keyPath, string keyName, object defaultValue);

        /// <summary>
        /// Stores a value for the application under the key path and name.
        /// </summary>
        void WriteApp(string keyPath, string keyName, object value);

        /// <summary>
        /// Modules that belong to the current configuration.
        /// </summary>
        List<string> ModuleListOfCurrentConfig
        {
            get;
        }
        #endregion auto load configurations

        /// <summary>
        /// The GUI needs the events: In that case we do not receive msg.EventLoggerEntry.
        /// </summary>
        List<TextLogItem> GetEvents(DateTime fromUtc, DateTime toUtc);

        /// <summary>
        /// Find out how many events a hypothetical app's UI can display.
        /// </summary>
        int GetMaxNumEvents();
    }

}
