namespace RenmeTo {
    using System;
    using System.Collections.Generic;
    using DevExpress.XtraTreeList;

    partial class ComBsonTree {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if(disposing && (components != null)) {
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
            this.tree = new DevExpress.XtraTreeList.TreeList();
            this.col1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.col2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.col3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.rpText = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.rpMemo = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.pnlFeedback = new System.Windows.Forms.Panel();
            this.lblLoading = new System.Windows.Forms.Label();
            this.kContext = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
            this.kryptonContextMenuHeading1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuItems1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kExpandHere = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kExpandRecursive = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kEditTitle = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kEditItems = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kCopy = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kCopyJson = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuSeparator3 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator();
            this.kInsertKey = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kRemoveIt = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kSendTo = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuItems4 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kSendFindView = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kSendUpdateView = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kSendRemoveView = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuHeading4 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuItems3 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kExplore = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuHeading2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuItem1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuItems2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuItem3 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuSeparator1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator();
            this.kryptonContextMenuSeparator2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpMemo)).BeginInit();
            this.pnlFeedback.SuspendLayout();
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.Appearance.HeaderPanel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tree.Appearance.HeaderPanel.Options.UseFont = true;
            this.tree.Appearance.Row.Font = new System.Drawing.Font("Segoe UI", 9.75F);
            this.tree.Appearance.Row.Options.UseFont = true;
            this.tree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.col1,
            this.col2,
            this.col3});
            this.tree.CustomizationFormBounds = new System.Drawing.Rectangle(266, 84, 208, 172);
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.LookAndFeel.SkinName = "Money Twins";
            this.tree.LookAndFeel.UseDefaultLookAndFeel = false;
            this.tree.LookAndFeel.UseWindowsXPTheme = true;
            this.tree.Name = "tree";
            this.tree.OptionsBehavior.ImmediateEditor = false;
            this.tree.OptionsBehavior.PopulateServiceColumns = true;
            this.tree.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.tree.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rpText,
            this.rpMemo});
            this.tree.Size = new System.Drawing.Size(537, 384);
            this.tree.TabIndex = 0;
            this.tree.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tree_MouseUp);
            this.tree.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.tree_FocusedNodeChanged);
            this.tree.BeforeExpand += new DevExpress.XtraTreeList.BeforeExpandEventHandler(this.tree_BeforeExpand);
            this.tree.HiddenEditor += new System.EventHandler(this.tree_HiddenEditor);
            this.tree.ShownEditor += new System.EventHandler(this.tree_ShownEditor);
            this.tree.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.tree_CellValueChanged);
            this.tree.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.tree_ShowingEditor);
            // 
            // col1
            // 
            this.col1.Caption = "Column1";
            this.col1.FieldName = "Column1";
            this.col1.Name = "col1";
            this.col1.OptionsColumn.AllowEdit = false;
            this.col1.OptionsColumn.AllowMove = false;
            this.col1.OptionsColumn.AllowSort = false;
            this.col1.Visible = true;
            this.col1.VisibleIndex = 0;
            this.col1.Width = 150;
            // 
            // col2
            // 
            this.col2.Caption = "Column2";
            this.col2.FieldName = "Column2";
            this.col2.Name = "col2";
            this.col2.OptionsColumn.AllowEdit = false;
            this.col2.OptionsColumn.AllowMove = false;
            this.col2.OptionsColumn.AllowSort = false;
            this.col2.Visible = true;
            this.col2.VisibleIndex = 1;
            this.col2.Width = 250;
            // 
            // col3
            // 
            this.col3.Caption = "Column3";
            this.col3.FieldName = "Column3";
            this.col3.Name = "col3";
            this.col3.OptionsColumn.AllowEdit = false;
            this.col3.OptionsColumn.AllowMove = false;
            this.col3.OptionsColumn.AllowSort = false;
            this.col3.Visible = true;
            this.col3.VisibleIndex = 2;
            this.col3.Width = 50;
            // 
            // rpText
            // 
            this.rpText.Appearance.ForeColor = System.Drawing.Color.Maroon;
            this.rpText.Appearance.Options.UseForeColor = true;
            this.rpText.AutoHeight = false;
            this.rpText.Name = "rpText";
            // 
            // rpMemo
            // 
            this.rpMemo.Appearance.ForeColor = System.Drawing.Color.Maroon;
            this.rpMemo.Appearance.Options.UseForeColor = true;
            this.rpMemo.AppearanceDropDown.ForeColor = System.Drawing.Color.Maroon;
            this.rpMemo.AppearanceDropDown.Options.UseForeColor = true;
            this.rpMemo.AutoHeight = false;
            this.rpMemo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.rpMemo.Name = "rpMemo";
            this.rpMemo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.rpMemo.ShowIcon = false;
            this.rpMemo.WordWrap = false;
            // 
            // pnlFeedback
            // 
            this.pnlFeedback.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnlFeedback.Controls.Add(this.lblLoading);
            this.pnlFeedback.Location = new System.Drawing.Point(181, 95);
            this.pnlFeedback.Name = "pnlFeedback";
            this.pnlFeedback.Size = new System.Drawing.Size(175, 94);
            this.pnlFeedback.TabIndex = 1;
            // 
            // lblLoading
            // 
            this.lblLoading.AutoSize = true;
            this.lblLoading.Location = new System.Drawing.Point(33, 39);
            this.lblLoading.Name = "lblLoading";
            this.lblLoading.Size = new System.Drawing.Size(109, 13);
            this.lblLoading.TabIndex = 5;
            this.lblLoading.Text = "Mango is working...";
            // 
            // kContext
            // 
            this.kContext.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuHeading1,
            this.kryptonContextMenuItems1,
            this.kEditTitle,
            this.kEditItems,
            this.kryptonContextMenuHeading4,
            this.kryptonContextMenuItems3});
            // 
            // kryptonContextMenuHeading1
            // 
            this.kryptonContextMenuHeading1.ExtraText = "";
            this.kryptonContextMenuHeading1.Text = "View";
            // 
            // kryptonContextMenuItems1
            // 
            this.kryptonContextMenuItems1.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kExpandHere,
            this.kExpandRecursive});
            // 
            // kExpandHere
            // 
            this.kExpandHere.ShortcutKeys = System.Windows.Forms.Keys.Oemtilde;
            this.kExpandHere.Text = "Expand Here";
            this.kExpandHere.Click += new System.EventHandler(this.kExpandHere_Click);
            // 
            // kExpandRecursive
            // 
            this.kExpandRecursive.Text = "Expand All";
            this.kExpandRecursive.Click += new System.EventHandler(this.kExpandRecursive_Click);
            // 
            // kEditTitle
            // 
            this.kEditTitle.ExtraText = "";
            this.kEditTitle.Text = "Edit";
            // 
            // kEditItems
            // 
            this.kEditItems.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kCopy,
            this.kCopyJson,
            this.kryptonContextMenuSeparator3,
            this.kInsertKey,
            this.kRemoveIt,
            this.kSendTo});
            // 
            // kCopy
            // 
            this.kCopy.Text = "Copy Value; Ctrl+C";
            this.kCopy.Click += new System.EventHandler(this.kCopy_Click);
            // 
            // kCopyJson
            // 
            this.kCopyJson.Text = "Copy as JSON; Ctrl+Shift+C";
            this.kCopyJson.Click += new System.EventHandler(this.kCopyJson_Click);
            // 
            // kInsertKey
            // 
            this.kInsertKey.Text = "Insert Child Key; Ctrl+Shift+N";
            this.kInsertKey.Click += new System.EventHandler(this.kInsertKey_Click);
            // 
            // kRemoveIt
            // 
            this.kRemoveIt.Text = "Remove; Del";
            this.kRemoveIt.Click += new System.EventHandler(this.kRemoveIt_Click);
            // 
            // kSendTo
            // 
            this.kSendTo.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems4});
            this.kSendTo.Text = "Send To";
            // 
            // kryptonContextMenuItems4
            // 
            this.kryptonContextMenuItems4.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kSendFindView,
            this.kSendUpdateView,
            this.kSendRemoveView});
            // 
            // kSendFindView
            // 
            this.kSendFindView.Text = "Find View";
            this.kSendFindView.Click += new System.EventHandler(this.kSendFindView_Click);
            // 
            // kSendUpdateView
            // 
            this.kSendUpdateView.Text = "Update View";
            this.kSendUpdateView.Click += new System.EventHandler(this.kSendUpdateView_Click);
            // 
            // kSendRemoveView
            // 
            this.kSendRemoveView.Text = "Remove View";
            this.kSendRemoveView.Click += new System.EventHandler(this.kSendRemoveView_Click);
            // 
            // kryptonContextMenuHeading4
            // 
            this.kryptonContextMenuHeading4.ExtraText = "";
            this.kryptonContextMenuHeading4.Text = "Tools";
            // 
            // kryptonContextMenuItems3
            // 
            this.kryptonContextMenuItems3.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kExplore});
            // 
            // kExplore
            // 
            this.kExplore.Text = "Explore; Ctrl+E";
            this.kExplore.Click += new System.EventHandler(this.kExplore_Click);
            // 
            // kryptonContextMenuHeading2
            // 
            this.kryptonContextMenuHeading2.ExtraText = "";
            // 
            // kryptonContextMenuItem1
            // 
            this.kryptonContextMenuItem1.Text = "";
            // 
            // kryptonContextMenuItem3
            // 
            this.kryptonContextMenuItem3.Text = "Copy Selected to Clipboard";
            // 
            // ComBsonTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlFeedback);
            this.Controls.Add(this.tree);
            this.Name = "ComBsonTree";
            this.Size = new System.Drawing.Size(537, 384);
            ((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpMemo)).EndInit();
            this.pnlFeedback.ResumeLayout(false);
            this.pnlFeedback.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTreeList.TreeList tree;
        private DevExpress.XtraTreeList.Columns.TreeListColumn col1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn col2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn col3;
        private System.Windows.Forms.Panel pnlFeedback;
        private System.Windows.Forms.Label lblLoading;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenu kContext;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems kryptonContextMenuItems1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kExpandHere;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kExpandRecursive;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading2;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kEditTitle;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems kEditItems;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading kryptonContextMenuHeading4;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems kryptonContextMenuItems3;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kExplore;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kRemoveIt;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kInsertKey;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kSendTo;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems kryptonContextMenuItems4;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kSendFindView;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kSendUpdateView;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kSendRemoveView;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems kryptonContextMenuItems2;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kryptonContextMenuItem3;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rpText;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit rpMemo;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kCopy;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem kCopyJson;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator kryptonContextMenuSeparator3;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator kryptonContextMenuSeparator1;
        private ComponentFactory.Krypton.Toolkit.KryptonContextMenuSeparator kryptonContextMenuSeparator2;
    }
}
