using System.Collections.Generic;
using System.Xml.Serialization;

using Brimeto.IS.Base;
using Brimeto.IS.GlobalStringTables;

namespace Brimeto.IS.Base
{
    /// <summary>
    /// List of all UI specific settings that are saved in the Registry.
    /// <br/>It is also possible to get the values from config.xml and/or
    /// add more setting via a config.xml file.
    /// </summary>
    public class AppSettingUI
    {
        public static string HelpFileName
        {
            get
            {
                return m_HelpFileName;
            }
            set
            {
                m_HelpFileName = value;
            }
        }

        public static string HelpDelimiter
        {
            get
            {
                return m_String_HelpDelimiter;
            }
        }
        /// <summary>
        /// Separator placed between the help file name and a topic inside it.
        /// </summary>
        private static string m_String_HelpDelimiter = "::/";

        /// <summary>
        /// <b>ONLY valid for MIMIC</b><br/>
        /// Determines if the cartesian coordinate system should be shown.
        /// </summary>
        public static bool IsCartesianSystem
        {
            get
            {
                // The setting is read again on every get, so a change in the store shows up
                // without a restart.
                Properties.IPropertyKey key = Properties.PropertyAdmin.OpenApp("Application Settings");
                // The cached field is the default for the read, so a missing value keeps the last
                // value read, and false before any read.
                m_IsCartesianSystem = key.Read ("CartesianSystem", m_IsCartesianSystem);
                key.Close ();
                return m_IsCartesianSystem;
            }
        }
        private static bool m_IsCartesianSystem;
        private static string m_HelpFileName;

        /// <summary>
        /// Writes the specified setting.
        /// </summary>
        /// <param name="keyName">Name of the key.</param>
        /// <param name="newSetting">if set to <c>true</c> [new setting].</param>
        /// <returns></returns>
        public static bool Write (string keyName, bool newSetting)
        {
            // Opens and closes the key on each call. The result of the store's write is passed
            // back to the caller unchanged.
            Properties.IPropertyKey key = Properties.PropertyAdmin.OpenApp ("Application Settings");
            bool result = key.Write (keyName, newSetting);
            key.Close ();
            return result;
        }
    }
}
