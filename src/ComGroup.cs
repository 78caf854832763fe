/*
 * Runs a MongoDB group command from an editing panel and shows the returned documents in a BSON
 * tree. The Execute click copies the key, conditions, initial value, reduce and finalize texts
 * into fields, records a shell-style statement in the history, and starts the computation.
 * PerformComputation_ parses those fields, calls Group, and stores either the result array or the
 * caught exception, which ShowComputeResults_ then displays. The fields are the only link between
 * the click handler and the two compute overrides, so they must be filled before BeginCompute is
 * called.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RenmeTo.Properties;
using MongoDB.Bson;
using MongoDB.Driver;

namespace RenmeTo
{
    public partial class ComGroup : ComMDIBackground
    {
        #region Fields
        /// <summary>
        /// Filled by PerformComputation_ and cleared on every Execute click, so a result from an
        /// earlier run is never shown again.
        /// </summary>
        BsonDocument[] _result;
        Exception _error;
        /// <summary>
        /// Equal to 1 when the key is parsed as a BSON group-by document; any other value, such as
        /// 2 for Javascript, sends the key text as a JavaScript key function.
        /// </summary>
        int _kFormat;
        /// <summary>
        /// The key and condition texts are trimmed when copied, but the initial value, reduce and
        /// finalize texts are stored as typed.
        /// </summary>
        string _key;
        string _cond;
        string _init;
        string _reduce;
        string _finalize;
        #endregion

        #region Constructs
        public ComGroup() : base()
        {
            InitializeComponent();
            BuildGui();

            // set view list
            IMView[] views = new IMView[1];
            // The result tree is the only view passed to the base class.
            views[0] = tree;
            InitializeGui(views);
        }
        #endregion

        #region Build Methods
        private void BuildGui() 
        {
            // initialization
            // init tree
            tree.LongRunning = true;
            tree.ActLazy = true;
            tree.LongRunningCompleted += new EventHandler(TreeView_LongRunningCompleted);
            
            // init edit textbox's
            tKey.Dock = DockStyle.Top;
            tConditions.Dock = DockStyle.Top;
            splitty.Dock = DockStyle.Fill;
            tKey.LineNumbers = true;
            // Index 1 selects Javascript, which matches the line numbers switched on above.
            keyFormat.SelectedIndex = 1;

            errInitialVal.Ready();

            // set visual constraints
            this.reduceEditor.Dock = DockStyle.Fill;
            this.reduceEditor.LineNumbers = true;
            // The reduce and finalize editors start with code templates from the resources, so
            // they are not empty unless the user clears them.
            this.reduceEditor.Text = Resources.GroupReduceCode;

            this.finalizeEditor.Dock = DockStyle.Fill;
            this.finalizeEditor.LineNumbers = true;
            this.finalizeEditor.Text = Resources.GroupFinalizeCode;

            // snap controls
            kSplitter.Panel1.Controls.Add(tabEditors);
            kSplitter.Panel2.Controls.Add(tree);
            tree.Dock = DockStyle.Fill;
            tabEditors.Dock = DockStyle.Fill;
            kSplitter.Dock = DockStyle.Fill;
            tabEditors.SelectedIndex = 0;

            ConfigureGui(null, null);
        }
        #endregion

        #region Event Handlers
        protected override void PerformComputation_(out int items)
        {
            items = 0;
            try
            {
                IEnumerable<BsonDocument> result = null;
                // The result sequence is only turned into an array by MUtil.Bson.ReadFrom after
                // this using block has closed the connection.
                using (MMongo mongo = new MMongo(Connection, Duration.Small).Open())
                {
                    MongoCollection<BsonDocument> inst = mongo.Collections.Fetch(Database, Collection);

                    // process query document
                    QueryDocument query = new QueryDocument(string.IsNullOrEmpty(_cond) ? new BsonDocument() : BsonDocument.Parse(_cond));
                    // An empty condition or initial value becomes an empty document; text that is
                    // not valid JSON makes BsonDocument.Parse throw, and the catch below stores
                    // that exception.
                    BsonDocument init = string.IsNullOrEmpty(_init) ? new BsonDocument() : BsonDocument.Parse(_init);

                    // process groupby document
                    if (_kFormat == 1)
                    {
                        // An empty key gives an empty group-by document rather than an error.
                        GroupByDocument groupBy = new GroupByDocument(string.IsNullOrEmpty(_key) ? new BsonDocument() : BsonDocument.Parse(_key));
                        result = inst.Group(
                                query, 
                                groupBy, 
                                init, 
                                BsonJavaScript.Create(_reduce), 
                                BsonJavaScript.Create(_finalize));                       
                    }
                    else
                    {
                        // Here the key text goes to the server as JavaScript, without being parsed
                        // on the client.
                        result = inst.Group(
                                query,
                                BsonJavaScript.Create(_key),
                                init,
                                BsonJavaScript.Create(_reduce),
                                BsonJavaScript.Create(_finalize));   
                    }
                }

                // collect and return
                _result = MUtil.Bson.ReadFrom(result);
                // The count stays 0 when any step above throws.
                items = _result.Length;
            }
            catch (Exception errCause_)
            {
                // The exception is stored rather than rethrown, so ShowComputeResults_ can report
                // it in a dialog.
                _error = errCause_;
            }        
        }

        protected override void ShowComputeResults_()
        {
            // On failure the tree keeps its previous contents and the method returns before the
            // status bar and button are touched.
            if (_error != null)
            {
                new WinMessage("Problem with reducing", _error).ShowDialog(this);
                return;
            }

            // Only the time spent loading the documents into the tree is measured and passed to
            // the status bar.
            StatusBar.BeginRenderView(tree);
            MTimer t = new MTimer().Start();

            tree.BsonDocuments = _result;

            TimeSpan ll = t.Stop();
            StatusBar.FinishRenderView(tree, ll);

            bExec.Enabled = true; // re-enable
        }

        void TreeView_LongRunningCompleted(object sender, EventArgs e)
        {
        }

        private void bExecute_Click(object sender, EventArgs e)
        {
            // Both outcome fields are reset so the display step sees only this run's result or
            // error.
            _result = null;
            _error = null;
            // PerformComputation_ takes 1 for a Bson key, the first format in keyFormat.
            _kFormat = keyFormat.SelectedIndex + 1;
            // The UI texts are copied into fields here so the computation works on this snapshot,
            // not on the live controls.
            _key = tKey.Text.Trim();
            _cond = tConditions.Text.Trim();
            _init = intialVal.LongText;
            _reduce = reduceEditor.Text;
            _finalize = finalizeEditor.Text;

            SetCommand();
            BeginCompute();
        }

        /// <summary>
        /// Store the group command in the history
        /// </summary>
        private void SetCommand()
        {
            // Slot 0 holds a newline, so numbering the placeholders from 1 lines each one up with
            // its position in args.
            List<object> args = new List<object>();
            args.Add(Environment.NewLine);

            int c = 0;
            string statement = "db.CollectionName.group(";

            // may be empty
            if (_kFormat == 1)
            {
                // Under string.Format rules the triple braces give literal braces around the
                // argument, so {{{1}}} with key a:1 renders as {a:1}. Both branches add the key,
                // so it is always the first argument even when empty.
                statement += "{{{" + (++c) + "}}}";
                args.Add(_key);
            }
            else
            {
                statement += "{{{" + (++c) + "}}}";
                args.Add(_key);
            }

            // may be empty
            if (!string.IsNullOrEmpty(_cond))
            {
                // Optional parts are added only when non-empty and c grows only then, so the
                // numbers stay contiguous: with no conditions and no initial value, reduce becomes
                // {{{2}}}.
                statement += ", {{{" + (++c) + "}}}";
                args.Add(_cond);
            }

            // may be empty
            if (!string.IsNullOrEmpty(_init))
            {
                statement += ", {{{" + (++c) + "}}}";
                args.Add(_init);
            }

            // may be empty
            if (!string.IsNullOrEmpty(_reduce))
            {
                statement += ", {{{" + (++c) + "}}}";
                args.Add(_reduce);
            }

            // may be empty
            if (!string.IsNullOrEmpty(_finalize))
            {
                statement += ", {{{" + (++c) + "}}}";
                args.Add(_finalize);
            }

            // close the statement
            statement += ")";

            // store history
            base.StoreHistory(statement, args.ToArray());
        }

        /// <summary>
        /// Index 0 (Bson) hides the key editor's line numbers and index 1 (Javascript) shows them;
        /// no other index exists in the list.
        /// </summary>
        private void keyFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Bson 
            if (keyFormat.SelectedIndex == 0)
                tKey.LineNumbers = false;
            // Javascript
            else if (keyFormat.SelectedIndex == 1)
                tKey.LineNumbers = true;
        }
        #endregion

        #region Dispose :: Designer
        private System.ComponentModel.IContainer components = null;
        private ComEditorWhale reduceEditor;
        private ComponentFactory.Krypton.Toolkit.KryptonSplitContainer kSplitter;
        private ComponentFactory.Krypton.Navigator.KryptonNavigator tabEditors;
        private ComponentFactory.Krypton.Navigator.KryptonPage tabGroup;
        private ComponentFactory.Krypton.Navigator.KryptonPage tabReduce;
        private ComBsonTree tree;
        private ComponentFactory.Krypton.Toolkit.KryptonButton bExec;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel11;
        private ComErrorIcon errInitialVal;
        private ComTextExp2 intialVal;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel3;
        private ComponentFactory.Krypton.Toolkit.KryptonSplitContainer splitty;
        internal ComEditorWhale tKey;
        private QWhale.Editor.SyntaxEdit syntaxEdit2;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel13;
        internal ComEditorWhale tConditions;
        private QWhale.Editor.SyntaxEdit syntaxEdit3;
        private QWhale.Editor.SyntaxEdit syntaxEdit1;
        private ComponentFactory.Krypton.Navigator.KryptonPage tabFinalize;
        private ComEditorWhale finalizeEditor;
        private QWhale.Editor.SyntaxEdit textEdit;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
        /// <summary>
        /// The item order Bson, Javascript set below is what turns SelectedIndex + 1 into the
        /// _kFormat values that PerformComputation_ tests.
        /// </summary>
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox keyFormat;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container owns the syntax editors created with it, so disposing it
            // releases them.
            if (disposing && (components != null))
            {
                components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComGroup));
            RenmeTo.TreeMenu treeMenu1 = new RenmeTo.TreeMenu();
            this.reduceEditor = new RenmeTo.ComEditorWhale();
            this.kSplitter = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
            this.bExec = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.tabEditors = new ComponentFactory.Krypton.Navigator.KryptonNavigator();
            this.tabGroup = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.splitty = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
            this.tKey = new RenmeTo.ComEditorWhale();
            this.syntaxEdit2 = new QWhale.Editor.SyntaxEdit(this.components);
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.keyFormat = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.tConditions = new RenmeTo.ComEditorWhale();
            this.syntaxEdit1 = new QWhale.Editor.SyntaxEdit(this.components);
            this.syntaxEdit3 = new QWhale.Editor.SyntaxEdit(this.components);
            this.kryptonLabel13 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.tabReduce = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.kryptonPanel3 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.errInitialVal = new RenmeTo.ComErrorIcon();
            this.intialVal = new RenmeTo.ComTextExp2();
            this.kryptonLabel11 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.tabFinalize = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.finalizeEditor = new RenmeTo.ComEditorWhale();
            this.textEdit = new QWhale.Editor.SyntaxEdit(this.components);
            this.tree = new RenmeTo.ComBsonTree();
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel1)).BeginInit();
            this.kSplitter.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel2)).BeginInit();
            this.kSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabEditors)).BeginInit();
            this.tabEditors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabGroup)).BeginInit();
            this.tabGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitty)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitty.Panel1)).BeginInit();
            this.splitty.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitty.Panel2)).BeginInit();
            this.splitty.Panel2.SuspendLayout();
            this.splitty.SuspendLayout();
            this.tKey.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.keyFormat)).BeginInit();
            this.tConditions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabReduce)).BeginInit();
            this.tabReduce.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel3)).BeginInit();
            this.kryptonPanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
            this.kryptonPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabFinalize)).BeginInit();
            this.tabFinalize.SuspendLayout();
            this.finalizeEditor.SuspendLayout();
            this.SuspendLayout();
            // 
            // reduceEditor
            // 
            this.reduceEditor.BackColor = System.Drawing.SystemColors.Control;
            this.reduceEditor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.reduceEditor.CodeFont = new System.Drawing.Font("Courier New", 8.25F);
            this.reduceEditor.HighlightBraces = false;
            this.reduceEditor.HighlightSyntax = false;
            this.reduceEditor.LineNumbers = false;
            this.reduceEditor.Location = new System.Drawing.Point(0, 0);
            this.reduceEditor.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.reduceEditor.Name = "mEditorQry1";
            this.reduceEditor.Size = new System.Drawing.Size(516, 240);
            this.reduceEditor.TabIndex = 7;
            this.reduceEditor.Tag = "c:Reduce";
            // 
            // kSplitter
            // 
            this.kSplitter.Cursor = System.Windows.Forms.Cursors.Default;
            this.kSplitter.Location = new System.Drawing.Point(150, 168);
            this.kSplitter.Name = "kryptonSplitContainer1";
            this.kSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // kSplitter.Panel1
            // 
            this.kSplitter.Panel1.Controls.Add(this.bExec);
            this.kSplitter.Panel1.Padding = new System.Windows.Forms.Padding(5);
            this.kSplitter.Size = new System.Drawing.Size(442, 471);
            this.kSplitter.SplitterDistance = 417;
            this.kSplitter.TabIndex = 2;
            // 
            // bExec
            // 
            this.bExec.Location = new System.Drawing.Point(334, 9);
            this.bExec.Name = "bExec";
            this.bExec.Size = new System.Drawing.Size(100, 26);
            this.bExec.TabIndex = 0;
            this.bExec.Values.Image = ((System.Drawing.Image)(resources.GetObject("bExec.Values.Image")));
            this.bExec.Values.Text = "Execute";
            this.bExec.Click += new System.EventHandler(this.bExecute_Click);
            // 
            // tabEditors
            // 
            this.tabEditors.AllowPageReorder = true;
            this.tabEditors.AllowTabFocus = false;
            this.tabEditors.Bar.BarOrientation = ComponentFactory.Krypton.Toolkit.VisualOrientation.Bottom;
            this.tabEditors.Bar.ItemMinimumSize = new System.Drawing.Size(14, 14);
            this.tabEditors.Bar.ItemOrientation = ComponentFactory.Krypton.Toolkit.ButtonOrientation.FixedBottom;
            this.tabEditors.Bar.TabBorderStyle = ComponentFactory.Krypton.Toolkit.TabBorderStyle.SharpLight;
            this.tabEditors.Button.CloseButton.AllowInheritImage = true;
            this.tabEditors.Button.CloseButton.UniqueName = "C595F38B836941ABB115A2E7F57A3EC9";
            this.tabEditors.Button.ContextButton.AllowInheritImage = true;
            this.tabEditors.Button.ContextButton.UniqueName = "13AB8C00806A4BB5BB12002B90B04FE5";
            this.tabEditors.Location = new System.Drawing.Point(181, 31);
            this.tabEditors.Name = "kryptonNavigator2";
            this.tabEditors.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this.tabGroup,
            this.tabReduce,
            this.tabFinalize});
            this.tabEditors.SelectedIndex = 0;
            this.tabEditors.Size = new System.Drawing.Size(442, 161);
            this.tabEditors.TabIndex = 5;
            this.tabEditors.Text = "kryptonNavigator2";
            // 
            // tabGroup
            // 
            this.tabGroup.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tabGroup.Controls.Add(this.splitty);
            this.tabGroup.Flags = 65534;
            this.tabGroup.LastVisibleSet = true;
            this.tabGroup.MinimumSize = new System.Drawing.Size(50, 50);
            this.tabGroup.Name = "Selection";
            this.tabGroup.Padding = new System.Windows.Forms.Padding(10);
            this.tabGroup.Size = new System.Drawing.Size(440, 159);
            this.tabGroup.Text = "Grouping";
            this.tabGroup.ToolTipTitle = "Page ToolTip";
            this.tabGroup.UniqueName = "BE5458163C5949DE5A58FFDB4AB2B205";
            // 
            // splitty
            // 
            this.splitty.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.splitty.ContainerBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormStandardUsingMode;
            this.splitty.Cursor = System.Windows.Forms.Cursors.Default;
            this.splitty.Location = new System.Drawing.Point(10, 10);
            this.splitty.Name = "splitter3";
            // 
            // splitty.Panel1
            // 
            this.splitty.Panel1.Controls.Add(this.tKey);
            this.splitty.Panel1.Controls.Add(this.kryptonPanel1);
            this.splitty.Panel1.Padding = new System.Windows.Forms.Padding(2);
            this.splitty.Panel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormStandardUsingMode;
            // 
            // splitty.Panel2
            // 
            this.splitty.Panel2.Controls.Add(this.tConditions);
            this.splitty.Panel2.Controls.Add(this.kryptonLabel13);
            this.splitty.Panel2.Padding = new System.Windows.Forms.Padding(2);
            this.splitty.Panel2.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.FormStandardUsingMode;
            this.splitty.Size = new System.Drawing.Size(420, 139);
            this.splitty.SplitterDistance = 68;
            this.splitty.TabIndex = 6;
            // 
            // tKey
            // 
            this.tKey.BackColor = System.Drawing.SystemColors.Control;
            this.tKey.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tKey.CodeFont = new System.Drawing.Font("Courier New", 8.25F);
            this.tKey.Controls.Add(this.syntaxEdit2);
            this.tKey.HighlightBraces = true;
            this.tKey.HighlightSyntax = true;
            this.tKey.LineNumbers = true;
            this.tKey.Location = new System.Drawing.Point(2, 27);
            this.tKey.Name = "ComEditorWhaleKey";
            this.tKey.Size = new System.Drawing.Size(412, 38);
            this.tKey.TabIndex = 3;
            this.tKey.Tag = "c:Key";
            // 
            // syntaxEdit2
            // 
            this.syntaxEdit2.BackColor = System.Drawing.SystemColors.Window;
            this.syntaxEdit2.BorderStyle = QWhale.Common.EditBorderStyle.FixedSingle;
            this.syntaxEdit2.Braces.BackColor = System.Drawing.Color.Yellow;
            this.syntaxEdit2.Braces.BracesOptions = QWhale.Editor.TextSource.BracesOptions.None;
            this.syntaxEdit2.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.syntaxEdit2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.syntaxEdit2.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.syntaxEdit2.Gutter.LineNumbersAlignment = System.Drawing.StringAlignment.Far;
            this.syntaxEdit2.Gutter.LineNumbersBackColor = System.Drawing.SystemColors.Control;
            this.syntaxEdit2.Gutter.LineNumbersLeftIndent = 3;
            this.syntaxEdit2.Gutter.LineNumbersRightIndent = 2;
            this.syntaxEdit2.Gutter.Options = QWhale.Editor.GutterOptions.Default;
            this.syntaxEdit2.Gutter.Visible = false;
            this.syntaxEdit2.Location = new System.Drawing.Point(0, 0);
            this.syntaxEdit2.Name = "syntaxEdit2";
            this.syntaxEdit2.Size = new System.Drawing.Size(408, 34);
            this.syntaxEdit2.TabIndex = 0;
            this.syntaxEdit2.Text = "";
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.kryptonLabel1);
            this.kryptonPanel1.Controls.Add(this.keyFormat);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.kryptonPanel1.Location = new System.Drawing.Point(2, 2);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.kryptonPanel1.Size = new System.Drawing.Size(412, 25);
            this.kryptonPanel1.TabIndex = 9;
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(5, 5);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(82, 20);
            this.kryptonLabel1.TabIndex = 0;
            this.kryptonLabel1.Values.Text = "Key Format";
            // 
            // keyFormat
            // 
            this.keyFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.keyFormat.DropDownWidth = 180;
            this.keyFormat.Items.AddRange(new object[] {
            "Bson",
            "Javascript"});
            this.keyFormat.Location = new System.Drawing.Point(89, 2);
            this.keyFormat.Name = "keyFormat";
            this.keyFormat.Size = new System.Drawing.Size(320, 21);
            this.keyFormat.TabIndex = 7;
            this.keyFormat.Tag = "c:Format";
            this.keyFormat.SelectedIndexChanged += new System.EventHandler(this.keyFormat_SelectedIndexChanged);
            // 
            // tConditions
            // 
            this.tConditions.BackColor = System.Drawing.SystemColors.Control;
            this.tConditions.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.tConditions.CodeFont = new System.Drawing.Font("Courier New", 8.25F);
            this.tConditions.Controls.Add(this.syntaxEdit3);
            this.tConditions.Controls.Add(this.syntaxEdit1);
            this.tConditions.HighlightBraces = true;
            this.tConditions.HighlightSyntax = true;
            this.tConditions.LineNumbers = false;
            this.tConditions.Location = new System.Drawing.Point(2, 27);
            this.tConditions.Name = "ComEditorWhaleQry";
            this.tConditions.Size = new System.Drawing.Size(412, 36);
            this.tConditions.TabIndex = 3;
            this.tConditions.Tag = "c:Conditions";
            // 
            // syntaxEdit1
            // 
            this.syntaxEdit1.BackColor = System.Drawing.SystemColors.Window;
            this.syntaxEdit1.BorderStyle = QWhale.Common.EditBorderStyle.FixedSingle;
            this.syntaxEdit1.Braces.BackColor = System.Drawing.Color.Yellow;
            this.syntaxEdit1.Braces.BracesOptions = QWhale.Editor.TextSource.BracesOptions.None;
            this.syntaxEdit1.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.syntaxEdit1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.syntaxEdit1.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.syntaxEdit1.Gutter.LineNumbersAlignment = System.Drawing.StringAlignment.Far;
            this.syntaxEdit1.Gutter.LineNumbersBackColor = System.Drawing.SystemColors.Control;
            this.syntaxEdit1.Gutter.LineNumbersLeftIndent = 3;
            this.syntaxEdit1.Gutter.LineNumbersRightIndent = 2;
            this.syntaxEdit1.Gutter.Options = QWhale.Editor.GutterOptions.Default;
            this.syntaxEdit1.Gutter.Visible = false;
            this.syntaxEdit1.Location = new System.Drawing.Point(0, 0);
            this.syntaxEdit1.Name = "syntaxEdit1";
            this.syntaxEdit1.Size = new System.Drawing.Size(408, 32);
            this.syntaxEdit1.TabIndex = 0;
            this.syntaxEdit1.Text = "";
            // 
            // syntaxEdit3
            // 
            this.syntaxEdit3.BackColor = System.Drawing.SystemColors.Window;
            this.syntaxEdit3.BorderStyle = QWhale.Common.EditBorderStyle.FixedSingle;
            this.syntaxEdit3.Braces.BackColor = System.Drawing.Color.Yellow;
            this.syntaxEdit3.Braces.BracesOptions = QWhale.Editor.TextSource.BracesOptions.None;
            this.syntaxEdit3.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.syntaxEdit3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.syntaxEdit3.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.syntaxEdit3.Gutter.LineNumbersAlignment = System.Drawing.StringAlignment.Far;
            this.syntaxEdit3.Gutter.LineNumbersBackColor = System.Drawing.SystemColors.Control;
            this.syntaxEdit3.Gutter.LineNumbersLeftIndent = 3;
            this.syntaxEdit3.Gutter.LineNumbersRightIndent = 2;
            this.syntaxEdit3.Gutter.Options = QWhale.Editor.GutterOptions.Default;
            this.syntaxEdit3.Gutter.Visible = false;
            this.syntaxEdit3.Location = new System.Drawing.Point(0, 0);
            this.syntaxEdit3.Name = "syntaxEdit3";
            this.syntaxEdit3.Size = new System.Drawing.Size(412, 32);
            this.syntaxEdit3.TabIndex = 1;
            this.syntaxEdit3.Text = "";
            // 
            // kryptonLabel13
            // 
            this.kryptonLabel13.Dock = System.Windows.Forms.DockStyle.Top;
            this.kryptonLabel13.Location = new System.Drawing.Point(2, 2);
            this.kryptonLabel13.Name = "kryptonLabel13";
            this.kryptonLabel13.Size = new System.Drawing.Size(60, 25);
            this.kryptonLabel13.TabIndex = 8;
            this.kryptonLabel13.Values.Text = "Conditions";
            // 
            // tabReduce
            // 
            this.tabReduce.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tabReduce.Controls.Add(this.reduceEditor);
            this.tabReduce.Controls.Add(this.kryptonPanel3);
            this.tabReduce.Flags = 65534;
            this.tabReduce.LastVisibleSet = true;
            this.tabReduce.MinimumSize = new System.Drawing.Size(50, 50);
            this.tabReduce.Name = "Expression";
            this.tabReduce.Padding = new System.Windows.Forms.Padding(20);
            this.tabReduce.Size = new System.Drawing.Size(440, 159);
            this.tabReduce.Text = "Reduce";
            this.tabReduce.ToolTipTitle = "Page ToolTip";
            this.tabReduce.UniqueName = "2AA639558A86475B38722EF154FBC611";
            // 
            // kryptonPanel3
            // 
            this.kryptonPanel3.Controls.Add(this.kryptonPanel2);
            this.kryptonPanel3.Dock = System.Windows.Forms.DockStyle.Right;
            this.kryptonPanel3.Location = new System.Drawing.Point(516, 0);
            this.kryptonPanel3.Name = "kryptonPanel3";
            this.kryptonPanel3.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.kryptonPanel3.Size = new System.Drawing.Size(244, 150);
            this.kryptonPanel3.TabIndex = 8;
            // 
            // kryptonPanel2
            // 
            this.kryptonPanel2.Controls.Add(this.errInitialVal);
            this.kryptonPanel2.Controls.Add(this.intialVal);
            this.kryptonPanel2.Controls.Add(this.kryptonLabel11);
            this.kryptonPanel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.kryptonPanel2.Location = new System.Drawing.Point(20, 0);
            this.kryptonPanel2.Name = "kryptonPanel2";
            this.kryptonPanel2.PanelBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.PanelAlternate;
            this.kryptonPanel2.Size = new System.Drawing.Size(224, 150);
            this.kryptonPanel2.TabIndex = 7;
            // 
            // errInitialVal
            // 
            this.errInitialVal.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.errInitialVal.BackColor = System.Drawing.Color.Transparent;
            this.errInitialVal.Errors = null;
            this.errInitialVal.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.errInitialVal.Location = new System.Drawing.Point(106, 102);
            this.errInitialVal.MaximumSize = new System.Drawing.Size(400, 38);
            this.errInitialVal.MinimumSize = new System.Drawing.Size(60, 38);
            this.errInitialVal.Name = "errInitialVal";
            this.errInitialVal.Placement = DevExpress.Utils.ToolTipLocation.BottomRight;
            this.errInitialVal.Size = new System.Drawing.Size(80, 38);
            this.errInitialVal.TabIndex = 8;
            this.errInitialVal.Title = "Intial Value";
            // 
            // intialVal
            // 
            this.intialVal.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.intialVal.ExpectJavascript = false;
            this.intialVal.ExpectJson = false;
            this.intialVal.ExtErrorIcon = this.errInitialVal;
            this.intialVal.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.intialVal.Location = new System.Drawing.Point(55, 34);
            this.intialVal.LongText = "";
            this.intialVal.MaximumSize = new System.Drawing.Size(400, 60);
            this.intialVal.Name = "intialVal";
            this.intialVal.ShowIntErrorIcon = false;
            this.intialVal.Size = new System.Drawing.Size(165, 60);
            this.intialVal.TabIndex = 9;
            this.intialVal.Tag = "c:Initial";
            // 
            // kryptonLabel11
            // 
            this.kryptonLabel11.Location = new System.Drawing.Point(5, 5);
            this.kryptonLabel11.Name = "kryptonLabel11";
            this.kryptonLabel11.Size = new System.Drawing.Size(67, 20);
            this.kryptonLabel11.TabIndex = 2;
            this.kryptonLabel11.Values.Text = "Initial Value";
            // 
            // tabFinalize
            // 
            this.tabFinalize.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.tabFinalize.Controls.Add(this.finalizeEditor);
            this.tabFinalize.Flags = 65534;
            this.tabFinalize.LastVisibleSet = true;
            this.tabFinalize.MinimumSize = new System.Drawing.Size(50, 50);
            this.tabFinalize.Name = "Javascript";
            this.tabFinalize.Padding = new System.Windows.Forms.Padding(20);
            this.tabFinalize.Size = new System.Drawing.Size(440, 159);
            this.tabFinalize.Text = "Finalize";
            this.tabFinalize.ToolTipTitle = "Page ToolTip";
            this.tabFinalize.UniqueName = "A949DFF31EE84C55D96E665320DA9288";
            // 
            // finalizeEditor
            // 
            this.finalizeEditor.BackColor = System.Drawing.SystemColors.Control;
            this.finalizeEditor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.finalizeEditor.CodeFont = new System.Drawing.Font("Courier New", 8.25F);
            this.finalizeEditor.Controls.Add(this.textEdit);
            this.finalizeEditor.HighlightBraces = false;
            this.finalizeEditor.HighlightSyntax = false;
            this.finalizeEditor.LineNumbers = false;
            this.finalizeEditor.Location = new System.Drawing.Point(0, 0);
            this.finalizeEditor.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this.finalizeEditor.Name = "mEditorJsn";
            this.finalizeEditor.Size = new System.Drawing.Size(432, 239);
            this.finalizeEditor.TabIndex = 10;
            this.finalizeEditor.Tag = "c:Finalize";
            // 
            // textEdit
            // 
            this.textEdit.BackColor = System.Drawing.SystemColors.Window;
            this.textEdit.BorderStyle = QWhale.Common.EditBorderStyle.FixedSingle;
            this.textEdit.Braces.BackColor = System.Drawing.Color.Yellow;
            this.textEdit.Braces.BracesOptions = QWhale.Editor.TextSource.BracesOptions.None;
            this.textEdit.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.textEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textEdit.Font = new System.Drawing.Font("Courier New", 8.25F);
            this.textEdit.Gutter.LineNumbersAlignment = System.Drawing.StringAlignment.Far;
            this.textEdit.Gutter.LineNumbersBackColor = System.Drawing.SystemColors.Control;
            this.textEdit.Gutter.LineNumbersLeftIndent = 3;
            this.textEdit.Gutter.LineNumbersRightIndent = 2;
            this.textEdit.Gutter.Options = QWhale.Editor.GutterOptions.Default;
            this.textEdit.Gutter.Visible = false;
            this.textEdit.Location = new System.Drawing.Point(0, 0);
            this.textEdit.Name = "textEdit";
            this.textEdit.Size = new System.Drawing.Size(428, 238);
            this.textEdit.TabIndex = 0;
            this.textEdit.Text = "";
            // 
            // tree
            // 
            this.tree.ActLazy = true;
            this.tree.ArrayHints = false;
            this.tree.BsonDocuments = null;
            this.tree.EditSource = null;
            this.tree.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tree.InlineEdit = true;
            this.tree.JsonHints = false;
            this.tree.Location = new System.Drawing.Point(150, 0);
            this.tree.LongRunning = false;
            this.tree.Name = "iBsonTree";
            treeMenu1.AllowExplore = true;
            treeMenu1.Show = false;
            this.tree.QuickMenu = treeMenu1;
            this.tree.SelectedNode = null;
            this.tree.Size = new System.Drawing.Size(442, 140);
            this.tree.TabIndex = 2;
            this.tree.TreeBorder = DevExpress.XtraEditors.Controls.BorderStyles.Default;
            this.tree.WokenUp = true;
            // 
            // ComGroup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.kSplitter);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.tabEditors);
            this.Name = "ComMap";
            this.SaveAsKey = "SelectionScope";
            this.Size = new System.Drawing.Size(592, 640);
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel1)).EndInit();
            this.kSplitter.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kSplitter)).EndInit();
            this.kSplitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabEditors)).EndInit();
            this.tabEditors.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabGroup)).EndInit();
            this.tabGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitty.Panel1)).EndInit();
            this.splitty.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitty.Panel2)).EndInit();
            this.splitty.Panel2.ResumeLayout(false);
            this.splitty.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitty)).EndInit();
            this.splitty.ResumeLayout(false);
            this.tKey.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.keyFormat)).EndInit();
            this.tConditions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabReduce)).EndInit();
            this.tabReduce.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel3)).EndInit();
            this.kryptonPanel3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
            this.kryptonPanel2.ResumeLayout(false);
            this.kryptonPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabFinalize)).EndInit();
            this.tabFinalize.ResumeLayout(false);
            this.finalizeEditor.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
