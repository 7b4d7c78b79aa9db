/*
 * Contract for holding mail settings and sending a test message.
 */
namespace Brimeto.IS.Watchdog
{
    public interface IMailSender
    {
        MailSettings MailSettings { get; set; }

        void SendTestMail(MailSettings settings, MailSubjectInfo subject, MailBodyInfo body);
    }
}
