/*
 * Modal dialog that collects an executable path and an argument string, which the caller presets
 * and reads back through Exe and Config. OK starts disabled and is enabled only while the
 * executable box holds non-blank text. Browsing writes the chosen file into that box, so the same
 * TextChanged check runs. OK and Cancel close the dialog through their DialogResult values.
 */
using System;
using System.Windows.Forms;

namespace TSA.UI
{
	/// <summary>
	/// Asks for the executable of a controlled application and its program arguments (the
	/// "Config File" column of the applications grid).
	/// </summary>
	public class ApplicationForm : Form
	{
		#region Variables
		private Label m_Lb_Exe;
		private TextBox m_Tb_Exe;
		private Button m_Bt_Browse;
		private Label m_Lb_Config;
		private TextBox m_Tb_Config;
		private Button m_Bt_OK;
		private Button m_Bt_Cancel;
		#endregion

		#region Construction
		public ApplicationForm()
		{
			InitializeComponent();
		}
		#endregion

		#region Properties
		/// <summary>
		/// The executable's path.
		/// </summary>
		public string Exe
		{
			get { return m_Tb_Exe.Text; }
			set { m_Tb_Exe.Text = value; }
		}

		/// <summary>
		/// The program arguments.
		/// </summary>
		public string Config
		{
			get { return m_Tb_Config.Text; }
			set { m_Tb_Config.Text = value; }
		}
		#endregion

		#region Event handling
		private void m_Bt_Browse_Click(object sender, EventArgs e)
		{
			using (OpenFileDialog dlg = new OpenFileDialog())
			{
				dlg.Filter = "Programs (*.exe)|*.exe|All files (*.*)|*.*";
				dlg.FileName = Exe;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					Exe = dlg.FileName;
				}
			}
		}

		/// <summary>
		/// This also runs when Exe is set in code, so a preset path enables OK, while "   " trims
		/// to length 0 and keeps OK off.
		/// </summary>
		private void m_Tb_Exe_TextChanged(object sender, EventArgs e)
		{
			// An application needs an executable.
			m_Bt_OK.Enabled = Exe.Trim().Length > 0;
		}
		#endregion

		#region Designer code
		private void InitializeComponent()
		{
			m_Lb_Exe = new Label();
			m_Tb_Exe = new TextBox();
			m_Bt_Browse = new Button();
			m_Lb_Config = new Label();
			m_Tb_Config = new TextBox();
			m_Bt_OK = new Button();
			m_Bt_Cancel = new Button();
			SuspendLayout();

			m_Lb_Exe.AutoSize = true;
			m_Lb_Exe.Location = new System.Drawing.Point(12, 15);
			m_Lb_Exe.Text = "Program:";

			m_Tb_Exe.Location = new System.Drawing.Point(140, 12);
			m_Tb_Exe.Size = new System.Drawing.Size(280, 20);
			m_Tb_Exe.TextChanged += new EventHandler(m_Tb_Exe_TextChanged);

			m_Bt_Browse.Location = new System.Drawing.Point(426, 10);
			m_Bt_Browse.Size = new System.Drawing.Size(75, 23);
			m_Bt_Browse.Text = "Browse...";
			m_Bt_Browse.Click += new EventHandler(m_Bt_Browse_Click);

			m_Lb_Config.AutoSize = true;
			m_Lb_Config.Location = new System.Drawing.Point(12, 44);
			m_Lb_Config.Text = "Program Arguments:";

			m_Tb_Config.Location = new System.Drawing.Point(140, 41);
			m_Tb_Config.Size = new System.Drawing.Size(361, 20);

			m_Bt_OK.DialogResult = DialogResult.OK;
			m_Bt_OK.Enabled = false;
			m_Bt_OK.Location = new System.Drawing.Point(345, 75);
			m_Bt_OK.Size = new System.Drawing.Size(75, 23);
			m_Bt_OK.Text = "OK";

			m_Bt_Cancel.DialogResult = DialogResult.Cancel;
			m_Bt_Cancel.Location = new System.Drawing.Point(426, 75);
			m_Bt_Cancel.Size = new System.Drawing.Size(75, 23);
			m_Bt_Cancel.Text = "Cancel";

			AcceptButton = m_Bt_OK;
			CancelButton = m_Bt_Cancel;
			ClientSize = new System.Drawing.Size(513, 110);
			Controls.AddRange(new Control[] { m_Lb_Exe, m_Tb_Exe, m_Bt_Browse, m_Lb_Config, m_Tb_Config, m_Bt_OK, m_Bt_Cancel });
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Application";
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
