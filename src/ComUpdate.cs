/*
 * A Windows Forms panel for updating documents in the current collection. The user types a JSON
 * filter and an update document, then counts, finds, or applies the update to one or all matching
 * documents. Each action parses the editor text with MJavaScript.ParseJsonDocument, treating empty
 * text as an empty document, and shows parse errors in a WinMessage dialog before any server work
 * starts. Find and update open an MMongo connection, bracket the work with StatusBar begin and
 * finish calls, and log commands to the global history. Results appear in the tree: after an
 * update, the tree shows either the re-fetched matching documents or the server's last-error
 * response, depending on the checked radio button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using MongoDB.Bson;
using MongoDB.Driver;

namespace RenmeTo
{
    /// <summary>
    /// Relies on Connection, Database, Collection, StatusBar and SaveAsKey inherited from ComMDI to
    /// know which collection to work on.
    /// </summary>
    public class ComUpdate : ComMDI
    {

        private IContainer components;

        private KryptonSplitContainer kBackSplitter;
        private KryptonSplitContainer kEditorSplit;
        private KryptonGroupBox kryptonGroupBox1;
        private KryptonGroupBox kryptonGroupBox2;
        private KryptonPanel kWidgets;
        private ComEditorWhale editFind;
        private ComEditorWhale editUpdate;
        /// <summary>
        /// Starts checked. Its state is passed to UpdateIt and also changes how the query is
        /// written into the history.
        /// </summary>
        private KryptonCheckBox kSafeMode;
        /// <summary>
        /// Its state is passed to UpdateIt and, when checked, adds an upsert option to the logged
        /// command.
        /// </summary>
        private KryptonCheckBox kUpsert;
        private KryptonPanel kryptonPanel2;
        private KryptonButton kCount;
        private KryptonButton kFind;
        private KryptonPanel kryptonPanel1;
        private KryptonButton kUpdateAll;
        private KryptonButton kUpdate1;
        /// <summary>
        /// Chooses the result view after an update: when checked, the filter is re-run; otherwise
        /// the last-error response is shown. kLastError starts checked, so the last-error view is
        /// the default.
        /// </summary>
        private KryptonRadioButton kUpdatedDocs;
        private KryptonRadioButton kLastError;
        private KryptonLabel kryptonLabel1;
        private KryptonContextMenu ctxHelp;
        private KryptonContextMenuHeading kryptonContextMenuHeading1;
        private KryptonContextMenuItems kryptonContextMenuItems1;
        private KryptonContextMenuItem kryptonContextMenuItem1;
        private KryptonContextMenuItems kryptonContextMenuItems2;
        private KryptonContextMenuHeading kryptonContextMenuHeading5;
        private KryptonContextMenuItem kryptonContextMenuItem3;
        private KryptonContextMenuHeading kryptonContextMenuHeading2;
        private KryptonContextMenuHeading kryptonContextMenuHeading3;
        private KryptonContextMenuHeading kryptonContextMenuHeading4;
        private KryptonContextMenuItem kryptonContextMenuItem2;
        private KryptonContextMenuItem kryptonContextMenuItem4;
        private KryptonContextMenuItems kryptonContextMenuItems3;
        private KryptonContextMenuHeading kryptonContextMenuHeading8;
        private KryptonContextMenuItem kryptonContextMenuItem6;
        private KryptonContextMenuHeading kryptonContextMenuHeading6;
        private KryptonContextMenuHeading kryptonContextMenuHeading7;
        private KryptonContextMenuItem kryptonContextMenuItem5;
        private KryptonContextMenuItem kryptonContextMenuItem7;
        private KryptonContextMenuItems kryptonContextMenuItems4;
        private KryptonContextMenuHeading kryptonContextMenuHeading9;
        private KryptonContextMenuItem kryptonContextMenuItem9;
        private KryptonContextMenuItem kryptonContextMenuItem10;
        private KryptonContextMenuItems kryptonContextMenuItems5;
        private KryptonContextMenuHeading kryptonContextMenuHeading10;
        private KryptonContextMenuItem kryptonContextMenuItem12;
        private KryptonContextMenuItem kryptonContextMenuItem8;
        private KryptonContextMenuItem kryptonContextMenuItem11;
        private KryptonContextMenuItem kryptonContextMenuItem13;
        private KryptonContextMenuItems kryptonContextMenuItems6;
        private KryptonContextMenuHeading kryptonContextMenuHeading12;
        private KryptonContextMenuItem kryptonContextMenuItem14;
        private KryptonContextMenuHeading kryptonContextMenuHeading11;
        /// <summary>
        /// Shared result view for both Find and the update actions; each run replaces its whole
        /// document set.
        /// </summary>
        private ComBsonTree tree;

        public ComUpdate()
        {
            // This call is required by the Windows Forms Designer.
            components = null;
            // Must run before BuildGui, because BuildGui dereferences the controls created here.
            InitializeComponent();

            // Docking is applied after the designer layout, so the fixed designer sizes are
            // overridden and the editors and tree follow resizing.
            BuildGui();

            // Register views used by strategies
            InitializeGui(new IMView[] { tree });
        }

        /// <summary>
        /// Build the GUI for the control
        /// </summary>
        void BuildGui()
        {
            // Position all the controls
            editFind.Dock = DockStyle.Fill;
            editUpdate.Dock = DockStyle.Fill;
            kEditorSplit.Dock = DockStyle.Fill;
            tree.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Define the arguments supported by the control
        /// </summary>
        /// <param name="args">Values provided for arguments</param>
        public override void InitArguments(object[] args)
        {
            // Update the initial value for the find query
            string query = args[0] as string;
            // Only the first argument is read. A null or non-string value leaves the find editor
            // as it was.
            if (query != null)
                editFind.Text = query;
        }

        /// <summary>
        /// Parses the filter, fetches matching documents and shows them in the tree. A parse
        /// failure returns before StatusBar.BeginExecution, so no execution is reported for bad
        /// input.
        /// </summary>
        private void kFind_Click(object sender, EventArgs e)
        {
            // Extract the find query
            BsonDocument find = null;
            // Empty editor text becomes an empty document, which matches every document in the
            // collection.
            try
            {
                // What is the explicit query 
                if (!String.IsNullOrEmpty(editFind.Text))
                    find = MJavaScript.ParseJsonDocument(editFind.Text);
                else
                    find = new BsonDocument();
            }
            catch (Exception ex)
            {
                DialogResult res = new WinMessage(RenmeTo.Properties.Resources.InvalidFind, ex).ShowDialog(this);
                return;
            }

            // Let the user know something important is happening
            StatusBar.BeginExecution(this);

            // Create the mongo object
            MMongo mongo = null;

            // Assume no documents
            BsonDocument[] docs = new BsonDocument[0];

            // The finally block reports execution as finished even when the fetch throws. In that
            // case docs is still the empty array, so the status reports 0 and the tree below is
            // cleared.
            try
            {
                // Create and open the mongo object
                using (MMongo m = (mongo = new MMongo(Connection).Open()))
                {
                    // Fetch documents the current filter
                    docs = mongo.Collections.Fetch(Database, Collection, new QueryDocument(find));
                }

                // Document the find command in the command history
                IMHistorical history = MGlobal.Get().History;
                // The history is logged only after a successful fetch, so failed finds are not
                // recorded.
                if (history != null)
                    history.AddUnitCommand(String.Format(RenmeTo.Properties.Resources.CmdFindFetch,
                        Collection, editFind.Text));
            }
            catch (Exception ex)
            {
                // Tell the user why it didn't work out
                DialogResult res = new WinMessage(ex).ShowDialog(this);
            }
            finally
            {
                // Let the user know something important has happened
                StatusBar.FinishExecution(this, docs.Length);
            }

            // Let the user know we started to render the view
            StatusBar.BeginRenderView(tree);

            // We will be showing the resulting documents
            tree.BsonDocuments = docs;

            // Let the user know the view has been rendered
            StatusBar.FinishRenderView(tree, tree.LoadTime);
        }

        /// <summary>
        /// Parses the filter the same way as Find, then hands the actual counting to the WinCount
        /// dialog. No status-bar calls or history entries are made here.
        /// </summary>
        private void kCount_Click(object sender, EventArgs e)
        {
            // Extract the find query
            BsonDocument query = null;
            try
            {
                // How do we count documents?
                if (!String.IsNullOrEmpty(editFind.Text))
                    query = MJavaScript.ParseJsonDocument(editFind.Text);
                else
                    query = new BsonDocument();
            }
            catch (Exception ex)
            {
                // Tell the user why it didn't work out
                DialogResult res = new WinMessage(RenmeTo.Properties.Resources.InvalidCountQuery, ex).ShowDialog(this);
                return;
            }

            // Dialog creation and display share one try block, so an error from either is shown in
            // a WinMessage instead of escaping the click handler.
            try
            {
                // Create the counting dialog
                WinCount w = new WinCount();

                // Pass on the context
                w.Connection = Connection;
                w.Database = Database;
                w.Collection = Collection;

                // Give the dialog the query for counting documents
                w.BsonQuery = query;

                // Dialog does its thing
                DialogResult res = w.ShowDialog(this);
            }
            catch (Exception ex)
            {
                // Tell the user why it didn't work out
                new WinMessage(ex).ShowDialog(this);
            }
        }

        /// <summary>
        /// Multi is true, so every document matching the filter is updated.
        /// </summary>
        private void kUpdateAll_Click(object sender, EventArgs e)
        {
            UpdateDocuments(true);
        }

        /// <summary>
        /// Multi is false, so at most one matching document is updated.
        /// </summary>
        private void kUpdate1_Click(object sender, EventArgs e)
        {
            UpdateDocuments(false);
        }

        /// <summary>
        /// Runs in stages: parse the filter, parse the update, check the update shape, run the
        /// update, log it, then load the result view. Each parse failure returns early with its own
        /// message, before the status bar or history is touched.
        /// </summary>
        private void UpdateDocuments(bool multi)
        {
            // Extract the find query
            BsonDocument query = null;
            BsonDocument update = null;
            try
            {
                // What is the find query?
                query = String.IsNullOrEmpty(editFind.Text) ? new BsonDocument() : MJavaScript.ParseJsonDocument(editFind.Text);
            }
            catch (Exception ex)
            {
                // Tell the user why it didn't work out
                DialogResult res = new WinMessage(RenmeTo.Properties.Resources.InvalidFindQuery, ex).ShowDialog(this);
                return;
            }

            // An empty update editor yields an empty document. That document fails the
            // single-element check below instead of being sent to the server.
            try
            {
                // What is the update document?
                update = String.IsNullOrEmpty(editUpdate.Text) ? new BsonDocument() : MJavaScript.ParseJsonDocument(editUpdate.Text);
            }
            catch (Exception ex)
            {
                // Tell the user why it didn't work out
                DialogResult res = new WinMessage(RenmeTo.Properties.Resources.InvalidUpdateDoc, ex).ShowDialog(this);
                // Example: {"$set":{"a":1}} has one top-level element and passes.
                // {"$set":{...},"$inc":{...}} has two and is rejected, and an empty document has
                // zero and is rejected.
                return;
            }

            // Valid update command requires only one update operation
            if (!(update.ElementCount == 1))
            {
                // Tell the user we don't have one operation in the update document
                DialogResult res = new WinMessage(RenmeTo.Properties.Resources.AUpdDocRequireSingleOp).ShowDialog(this);
                // From here on, StatusBar.BeginExecution and history.CommandBegin are paired with
                // finish and end calls further down. Any early return added after this point must
                // keep that pairing in mind.
                return;
            }

            // Let the user know that something important is happening
            StatusBar.BeginExecution(this);

            // Create the mongo object
            MMongo mongo = null;

            // Assume no documents
            BsonDocument[] docs = new BsonDocument[0];

            // Get the history object
            IMHistorical history = MGlobal.Get().History;

            // Record the beginning of a command
            history.CommandBegin();

            // Covers opening, the update and logging it.
            try
            {
                // Create a mongo object
                mongo = new MMongo(Connection);

                // Open a connection to server
                MMongo r = mongo.Open(true);

                // We are always sticking to a single database
                mongo.StickTo(Database);

                // Send the command to update documents and get response
                WriteConcernResult result = mongo.Collections.UpdateIt(Database, Collection, query, update, multi, kUpsert.Checked, kSafeMode.Checked);

                // Server swallowed the error?
                if (!result.Ok) throw new MException(result);

                // What is the explicit query 
                string queryExec = editFind.Text;

                // Get a copy of the search object
                BsonDocument queryCopy = new BsonDocument(query);

                // Record the actual state of the used query
                if (!(kSafeMode.Checked == true))
                {
                    // Mark the recorded query
                    queryCopy["q"] = "safe";

                    // Convert the marked query
                    queryExec = queryCopy.ToJson();
                }

                // Record the initial state of upsert and multi
                string cmdOptionsJson = "";

                // What is the initial state of upsert and multi
                if (kUpsert.Checked == true || multi == true)
                {
                    // The options document is built only from flags that are set. With both upsert
                    // and multi, cmdOptionsJson is ", " followed by the JSON of {upsert: true,
                    // multi: true}. With neither, it stays empty and the logged command ends in
                    // "update(filter, update )".
                    BsonDocument cmdOptions = new BsonDocument();
                    if (kUpsert.Checked == true) cmdOptions["upsert"] = kUpsert.Checked;
                    if (multi == true) cmdOptions["multi"] = multi;
                    cmdOptionsJson = ", " + cmdOptions.ToJson();
                }

                // Document the command in the command history
                history.AddCommand(String.Format(@"db.{0}.update({1}, {2} {3})", Collection, queryExec, editUpdate.Text, cmdOptionsJson));

                // This inner block handles only the result view. A failure here shows
                // CouldNotFetchUpdatedDocs while the update itself stays logged as done. Its
                // finally closes the connection and sets mongo to null, so the outer catch only
                // closes a connection when opening, updating or logging failed.
                try
                {
                    // Documents updated?
                    if (kUpdatedDocs.Checked == true)
                    {
                        // Fetch documents the current filter
                        docs = mongo.Collections.Fetch(Database, Collection, new QueryDocument(query));

                        // Document the find command in the command history
                        history.AddCommand(String.Format(RenmeTo.Properties.Resources.CmdFindFetch, Collection, editFind.Text));
                    }
                    else
                    {
                        // Expand final tree node
                        tree.ExpandOnSingleDocument = true;

                        // Get the last error that returns interesting info
                        GetLastErrorResult e = mongo.LastError();

                        // Add the document to the tree
                        docs = new BsonDocument[] { e.Response };

                        // Document the find command in the command history
                        history.AddCommand(String.Format(RenmeTo.Properties.Resources.CmdFindLastErrUpdDoc));
                    }

                    // Let the user know the operation has completed
                    StatusBar.FinishExecution(this, docs.Length);

                    // Let the user know we started to render the view
                    StatusBar.BeginRenderView(tree);

                    // We will be showing the resulting documents
                    tree.BsonDocuments = docs;

                    // Don't expand final tree
                    tree.ExpandOnSingleDocument = false;

                    // Let the user know the view has been rendered
                    StatusBar.FinishRenderView(tree, tree.LoadTime);
                }
                catch (Exception ex)
                {
                    // Let the user know the operation failed
                    StatusBar.FinishExecution(this, 0);

                    // Tell the user why it didn't work out
                    DialogResult res = new WinMessage(RenmeTo.Properties.Resources.CouldNotFetchUpdatedDocs, ex).ShowDialog(this);
                }
                finally
                {
                    // Close the connection
                    if (mongo != null) { mongo.Close(); mongo.Dispose(); mongo = null; }
                }
            }
            catch (Exception ex)
            {
                // Let the user know the operation failed
                StatusBar.FinishExecution(this, 0);

                // Close old connection
                if (mongo != null) { mongo.Close(); mongo.Dispose(); mongo = null; }

                // Tell the user why it didn't work out
                DialogResult res = new WinMessage(RenmeTo.Properties.Resources.UpdCommandFailed, ex).ShowDialog(this);
                return;
            }

            // Record the end of a command
            history.CommandEnd();
        }

        /// <summary>
        /// Releases the designer components container when disposing; base.Dispose handles the
        /// child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: a horizontal back splitter holds the Find and Update editor pair on
        /// top. The bottom holds the tree and a strip of result-view radio buttons. The control's
        /// SaveAsKey is also set here.
        /// </summary>
        private void InitializeComponent()
        {
            TreeMenu treeMenu1 = new TreeMenu();
            this.kBackSplitter = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
            this.kEditorSplit = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
            this.kryptonGroupBox1 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
            this.editFind = new ComEditorWhale();
            this.kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kCount = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kFind = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonGroupBox2 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
            this.editUpdate = new ComEditorWhale();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kUpdate1 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kUpsert = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.kSafeMode = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.kUpdateAll = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.tree = new ComBsonTree();
            this.kWidgets = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kLastError = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kUpdatedDocs = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
            this.ctxHelp = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
            this.kryptonContextMenuHeading1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuItems1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuItem1 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuItems2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuHeading5 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuItem3 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuItem4 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuItems3 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuHeading8 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuItem6 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuItem7 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuItems4 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuHeading9 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuItem9 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuItem10 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuItems5 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuHeading10 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuItem12 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuItem13 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuItems6 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItems();
            this.kryptonContextMenuHeading12 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuItem14 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuHeading2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuHeading3 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuHeading4 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuItem2 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuHeading6 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuHeading7 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            this.kryptonContextMenuItem5 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuItem8 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuItem11 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItem();
            this.kryptonContextMenuHeading11 = new ComponentFactory.Krypton.Toolkit.KryptonContextMenuHeading();
            ((System.ComponentModel.ISupportInitialize)(this.kBackSplitter)).BeginInit();
            this.kBackSplitter.Panel1.SuspendLayout();
            this.kBackSplitter.Panel2.SuspendLayout();
            this.kBackSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kEditorSplit)).BeginInit();
            this.kEditorSplit.Panel1.SuspendLayout();
            this.kEditorSplit.Panel2.SuspendLayout();
            this.kEditorSplit.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1)).BeginInit();
            this.kryptonGroupBox1.Panel.SuspendLayout();
            this.kryptonGroupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
            this.kryptonPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox2)).BeginInit();
            this.kryptonGroupBox2.Panel.SuspendLayout();
            this.kryptonGroupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kWidgets)).BeginInit();
            this.kWidgets.SuspendLayout();
            this.SuspendLayout();
            // 
            // kBackSplitter
            // 
            this.kBackSplitter.Cursor = System.Windows.Forms.Cursors.Default;
            this.kBackSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kBackSplitter.Location = new System.Drawing.Point(0, 0);
            this.kBackSplitter.Name = "kBackSplitter";
            this.kBackSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // kBackSplitter.Panel1
            // 
            this.kBackSplitter.Panel1.Controls.Add(this.kEditorSplit);
            // 
            // kBackSplitter.Panel2
            // 
            this.kBackSplitter.Panel2.Controls.Add(this.tree);
            this.kBackSplitter.Panel2.Controls.Add(this.kWidgets);
            this.kBackSplitter.Size = new System.Drawing.Size(336, 336);
            this.kBackSplitter.SplitterDistance = 103;
            this.kBackSplitter.TabIndex = 0;
            // 
            // kEditorSplit
            // 
            this.kEditorSplit.Cursor = System.Windows.Forms.Cursors.Default;
            this.kEditorSplit.Location = new System.Drawing.Point(3, 3);
            this.kEditorSplit.Name = "kEditorSplit";
            // 
            // kEditorSplit.Panel1
            // 
            this.kEditorSplit.Panel1.Controls.Add(this.kryptonGroupBox1);
            // 
            // kEditorSplit.Panel2
            // 
            this.kEditorSplit.Panel2.Controls.Add(this.kryptonGroupBox2);
            this.kEditorSplit.Size = new System.Drawing.Size(329, 97);
            this.kEditorSplit.SplitterDistance = 162;
            this.kEditorSplit.TabIndex = 0;
            // 
            // kryptonGroupBox1
            // 
            this.kryptonGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.kryptonGroupBox1.Name = "kryptonGroupBox1";
            // 
            // kryptonGroupBox1.Panel
            // 
            this.kryptonGroupBox1.Panel.Controls.Add(this.editFind);
            this.kryptonGroupBox1.Panel.Controls.Add(this.kryptonPanel2);
            this.kryptonGroupBox1.Panel.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.kryptonGroupBox1.Size = new System.Drawing.Size(162, 97);
            this.kryptonGroupBox1.TabIndex = 0;
            this.kryptonGroupBox1.Values.Heading = "Find";
            // 
            // editFind
            // 
            this.editFind.BackColor = System.Drawing.SystemColors.Control;
            this.editFind.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.editFind.CodeFont = new System.Drawing.Font("Courier New", 8.25F);
            this.editFind.HighlightBraces = true;
            this.editFind.HighlightSyntax = true;
            this.editFind.LineNumbers = true;
            this.editFind.Location = new System.Drawing.Point(3, 3);
            this.editFind.Name = "editFind";
            this.editFind.Size = new System.Drawing.Size(155, 62);
            this.editFind.TabIndex = 0;
            this.editFind.Tag = "c:Find";
            // 
            // kryptonPanel2
            // 
            this.kryptonPanel2.Controls.Add(this.kCount);
            this.kryptonPanel2.Controls.Add(this.kFind);
            this.kryptonPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.kryptonPanel2.Location = new System.Drawing.Point(3, 68);
            this.kryptonPanel2.Name = "kryptonPanel2";
            this.kryptonPanel2.Size = new System.Drawing.Size(155, 26);
            this.kryptonPanel2.TabIndex = 2;
            // 
            // kCount
            // 
            this.kCount.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.kCount.Location = new System.Drawing.Point(1, 3);
            this.kCount.Name = "kCount";
            this.kCount.Size = new System.Drawing.Size(64, 21);
            this.kCount.TabIndex = 1;
            this.kCount.Values.Text = "Count";
            this.kCount.Click += new System.EventHandler(this.kCount_Click);
            // 
            // kFind
            // 
            this.kFind.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.kFind.Location = new System.Drawing.Point(89, 3);
            this.kFind.Name = "kFind";
            this.kFind.Size = new System.Drawing.Size(64, 21);
            this.kFind.TabIndex = 1;
            this.kFind.Values.Text = "Find";
            this.kFind.Click += new System.EventHandler(this.kFind_Click);
            // 
            // kryptonGroupBox2
            // 
            this.kryptonGroupBox2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonGroupBox2.Location = new System.Drawing.Point(0, 0);
            this.kryptonGroupBox2.Name = "kryptonGroupBox2";
            // 
            // kryptonGroupBox2.Panel
            // 
            this.kryptonGroupBox2.Panel.Controls.Add(this.editUpdate);
            this.kryptonGroupBox2.Panel.Controls.Add(this.kryptonPanel1);
            this.kryptonGroupBox2.Panel.Padding = new System.Windows.Forms.Padding(1, 1, 1, 1);
            this.kryptonGroupBox2.Size = new System.Drawing.Size(163, 97);
            this.kryptonGroupBox2.TabIndex = 0;
            this.kryptonGroupBox2.Values.Heading = "Update";
            // 
            // editUpdate
            // 
            this.editUpdate.BackColor = System.Drawing.SystemColors.Control;
            this.editUpdate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.editUpdate.CodeFont = new System.Drawing.Font("Courier New", 8.25F);
            this.editUpdate.HighlightBraces = true;
            this.editUpdate.HighlightSyntax = true;
            this.editUpdate.LineNumbers = true;
            this.editUpdate.Location = new System.Drawing.Point(3, 3);
            this.editUpdate.Name = "editUpdate";
            this.editUpdate.Size = new System.Drawing.Size(156, 62);
            this.editUpdate.TabIndex = 1;
            this.editUpdate.Tag = "c:Update";
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.kUpdate1);
            this.kryptonPanel1.Controls.Add(this.kUpsert);
            this.kryptonPanel1.Controls.Add(this.kSafeMode);
            this.kryptonPanel1.Controls.Add(this.kUpdateAll);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.kryptonPanel1.Location = new System.Drawing.Point(3, 68);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(156, 26);
            this.kryptonPanel1.TabIndex = 2;
            // 
            // kUpdate1
            // 
            this.kUpdate1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.kUpdate1.Location = new System.Drawing.Point(89, 3);
            this.kUpdate1.Name = "kUpdate1";
            this.kUpdate1.Size = new System.Drawing.Size(64, 21);
            this.kUpdate1.TabIndex = 2;
            this.kUpdate1.Values.Text = "Update 1";
            this.kUpdate1.Click += new System.EventHandler(this.kUpdate1_Click);
            // 
            // kUpsert
            // 
            this.kUpsert.Location = new System.Drawing.Point(78, 4);
            this.kUpsert.Name = "kUpsert";
            this.kUpsert.Size = new System.Drawing.Size(63, 20);
            this.kUpsert.TabIndex = 0;
            this.kUpsert.Tag = "c:Upsert";
            this.kUpsert.Values.Text = "Upsert";
            // 
            // kSafeMode
            // 
            this.kSafeMode.Checked = true;
            this.kSafeMode.CheckState = System.Windows.Forms.CheckState.Checked;
            this.kSafeMode.Location = new System.Drawing.Point(3, 4);
            this.kSafeMode.Name = "kSafeMode";
            this.kSafeMode.Size = new System.Drawing.Size(70, 20);
            this.kSafeMode.TabIndex = 0;
            this.kSafeMode.Tag = "c:SafeMode";
            this.kSafeMode.Values.Text = "Safe Mode";
            // 
            // kUpdateAll
            // 
            this.kUpdateAll.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.kUpdateAll.Location = new System.Drawing.Point(155, 3);
            this.kUpdateAll.Name = "kUpdateAll";
            this.kUpdateAll.Size = new System.Drawing.Size(64, 21);
            this.kUpdateAll.TabIndex = 2;
            this.kUpdateAll.Values.Text = "Update All";
            this.kUpdateAll.Click += new System.EventHandler(this.kUpdateAll_Click);
            // 
            // tree
            // 
            this.tree.ActLazy = true;
            this.tree.ArrayHints = true;
            this.tree.BsonDocuments = null;
            this.tree.EditSource = null;
            this.tree.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tree.InlineEdit = false;
            this.tree.JsonHints = true;
            this.tree.Location = new System.Drawing.Point(3, 2);
            this.tree.LongRunning = false;
            this.tree.Name = "tree";
            treeMenu1.AllowExplore = true;
            treeMenu1.Show = false;
            this.tree.QuickMenu = treeMenu1;
            this.tree.SelectedNode = null;
            this.tree.Size = new System.Drawing.Size(329, 216);
            this.tree.TabIndex = 3;
            this.tree.TreeBorder = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tree.WokenUp = false;
            // 
            // kWidgets
            // 
            this.kWidgets.Controls.Add(this.kLastError);
            this.kWidgets.Controls.Add(this.kryptonLabel1);
            this.kWidgets.Controls.Add(this.kUpdatedDocs);
            this.kWidgets.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.kWidgets.Location = new System.Drawing.Point(0, 217);
            this.kWidgets.Name = "kWidgets";
            this.kWidgets.Size = new System.Drawing.Size(336, 20);
            this.kWidgets.TabIndex = 4;
            // 
            // kLastError
            // 
            this.kLastError.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.kLastError.Checked = true;
            this.kLastError.Location = new System.Drawing.Point(205, 1);
            this.kLastError.Name = "kLastError";
            this.kLastError.Size = new System.Drawing.Size(101, 20);
            this.kLastError.TabIndex = 3;
            this.kLastError.Tag = "c:LastError";
            this.kLastError.Values.Text = "Last Error (Auto)";
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.kryptonLabel1.Location = new System.Drawing.Point(3, 3);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(81, 19);
            this.kryptonLabel1.TabIndex = 0;
            this.kryptonLabel1.Values.Text = "Show Results";
            // 
            // kUpdatedDocs
            // 
            this.kUpdatedDocs.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.kUpdatedDocs.Location = new System.Drawing.Point(67, 3);
            this.kUpdatedDocs.Name = "kUpdatedDocs";
            this.kUpdatedDocs.Size = new System.Drawing.Size(131, 20);
            this.kUpdatedDocs.TabIndex = 1;
            this.kUpdatedDocs.Tag = "c:UpdatedDocs";
            this.kUpdatedDocs.Values.Text = "Updated Documents";
            // 
            // ctxHelp
            // 
            this.ctxHelp.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuHeading1,
            this.kryptonContextMenuItems1});
            // 
            // kryptonContextMenuHeading1
            // 
            this.kryptonContextMenuHeading1.ExtraText = "";
            this.kryptonContextMenuHeading1.Text = "Quick Reference Objects";
            // 
            // kryptonContextMenuItems1
            // 
            this.kryptonContextMenuItems1.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItem1,
            this.kryptonContextMenuItem4,
            this.kryptonContextMenuItem7,
            this.kryptonContextMenuItem10,
            this.kryptonContextMenuItem13});
            // 
            // kryptonContextMenuItem1
            // 
            this.kryptonContextMenuItem1.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems2});
            this.kryptonContextMenuItem1.Text = "Collections";
            // 
            // kryptonContextMenuItems2
            // 
            this.kryptonContextMenuItems2.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuHeading5,
            this.kryptonContextMenuItem3});
            // 
            // kryptonContextMenuHeading5
            // 
            this.kryptonContextMenuHeading5.ExtraText = "";
            this.kryptonContextMenuHeading5.Text = "Collections in current ~";
            // 
            // kryptonContextMenuItem3
            // 
            this.kryptonContextMenuItem3.Text = "db.<COLLECTION_NAME>";
            // 
            // kryptonContextMenuItem4
            // 
            this.kryptonContextMenuItem4.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems3});
            this.kryptonContextMenuItem4.Text = "Databases";
            // 
            // kryptonContextMenuItems3
            // 
            this.kryptonContextMenuItems3.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuHeading8,
            this.kryptonContextMenuItem6});
            // 
            // kryptonContextMenuHeading8
            // 
            this.kryptonContextMenuHeading8.ExtraText = "";
            this.kryptonContextMenuHeading8.Text = "Databases on the Server";
            // 
            // kryptonContextMenuItem6
            // 
            this.kryptonContextMenuItem6.Text = "db.<NAME_OF_DATABASE>";
            // 
            // kryptonContextMenuItem7
            // 
            this.kryptonContextMenuItem7.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems4});
            this.kryptonContextMenuItem7.Text = "Server-side Methods";
            // 
            // kryptonContextMenuItems4
            // 
            this.kryptonContextMenuItems4.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuHeading9,
            this.kryptonContextMenuItem9});
            // 
            // kryptonContextMenuHeading9
            // 
            this.kryptonContextMenuHeading9.ExtraText = "";
            this.kryptonContextMenuHeading9.Text = "Server-side Methods available in the current database";
            // 
            // kryptonContextMenuItem9
            // 
            this.kryptonContextMenuItem9.Text = "db.system.js.<NAME_OF_METHOD>";
            // 
            // kryptonContextMenuItem10
            // 
            this.kryptonContextMenuItem10.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems5});
            this.kryptonContextMenuItem10.Text = "Collection Methods";
            // 
            // kryptonContextMenuItems5
            // 
            this.kryptonContextMenuItems5.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuHeading10,
            this.kryptonContextMenuItem12});
            // 
            // kryptonContextMenuHeading10
            // 
            this.kryptonContextMenuHeading10.ExtraText = "";
            this.kryptonContextMenuHeading10.Text = "Common collection methods";
            // 
            // kryptonContextMenuItem12
            // 
            this.kryptonContextMenuItem12.Text = "db.<COLLECTION_NAME>.find";
            // 
            // kryptonContextMenuItem13
            // 
            this.kryptonContextMenuItem13.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuItems6});
            this.kryptonContextMenuItem13.Text = "Console Commands";
            // 
            // kryptonContextMenuItems6
            // 
            this.kryptonContextMenuItems6.Items.AddRange(new ComponentFactory.Krypton.Toolkit.KryptonContextMenuItemBase[] {
            this.kryptonContextMenuHeading12,
            this.kryptonContextMenuItem14});
            // 
            // kryptonContextMenuHeading12
            // 
            this.kryptonContextMenuHeading12.ExtraText = "";
            this.kryptonContextMenuHeading12.Text = "Shell console methods";
            // 
            // kryptonContextMenuItem14
            // 
            this.kryptonContextMenuItem14.Text = "no_text";
            // 
            // kryptonContextMenuHeading2
            // 
            this.kryptonContextMenuHeading2.ExtraText = "";
            // 
            // kryptonContextMenuHeading3
            // 
            this.kryptonContextMenuHeading3.ExtraText = "";
            // 
            // kryptonContextMenuHeading4
            // 
            this.kryptonContextMenuHeading4.ExtraText = "";
            // 
            // kryptonContextMenuItem2
            // 
            this.kryptonContextMenuItem2.Text = "no_text";
            // 
            // kryptonContextMenuHeading6
            // 
            this.kryptonContextMenuHeading6.ExtraText = "";
            // 
            // kryptonContextMenuHeading7
            // 
            this.kryptonContextMenuHeading7.ExtraText = "";
            // 
            // kryptonContextMenuItem5
            // 
            this.kryptonContextMenuItem5.Text = "no_text";
            // 
            // kryptonContextMenuItem8
            // 
            this.kryptonContextMenuItem8.Text = "no_text";
            // 
            // kryptonContextMenuItem11
            // 
            this.kryptonContextMenuItem11.Text = "no_text";
            // 
            // kryptonContextMenuHeading11
            // 
            this.kryptonContextMenuHeading11.ExtraText = "";
            // 
            // ComUpdate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kBackSplitter);
            this.Name = "ComUpdate";
            SaveAsKey = "COM_UPDATE";
            this.Size = new System.Drawing.Size(336, 336);
            this.kBackSplitter.Panel1.ResumeLayout(false);
            this.kBackSplitter.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kBackSplitter)).EndInit();
            this.kBackSplitter.ResumeLayout(false);
            this.kEditorSplit.Panel1.ResumeLayout(false);
            this.kEditorSplit.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kEditorSplit)).EndInit();
            this.kEditorSplit.ResumeLayout(false);
            this.kryptonGroupBox1.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1)).EndInit();
            this.kryptonGroupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
            this.kryptonPanel2.ResumeLayout(false);
            this.kryptonGroupBox2.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox2)).EndInit();
            this.kryptonGroupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kWidgets)).EndInit();
            this.kWidgets.ResumeLayout(false);
            this.kWidgets.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
