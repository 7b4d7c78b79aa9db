using System;
using System.Diagnostics;
using Brimeto.IS.Base.Properties;

namespace Brimeto.IS.Watchdog
{
    #region ProcessProperties class

    /// <summary>
    /// A watched application, identified by file name and arguments together. Keeps the two
    /// strings rather than a ProcessStartInfo, which is not serializable.
    /// </summary>
    [Serializable]
    public class ProcessProperties
        : WDObjectProperties, IWDObjectProperties
    {
        private string m_FileName;
        private string m_Arguments;

        #region Constructors

        public ProcessProperties(string fileName, string arguments)
                : base(fileName + " " + arguments)
        {
            m_FileName = fileName;
            m_Arguments = arguments;
        }

        public ProcessProperties(ProcessProperties other)
                : base(other)
        {
            m_FileName = other.m_FileName;
            m_Arguments = other.m_Arguments;
        }

        #endregion  //  Constructors

        #region Properties

        public ProcessStartInfo StartInfo
        {
            get { return new ProcessStartInfo(m_FileName, m_Arguments); }
        }

        /// <summary>
        /// Applications are never restarted by the watchdog.
        /// </summary>
        public override bool CanAutoRestart
        {
            get { return false; }
        }

        #endregion  //  Properties

        #region Methods

        public override IWDObjectProperties Clone()
        {
            return new ProcessProperties(this);
        }

        /// <summary>
        /// Builds the properties stored in the sub key subKeyName of processesKey.
        /// </summary>
        public static ProcessProperties Read(IPropertyKey processesKey, string subKeyName)
        {
            IPropertyKey key = processesKey.Open(subKeyName);
            string fileName = (string)key.Read("FileName", String.Empty);
            string arguments = (string)key.Read("Arguments", String.Empty);
            key.Close();

            ProcessProperties props = new ProcessProperties(fileName, arguments);
            props.Read(processesKey);
            return props;
        }

        public override void Write(IPropertyKey parent)
        {
            base.Write(parent);
            IPropertyKey key = parent.Open(SubKeyName);
            key.Write("FileName", m_FileName);
            key.Write("Arguments", m_Arguments);
            key.Close();
        }

        #endregion  //  Methods
    }   //  ProcessProperties class

    #endregion  //  ProcessProperties
}   //  Brimeto.IS.Watchdog namespace
