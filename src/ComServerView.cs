/*
 * Shows one server connection in three workspace cells: a tree list of databases with their
 * collection and object counts, a grid of in-progress operations with query and kill buttons, and
 * a BSON tree of server status. RenderMe runs the three refresh methods in turn on one MMongo,
 * adds up data-access and rendering time through ref TimeSpans, and reports both to the status
 * bar. F5 and a successful kill call RenderMe again, while each cell's refresh button reruns only
 * its own part. Each refresh opens and closes its own connection scope, appends the command it
 * issued to the history object, and shows its own error dialog unless told to throw. One integer
 * field records which cell the user maximized so that ShowMe can maximize it again.
 */
using System;
using MongoDB.Bson;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.Utils;
using ComponentFactory.Krypton.Navigator;

namespace RenmeTo
{
	public class ComServerView : ComMDI
	{
		private System.ComponentModel.IContainer components;

        private TreeList gridDB;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colDatabase;
		private DevExpress.XtraTreeList.Columns.TreeListColumn colColl;
		private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
		private ImageList nodeImages;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colObjects;
        private ComponentFactory.Krypton.Workspace.KryptonWorkspace kWorkspace;
        private ComponentFactory.Krypton.Workspace.KryptonWorkspaceCell cellDatabase;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageDatabase;
        private ComponentFactory.Krypton.Workspace.KryptonWorkspaceSequence kryptonWorkspaceSequence1;
        private ComponentFactory.Krypton.Workspace.KryptonWorkspaceCell cellOperations;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageOperations;
        private ComponentFactory.Krypton.Workspace.KryptonWorkspaceCell cellStatus;
        private ComponentFactory.Krypton.Navigator.KryptonPage pageStatus;
        private ComBsonTree treeStatus;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridView gridOps;
        private ButtonSpecNavigator btnRefreshOps;
        private ButtonSpecNavigator btnRefreshStatus;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn colOpid;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn colOp;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn colActive;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn colNs;
        private DataGridViewTextBoxColumn colSecs;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn colLockType;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn colWaitingForLock;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn colClient;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn colDesc;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn colQuery;
        private ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn colKill;
        /// <summary>
        /// Backing field for Connection; every refresh builds a new MMongo from it.
        /// </summary>
        private MConnection _con;
		
		/// <summary>
		/// Fetched from MGlobal at the start of RenderMe; the refresh methods append command
		/// strings to it.
		/// </summary>
		private IMHistorical _history;
		/// <summary>
		/// Maximized-cell code shared by the three maximize handlers and read by ShowMe: 0 none, 1
		/// database, 2 operations, 3 status.
		/// </summary>
		private int _taxMaximized;
		
		/// <summary>
		/// InitializeComponent must run before BuildGui, because BuildGui sets options and docking
		/// on the controls it creates.
		/// </summary>
		public ComServerView()
            : base()
		{
            components = null;
            _con = null;
			_history = null;
			
			_taxMaximized = 0;
			
			InitializeComponent();
			
            BuildGui();
            InitializeGui(null);
		}

