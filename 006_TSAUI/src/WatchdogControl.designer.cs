namespace TSA.UI
{
	partial class WatchdogControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			ReleaseFromConfig();
			if ( disposing && ( components != null ) )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			Infragistics.Win.ValueListItem valueListItem1 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.ValueListItem valueListItem2 = new Infragistics.Win.ValueListItem();
			Infragistics.Win.Appearance appearance16 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance19 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance20 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand1 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Services", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn1 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Control");
			Infragistics.Win.Appearance appearance6 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn2 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn3 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("StartupType");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn4 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ConfigFile");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn8 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("RunningStatus");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn9 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("HealthStatus");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn31 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Restart");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn32 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("RealName");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn33 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("RestartUtc");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn10 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("HealthChangeReason");
			Infragistics.Win.Appearance appearance21 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance11 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance13 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance17 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance15 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance9 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance3 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance5 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance28 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance22 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance25 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance1 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridBand ultraGridBand2 = new Infragistics.Win.UltraWinGrid.UltraGridBand("Applications", -1);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn26 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("CommandLine");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn12 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Control");
			Infragistics.Win.Appearance appearance14 = new Infragistics.Win.Appearance();
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn13 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("Name", -1, null, 0, Infragistics.Win.UltraWinGrid.SortIndicator.Ascending, false);
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn14 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("ConfigFile");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn15 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("RunningStatus");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn16 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("HealthStatus");
			Infragistics.Win.UltraWinGrid.UltraGridColumn ultraGridColumn27 = new Infragistics.Win.UltraWinGrid.UltraGridColumn("HealthChangeReason");
			Infragistics.Win.Appearance appearance4 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance31 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance12 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance10 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance8 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance24 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance26 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance2 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance30 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance29 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance18 = new Infragistics.Win.Appearance();
			Infragistics.Win.Appearance appearance7 = new Infragistics.Win.Appearance();
			this.m_StartupTypeEditor = new Infragistics.Win.UltraWinEditors.UltraComboEditor();
			this.m_Group_Services = new System.Windows.Forms.GroupBox();
			this.m_Grid_Services = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.m_Data = new System.Data.DataSet();
			this.m_Services = new System.Data.DataTable();
			this.m_Cl_Svc_Control = new System.Data.DataColumn();
			this.m_Cl_Svc_Name = new System.Data.DataColumn();
			this.m_Cl_Svc_StartupType = new System.Data.DataColumn();
			this.m_Cl_Svc_Config = new System.Data.DataColumn();
			this.m_Cl_Svc_Running = new System.Data.DataColumn();
			this.m_Cl_Svc_Health = new System.Data.DataColumn();
			this.m_Cl_Svc_Restart = new System.Data.DataColumn();
			this.m_Cl_Svc_RealName = new System.Data.DataColumn();
			this.m_Cl_Svc_RestartUtc = new System.Data.DataColumn();
			this.m_Cl_Svc_HCR = new System.Data.DataColumn();
			this.m_Applications = new System.Data.DataTable();
			this.m_Cl_App_CmdLine = new System.Data.DataColumn();
			this.m_Cl_App_Control = new System.Data.DataColumn();
			this.m_Cl_App_Name = new System.Data.DataColumn();
			this.m_Cl_App_Config = new System.Data.DataColumn();
			this.m_Cl_App_Running = new System.Data.DataColumn();
			this.m_Cl_App_Health = new System.Data.DataColumn();
			this.m_Cl_App_HCR = new System.Data.DataColumn();
			this.m_Bt_StopService = new System.Windows.Forms.Button();
			this.m_Bt_StartService = new System.Windows.Forms.Button();
			this.m_Bt_Remove = new System.Windows.Forms.Button();
			this.m_Bt_Modify = new System.Windows.Forms.Button();
			this.m_Bt_Add = new System.Windows.Forms.Button();
			this.m_Group_Applications = new System.Windows.Forms.GroupBox();
			this.m_Grid_Applications = new Infragistics.Win.UltraWinGrid.UltraGrid();
			this.m_Bt_StopApp = new System.Windows.Forms.Button();
			this.m_Bt_StartApp = new System.Windows.Forms.Button();
			this.m_Label_LostConnection = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.m_Bt_RestartService = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.m_StartupTypeEditor)).BeginInit();
			this.m_Group_Services.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_Grid_Services)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_Data)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_Services)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_Applications)).BeginInit();
			this.m_Group_Applications.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_Grid_Applications)).BeginInit();
			this.SuspendLayout();
			// 
			// m_StartupTypeEditor
			// 
			this.m_StartupTypeEditor.DropDownStyle = Infragistics.Win.DropDownStyle.DropDownList;
			valueListItem1.DataValue = Brimeto.IS.Watchdog.StartupType.Automatic;
			valueListItem1.DisplayText = "Automatic";
			valueListItem2.DataValue = Brimeto.IS.Watchdog.StartupType.Manual;
			valueListItem2.DisplayText = "Manual";
			this.m_StartupTypeEditor.Items.Add(valueListItem1);
			this.m_StartupTypeEditor.Items.Add(valueListItem2);
			this.m_StartupTypeEditor.Location = new System.Drawing.Point(113, 0);
			this.m_StartupTypeEditor.Name = "m_StartupTypeEditor";
			this.m_StartupTypeEditor.Nullable = false;
			this.m_StartupTypeEditor.ReadOnly = true;
			this.m_StartupTypeEditor.Size = new System.Drawing.Size(144, 21);
			this.m_StartupTypeEditor.TabIndex = 8;
			this.m_StartupTypeEditor.Visible = false;
			// 
			// m_Group_Services
			// 
			this.m_Group_Services.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_Group_Services.Controls.Add(this.m_Bt_RestartService);
			this.m_Group_Services.Controls.Add(this.m_Grid_Services);
			this.m_Group_Services.Controls.Add(this.m_StartupTypeEditor);
			this.m_Group_Services.Controls.Add(this.m_Bt_StopService);
			this.m_Group_Services.Controls.Add(this.m_Bt_StartService);
			this.m_Group_Services.Location = new System.Drawing.Point(0, 0);
			this.m_Group_Services.Name = "m_Group_Services";
			this.m_Group_Services.Size = new System.Drawing.Size(774, 150);
			this.m_Group_Services.TabIndex = 0;
			this.m_Group_Services.TabStop = false;
			this.m_Group_Services.Text = "Configure services";
			// 
			// m_Grid_Services
			// 
			this.m_Grid_Services.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Grid_Services.DataSource = this.m_Data;
			appearance16.BackColor = System.Drawing.SystemColors.Window;
			appearance16.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.m_Grid_Services.DisplayLayout.Appearance = appearance16;
			this.m_Grid_Services.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
			appearance19.TextHAlign = Infragistics.Win.HAlign.Center;
			ultraGridColumn1.Header.Appearance = appearance19;
			ultraGridColumn1.Header.VisiblePosition = 0;
			ultraGridColumn1.Width = 55;
			ultraGridColumn2.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn2.Header.VisiblePosition = 2;
			ultraGridColumn2.Width = 251;
			ultraGridColumn3.EditorControl = this.m_StartupTypeEditor;
			ultraGridColumn3.Header.VisiblePosition = 3;
			ultraGridColumn3.Width = 81;
			ultraGridColumn4.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn4.Header.VisiblePosition = 4;
			ultraGridColumn4.Hidden = true;
			ultraGridColumn8.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn8.Header.VisiblePosition = 5;
			ultraGridColumn8.Width = 94;
			ultraGridColumn9.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn9.Header.VisiblePosition = 7;
			ultraGridColumn9.Width = 85;
			appearance20.TextHAlign = Infragistics.Win.HAlign.Center;
			ultraGridColumn31.Header.Appearance = appearance20;
			ultraGridColumn31.Header.VisiblePosition = 1;
			ultraGridColumn31.Width = 52;
			ultraGridColumn32.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn32.ExcludeFromColumnChooser = Infragistics.Win.UltraWinGrid.ExcludeFromColumnChooser.True;
			ultraGridColumn32.Header.VisiblePosition = 8;
			ultraGridColumn32.Hidden = true;
			ultraGridColumn33.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn33.Format = "yyyy-MM-dd HH:mm:ss";
			ultraGridColumn33.Header.VisiblePosition = 6;
			ultraGridColumn33.Hidden = true;
			ultraGridColumn33.Width = 109;
			ultraGridColumn10.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn10.Header.Caption = "Details";
			ultraGridColumn10.Header.VisiblePosition = 9;
			ultraGridBand1.Columns.AddRange(new object[] {
            ultraGridColumn1,
            ultraGridColumn2,
            ultraGridColumn3,
            ultraGridColumn4,
            ultraGridColumn8,
            ultraGridColumn9,
            ultraGridColumn31,
            ultraGridColumn32,
            ultraGridColumn33,
            ultraGridColumn10});
			this.m_Grid_Services.DisplayLayout.BandsSerializer.Add(ultraGridBand1);
			this.m_Grid_Services.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.m_Grid_Services.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance21.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance21.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance21.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance21.BorderColor = System.Drawing.SystemColors.Window;
			this.m_Grid_Services.DisplayLayout.GroupByBox.Appearance = appearance21;
			appearance11.ForeColor = System.Drawing.SystemColors.GrayText;
			this.m_Grid_Services.DisplayLayout.GroupByBox.BandLabelAppearance = appearance11;
			this.m_Grid_Services.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance13.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance13.BackColor2 = System.Drawing.SystemColors.Control;
			appearance13.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance13.ForeColor = System.Drawing.SystemColors.GrayText;
			this.m_Grid_Services.DisplayLayout.GroupByBox.PromptAppearance = appearance13;
			this.m_Grid_Services.DisplayLayout.MaxColScrollRegions = 1;
			this.m_Grid_Services.DisplayLayout.MaxRowScrollRegions = 1;
			appearance17.BackColor = System.Drawing.SystemColors.Highlight;
			appearance17.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.m_Grid_Services.DisplayLayout.Override.ActiveCellAppearance = appearance17;
			appearance15.BackColor = System.Drawing.SystemColors.Highlight;
			appearance15.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.m_Grid_Services.DisplayLayout.Override.ActiveRowAppearance = appearance15;
			this.m_Grid_Services.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.m_Grid_Services.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance9.BackColor = System.Drawing.SystemColors.Window;
			this.m_Grid_Services.DisplayLayout.Override.CardAreaAppearance = appearance9;
			appearance3.BorderColor = System.Drawing.Color.Silver;
			appearance3.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.m_Grid_Services.DisplayLayout.Override.CellAppearance = appearance3;
			this.m_Grid_Services.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.m_Grid_Services.DisplayLayout.Override.CellPadding = 0;
			appearance5.BackColor = System.Drawing.SystemColors.Control;
			appearance5.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance5.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance5.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance5.BorderColor = System.Drawing.SystemColors.Window;
			this.m_Grid_Services.DisplayLayout.Override.GroupByRowAppearance = appearance5;
			appearance28.TextHAlign = Infragistics.Win.HAlign.Left;
			this.m_Grid_Services.DisplayLayout.Override.HeaderAppearance = appearance28;
			this.m_Grid_Services.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.m_Grid_Services.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance22.BackColor = System.Drawing.SystemColors.Window;
			appearance22.BorderColor = System.Drawing.Color.Silver;
			this.m_Grid_Services.DisplayLayout.Override.RowAppearance = appearance22;
			this.m_Grid_Services.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.m_Grid_Services.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.m_Grid_Services.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.m_Grid_Services.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
			appearance25.BackColor = System.Drawing.SystemColors.ControlLight;
			this.m_Grid_Services.DisplayLayout.Override.TemplateAddRowAppearance = appearance25;
			this.m_Grid_Services.DisplayLayout.Override.TipStyleCell = Infragistics.Win.UltraWinGrid.TipStyle.Hide;
			this.m_Grid_Services.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.m_Grid_Services.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.m_Grid_Services.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.m_Grid_Services.Location = new System.Drawing.Point(6, 19);
			this.m_Grid_Services.Name = "m_Grid_Services";
			this.m_Grid_Services.Size = new System.Drawing.Size(762, 96);
			this.m_Grid_Services.TabIndex = 9;
			this.m_Grid_Services.Text = "ultraGrid1";
			this.m_Grid_Services.BeforeCellUpdate += new Infragistics.Win.UltraWinGrid.BeforeCellUpdateEventHandler(this.m_Grid_Services_BeforeCellUpdate);
			this.m_Grid_Services.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.m_Grid_Services_CellChange);
			this.m_Grid_Services.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.m_Grid_Services_MouseEnterElement);
			// 
			// m_Data
			// 
			this.m_Data.DataSetName = "Configuration";
			this.m_Data.Tables.AddRange(new System.Data.DataTable[] {
            this.m_Services,
            this.m_Applications});
			// 
			// m_Services
			// 
			this.m_Services.Columns.AddRange(new System.Data.DataColumn[] {
            this.m_Cl_Svc_Control,
            this.m_Cl_Svc_Name,
            this.m_Cl_Svc_StartupType,
            this.m_Cl_Svc_Config,
            this.m_Cl_Svc_Running,
            this.m_Cl_Svc_Health,
            this.m_Cl_Svc_Restart,
            this.m_Cl_Svc_RealName,
            this.m_Cl_Svc_RestartUtc,
            this.m_Cl_Svc_HCR});
			this.m_Services.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.UniqueConstraint("Constraint1", new string[] {
                        "RealName"}, true)});
			this.m_Services.PrimaryKey = new System.Data.DataColumn[] {
        this.m_Cl_Svc_RealName};
			this.m_Services.TableName = "Services";
			// 
			// m_Cl_Svc_Control
			// 
			this.m_Cl_Svc_Control.AllowDBNull = false;
			this.m_Cl_Svc_Control.ColumnName = "Control";
			this.m_Cl_Svc_Control.DataType = typeof(bool);
			this.m_Cl_Svc_Control.DefaultValue = false;
			// 
			// m_Cl_Svc_Name
			// 
			this.m_Cl_Svc_Name.ColumnName = "Name";
			// 
			// m_Cl_Svc_StartupType
			// 
			this.m_Cl_Svc_StartupType.Caption = "Startup Type";
			this.m_Cl_Svc_StartupType.ColumnName = "StartupType";
			this.m_Cl_Svc_StartupType.DataType = typeof(Brimeto.IS.Watchdog.StartupType);
			// 
			// m_Cl_Svc_Config
			// 
			this.m_Cl_Svc_Config.Caption = "Config File";
			this.m_Cl_Svc_Config.ColumnName = "ConfigFile";
			// 
			// m_Cl_Svc_Running
			// 
			this.m_Cl_Svc_Running.Caption = "Running Status";
			this.m_Cl_Svc_Running.ColumnName = "RunningStatus";
			// 
			// m_Cl_Svc_Health
			// 
			this.m_Cl_Svc_Health.Caption = "Health";
			this.m_Cl_Svc_Health.ColumnName = "HealthStatus";
			// 
			// m_Cl_Svc_Restart
			// 
			this.m_Cl_Svc_Restart.AllowDBNull = false;
			this.m_Cl_Svc_Restart.ColumnName = "Restart";
			this.m_Cl_Svc_Restart.DataType = typeof(bool);
			this.m_Cl_Svc_Restart.DefaultValue = false;
			// 
			// m_Cl_Svc_RealName
			// 
			this.m_Cl_Svc_RealName.AllowDBNull = false;
			this.m_Cl_Svc_RealName.Caption = "Real Name";
			this.m_Cl_Svc_RealName.ColumnName = "RealName";
			this.m_Cl_Svc_RealName.DefaultValue = "";
			// 
			// m_Cl_Svc_RestartUtc
			// 
			this.m_Cl_Svc_RestartUtc.Caption = "Restart Time (UTC)";
			this.m_Cl_Svc_RestartUtc.ColumnName = "RestartUtc";
			this.m_Cl_Svc_RestartUtc.DataType = typeof(System.DateTime);
			// 
			// m_Cl_Svc_HCR
			// 
			this.m_Cl_Svc_HCR.Caption = "Health Change Reason";
			this.m_Cl_Svc_HCR.ColumnName = "HealthChangeReason";
			// 
			// m_Applications
			// 
			this.m_Applications.Columns.AddRange(new System.Data.DataColumn[] {
            this.m_Cl_App_CmdLine,
            this.m_Cl_App_Control,
            this.m_Cl_App_Name,
            this.m_Cl_App_Config,
            this.m_Cl_App_Running,
            this.m_Cl_App_Health,
            this.m_Cl_App_HCR});
			this.m_Applications.Constraints.AddRange(new System.Data.Constraint[] {
            new System.Data.UniqueConstraint("Constraint1", new string[] {
                        "CommandLine"}, true)});
			this.m_Applications.PrimaryKey = new System.Data.DataColumn[] {
        this.m_Cl_App_CmdLine};
			this.m_Applications.TableName = "Applications";
			// 
			// m_Cl_App_CmdLine
			// 
			this.m_Cl_App_CmdLine.AllowDBNull = false;
			this.m_Cl_App_CmdLine.ColumnName = "CommandLine";
			this.m_Cl_App_CmdLine.DefaultValue = "";
			// 
			// m_Cl_App_Control
			// 
			this.m_Cl_App_Control.AllowDBNull = false;
			this.m_Cl_App_Control.ColumnName = "Control";
			this.m_Cl_App_Control.DataType = typeof(bool);
			this.m_Cl_App_Control.DefaultValue = false;
			// 
			// m_Cl_App_Name
			// 
			this.m_Cl_App_Name.AllowDBNull = false;
			this.m_Cl_App_Name.ColumnName = "Name";
			this.m_Cl_App_Name.DefaultValue = "";
			// 
			// m_Cl_App_Config
			// 
			this.m_Cl_App_Config.AllowDBNull = false;
			this.m_Cl_App_Config.Caption = "Program Arguments";
			this.m_Cl_App_Config.ColumnName = "ConfigFile";
			this.m_Cl_App_Config.DefaultValue = "";
			// 
			// m_Cl_App_Running
			// 
			this.m_Cl_App_Running.Caption = "Running Status";
			this.m_Cl_App_Running.ColumnName = "RunningStatus";
			// 
			// m_Cl_App_Health
			// 
			this.m_Cl_App_Health.Caption = "Health";
			this.m_Cl_App_Health.ColumnName = "HealthStatus";
			// 
			// m_Cl_App_HCR
			// 
			this.m_Cl_App_HCR.Caption = "Health Change Reason";
			this.m_Cl_App_HCR.ColumnName = "HealthChangeReason";
			// 
			// m_Bt_StopService
			// 
			this.m_Bt_StopService.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Bt_StopService.Location = new System.Drawing.Point(693, 121);
			this.m_Bt_StopService.Name = "m_Bt_StopService";
			this.m_Bt_StopService.Size = new System.Drawing.Size(75, 23);
			this.m_Bt_StopService.TabIndex = 4;
			this.m_Bt_StopService.Text = "Stop";
			this.m_Bt_StopService.UseVisualStyleBackColor = true;
			this.m_Bt_StopService.Click += new System.EventHandler(this.m_Bt_StopService_Click);
			// 
			// m_Bt_StartService
			// 
			this.m_Bt_StartService.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Bt_StartService.Location = new System.Drawing.Point(612, 121);
			this.m_Bt_StartService.Name = "m_Bt_StartService";
			this.m_Bt_StartService.Size = new System.Drawing.Size(75, 23);
			this.m_Bt_StartService.TabIndex = 3;
			this.m_Bt_StartService.Text = "Start";
			this.m_Bt_StartService.UseVisualStyleBackColor = true;
			this.m_Bt_StartService.Click += new System.EventHandler(this.m_Bt_StartService_Click);
			// 
			// m_Bt_Remove
			// 
			this.m_Bt_Remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_Bt_Remove.Location = new System.Drawing.Point(168, 118);
			this.m_Bt_Remove.Name = "m_Bt_Remove";
			this.m_Bt_Remove.Size = new System.Drawing.Size(75, 23);
			this.m_Bt_Remove.TabIndex = 2;
			this.m_Bt_Remove.Text = "Remove";
			this.m_Bt_Remove.UseVisualStyleBackColor = true;
			this.m_Bt_Remove.Click += new System.EventHandler(this.m_Bt_Remove_Click);
			// 
			// m_Bt_Modify
			// 
			this.m_Bt_Modify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_Bt_Modify.Location = new System.Drawing.Point(87, 118);
			this.m_Bt_Modify.Name = "m_Bt_Modify";
			this.m_Bt_Modify.Size = new System.Drawing.Size(75, 23);
			this.m_Bt_Modify.TabIndex = 1;
			this.m_Bt_Modify.Text = "Modify...";
			this.m_Bt_Modify.UseVisualStyleBackColor = true;
			this.m_Bt_Modify.Click += new System.EventHandler(this.m_Bt_Modify_Click);
			// 
			// m_Bt_Add
			// 
			this.m_Bt_Add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_Bt_Add.Location = new System.Drawing.Point(6, 118);
			this.m_Bt_Add.Name = "m_Bt_Add";
			this.m_Bt_Add.Size = new System.Drawing.Size(75, 23);
			this.m_Bt_Add.TabIndex = 0;
			this.m_Bt_Add.Text = "Add...";
			this.m_Bt_Add.UseVisualStyleBackColor = true;
			this.m_Bt_Add.Click += new System.EventHandler(this.m_Bt_Add_Click);
			// 
			// m_Group_Applications
			// 
			this.m_Group_Applications.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.m_Group_Applications.Controls.Add(this.m_Grid_Applications);
			this.m_Group_Applications.Controls.Add(this.m_Bt_Remove);
			this.m_Group_Applications.Controls.Add(this.m_Bt_Modify);
			this.m_Group_Applications.Controls.Add(this.m_Bt_StopApp);
			this.m_Group_Applications.Controls.Add(this.m_Bt_Add);
			this.m_Group_Applications.Controls.Add(this.m_Bt_StartApp);
			this.m_Group_Applications.Location = new System.Drawing.Point(0, 156);
			this.m_Group_Applications.Name = "m_Group_Applications";
			this.m_Group_Applications.Size = new System.Drawing.Size(774, 150);
			this.m_Group_Applications.TabIndex = 3;
			this.m_Group_Applications.TabStop = false;
			this.m_Group_Applications.Text = "Configure applications";
			// 
			// m_Grid_Applications
			// 
			this.m_Grid_Applications.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Grid_Applications.DataMember = "Applications";
			this.m_Grid_Applications.DataSource = this.m_Data;
			appearance4.BackColor = System.Drawing.SystemColors.Window;
			appearance4.BorderColor = System.Drawing.SystemColors.InactiveCaption;
			this.m_Grid_Applications.DisplayLayout.Appearance = appearance4;
			this.m_Grid_Applications.DisplayLayout.AutoFitStyle = Infragistics.Win.UltraWinGrid.AutoFitStyle.ExtendLastColumn;
			ultraGridColumn26.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn26.ExcludeFromColumnChooser = Infragistics.Win.UltraWinGrid.ExcludeFromColumnChooser.True;
			ultraGridColumn26.Header.VisiblePosition = 0;
			ultraGridColumn26.Hidden = true;
			ultraGridColumn26.Width = 114;
			appearance31.TextHAlign = Infragistics.Win.HAlign.Center;
			ultraGridColumn12.Header.Appearance = appearance31;
			ultraGridColumn12.Header.VisiblePosition = 1;
			ultraGridColumn12.Width = 55;
			ultraGridColumn13.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn13.Header.VisiblePosition = 2;
			ultraGridColumn13.Width = 183;
			ultraGridColumn14.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn14.Header.VisiblePosition = 3;
			ultraGridColumn14.Width = 205;
			ultraGridColumn15.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn15.Header.VisiblePosition = 4;
			ultraGridColumn15.Width = 94;
			ultraGridColumn16.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn16.Header.VisiblePosition = 5;
			ultraGridColumn16.Width = 82;
			ultraGridColumn27.CellActivation = Infragistics.Win.UltraWinGrid.Activation.NoEdit;
			ultraGridColumn27.Header.Caption = "Details";
			ultraGridColumn27.Header.VisiblePosition = 6;
			ultraGridBand2.Columns.AddRange(new object[] {
            ultraGridColumn26,
            ultraGridColumn12,
            ultraGridColumn13,
            ultraGridColumn14,
            ultraGridColumn15,
            ultraGridColumn16,
            ultraGridColumn27});
			this.m_Grid_Applications.DisplayLayout.BandsSerializer.Add(ultraGridBand2);
			this.m_Grid_Applications.DisplayLayout.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			this.m_Grid_Applications.DisplayLayout.CaptionVisible = Infragistics.Win.DefaultableBoolean.False;
			appearance12.BackColor = System.Drawing.SystemColors.ActiveBorder;
			appearance12.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance12.BackGradientStyle = Infragistics.Win.GradientStyle.Horizontal;
			appearance12.BorderColor = System.Drawing.SystemColors.Window;
			this.m_Grid_Applications.DisplayLayout.GroupByBox.Appearance = appearance12;
			appearance10.ForeColor = System.Drawing.SystemColors.GrayText;
			this.m_Grid_Applications.DisplayLayout.GroupByBox.BandLabelAppearance = appearance10;
			this.m_Grid_Applications.DisplayLayout.GroupByBox.BorderStyle = Infragistics.Win.UIElementBorderStyle.Solid;
			appearance8.BackColor = System.Drawing.SystemColors.ControlLightLight;
			appearance8.BackColor2 = System.Drawing.SystemColors.Control;
			appearance8.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance8.ForeColor = System.Drawing.SystemColors.GrayText;
			this.m_Grid_Applications.DisplayLayout.GroupByBox.PromptAppearance = appearance8;
			this.m_Grid_Applications.DisplayLayout.MaxColScrollRegions = 1;
			this.m_Grid_Applications.DisplayLayout.MaxRowScrollRegions = 1;
			appearance24.BackColor = System.Drawing.SystemColors.Highlight;
			appearance24.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.m_Grid_Applications.DisplayLayout.Override.ActiveCellAppearance = appearance24;
			appearance26.BackColor = System.Drawing.SystemColors.Highlight;
			appearance26.ForeColor = System.Drawing.SystemColors.HighlightText;
			this.m_Grid_Applications.DisplayLayout.Override.ActiveRowAppearance = appearance26;
			this.m_Grid_Applications.DisplayLayout.Override.BorderStyleCell = Infragistics.Win.UIElementBorderStyle.Dotted;
			this.m_Grid_Applications.DisplayLayout.Override.BorderStyleRow = Infragistics.Win.UIElementBorderStyle.Dotted;
			appearance2.BackColor = System.Drawing.SystemColors.Window;
			this.m_Grid_Applications.DisplayLayout.Override.CardAreaAppearance = appearance2;
			appearance30.BorderColor = System.Drawing.Color.Silver;
			appearance30.TextTrimming = Infragistics.Win.TextTrimming.EllipsisCharacter;
			this.m_Grid_Applications.DisplayLayout.Override.CellAppearance = appearance30;
			this.m_Grid_Applications.DisplayLayout.Override.CellClickAction = Infragistics.Win.UltraWinGrid.CellClickAction.EditAndSelectText;
			this.m_Grid_Applications.DisplayLayout.Override.CellPadding = 0;
			appearance18.BackColor = System.Drawing.SystemColors.Control;
			appearance18.BackColor2 = System.Drawing.SystemColors.ControlDark;
			appearance18.BackGradientAlignment = Infragistics.Win.GradientAlignment.Element;
			appearance18.BackGradientStyle = Infragistics.Win.GradientStyle.Vertical;
			appearance18.BorderColor = System.Drawing.SystemColors.Window;
			this.m_Grid_Applications.DisplayLayout.Override.GroupByRowAppearance = appearance18;
			appearance7.TextHAlign = Infragistics.Win.HAlign.Left;
			this.m_Grid_Applications.DisplayLayout.Override.HeaderAppearance = appearance7;
			this.m_Grid_Applications.DisplayLayout.Override.HeaderClickAction = Infragistics.Win.UltraWinGrid.HeaderClickAction.SortMulti;
			this.m_Grid_Applications.DisplayLayout.Override.HeaderStyle = Infragistics.Win.HeaderStyle.WindowsXPCommand;
			appearance1.BackColor = System.Drawing.SystemColors.Window;
			appearance1.BorderColor = System.Drawing.Color.Silver;
			this.m_Grid_Applications.DisplayLayout.Override.RowAppearance = appearance1;
			this.m_Grid_Applications.DisplayLayout.Override.RowSelectors = Infragistics.Win.DefaultableBoolean.False;
			this.m_Grid_Applications.DisplayLayout.Override.SelectTypeCell = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.m_Grid_Applications.DisplayLayout.Override.SelectTypeCol = Infragistics.Win.UltraWinGrid.SelectType.None;
			this.m_Grid_Applications.DisplayLayout.Override.SelectTypeRow = Infragistics.Win.UltraWinGrid.SelectType.None;
			appearance29.BackColor = System.Drawing.SystemColors.ControlLight;
			this.m_Grid_Applications.DisplayLayout.Override.TemplateAddRowAppearance = appearance29;
			this.m_Grid_Applications.DisplayLayout.Override.TipStyleCell = Infragistics.Win.UltraWinGrid.TipStyle.Hide;
			this.m_Grid_Applications.DisplayLayout.ScrollBounds = Infragistics.Win.UltraWinGrid.ScrollBounds.ScrollToFill;
			this.m_Grid_Applications.DisplayLayout.ScrollStyle = Infragistics.Win.UltraWinGrid.ScrollStyle.Immediate;
			this.m_Grid_Applications.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.m_Grid_Applications.Location = new System.Drawing.Point(6, 19);
			this.m_Grid_Applications.Name = "m_Grid_Applications";
			this.m_Grid_Applications.Size = new System.Drawing.Size(762, 93);
			this.m_Grid_Applications.TabIndex = 5;
			this.m_Grid_Applications.Text = "ultraGrid1";
			this.m_Grid_Applications.DoubleClick += new System.EventHandler(this.m_Grid_Applications_DoubleClick);
			this.m_Grid_Applications.CellChange += new Infragistics.Win.UltraWinGrid.CellEventHandler(this.m_Grid_Applications_CellChange);
			this.m_Grid_Applications.MouseEnterElement += new Infragistics.Win.UIElementEventHandler(this.m_Grid_Applications_MouseEnterElement);
			// 
			// m_Bt_StopApp
			// 
			this.m_Bt_StopApp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Bt_StopApp.Location = new System.Drawing.Point(693, 118);
			this.m_Bt_StopApp.Name = "m_Bt_StopApp";
			this.m_Bt_StopApp.Size = new System.Drawing.Size(75, 23);
			this.m_Bt_StopApp.TabIndex = 4;
			this.m_Bt_StopApp.Text = "Stop";
			this.m_Bt_StopApp.UseVisualStyleBackColor = true;
			this.m_Bt_StopApp.Visible = false;
			this.m_Bt_StopApp.Click += new System.EventHandler(this.m_Bt_StopApp_Click);
			// 
			// m_Bt_StartApp
			// 
			this.m_Bt_StartApp.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Bt_StartApp.Location = new System.Drawing.Point(612, 118);
			this.m_Bt_StartApp.Name = "m_Bt_StartApp";
			this.m_Bt_StartApp.Size = new System.Drawing.Size(75, 23);
			this.m_Bt_StartApp.TabIndex = 3;
			this.m_Bt_StartApp.Text = "Start";
			this.m_Bt_StartApp.UseVisualStyleBackColor = true;
			this.m_Bt_StartApp.Visible = false;
			this.m_Bt_StartApp.Click += new System.EventHandler(this.m_Bt_StartApp_Click);
			// 
			// m_Label_LostConnection
			// 
			this.m_Label_LostConnection.AutoSize = true;
			this.m_Label_LostConnection.Location = new System.Drawing.Point(165, 147);
			this.m_Label_LostConnection.Name = "m_Label_LostConnection";
			this.m_Label_LostConnection.Size = new System.Drawing.Size(243, 13);
			this.m_Label_LostConnection.TabIndex = 10;
			this.m_Label_LostConnection.Text = "Lost connection to the TSA service.";
			this.m_Label_LostConnection.Visible = false;
			// 
			// m_Bt_RestartService
			// 
			this.m_Bt_RestartService.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_Bt_RestartService.Location = new System.Drawing.Point(531, 121);
			this.m_Bt_RestartService.Name = "m_Bt_RestartService";
			this.m_Bt_RestartService.Size = new System.Drawing.Size(75, 23);
			this.m_Bt_RestartService.TabIndex = 10;
			this.m_Bt_RestartService.Text = "Restart";
			this.m_Bt_RestartService.UseVisualStyleBackColor = true;
			this.m_Bt_RestartService.Click += new System.EventHandler(this.m_Bt_RestartService_Click);
			// 
			// WatchdogControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_Label_LostConnection);
			this.Controls.Add(this.m_Group_Applications);
			this.Controls.Add(this.m_Group_Services);
			this.MinimumSize = new System.Drawing.Size(500, 240);
			this.Name = "WatchdogControl";
			this.Size = new System.Drawing.Size(774, 300);
			this.SizeChanged += new System.EventHandler(this.WatchdogControl_SizeChanged);
			((System.ComponentModel.ISupportInitialize)(this.m_StartupTypeEditor)).EndInit();
			this.m_Group_Services.ResumeLayout(false);
			this.m_Group_Services.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_Grid_Services)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_Data)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_Services)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_Applications)).EndInit();
			this.m_Group_Applications.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.m_Grid_Applications)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private System.Windows.Forms.GroupBox m_Group_Services;
		private System.Windows.Forms.Button m_Bt_StopService;
		private System.Windows.Forms.Button m_Bt_StartService;
		private System.Windows.Forms.Button m_Bt_Remove;
		private System.Windows.Forms.Button m_Bt_Modify;
		private System.Windows.Forms.Button m_Bt_Add;
		private System.Data.DataSet m_Data;
		private System.Data.DataTable m_Services;
		private System.Data.DataTable m_Applications;
		private System.Data.DataColumn m_Cl_App_CmdLine;
		private System.Data.DataColumn m_Cl_Svc_StartupType;
		private System.Data.DataColumn m_Cl_Svc_Name;
		private System.Data.DataColumn m_Cl_Svc_Config;
		private System.Data.DataColumn m_Cl_Svc_Control;
		private Infragistics.Win.UltraWinEditors.UltraComboEditor m_StartupTypeEditor;
		private System.Windows.Forms.GroupBox m_Group_Applications;
		private System.Windows.Forms.Button m_Bt_StopApp;
		private System.Windows.Forms.Button m_Bt_StartApp;
		private System.Data.DataColumn m_Cl_Svc_Running;
		private System.Data.DataColumn m_Cl_Svc_Health;
		private System.Data.DataColumn m_Cl_Svc_Restart;
		private System.Data.DataColumn m_Cl_App_Control;
		private System.Data.DataColumn m_Cl_App_Name;
		private System.Data.DataColumn m_Cl_App_Config;
		private System.Data.DataColumn m_Cl_App_Running;
		private System.Data.DataColumn m_Cl_App_Health;
		private Infragistics.Win.UltraWinGrid.UltraGrid m_Grid_Applications;
		private System.Data.DataColumn m_Cl_Svc_RealName;
		private System.Data.DataColumn m_Cl_Svc_RestartUtc;
		private System.Data.DataColumn m_Cl_Svc_HCR;
		private System.Data.DataColumn m_Cl_App_HCR;
		private Infragistics.Win.UltraWinGrid.UltraGrid m_Grid_Services;
		private System.Windows.Forms.Label m_Label_LostConnection;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Button m_Bt_RestartService;
	}
}
