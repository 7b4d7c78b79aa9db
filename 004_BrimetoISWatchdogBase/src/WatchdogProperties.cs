using System;
using System.Collections.Generic;
using Brimeto.IS.Base.Properties;

namespace Brimeto.IS.Watchdog.Base
{
	/// <remarks>
	/// Configuration properties for Watchdog with default values.<para></para>
	/// Configuration is identified by its name and stored in a sub key of the Watchdog root key named after the configuration.
	/// <para></para>
	/// Values are read with Read() and stored with Write().
	/// </remarks>
	[Serializable]
	public class WatchdogProperties
	{

		public const string WatchdogServiceName = "TTSA";
		public const string WatchdogServiceDisplayName = "Brimeto Service Administrator";

		private bool m_Modified = false;

		private bool m_DefaultValue_AutoRestart = false;

		#region Properties

		/// <summary>
		/// Each access builds a new "Default" instance and reads it from the registry, so callers
		/// get a fresh copy and every call also writes the values back through Read().
		/// </summary>
		public static WatchdogProperties DefaultProperties
		{
			get
			{
				WatchdogProperties props = new WatchdogProperties("Default");
				props.Read();
				return props;
			}
		}

		/// <summary>
		/// Gets the root support key that is used from all services and applications to monitor.
		/// </summary>
		/// <value>The root support key.</value>
		static public IPropertyKey WatchdogRootKey
		{
			get { return PropertyAdmin.OpenTDE("Watchdog"); }
		}

		/// <summary>
		/// Gets the main key for services that are monitored by watchdog
		/// </summary>
		/// <value>The services key.</value>
		static public IPropertyKey ServicesKey
		{
			get
			{
				string keyPath = "Watchdog";
				keyPath += PropertyAdmin.KeySeparator;
				keyPath += "Services";
				return PropertyAdmin.OpenTDE(keyPath);
			}
		}

		/// <summary>
		/// Gets the main key for applications that are monitored by watchdog
		/// </summary>
		/// <value>The services key.</value>
		static public IPropertyKey ProcessesKey
		{
			get
			{
				string keyPath = "Watchdog";
				keyPath += PropertyAdmin.KeySeparator;
				keyPath += "Processes";
				return PropertyAdmin.OpenTDE(keyPath);
			}
		}

		#endregion

		#region Configuration

		/// <summary>
		/// Name of watchdog properties configuration.<para></para>
		/// Every Watchdog main service can have its own configuration.
		/// </summary>
		private string m_Config = "Default";

		/// <summary>
		/// Create WatchdogProperties object with configuration name. Values are not initialized. Call Read() to read values from registry!
		/// </summary>
		/// <param name="config">Name of configuration</param>
		public WatchdogProperties(string config)
		{
			// A null or empty name is rejected because the name becomes the sub key opened under
			// the Watchdog root in Read() and Write().
			if (string.IsNullOrEmpty(config))
				throw new ArgumentException("Cannot create WatchdogProperties with empty configuration name.");
			m_Config = config;
		}

		public string Config
		{
			get { return m_Config; }
		}

		///<summary>	
		/// Indicates if properties (values) have been modified.
		/// Setting property values will automatically set this property.
		/// You can set this property when using your own property admin (e.g. no registry access).
		///</summary>	
		public bool Modified
		{
			get { return m_Modified; }
			set { m_Modified = value; }
		}


		#endregion

		///<summary>	
		/// Gets or set the update rate in seconds for a service that is monitored and running.<para></para> 
		/// (Applicable if running in "Service Monitoring mode")
		///</summary>	
		public ushort UpdateRateSeconds_ServiceRunning
		{
			get { return m_UpdateRateSeconds_ServiceRunning; }
			set
			{
				if (m_UpdateRateSeconds_ServiceRunning != value)
				{
					m_UpdateRateSeconds_ServiceRunning = value;
					m_Modified = true;
				}
			}
		}
		/// <summary>
		/// Every setter compares before assigning, so setting a property to its current value
		/// leaves Modified unchanged.
		/// </summary>
		ushort m_UpdateRateSeconds_ServiceRunning = 1;

