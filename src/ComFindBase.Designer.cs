namespace RenmeTo {
    partial class ComFindBase {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kexplaintext;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kjsontext;
        protected ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        protected ComponentFactory.Krypton.Toolkit.KryptonPanel pnlViews;
        protected ComponentFactory.Krypton.Navigator.KryptonNavigator knavigator;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems kryptonContextMenuItems1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kVisualize;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kExport;
        protected ComponentFactory.Krypton.Toolkit.KryptonContextMenu ctxMore;
        protected ComponentFactory.Krypton.Toolkit.KryptonDropButton kMore;
        protected ComCrumbs tableCrumbs;
        protected ComCrumbs gridCrumbs;
        private ComBsonTable table2;
        private ComBsonText text2;
        protected ComBsonTree explainTree;
        private ComponentFactory.Krypton.Toolkit.KryptonLinkLabel kNative;
        protected ComBsonTree tree;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            RenmeTo.TreeMenu treeMenu2 = new RenmeTo.TreeMenu();
            RenmeTo.TreeMenu treeMenu1 = new RenmeTo.TreeMenu();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.pnlViews = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kNative = new ComponentFactory.Krypton.Toolkit.KryptonLinkLabel();
            this.kjsontext = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.text2 = new RenmeTo.ComBsonText();
            this.table2 = new RenmeTo.ComBsonTable();
            this.tree = new RenmeTo.ComBsonTree();
            this.gridCrumbs = new RenmeTo.ComCrumbs();
            this.tableCrumbs = new RenmeTo.ComCrumbs();
            this.kMore = new ComponentFactory.Krypton.Toolkit.KryptonDropButton();
            this.ctxMore = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
            this.kryptonContextMenuItems1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kVisualize = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kExport = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kexplaintext = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.explainTree = new RenmeTo.ComBsonTree();
            this.knavigator = new ComponentFactory.Krypton.Navigator.KryptonNavigator();

            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlViews)).BeginInit();
            this.pnlViews.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.knavigator)).BeginInit();
            this.knavigator.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.pnlViews);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(614, 350);
            this.kryptonPanel1.TabIndex = 0;
            // 
            // pnlViews
            // 
            this.pnlViews.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlViews.Controls.Add(this.kNative);
            this.pnlViews.Controls.Add(this.kjsontext);
            this.pnlViews.Controls.Add(this.explainTree);
            this.pnlViews.Controls.Add(this.text2);
            this.pnlViews.Controls.Add(this.table2);
            this.pnlViews.Controls.Add(this.tree);
            this.pnlViews.Controls.Add(this.gridCrumbs);
            this.pnlViews.Controls.Add(this.tableCrumbs);
            this.pnlViews.Controls.Add(this.kMore);
            this.pnlViews.Controls.Add(this.kexplaintext);
            this.pnlViews.Controls.Add(this.knavigator);
            this.pnlViews.Location = new System.Drawing.Point(0, 0);
            this.pnlViews.Name = "pnlViews";
            this.pnlViews.Size = new System.Drawing.Size(614, 350);
            this.pnlViews.TabIndex = 2;
            // 
            // kNative
            // 
            this.kNative.Location = new System.Drawing.Point(403, 13);
            this.kNative.Name = "kNative";
            this.kNative.Size = new System.Drawing.Size(200, 20);
            this.kNative.TabIndex = 9;
            this.kNative.Values.Text = "Open/Test in native JSON viewer";
            this.kNative.LinkClicked += new System.EventHandler(this.kNative_LinkClicked);
            // 
            // kjsontext
            // 
            this.kjsontext.Location = new System.Drawing.Point(20, 135);
            this.kjsontext.Name = "kjsontext";
            this.kjsontext.Size = new System.Drawing.Size(110, 21);
            this.kjsontext.TabIndex = 8;
            this.kjsontext.Values.Text = "Results as plain text";
            // 
            // explainTree
            // 
            this.explainTree.ActLazy = false;
            this.explainTree.ArrayHints = false;
            this.explainTree.BsonDocuments = null;
            this.explainTree.EditSource = null;
            this.explainTree.Font = new System.Drawing.Font("Verdana", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.explainTree.InlineEdit = false;
            this.explainTree.JsonHints = false;
            this.explainTree.Location = new System.Drawing.Point(222, 165);
            this.explainTree.LongRunning = false;
            this.explainTree.Name = "explainTree";
            treeMenu2.AllowExplore = false;
            treeMenu2.Show = false;
            this.explainTree.QuickMenu = treeMenu2;
            this.explainTree.SelectedNode = null;
            this.explainTree.Size = new System.Drawing.Size(170, 94);
            this.explainTree.TabIndex = 11;
            this.explainTree.TreeBorder = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.explainTree.WokenUp = false;
            // 
            // text2
            // 
            this.text2.ActLazy = true;
            this.text2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.text2.BsonDocuments = null;
            this.text2.Font = new System.Drawing.Font("Verdana", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.text2.Location = new System.Drawing.Point(16, 162);
            this.text2.LongRunning = false;
            this.text2.Name = "text2";
            this.text2.Size = new System.Drawing.Size(170, 156);
            this.text2.TabIndex = 7;
            this.text2.WokenUp = false;
            // 
            // table2
            // 
            this.table2.ActLazy = true;
            this.table2.BsonDocuments = null;
            this.table2.EditError = null;
            this.table2.Font = new System.Drawing.Font("Verdana", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.table2.Location = new System.Drawing.Point(16, 39);
            this.table2.LongRunning = false;
            this.table2.Name = "table2";
            this.table2.Size = new System.Drawing.Size(170, 156);
            this.table2.TabIndex = 6;
            this.table2.WokenUp = false;
            // 
            // tree
            // 
            this.tree.ActLazy = true;
            this.tree.ArrayHints = true;
            this.tree.BsonDocuments = null;
            this.tree.EditSource = null;
            this.tree.Font = new System.Drawing.Font("Verdana", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tree.InlineEdit = false;
            this.tree.JsonHints = false;
            this.tree.Location = new System.Drawing.Point(16, 201);
            this.tree.LongRunning = false;
            this.tree.Name = "_customTree";
            treeMenu1.AllowExplore = true;
            treeMenu1.Show = false;
            this.tree.QuickMenu = treeMenu1;
            this.tree.SelectedNode = null;
            this.tree.Size = new System.Drawing.Size(170, 94);
            this.tree.TabIndex = 4;
            this.tree.TreeBorder = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.tree.WokenUp = false;
            // 
            // gridCrumbs
            // 
            this.gridCrumbs.Font = new System.Drawing.Font("Verdana", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridCrumbs.Location = new System.Drawing.Point(222, 29);
            this.gridCrumbs.MaximumSize = new System.Drawing.Size(130, 131);
            this.gridCrumbs.MinimumSize = new System.Drawing.Size(20, 31);
            this.gridCrumbs.Name = "gridCrumbs";
            this.gridCrumbs.Renderer2 = null;
            this.gridCrumbs.Size = new System.Drawing.Size(120, 129);
            this.gridCrumbs.TabIndex = 5;
            this.gridCrumbs.Trail = null;
            // 
            // tableCrumbs
            // 
            this.tableCrumbs.Font = new System.Drawing.Font("Verdana", 9.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tableCrumbs.Location = new System.Drawing.Point(222, 30);
            this.tableCrumbs.MaximumSize = new System.Drawing.Size(130, 131);
            this.tableCrumbs.MinimumSize = new System.Drawing.Size(20, 31);
            this.tableCrumbs.Name = "tableCrumbs";
            this.tableCrumbs.Renderer2 = null;
            this.tableCrumbs.Size = new System.Drawing.Size(120, 129);
            this.tableCrumbs.TabIndex = 3;
            this.tableCrumbs.Trail = null;
            // 
            // kMore
            // 
            this.kMore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.kMore.ButtonStyle = ComponentFactory.Krypton.Toolkit.ButtonStyle.Standalone;
            this.kMore.KryptonContextMenu = this.ctxMore;
            this.kMore.Location = new System.Drawing.Point(522, 5);
            this.kMore.Margin = new System.Windows.Forms.Padding(2);
            this.kMore.Name = "kMore";
            this.kMore.Size = new System.Drawing.Size(89, 25);
            this.kMore.Splitter = false;
            this.kMore.TabIndex = 1;
            this.kMore.Values.Text = "More ...";
            // 
            // ctxMore
            // 
            this.ctxMore.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems1});
            // 
            // kryptonContextMenuItems1
            // 
            this.kryptonContextMenuItems1.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kVisualize,
            this.kExport});
            // 
            // kVisualize
            // 
            this.kVisualize.Text = "Visualize data";
            // 
            // kExport
            // 
            this.kExport.Text = "Export to JSON";
            // 
            // kexplaintext
            // 
            this.kexplaintext.Location = new System.Drawing.Point(20, 135);
            this.kexplaintext.Name = "kexplaintext";
            this.kexplaintext.Size = new System.Drawing.Size(84, 21);
            this.kexplaintext.TabIndex = 10;
            this.kexplaintext.Values.Text = "Explain report";
            // 
            // knavigator
            // 
            this.knavigator.AllowPageReorder = false;
            this.knavigator.AllowTabFocus = false;
            this.knavigator.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.knavigator.Bar.TabBorderStyle = ComponentFactory.Krypton.Toolkit.TabBorderStyle.OneNote;
            this.knavigator.Bar.TabStyle = ComponentFactory.Krypton.Toolkit.TabStyle.LowProfile;
            // 
            // 
            // 
            this.knavigator.Button.CloseButton.AllowInheritImage = false;
            this.knavigator.Button.CloseButton.UniqueName = "2F4CC6AD2C4A4ECBCAAD86516153A3DC";
            this.knavigator.Button.CloseButtonAction = ComponentFactory.Krypton.Navigator.CloseButtonAction.RemovePageAndDispose;
            // 
            // 
            // 
            this.knavigator.Button.ContextButton.AllowInheritImage = false;
            this.knavigator.Button.ContextButton.UniqueName = "483F2AF14269434BBBF248A001C20F9E";
            this.knavigator.Location = new System.Drawing.Point(0, 30);
            this.knavigator.Name = "_navigator";
            this.knavigator.Size = new System.Drawing.Size(614, 320);
            // 
            // 
            // 
            this.knavigator.StateCommon.Panel.Draw = ComponentFactory.Krypton.Toolkit.InheritBool.False;
            this.knavigator.TabIndex = 0;
            this.knavigator.Text = "kryptonNavigator1";
            // 
            // ComFindBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kryptonPanel1);
            this.Name = "ComFindBase";
            this.Size = new System.Drawing.Size(614, 350);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlViews)).EndInit();
            this.pnlViews.ResumeLayout(false);
            this.pnlViews.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.knavigator)).EndInit();
            this.knavigator.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
