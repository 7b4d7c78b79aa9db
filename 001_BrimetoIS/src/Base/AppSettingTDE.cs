using Brimeto.IS.Base;
using System.Xml.Serialization;

namespace Brimeto.IS.Base
{
    /// <summary>
    /// AppSettings specific to TDE.
    /// </summary>
    public class AppSettingTDE
    {
        public static string UriRuntimeStorageKey
        {
            get
            {
                return m_UriRuntimeStorageKey;
            }
        }

        /// <summary>
        /// defines if the application should beep on incoming Messages.
        /// </summary>
        public static bool Beep
        {
            get
            {
                return m_Beep;
            }
            set
            {
                m_Beep = value;
            }
        }

        /// <summary>
        /// defines if PingMessages should be shown.
        /// </summary>
        public static bool ShowPingMessages
        {
            get
            {
                return m_ShowPingMessages;
            }
            set
            {
                m_ShowPingMessages = value;
            }
        }

        /// <summary>
        /// Defines if a MessageBox will be opened, when an exception occurs at a critical point in TDE.
        /// If <see cref="IsService"/> is true, this setting is ignored.
        /// </summary>
        public static bool ShowExceptionMsgBox
        {
            get
            {
                //make sure, that we never show an exception-msg-box when we run as a windows-service.
                if (IsService) return false;

                //otherwise follow user settings
                return m_ShowExceptionMsgBox;
            }
            set
            {
                m_ShowExceptionMsgBox = value;
            }
        }

        public static bool IsService
        {
            get
            {
                return m_IsService;
            }
            set
            {
                m_IsService = value;
            }
        }

        public static int MaxMessageQueueLength
        {
            get
            {
                return m_MaxMessageQueueLength;
            }
        }

        public static int MaxAgeMessageHours
        {
            get
            {
                return m_MaxAgeMessageHours;
            }
        }

        public static int DeletePercentage
        {
            get
            {
                return m_DeletePercentage;
            }
        }

        private static bool m_Beep;
        private static bool m_ShowPingMessages;
        private static bool m_ShowExceptionMsgBox;
        private static int m_MaxMessageQueueLength;
        private static int m_MaxAgeMessageHours;
        private static int m_DeletePercentage;
        private static bool m_IsService;

        private static readonly string m_UriRuntimeStorageKey;
        
        /// <summary>
        /// load all the keys and write them all at least once to make sure they all exist in the registry
        /// with there default settings.
        /// </summary>
        static AppSettingTDE ()
        {
            // Default key built from the TDE root; it is replaced by the stored
            // "UriRuntimeStorage" value below if one exists.
            m_UriRuntimeStorageKey = Brimeto.IS.Base.Properties.PropertyAdmin.TDERoot + Brimeto.IS.Base.Properties.PropertyAdmin.KeySeparator + "Running Services";
            Brimeto.IS.Base.Properties.IPropertyKey key = Properties.PropertyAdmin.OpenTDE ("Application Settings");
            // Each value is read with a default and written back at once, so after the first run
            // every key exists in the store, holding its default.
            m_Beep = key.Read ("Beep", false);
            key.Write ("Beep", m_Beep);
            m_ShowPingMessages = key.Read ("ShowPingMessages", true);
            key.Write ("ShowPingMessages", m_ShowPingMessages);
            m_ShowExceptionMsgBox = key.Read ("ShowExceptionMsgBox", true);
            key.Write ("ShowExceptionMsgBox", m_ShowExceptionMsgBox);
            m_UriRuntimeStorageKey = (string)key.Read ("UriRuntimeStorage", m_UriRuntimeStorageKey);
            key.Write ("UriRuntimeStorage", m_UriRuntimeStorageKey);

            // Stored message-queue limits: 5000 messages, 24 hours, and a delete share of 20
            // percent.
            m_MaxMessageQueueLength = (int)key.Read ("NcMaxMsgQueueLength", 5000);
            key.Write ("NcMaxMsgQueueLength", m_MaxMessageQueueLength);

            m_MaxAgeMessageHours = (int)key.Read ("NcMaxAge[h]", 24);
            key.Write ("NcMaxAge[h]", m_MaxAgeMessageHours);

            m_DeletePercentage = (int)key.Read ("NcDelete[%]", 20);
            key.Write ("NcDelete[%]", m_DeletePercentage);

            // All of this runs only once, on first use of the class; later changes in the store
            // are not picked up until the process restarts.
            key.Close ();
        }
    }
}