		///<summary>	
		/// Gets or set the update rate in seconds for an application that is monitored and running.<para></para> 
		/// (Applicable if running in "Processs Monitoring mode")
		///</summary>	
		public ushort UpdateRateSeconds_ProcessRunning
		{
			get { return m_UpdateRateSeconds_ProcessRunning; }
			set
			{
				if (m_UpdateRateSeconds_ProcessRunning != value)
				{
					m_UpdateRateSeconds_ProcessRunning = value;
					m_Modified = true;
				}
			}
		}
		ushort m_UpdateRateSeconds_ProcessRunning = 1;

		///<summary>	
		/// List of Brimeto prefixes for the Brimeto Service scanner
		///</summary>	
		public string[] BrimetoServicePrefixes
		{
			get { return m_BrimetoServicePrefixes; }
			set { m_BrimetoServicePrefixes = value; }
		}
		/// <summary>
		/// These built-in prefixes are the base list; Read() only adds or removes names flagged in
		/// the registry, so a built-in entry disappears only when its value is stored as false.
		/// </summary>
		string[] m_BrimetoServicePrefixes = new string[] { "Pridara", "Brimeto", "TIM", "TNC", "TDM", "T4D" };


		///<summary>	
		/// Gets or set the update rate in seconds for scanning Windows for services that are not monitored.<para></para>
		/// This property is in effect the wait time between scanning the Windows service list for services that are available but not monitored.
		///</summary>	
		public ushort UpdateRateSeconds_ScanServices
		{
			get { return m_UpdateRateSeconds_ScanServices; }
			set
			{
				if (m_UpdateRateSeconds_ScanServices != value)
				{
					m_UpdateRateSeconds_ScanServices = value;
					m_Modified = true;
				}
			}
		}
		ushort m_UpdateRateSeconds_ScanServices = 60;

		///<summary>	
		/// Gets or sets the default value for AutoRestart enabled/disabled for newly discovered services.
		///</summary>	
		public bool DefaultValue_AutoRestart
		{
			get { return m_DefaultValue_AutoRestart; }
			set
			{
				if (m_DefaultValue_AutoRestart != value)
				{
					m_DefaultValue_AutoRestart = value;
					m_Modified = true;
				}
			}
		}

		///<summary>	
		/// Gets or set the timeout in seconds to await stopping/starting and Watchdog restarts a monitored service.
		///</summary>	
		public ushort TimeoutSeconds_Restart
		{
			get { return m_TimeoutSeconds_Restart; }
			set
			{
				if (m_TimeoutSeconds_Restart != value)
				{
					m_TimeoutSeconds_Restart = value;
					m_Modified = true;
				}
			}
		}
		ushort m_TimeoutSeconds_Restart = 30;

		///<summary>	
		/// Gets or set the timeout in seconds to await responding to CloseMainWindow() and killing a monitored service
		///</summary>	
		public ushort TimeoutSeconds_KillProcess
		{
			get { return m_TimeoutSeconds_KillProcess; }
			set
			{
				if (m_TimeoutSeconds_KillProcess != value)
				{
					m_TimeoutSeconds_KillProcess = value;
					m_Modified = true;
				}
			}
		}
		ushort m_TimeoutSeconds_KillProcess = 20;

		///<summary>	
		/// Gets or set the timeout in seconds to await stopping a service.
		///</summary>	
		public ushort TimeoutSeconds_StopService
		{
			get { return m_TimeoutSeconds_StopService; }
			set
			{
				if (m_TimeoutSeconds_StopService != value)
				{
					m_TimeoutSeconds_StopService = value;
					m_Modified = true;
				}
			}
		}
		ushort m_TimeoutSeconds_StopService = 30;

		///<summary>	
		/// Gets or set the update rate in seconds to check the Health status of a service.
		///</summary>	
		public ushort UpdateRateSeconds_HealthConnect
		{
			get { return m_UpdateRateSeconds_HealthConnect; }
			set
			{
				if (m_UpdateRateSeconds_HealthConnect != value)
				{
					m_UpdateRateSeconds_HealthConnect = value;
					m_Modified = true;
				}
			}
		}
		ushort m_UpdateRateSeconds_HealthConnect = 1;

		///<summary>	
		/// Gets or set the update rate in seconds to check if the services UI is reachable.
		///</summary>	
		public ushort UpdateRateSeconds_ReconnectUi
		{
			get { return m_UpdateRateSeconds_ReconnectUi; }
			set
			{
				if (m_UpdateRateSeconds_ReconnectUi != value)
				{
					m_UpdateRateSeconds_ReconnectUi = value;
					m_Modified = true;
				}
			}
		}
		ushort m_UpdateRateSeconds_ReconnectUi = 2;

