using System;

namespace Brimeto.IS.Watchdog
{
    /// <summary>
    /// What a mail's body tells: the category of the change ("Running", "Health"), the object
    /// phrase ("a service"), the object line ("Service: X"), the new state, an extra line (the
    /// arguments of an application, or empty), the host and the restart (a UTC time, "Disabled"
    /// or "No automatic restart."). MailSettings.CreateBody makes the text. Serializable so it
    /// can be passed to a remote watchdog.
    /// </summary>
    [Serializable]
    public class MailBodyInfo
    {
        private string m_Category;
        private string m_ObjectPhrase;
        private string m_ObjectLine;
        private string m_State;
        private string m_ExtraLine;
        private string m_Host;
        private string m_Restart;

        public MailBodyInfo(string category, string objectPhrase, string objectLine, string state, string extraLine, string host, string restart)
        {
            m_Category = category;
            m_ObjectPhrase = objectPhrase;
            m_ObjectLine = objectLine;
            m_State = state;
            m_ExtraLine = extraLine;
            m_Host = host;
            m_Restart = restart;
        }

        public string Category { get { return m_Category; } }
        public string ObjectPhrase { get { return m_ObjectPhrase; } }
        public string ObjectLine { get { return m_ObjectLine; } }
        public string State { get { return m_State; } }
        public string ExtraLine { get { return m_ExtraLine; } }
        public string Host { get { return m_Host; } }
        public string Restart { get { return m_Restart; } }
    }
}
