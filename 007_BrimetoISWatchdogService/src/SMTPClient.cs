/*
 * Builds and sends notification mail over SMTP from a MailSettings object. Assigned settings are
 * kept only when enabled, and SendMail uses them, while SendTestMail takes settings as an
 * argument. Both paths go through one static routine that builds a MailMessage from the sender,
 * the recipient enumerators, the subject and the body, then passes it to SMTPMail with or without
 * credentials.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;
using Brimeto.IS.Base.SMTP;

namespace Brimeto.IS.Watchdog.Service
{
    public class SMTPClient
    {
        /// <summary>
        /// Guards only the setter's assignment; the getter and SendMail read the field without
        /// taking it.
        /// </summary>
        private Object m_LockObject = new Object();
        private MailSettings m_MailSettings;
        public MailSettings MailSettings
        {
            get 
            { 
                return m_MailSettings; 
            }
            set
            {
                lock(m_LockObject)
                {
                    // Null and disabled settings are both stored as null, which makes SendMail do
                    // nothing until enabled settings are assigned.
                    if(null != value && value.Enabled)
                    {
                        m_MailSettings = value;
                    }
                    else
                    {
                        m_MailSettings = null;
                    }
                }
            }
        }

        public void SendTestMail(MailSettings settings, MailSubjectInfo subject, MailBodyInfo body)
        {
            // Test mail ignores both Enabled and the stored settings, so a disabled configuration
            // can still be tried out.
            if(null == settings || null == subject || null == body)
            {
                throw new ArgumentException("Cannot send test mail without mail settings or subject or body.");
            }

            SendMsgInternal(settings, subject, body);
        }

        private static void SendMsgInternal(MailSettings settings, MailSubjectInfo subject, MailBodyInfo body)
        {
            MailMessage msg = new MailMessage();
            msg.From = new System.Net.Mail.MailAddress(settings._01From);

            IEnumerator<String> it;
            // Each recipient list is read as an enumerator and drained with MoveNext; a malformed
            // address makes the MailAddress constructor throw before anything is sent.
            it = settings._02To;
            while(it.MoveNext())
            {
                msg.To.Add(new System.Net.Mail.MailAddress(it.Current));
            }

            it = settings._03Cc;
            while(it.MoveNext())
            {
                msg.CC.Add(new System.Net.Mail.MailAddress(it.Current));
            }

            it = settings._04Bcc;
            while(it.MoveNext())
            {
                msg.Bcc.Add(new System.Net.Mail.MailAddress(it.Current));
            }

            msg.Subject = settings.CreateSubject(subject);
            msg.Body = settings.CreateBody(body);

            SMTPMail smtpMail;
            // The authentication flag chooses which SMTPMail constructor is used; the port is cast
            // to int in both branches.
            if(settings._03Authenticate)
            {
                smtpMail = new SMTPMail(settings._01ServerHost, (int)settings._02ServerPort,
                    settings._04Username, settings._05Password);
            }
            else
            {
                smtpMail = new SMTPMail(settings._01ServerHost, (int)settings._02ServerPort);
            }

            smtpMail.Send(msg);
        }

        public void SendMail(MailSubjectInfo subject, MailBodyInfo body)
        {
            // When mail is disabled this returns without checking subject or body, so null
            // arguments raise no error.
            if(null == m_MailSettings)
            {
                return;
            }

            if (null == subject || null == body)
            {
                throw new ArgumentException("Cannot send mail without subject or body.");
            }

            SendMsgInternal(m_MailSettings, subject, body);
        }
    }
}
