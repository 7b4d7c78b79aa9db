/*
 * Keeps one Config per machine name, loads the set from the "UI" subkey under the watchdog
 * property root and writes it back there. Read builds a Config for each subkey, or creates and
 * stores a single "localhost" Config when there are none. Bulk start, stop, restart, connect and
 * dispose calls are passed on to each Config. ConnectAll subscribes to every Config's
 * StateChanged, so the combined OverallState is recomputed on each change and OverallStateChanged
 * fires only when the value actually differs.
 */
using System.Collections.Generic;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Watchdog;
using Brimeto.IS.Watchdog.Base;

namespace TSA.UI
{
    public class ConfigSet : System.IDisposable
    {
        /// <summary>
        /// Starts as Unknown and is changed only through the private OverallState setter.
        /// </summary>
        OverallState m_State = OverallState.Unknown;
        /// <summary>
        /// Builds a new dictionary on each read, so editing it changes no Config; ApplyMailSettings
        /// is the way to push values back.
        /// </summary>
        public Dictionary<string, MailSettings> MailSettings
        {
            get
            {
                Dictionary<string, MailSettings> mailSettings = new Dictionary<string, MailSettings>();
                foreach (string machine in m_ConfigSet.Keys)
                {
                    mailSettings.Add(machine, m_ConfigSet[machine].MailSettings);
                }
                return mailSettings;
            }
        }
        /// <summary>
        /// Returns each machine's Watchdog as its IMailSender, keyed by machine name.
        /// </summary>
        public Dictionary<string, IMailSender> MailSender
        {
            get
            {
                Dictionary<string, IMailSender> mailSender = new Dictionary<string, IMailSender>();
                foreach (string machine in m_ConfigSet.Keys)
                {
                    mailSender.Add(machine, m_ConfigSet[machine].Watchdog);
                }
                return mailSender;
            }
        }
        public List<string> Machines
        {
            get
            {
                return new List<string>(m_ConfigSet.Keys);
            }
        }
        private Dictionary<string, Config> m_ConfigSet = new Dictionary<string, Config>();

        /// <summary>
        /// An unknown machine name throws KeyNotFoundException from the dictionary.
        /// </summary>
        public Config this[string machine]
        {
            get
            {
                return m_ConfigSet[machine];
            }
        }

        public static ConfigSet Read()
        {
            ConfigSet configSet = new ConfigSet();
            IPropertyKey watchdog = WatchdogProperties.WatchdogRootKey;
            IPropertyKey ui = watchdog.Open("UI");
            string[] machineNames = ui.GetSubKeyNames();
            Config config;
            foreach (string machine in machineNames)
            {
                config = Config.Create
                (
                    machine,
                    MainForm.TSAServicePort,
                    MainForm.TSAServiceUri,
                    MainForm.RemoteMessageReceiver,
                    MainForm.RemoteMessageReceiverUri
                );
                configSet.Add(config);
            }
            // With no stored machines, the set always gets one localhost Config. It is built with
            // the constructor rather than Config.Create and is written under a "localhost" subkey.
            if (machineNames.Length == 0)
            {
                config = new Config
                (
                    "localhost",
                    MainForm.TSAServicePort,
                    MainForm.TSAServiceUri,
                    MainForm.RemoteMessageReceiver,
                    MainForm.RemoteMessageReceiverUri
                );
                IPropertyKey key = ui.Open("localhost");
                config.Write(key);
                key.Close();
                configSet.Add(config);
            }
            // Keys are closed in the reverse order they were opened.
            ui.Close();
            watchdog.Close();
            return configSet;
        }

        public void Add(Config c)
        {
            // A machine name that is already present makes Dictionary.Add throw ArgumentException
            // before ConfigAdded is raised.
            m_ConfigSet.Add(c.MachineName, c);
            if (ConfigAdded != null)
            {
                ConfigAdded(c.MachineName, new System.EventArgs());
            }
        }

