/*
 * Shows a two-tab dialog with the name, icon and version of the service and of this UI.
 * InitializeComponent builds the controls with placeholder texts. The watchdog constructor then
 * overwrites them from product strings, the executing assembly's version and file comments, and
 * the version the watchdog reports. A failing watchdog query changes only the service tab, which
 * then reads "No Connection". Help requests open a help topic, and OK closes the dialog with
 * DialogResult.OK.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using Brimeto.IS.Base;
using Brimeto.IS.GlobalStringTables;
using Brimeto.IS.Watchdog;


namespace TSA.UI
{
    /// <summary>
    /// About dialog
    /// </summary>
    public class About : System.Windows.Forms.Form
    {
		#region constructors
		/// <summary>
		/// The chained parameterless constructor runs first, so every label exists before
		/// SetLabelTexts fills it.
		/// </summary>
		public About(IWatchdog watchdog) : this()
		{
			SetLabelTexts(watchdog);
		}
		/// <summary>
		/// Used alone, the dialog keeps the designer placeholders such as "0.01".
		/// </summary>
		public About() : base()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
		#endregion
               
		#region private methods
		
		private void SetLabelTexts(IWatchdog watchdog)
		{
			m_Lb_Title_Svc.Text = AssemblyContext.GetProductString("TSA_Srv_NameAbr");
			m_Lb_Title_Ui.Text = AssemblyContext.GetProductString("TSA_Ui_NameAbr");
			m_Lb_Desc_Svc.Text = AssemblyContext.GetProductString("TSA_Srv_Name");
			m_Lb_Desc_Ui.Text = AssemblyContext.GetProductString("TSA_Ui_Name");

			// Picks the image nearest 256x256 from the icon. It is converted twice so each picture
			// box gets its own bitmap.
			Icon icon = new Icon(AssemblyContext.GetProductIcon("ProductIcon"),256,256);
			this.m_Pb_Service.Image = icon.ToBitmap();
			this.m_Pb_Ui.Image = icon.ToBitmap();
			this.Icon = AssemblyContext.GetProductIcon("ProductIcon");


			
			// set of UI-Version
			Assembly assmbly = Assembly.GetExecutingAssembly();
			Version vers = assmbly.GetName().Version;
			// Only major and minor go here and build goes below, so assembly version 2.5.1234.0
			// shows "2.5" and "1234"; revision is dropped.
			m_Lb_VersionVersion_Ui.Text = vers.Major.ToString() + "." + vers.Minor.ToString(); 
			m_Lb_BuildVersion_Ui.Text = vers.Build.ToString();
            
			FileVersionInfo info = FileVersionInfo.GetVersionInfo(assmbly.Location);
			
			// A comment of one character counts as empty, so "x" gives an empty label but
			// "Nightly" is shown.
			if(info.Comments.Length > 1)
			{
				m_Lb_TeamBuildVersion_Ui.Text = info.Comments;
			}
			else
			{
				m_Lb_TeamBuildVersion_Ui.Text = string.Empty;
			}
			// The UI labels are already set, so any exception here leaves them intact and replaces
			// only the three service values.
			try
			{
				// get Version-Information from Watchdog
				WatchdogVersion watchdogVersion = watchdog.GetVersion();
				vers = watchdogVersion.Version; 
				m_Lb_VersionVersion_Svc.Text =  vers.Major.ToString() + "." + vers.Minor.ToString();
				m_Lb_BuildVersion_Svc.Text = vers.Build.ToString();
			
				if(info.Comments.Length > 1)
				{
					m_Lb_TeamBuildVersion_Svc.Text = watchdogVersion.FileVersionInfoComments;
				}
				else
				{
					m_Lb_TeamBuildVersion_Svc.Text = string.Empty;
				}
			}
			catch(Exception)
			{
				// no connection to watchdog
				m_Lb_VersionVersion_Svc.Text =  "No Connection";
				m_Lb_BuildVersion_Svc.Text = "No Connection";
				m_Lb_TeamBuildVersion_Svc.Text = "No Connection";
			}
		}

		#endregion
		
		#region event handling
		private void About_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// Opens the About topic in TSA.chm.
			Help.ShowHelp(this, "TSA.chm", "TSA_DLG_About.htm");
			// Marking the event handled stops the help request from going on to a parent control.
			hlpevent.Handled = true;
		}
		
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// When called from a finalizer (disposing false), managed components are left alone.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}


		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TabControl m_TabControl;
		private System.Windows.Forms.TabPage m_Tp_Service;
		private System.Windows.Forms.TabPage m_Tp_Ui;
		private System.Windows.Forms.Label m_Lb_Copyright;
		private System.Windows.Forms.Button m_Bt_OK;
		private System.Windows.Forms.PictureBox m_Pb_Service;
		private System.Windows.Forms.PictureBox m_Pb_Ui;
		private System.Windows.Forms.Label m_Lb_Desc_Svc;
		private System.Windows.Forms.Label m_Lb_Title_Svc;
		private System.Windows.Forms.Label m_Lb_Title_Ui;
		private System.Windows.Forms.Label m_Lb_Desc_Ui;
        private Label m_Lb_TeamBuildVersion_Svc;
        private Label m_Lb_TeamBuild_Svc;
        private Label m_Lb_BuildVersion_Svc;
        private Label m_Lb_VersionVersion_Svc;
        private Label m_Lb_Build_Svc;
        private Label m_Lb_Version_Svc;
        private Label m_Lb_TeamBuildVersion_Ui;
        private Label m_Lb_BuildVersion_Ui;
        private Label m_Lb_VersionVersion_Ui;
        private Label m_Lb_TeamBuild_Ui;
        private Label m_Lb_Build_Ui;
        private Label m_Lb_Version_Ui;

        #endregion


		#region Windows Form Designer generated code
		/// <summary>
		/// Layout is suspended while the controls are configured and resumed at the end.
		/// AcceptButton lets Enter close the dialog through OK.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(About));
			this.m_TabControl = new System.Windows.Forms.TabControl();
			this.m_Tp_Service = new System.Windows.Forms.TabPage();
            this.m_Lb_TeamBuildVersion_Svc = new System.Windows.Forms.Label();
            this.m_Lb_TeamBuild_Svc = new System.Windows.Forms.Label();
            this.m_Lb_BuildVersion_Svc = new System.Windows.Forms.Label();
            this.m_Lb_VersionVersion_Svc = new System.Windows.Forms.Label();
            this.m_Lb_Build_Svc = new System.Windows.Forms.Label();
            this.m_Lb_Version_Svc = new System.Windows.Forms.Label();
            this.m_Lb_Desc_Svc = new System.Windows.Forms.Label();
            this.m_Lb_Title_Svc = new System.Windows.Forms.Label();
            this.m_Pb_Service = new System.Windows.Forms.PictureBox();
			this.m_Tp_Ui = new System.Windows.Forms.TabPage();
            this.m_Lb_TeamBuildVersion_Ui = new System.Windows.Forms.Label();
            this.m_Lb_BuildVersion_Ui = new System.Windows.Forms.Label();
            this.m_Lb_VersionVersion_Ui = new System.Windows.Forms.Label();
            this.m_Lb_TeamBuild_Ui = new System.Windows.Forms.Label();
            this.m_Lb_Build_Ui = new System.Windows.Forms.Label();
            this.m_Lb_Version_Ui = new System.Windows.Forms.Label();
            this.m_Lb_Desc_Ui = new System.Windows.Forms.Label();
            this.m_Lb_Title_Ui = new System.Windows.Forms.Label();
            this.m_Pb_Ui = new System.Windows.Forms.PictureBox();
            this.m_Lb_Copyright = new System.Windows.Forms.Label();
            this.m_Bt_OK = new System.Windows.Forms.Button();
            this.m_TabControl.SuspendLayout();
            this.m_Tp_Service.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_Pb_Service)).BeginInit();
            this.m_Tp_Ui.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_Pb_Ui)).BeginInit();
            this.SuspendLayout();
            // 
            // m_TabControl
            // 
            this.m_TabControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_TabControl.Controls.Add(this.m_Tp_Service);
            this.m_TabControl.Controls.Add(this.m_Tp_Ui);
            this.m_TabControl.Location = new System.Drawing.Point(12, 12);
            this.m_TabControl.Name = "m_TabControl";
            this.m_TabControl.SelectedIndex = 0;
            this.m_TabControl.Size = new System.Drawing.Size(480, 289);
            this.m_TabControl.TabIndex = 0;
            // 
            // m_Tp_Service
            // 
            this.m_Tp_Service.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(128)));
            this.m_Tp_Service.Controls.Add(this.m_Lb_TeamBuildVersion_Svc);
            this.m_Tp_Service.Controls.Add(this.m_Lb_TeamBuild_Svc);
            this.m_Tp_Service.Controls.Add(this.m_Lb_BuildVersion_Svc);
            this.m_Tp_Service.Controls.Add(this.m_Lb_VersionVersion_Svc);
            this.m_Tp_Service.Controls.Add(this.m_Lb_Build_Svc);
            this.m_Tp_Service.Controls.Add(this.m_Lb_Version_Svc);
            this.m_Tp_Service.Controls.Add(this.m_Lb_Desc_Svc);
            this.m_Tp_Service.Controls.Add(this.m_Lb_Title_Svc);
            this.m_Tp_Service.Controls.Add(this.m_Pb_Service);
            this.m_Tp_Service.Location = new System.Drawing.Point(4, 22);
            this.m_Tp_Service.Name = "m_Tp_Service";
            this.m_Tp_Service.Padding = new System.Windows.Forms.Padding(3);
            this.m_Tp_Service.Size = new System.Drawing.Size(472, 263);
            this.m_Tp_Service.TabIndex = 0;
            this.m_Tp_Service.Text = "Version TSA Service";
            // 
            // m_Lb_TeamBuildVersion_Svc
            // 
            this.m_Lb_TeamBuildVersion_Svc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_TeamBuildVersion_Svc.Location = new System.Drawing.Point(247, 156);
            this.m_Lb_TeamBuildVersion_Svc.Name = "m_Lb_TeamBuildVersion_Svc";
            this.m_Lb_TeamBuildVersion_Svc.Size = new System.Drawing.Size(219, 16);
            this.m_Lb_TeamBuildVersion_Svc.TabIndex = 18;
            this.m_Lb_TeamBuildVersion_Svc.Text = "0.01";
            // 
            // m_Lb_TeamBuild_Svc
            // 
            this.m_Lb_TeamBuild_Svc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_TeamBuild_Svc.Location = new System.Drawing.Point(160, 156);
            this.m_Lb_TeamBuild_Svc.Name = "m_Lb_TeamBuild_Svc";
            this.m_Lb_TeamBuild_Svc.Size = new System.Drawing.Size(104, 16);
            this.m_Lb_TeamBuild_Svc.TabIndex = 17;
            this.m_Lb_TeamBuild_Svc.Text = "Team Build";
            // 
            // m_Lb_BuildVersion_Svc
            // 
            this.m_Lb_BuildVersion_Svc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_BuildVersion_Svc.Location = new System.Drawing.Point(247, 132);
            this.m_Lb_BuildVersion_Svc.Name = "m_Lb_BuildVersion_Svc";
            this.m_Lb_BuildVersion_Svc.Size = new System.Drawing.Size(219, 16);
            this.m_Lb_BuildVersion_Svc.TabIndex = 15;
            this.m_Lb_BuildVersion_Svc.Text = "0.01";
            // 
            // m_Lb_VersionVersion_Svc
            // 
            this.m_Lb_VersionVersion_Svc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_VersionVersion_Svc.Location = new System.Drawing.Point(247, 108);
            this.m_Lb_VersionVersion_Svc.Name = "m_Lb_VersionVersion_Svc";
            this.m_Lb_VersionVersion_Svc.Size = new System.Drawing.Size(219, 16);
            this.m_Lb_VersionVersion_Svc.TabIndex = 14;
            this.m_Lb_VersionVersion_Svc.Text = "0.01";
            // 
            // m_Lb_Build_Svc
            // 
            this.m_Lb_Build_Svc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_Build_Svc.Location = new System.Drawing.Point(160, 132);
            this.m_Lb_Build_Svc.Name = "m_Lb_Build_Svc";
            this.m_Lb_Build_Svc.Size = new System.Drawing.Size(48, 16);
            this.m_Lb_Build_Svc.TabIndex = 12;
            this.m_Lb_Build_Svc.Text = "Build";
            // 
            // m_Lb_Version_Svc
            // 
            this.m_Lb_Version_Svc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_Version_Svc.Location = new System.Drawing.Point(160, 108);
            this.m_Lb_Version_Svc.Name = "m_Lb_Version_Svc";
            this.m_Lb_Version_Svc.Size = new System.Drawing.Size(48, 16);
            this.m_Lb_Version_Svc.TabIndex = 11;
            this.m_Lb_Version_Svc.Text = "Version";
            // 
            // m_Lb_Desc_Svc
            // 
            this.m_Lb_Desc_Svc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_Desc_Svc.Location = new System.Drawing.Point(160, 48);
            this.m_Lb_Desc_Svc.Name = "m_Lb_Desc_Svc";
            this.m_Lb_Desc_Svc.Size = new System.Drawing.Size(216, 16);
            this.m_Lb_Desc_Svc.TabIndex = 2;
            this.m_Lb_Desc_Svc.Text = "Brimeto Service Administrator Service";
            // 
            // m_Lb_Title_Svc
            // 
            this.m_Lb_Title_Svc.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.m_Lb_Title_Svc.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_Title_Svc.Location = new System.Drawing.Point(160, 24);
            this.m_Lb_Title_Svc.Name = "m_Lb_Title_Svc";
            this.m_Lb_Title_Svc.Size = new System.Drawing.Size(106, 16);
            this.m_Lb_Title_Svc.TabIndex = 1;
            this.m_Lb_Title_Svc.Text = "TSA Service";
            // 
            // m_Pb_Service
            // 
            this.m_Pb_Service.Image = ((System.Drawing.Image)(resources.GetObject("m_Pb_Service.Image")));
            this.m_Pb_Service.Location = new System.Drawing.Point(19, 40);
            this.m_Pb_Service.Name = "m_Pb_Service";
            this.m_Pb_Service.Size = new System.Drawing.Size(125, 112);
            this.m_Pb_Service.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_Pb_Service.TabIndex = 0;
            this.m_Pb_Service.TabStop = false;
            // 
            // m_Tp_Ui
            // 
            this.m_Tp_Ui.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(128)));
            this.m_Tp_Ui.Controls.Add(this.m_Lb_TeamBuildVersion_Ui);
            this.m_Tp_Ui.Controls.Add(this.m_Lb_BuildVersion_Ui);
            this.m_Tp_Ui.Controls.Add(this.m_Lb_VersionVersion_Ui);
            this.m_Tp_Ui.Controls.Add(this.m_Lb_TeamBuild_Ui);
            this.m_Tp_Ui.Controls.Add(this.m_Lb_Build_Ui);
            this.m_Tp_Ui.Controls.Add(this.m_Lb_Version_Ui);
            this.m_Tp_Ui.Controls.Add(this.m_Lb_Desc_Ui);
            this.m_Tp_Ui.Controls.Add(this.m_Lb_Title_Ui);
            this.m_Tp_Ui.Controls.Add(this.m_Pb_Ui);
            this.m_Tp_Ui.Location = new System.Drawing.Point(4, 22);
            this.m_Tp_Ui.Name = "m_Tp_Ui";
            this.m_Tp_Ui.Padding = new System.Windows.Forms.Padding(3);
            this.m_Tp_Ui.Size = new System.Drawing.Size(472, 263);
            this.m_Tp_Ui.TabIndex = 1;
            this.m_Tp_Ui.Text = "Version TSA UI";
            // 
            // m_Lb_TeamBuildVersion_Ui
            // 
            this.m_Lb_TeamBuildVersion_Ui.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_TeamBuildVersion_Ui.Location = new System.Drawing.Point(247, 156);
            this.m_Lb_TeamBuildVersion_Ui.Name = "m_Lb_TeamBuildVersion_Ui";
            this.m_Lb_TeamBuildVersion_Ui.Size = new System.Drawing.Size(219, 16);
            this.m_Lb_TeamBuildVersion_Ui.TabIndex = 25;
            this.m_Lb_TeamBuildVersion_Ui.Text = "0.01";
            // 
            // m_Lb_BuildVersion_Ui
            // 
            this.m_Lb_BuildVersion_Ui.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_BuildVersion_Ui.Location = new System.Drawing.Point(247, 132);
            this.m_Lb_BuildVersion_Ui.Name = "m_Lb_BuildVersion_Ui";
            this.m_Lb_BuildVersion_Ui.Size = new System.Drawing.Size(219, 16);
            this.m_Lb_BuildVersion_Ui.TabIndex = 23;
            this.m_Lb_BuildVersion_Ui.Text = "0.01";
            // 
            // m_Lb_VersionVersion_Ui
            // 
            this.m_Lb_VersionVersion_Ui.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_VersionVersion_Ui.Location = new System.Drawing.Point(247, 108);
            this.m_Lb_VersionVersion_Ui.Name = "m_Lb_VersionVersion_Ui";
            this.m_Lb_VersionVersion_Ui.Size = new System.Drawing.Size(219, 16);
            this.m_Lb_VersionVersion_Ui.TabIndex = 22;
            this.m_Lb_VersionVersion_Ui.Text = "0.01";
            // 
            // m_Lb_TeamBuild_Ui
            // 
            this.m_Lb_TeamBuild_Ui.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_TeamBuild_Ui.Location = new System.Drawing.Point(160, 156);
            this.m_Lb_TeamBuild_Ui.Name = "m_Lb_TeamBuild_Ui";
            this.m_Lb_TeamBuild_Ui.Size = new System.Drawing.Size(104, 16);
            this.m_Lb_TeamBuild_Ui.TabIndex = 21;
            this.m_Lb_TeamBuild_Ui.Text = "Team Build";
            // 
            // m_Lb_Build_Ui
            // 
            this.m_Lb_Build_Ui.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_Build_Ui.Location = new System.Drawing.Point(160, 132);
            this.m_Lb_Build_Ui.Name = "m_Lb_Build_Ui";
            this.m_Lb_Build_Ui.Size = new System.Drawing.Size(48, 16);
            this.m_Lb_Build_Ui.TabIndex = 19;
            this.m_Lb_Build_Ui.Text = "Build";
            // 
            // m_Lb_Version_Ui
            // 
            this.m_Lb_Version_Ui.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_Version_Ui.Location = new System.Drawing.Point(160, 108);
            this.m_Lb_Version_Ui.Name = "m_Lb_Version_Ui";
            this.m_Lb_Version_Ui.Size = new System.Drawing.Size(48, 16);
            this.m_Lb_Version_Ui.TabIndex = 18;
            this.m_Lb_Version_Ui.Text = "Version";
            // 
            // m_Lb_Desc_Ui
            // 
            this.m_Lb_Desc_Ui.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_Desc_Ui.Location = new System.Drawing.Point(160, 48);
            this.m_Lb_Desc_Ui.Name = "m_Lb_Desc_Ui";
            this.m_Lb_Desc_Ui.Size = new System.Drawing.Size(216, 16);
            this.m_Lb_Desc_Ui.TabIndex = 3;
            this.m_Lb_Desc_Ui.Text = "Brimeto Service Administrator User Interface";
            // 
            // m_Lb_Title_Ui
            // 
            this.m_Lb_Title_Ui.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold);
            this.m_Lb_Title_Ui.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.m_Lb_Title_Ui.Location = new System.Drawing.Point(160, 24);
            this.m_Lb_Title_Ui.Name = "m_Lb_Title_Ui";
            this.m_Lb_Title_Ui.Size = new System.Drawing.Size(106, 16);
            this.m_Lb_Title_Ui.TabIndex = 2;
            this.m_Lb_Title_Ui.Text = "TSA UI";
            // 
            // m_Pb_Ui
            // 
            this.m_Pb_Ui.Image = ((System.Drawing.Image)(resources.GetObject("m_Pb_Ui.Image")));
            this.m_Pb_Ui.Location = new System.Drawing.Point(19, 40);
            this.m_Pb_Ui.Name = "m_Pb_Ui";
            this.m_Pb_Ui.Size = new System.Drawing.Size(125, 112);
            this.m_Pb_Ui.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.m_Pb_Ui.TabIndex = 1;
            this.m_Pb_Ui.TabStop = false;
            // 
            // m_Lb_Copyright
            // 
            this.m_Lb_Copyright.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_Lb_Copyright.AutoSize = true;
            this.m_Lb_Copyright.Location = new System.Drawing.Point(12, 312);
            this.m_Lb_Copyright.Name = "m_Lb_Copyright";
            this.m_Lb_Copyright.Size = new System.Drawing.Size(247, 13);
            this.m_Lb_Copyright.TabIndex = 1;
            this.m_Lb_Copyright.Text = "Copyright (C) 2004-2007 by Brimeto Prisavio GmbH";
            // 
            // m_Bt_OK
            // 
            this.m_Bt_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_Bt_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_Bt_OK.Location = new System.Drawing.Point(417, 307);
            this.m_Bt_OK.Name = "m_Bt_OK";
            this.m_Bt_OK.Size = new System.Drawing.Size(75, 23);
            this.m_Bt_OK.TabIndex = 2;
            this.m_Bt_OK.Text = "OK";
            this.m_Bt_OK.UseVisualStyleBackColor = true;
            // 
            // About
            // 
            this.AcceptButton = this.m_Bt_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(504, 342);
            this.Controls.Add(this.m_Bt_OK);
            this.Controls.Add(this.m_Lb_Copyright);
            this.Controls.Add(this.m_TabControl);
            this.Name = "About";
            this.Text = "About";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.About_HelpRequested);
            this.m_TabControl.ResumeLayout(false);
            this.m_Tp_Service.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_Pb_Service)).EndInit();
            this.m_Tp_Ui.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.m_Pb_Ui)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion


      
        




	}
}
