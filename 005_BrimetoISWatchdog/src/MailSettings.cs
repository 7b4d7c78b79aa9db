/*
 * Holds the SMTP server, credentials and address lists used to mail watchdog events, and turns
 * MailSubjectInfo and MailBodyInfo into subject and body text. Read loads an instance from the
 * "Mail" sub key and Write stores one back. The two methods mirror each other value by value, so
 * any new field must be added to Read, Write and Equals together. The three address lists live as
 * string arrays in memory and as one separator-joined string in the store.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using Brimeto.IS.Base.Properties;

namespace Brimeto.IS.Watchdog
{
    #region MailSettings class

    /// <summary>
    /// Mail server and addresses the watchdog mails its events with. The _01.._05 prefixes order
    /// the settings inside their category in a property grid. Stored in the sub key "Mail" of the
    /// watchdog root key, the password encrypted. Serializable: the settings cross remoting.
    /// </summary>
    [Serializable]
    public class MailSettings
    {
        private const string MailKeyName = "Mail";
        /// <summary>
        /// Joins the To, Cc and Bcc lists into one stored string, and splits them apart again on
        /// Read; an address containing this character would come back as two.
        /// </summary>
        private const char AddressSeparator = ';';

        private bool m_Enabled;
        /// <summary>
        /// Read falls back to these initial values (localhost, port 25) when a value is missing.
        /// </summary>
        private string m_ServerHost = "localhost";
        private ushort m_ServerPort = 25;
        private bool m_Authenticate;
        private string m_Username = String.Empty;
        private string m_Password = String.Empty;
        private string m_From = String.Empty;
        /// <summary>
        /// The address arrays start empty, and ToArray and Split both return arrays, so the getters
        /// and String.Join always have a non-null array to work on.
        /// </summary>
        private string[] m_To = new string[0];
        private string[] m_Cc = new string[0];
        private string[] m_Bcc = new string[0];

        #region Properties

        /// <summary>
        /// Settings that are not enabled send no mail (SMTPClient drops them).
        /// </summary>
        [Browsable(false)]
        public bool Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// Disabled settings with the SMTP defaults, given when nothing is stored.
        /// </summary>
        public static MailSettings Default
        {
            // Each call builds a new instance, so a caller can change the returned settings
            // without affecting anyone else's defaults.
            get { return new MailSettings(); }
        }

        [Category("Server")]
        public string _01ServerHost
        {
            get { return m_ServerHost; }
            set { m_ServerHost = value; }
        }

        [Category("Server")]
        public ushort _02ServerPort
        {
            get { return m_ServerPort; }
            set { m_ServerPort = value; }
        }

        /// <summary>
        /// Only when set are user name and password passed to the server.
        /// </summary>
        [Category("Server")]
        public bool _03Authenticate
        {
            get { return m_Authenticate; }
            set { m_Authenticate = value; }
        }

        [Category("Server")]
        public string _04Username
        {
            get { return m_Username; }
            set { m_Username = value; }
        }

        [Category("Server"), PasswordPropertyText(true)]
        public string _05Password
        {
            get { return m_Password; }
            set { m_Password = value; }
        }

        [Category("Addresses")]
        public string _01From
        {
            get { return m_From; }
            set { m_From = value; }
        }

        /// <summary>
        /// Each get gives a new enumerator over the addresses; a set takes the addresses the
        /// given enumerator yields.
        /// </summary>
        [Category("Addresses")]
        public IEnumerator<string> _02To
        {
            // The cast is needed because an array's own GetEnumerator is non-generic; callers get
            // a read-only walk over the stored array.
            get { return ((IEnumerable<string>)m_To).GetEnumerator(); }
            // A null enumerator stores an empty list.
            set { m_To = ToArray(value); }
        }

        [Category("Addresses")]
        public IEnumerator<string> _03Cc
        {
            get { return ((IEnumerable<string>)m_Cc).GetEnumerator(); }
            set { m_Cc = ToArray(value); }
        }

        [Category("Addresses")]
        public IEnumerator<string> _04Bcc
        {
            get { return ((IEnumerable<string>)m_Bcc).GetEnumerator(); }
            set { m_Bcc = ToArray(value); }
        }

        #endregion  //  Properties

        #region Methods

        public string CreateSubject(MailSubjectInfo subject)
        {
            // For ("TSA", "Service", "not running", "Brimeto Example") this gives "TSA: Service
            // 'Brimeto Example' not running".
            return String.Format("{0}: {1} '{2}' {3}", subject.Product, subject.ObjectKind, subject.Name, subject.Condition);
        }

        public string CreateBody(MailBodyInfo body)
        {
            StringBuilder text = new StringBuilder();
            // AppendFormat adds no line break, so AppendLine ends the heading line; the next
            // AppendLine leaves a blank line before the details.
            text.AppendFormat("The {0} state of {1} on host {2} has changed.", body.Category, body.ObjectPhrase, body.Host).AppendLine();
            text.AppendLine();
            text.AppendLine(body.ObjectLine);
            // When the extra line is null or empty it is left out, so no empty line appears
            // between the object line and the state.
            if (!String.IsNullOrEmpty(body.ExtraLine))
            {
                text.AppendLine(body.ExtraLine);
            }
            text.AppendLine("State: " + body.State);
            text.AppendLine("Restart: " + body.Restart);
            return text.ToString();
        }

        /// <summary>
        /// Null when no settings are stored under the watchdog root key.
        /// </summary>
        public static MailSettings Read(IPropertyKey watchdogRootKey)
        {
            // Returning null rather than Default lets the caller tell "never configured" apart
            // from stored settings that are disabled.
            if (!watchdogRootKey.KeyExists(MailKeyName))
            {
                return null;
            }

            IPropertyKey key = watchdogRootKey.Open(MailKeyName);
            MailSettings settings = new MailSettings();
            settings.m_Enabled = key.Read("Enabled", false);
            settings.m_ServerHost = (string)key.Read("ServerHost", settings.m_ServerHost);
            // The port is stored as a string, and the default is the current port, 25, as "25".
            // ushort.Parse throws on text that is not a number from 0 to 65535.
            settings.m_ServerPort = ushort.Parse((string)key.Read("ServerPort", settings.m_ServerPort.ToString()));
            settings.m_Authenticate = key.Read("Authenticate", false);
            settings.m_Username = (string)key.Read("Username", String.Empty);
            // This pairs with WriteEncrypted in Write; reading the value with plain Read would
            // return the stored encrypted form.
            settings.m_Password = (string)key.ReadEncrypted("Password", String.Empty);
            settings.m_From = (string)key.Read("From", String.Empty);
            // Split drops empty entries, so "a;;b;" gives two addresses and an empty stored string
            // gives an empty list.
            settings.m_To = Split((string)key.Read("To", String.Empty));
            settings.m_Cc = Split((string)key.Read("Cc", String.Empty));
            settings.m_Bcc = Split((string)key.Read("Bcc", String.Empty));
            key.Close();
            return settings;
        }

        /// <summary>
        /// Null switches mail off: the stored settings are kept, but disabled.
        /// </summary>
        public static void Write(IPropertyKey watchdogRootKey, MailSettings settings)
        {
            IPropertyKey key = watchdogRootKey.Open(MailKeyName);
            if (settings == null)
            {
                // Only the Enabled value is rewritten here; the server, credentials and addresses
                // stored earlier stay under the key.
                key.Write("Enabled", false);
            }
            else
            {
                key.Write("Enabled", settings.m_Enabled);
                key.Write("ServerHost", settings.m_ServerHost);
                // The port is written as text because Read parses it back from a string.
                key.Write("ServerPort", settings.m_ServerPort.ToString());
                key.Write("Authenticate", settings.m_Authenticate);
                key.Write("Username", settings.m_Username);
                key.WriteEncrypted("Password", settings.m_Password);
                key.Write("From", settings.m_From);
                key.Write("To", String.Join(AddressSeparator.ToString(), settings.m_To));
                key.Write("Cc", String.Join(AddressSeparator.ToString(), settings.m_Cc));
                key.Write("Bcc", String.Join(AddressSeparator.ToString(), settings.m_Bcc));
            }
            key.Close();
        }

        public override bool Equals(object obj)
        {
            MailSettings other = obj as MailSettings;
            // The address lists are compared as joined strings, so the same addresses in a
            // different order make the settings unequal.
            return other != null
                && m_Enabled == other.m_Enabled
                && m_ServerHost == other.m_ServerHost
                && m_ServerPort == other.m_ServerPort
                && m_Authenticate == other.m_Authenticate
                && m_Username == other.m_Username
                && m_Password == other.m_Password
                && m_From == other.m_From
                && String.Join(";", m_To) == String.Join(";", other.m_To)
                && String.Join(";", m_Cc) == String.Join(";", other.m_Cc)
                && String.Join(";", m_Bcc) == String.Join(";", other.m_Bcc);
        }

        public override int GetHashCode()
        {
            // The hash uses only host, port and From, which Equals also compares, so equal
            // settings always have equal hashes.
            return (m_ServerHost + ":" + m_ServerPort + ":" + m_From).GetHashCode();
        }

        private static string[] ToArray(IEnumerator<string> addresses)
        {
            List<string> list = new List<string>();
            // The enumerator is consumed from its current position and is not reset; a null
            // enumerator yields an empty array.
            while (addresses != null && addresses.MoveNext())
            {
                list.Add(addresses.Current);
            }
            return list.ToArray();
        }

        private static string[] Split(string addresses)
        {
            return addresses.Split(new char[] { AddressSeparator }, StringSplitOptions.RemoveEmptyEntries);
        }

        #endregion  //  Methods
    }   //  MailSettings class

    #endregion  //  MailSettings
}   //  Brimeto.IS.Watchdog namespace