		protected override void Dispose(bool disposing)
		{
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the workspace root splits into the database cell and a vertical
        /// sequence that holds the operations cell above the status cell. It also wires the refresh
        /// buttons, maximize events, grid cell clicks and Load to the handlers below.
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComServerView));
            TreeMenu m = new TreeMenu();
            this.gridDB = new TreeList();
            this.colDatabase = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colColl = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colObjects = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.nodeImages = new System.Windows.Forms.ImageList(this.components);
            this.kWorkspace = new ComponentFactory.Krypton.Workspace.KryptonWorkspace();
            this.cellDatabase = new ComponentFactory.Krypton.Workspace.KryptonWorkspaceCell();
            this.pageDatabase = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.kryptonWorkspaceSequence1 = new ComponentFactory.Krypton.Workspace.KryptonWorkspaceSequence();
            this.cellOperations = new ComponentFactory.Krypton.Workspace.KryptonWorkspaceCell();
            this.btnRefreshOps = new ComponentFactory.Krypton.Navigator.ButtonSpecNavigator();
            this.pageOperations = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.gridOps = new ComponentFactory.Krypton.Toolkit.KryptonDataGridView();
            this.colOpid = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.colOp = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.colActive = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.colNs = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.colSecs = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colLockType = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.colWaitingForLock = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.colClient = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.colDesc = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewTextBoxColumn();
            this.colQuery = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.colKill = new ComponentFactory.Krypton.Toolkit.KryptonDataGridViewButtonColumn();
            this.cellStatus = new ComponentFactory.Krypton.Workspace.KryptonWorkspaceCell();
            this.btnRefreshStatus = new ComponentFactory.Krypton.Navigator.ButtonSpecNavigator();
            this.pageStatus = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.treeStatus = new ComBsonTree();
            ((System.ComponentModel.ISupportInitialize)(this.gridDB)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kWorkspace)).BeginInit();
            this.kWorkspace.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cellDatabase)).BeginInit();
            this.cellDatabase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageDatabase)).BeginInit();
            this.pageDatabase.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cellOperations)).BeginInit();
            this.cellOperations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageOperations)).BeginInit();
            this.pageOperations.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridOps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cellStatus)).BeginInit();
            this.cellStatus.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pageStatus)).BeginInit();
            this.pageStatus.SuspendLayout();
            this.SuspendLayout();
            //
            // gridDB
            //
            this.gridDB.Appearance.HeaderPanel.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridDB.Appearance.HeaderPanel.Options.UseFont = true;
            this.gridDB.Appearance.Row.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridDB.Appearance.Row.Options.UseFont = true;
            this.gridDB.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colDatabase,
            this.colColl,
            this.colObjects});
            this.gridDB.Location = new System.Drawing.Point(0, 0);
            this.gridDB.LookAndFeel.SkinName = "Blue";
            this.gridDB.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridDB.LookAndFeel.UseWindowsXPTheme = true;
            this.gridDB.Name = "gridDB";
            this.gridDB.OptionsBehavior.Editable = false;
            this.gridDB.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridDB.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemProgressBar1});
            this.gridDB.SelectImageList = this.nodeImages;
            this.gridDB.Size = new System.Drawing.Size(790, 848);
            this.gridDB.TabIndex = 0;
            this.gridDB.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.Solid;
            //
            // colDatabase
            //
            this.colDatabase.AppearanceHeader.Options.UseTextOptions = true;
            this.colDatabase.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colDatabase.Caption = "Database";
            this.colDatabase.FieldName = "Database";
            this.colDatabase.MinWidth = 22;
            this.colDatabase.Name = "colDatabase";
            this.colDatabase.OptionsColumn.AllowEdit = false;
            this.colDatabase.OptionsColumn.AllowMove = false;
            this.colDatabase.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Count;
            this.colDatabase.SummaryFooterStrFormat = "{0:N0}";
            this.colDatabase.Visible = true;
            this.colDatabase.VisibleIndex = 0;
            this.colDatabase.Width = 72;
            //
            // colColl
            //
            this.colColl.AppearanceCell.Options.UseTextOptions = true;
            this.colColl.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colColl.AppearanceHeader.Options.UseTextOptions = true;
            this.colColl.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colColl.Caption = "Collections";
            this.colColl.FieldName = "Collections";
            this.colColl.Name = "colColl";
            this.colColl.OptionsColumn.AllowEdit = false;
            this.colColl.OptionsColumn.AllowMove = false;
            this.colColl.SummaryFooterStrFormat = "{0:N0}";
            this.colColl.Visible = true;
            this.colColl.VisibleIndex = 1;
            this.colColl.Width = 45;
            //
            // colObjects
            //
            this.colObjects.AppearanceCell.Options.UseTextOptions = true;
            this.colObjects.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colObjects.AppearanceHeader.Options.UseTextOptions = true;
            this.colObjects.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.colObjects.Caption = "Objects";
            this.colObjects.FieldName = "Objects";
            this.colObjects.Name = "colObjects";
            this.colObjects.OptionsColumn.AllowEdit = false;
            this.colObjects.OptionsColumn.AllowMove = false;
            this.colObjects.Visible = true;
            this.colObjects.VisibleIndex = 2;
            this.colObjects.Width = 57;
            //
            // repositoryItemProgressBar1
            //
            this.repositoryItemProgressBar1.LookAndFeel.UseDefaultLookAndFeel = false;
            this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            this.repositoryItemProgressBar1.ShowTitle = true;
            this.repositoryItemProgressBar1.Step = 1;
            //
            // nodeImages
            //
            this.nodeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("nodeImages.ImageStream")));
            this.nodeImages.TransparentColor = System.Drawing.Color.Transparent;
            this.nodeImages.Images.SetKeyName(0, "next.ico");
            this.nodeImages.Images.SetKeyName(1, "alert.ico");
            //
            // kWorkspace
            //
            this.kWorkspace.AllowPageDrag = false;
            this.kWorkspace.Location = new System.Drawing.Point(0, 0);
            this.kWorkspace.Name = "kWorkspace";
            this.kWorkspace.Root.Children.AddRange(new System.ComponentModel.Component[] {
            this.cellDatabase,
            this.kryptonWorkspaceSequence1});
            this.kWorkspace.Root.StarSize = "1*,1*";
            this.kWorkspace.Root.UniqueName = "77cb180b29744fcf9058d3d0445cb18e";
            this.kWorkspace.Root.WorkspaceControl = this.kWorkspace;
            this.kWorkspace.Size = new System.Drawing.Size(1495, 883);
            this.kWorkspace.TabIndex = 21;
            this.kWorkspace.TabStop = false;
            //
            // cellDatabase
            //
            this.cellDatabase.AllowPageDrag = false;
            this.cellDatabase.AllowTabFocus = false;
            this.cellDatabase.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.cellDatabase.Button.ContextButtonDisplay = ButtonDisplay.Hide;
            this.cellDatabase.Header.HeaderValuesPrimary.Heading = "";
            this.cellDatabase.Name = "cellDatabase";
            this.cellDatabase.NavigatorMode = NavigatorMode.BarUserButtons;
            this.cellDatabase.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this.pageDatabase});
            this.cellDatabase.SelectedIndex = 0;
            this.cellDatabase.StarSize = "0.36*,0.36*";
            this.cellDatabase.UniqueName = "05c3b1a7a51b43c98d2b2153da3cbc56";
            this.cellDatabase.MaximizeRestoreClicked += new System.EventHandler(this.cellDatabase_MaximizeRestoreClicked);
            //
            // pageDatabase
            //
            this.pageDatabase.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageDatabase.Controls.Add(this.gridDB);
            this.pageDatabase.Flags = 65534;
            this.pageDatabase.LastVisibleSet = true;
            this.pageDatabase.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageDatabase.Name = "pageDatabase";
            this.pageDatabase.Size = new System.Drawing.Size(790, 848);
            this.pageDatabase.Text = "Database";
            this.pageDatabase.TextDescription = "Databases and Collections";
            this.pageDatabase.TextTitle = "Databases";
            this.pageDatabase.ToolTipTitle = "Page ToolTip";
            this.pageDatabase.UniqueName = "7d38b1225ee3411596fc408061c95aeb";
            //
            // kryptonWorkspaceSequence1
            //
            this.kryptonWorkspaceSequence1.Children.AddRange(new System.ComponentModel.Component[] {
            this.cellOperations,
            this.cellStatus});
            this.kryptonWorkspaceSequence1.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.kryptonWorkspaceSequence1.UniqueName = "c623fdc5ced445a28902f9d004600bae";
            this.kryptonWorkspaceSequence1.WorkspaceControl = null;
            //
            // cellOperations
            //
            this.cellOperations.AllowPageDrag = false;
            this.cellOperations.AllowTabFocus = false;
            this.cellOperations.Button.ButtonSpecs.AddRange(new ButtonSpecNavigator[] {
            this.btnRefreshOps});
            this.cellOperations.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.cellOperations.Button.ContextButtonDisplay = ButtonDisplay.Hide;
            this.cellOperations.Name = "cellOperations";
            this.cellOperations.NavigatorMode = NavigatorMode.BarUserButtons;
            this.cellOperations.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this.pageOperations});
            this.cellOperations.SelectedIndex = 0;
            this.cellOperations.UniqueName = "75c00aff36d84b56aa874666b6fa88c2";
            this.cellOperations.MaximizeRestoreClicked += new System.EventHandler(this.cellOperations_MaximizeRestoreClicked);
            //
            // btnRefreshOps
            //
            this.btnRefreshOps.Image = ((System.Drawing.Image)(resources.GetObject("btnRefreshOps.Image")));
            this.btnRefreshOps.ToolTipTitle = "Force Refresh: go to the server an retrieve the information again";
            this.btnRefreshOps.UniqueName = "26f9e3b6ed9a454d9b3e4c58f33ee924";
            this.btnRefreshOps.Click += new System.EventHandler(this.btnRefreshOps_Click);
            //
            // pageOperations
            //
            this.pageOperations.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageOperations.Controls.Add(this.gridOps);
            this.pageOperations.Flags = 65534;
            this.pageOperations.LastVisibleSet = true;
            this.pageOperations.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageOperations.Name = "pageOperations";
            this.pageOperations.Size = new System.Drawing.Size(701, 594);
            this.pageOperations.Text = "Operations";
            this.pageOperations.TextDescription = "Current Operations";
            this.pageOperations.TextTitle = "Current Operations";
            this.pageOperations.ToolTipTitle = "Page ToolTip";
            this.pageOperations.UniqueName = "5353f8e1d5c649eb89a53eff80bd6bc1";
            //
            // gridOps
            //
            this.gridOps.AllowUserToAddRows = false;
            this.gridOps.AllowUserToDeleteRows = false;
            this.gridOps.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.DisplayedCells;
            this.gridOps.Columns.AddRange(new DataGridViewColumn[] {
            this.colOpid,
            this.colOp,
            this.colActive,
            this.colNs,
            this.colSecs,
            this.colLockType,
            this.colWaitingForLock,
            this.colClient,
            this.colDesc,
            this.colQuery,
            this.colKill});
            this.gridOps.Location = new System.Drawing.Point(0, 0);
            this.gridOps.Name = "gridOps";
            this.gridOps.ReadOnly = true;
            this.gridOps.Size = new System.Drawing.Size(701, 594);
            this.gridOps.TabIndex = 0;
            this.gridOps.CellClick += new DataGridViewCellEventHandler(this.gridOps_CellClick);
            //
            // colOpid
            //
            this.colOpid.HeaderText = "opid";
            this.colOpid.Name = "colOpid";
            this.colOpid.ReadOnly = true;
            this.colOpid.Width = 54;
            //
            // colOp
            //
            this.colOp.HeaderText = "op";
            this.colOp.Name = "colOp";
            this.colOp.ReadOnly = true;
            this.colOp.Width = 56;
            //
            // colActive
            //
            this.colActive.HeaderText = "active";
            this.colActive.Name = "colActive";
            this.colActive.ReadOnly = true;
            this.colActive.Resizable = DataGridViewTriState.False;
            this.colActive.Width = 48;
            //
            // colNs
            //
            this.colNs.HeaderText = "ns";
            this.colNs.Name = "colNs";
            this.colNs.ReadOnly = true;
            this.colNs.Width = 50;
            //
            // colSecs
            //
            this.colSecs.HeaderText = "Secs Running";
            this.colSecs.Name = "colSecs";
            this.colSecs.ReadOnly = true;
            this.colSecs.Width = 57;
            //
            // colLockType
            //
            this.colLockType.HeaderText = "lockType";
            this.colLockType.Name = "colLockType";
            this.colLockType.ReadOnly = true;
            this.colLockType.Width = 60;
            //
            // colWaitingForLock
            //
            this.colWaitingForLock.HeaderText = "waitingForLock";
            this.colWaitingForLock.Name = "colWaitingForLock";
            this.colWaitingForLock.ReadOnly = true;
            this.colWaitingForLock.Resizable = DataGridViewTriState.False;
            this.colWaitingForLock.Width = 86;
            //
            // colClient
            //
            this.colClient.HeaderText = "client";
            this.colClient.Name = "colClient";
            this.colClient.ReadOnly = true;
            this.colClient.Resizable = DataGridViewTriState.False;
            this.colClient.Width = 51;
            //
            // colDesc
            //
            this.colDesc.HeaderText = "desc";
            this.colDesc.Name = "colDesc";
            this.colDesc.ReadOnly = true;
            this.colDesc.Resizable = DataGridViewTriState.False;
            this.colDesc.Width = 68;
            //
            // colQuery
            //
            this.colQuery.HeaderText = "query";
            this.colQuery.Name = "colQuery";
            this.colQuery.ReadOnly = true;
            this.colQuery.Resizable = DataGridViewTriState.False;
            this.colQuery.Width = 60;
            //
            // colKill
            //
            this.colKill.HeaderText = "Kill";
            this.colKill.Name = "colKill";
            this.colKill.ReadOnly = true;
            this.colKill.Text = "Kill";
            this.colKill.UseColumnTextForButtonValue = true;
            this.colKill.Width = 60;
            //
            // cellStatus
            //
            this.cellStatus.AllowPageDrag = false;
            this.cellStatus.AllowTabFocus = false;
            this.cellStatus.Button.ButtonSpecs.AddRange(new ButtonSpecNavigator[] {
            this.btnRefreshStatus});
            this.cellStatus.Button.CloseButtonDisplay = ButtonDisplay.Hide;
            this.cellStatus.Button.ContextButtonDisplay = ButtonDisplay.Hide;
            this.cellStatus.Name = "cellStatus";
            this.cellStatus.NavigatorMode = NavigatorMode.BarUserButtons;
            this.cellStatus.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this.pageStatus});
            this.cellStatus.SelectedIndex = 0;
            this.cellStatus.UniqueName = "18e0d60aaf1a4f348c16ac7c28a9db31";
            this.cellStatus.MaximizeRestoreClicked += new System.EventHandler(this.cellStatus_MaximizeRestoreClicked);
            //
            // btnRefreshStatus
            //
            this.btnRefreshStatus.Image = ((System.Drawing.Image)(resources.GetObject("btnRefreshStatus.Image")));
            this.btnRefreshStatus.ToolTipTitle = "Force Refresh: go to the server an retrieve the information again";
            this.btnRefreshStatus.UniqueName = "37cb493233d74c3680a4ae34bf2b144f";
            this.btnRefreshStatus.Click += new System.EventHandler(this.btnRefreshStatus_Click);
            //
            // pageStatus
            //
            this.pageStatus.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pageStatus.Controls.Add(this.treeStatus);
            this.pageStatus.Flags = 65534;
            this.pageStatus.LastVisibleSet = true;
            this.pageStatus.MinimumSize = new System.Drawing.Size(50, 50);
            this.pageStatus.Name = "pageStatus";
            this.pageStatus.Size = new System.Drawing.Size(701, 268);
            this.pageStatus.Text = "Status";
            this.pageStatus.TextDescription = "Current Server Status";
            this.pageStatus.TextTitle = "Current Server Status";
            this.pageStatus.ToolTipTitle = "Page ToolTip";
            this.pageStatus.UniqueName = "7e8e3a1cca75471f8e41424ae8c6289f";
            //
            // treeStatus
            //
            this.treeStatus.ActLazy = false;
            this.treeStatus.BsonDocuments = null;
            this.treeStatus.EditSource = null;
            this.treeStatus.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.treeStatus.InlineEdit = false;
            this.treeStatus.Location = new System.Drawing.Point(0, 0);
            this.treeStatus.LongRunning = false;
            this.treeStatus.Name = "treeStatus";
            m.AllowExplore = false;
            m.Show = false;
            this.treeStatus.QuickMenu = m;
            this.treeStatus.SelectedNode = null;
            this.treeStatus.Size = new System.Drawing.Size(701, 268);
            this.treeStatus.TabIndex = 0;
            this.treeStatus.WokenUp = false;
            //
            // ComServerView
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kWorkspace);
            this.Name = "ComServerView";
            this.Size = new System.Drawing.Size(1495, 883);
            this.Load += new System.EventHandler(this.ComServerView_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridDB)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kWorkspace)).EndInit();
            this.kWorkspace.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cellDatabase)).EndInit();
            this.cellDatabase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pageDatabase)).EndInit();
            this.pageDatabase.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cellOperations)).EndInit();
            this.cellOperations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pageOperations)).EndInit();
            this.pageOperations.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridOps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cellStatus)).EndInit();
            this.cellStatus.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pageStatus)).EndInit();
            this.pageStatus.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Runs after InitializeComponent to switch the status tree into a name/value display and
        /// make every panel fill its cell.
        /// </summary>
        private void BuildGui()
        {
			// Both flags are cleared: a server view depends on neither a database nor a collection.
			_usesCollection = false;
			// Both flags are cleared because this view does not depend on a database or a
			// collection.
			_usesDatabase   = false;
			
			// PANEL STATUS
			IMTreeView t = treeStatus;
			t.ExpandOnSingleDocument = true;
			t.SetColumnHeader(COLUMN.NAME, "Element");
			t.SetColumnVisibility(COLUMN.VALUE, true);
			t.JsonHints = false;
			t.ArrayHints = false;
			t.QuickMenu.Show = false;

			
			// DOCKS
			kWorkspace.Dock = DockStyle.Fill;
			gridDB.Dock     = DockStyle.Fill;
			treeStatus.Dock = DockStyle.Fill;
			gridOps.Dock    = DockStyle.Fill;
        }

		/// <summary>
		/// Render this page (forcing a server request)
		/// </summary>
        private void ComServerView_Load(object sender, EventArgs e)
        {
            LoadRender();
        }
		
		#region Override MdiChild dependent methods (abstract properties)
			
        public override MConnection Connection
        {
            get
            {
                return _con;
            }
            set
            {
                _con = value;
				// Assigning a connection repaints the view and renders it again against the new
				// server.
				this.Refresh();
                RenderGui();
            }
        }
		
		#endregion

		#region Query Methods
        
        /// <summary>
        /// Refreshes all three panels in a single history command. throwEx is false for each call,
        /// so a failing panel shows its own dialog and does not stop the later panels from
        /// refreshing.
        /// </summary>
        protected override void RenderMe()
        {
            MMongo mongo = new MMongo(this.Connection);

            // Zero accumulators; each refresh adds its measured data and GUI time to them.
            TimeSpan dat = TimeSpan.FromDays(0);
            TimeSpan gui = TimeSpan.FromDays(0);
            int tot      = 0;

            try
            {
                _history = MGlobal.Get().History;
                // Paired with CommandEnd in the finally block, so the command is closed even when
                // an exception leaves the try.
                _history.CommandBegin();

                StatusBar.BeginExecution(this);
                {
                    // Refresh database grid
                    tot += RefreshDatabases(mongo, ref dat, ref gui, false);

                    // Refresh current operations
                    RefreshCurrentOps(mongo, ref dat, ref gui, false);

                    // Refresh server status
                    RefreshStatus(mongo, ref dat, ref gui, false);
                }
                // tot counts only the database rows, because it is the only value the refresh
                // methods return.
                StatusBar.FinishExecution(this, tot);
            }
            catch (System.Exception e)
            {
                StatusBar.FinishExecution(this, tot);

                DialogResult dr = new WinMessage("There was a problem getting the information from the server.", e).ShowDialog(this);
                // The return skips the render-time report below, but the finally block still ends
                // the history command.
                return;
            }
			finally
			{
				_history.CommandEnd();
			}

            StatusBar.BeginRenderView(_dummyView);
            StatusBar.FinishRenderView(_dummyView, gui);
        }
		
        /// <summary>
        /// Lists every database name and fetches stats for each one. The returned count includes
        /// databases whose stats failed: with three databases where one stats call throws, it
        /// returns 3 and that row shows only its name.
        /// </summary>
        private int RefreshDatabases(MMongo mc, ref TimeSpan data, ref TimeSpan gui, bool throwEx)
        {
            if (mc == null) mc = new MMongo(Connection);
            MTimer td = new MTimer();
            MTimer gt = new MTimer();

            int objCount = 0;

            try
            {
                mc.Open();
                // Clearing first makes a refresh replace the rows instead of adding to them.
                gridDB.Nodes.Clear();
                pageDatabase.TextDescription = "";
				
                string[] sDatabases = mc.Databases.Get();
                for (int i = 0; i < sDatabases.Length; i++)
                {
                    string dbname = sDatabases[i];
                    // Get database info and stats

                    objCount += 1;
                    try
                    {
						// The data timer covers only the stats call and the GUI timer covers only
						// the node append; their Time values are added to the ref totals after the
						// loop.
						td.Start();
						MongoDB.Bson.BsonDocument bsonDB = mc.Databases.Stats(dbname);
						td.Stop();
						
						gt.Start();
						// Cell order matches colDatabase, colColl, colObjects. The "N" format with
						// invariant culture gives, for example, 1234 as "1,234.00".
						gridDB.AppendNode(new object[] 
								{
									bsonDB["ns"].ToString(),
									bsonDB["collections"].ToInt32().ToString("N", System.Globalization.CultureInfo.InvariantCulture),
									bsonDB["objects"].ToInt32().ToString("N", System.Globalization.CultureInfo.InvariantCulture)
								}, null);
						gt.Stop();
						
						_history.AddCommand(string.Format("db.{0}.stats", bsonDB["ns"]));
                    }
                    catch (System.Exception)
                    {
                        // Both timers are stopped so a failed stats call does not leave either one
                        // running; the database still gets a row with blank counts.
                        td.Stop();
						gt.Stop();
						
                        gridDB.AppendNode(new object[] { dbname, "", "" }, null);
                    }
                } // end while

                pageDatabase.TextDescription = string.Format("Databases, Collections and stats: {0} Object(s)", objCount);
                data = data.Add(td.Time);
                gui  = gui.Add(gt.Time);
            }
            catch (System.Exception e)
            {
                // With throwEx true the exception goes to the caller instead of a dialog.
                if (throwEx) throw e;

                new WinMessage(
                    "There was a problem retrieving the information about the Databases, it can be possible the information is too large or the server can't see the information because of Security, try using the Shell.", e).ShowDialog(this);
            }
            finally
            {
                // Close runs on both success and failure, after the page description and timings
                // are set or skipped.
                mc.Close();
            }
            return objCount;
        }
        #endregion
        private void cellDatabase_MaximizeRestoreClicked(object sender, EventArgs e)
        {
            // Any nonzero value goes back to 0, otherwise 1. All three cells share this field, so
            // a click here while the operations cell is recorded as 2 also gives 0.
            _taxMaximized = _taxMaximized != 0 ? 0 : 1;
        }
		
		#region Current Operations
		
		/// <summary>
		/// Column 9 shows the stored query and column 10 kills the operation; both rely on the
		/// BsonDocument that RefreshCurrentOps stores in the Tag of cell 0.
		/// </summary>
		private void gridOps_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			MongoDB.Bson.BsonValue resultKill = null;
			
			// A negative row index means the header was clicked, and it has no tagged document.
			if (e.RowIndex < 0) return;
			
			// Get document from tag
			MongoDB.Bson.BsonDocument bdoc = gridOps.Rows[e.RowIndex].Cells[0].Tag as MongoDB.Bson.BsonDocument;


            if (e.ColumnIndex == 9 && bdoc.Contains("query"))
            {
                // View query
                DialogResult dr = ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(
                    this, 
                     bdoc["query"].ToJson(MongoDB.Bson.BsonExtensionMethods.VueJson), 
                    "View Query");
            }
            else if (e.ColumnIndex == 10 && DialogResult.Yes == ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(
			        this, 
			        string.Format("Do you really want to kill the current operation\n{0}\nin Collection\n{1} ?", 
			                      Get(bdoc, "op"), 
			                      Get(bdoc, "ns")), 
			        "Killing", 
			        MessageBoxButtons.YesNo)) {
				
				try
				{
					MMongo mongo = new MMongo(this.Connection);
					 
					using (mongo.Open())
					{
                        // Get returns a boxed int for an Int32 opid, so the cast works. Any other
                        // type comes back as a string, and the resulting cast exception is handled
                        // by the error dialog below.
                        resultKill = mongo.Databases.KillOperation((int)Get(bdoc, "opid"));
					}
					
                    // After the server's reply is shown, RenderMe queries all three panels again
                    // so the grid no longer lists the killed operation.
                    DialogResult dr = ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(this, resultKill.ToJson(), "Killed Operation");
					
					// Render again
					RenderMe();							
				}
				catch (System.Exception ex)
				{
					DialogResult dr = new WinMessage("There was a problem killing the operation", ex).ShowDialog(this);
				}
			}
		}

		/// <summary>
		/// Refreshes only the operations grid; the measured times go into local variables and are
		/// not reported.
		/// </summary>
		private void btnRefreshOps_Click(object sender, System.EventArgs e)
		{
            MMongo mongo = new MMongo(this.Connection);
            TimeSpan dat = TimeSpan.FromDays(0);
            TimeSpan gui = TimeSpan.FromDays(0);
			
			RefreshCurrentOps(mongo, ref dat, ref gui, false);
		}
		
        /// <summary>
        /// Fills one grid row per entry of the server's "inprog" array and keeps each entry's
        /// document on its row for gridOps_CellClick.
        /// </summary>
        private void RefreshCurrentOps(MMongo mo, ref TimeSpan data, ref TimeSpan gui, bool throwEx)
        {
            if (mo == null) mo = new MMongo(this.Connection);
            MTimer t = new MTimer().Start();

            MongoDB.Bson.BsonDocument bsonCurOps = null;
            int objCount = 0;
            try
			{
				// Cleared before the query, so on failure the grid stays empty rather than showing
				// stale rows.
				gridOps.Rows.Clear();
				pageOperations.TextDescription = "";
				
				using (mo.Open())
				{
                    bsonCurOps = mo.Databases.CurrentOperations();
				}
				// Data time covers the open plus the current-operations query; a new timer then
				// measures only the row building.
				data = data.Add(t.Stop());
				
				
				t = new MTimer().Start();
                // Each array element is cast to BsonDocument; an element of any other type throws
                // and ends up in the error dialog.
                foreach (MongoDB.Bson.BsonDocument bdoc in bsonCurOps["inprog"].AsBsonArray)
				{
					objCount += 1;
					
					// Add Row
					int index = gridOps.Rows.Add(new object[] 
					                             {
					                             	Get(bdoc, "opid"),
					                             	Get(bdoc, "op"),
					                             	Get(bdoc, "active"),
					                             	Get(bdoc, "ns"),
					                             	Get(bdoc, "secs_running"),
					                             	Get(bdoc, "lockType"),
					                             	Get(bdoc, "waitingForLock"),
					                             	Get(bdoc, "client"),
					                             	Get(bdoc, "desc"),
					                             	"query",
					                             	"Kill"
					                             });
					// Save document
					gridOps.Rows[gridOps.Rows.Count-1].Cells[0].Tag = bdoc;
                    // A tooltip is set only when "query" is a subdocument; other values leave the
                    // query cell with no tooltip.
                    if (bdoc.Contains("query") && bdoc["query"].IsBsonDocument) {
						// Save tooltip
                        gridOps.Rows[gridOps.Rows.Count - 1].Cells[9].ToolTipText = bdoc["query"].ToJson(MongoDB.Bson.BsonExtensionMethods.VueJson);
                    }
				}
				gui = gui.Add(t.Stop());
				pageOperations.TextDescription = string.Format("Current Operations: {0} Found", objCount);;
				// The command is recorded only after the rows are built, so a failed refresh is
				// not logged.
				_history.AddCommand("db.$cmd.sys.inprog");
			}
			catch (System.Exception e)
			{
                if (throwEx) throw e;

                DialogResult dr = new WinMessage(
                    "There was a problem getting some information from the server, it can be possible the server can't see the information because of Security.", e).ShowDialog(this);
            }
        }

        private void cellOperations_MaximizeRestoreClicked(object sender, EventArgs e)
        {
            // Same toggle as the database cell, using code 2.
            _taxMaximized = _taxMaximized != 0 ? 0 : 2;
        }
		
		#endregion
		#region Status
		
		
		/// <summary>
		/// Reruns only the server-status query; the times it measures are discarded.
		/// </summary>
		private void btnRefreshStatus_Click(object sender, EventArgs e)
		{
            MMongo mongo = new MMongo(this.Connection);
            TimeSpan dat = TimeSpan.FromDays(0);
            TimeSpan gui = TimeSpan.FromDays(0);
			
			RefreshStatus(mongo, ref dat, ref gui, false);
		}
		

        /// <summary>
        /// Retrieve status from the server
        /// </summary>
        /// <param name="mo">Mongo Connection</param>
        /// <param name="data">Data Time Object, New time counted in data access will be added to this</param>
        /// <param name="gui">GUI Time Object, New time counted in gui render will be added to this</param>
        /// <param name="throwEx">True to throw exceptions, otherwise silently capture them</param>
        private void RefreshStatus(MMongo mo, ref TimeSpan data, ref TimeSpan gui, bool throwEx)
        {
			if (mo == null) mo = new MMongo(Connection);
			MTimer t = new MTimer().Start();
			MongoDB.Bson.BsonDocument bsonStatus = null;
			try
			{
				// The tree is emptied before the query, so a failure leaves it blank instead of
				// showing the previous status.
				treeStatus.BsonDocuments = new MongoDB.Bson.BsonDocument[0];
				
				using (mo.Open())
				{
					bsonStatus = mo.Databases.ServerStatus();
				}
				data = data.Add(t.Stop());
	
				
				// Server Status
				t = new MTimer().Start();
                // The single status document is wrapped in a one-element array;
                // ExpandOnSingleDocument, set in BuildGui, expands it.
                treeStatus.BsonDocuments = new MongoDB.Bson.BsonDocument[] { bsonStatus };
				gui = gui.Add(t.Stop());
				
				_history.AddCommand("db.$cmd.sys.ServerStatus");
            }
			catch (System.Exception e)
			{
                if (throwEx) throw e;

                DialogResult dr = new WinMessage(
                    "There was a problem getting some information from the server, it can be possible the server can't see the information because of Security.", e).ShowDialog(this);
            }
			
        }

		private void cellStatus_MaximizeRestoreClicked(object sender, EventArgs e)
		{
            // Same toggle as the database cell, using code 3.
            _taxMaximized = _taxMaximized != 0 ? 0 : 3;
		}

		#endregion
		
		#region Utilities
		
		/// <summary>
		/// Get a string from an object in a BSON Document
		/// </summary>
		/// <param name="doc">Document to retrieve</param>
		/// <param name="key">Value to retrieve</param>
		/// <returns>A string with the value; otherwise empty</returns>
        private object Get(MongoDB.Bson.BsonDocument doc, string key)
        {
			// A missing key gives "", so grid cells and the kill prompt show blanks instead of
			// throwing.
			if (!doc.Contains(key)) return "";
			
			switch (doc[key].BsonType)
            {
                case MongoDB.Bson.BsonType.String:
                    return doc[key].AsString;

                case MongoDB.Bson.BsonType.Boolean:
					// A boolean becomes "Yes" or "No", for example active true shows "Yes".
					return doc[key].AsBoolean ? "Yes" : "No";
                    
                case MongoDB.Bson.BsonType.Int32:
                    // An Int32 stays a boxed int, which lets the kill handler cast opid back to
                    // int.
                    return doc[key].AsInt32;

				default:
					// Any other type, such as Int64, Double or a subdocument, is turned into its
					// ToString text.
					return doc[key].ToString();
            }
        }
		
		
		#endregion

        public override void ShowMe()
        {
            // Code 0 or any value outside 1 to 3 leaves the maximized cell unchanged before the
            // base class shows the view.
            switch (_taxMaximized)
            {
                case 1:
                    kWorkspace.MaximizedCell = cellDatabase;
                    break;
                case 2:
                    kWorkspace.MaximizedCell = cellOperations;
                    break;
                case 3:
                    kWorkspace.MaximizedCell = cellStatus;
                    break;
            }
            base.ShowMe();
        }
		
		#region Intercepting keys
		
        public override void InterceptKey(KeyEventArgs k)
        {
            // F5 refreshes all three panels and marks the key as handled; other keys pass through
            // untouched.
            if (k.KeyCode == Keys.F5)
            {
                RenderMe();
                k.Handled = true;
            }
        }
        
        #endregion
    }
}
