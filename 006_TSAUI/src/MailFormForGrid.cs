using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using System.Windows.Forms;
using Brimeto.IS.Watchdog;

namespace Brimeto.IS.TSA.Base
{
	/// <summary>
	/// Edits the mail settings of a TSA service in a property grid (the _01.._05 prefixes of the
	/// settings order them inside their categories) and sends a test mail with the settings as
	/// they are being edited. OK gives them back enabled in MailSettings.
	/// </summary>
	public class MailFormForGrid : Form
	{
		#region Variables
		private MailSettings m_Settings;
		private IMailSender m_MailSender;
		private PropertyGrid m_Grid;
		private Label m_Lb_Status;
		private Button m_Bt_Test;
		private Button m_Bt_OK;
		private Button m_Bt_Cancel;
		#endregion

		#region Construction
		/// <summary>
		/// Lets the property grid show and edit the address lists (To, Cc, Bcc) as text.
		/// </summary>
		static MailFormForGrid()
		{
			TypeDescriptor.AddAttributes(typeof(IEnumerator<string>), new TypeConverterAttribute(typeof(AddressListConverter)));
		}

		/// <param name="settings">The settings to edit; null edits the defaults.</param>
		/// <param name="mailSender">The TSA service that sends the test mail.</param>
		public MailFormForGrid(MailSettings settings, IMailSender mailSender)
		{
			InitializeComponent();
			m_Settings = settings ?? MailSettings.Default;
			m_MailSender = mailSender;
			m_Grid.SelectedObject = m_Settings;
		}
		#endregion

		#region Properties
		/// <summary>
		/// The edited settings; enabled once OK was pressed, as this dialog is reached only with
		/// mail switched on.
		/// </summary>
		public MailSettings MailSettings
		{
			get { return m_Settings; }
		}

		/// <summary>
		/// Whether the settings name a server, a sender and at least one recipient.
		/// </summary>
		public bool SettingsValid
		{
			get
			{
				IEnumerator<string> to = m_Settings._02To;
				return !String.IsNullOrEmpty(m_Settings._01ServerHost) && !String.IsNullOrEmpty(m_Settings._01From) && to.MoveNext();
			}
		}
		#endregion

		#region Event handling
		private void m_Bt_Test_Click(object sender, EventArgs e)
		{
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				string host = Dns.GetHostName();
				m_MailSender.SendTestMail(m_Settings,
					new MailSubjectInfo("TSA", "Host", "test mail", host),
					new MailBodyInfo("Mail", "the mail settings", "Test mail sent from the TSA UI.", "Test", String.Empty, host, "No automatic restart."));
				m_Lb_Status.Text = "Test mail sent.";
			}
			catch (Exception ex)
			{
				m_Lb_Status.Text = "Test mail failed: " + ex.Message;
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		private void m_Bt_OK_Click(object sender, EventArgs e)
		{
			m_Settings.Enabled = true;
			DialogResult = DialogResult.OK;
		}
		#endregion

		#region Address list converter
		/// <summary>
		/// Shows an address list as "a@b; c@d" and reads it back from such text.
		/// </summary>
		private class AddressListConverter : TypeConverter
		{
			public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
			{
				return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
			}

			public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
			{
				string text = value as string;
				if (text == null)
				{
					return base.ConvertFrom(context, culture, value);
				}
				List<string> addresses = new List<string>();
				foreach (string address in text.Split(';', ','))
				{
					if (address.Trim().Length > 0)
					{
						addresses.Add(address.Trim());
					}
				}
				return addresses.GetEnumerator();
			}

			public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
			{
				IEnumerator<string> addresses = value as IEnumerator<string>;
				if (destinationType != typeof(string) || addresses == null)
				{
					return base.ConvertTo(context, culture, value, destinationType);
				}
				List<string> list = new List<string>();
				while (addresses.MoveNext())
				{
					list.Add(addresses.Current);
				}
				return String.Join("; ", list.ToArray());
			}
		}
		#endregion

		#region Designer code
		private void InitializeComponent()
		{
			m_Grid = new PropertyGrid();
			m_Lb_Status = new Label();
			m_Bt_Test = new Button();
			m_Bt_OK = new Button();
			m_Bt_Cancel = new Button();
			SuspendLayout();

			m_Grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_Grid.Location = new System.Drawing.Point(12, 12);
			m_Grid.PropertySort = PropertySort.CategorizedAlphabetical;
			m_Grid.Size = new System.Drawing.Size(400, 300);
			m_Grid.ToolbarVisible = false;

			m_Lb_Status.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_Lb_Status.Location = new System.Drawing.Point(12, 318);
			m_Lb_Status.Size = new System.Drawing.Size(400, 20);

			m_Bt_Test.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			m_Bt_Test.Location = new System.Drawing.Point(12, 344);
			m_Bt_Test.Size = new System.Drawing.Size(100, 23);
			m_Bt_Test.Text = "Send Test Mail";
			m_Bt_Test.Click += new EventHandler(m_Bt_Test_Click);

			m_Bt_OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_Bt_OK.Location = new System.Drawing.Point(256, 344);
			m_Bt_OK.Size = new System.Drawing.Size(75, 23);
			m_Bt_OK.Text = "OK";
			m_Bt_OK.Click += new EventHandler(m_Bt_OK_Click);

			m_Bt_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_Bt_Cancel.DialogResult = DialogResult.Cancel;
			m_Bt_Cancel.Location = new System.Drawing.Point(337, 344);
			m_Bt_Cancel.Size = new System.Drawing.Size(75, 23);
			m_Bt_Cancel.Text = "Cancel";

			CancelButton = m_Bt_Cancel;
			ClientSize = new System.Drawing.Size(424, 379);
			Controls.AddRange(new Control[] { m_Grid, m_Lb_Status, m_Bt_Test, m_Bt_OK, m_Bt_Cancel });
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Mail Settings";
			ResumeLayout(false);
		}
		#endregion
	}
}