		///<summary>	
		/// Gets or set the update rate in seconds to poll the monitored process for responsiveness.
		///</summary>	
		public ushort UpdateRateSeconds_PollResponsiveness
		{
			get { return m_UpdateRateSeconds_PollResponsiveness; }
			set
			{
				if (m_UpdateRateSeconds_PollResponsiveness != value)
				{
					m_UpdateRateSeconds_PollResponsiveness = value;
					m_Modified = true;
				}
			}
		}
		ushort m_UpdateRateSeconds_PollResponsiveness = 30;

		///<summary>	
		/// Gets or set the threshold count of failed consecutive TimeoutSeconds_PollResponsiveness polls
		/// </summary>	
		public ushort FailThreshold_ConsecutivePolls
		{
			get { return m_FailThreshold_ConsecutivePolls; }
			set
			{
				if (m_FailThreshold_ConsecutivePolls != value)
				{
					m_FailThreshold_ConsecutivePolls = value;
					m_Modified = true;
				}
			}
		}
		ushort m_FailThreshold_ConsecutivePolls = 6;

		///<summary>	
		/// Gets or set the timeout in seconds to poll the monitored process for responsiveness.
		/// Applicable if running in "Service Monitoring mode".
		///</summary>	
		public ushort TimeoutSeconds_PollResponsiveness
		{
			get { return m_TimeoutSeconds_PollResponsiveness; }
			set
			{
				if (m_TimeoutSeconds_PollResponsiveness != value)
				{
					m_TimeoutSeconds_PollResponsiveness = value;
					m_Modified = true;
				}
			}
		}
		ushort m_TimeoutSeconds_PollResponsiveness = 3;







		/// Read
		///<summary>	
		/// Reads properties from PropertyKeyBrimeto.
		///</summary>	
		public void Read()
		{
			// Each field's current value is passed as the default to key.Read, so a missing
			// registry value keeps the field default or the value set before Read() was called.
			IPropertyKey root = WatchdogRootKey;
			IPropertyKey key = root.Open(m_Config);

			// Values are stored as strings and parsed as ushort; a non-numeric or out-of-range
			// entry (for example "70000" or "-1") makes ushort.Parse throw and stops Read() part
			// way, leaving the later fields unread.
			m_UpdateRateSeconds_ProcessRunning = ushort.Parse((string)key.Read("UpdateRateSeconds_ProcessRunning", m_UpdateRateSeconds_ProcessRunning.ToString()));
			m_UpdateRateSeconds_ServiceRunning = ushort.Parse((string)key.Read("UpdateRateSeconds_ServiceRunning", m_UpdateRateSeconds_ServiceRunning.ToString()));
			m_UpdateRateSeconds_ScanServices = ushort.Parse((string)key.Read("UpdateRateSeconds_ScanServices", m_UpdateRateSeconds_ScanServices.ToString()));
			// Prefixes live in a sibling key of the configuration key, so all configurations share
			// a single prefix list.
			IPropertyKey BrimetoServicePrefixesKey = root.Open("BrimetoServicePrefixes");
			string[] BrimetoServicePrefixNames = BrimetoServicePrefixesKey.GetValueNames();
			// With no values under the prefix key the current list is kept unchanged.
			if (BrimetoServicePrefixNames.Length > 0)
			{
				List<string> BrimetoServicePrefixesTemp = new List<string>(m_BrimetoServicePrefixes);
				foreach (string TSPName in BrimetoServicePrefixNames)
				{
					// A value of true adds the prefix if it is absent; false removes it.
					// Duplicates are never added.
					if (BrimetoServicePrefixesKey.Read(TSPName, true))
					{
						if (!BrimetoServicePrefixesTemp.Contains(TSPName))
							BrimetoServicePrefixesTemp.Add(TSPName);
					}
					else if (BrimetoServicePrefixesTemp.Contains(TSPName))
						BrimetoServicePrefixesTemp.Remove(TSPName);
				}
				m_BrimetoServicePrefixes = BrimetoServicePrefixesTemp.ToArray();
			}
			BrimetoServicePrefixesKey.Close();
			m_DefaultValue_AutoRestart = key.Read("DefaultValue_AutoRestart", m_DefaultValue_AutoRestart);
			m_TimeoutSeconds_KillProcess = ushort.Parse((string)key.Read("TimeoutSeconds_KillProcess", m_TimeoutSeconds_KillProcess.ToString()));
			m_TimeoutSeconds_StopService = ushort.Parse((string)key.Read("TimeoutSeconds_StopService", m_TimeoutSeconds_StopService.ToString()));
			m_UpdateRateSeconds_HealthConnect = ushort.Parse((string)key.Read("UpdateRateSeconds_HealthConnect", m_UpdateRateSeconds_HealthConnect.ToString()));
			m_TimeoutSeconds_Restart = ushort.Parse((string)key.Read("TimeoutSeconds_Restart", m_TimeoutSeconds_Restart.ToString()));
			m_UpdateRateSeconds_ReconnectUi = ushort.Parse((string)key.Read("UpdateRateSeconds_ReconnectUi", m_UpdateRateSeconds_ReconnectUi.ToString()));
			m_UpdateRateSeconds_PollResponsiveness = ushort.Parse((string)key.Read("UpdateRateSeconds_PollResponsiveness", m_UpdateRateSeconds_PollResponsiveness.ToString()));
			m_FailThreshold_ConsecutivePolls = ushort.Parse((string)key.Read("FailThreshold_ConsecutivePolls", m_FailThreshold_ConsecutivePolls.ToString()));
			m_TimeoutSeconds_PollResponsiveness = ushort.Parse((string)key.Read("TimeoutSeconds_PollResponsiveness", m_TimeoutSeconds_PollResponsiveness.ToString()));

			key.Close();
			root.Close();
			// Modified is cleared before Write() so the freshly read values are treated as
			// unchanged; Write() then stores any defaults that were missing, which makes the
			// registry complete after the first Read().
			m_Modified = false;
			Write();
		}

