/*
 * Edits map, reduce and finalize JavaScript plus filter and output options, runs them as a MongoDB
 * map/reduce, and shows the output documents in a BSON tree. Clicking the run button validates the
 * inputs into `_mrBuilder`, records a shell-style command through `SetCommand`, then calls
 * `BeginCompute`. The `PerformComputation_` and `ShowComputeResults_` overrides pass data through
 * the shared fields `_mrBuilder`, `_mrResult`, `_mrException` and `_mrFormat`, which each click
 * resets. The public properties read and write the editor and option controls directly, so loading
 * values through them updates the visible form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MongoDB.Bson;
using MongoDB.Driver;
using ComponentFactory.Krypton.Toolkit;
using MongoDB.Driver.Builders;
using static RenmeTo.MUtil;
using MongoDB.Bson.Serialization;

namespace RenmeTo
{
    public partial class ComMapReduce : ComMDIBackground, IMMapReduce
    {
        private IContainer components;
        ComEditorWhale mapEditor;
        ComEditorWhale reduceEditor;
        ComEditorWhale finalizeEditor;
        private KryptonSplitContainer kSplitter;
        private ComponentFactory.Krypton.Navigator.KryptonNavigator tabEditors;
        private ComponentFactory.Krypton.Navigator.KryptonPage tabMap;
        private ComponentFactory.Krypton.Navigator.KryptonPage tabReduce;
        private ComponentFactory.Krypton.Navigator.KryptonPage tabFinalize;
        private ComponentFactory.Krypton.Navigator.KryptonPage tabMisc;
        private ComTextExp2 filterWhere;
        private KryptonLabel kryptonLabel1;
        private ComTextExp2 filterQuery;
        private KryptonLabel kQuery;
        private ComNumericUpDown filterLimit;
        private KryptonLabel kryptonLabel3;
        private ComTextExp2 filterSort;
        private KryptonLabel kryptonLabel2;
        private System.Windows.Forms.CheckBox chkLimit;
        private System.Windows.Forms.TextBox tColName;
        private KryptonLabel kryptonLabel5;
        private KryptonPanel kInputPanel;
        private KryptonLabel kryptonLabel6;
        private KryptonPanel kryptonPanel1;
        private KryptonLabel kryptonLabel7;
        private KryptonContextMenu ctxExec;
        private KryptonContextMenuItems kryptonContextMenuItems1;
        private KryptonContextMenuItem kOpen;
        private KryptonContextMenuItem kSave;
        private KryptonContextMenuItem kSaveAs;
        private ComErrorIcon errQuery;
        private ComErrorIcon errWhere;
        private ComErrorIcon errSort;
        private ComBsonTree tree;
        /// <summary>
        /// Display label and format value pairs for `kFormat`; index 0 is a blank entry, and every
        /// reader treats a `SelectedIndex` below 1 as the empty format, so choosing it means no
        /// output format.
        /// </summary>
        MKeyValue[] _formats = new MKeyValue[] {
            new MKeyValue("", ""),
            new MKeyValue(Properties.Resources.CMapLabelFormatReplaceIn, "replaceIn"),
            new MKeyValue(Properties.Resources.CMapLabelFormatInline, "inline"),
            new MKeyValue(Properties.Resources.CMapLabelFormatMerge, "merge"),
            new MKeyValue("Reduce", "reduce"),
            new MKeyValue(Properties.Resources.CMapLabelFormatReplace, "replace") };

        private ComHelpText comHelpText1;
        private KryptonComboBox kFormat;
        private KryptonLabel kryptonLabel8;
        private KryptonCheckBox kKeepTemp;
        private KryptonButton bExec;
        private KryptonCheckBox kShardOut;
        private System.Windows.Forms.TextBox tDbName;
        private KryptonLabel kryptonLabel4;
        private KryptonCheckBox kJsMode;
        private KryptonLabel kryptonLabel9;
        private KryptonLabel kryptonLabel10;

        string _lastSaveAs = null;

        /// <summary>
        /// `InitializeComponent` must run first because `BuildGui` re-parents and configures the
        /// controls it creates.
        /// </summary>
        public ComMapReduce()
        {
            InitializeComponent();
            BuildGui();

            InitializeGui(new IMView[] { tree });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComMapReduce));
            TreeMenu treeMenu1 = new TreeMenu();
            this.mapEditor = new ComEditorWhale();
            this.reduceEditor = new ComEditorWhale();
            this.finalizeEditor = new ComEditorWhale();
            this.kSplitter = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
            this.bExec = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.ctxExec = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
            this.kryptonContextMenuItems1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kOpen = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kSave = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kSaveAs = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.tabEditors = new ComponentFactory.Krypton.Navigator.KryptonNavigator();
            this.tabMap = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.tabReduce = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.tabFinalize = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.tabMisc = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.kryptonLabel10 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel9 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kJsMode = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.tDbName = new System.Windows.Forms.TextBox();
            this.kryptonLabel4 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kShardOut = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.kKeepTemp = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.kFormat = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.kryptonLabel8 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.comHelpText1 = new RenmeTo.ComHelpText();
            this.errSort = new RenmeTo.ComErrorIcon();
            this.errWhere = new RenmeTo.ComErrorIcon();
            this.errQuery = new RenmeTo.ComErrorIcon();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonLabel7 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kInputPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonLabel6 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.tColName = new System.Windows.Forms.TextBox();
            this.kryptonLabel5 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.chkLimit = new System.Windows.Forms.CheckBox();
            this.filterLimit = new ComNumericUpDown();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.filterSort = new RenmeTo.ComTextExp2();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.filterWhere = new RenmeTo.ComTextExp2();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.filterQuery = new RenmeTo.ComTextExp2();
            this.kQuery = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.tree = new RenmeTo.ComBsonTree();
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel1)).BeginInit();
            this.kSplitter.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel2)).BeginInit();
            this.kSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabEditors)).BeginInit();
            this.tabEditors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabMap)).BeginInit();
            this.tabMap.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabReduce)).BeginInit();
            this.tabReduce.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabFinalize)).BeginInit();
            this.tabFinalize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabMisc)).BeginInit();
            this.tabMisc.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kInputPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.filterLimit)).BeginInit();
            this.SuspendLayout();
            // 
            // mapEditor
            // 
            this.mapEditor.BackColor = System.Drawing.SystemColors.Control;
            this.mapEditor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.mapEditor.CodeFont = new System.Drawing.Font("Consolas", 8.25F);
            this.mapEditor.HighlightBraces = true;
            this.mapEditor.HighlightSyntax = true;
            this.mapEditor.LineNumbers = true;
            this.mapEditor.Location = new System.Drawing.Point(62, 8);
            this.mapEditor.Name = "mapEditor";
            this.mapEditor.Size = new System.Drawing.Size(365, 240);
            this.mapEditor.TabIndex = 1;
            this.mapEditor.Tag = "c:Map";
            // 
            // reduceEditor
            // 
            this.reduceEditor.BackColor = System.Drawing.SystemColors.Control;
            this.reduceEditor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.reduceEditor.CodeFont = new System.Drawing.Font("Consolas", 8.25F);
            this.reduceEditor.HighlightBraces = true;
            this.reduceEditor.HighlightSyntax = true;
            this.reduceEditor.LineNumbers = true;
            this.reduceEditor.Location = new System.Drawing.Point(62, 8);
            this.reduceEditor.Name = "reduceEditor";
            this.reduceEditor.Size = new System.Drawing.Size(365, 240);
            this.reduceEditor.TabIndex = 2;
            this.reduceEditor.Tag = "c:Reduce";
            // 
            // finalizeEditor
            // 
            this.finalizeEditor.BackColor = System.Drawing.SystemColors.Control;
            this.finalizeEditor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.finalizeEditor.CodeFont = new System.Drawing.Font("Consolas", 8.25F);
            this.finalizeEditor.HighlightBraces = true;
            this.finalizeEditor.HighlightSyntax = true;
            this.finalizeEditor.LineNumbers = true;
            this.finalizeEditor.Location = new System.Drawing.Point(62, 8);
            this.finalizeEditor.Name = "finalizeEditor";
            this.finalizeEditor.Size = new System.Drawing.Size(365, 240);
            this.finalizeEditor.TabIndex = 3;
            this.finalizeEditor.Tag = "c:Finalize";
            // 
            // kSplitter
            // 
            this.kSplitter.Cursor = System.Windows.Forms.Cursors.Default;
            this.kSplitter.Location = new System.Drawing.Point(64, 60);
            this.kSplitter.Name = "kSplitter";
            this.kSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // kSplitter.Panel1
            // 
            this.kSplitter.Panel1.Controls.Add(this.bExec);
            this.kSplitter.Panel1.Padding = new System.Windows.Forms.Padding(4, 4, 4, 7);
            this.kSplitter.Size = new System.Drawing.Size(300, 481);
            this.kSplitter.SplitterDistance = 268;
            this.kSplitter.TabIndex = 4;
            // 
            // bExec
            // 
            this.bExec.Location = new System.Drawing.Point(16, 224);
            this.bExec.Name = "bExec";
            this.bExec.Size = new System.Drawing.Size(345, 37);
            this.bExec.TabIndex = 2;
            this.bExec.Values.Image = ((System.Drawing.Image)(resources.GetObject("bExec.Values.Image")));
            this.bExec.Values.Text = "Run reduce";
            this.bExec.Click += new System.EventHandler(this.bExecute_Click);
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
            this.kOpen.Text = "Open Reduce...";
            // 
            // kSave
            // 
            this.kSave.Image = ((System.Drawing.Image)(resources.GetObject("kSave.Image")));
            this.kSave.Text = "Save Reduce";
            // 
            // kSaveAs
            // 
            this.kSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("kSaveAs.Image")));
            this.kSaveAs.Text = "Save Reduce As...";
            // 
            // tabEditors
            // 
            this.tabEditors.AllowPageReorder = false;
            this.tabEditors.AllowTabFocus = false;
            this.tabEditors.Bar.BarOrientation = ComponentFactory.Krypton.Toolkit.VisualOrientation.Left;
            this.tabEditors.Bar.ItemMinimumSize = new System.Drawing.Size(1, 1);
            this.tabEditors.Bar.ItemOrientation = ComponentFactory.Krypton.Toolkit.ButtonOrientation.FixedTop;
            this.tabEditors.Bar.TabBorderStyle = ComponentFactory.Krypton.Toolkit.TabBorderStyle.FocusOnly;
            this.tabEditors.Button.CloseButton.AllowInheritImage = false;
            this.tabEditors.Button.CloseButton.UniqueName = "3B99F15C480543E9A55B710F4E3738B9";
            this.tabEditors.Button.ContextButton.AllowInheritImage = false;
            this.tabEditors.Button.ContextButton.UniqueName = "70BC719F4BDF449B62805030BEB90CFA";
            this.tabEditors.Location = new System.Drawing.Point(12, 12);
            this.tabEditors.Name = "tabEditors";
            this.tabEditors.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this.tabMap,
            this.tabReduce,
            this.tabFinalize,
            this.tabMisc});
            this.tabEditors.SelectedIndex = 0;
            this.tabEditors.Size = new System.Drawing.Size(450, 292);
            this.tabEditors.TabIndex = 5;
            this.tabEditors.Text = "kryptonNavigator1";
            // 
            // tabMap
            // 
            this.tabMap.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tabMap.Controls.Add(this.mapEditor);
            this.tabMap.Flags = 65534;
            this.tabMap.LastVisibleSet = true;
            this.tabMap.MinimumSize = new System.Drawing.Size(50, 50);
            this.tabMap.Name = "tabMap";
            this.tabMap.Padding = new System.Windows.Forms.Padding(3);
            this.tabMap.Size = new System.Drawing.Size(436, 251);
            this.tabMap.Text = "Map";
            this.tabMap.ToolTipTitle = "Page ToolTip";
            this.tabMap.UniqueName = "847C0079B90342A895D0023CEED16095";
            // 
            // tabReduce
            // 
            this.tabReduce.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tabReduce.Controls.Add(this.reduceEditor);
            this.tabReduce.Flags = 65534;
            this.tabReduce.LastVisibleSet = true;
            this.tabReduce.MinimumSize = new System.Drawing.Size(50, 50);
            this.tabReduce.Name = "tabReduce";
            this.tabReduce.Padding = new System.Windows.Forms.Padding(3);
            this.tabReduce.Size = new System.Drawing.Size(436, 251);
            this.tabReduce.Text = "Reduce";
            this.tabReduce.ToolTipTitle = "Page ToolTip";
            this.tabReduce.UniqueName = "6C3D6E243DF64AD25CEB9E2A593CA977";
            // 
            // tabFinalize
            // 
            this.tabFinalize.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tabFinalize.Controls.Add(this.finalizeEditor);
            this.tabFinalize.Flags = 65534;
            this.tabFinalize.LastVisibleSet = true;
            this.tabFinalize.MinimumSize = new System.Drawing.Size(50, 50);
            this.tabFinalize.Name = "tabFinalize";
            this.tabFinalize.Padding = new System.Windows.Forms.Padding(3);
            this.tabFinalize.Size = new System.Drawing.Size(436, 251);
            this.tabFinalize.Tag = "tabEditorFinalize";
            this.tabFinalize.Text = "Finalize";
            this.tabFinalize.ToolTipTitle = "Page ToolTip";
            this.tabFinalize.UniqueName = "F4991B974E314D5B8254E434415CC226";
            // 
            // tabMisc
            // 
            this.tabMisc.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tabMisc.Controls.Add(this.kryptonLabel10);
            this.tabMisc.Controls.Add(this.kryptonLabel9);
            this.tabMisc.Controls.Add(this.kJsMode);
            this.tabMisc.Controls.Add(this.tDbName);
            this.tabMisc.Controls.Add(this.kryptonLabel4);
            this.tabMisc.Controls.Add(this.kShardOut);
            this.tabMisc.Controls.Add(this.kKeepTemp);
            this.tabMisc.Controls.Add(this.kFormat);
            this.tabMisc.Controls.Add(this.kryptonLabel8);
            this.tabMisc.Controls.Add(this.comHelpText1);
            this.tabMisc.Controls.Add(this.errSort);
            this.tabMisc.Controls.Add(this.errWhere);
            this.tabMisc.Controls.Add(this.errQuery);
            this.tabMisc.Controls.Add(this.kryptonLabel7);
            this.tabMisc.Controls.Add(this.kryptonLabel6);
            this.tabMisc.Controls.Add(this.tColName);
            this.tabMisc.Controls.Add(this.kryptonLabel5);
            this.tabMisc.Controls.Add(this.chkLimit);
            this.tabMisc.Controls.Add(this.filterLimit);
            this.tabMisc.Controls.Add(this.kryptonLabel3);
            this.tabMisc.Controls.Add(this.filterSort);
            this.tabMisc.Controls.Add(this.kryptonLabel2);
            this.tabMisc.Controls.Add(this.filterWhere);
            this.tabMisc.Controls.Add(this.kryptonLabel1);
            this.tabMisc.Controls.Add(this.filterQuery);
            this.tabMisc.Controls.Add(this.kQuery);
            this.tabMisc.Controls.Add(this.kInputPanel);
            this.tabMisc.Controls.Add(this.kryptonPanel1);
            this.tabMisc.Flags = 65534;
            this.tabMisc.LastVisibleSet = true;
            this.tabMisc.MinimumSize = new System.Drawing.Size(50, 50);
            this.tabMisc.Name = "tabMisc";
            this.tabMisc.Size = new System.Drawing.Size(436, 251);
            this.tabMisc.Text = "Options";
            this.tabMisc.ToolTipTitle = "Page ToolTip";
            this.tabMisc.UniqueName = "1B63622A0FA04DBC295FDF124867DFEE";
            // 
            // kryptonLabel10
            // 
            this.kryptonLabel10.Location = new System.Drawing.Point(2, 108);
            this.kryptonLabel10.Name = "kryptonLabel10";
            this.kryptonLabel10.Size = new System.Drawing.Size(61, 20);
            this.kryptonLabel10.TabIndex = 31;
            this.kryptonLabel10.Values.Text = "Javascript";
            // 
            // kryptonLabel9
            // 
            this.kryptonLabel9.Location = new System.Drawing.Point(2, 83);
            this.kryptonLabel9.Name = "kryptonLabel9";
            this.kryptonLabel9.Size = new System.Drawing.Size(68, 20);
            this.kryptonLabel9.TabIndex = 30;
            this.kryptonLabel9.Values.Text = "Database:";
            // 
            // kJsMode
            // 
            this.kJsMode.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kJsMode.Location = new System.Drawing.Point(69, 108);
            this.kJsMode.Name = "kJsMode";
            this.kJsMode.Size = new System.Drawing.Size(123, 20);
            this.kJsMode.TabIndex = 29;
            this.kJsMode.Tag = "c:JsMode";
            this.kJsMode.Text = "Execute in plain JS";
            this.kJsMode.Values.Text = "Execute in plain JS";
            // 
            // tDbName
            // 
            this.tDbName.Location = new System.Drawing.Point(88, 81);
            this.tDbName.Name = "tDbName";
            this.tDbName.Size = new System.Drawing.Size(155, 24);
            this.tDbName.TabIndex = 28;
            this.tDbName.Tag = "c:DbName";
            // 
            // kryptonLabel4
            // 
            this.kryptonLabel4.Location = new System.Drawing.Point(206, 108);
            this.kryptonLabel4.Name = "kryptonLabel4";
            this.kryptonLabel4.Size = new System.Drawing.Size(44, 20);
            this.kryptonLabel4.TabIndex = 26;
            this.kryptonLabel4.Values.Text = "Format";
            // 
            // kShardOut
            // 
            this.kShardOut.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kShardOut.Location = new System.Drawing.Point(261, 83);
            this.kShardOut.Name = "kShardOut";
            this.kShardOut.Size = new System.Drawing.Size(161, 20);
            this.kShardOut.TabIndex = 25;
            this.kShardOut.Tag = "c:ShardOut";
            this.kShardOut.Text = "Output sharded collection";
            this.kShardOut.Values.Text = "Output sharded collection";
            // 
            // kKeepTemp
            // 
            this.kKeepTemp.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
            this.kKeepTemp.Location = new System.Drawing.Point(261, 107);
            this.kKeepTemp.Name = "kKeepTemp";
            this.kKeepTemp.Size = new System.Drawing.Size(163, 20);
            this.kKeepTemp.TabIndex = 24;
            this.kKeepTemp.Tag = "c:KeepTemp";
            this.kKeepTemp.Text = "Retain temporary collection";
            this.kKeepTemp.Values.Text = "Retain temporary collection";
            // 
            // kFormat
            // 
            this.kFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.kFormat.DropDownWidth = 329;
            this.kFormat.Location = new System.Drawing.Point(255, 108);
            this.kFormat.Name = "kFormat";
            this.kFormat.Size = new System.Drawing.Size(174, 24);
            this.kFormat.TabIndex = 22;
            this.kFormat.Tag = "c:Format";
            this.kFormat.SelectedIndexChanged += new System.EventHandler(this.kFormat_SelectedIndexChanged);
            // 
            // kryptonLabel8
            // 
            this.kryptonLabel8.Location = new System.Drawing.Point(2, 37);
            this.kryptonLabel8.Name = "kryptonLabel8";
            this.kryptonLabel8.Size = new System.Drawing.Size(28, 20);
            this.kryptonLabel8.TabIndex = 21;
            this.kryptonLabel8.Values.Text = "Out";
            // 
            // comHelpText1
            // 
            this.comHelpText1.AutoSize = false;
            this.comHelpText1.BackColor = System.Drawing.Color.Transparent;
            this.comHelpText1.Location = new System.Drawing.Point(71, 4);
            this.comHelpText1.Name = "comHelpText1";
            this.comHelpText1.Size = new System.Drawing.Size(174, 15);
            this.comHelpText1.TabIndex = 20;
            this.comHelpText1.TabStop = false;
            this.comHelpText1.Text = "Mapping and Reducing";
            this.comHelpText1.Url = "http://docs.mongodb.org/manual/applications/map-reduce/";
            // 
            // errSort
            // 
            this.errSort.BackColor = System.Drawing.Color.Transparent;
            this.errSort.Errors = null;
            this.errSort.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.errSort.Location = new System.Drawing.Point(236, 160);
            this.errSort.MaximumSize = new System.Drawing.Size(16, 16);
            this.errSort.MinimumSize = new System.Drawing.Size(16, 16);
            this.errSort.Name = "errSort";
            this.errSort.Placement = DevExpress.Utils.ToolTipLocation.LeftCenter;
            this.errSort.Size = new System.Drawing.Size(16, 16);
            this.errSort.TabIndex = 18;
            this.errSort.Title = "ERROR";
            // 
            // errWhere
            // 
            this.errWhere.BackColor = System.Drawing.Color.Transparent;
            this.errWhere.Errors = null;
            this.errWhere.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.errWhere.Location = new System.Drawing.Point(236, 136);
            this.errWhere.MaximumSize = new System.Drawing.Size(16, 16);
            this.errWhere.MinimumSize = new System.Drawing.Size(16, 16);
            this.errWhere.Name = "errWhere";
            this.errWhere.Placement = DevExpress.Utils.ToolTipLocation.LeftCenter;
            this.errWhere.Size = new System.Drawing.Size(16, 16);
            this.errWhere.TabIndex = 17;
            this.errWhere.Title = "ERROR";
            // 
            // errQuery
            // 
            this.errQuery.BackColor = System.Drawing.Color.Transparent;
            this.errQuery.Errors = null;
            this.errQuery.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.errQuery.Location = new System.Drawing.Point(236, 112);
            this.errQuery.MaximumSize = new System.Drawing.Size(16, 16);
            this.errQuery.MinimumSize = new System.Drawing.Size(16, 16);
            this.errQuery.Name = "errQuery";
            this.errQuery.Placement = DevExpress.Utils.ToolTipLocation.LeftCenter;
            this.errQuery.Size = new System.Drawing.Size(16, 16);
            this.errQuery.TabIndex = 16;
            this.errQuery.Title = "ERROR";
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Location = new System.Drawing.Point(354, 3);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(165, 66);
            this.kryptonPanel1.TabIndex = 15;
            // 
            // kryptonLabel7
            // 
            this.kryptonLabel7.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.PanelInternalGroupingHeaderPrimary;
            this.kryptonLabel7.Location = new System.Drawing.Point(363, 0);
            this.kryptonLabel7.Name = "kryptonLabel7";
            this.kryptonLabel7.Size = new System.Drawing.Size(64, 20);
            this.kryptonLabel7.TabIndex = 14;
            this.kryptonLabel7.Values.Text = "Result set";
            // 
            // kInputPanel
            // 
            this.kInputPanel.Location = new System.Drawing.Point(2, 3);
            this.kInputPanel.Name = "kInputPanel";
            this.kInputPanel.Size = new System.Drawing.Size(319, 131);
            this.kInputPanel.TabIndex = 9;
            // 
            // kryptonLabel6
            // 
            this.kryptonLabel6.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.PanelInternalGroupingHeaderPrimary;
            this.kryptonLabel6.Location = new System.Drawing.Point(11, 0);
            this.kryptonLabel6.Name = "kryptonLabel6";
            this.kryptonLabel6.Size = new System.Drawing.Size(38, 20);
            this.kryptonLabel6.TabIndex = 8;
            this.kryptonLabel6.Values.Text = "Input";
            // 
            // tColName
            // 
            this.tColName.Location = new System.Drawing.Point(64, 35);
            this.tColName.Name = "tColName";
            this.tColName.Size = new System.Drawing.Size(262, 24);
            this.tColName.TabIndex = 7;
            this.tColName.Tag = "c:Collection";
            // 
            // kryptonLabel5
            // 
            this.kryptonLabel5.Location = new System.Drawing.Point(2, 160);
            this.kryptonLabel5.Name = "kryptonLabel5";
            this.kryptonLabel5.Size = new System.Drawing.Size(31, 20);
            this.kryptonLabel5.TabIndex = 6;
            this.kryptonLabel5.Values.Text = "Sort";
            // 
            // chkLimit
            // 
            this.chkLimit.AutoSize = true;
            this.chkLimit.BackColor = System.Drawing.Color.Transparent;
            this.chkLimit.Location = new System.Drawing.Point(73, 190);
            this.chkLimit.Name = "chkLimit";
            this.chkLimit.Size = new System.Drawing.Size(54, 21);
            this.chkLimit.TabIndex = 4;
            this.chkLimit.Tag = "c:UseLimit";
            this.chkLimit.UseVisualStyleBackColor = true;
            this.chkLimit.CheckedChanged += new System.EventHandler(this.chkLimit_CheckedChanged);
            // 
            // filterLimit
            // 
            this.filterLimit.Location = new System.Drawing.Point(65, 188);
            this.filterLimit.Maximum = new decimal(new int[] {
            -1,
            0,
            0,
            0});
            this.filterLimit.Name = "filterLimit";
            this.filterLimit.Size = new System.Drawing.Size(85, 24);
            this.filterLimit.TabIndex = 5;
            this.filterLimit.Tag = "c:Limit";
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.Location = new System.Drawing.Point(2, 135);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Size = new System.Drawing.Size(42, 20);
            this.kryptonLabel3.TabIndex = 4;
            this.kryptonLabel3.Values.Text = "Where";
            // 
            // filterSort
            // 
            this.filterSort.ExpectJavascript = false;
            this.filterSort.ExpectJson = true;
            this.filterSort.ExtErrorIcon = this.errSort;
            this.filterSort.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.filterSort.Location = new System.Drawing.Point(65, 159);
            this.filterSort.LongText = "";
            this.filterSort.MaximumSize = new System.Drawing.Size(219, 40);
            this.filterSort.Name = "filterSort";
            this.filterSort.ShowIntErrorIcon = false;
            this.filterSort.Size = new System.Drawing.Size(219, 21);
            this.filterSort.TabIndex = 17;
            this.filterSort.Tag = "c:Sort";
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new System.Drawing.Point(2, 110);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(39, 20);
            this.kryptonLabel2.TabIndex = 3;
            this.kryptonLabel2.Values.Text = "Query";
            // 
            // filterWhere
            // 
            this.filterWhere.ExpectJavascript = true;
            this.filterWhere.ExpectJson = false;
            this.filterWhere.ExtErrorIcon = this.errWhere;
            this.filterWhere.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.filterWhere.Location = new System.Drawing.Point(65, 134);
            this.filterWhere.LongText = "";
            this.filterWhere.MaximumSize = new System.Drawing.Size(219, 40);
            this.filterWhere.Name = "filterWhere";
            this.filterWhere.ShowIntErrorIcon = false;
            this.filterWhere.Size = new System.Drawing.Size(219, 21);
            this.filterWhere.TabIndex = 3;
            this.filterWhere.Tag = "c:Where";
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(2, 58);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(42, 20);
            this.kryptonLabel1.TabIndex = 2;
            this.kryptonLabel1.Values.Text = "Where";
            // 
            // filterQuery
            // 
            this.filterQuery.ExpectJavascript = false;
            this.filterQuery.ExpectJson = true;
            this.filterQuery.ExtErrorIcon = this.errQuery;
            this.filterQuery.Font = new System.Drawing.Font("Calibri", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.filterQuery.Location = new System.Drawing.Point(65, 58);
            this.filterQuery.LongText = "";
            this.filterQuery.MaximumSize = new System.Drawing.Size(219, 40);
            this.filterQuery.Name = "filterQuery";
            this.filterQuery.ShowIntErrorIcon = false;
            this.filterQuery.Size = new System.Drawing.Size(219, 21);
            this.filterQuery.TabIndex = 2;
            this.filterQuery.Tag = "c:Query";
            // 
            // kQuery
            // 
            this.kQuery.Location = new System.Drawing.Point(2, 82);
            this.kQuery.Name = "kQuery";
            this.kQuery.Size = new System.Drawing.Size(39, 20);
            this.kQuery.TabIndex = 1;
            this.kQuery.Values.Text = "Query";
            // 
            // tree
            // 
            this.tree.ActLazy = true;
            this.tree.ArrayHints = false;
            this.tree.BsonDocuments = null;
            this.tree.EditSource = null;
            this.tree.Font = new System.Drawing.Font("Calibri", 8.3F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tree.InlineEdit = false;
            this.tree.JsonHints = false;
            this.tree.Location = new System.Drawing.Point(64, 60);
            this.tree.LongRunning = false;
            this.tree.Name = "tree";
            treeMenu1.AllowExplore = true;
            treeMenu1.Show = false;
            this.tree.QuickMenu = treeMenu1;
            this.tree.SelectedNode = null;
            this.tree.Size = new System.Drawing.Size(300, 481);
            this.tree.TabIndex = 3;
            this.tree.TreeBorder = DevExpress.XtraEditors.Controls.BorderStyles.HotFlat;
            this.tree.WokenUp = false;
            // 
            // ComMapReduce
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kSplitter);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.tabEditors);
            this.Name = "ComMapReduce";
            this.SaveAsKey = "Reduce";
            this.Size = new System.Drawing.Size(468, 566);
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel1)).EndInit();
            this.kSplitter.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter)).EndInit();
            this.kSplitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabEditors)).EndInit();
            this.tabEditors.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabMap)).EndInit();
            this.tabMap.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabReduce)).EndInit();
            this.tabReduce.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabFinalize)).EndInit();
            this.tabFinalize.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabMisc)).EndInit();
            this.tabMisc.ResumeLayout(false);
            this.tabMisc.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kInputPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.filterLimit)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Finishes the layout at runtime: the editor tabs move into the splitter's top panel and
        /// the result tree into its bottom panel, each filling its panel.
        /// </summary>
        private void BuildGui()
        {
            tree.LongRunning = false;
            tree.ActLazy = false;
            tree.LongRunningCompleted += new EventHandler(TreeView_LongRunningCompleted);

            filterQuery.ExpectJson = true;
            filterWhere.ExpectJavascript = true;
            filterSort.ExpectJson = true;

            errQuery.Ready();
            errWhere.Ready();
            errSort.Ready();

            mapEditor.Dock = DockStyle.Fill;
            reduceEditor.Dock = DockStyle.Fill;
            finalizeEditor.Dock = DockStyle.Fill;

            mapEditor.LineNumbers = true;
            reduceEditor.LineNumbers = true;
            finalizeEditor.LineNumbers = true;

            kSplitter.Panel1.Controls.Add(tabEditors);
            kSplitter.Panel2.Controls.Add(tree);
            tabEditors.Dock = DockStyle.Fill;
            tree.Dock = DockStyle.Fill;
            kSplitter.Dock = DockStyle.Fill;

            tabEditors.SelectedIndex = 0;

            // Passing nulls just syncs the limit box's enabled state with the checkbox's initial
            // unchecked state.
            chkLimit_CheckedChanged(null, null);

            // Items must be added before the index is set; setting index 1 selects "replaceIn" and
            // raises `kFormat_SelectedIndexChanged`, which leaves only the collection name and
            // keep-temp controls enabled.
            kFormat.Items.AddRange(_formats);
            kFormat.SelectedIndex = 1;

            mapEditor.Text = Properties.Resources.MapDefaultCode;
            reduceEditor.Text = Properties.Resources.ReduceDefaultCode;
            finalizeEditor.Text = Properties.Resources.FinalizeDefaultCode;

            ConfigureGui(null, null);
        }

        /// <summary>
        /// Results shared between the compute steps; `bExecute_Click` clears all three before each
        /// run, so a failed run cannot show an earlier result.
        /// </summary>
        MongoDB.Driver.MapReduceResult _mrResult = null;
        Exception _mrException = null;
        string _mrFormat = null;

        /// <summary>
        /// Runs the map/reduce with the editors' map and reduce code and the options prepared by
        /// `bExecute_Click`; finalize, query, limit, sort and output travel inside `_mrBuilder`.
        /// `items` ends as 1 on success and 0 on any failure.
        /// </summary>
        protected override void PerformComputation_(out int items)
        {
            items = 0;
            try
            {
                using (MMongo m = new MMongo(Connection, Duration.XtraLong).Open())
                {
                    MongoCollection all = m.Collections.Fetch(Database, Collection);
                    // `Database` and `Collection` choose the source collection; the result is kept
                    // for `ShowComputeResults_` after the connection is disposed.
                    _mrResult = all.MapReduce(new MongoDB.Bson.BsonJavaScript(mapEditor.Text), new MongoDB.Bson.BsonJavaScript(reduceEditor.Text), _mrBuilder);
                }

                // A reply that is not Ok is turned into an exception so it takes the same catch
                // path as a driver or connection error.
                if (!_mrResult.Ok)
                    throw new MException(_mrResult);
                items++;
            }
            catch (Exception ex)
            {
                // Failures are stored, not rethrown; `ShowComputeResults_` reports them to the
                // user.
                _mrException = ex;
                _mrResult = null;
            }
        }

        /// <summary>
        /// Shows either the stored error or the output documents; for inline output the documents
        /// come from the reply itself, otherwise they are read back from the output collection
        /// named in the reply.
        /// </summary>
        protected override void ShowComputeResults_()
        {
            if (_mrException != null)
                new WinMessage(this.Title, _mrException).ShowDialog(this);
            else
            {
                StatusBar.BeginRenderView(tree);

                // fetch
                MMongo m;
                // The timer covers both fetching the documents and handing them to the tree, and
                // the stopped value is passed to the status bar.
                MTimer tmr = new MTimer().Start();

                string srcDatabase = null;
                BsonDocument[] docs = null;
                // `_mrFormat` was captured at click time, so changing the combo box while the job
                // runs does not change how its results are read.
                if (_mrFormat == "inline")
                {
                    var list = new List<BsonDocument>();
                    // Inline results arrive in the reply, so no second connection is opened for
                    // them.
                    list.AddRange(_mrResult.InlineResults);
                    docs = list.ToArray();
                }
                else
                {
                    m = new MMongo(Connection, Duration.XtraLong).Open();
                    try
                    {
                        string databaseName;
                        // `tDbName` is enabled only for merge, reduce and replace, so replaceIn
                        // results, or a blank name, are read from the current `Database`.
                        if (tDbName.Enabled && !string.IsNullOrEmpty(tDbName.Text))
                            databaseName = tDbName.Text.Trim();
                        else
                            databaseName = Database;
                        srcDatabase = databaseName;
                        // Passing a null query fetches the output collection without a filter.
                        docs = m.Collections.Fetch(databaseName, _mrResult.CollectionName, (QueryDocument)null);
                    }
                    finally
                    {
                        if (m != null)
                            m.Dispose();
                    }
                }

                // done
                tree.BsonDocuments = docs;
                StatusBar.FinishRenderView(tree, tmr.Stop());

                bExec.Enabled = true;
            }
        }

        private void chkLimit_CheckedChanged(object sender, EventArgs e)
            => filterLimit.Enabled = chkLimit.Checked;

        private void TreeView_LongRunningCompleted(object sender, EventArgs e)
        {
        }

        public string MapCode { get { return mapEditor.Text; } set { mapEditor.Text = value; } }

        public string ReduceCode { get { return reduceEditor.Text; } set { reduceEditor.Text = value; } }

        public string FinalizeCode { get { return finalizeEditor.Text; } set { finalizeEditor.Text = value; } }

        public string ConditionFind { get { return filterQuery.LongText; } set { filterQuery.LongText = value; } }

        public string ConditionWhere { get { return filterWhere.LongText; } set { filterWhere.LongText = value; } }

        public string ConditionSort { get { return filterSort.LongText; } set { filterSort.LongText = value; } }

        /// <summary>
        /// A limit of 0 means no limit: the getter returns 0 whenever the checkbox is cleared.
        /// Setting 50 checks the box and the getter then returns 50; setting 0 or less stores the
        /// value but leaves the checkbox as it was.
        /// </summary>
        public int ConditionLimit { get { return chkLimit.Checked ? (int)filterLimit.Value : 0; } set { filterLimit.Value = value; if (value > 0) { chkLimit.Checked = true; chkLimit_CheckedChanged(null, null); } } }

        public bool KeepTemp { get { return kKeepTemp.Checked; } set { kKeepTemp.Checked = value; } }

        public string Out { get { return tColName.Text; } set { tColName.Text = value; } }

        /// <summary>
        /// The getter returns "" for the blank entry. The setter maps the five known values to
        /// their entries; any other value, including "" and null, selects index 1, which is
        /// replaceIn.
        /// </summary>
        public string Format { get { return (kFormat.SelectedIndex < 1 ? "" : (string)(kFormat.SelectedItem as MKeyValue).Value); } set { switch (value) { case "reduce": case "inline": case "merge": case "replace": case "replaceIn": kFormat.SelectedItem = MKeyValue.FindByValue(value, _formats); break; default: kFormat.SelectedIndex = 1; break; } } }

        private void SetCommand(BsonDocument query)
        {
            var p = new List<object>();
            p.Add(Environment.NewLine);
            // Starts at 1 because slot 0 of `p` is already taken by the newline; each `paramid++`
            // must be paired with exactly one `p.Add`, or later markers point at the wrong value.
            int paramid = 1;
            string cmd = "db.runCommand({";

            string formatSpec = (kFormat.SelectedIndex < 1 ? "" : (string)(kFormat.SelectedItem as MKeyValue).Value);
            string colName = tColName.Text.Trim();

            // make mapEditor code
            cmd = cmd + "@0    map: @" + paramid++ + ",";
            p.Add(mapEditor.Text);

            // make reduceEditor code
            cmd = cmd + "@0    reduce: @" + paramid++ + ",";
            p.Add(reduceEditor.Text);

            // make finalizeEditor code
            if (!string.IsNullOrEmpty(finalizeEditor.Text.Trim()))
            {
                // Finalize is listed only when it has non-whitespace code.
                cmd = cmd + "@0    finalize: @" + paramid++ + ",";
                p.Add(finalizeEditor.Text);
            }

            // make query document
            if (!MUtil.Bson.IsNullOrEmpty(query))
            {
                // `query` is the document built in `bExecute_Click`, including any `$where` entry,
                // so both filters show up here.
                cmd = cmd + "@0    query: @" + paramid++ + ",";
                p.Add(query.ToJson());
            }

            // make limit
            if (!(chkLimit.Checked == false))
            {
                cmd = cmd + "@0    limit: @" + paramid++ + ",";
                p.Add(Convert.ToInt64(filterLimit.Value));
            }

            // make sort
            if ((filterSort.LongText.Trim().Length > 0))
            {
                cmd = cmd + "@0    sort: @" + paramid++ + ",";
                p.Add(MJavaScript.From(filterSort.LongText));
            }

            // Backslashes are escaped before quotes so the backslashes added for quotes are not
            // doubled again; a database name `a"b` becomes `db: "a\"b", `. A blank name adds
            // nothing.
            string targetDbSpec = string.IsNullOrEmpty(tDbName.Text.Trim()) ? "" : string.Format("db: \"{0}\", ", tDbName.Text.Trim().Replace("\\", "\\\\").Replace("\"", "\\\""));
            string sdonSpec = kShardOut.Checked ? "sharded: true, " : "";

            // make output param
            switch (formatSpec)
            {
                // replaceIn writes `keeptemp` and a plain `out` name at top level instead of an
                // `out` document, and omits `out` entirely when no collection name is given.
                case "replaceIn":
                    cmd = cmd + "@0    keeptemp: @" + paramid++ + ",";
                    p.Add(kKeepTemp.Checked ? "true" : "false");
                    if (!string.IsNullOrEmpty(colName))
                    {
                        cmd = cmd + "@0    out: @" + paramid++ + ",";
                        p.Add(colName);
                    }
                    break;
                case "replace":
                    // The db and sharded parts each end in ", ", so `out: { replace: @k, }` is
                    // produced when both are absent.
                    cmd = cmd + "@0    out: { replace: @" + paramid++ + ", " + targetDbSpec + sdonSpec + "},";
                    p.Add(colName);
                    break;
                case "inline":
                    cmd = cmd + "@0    out: { inline: 1 },";
                    break;
                case "merge":
                    cmd = cmd + "@0    out: { merge: @" + paramid++ + ", " + targetDbSpec + sdonSpec + "},";
                    p.Add(colName);
                    break;
                case "reduce":
                    cmd = cmd + "@0    out: { reduce: @" + paramid++ + ", " + targetDbSpec + sdonSpec + "},";
                    p.Add(colName);
                    break;
            }

            // make mode
            if (!(kJsMode.Checked == false))
                cmd = cmd + "@0    jsMode: true,";

            // print
            cmd = cmd + "@0})";
            // The @n marks become format items once the literal braces are doubled.
            this.StoreHistory(System.Text.RegularExpressions.Regex.Replace(cmd.Replace("{", "{{").Replace("}", "}}"), "@([0-9]+)", "{$1}"), p.ToArray());
        }

        /// <summary>
        /// Every option control is disabled first, then re-enabled per format, so the blank entry
        /// leaves all of them disabled. The enabled state of `tDbName` is later read by
        /// `ShowComputeResults_`.
        /// </summary>
        private void kFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            string fmt = kFormat.SelectedIndex < 1 ? "" : (string)(kFormat.SelectedItem as MKeyValue).Value;

            kKeepTemp.Enabled = false;
            tDbName.Enabled = false;
            tColName.Enabled = false;
            kShardOut.Enabled = false;
            kJsMode.Enabled = false;

            switch (fmt)
            {
                case "merge":
                case "reduce":
                case "replace":
                    kJsMode.Enabled = true;
                    kShardOut.Enabled = true;
                    tColName.Enabled = true;
                    tDbName.Enabled = true;
                    break;
                case "inline":
                    kJsMode.Enabled = true;
                    break;
                case "replaceIn":
                    tColName.Enabled = true;
                    kKeepTemp.Enabled = true;
                    break;
            }
        }

        /// <summary>
        /// Rebuilt on every click and consumed by `PerformComputation_`.
        /// </summary>
        private MongoDB.Driver.Builders.MapReduceOptionsBuilder _mrBuilder = null;

        /// <summary>
        /// Validates the form into a fresh `_mrBuilder`. Only if that succeeds does it record the
        /// command with `SetCommand` and start the computation, so invalid input neither runs nor
        /// reaches history.
        /// </summary>
        private void bExecute_Click(object sender, EventArgs e)
        {
            _mrBuilder = new MapReduceOptionsBuilder();
            _mrResult = null;
            _mrException = null;
            _mrFormat = null;
            MongoDB.Driver.QueryDocument qd = new QueryDocument();

            try
            {
                string colName = tColName.Text.Trim();
                string dbName = tDbName.Text.Trim();

                _mrFormat = kFormat.SelectedIndex < 1 ? "" : (string)(kFormat.SelectedItem as MKeyValue).Value;

                // make query
                if (!(filterQuery.LongText.Trim().Length == 0))
                    qd = new QueryDocument(MJavaScript.From(filterQuery.LongText));

                // `$where` is added to the parsed query document, or to the empty one when no
                // query was typed, so both filters combine in one document.
                if (!(filterWhere.LongText.Trim().Length == 0))
                    qd["$where"] = filterWhere.LongText;

                // `qd` is never null here, so a query document is always set, possibly an empty
                // one.
                _mrBuilder = _mrBuilder.SetQuery(qd);

                // make limit
                if (!(chkLimit.Checked == false))
                    _mrBuilder = _mrBuilder.SetLimit(Convert.ToInt32(filterLimit.Value));

                // make sort
                if (!(filterSort.LongText.Trim().Length == 0))
                    _mrBuilder = _mrBuilder.SetSortOrder(new SortByDocument(MJavaScript.From(filterSort.LongText)));

                // reduce, merge and replace require a collection name; a database name, when
                // given, redirects the output to that database. The blank format falls to the
                // default case and stops the run.
                switch (_mrFormat)
                {
                    case "reduce":
                        if (string.IsNullOrEmpty(colName))
                            throw new Exception("You need to enter a collection name to perform a map/reducing to a collection");

                        if (!string.IsNullOrEmpty(dbName))
                            _mrBuilder = _mrBuilder.SetOutput(MapReduceOutput.Reduce(dbName, colName, kShardOut.Checked));
                        else
                            _mrBuilder = _mrBuilder.SetOutput(MapReduceOutput.Reduce(colName, kShardOut.Checked));
                        break;
                    case "merge":
                        if (string.IsNullOrEmpty(colName))
                            throw new Exception("You need to enter a collection name to perform a map/reducing to a collection");

                        if (!string.IsNullOrEmpty(dbName))
                            _mrBuilder = _mrBuilder.SetOutput(MapReduceOutput.Merge(dbName, colName, kShardOut.Checked));
                        else
                            _mrBuilder = _mrBuilder.SetOutput(MapReduceOutput.Merge(colName, kShardOut.Checked));
                        break;
                    case "inline":
                        _mrBuilder = _mrBuilder.SetOutput(MapReduceOutput.Inline);
                        break;
                    case "replace":
                        _mrBuilder = _mrBuilder.SetKeepTemp(kKeepTemp.Checked);
                        if (string.IsNullOrEmpty(colName))
                            throw new Exception("When executing a map/reduce with a destination in the local database, you must enter a destination collection name");

                        if (!string.IsNullOrEmpty(dbName))
                            _mrBuilder = _mrBuilder.SetOutput(MapReduceOutput.Replace(dbName, colName, kShardOut.Checked));
                        else
                            _mrBuilder = _mrBuilder.SetOutput(MapReduceOutput.Replace(colName, kShardOut.Checked));

                        break;
                    case "replaceIn":
                        _mrBuilder = _mrBuilder.SetKeepTemp(kKeepTemp.Checked);
                        if (!string.IsNullOrEmpty(colName))
                            _mrBuilder.SetOutput(MapReduceOutput.Replace(colName));
                        break;
                    default:
                        throw new Exception("Please select an output format");
                }

                // make finalizeEditor
                if ((finalizeEditor.Text.Length > 0))
                    _mrBuilder = _mrBuilder.SetFinalize(new BsonJavaScript(finalizeEditor.Text));

                // make mode
                if (!(kJsMode.Checked == false))
                    _mrBuilder = _mrBuilder.SetJSMode(kJsMode.Checked);
            }
            catch (Exception ex)
            {
                // Any validation or parse error, such as invalid JSON in the query or sort box,
                // ends here with a dialog, and the method returns before `SetCommand` and
                // `BeginCompute`.
                var dr = new WinMessage("Invalid input", ex).ShowDialog(this);
                return;
            }

            // translate to cmd
            SetCommand(qd);

            // execute and parse result
            this.BeginCompute();
        }
    }
}
