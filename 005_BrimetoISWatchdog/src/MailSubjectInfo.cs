using System;

namespace Brimeto.IS.Watchdog
{
    /// <summary>
    /// What a mail's subject tells: product, kind of object, its condition and its name, e.g.
    /// ("TSA", "Service", "not running", "Brimeto Example"). MailSettings.CreateSubject makes the
    /// text. Serializable so it can be passed to a remote watchdog (IMailSender.SendTestMail).
    /// </summary>
    [Serializable]
    public class MailSubjectInfo
    {
        private string m_Product;
        private string m_ObjectKind;
        private string m_Condition;
        private string m_Name;

        public MailSubjectInfo(string product, string objectKind, string condition, string name)
        {
            m_Product = product;
            m_ObjectKind = objectKind;
            m_Condition = condition;
            m_Name = name;
        }

        public string Product { get { return m_Product; } }
        public string ObjectKind { get { return m_ObjectKind; } }
        public string Condition { get { return m_Condition; } }
        public string Name { get { return m_Name; } }
    }
}