		/// Write
		///<summary>	
		/// Writes properties to PropertyKeyBrimeto.
		///</summary>	
		public void Write()
		{
			IPropertyKey root = WatchdogRootKey;
			IPropertyKey key = root.Open(m_Config);

			key.Write("UpdateRateSeconds_ProcessRunning", m_UpdateRateSeconds_ProcessRunning.ToString());
			key.Write("UpdateRateSeconds_ServiceRunning", m_UpdateRateSeconds_ServiceRunning.ToString());
			key.Write("UpdateRateSeconds_ScanServices", m_UpdateRateSeconds_ScanServices.ToString());
			// Existing prefix values stored as true are deleted before the current list is written, so a
			// prefix removed from the array also disappears from the registry; entries stored as false
			// are kept so disabled prefixes stay disabled, and every written entry is stored as true.
			IPropertyKey BrimetoServicePrefixesKey = root.Open("BrimetoServicePrefixes");
			foreach (string TSPName in BrimetoServicePrefixesKey.GetValueNames())
				if (BrimetoServicePrefixesKey.Read(TSPName, true))
					BrimetoServicePrefixesKey.DeleteValue(TSPName);
			foreach (string TSPName in m_BrimetoServicePrefixes)
				BrimetoServicePrefixesKey.Write(TSPName, true);
			BrimetoServicePrefixesKey.Close();
			key.Write("DefaultValue_AutoRestart", m_DefaultValue_AutoRestart);
			key.Write("TimeoutSeconds_KillProcess", m_TimeoutSeconds_KillProcess.ToString());
			key.Write("TimeoutSeconds_StopService", m_TimeoutSeconds_StopService.ToString());
			key.Write("UpdateRateSeconds_HealthConnect", m_UpdateRateSeconds_HealthConnect.ToString());
			key.Write("TimeoutSeconds_Restart", m_TimeoutSeconds_Restart.ToString());
			key.Write("UpdateRateSeconds_ReconnectUi", m_UpdateRateSeconds_ReconnectUi.ToString());
			key.Write("UpdateRateSeconds_PollResponsiveness", m_UpdateRateSeconds_PollResponsiveness.ToString());
			key.Write("FailThreshold_ConsecutivePolls", m_FailThreshold_ConsecutivePolls.ToString());
			key.Write("TimeoutSeconds_PollResponsiveness", m_TimeoutSeconds_PollResponsiveness.ToString());

			key.Close();
			root.Close();
			m_Modified = false;
		}

	}


}
