using System;
using System.Net;
using System.Net.Mail;

namespace Brimeto.IS.Base.SMTP
{
	/// <summary>
	/// Sends mail messages through one SMTP server, with or without authentication.
	/// </summary>
	public class SMTPMail
	{
		private string m_Host;
		private int m_Port;
		private NetworkCredential m_Credentials;

		public SMTPMail(string host, int port)
		{
			m_Host = host;
			m_Port = port;
		}

		public SMTPMail(string host, int port, string user, string password)
			: this(host, port)
		{
			m_Credentials = new NetworkCredential(user, password);
		}

		/// <summary>
		/// Throws SmtpException when the server cannot be reached or refuses the message.
		/// </summary>
		public void Send(MailMessage message)
		{
			using (SmtpClient client = new SmtpClient(m_Host, m_Port))
			{
				if (m_Credentials != null)
				{
					client.Credentials = m_Credentials;
				}
				client.Send(message);
			}
		}
	}
}
