/*
 * Dialog that edits a machine-to-port list: the constructor loads one grid row per machine of the
 * ConfigSet, and Configs returns the result. OK has no DialogResult of its own. Its click handler
 * builds a new dictionary from the rows and closes the dialog only if every row is valid. Until
 * that happens, Configs stays the empty dictionary it starts with, including after Cancel or a
 * rejected OK.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TSA.UI;

namespace Brimeto.IS.TSA.Base
{
	/// <summary>
	/// Edits the list of machines whose TSA services the UI connects to: one row per machine
	/// with the port of its TSA service. Configs gives the list as edited when OK was pressed.
	/// </summary>
	public class ConfigListForm : Form
	{
		#region Variables
		private const string COL_MACHINE = "Machine";
		private const string COL_PORT = "Port";
		private Dictionary<string, ushort> m_Configs = new Dictionary<string, ushort>();
		private DataGridView m_Grid;
		private Button m_Bt_OK;
		private Button m_Bt_Cancel;
		#endregion

		#region Construction
		public ConfigListForm(ConfigSet configSet)
		{
			InitializeComponent();
			foreach (string machine in configSet.Machines)
			{
				m_Grid.Rows.Add(machine, configSet[machine].Port.ToString());
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// The machines and their service ports, as edited.
		/// </summary>
		public Dictionary<string, ushort> Configs
		{
			get { return m_Configs; }
		}
		#endregion

		#region Event handling
		private void m_Bt_OK_Click(object sender, EventArgs e)
		{
			// Commits a cell that is still being edited, so the loop below reads its typed text
			// rather than the old value.
			m_Grid.EndEdit();
			Dictionary<string, ushort> configs = new Dictionary<string, ushort>();
			foreach (DataGridViewRow row in m_Grid.Rows)
			{
				if (row.IsNewRow)
				{
					continue;
				}
				string machine = Convert.ToString(row.Cells[COL_MACHINE].Value).Trim();
				string strPort = Convert.ToString(row.Cells[COL_PORT].Value).Trim();
				ushort port;
				// A blank machine, a port outside 0..65535 such as "70000", or a machine name
				// already seen stops the whole save. The dialog stays open with Configs unchanged.
				// The duplicate check uses the dictionary's default comparer, so "PC1" and "pc1"
				// count as different machines.
				if (machine.Length == 0 || !ushort.TryParse(strPort, out port) || configs.ContainsKey(machine))
				{
					MessageBox.Show(this, "Please enter each machine once, with a port number from 0 to 65535.",
						"Manage Connections", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					return;
				}
				configs.Add(machine, port);
			}
			m_Configs = configs;
			DialogResult = DialogResult.OK;
		}
		#endregion

		#region Designer code
		private void InitializeComponent()
		{
			m_Grid = new DataGridView();
			m_Bt_OK = new Button();
			m_Bt_Cancel = new Button();
			((System.ComponentModel.ISupportInitialize)m_Grid).BeginInit();
			SuspendLayout();

			m_Grid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			m_Grid.Columns.Add(COL_MACHINE, "Machine");
			m_Grid.Columns.Add(COL_PORT, "Port");
			m_Grid.Columns[COL_MACHINE].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			m_Grid.Location = new System.Drawing.Point(12, 12);
			m_Grid.RowHeadersWidth = 24;
			m_Grid.Size = new System.Drawing.Size(360, 180);

			m_Bt_OK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_Bt_OK.Location = new System.Drawing.Point(216, 200);
			m_Bt_OK.Size = new System.Drawing.Size(75, 23);
			m_Bt_OK.Text = "OK";
			m_Bt_OK.Click += new EventHandler(m_Bt_OK_Click);

			m_Bt_Cancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_Bt_Cancel.DialogResult = DialogResult.Cancel;
			m_Bt_Cancel.Location = new System.Drawing.Point(297, 200);
			m_Bt_Cancel.Size = new System.Drawing.Size(75, 23);
			m_Bt_Cancel.Text = "Cancel";

			CancelButton = m_Bt_Cancel;
			ClientSize = new System.Drawing.Size(384, 235);
			Controls.AddRange(new Control[] { m_Grid, m_Bt_OK, m_Bt_Cancel });
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			Text = "Manage Connections";
			((System.ComponentModel.ISupportInitialize)m_Grid).EndInit();
			ResumeLayout(false);
		}
		#endregion
	}
}
