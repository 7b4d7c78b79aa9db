using System;
using System.Reflection;
using System.Diagnostics;

namespace Brimeto.IS.Base
{
    /// <summary>
    /// Used to store versionnumber.
    /// </summary>
    [Serializable]
    public class VersionManager
    {
        #region Member variables
        /// <summary>Major version number.</summary>
        private int m_MajorVersion = 11;
        /// <summary>Minor version number.</summary>
        private int m_MinorVersion = 1; 
	    /// <summary> Build number</summary>
	    private int m_BuildNumber = 3000 ;  
	    /// <summary> Software Revision Number</summary>
	    private int m_Revision = 1;   
	    /// <summary> Interface revision number.</summary>
	    private int m_InterfaceNumber = 1011 ;
	    /// <summary> String that is base for TeamBuild string.</summary>
	    private string m_TeamBuild = "Development Build";
        #endregion 

		/// <summary>
		/// Copy constructor.
		/// </summary>
		/// <param name="vers"></param>
        public VersionManager( VersionManager vers)
        {
            m_MajorVersion = vers.m_MajorVersion;
            m_MinorVersion = vers.m_MinorVersion;
            m_BuildNumber = vers.m_BuildNumber;
            m_Revision = vers.m_Revision;
            m_TeamBuild = vers.m_TeamBuild;
        }


        /// <summary>
        /// Constructor
        /// </summary>
        public VersionManager()
        {
            // GetEntryAssembly gives the host executable, so the version is that of the running
            // program rather than this library.
            System.Reflection.Assembly _Assembly =  System.Reflection.Assembly.GetEntryAssembly();
            System.Version _Version = _Assembly.GetName().Version;
            m_MajorVersion = _Version.Major;
            m_MinorVersion = _Version.Minor;
            m_BuildNumber = _Version.Build;
            m_Revision = _Version.Revision;

            FileVersionInfo _VersionInfo = FileVersionInfo.GetVersionInfo(_Assembly.Location);
            // Comments of one character or less keep the default TeamBuild text.
            if (_VersionInfo.Comments.Length > 1)
            {
                m_TeamBuild = _VersionInfo.Comments;
            }
        }

        /// <summary>
        /// Returns major + minor in professional strings.
        /// </summary>
        public string VersionNumber
        {
            get
            {
                return m_MajorVersion.ToString() + "." + m_MinorVersion.ToString();
            }
        }

        /// <summary>
        /// Returns revision in string format.
        /// </summary>
        public string Revision
        {
            get
            {
                return string.Format("{0}",m_Revision);
            }
        }
        /// <summary>
        /// Returns build number in string format.
        /// </summary>
        public string BuildNumber
        {
            get
            {
                return string.Format("{0}",m_BuildNumber);
            }
        }

        /// <summary>
        /// Returns interface number in string format.
        /// </summary>
        public string InterfaceNumber
        {
            get
            {
                return string.Format("{0}", m_InterfaceNumber);

            }
        }

        /// <summary>
        /// TeamBuild string in string format.
        /// </summary>
        public string TeamBuild
        {
            get
            {
                return m_TeamBuild;
            }
        }
    }
}
