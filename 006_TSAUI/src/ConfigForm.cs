/*
 * Shows one tab per machine in the owning MainForm's ConfigSet, each holding a WatchdogControl
 * bound to that machine's Config. The constructor builds the tabs and subscribes to ConfigSet's
 * ConfigAdded and ConfigRemoved events, whose sender is the machine name, so the tabs follow later
 * changes to the set. Menu handlers add and drop connections through ConfigListForm, switch and
 * edit the local machine's mail settings, reuse an already open About dialog tracked on MainForm,
 * and open pages of the TSA.chm help file.
 */
namespace TSA.UI
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using Brimeto.IS.Base.Properties;
    using Brimeto.IS.GlobalStringTables;
    using Brimeto.IS.TSA.Base;
    using Brimeto.IS.Watchdog;
    using Brimeto.IS.Watchdog.Base;

    /// <summary>
    /// The service administrator configuration form.
    /// </summary>
    public class ConfigForm : Form
    {
        /// <summary>Key for opening with help contents.</summary>
        private const string KEY_CONTENTS = "Contents";
        /// <summary>Key for opening with help search.</summary>
        private const string KEY_SEARCH = "Search";
        /// <summary>Key for opening with help index.</summary>
        private const string KEY_INDEX = "Index";
        /// <summary>Name of the local machine configuration.</summary>
        private const string LOCALHOST = "localhost";

        /// <summary>
        /// Set by the public constructor; every handler reaches the ConfigSet (machine list,
        /// per-machine Config, mail settings) through it.
        /// </summary>
        private MainForm m_Main;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.MainMenu mainMenu1;
        private System.Windows.Forms.MenuItem m_Mn_ManageConnections;
        private System.Windows.Forms.TabControl m_Tabs;
        /// <summary>
        /// Lives on the designer's "Local" page, which the public constructor clears away before
        /// adding machine pages.
        /// </summary>
        private WatchdogControl watchdogControl1;
        private System.Windows.Forms.Button m_Bt_Cancel;
        private System.Windows.Forms.Button m_Bt_OK;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem m_Mn_ConfigureMail;
        private System.Windows.Forms.Button m_Bt_Close;
        private System.Windows.Forms.MenuItem m_Mn_EnableMail;
        private System.Windows.Forms.MenuItem m_Mn_Help;
        private System.Windows.Forms.MenuItem m_Mn_Search;
        private System.Windows.Forms.MenuItem m_Mn_Separator;
        private System.Windows.Forms.MenuItem m_Mn_About;
        private System.Windows.Forms.MenuItem m_Mn_Contents;
        private System.Windows.Forms.MenuItem m_Mn_Index;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigForm"/> class.
        /// </summary>
        private ConfigForm()
        {
            // The public constructor chains here, so every designer control exists before the tabs
            // are rebuilt.
            this.InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigForm"/> class.
        /// </summary>
        /// <param name="main">The MainForm.</param>
        public ConfigForm(MainForm main)
            : this ()
        {
            this.m_Main = main;
            List<string> configMachines = main.ConfigSet.Machines;
            // Removes the designer page, so tabs come only from ConfigSet.Machines, in the order
            // of that list.
            this.m_Tabs.TabPages.Clear();
            foreach (string machine in configMachines)
            {
                this.InsertPage(machine);
            }
            // Mail menu state comes from the localhost entry alone; a null or disabled entry
            // leaves the designer defaults (Enable unchecked, Configure disabled).
            MailSettings localhost = main.ConfigSet.MailSettings[LOCALHOST];
            if (localhost != null && localhost.Enabled)
            {
                this.m_Mn_EnableMail.Checked = true;
                this.m_Mn_ConfigureMail.Enabled = true;
            }
            // Both handlers cast the sender to the machine name string and use it as the tab key.
            main.ConfigSet.ConfigAdded += this.ConfigSet_ConfigAdded;
            main.ConfigSet.ConfigRemoved += this.ConfigSet_ConfigRemoved;
            
           this.Icon = AssemblyContext.GetProductIcon("ProductIcon");
        
        }
        
        private void ConfigSet_ConfigRemoved(object sender, EventArgs e)
        {
        	// Finds the tab by the key that InsertPage gave it, which is the machine name.
        	this.m_Tabs.TabPages.Remove(this.m_Tabs.TabPages[(string)sender]);
        }

        private void ConfigSet_ConfigAdded(object sender, EventArgs e)
        {
        	this.InsertPage((string)sender);
        }
        
        private void InsertPage(string machine)
        {
            // The machine name is both key and caption; the key is what the next line and
            // ConfigSet_ConfigRemoved look up.
            this.m_Tabs.TabPages.Add(machine, machine);
            TabPage page = this.m_Tabs.TabPages[machine];
            // ConfigSet must already hold an entry for this machine, because the control is built
            // from that Config.
            WatchdogControl watchdog = new WatchdogControl(this.m_Main.ConfigSet[machine]);
            // Inset the control by 5 pixels on every side. For example, a 200×100 client area
            // gives a 190×90 control at (5,5). Docking keeps it filling the page when the page
            // resizes or the form is scaled to its font.
            page.Padding = new Padding(5);
            watchdog.Dock = DockStyle.Fill;
            page.Controls.Add(watchdog);
        }

        /// <summary>
        /// Handles the m_Bt_Cancel.Click event.
        /// </summary>
        /// <param name="sender">the sender.</param>
        /// <param name="e">The EventArgs.</param>
        private void m_Bt_Cancel_Click(object sender, EventArgs e)
        {
            // Setting DialogResult closes the modal form. These buttons start hidden; the visible
            // Close button gets OK from its designer DialogResult alone.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Handles the m_Bt_OK.Click event.
        /// </summary>
        /// <param name="sender">the sender.</param>
        /// <param name="e">The EventArgs.</param>
        private void m_Bt_OK_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
        }

        private void m_Mn_ManageConnections_Click(object sender, EventArgs e)
        {
            using (ConfigListForm dlg = new ConfigListForm((this.m_Main.ConfigSet)))
            {
            	DialogResult result = dlg.ShowDialog();
            	if (result == DialogResult.OK)
            	{
            		// Maps each machine name kept in the dialog to the ushort passed to the Config
            		// constructor.
            		Dictionary<string, ushort> modifiedConfigs = dlg.Configs;
            		// Starts with every current machine; each name the dialog kept is struck out,
            		// leaving only the dropped ones. Example: current {localhost, A, B} and dialog
            		// {localhost, B, C} create C and leave A to delete.
            		List<string> deleteMachines = new List<string>(this.m_Main.ConfigSet.Machines);
            		foreach (string machine in modifiedConfigs.Keys)
            		{
            			deleteMachines.Remove(machine);
            			// Only names not yet in the set are created; entries already present keep
            			// their existing Config.
            			if (!this.m_Main.ConfigSet.Machines.Contains(machine))
            			{
	            			Config newConfig = new Config(machine, modifiedConfigs[machine], MainForm.TSAServiceUri, MainForm.RemoteMessageReceiver, MainForm.RemoteMessageReceiverUri);
	            			// The new Config is written under root/UI/machine before it connects
	            			// and joins the set; keys are closed in the reverse order of opening.
	            			IPropertyKey rootKey = WatchdogProperties.WatchdogRootKey;
	            			IPropertyKey uiKey = rootKey.Open("UI");
	            			IPropertyKey configKey = uiKey.Open(machine);
	            			newConfig.Write(configKey);
	            			configKey.Close();
	            			uiKey.Close();
	            			rootKey.Close();
	            			newConfig.Connect();
	            			this.m_Main.ConfigSet.Add(newConfig);
            			}
            		}
            		foreach (string machine in deleteMachines)
            		{
            			Config config = this.m_Main.ConfigSet[machine];
            			IPropertyKey rootKey = WatchdogProperties.WatchdogRootKey;
            			IPropertyKey uiKey = rootKey.Open("UI");
            			// Delete receives the parent UI key, not a per-machine key.
            			config.Delete(uiKey);
            			uiKey.Close();
            			rootKey.Close();
            			config.Disconnect();
            			// localhost stays in the set even after its stored key is deleted and it
            			// is disconnected, because the mail and About handlers read
            			// ConfigSet[LOCALHOST].
            			if (machine != LOCALHOST)
            			{
            				this.m_Main.ConfigSet.Remove(machine);
            			}
            		}
            	}
            }
        }

        private void m_Mn_ConfigureMail_Click(object sender, EventArgs e)
        {
            // Mail settings are edited only for the local machine.
            MailSettings mailSettings = this.m_Main.ConfigSet[LOCALHOST].MailSettings;
            this.m_Mn_ConfigureMail_Click(mailSettings);
        }
        
        private void m_Mn_ConfigureMail_Click(MailSettings settings)
        {
            using (MailFormForGrid dlg = new MailFormForGrid(settings, this.m_Main.ConfigSet[LOCALHOST].Watchdog))
            {
            	DialogResult result = dlg.ShowDialog();
            	// OK applies a one-entry map keyed by localhost. On cancel the menu follows
            	// whether the dialog reports valid settings, so cancelling a first-time enable
            	// with no valid settings unchecks Enable Mail again.
            	if (result == DialogResult.OK)
            	{
            		Dictionary<string, MailSettings> mailSettings = new Dictionary<string, MailSettings>();
            		mailSettings[LOCALHOST] = dlg.MailSettings;
            		this.m_Main.ConfigSet.ApplyMailSettings(mailSettings);
            	}
            	else
            	{
            		this.m_Mn_EnableMail.Checked = dlg.SettingsValid;
            		this.m_Mn_ConfigureMail.Enabled = dlg.SettingsValid;
            	}
            }
        }

        private void m_Mn_EnableMail_Click(object sender, EventArgs e)
        {
            // The check mark is toggled by hand here; Configure is enabled exactly when mail is
            // checked.
            this.m_Mn_EnableMail.Checked = !this.m_Mn_EnableMail.Checked;
            this.m_Mn_ConfigureMail.Enabled = this.m_Mn_EnableMail.Checked;
            Dictionary<string, MailSettings> mailSettings = new Dictionary<string, MailSettings>();
            // Enabling does not apply anything directly: the configure dialog applies settings on
            // OK or resets the menu on cancel. Only disabling reaches the apply call, with a null
            // value for localhost.
            if (this.m_Mn_EnableMail.Checked)
            {
                m_Mn_ConfigureMail_Click(this.m_Main.ConfigSet.MailSettings[LOCALHOST]);
                return;
            }
            else
            {
                mailSettings.Add(LOCALHOST, null);
            }
            this.m_Main.ConfigSet.ApplyMailSettings(mailSettings);
        }

        private void m_Mn_About_Click(object sender, EventArgs e)
        {
            // AboutOpen lives on MainForm, so an About dialog opened from anywhere is reused.
            // ShowDialog blocks until it closes, then the slot is cleared.
            if (m_Main.AboutOpen == null)
            {
                About about = new About(this.m_Main.ConfigSet[LOCALHOST].Watchdog);
                m_Main.AboutOpen = about;
                about.ShowDialog();
                m_Main.AboutOpen = null;
            }
            else
            {
                // Turning TopMost on and straight off brings the open dialog to the front without
                // leaving it always on top.
                m_Main.AboutOpen.TopMost = true;
                m_Main.AboutOpen.TopMost = false;
                m_Main.AboutOpen.Focus();
            }
        }
        
        /// <summary>
        /// A null key means contents. The three fixed keys open contents, index or the search pane;
        /// any other string is passed as the keyword, here a page name inside TSA.chm.
        /// </summary>
        public void ShowHelp(HelpEventArgs hevent, string key)
        {
            if (key == null)
            {
                key = KEY_CONTENTS;
            }
            switch (key)
            {
                case KEY_CONTENTS: Help.ShowHelp(this, "TSA.chm"); break;
                case KEY_INDEX: Help.ShowHelpIndex(this, "TSA.chm"); break;
                case KEY_SEARCH: Help.ShowHelp(this, "TSA.chm", HelpNavigator.Find, ""); break;
                default: Help.ShowHelp(this, "TSA.chm", key); break;
            }
            // Marking the event handled stops the help request from being passed on to parent
            // controls.
            if (hevent != null)
            {
                hevent.Handled = true;
            }
        }

        private void ConfigForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            // A help request on the form opens the page for this dialog rather than the contents.
            this.ShowHelp(hlpevent, "TSA_DLG_Main_UI.htm");
        }

        private void m_Mn_Search_Click(object sender, EventArgs e)
        {
            this.ShowHelp(null, KEY_SEARCH);
        }

        private void m_Mn_Contents_Click(object sender, EventArgs e)
        {
            this.ShowHelp(null, KEY_CONTENTS);
        }

        private void m_Mn_Index_Click(object sender, EventArgs e)
        {
            this.ShowHelp(null, KEY_INDEX);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only a call from Dispose() releases components, which holds mainMenu1; child
            // controls are disposed by the base class.
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.MenuItem m_Mn_Configuration;
            System.Windows.Forms.TabPage m_Tab_Local;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigForm));
            this.m_Mn_ManageConnections = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.m_Mn_EnableMail = new System.Windows.Forms.MenuItem();
            this.m_Mn_ConfigureMail = new System.Windows.Forms.MenuItem();
            this.watchdogControl1 = new TSA.UI.WatchdogControl();
            this.mainMenu1 = new System.Windows.Forms.MainMenu(this.components);
            this.m_Mn_Help = new System.Windows.Forms.MenuItem();
            this.m_Mn_Search = new System.Windows.Forms.MenuItem();
            this.m_Mn_Contents = new System.Windows.Forms.MenuItem();
            this.m_Mn_Index = new System.Windows.Forms.MenuItem();
            this.m_Mn_Separator = new System.Windows.Forms.MenuItem();
            this.m_Mn_About = new System.Windows.Forms.MenuItem();
            this.m_Tabs = new System.Windows.Forms.TabControl();
            this.m_Bt_Cancel = new System.Windows.Forms.Button();
            this.m_Bt_OK = new System.Windows.Forms.Button();
            this.m_Bt_Close = new System.Windows.Forms.Button();
            m_Mn_Configuration = new System.Windows.Forms.MenuItem();
            m_Tab_Local = new System.Windows.Forms.TabPage();
            m_Tab_Local.SuspendLayout();
            this.m_Tabs.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Mn_Configuration
            // 
            m_Mn_Configuration.Index = 0;
            m_Mn_Configuration.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_Mn_ManageConnections,
            this.menuItem1,
            this.m_Mn_EnableMail,
            this.m_Mn_ConfigureMail});
            m_Mn_Configuration.Text = "Configuration";
            // 
            // m_Mn_ManageConnections
            // 
            this.m_Mn_ManageConnections.Index = 0;
            this.m_Mn_ManageConnections.Text = "Manage Connections";
            this.m_Mn_ManageConnections.Visible = false;
            this.m_Mn_ManageConnections.Click += new System.EventHandler(this.m_Mn_ManageConnections_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.Text = "-";
            this.menuItem1.Visible = false;
            // 
            // m_Mn_EnableMail
            // 
            this.m_Mn_EnableMail.Index = 2;
            this.m_Mn_EnableMail.Text = "Enable Mail";
            this.m_Mn_EnableMail.Click += new System.EventHandler(this.m_Mn_EnableMail_Click);
            // 
            // m_Mn_ConfigureMail
            // 
            this.m_Mn_ConfigureMail.Enabled = false;
            this.m_Mn_ConfigureMail.Index = 3;
            this.m_Mn_ConfigureMail.Text = "Configure Mail Settings";
            this.m_Mn_ConfigureMail.Click += new System.EventHandler(this.m_Mn_ConfigureMail_Click);
            // 
            // m_Tab_Local
            // 
            m_Tab_Local.Controls.Add(this.watchdogControl1);
            m_Tab_Local.Location = new System.Drawing.Point(4, 22);
            m_Tab_Local.Name = "m_Tab_Localhost";
            m_Tab_Local.Padding = new System.Windows.Forms.Padding(3);
            m_Tab_Local.Size = new System.Drawing.Size(807, 409);
            m_Tab_Local.TabIndex = 0;
            m_Tab_Local.Text = "Local";
            m_Tab_Local.UseVisualStyleBackColor = true;
            // 
            // watchdogControl1
            // 
            this.watchdogControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.watchdogControl1.Location = new System.Drawing.Point(0, 0);
            this.watchdogControl1.MinimumSize = new System.Drawing.Size(500, 240);
            this.watchdogControl1.Name = "watchdogControl1";
            this.watchdogControl1.Size = new System.Drawing.Size(807, 403);
            this.watchdogControl1.TabIndex = 0;
            // 
            // mainMenu1
            // 
            this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            m_Mn_Configuration,
            this.m_Mn_Help});
            // 
            // m_Mn_Help
            // 
            this.m_Mn_Help.Index = 1;
            this.m_Mn_Help.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.m_Mn_Search,
            this.m_Mn_Contents,
            this.m_Mn_Index,
            this.m_Mn_Separator,
            this.m_Mn_About});
            this.m_Mn_Help.Text = "Help";
            // 
            // m_Mn_Search
            // 
            this.m_Mn_Search.Index = 0;
            this.m_Mn_Search.Text = "Search";
            this.m_Mn_Search.Click += new System.EventHandler(this.m_Mn_Search_Click);
            // 
            // m_Mn_Contents
            // 
            this.m_Mn_Contents.Index = 1;
            this.m_Mn_Contents.Shortcut = System.Windows.Forms.Shortcut.F1;
            this.m_Mn_Contents.Text = "Contents";
            this.m_Mn_Contents.Click += new System.EventHandler(this.m_Mn_Contents_Click);
            // 
            // m_Mn_Index
            // 
            this.m_Mn_Index.Index = 2;
            this.m_Mn_Index.Text = "Index";
            this.m_Mn_Index.Click += new System.EventHandler(this.m_Mn_Index_Click);
            // 
            // m_Mn_Separator
            // 
            this.m_Mn_Separator.Index = 3;
            this.m_Mn_Separator.Text = "-";
            // 
            // m_Mn_About
            // 
            this.m_Mn_About.Index = 4;
            this.m_Mn_About.Text = "About";
            this.m_Mn_About.Click += new System.EventHandler(this.m_Mn_About_Click);
            // 
            // m_Tabs
            // 
            this.m_Tabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Tabs.Controls.Add(m_Tab_Local);
            this.m_Tabs.Location = new System.Drawing.Point(12, 12);
            this.m_Tabs.Name = "m_Tabs";
            this.m_Tabs.SelectedIndex = 0;
            this.m_Tabs.Size = new System.Drawing.Size(815, 435);
            this.m_Tabs.TabIndex = 0;
            // 
            // m_Bt_Cancel
            // 
            this.m_Bt_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Bt_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_Bt_Cancel.Location = new System.Drawing.Point(752, 503);
            this.m_Bt_Cancel.Name = "m_Bt_Cancel";
            this.m_Bt_Cancel.Size = new System.Drawing.Size(75, 23);
            this.m_Bt_Cancel.TabIndex = 1;
            this.m_Bt_Cancel.Text = "Cancel";
            this.m_Bt_Cancel.UseVisualStyleBackColor = true;
            this.m_Bt_Cancel.Visible = false;
            this.m_Bt_Cancel.Click += new System.EventHandler(this.m_Bt_Cancel_Click);
            // 
            // m_Bt_OK
            // 
            this.m_Bt_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Bt_OK.Location = new System.Drawing.Point(671, 503);
            this.m_Bt_OK.Name = "m_Bt_OK";
            this.m_Bt_OK.Size = new System.Drawing.Size(75, 23);
            this.m_Bt_OK.TabIndex = 2;
            this.m_Bt_OK.Text = "OK";
            this.m_Bt_OK.UseVisualStyleBackColor = true;
            this.m_Bt_OK.Visible = false;
            this.m_Bt_OK.Click += new System.EventHandler(this.m_Bt_OK_Click);
            // 
            // m_Bt_Close
            // 
            this.m_Bt_Close.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Bt_Close.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_Bt_Close.Location = new System.Drawing.Point(752, 453);
            this.m_Bt_Close.Name = "m_Bt_Close";
            this.m_Bt_Close.Size = new System.Drawing.Size(75, 23);
            this.m_Bt_Close.TabIndex = 3;
            this.m_Bt_Close.Text = "Close";
            this.m_Bt_Close.UseVisualStyleBackColor = true;
            // 
            // ConfigForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(839, 488);
            this.Controls.Add(this.m_Bt_Close);
            this.Controls.Add(this.m_Bt_OK);
            this.Controls.Add(this.m_Bt_Cancel);
            this.Controls.Add(this.m_Tabs);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "ConfigForm";
            this.Text = "Brimeto Service Administrator";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ConfigForm_HelpRequested);
            m_Tab_Local.ResumeLayout(false);
            this.m_Tabs.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
