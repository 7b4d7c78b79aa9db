using System;
using Microsoft.Win32;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Properties;

namespace Brimeto.IS.Watchdog
{
    #region WDObjectProperties class

    /// <summary>
    /// Settings common to a watched service or application, stored in a sub key of the
    /// Services or Processes key. Serializable so copies can be passed across process boundaries.
    /// </summary>
    [Serializable]
    public abstract class WDObjectProperties : IWDObjectProperties
    {
        private string m_Identifier;
        private bool m_Enabled;
        private bool m_AutoRestart;
        /// <summary>
        /// Remoting URI of the monitored object; null until ReadUriFromRegistry finds one.
        /// </summary>
        private string m_Uri;

        #region Constructors

        protected WDObjectProperties(string identifier)
        {
            m_Identifier = identifier;
        }

        /// <summary>
        /// Copy constructor backing Clone in the derived classes.
        /// </summary>
        protected WDObjectProperties(WDObjectProperties other)
        {
            m_Identifier = other.m_Identifier;
            m_Enabled = other.m_Enabled;
            m_AutoRestart = other.m_AutoRestart;
            m_Uri = other.m_Uri;
        }

        #endregion  //  Constructors

        #region Properties

        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool AutoRestart
        {
            get { return m_AutoRestart; }
            set { m_AutoRestart = value; }
        }

        public abstract bool CanAutoRestart { get; }

        public string Identifier
        {
            get { return m_Identifier; }
        }

        public string Uri
        {
            get { return m_Uri; }
        }

        /// <summary>
        /// A registry key name cannot hold '\' (nor, in Mono's file backed registry, '/'), so
        /// both are replaced; Write, Delete and the names GetSubKeyNames returns all use this.
        /// </summary>
        protected string SubKeyName
        {
            get { return m_Identifier.Replace('\\', '|').Replace('/', '|'); }
        }

        #endregion  //  Properties

        #region Methods

        public abstract IWDObjectProperties Clone();

        /// <summary>
        /// Reads the URI the monitored object published under the runtime URI key, in the value
        /// named by Identifier; Uri is null when there is none.
        /// </summary>
        public void ReadUriFromRegistry()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(AppSettingTDE.UriRuntimeStorageKey))
            {
                m_Uri = key == null ? null : key.GetValue(m_Identifier) as string;
            }
        }

        /// <summary>
        /// Reads Enabled and AutoRestart from the item's sub key of parent; a missing value keeps
        /// the current one.
        /// </summary>
        public virtual void Read(IPropertyKey parent)
        {
            IPropertyKey key = parent.Open(SubKeyName);
            m_Enabled = key.Read("Enabled", m_Enabled);
            m_AutoRestart = key.Read("AutoRestart", m_AutoRestart);
            key.Close();
        }

        public virtual void Write(IPropertyKey parent)
        {
            IPropertyKey key = parent.Open(SubKeyName);
            key.Write("Enabled", m_Enabled);
            key.Write("AutoRestart", m_AutoRestart);
            key.Close();
        }

        public void Delete(IPropertyKey parent)
        {
            parent.Delete(SubKeyName);
        }

        public override bool Equals(object o)
        {
            WDObjectProperties other = o as WDObjectProperties;
            return other != null
                && m_Identifier == other.m_Identifier
                && m_Enabled == other.m_Enabled
                && m_AutoRestart == other.m_AutoRestart;
        }

        public override int GetHashCode()
        {
            return m_Identifier == null ? 0 : m_Identifier.GetHashCode();
        }

        #endregion  //  Methods
    }   //  WDObjectProperties class

    #endregion  //  WDObjectProperties
}   //  Brimeto.IS.Watchdog namespace
