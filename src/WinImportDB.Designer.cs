namespace RenmeTo {
    partial class WinImportDB {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinImportDB));
            this.panel1 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.lblconn = new System.Windows.Forms.Label();
            this.txtConnection = new System.Windows.Forms.TextBox();
            this.cboDB = new System.Windows.Forms.ComboBox();
            this.lblDB = new System.Windows.Forms.Label();
            this.lblTable = new System.Windows.Forms.Label();
            this.dbgrid = new DevExpress.XtraTreeList.TreeList();
            this.col1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.col2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.col3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.chkDataType = new System.Windows.Forms.CheckBox();
            this.progress = new System.Windows.Forms.ProgressBar();
            this.whichTable = new System.Windows.Forms.Label();
            this.lblServer = new System.Windows.Forms.Label();
            this.cboType = new System.Windows.Forms.ComboBox();
            this.chkShowAll = new System.Windows.Forms.CheckBox();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kbConnection = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kbClose = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kbImport = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dbgrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(743, 62);
            this.panel1.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.label1.Location = new System.Drawing.Point(69, 25);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(130, 16);
            this.label1.TabIndex = 1;
            this.label1.Text = "导入数据\r\n\r\n选择数据库类型，并连接数据库。";
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.Location = new System.Drawing.Point(22, 12);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(42, 37);
            this.panel2.TabIndex = 0;
            // 
            // lblconn
            // 
            this.lblconn.AutoSize = true;
            this.lblconn.BackColor = System.Drawing.Color.Transparent;
            this.lblconn.Location = new System.Drawing.Point(13, 145);
            this.lblconn.Name = "lblconn";
            this.lblconn.Size = new System.Drawing.Size(32, 16);
            this.lblconn.TabIndex = 3;
            this.lblconn.Text = "连接";
            // 
            // txtConnection
            // 
            this.txtConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtConnection.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtConnection.Location = new System.Drawing.Point(108, 142);
            this.txtConnection.Name = "txtConnection";
            this.txtConnection.ReadOnly = true;
            this.txtConnection.Size = new System.Drawing.Size(267, 26);
            this.txtConnection.TabIndex = 5;
            // 
            // cboDB
            // 
            this.cboDB.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboDB.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDB.FormattingEnabled = true;
            this.cboDB.Location = new System.Drawing.Point(108, 175);
            this.cboDB.Name = "cboDB";
            this.cboDB.Size = new System.Drawing.Size(267, 24);
            this.cboDB.TabIndex = 7;
            this.cboDB.SelectedValueChanged += new System.EventHandler(this.cboDBs_SelectedValueChanged);
            // 
            // lblDB
            // 
            this.lblDB.AutoSize = true;
            this.lblDB.BackColor = System.Drawing.Color.Transparent;
            this.lblDB.Location = new System.Drawing.Point(13, 178);
            this.lblDB.Name = "lblDB";
            this.lblDB.Size = new System.Drawing.Size(72, 16);
            this.lblDB.TabIndex = 6;
            this.lblDB.Text = "数据库名称";
            // 
            // lblTable
            // 
            this.lblTable.AutoSize = true;
            this.lblTable.BackColor = System.Drawing.Color.Transparent;
            this.lblTable.Location = new System.Drawing.Point(13, 208);
            this.lblTable.Name = "lblTable";
            this.lblTable.Size = new System.Drawing.Size(72, 16);
            this.lblTable.TabIndex = 9;
            this.lblTable.Text = "选择数据表";
            // 
            // dbgrid
            // 
            this.dbgrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.dbgrid.Appearance.HeaderPanel.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.dbgrid.Appearance.HeaderPanel.Options.UseFont = true;
            this.dbgrid.Appearance.Row.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.dbgrid.Appearance.Row.Options.UseFont = true;
            this.dbgrid.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.col1,
            this.col2,
            this.col3});
            this.dbgrid.CustomizationFormBounds = new System.Drawing.Rectangle(966, 444, 210, 206);
            this.dbgrid.Location = new System.Drawing.Point(16, 233);
            this.dbgrid.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
            this.dbgrid.LookAndFeel.UseDefaultLookAndFeel = false;
            this.dbgrid.LookAndFeel.UseWindowsXPTheme = false;
            this.dbgrid.Name = "dbgrid";
            this.dbgrid.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.dbgrid.OptionsView.ShowCheckBoxes = true;
            this.dbgrid.Size = new System.Drawing.Size(712, 332);
            this.dbgrid.TabIndex = 8;
            this.dbgrid.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.dbgrid_AfterCheckNode);
            this.dbgrid.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.dbgrid_CellValueChanged);
            // 
            // col1
            // 
            this.col1.Caption = "数据表名称";
            this.col1.FieldName = "columnName";
            this.col1.MinWidth = 90;
            this.col1.Name = "col1";
            this.col1.OptionsColumn.AllowEdit = false;
            this.col1.OptionsColumn.AllowMove = false;
            this.col1.OptionsColumn.AllowSort = false;
            this.col1.Visible = true;
            this.col1.VisibleIndex = 0;
            this.col1.Width = 433;
            // 
            // col2
            // 
            this.col2.Caption = "类型";
            this.col2.FieldName = "dataType";
            this.col2.Name = "col2";
            this.col2.OptionsColumn.AllowEdit = false;
            this.col2.Width = 158;
            // 
            // col3
            // 
            this.col3.Caption = "映射名称";
            this.col3.FieldName = "newName";
            this.col3.Name = "col3";
            this.col3.OptionsColumn.AllowMove = false;
            this.col3.OptionsColumn.AllowSort = false;
            this.col3.Visible = true;
            this.col3.VisibleIndex = 1;
            this.col3.Width = 234;
            // 
            // chkDataType
            // 
            this.chkDataType.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkDataType.AutoSize = true;
            this.chkDataType.BackColor = System.Drawing.Color.Transparent;
            this.chkDataType.Location = new System.Drawing.Point(405, 204);
            this.chkDataType.Name = "chkDataType";
            this.chkDataType.Size = new System.Drawing.Size(75, 20);
            this.chkDataType.TabIndex = 10;
            this.chkDataType.Text = "显示类型";
            this.chkDataType.UseVisualStyleBackColor = false;
            this.chkDataType.CheckedChanged += new System.EventHandler(this.chkDataType_CheckedChanged);
            // 
            // progress
            // 
            this.progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.progress.Location = new System.Drawing.Point(16, 581);
            this.progress.Maximum = 10000;
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(656, 15);
            this.progress.TabIndex = 11;
            // 
            // whichTable
            // 
            this.whichTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.whichTable.BackColor = System.Drawing.Color.Transparent;
            this.whichTable.Location = new System.Drawing.Point(14, 602);
            this.whichTable.Name = "whichTable";
            this.whichTable.Size = new System.Drawing.Size(658, 23);
            this.whichTable.TabIndex = 12;
            this.whichTable.Text = "**";
            // 
            // lblServer
            // 
            this.lblServer.AutoSize = true;
            this.lblServer.BackColor = System.Drawing.Color.Transparent;
            this.lblServer.Location = new System.Drawing.Point(13, 113);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(72, 16);
            this.lblServer.TabIndex = 0;
            this.lblServer.Text = "数据库类型";
            // 
            // cboType
            // 
            this.cboType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cboType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboType.FormattingEnabled = true;
            this.cboType.Location = new System.Drawing.Point(108, 108);
            this.cboType.Name = "cboType";
            this.cboType.Size = new System.Drawing.Size(267, 24);
            this.cboType.TabIndex = 1;
            this.cboType.SelectedIndexChanged += new System.EventHandler(this.cboType_SelectedIndexChanged);
            // 
            // chkShowAll
            // 
            this.chkShowAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkShowAll.AutoSize = true;
            this.chkShowAll.BackColor = System.Drawing.Color.Transparent;
            this.chkShowAll.Location = new System.Drawing.Point(483, 204);
            this.chkShowAll.Name = "chkShowAll";
            this.chkShowAll.Size = new System.Drawing.Size(91, 20);
            this.chkShowAll.TabIndex = 13;
            this.chkShowAll.Text = "全选／全不选";
            this.chkShowAll.UseVisualStyleBackColor = false;
            this.chkShowAll.CheckedChanged += new System.EventHandler(this.chkShowAll_CheckedChanged);
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.kbConnection);
            this.kryptonPanel1.Controls.Add(this.kbClose);
            this.kryptonPanel1.Controls.Add(this.kbImport);
            this.kryptonPanel1.Controls.Add(this.cboType);
            this.kryptonPanel1.Controls.Add(this.chkShowAll);
            this.kryptonPanel1.Controls.Add(this.lblconn);
            this.kryptonPanel1.Controls.Add(this.whichTable);
            this.kryptonPanel1.Controls.Add(this.txtConnection);
            this.kryptonPanel1.Controls.Add(this.progress);
            this.kryptonPanel1.Controls.Add(this.lblServer);
            this.kryptonPanel1.Controls.Add(this.chkDataType);
            this.kryptonPanel1.Controls.Add(this.cboDB);
            this.kryptonPanel1.Controls.Add(this.lblDB);
            this.kryptonPanel1.Controls.Add(this.dbgrid);
            this.kryptonPanel1.Controls.Add(this.lblTable);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 62);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(737, 633);
            this.kryptonPanel1.TabIndex = 14;
            // 
            // kbConnection
            // 
            this.kbConnection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kbConnection.Location = new System.Drawing.Point(381, 140);
            this.kbConnection.Name = "kbConnection";
            this.kbConnection.Size = new System.Drawing.Size(47, 27);
            this.kbConnection.TabIndex = 16;
            this.kbConnection.Values.Text = "...";
            this.kbConnection.Click += new System.EventHandler(this.btnConnection_Click);
            // 
            // kbClose
            // 
            this.kbClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.kbClose.Location = new System.Drawing.Point(685, 561);
            this.kbClose.Name = "kbClose";
            this.kbClose.Size = new System.Drawing.Size(43, 35);
            this.kbClose.TabIndex = 15;
            this.kbClose.Values.Text = "关闭(&C)";
            this.kbClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // kbImport
            // 
            this.kbImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.kbImport.Location = new System.Drawing.Point(628, 571);
            this.kbImport.Name = "kbImport";
            this.kbImport.Size = new System.Drawing.Size(50, 25);
            this.kbImport.TabIndex = 14;
            this.kbImport.Values.Text = "导入(&P)";
            this.kbImport.Click += new System.EventHandler(this.btnImport_Click);
            // 
            // WinImportDB
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(737, 695);
            this.Controls.Add(this.kryptonPanel1);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimizeBox = false;
            this.Name = "WinImportDB";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "映射 - ";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WinImportMySql_FormClosing);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dbgrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label lblconn;
        private System.Windows.Forms.TextBox txtConnection;
        private System.Windows.Forms.ComboBox cboDB;
        private System.Windows.Forms.Label lblDB;
        private System.Windows.Forms.Label lblTable;
        private DevExpress.XtraTreeList.TreeList dbgrid;
        private DevExpress.XtraTreeList.Columns.TreeListColumn col1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn col3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn col2;
        private System.Windows.Forms.CheckBox chkDataType;
        private System.Windows.Forms.ProgressBar progress;
        private System.Windows.Forms.Label whichTable;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.ComboBox cboType;
        private System.Windows.Forms.CheckBox chkShowAll;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kbClose;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kbImport;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kbConnection;
    }
}