        public void Remove(string machineName)
        {
            // Dictionary.Remove ignores a missing name, but ConfigRemoved is still raised with
            // that name as sender.
            m_ConfigSet.Remove(machineName);
            if (ConfigRemoved != null)
            {
                ConfigRemoved(machineName, new System.EventArgs());
            }
        }

        /// <summary>
        /// Writes each current Config into the subkey named after its machine.
        /// </summary>
        public void Write()
        {
            IPropertyKey watchdog = WatchdogProperties.WatchdogRootKey;
            IPropertyKey ui = watchdog.Open("UI");
            IPropertyKey key;
            foreach (KeyValuePair<string, Config> kvp in m_ConfigSet)
            {
                key = ui.Open(kvp.Key);
                kvp.Value.Write(key);
                key.Close();
            }
            ui.Close();
            watchdog.Close();
        }

        public void RestartAll()
        {
            foreach (Config config in m_ConfigSet.Values)
            {
                config.RestartAll();
            }
        }

        public void StartAll()
        {
            foreach (Config config in m_ConfigSet.Values)
            {
                config.StartAll();
            }
        }

        public void StopAll()
        {
            foreach (Config config in m_ConfigSet.Values)
            {
                config.StopAll();
            }
        }

        /// <summary>
        /// The handler is attached after Connect, and the state is computed once at the end so
        /// OverallState is correct even if no Config raises an event.
        /// </summary>
        public void ConnectAll()
        {
            foreach (Config config in m_ConfigSet.Values)
            {
                config.Connect();
                config.StateChanged += Config_StateChanged;
            }
            OverallState = CalcOverallState();
        }

        void Config_StateChanged(object sender, StateEventArgs e)
        {
            OverallState = CalcOverallState();
        }

        /// <summary>
        /// ORs every Config state into Unknown as the starting value, then lowers any combined
        /// value above 1 by one. For example, a combined 3 becomes 2, while 1 stays 1. An empty set
        /// returns Unknown.
        /// </summary>
        OverallState CalcOverallState()
        {
            OverallState result = OverallState.Unknown;
            foreach (Config config in m_ConfigSet.Values)
            {
                result |= config.State;
            }
            if ((int)result > 1)
            {
                result -= 1;
            }
            return result;
        }

        public void DisconnectAll()
        {
            foreach (Config config in m_ConfigSet.Values)
            {
                config.Disconnect();
            }
        }

        public OverallState OverallState
        {
            get
            {
                return m_State;
            }
            // Raises OverallStateChanged with a null sender only when the value differs from the
            // current state.
            private set
            {
                if (m_State != value)
                {
                    m_State = value;
                    if (OverallStateChanged != null)
                    {
                        OverallStateChanged(null, new StateEventArgs(value));
                    }
                }
            }
        }

        public event System.EventHandler<StateEventArgs> OverallStateChanged;
        public event System.EventHandler<System.EventArgs> ConfigAdded;
        public event System.EventHandler<System.EventArgs> ConfigRemoved;

        /// <summary>
        /// A machine missing from the set throws KeyNotFoundException, and entries handled before
        /// it stay applied.
        /// </summary>
        public void ApplyMailSettings(Dictionary<string, MailSettings> mailsettings)
        {
            foreach (KeyValuePair<string, MailSettings> kvp in mailsettings)
            {
                m_ConfigSet[kvp.Key].MailSettings = kvp.Value;
            }
        }

        /// <summary>
        /// Disposes each Config but leaves them in the dictionary.
        /// </summary>
        public void Dispose()
        {
            foreach (Config config in m_ConfigSet.Values)
            {
                config.Dispose();
            }
        }

        /// <summary>
        /// Lets foreach iterate the Configs through the enumerator pattern. Calling Add or Remove
        /// during that loop makes the dictionary enumerator throw InvalidOperationException.
        /// </summary>
        public IEnumerator<Config> GetEnumerator()
        {
            return m_ConfigSet.Values.GetEnumerator();
        }
    }
}
