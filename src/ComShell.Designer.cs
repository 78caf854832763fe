namespace RenmeTo {
    partial class ComShell {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComShell));
            TreeMenu treeMenu3 = new TreeMenu();
            this.shell = new RenmeTo.ComEditorWhale();
            this.kSplitter = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
            this.ctxExec = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
            this.kryptonContextMenuItems1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kOpen = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kSave = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kSaveAs = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.tree = new RenmeTo.ComBsonTree();
            this.navResults = new ComponentFactory.Krypton.Navigator.KryptonNavigator();
            this.pgLog = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.pgResult = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.toolbar = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.barExec = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel2)).BeginInit();
            this.kSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.navResults)).BeginInit();
            this.navResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pgLog)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgResult)).BeginInit();
            this.toolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // shell
            // 
            this.shell.BackColor = System.Drawing.SystemColors.Control;
            this.shell.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.shell.CodeFont = new System.Drawing.Font("Courier New", 10F);
            this.shell.HighlightBraces = true;
            this.shell.HighlightSyntax = true;
            this.shell.LineNumbers = false;
            this.shell.Location = new System.Drawing.Point(674, 13);
            this.shell.Name = "shell";
            this.shell.Size = new System.Drawing.Size(40, 28);
            this.shell.TabIndex = 4;
            this.shell.Tag = "Main_Query";
            // 
            // kSplitter
            // 
            this.kSplitter.Cursor = System.Windows.Forms.Cursors.Default;
            this.kSplitter.Location = new System.Drawing.Point(669, 248);
            this.kSplitter.Name = "kSplitter";
            this.kSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // kSplitter.Panel1
            // 
            this.kSplitter.Panel1.Padding = new System.Windows.Forms.Padding(1, 2, 1, 2);
            this.kSplitter.Size = new System.Drawing.Size(100, 109);
            this.kSplitter.SplitterDistance = 48;
            this.kSplitter.TabIndex = 5;
            // 
            // ctxExec
            // 
            this.ctxExec.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems1});
            // 
            // kryptonContextMenuItems1
            // 
            this.kryptonContextMenuItems1.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kOpen,
            this.kSave,
            this.kSaveAs});
            // 
            // kOpen
            // 
            this.kOpen.Image = ((System.Drawing.Image)(resources.GetObject("kOpen.Image")));
            this.kOpen.Text = "Import from .js File";
            // 
            // kSave
            // 
            this.kSave.Image = ((System.Drawing.Image)(resources.GetObject("kSave.Image")));
            this.kSave.Text = "Save to .js File";
            // 
            // kSaveAs
            // 
            this.kSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("kSaveAs.Image")));
            this.kSaveAs.Text = "Save .js File As...";
            // 
            // tree
            // 
            this.tree.ActLazy = false;
            this.tree.ArrayHints = false;
            this.tree.BsonDocuments = null;
            this.tree.EditSource = null;
            this.tree.Font = new System.Drawing.Font("Segoe UI", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tree.InlineEdit = false;
            this.tree.JsonHints = false;
            this.tree.Location = new System.Drawing.Point(578, 574);
            this.tree.LongRunning = false;
            this.tree.Name = "tree";
            treeMenu3.AllowExplore = false;
            treeMenu3.Show = false;
            this.tree.QuickMenu = treeMenu3;
            this.tree.SelectedNode = null;
            this.tree.Size = new System.Drawing.Size(150, 150);
            this.tree.TabIndex = 7;
            this.tree.TreeBorder = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.tree.WokenUp = false;
            // 
            // navResults
            // 
            this.navResults.Bar.BarOrientation = ComponentFactory.Krypton.Toolkit.VisualOrientation.Bottom;
            this.navResults.Bar.TabBorderStyle = ComponentFactory.Krypton.Toolkit.TabBorderStyle.SquareAlternate;
            this.navResults.Bar.TabStyle = ComponentFactory.Krypton.Toolkit.TabStyle.StandardProfile;
            this.navResults.Button.CloseButton.AllowInheritImage = true;
            this.navResults.Button.CloseButton.UniqueName = "811A238C8D863ABF";
            this.navResults.Button.ContextButton.AllowInheritImage = true;
            this.navResults.Button.ContextButton.UniqueName = "C814D01B4B8C1A8A";
            this.navResults.Location = new System.Drawing.Point(269, 291);
            this.navResults.Name = "navResults";
            this.navResults.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this.pgLog,
            this.pgResult});
            this.navResults.SelectedIndex = 0;
            this.navResults.Size = new System.Drawing.Size(100, 96);
            this.navResults.TabIndex = 8;
            this.navResults.Text = "Result/Log";
            // 
            // pgLog
            // 
            this.pgLog.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pgLog.Flags = 65534;
            this.pgLog.LastVisibleSet = true;
            this.pgLog.MinimumSize = new System.Drawing.Size(50, 50);
            this.pgLog.Name = "pgLog";
            this.pgLog.Size = new System.Drawing.Size(98, 68);
            this.pgLog.Text = "Log";
            this.pgLog.ToolTipTitle = "Page ToolTip";
            this.pgLog.UniqueName = "_Log";
            // 
            // pgResult
            // 
            this.pgResult.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.pgResult.Flags = 65534;
            this.pgResult.LastVisibleSet = true;
            this.pgResult.MinimumSize = new System.Drawing.Size(50, 50);
            this.pgResult.Name = "pgResult";
            this.pgResult.Size = new System.Drawing.Size(98, 68);
            this.pgResult.Text = "Result";
            this.pgResult.ToolTipTitle = "Page ToolTip";
            this.pgResult.UniqueName = "_Result";
            // 
            // toolbar
            // 
            this.toolbar.Font = new System.Drawing.Font("Segoe UI", 10F);
            this.toolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripComboBox1,
            this.toolStripSeparator1,
            this.barExec});
            this.toolbar.Location = new System.Drawing.Point(672, 344);
            this.toolbar.Name = "toolbar";
            this.toolbar.Padding = new System.Windows.Forms.Padding(3);
            this.toolbar.Size = new System.Drawing.Size(100, 30);
            this.toolbar.TabIndex = 9;
            this.toolbar.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(13, 21);
            this.toolStripLabel1.Text = "?";
            // 
            // toolStripComboBox1
            // 
            this.toolStripComboBox1.Name = "toolStripComboBox1";
            this.toolStripComboBox1.Size = new System.Drawing.Size(23, 24);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 24);
            // 
            // barExec
            // 
            this.barExec.Image = ((System.Drawing.Image)(resources.GetObject("barExec.Image")));
            this.barExec.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barExec.Name = "barExec";
            this.barExec.Size = new System.Drawing.Size(53, 21);
            this.barExec.Text = "Execute";
            // 
            // ComShell
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.kSplitter);
            this.Controls.Add(this.toolbar);
            this.Controls.Add(this.navResults);
            this.Controls.Add(this.shell);
            this.Controls.Add(this.tree);
            this.Name = "ComShell";
            this.SaveAsKey = "";
            this.Size = new System.Drawing.Size(800, 600);
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter)).EndInit();
            this.kSplitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.navResults)).EndInit();
            this.navResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pgLog)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pgResult)).EndInit();
            this.toolbar.ResumeLayout(false);
            this.toolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ComEditorWhale shell;
        private ComponentFactory.Krypton.Toolkit.KryptonSplitContainer kSplitter;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenu ctxExec;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems kryptonContextMenuItems1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kOpen;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kSave;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kSaveAs;
        private ComBsonTree tree;
        private ComponentFactory.Krypton.Navigator.KryptonNavigator navResults;
        private ComponentFactory.Krypton.Navigator.KryptonPage pgLog;
        private ComponentFactory.Krypton.Navigator.KryptonPage pgResult;
        private System.Windows.Forms.ToolStrip toolbar;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton barExec;
    }
}
