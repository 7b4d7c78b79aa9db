/*
 * Configuration of a watched service, adding a startup type and display name to the shared
 * watched-object properties. Clone goes through the copy constructor, which copies both fields and
 * hands the source to the base constructor. Equality requires base equality, the same type and the
 * same startup type. The hash code stays the base one, and DisplayName plays no part in either
 * equality or hashing.
 */
using System;
using Microsoft.Win32;

namespace Brimeto.IS.Watchdog
{
    #region ServiceProperties class

    [Serializable]
    public class ServiceProperties
        : WDObjectProperties, IWDObjectProperties
    {
        private StartupType m_StartupType;
        private string m_DisplayName;

        #region Constructors

        /// <summary>
        /// DisplayName starts null here and is set only through its property.
        /// </summary>
        public ServiceProperties(string serviceName, StartupType startupType)
                : base(serviceName)
        {
            m_StartupType = startupType;
        }   //  Method

        public ServiceProperties(ServiceProperties other)
                : base(other)
        {
            m_StartupType = other.m_StartupType;
            m_DisplayName = other.m_DisplayName;
        }

        #endregion  //  Constructors

        #region Properties

        public string DisplayName
        {
            get { return m_DisplayName; }
            set { m_DisplayName = value; }
        }

        public StartupType StartType
        {
            get { return m_StartupType; }
            set { m_StartupType = value; }
        }   //  Property

        /// <summary>
        /// Services always report that they can be auto-restarted.
        /// </summary>
        public override bool CanAutoRestart
        {
            get { return true; }
        }   //  Property

        #endregion  //  Properties

        #region Methods

        public override IWDObjectProperties Clone()
        {
            return new ServiceProperties(this);
        }   //  Method

        public override bool Equals(object o)
        {
            return base.Equals(o)
                && o is ServiceProperties
                && m_StartupType == ((ServiceProperties)o).m_StartupType;
        }   //  Method

        /// <summary>
        /// Reusing the base hash keeps it consistent with Equals, since any two objects equal here
        /// are also equal under base.Equals.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion  //  Methods
    }   //  ServiceProperties class

    #endregion  //  ServiceProperties
}   //  Brimeto.IS.Watchdog namespace
