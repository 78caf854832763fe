/*
 * Shows BSON documents in a DevExpress tree and lets the user edit them in place against a MongoDB
 * collection. DoWork rebuilds the nodes from the inherited _bsonDocs. It builds the whole tree at
 * once, or, when LongRunning is set, only marks document and array nodes as having children and
 * fills them in tree_BeforeExpand. Each node built by AddNewNode keeps an MTreeData in its Tag,
 * which the menu and editing handlers read back. SelectedNode sets the shared fields _selNode,
 * _selNodeRoot and _selIsRoot through SetSelections, and those handlers depend on them. For edits,
 * ShowingEditor decides whether an editor may open, ShownEditor records the starting text, and
 * CellValueChanged sends the change to RenameKey or SetNewValue, which write through EditSource
 * and then reset the cells with RestoreValue.
 */
namespace RenmeTo {
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Collections;
    using System.Drawing;
    using System.Windows.Forms;
    using MongoDB.Bson;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using DevExpress.Utils.Win;
    using DevExpress.XtraEditors.Popup;
    using ComponentFactory.Krypton.Toolkit;
    using MongoDB.Driver;


    public partial class ComBsonTree : ComBsonDocuments, IMSelfEdit, IMTreeView {
        #region Events

        /// <summary>
        /// Raised with null event args after a child key is inserted or removed, through
        /// FireDocumentUpdatedEvt_UpdateTableTextViews.
        /// </summary>
        public event EventHandler DocumentUpdated;
        /// <summary>
        /// Raised from tree_FocusedNodeChanged only when the newly focused node has a non-null Tag;
        /// the DevExpress FocusedNodeChangedEventArgs are passed through as the args.
        /// </summary>
        public event EventHandler NodeSelected;
        /// <summary>
        /// Raised by the three Send To menu items with a KeyValueEventArg that carries a command
        /// and the root document's JSON; the sender passed on is the menu item, not this control.
        /// </summary>
        public event EventHandler InlineEditNewView;

        #endregion


        #region Constructor

        /// <summary>
        /// The selection and edit-state fields are reset before InitializeComponent. The property
        /// setters run after it, because the InlineEdit setter touches col1, col2 and rpText, which
        /// exist only once the designer code has created them.
        /// </summary>
        public ComBsonTree() {
            this._selected = null;

            this._inlineEdit = false;
            this._selNode = null;
            this._selNodeRoot = null;
            this._selIsRoot = false;
            this._origEditValue = null;
            this._initEditValue = null;
            this._okHandled = false;
            this._editing = false;


            InitializeComponent();
            // Docking is set here rather than in the designer code, so the tree fills the control
            // whatever size the host gives it.
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;


            this.ExpandOnSingleDocument = false;
            this.ArrayHints = false;
            this.JsonHints = false;
            this.pnlFeedback.Visible = false;
            this.InlineEdit = false;
            // A default menu is created so that tree_MouseUp can read QuickMenu.Show and
            // ManageContextMenuItems can read AllowExplore without null checks on a fresh control.
            this.QuickMenu = new TreeMenu();

            // The designer code does not subscribe to the memo editor's Popup event, so it is
            // hooked here.
            this.rpMemo.Popup += new EventHandler(rpMemo_Popup);
        }

        /// <summary>
        /// The OK button handler is attached on the first popup only; _okHandled stays true
        /// afterwards, so later popups skip this block and do not add the handler a second time.
        /// </summary>
        private void rpMemo_Popup(object sender, System.EventArgs e) {
            if(!this._okHandled) {
                MemoExPopupForm form = (sender as DevExpress.Utils.Win.IPopupControl).PopupWindow as DevExpress.XtraEditors.Popup.MemoExPopupForm;
                form.OkButton.Click += new EventHandler(OkButton_Click);
                this._okHandled = true;
            }
        }

        /// <summary>
        /// PostEditor commits the memo editor's text to the focused cell, which is the point where
        /// tree_CellValueChanged can pick the edit up.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e) {
            this.tree.PostEditor();
        }



        #endregion




        #region IMTreeView members. Tweaks and stuff

        /// <summary>
        /// The column index is a position in tree.Columns, which the designer fills with col1, col2
        /// and col3 in that order.
        /// </summary>
        public void SetColumnHeader(int column, string header) {
            this.tree.Columns[column].Caption = header;
        }

        public void SetColumnVisibility(int column, bool visible) {
            this.tree.Columns[column].Visible = visible;
        }

        public void SetColumnBackcolor(int column, Color color) {
            this.tree.Columns[column].AppearanceCell.ForeColor = color;
        }

        /// <summary>
        /// Read only by DoWork. When it is true and exactly one document is loaded, that document's
        /// fields become the top-level nodes instead of a single node for the whole document.
        /// </summary>
        public bool ExpandOnSingleDocument { private get; set; }

        /// <summary>
        /// JsonHints and ArrayHints are read only by AddTreeNode1, which appends "{...}" to a
        /// document key or "[count]" to an array key; the constructor turns both off.
        /// </summary>
        public bool JsonHints { get; set; }
        public bool ArrayHints { get; set; }

        /// <summary>
        /// The setter ignores null, so the previous selection stays in place. Otherwise it focuses
        /// and selects the node and then calls SetSelections, so that _selNode, _selNodeRoot and
        /// _selIsRoot follow the new node.
        /// </summary>
        public TreeListNode SelectedNode {
            get {
                return this._selected;
            }
            set {
                if(value != null) {
                    this._selected = tree.FocusedNode = value;
                    this._selected.Selected = true;
                    var tmp = this.tree.SetFocusedNode(this._selected);

                    SetSelections(this._selected);
                }
            }
        }

        #endregion


        #region IMSelfEdit members

        private bool _inlineEdit;
        /// <summary>
        /// The setter switches editing on or off for the key and value columns together and gives
        /// both the single-line rpText editor. col3 stays read-only. ManageContextMenuItems also
        /// reads this flag to show or drop the Edit menu items.
        /// </summary>
        public bool InlineEdit {
            get { return this._inlineEdit; }

            set {
                this._inlineEdit = value;

                this.col1.OptionsColumn.AllowEdit = this._inlineEdit;
                this.col1.ColumnEdit = this.rpText;

                this.col2.OptionsColumn.AllowEdit = this._inlineEdit;
                this.col2.ColumnEdit = this.rpText;
            }
        }



        private IMCollection _editSource;
        /// <summary>
        /// The collection that edits are written to. kRemoveIt_Click refuses to work when it is
        /// null; the other edit paths pass it straight to MTreeData methods.
        /// </summary>
        public IMCollection EditSource {
            get { return _editSource; }
            set { _editSource = value; }
        }


        private TreeMenu _quickMenu;
        public TreeMenu QuickMenu {
            get { return _quickMenu; }
            set { _quickMenu = value; }
        }

        #endregion




        /// <summary>
        /// Builds a row of key, display value, BsonType, crumb and raw value. Documents and arrays
        /// get no display value (null), and only their key is decorated. For example, with
        /// ArrayHints on, a three-element array under "tags" is labelled "tags[3]". Every other
        /// type is displayed through MUtil.Bson.DisplayUI. The node's Tag becomes the object array,
        /// not an MTreeData.
        /// </summary>
        private TreeListNode AddTreeNode1(string key, BsonValue value, object crumb, TreeListNode parent) {
            object proxyValue = null;

            // adjustments
            switch(value.BsonType) {
            default:
                proxyValue = MUtil.Bson.DisplayUI(value);
                break;

            case BsonType.Document:
                if(this.JsonHints)
                    key = key + "{...}";
                break;

            case BsonType.Array:
                if(this.ArrayHints)
                    key = string.Concat(key, "[", value == null ? "0" : (value as BsonArray).Count.ToString(), "]");
                break;
            }


            object[] values = new object[] { key, proxyValue, value.BsonType, crumb, value };
            TreeListNode node = this.ThreadSafeAddNode(values, parent);

            return node;
        }

        protected delegate TreeListNode ThreadSafeAddNodeDelegate(object[] values, TreeListNode parent);
        /// <summary>
        /// When called from a worker thread, it re-invokes itself on the UI thread with
        /// Control.Invoke, which waits for the call to finish, and returns the node created there.
        /// </summary>
        private TreeListNode ThreadSafeAddNode(object[] values, TreeListNode parent) {
            if(this.InvokeRequired) {
                ThreadSafeAddNodeDelegate d = new ThreadSafeAddNodeDelegate(ThreadSafeAddNode);
                return this.Invoke(d, new object[] { values, parent }) as TreeListNode;
            }
            else {
                var node = this.tree.AppendNode(values, parent);
                node.Tag = values;
                return node;
            }
        }

        protected delegate TreeListNode ThreadSafeAddNewNode(MTreeData d, TreeListNode parent);
        /// <summary>
        /// Same marshalling as ThreadSafeAddNode. Here the cells come from d.ToArray() and the Tag
        /// is the MTreeData itself, which BeforeExpand, the editing handlers and the menu handlers
        /// cast back.
        /// </summary>
        protected TreeListNode AddNewNode(MTreeData d, TreeListNode parent) {
            if(this.InvokeRequired) {
                ThreadSafeAddNewNode d1 = new ThreadSafeAddNewNode(AddNewNode);
                return this.Invoke(d1, new object[] { d, parent }) as TreeListNode;
            }
            else {
                var node = this.tree.AppendNode(d.ToArray(), parent);
                node.Tag = d;
                return node;
            }
        }

        /// <summary>
        /// The crumb is each element's zero-based index, passed to MTreeData as an int; for
        /// example, the third element gets crumb 2. Those int crumbs are what RenameKey later
        /// detects in a path to reject array items. Scalar elements get no children.
        /// </summary>
        private void BuildBsonArrayNodes(IEnumerable<BsonValue> array, TreeListNode parent) {
            int crumb = 0;

            foreach(BsonValue item in array) {
                TreeListNode node = this.AddNewNode(new MTreeData(this, crumb, item), parent);

                #region layer chilren
                switch(item.BsonType) {
                case BsonType.Document:
                    // With LongRunning on, the node is only flagged HasChildren so that the tree
                    // shows an expand button; tree_BeforeExpand fills it on first expand.
                    // Otherwise the whole subtree is built right away.
                    if(this.LongRunning) {
                        node.HasChildren = true;
                    }
                    else {
                        this.BuildBsonDocumentNodes(item as BsonDocument, node);
                    }
                    break;

                case BsonType.Array:
                    if(this.LongRunning) {
                        node.HasChildren = true;
                    }
                    else {
                        this.BuildBsonArrayNodes((item as BsonArray).Values, node);
                    }
                    break;
                }
                #endregion

                crumb++;
            }
        }

        /// <summary>
        /// Each field becomes one node. The listed scalar types become leaves holding their real
        /// value. Any type not listed (for example MinKey, MaxKey or Symbol) becomes a leaf whose
        /// data is the placeholder string "- unsupported -", not the original value. Documents and
        /// arrays recurse, or are deferred, as in BuildBsonArrayNodes.
        /// </summary>
        private void BuildBsonDocumentNodes(BsonDocument bson, TreeListNode parent) {
            BsonValue bv = null;

            foreach(string name in bson.Names) {
                bv = bson[name];

                switch(bv.BsonType) {
                default:
                    TreeListNode un = this.AddNewNode(new MTreeData(this, name, new BsonString("- unsupported -")), parent);
                    break;

                case BsonType.Binary:
                case BsonType.Boolean:
                case BsonType.DateTime:
                case BsonType.Double:
                case BsonType.Int32:
                case BsonType.Int64:
                case BsonType.JavaScript:
                case BsonType.JavaScriptWithScope:
                case BsonType.Null:
                case BsonType.ObjectId:
                case BsonType.RegularExpression:
                case BsonType.String:
                case BsonType.Timestamp:
                    AddNewNode(new MTreeData(this, name, bv), parent);
                    break;

                case BsonType.Document:
                    TreeListNode part1 = this.AddNewNode(new MTreeData(this, name, bv), parent);

                    if(this.LongRunning) {
                        part1.HasChildren = true;
                    }
                    else {
                        this.BuildBsonDocumentNodes(bv as BsonDocument, part1);
                    }
                    break;

                case BsonType.Array:
                    TreeListNode part2 = this.AddNewNode(new MTreeData(this, name, bv), parent);

                    if(this.LongRunning) {
                        part2.HasChildren = true;
                    }
                    else {
                        this.BuildBsonArrayNodes((bv as BsonArray).Values, part2);
                    }
                    break;
                }
            }
        }
        #region overrides


        private void tree_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e) {
            if(e.Node != null && e.Node.Tag != null) {
                if(NodeSelected != null)
                    this.NodeSelected(this, e);
            }
        }


        /// <summary>
        /// The guard means this only runs on the first expansion of a deferred node: it must have
        /// no child nodes yet but be flagged HasChildren. Only one level is built, because under
        /// LongRunning the new document and array children are themselves only flagged. Later
        /// expansions find Nodes.Count above zero and do nothing.
        /// </summary>
        private void tree_BeforeExpand(object sender, BeforeExpandEventArgs e) {
            #region explanation
            /*
             * Populate child nodes as the user expands nodes in the tree.
             * 
             * The children are not yet in the TreeList, only residing
             * as OBJs in $.Tag.
             * 
             * They are retrieved, converted to TreeListNodes, and made children
             * of the expanded node.
             * 
             * This way, the tree does not have to load the WHOLE document into
             * memory, only what the user wants to view.
             */
            #endregion
            if(this.LongRunning)
                if(e.Node.Nodes.Count == 0 && (e.Node.HasChildren == true)) {
                    BsonValue value = (e.Node.Tag as MTreeData).Data;

                    MTimer mtimer = new MTimer().Start();
                    // BeginUnboundLoad and EndUnboundLoad bracket the appends so that the tree
                    // updates once for the whole batch rather than once per node.
                    tree.BeginUnboundLoad();

                    if(value.BsonType == BsonType.Document) {
                        BuildBsonDocumentNodes(value as BsonDocument, e.Node);
                    }
                    else
                        if(value.BsonType == BsonType.Array) {
                            BuildBsonArrayNodes((value as BsonArray).Values, e.Node);
                        }

                    tree.EndUnboundLoad();
                    TimeSpan ts = mtimer.Stop();

                    // Only fills slower than 3 milliseconds are traced, with the element or item
                    // count, so quick expansions leave no log entry.
                    if(mtimer.Time.TotalMilliseconds > 3) {
                        string entity = "";
                        if(value.BsonType == BsonType.Document)
                            entity = string.Format("document item count [{0}]; processed [{1}] milliseconds", (value as BsonDocument).ElementCount, mtimer.Time.TotalMilliseconds);

                        if(value.BsonType == BsonType.Array)
                            entity = string.Format("array item count [{0}]; processed [{1}] milliseconds", (value as BsonArray).Count, mtimer.Time.TotalMilliseconds);

                        MLog.Write.Trace("MangoVUE Traceon: populated child nodes:: " + entity);
                    }
                }
        }


        /// <summary>
        /// Work_Begin, DoWork and Work_Finish each marshal themselves to the UI thread with Invoke
        /// and wait for it. Refresh paints the feedback panel at once instead of waiting for the
        /// next paint cycle.
        /// </summary>
        public override void Work_Begin() {
            if(this.InvokeRequired)
                this.Invoke(new MethodInvoker(Work_Begin));
            else {
                this.pnlFeedback.Visible = true;
                this.pnlFeedback.Refresh();
            }
        }

        /// <summary>
        /// All existing nodes are cleared and the tree is rebuilt from _bsonDocs; when _bsonDocs is
        /// null the tree is left empty. A build exception is shown in a dialog and swallowed, so
        /// nodes appended before the failure remain and EndUnboundLoad still runs.
        /// </summary>
        public override void DoWork() {
            if(this.InvokeRequired)
                this.Invoke(new MethodInvoker(DoWork));
            else {
                tree.BeginUnboundLoad();
                tree.ClearNodes();

                if(this._bsonDocs != null) {
                    try {
                        // For example, one document with ExpandOnSingleDocument set puts its
                        // fields at the top level. Two documents become two top-level nodes
                        // labelled by their indexes 0 and 1.
                        if(this._bsonDocs.Length == 1 && this.ExpandOnSingleDocument)
                            this.BuildBsonDocumentNodes(this._bsonDocs[0], null);
                        else
                            this.BuildBsonArrayNodes(this._bsonDocs, null);
                    }
                    catch(System.Exception x) {
                        DialogResult result = new WinMessage(x).ShowDialog(this);
                    }
                }

                tree.EndUnboundLoad();

                // The first top-level node is selected through SelectedNode, so the selection
                // fields are valid as soon as loading ends.
                if(tree.Nodes.Count > 0)
                    this.SelectedNode = tree.Nodes[0];
            }
        }

        public override void Work_Finish() {
            if(this.InvokeRequired)
                this.Invoke(new MethodInvoker(Work_Finish));
            else {
                this.pnlFeedback.Visible = false;
                this.pnlFeedback.Refresh();
            }
        }



        /// <summary>
        /// The selection fields are cleared on every mouse-up. They are set again only for a
        /// right-click with no modifier keys, on a cell, while no editor is open; that path goes
        /// through SelectedNode, so the menu handlers see the clicked node. Any other click leaves
        /// them null until SelectedNode is next set, for example by tree_ShowingEditor.
        /// </summary>
        private void tree_MouseUp(object sender, MouseEventArgs e) {
            this.SetSelections(null);

            #region context menu
            if(this.QuickMenu != null)
                if(this.QuickMenu.Show)
                    if(e.Button == MouseButtons.Right && Control.ModifierKeys == Keys.None)
                        if(this.tree.State != TreeListState.Editing) {
                            // The mouse position is in screen coordinates; CalcHitInfo needs tree
                            // client coordinates, hence the conversion.
                            Point screenpt = this.tree.PointToClient(Control.MousePosition);
                            TreeListHitInfo list = this.tree.CalcHitInfo(screenpt);

                            if(list.HitInfoType == HitInfoType.Cell) {
                                this.SelectedNode = list.Node;
                                this.ManageContextMenuItems(list.Node);
                                bool showing = this.kContext.Show(this.tree, Control.MousePosition);
                            }
                        }
            #endregion
        }

        #endregion


        /// <summary>
        /// Expand Here and Expand All depend on HasChildren, which deferred nodes also have.
        /// Explore follows the QuickMenu flag. When InlineEdit is off, the Edit heading and items
        /// are removed from kContext.Items outright, not just hidden.
        /// </summary>
        private void ManageContextMenuItems(TreeListNode node) {
            #region parundo
            this.kExpandHere.Enabled = node.HasChildren;
            this.kExpandRecursive.Enabled = node.HasChildren;
            this.kExplore.Enabled = this.QuickMenu.AllowExplore;

            this.kEditItems.Visible = this.InlineEdit;

            #region disable enable editors
            foreach(KryptonContextMenuItemBase item in this.kEditItems.Items) {
                if(item is KryptonContextMenuItem) {
                    KryptonContextMenuItem kcmi = item as KryptonContextMenuItem;
                    kcmi.Enabled = this.InlineEdit;
                    kcmi.Visible = this.InlineEdit;
                }
            }
            #endregion

            #region enable edit context menu
            if(!this.InlineEdit) {
                bool removed1 = this.kContext.Items.Remove(this.kEditTitle);
                bool removed2 = this.kContext.Items.Remove(this.kEditItems);
            }
            else {
                // This relies on _selNode having just been set by tree_MouseUp. Copy needs a
                // non-null value cell. Insert needs the node's value to be a document. Remove
                // needs a non-root node of item type Key.
                var mtreedata = _selNode.Tag as MTreeData;
                var value = _selNode.GetValue(1);
                this.kCopy.Enabled = (value == null ? false : true);
                this.kInsertKey.Enabled = mtreedata.Data.BsonType == BsonType.Document;
                this.kRemoveIt.Enabled = this._selIsRoot ? false : (mtreedata.ItemType == TreeItem.Key);
            } 
            #endregion
            #endregion
        }



        /// <summary>
        /// The node last assigned through SelectedNode, returned by its getter.
        /// </summary>
        private TreeListNode _selected;

        /// <summary>
        /// _selNode, _selNodeRoot and _selIsRoot are always written together by SetSelections; the
        /// context menu and editing handlers read them instead of the focused node.
        /// </summary>
        private TreeListNode _selNode;
        private TreeListNode _selNodeRoot;
        private bool _selIsRoot;
        /// <summary>
        /// Both start values are captured in tree_ShownEditor and compared in
        /// tree_CellValueChanged; RenameKey also checks _origEditValue against "_id".
        /// </summary>
        private object _origEditValue;
        private string _initEditValue;
        /// <summary>
        /// Set after the memo popup's OK button handler is first attached.
        /// </summary>
        private bool _okHandled;
        /// <summary>
        /// True from a ShowingEditor that was not cancelled until EndEditing, so
        /// tree_CellValueChanged ignores changes made while no allowed edit is in progress.
        /// </summary>
        private bool _editing;


        #region context menu


        /// <summary>
        /// The root comes from MTreeData.RootNode, and _selIsRoot is true when the node is its own
        /// root. A null node clears all three fields.
        /// </summary>
        private void SetSelections(TreeListNode node) {
            if(node == null) {
                _selNode = null;
                _selNodeRoot = null;
                _selIsRoot = false;
            }
            else {
                _selNode = node;
                _selNodeRoot = MTreeData.RootNode(node);

                _selIsRoot = (_selNode == _selNodeRoot);
            }
        }


        /// <summary>
        /// Opens one level only; with LongRunning set, opening a deferred node triggers
        /// tree_BeforeExpand to build its children.
        /// </summary>
        private void kExpandHere_Click(object sender, EventArgs e) {
            if(this.SelectedNode.HasChildren) {
                this.SelectedNode.Expanded = true;
            }
        }


        private void kExpandRecursive_Click(object sender, EventArgs e) {
            if(this.SelectedNode.HasChildren) {
                this.SelectedNode.ExpandAll();
            }
        }


        /// <summary>
        /// The window title is the selected node's key cell, but the content shown is the whole
        /// root document, not just the selected branch.
        /// </summary>
        private void kExplore_Click(object sender, EventArgs e) {
            TreeListNode node = this.SelectedNode;
            if(node != null) {
                WinExplore2 wex = new WinExplore2();
                wex.Text = _selNode.GetValue(0).ToString();
                wex.ShowDoc((this._selNodeRoot.Tag as MTreeData).Data.AsBsonDocument);
            }
        }


        /// <summary>
        /// Copies the value cell (column 1) as text, not the raw BSON value; kCopyJson_Click copies
        /// the raw value instead.
        /// </summary>
        private void kCopy_Click(object sender, EventArgs e) {
            // A null value is copied as an empty string so that SetText gets text.
            object value = this._selNode.GetValue(1);
            if(value == null)
                value = "";
            
            Clipboard.SetText(value.ToString());
        }

        /// <summary>
        /// Serialises the node's own BsonValue, passing MUtil.Settings.DatesInUtc as the JSON
        /// settings.
        /// </summary>
        private void kCopyJson_Click(object sender, EventArgs e) {
            Clipboard.SetText((this._selNode.Tag as MTreeData).Data.ToJson(MUtil.Settings.DatesInUtc));
        }

        /// <summary>
        /// The input is trimmed, and blank names and keys already in the node's document are
        /// rejected before anything is written. The root document must match exactly one document
        /// in EditSource; the key is then added to the in-memory document, the root is saved over
        /// that match, and a child node is appended. Because Contains was checked first, the Remove
        /// in the catch never deletes a field that existed before.
        /// </summary>
        private void kInsertKey_Click(object sender, EventArgs e) {
            WinInput2 input = new WinInput2("Insert Child Key", "Name of the new key:");
            if(input.ShowDialog(this) != DialogResult.OK || input.UserInputTrimmed.Length == 0)
                return;
            string key = input.UserInputTrimmed;
            BsonDocument doc = (this._selNode.Tag as MTreeData).Data.AsBsonDocument;
            if(doc.Contains(key)) {
                DialogResult r = new WinMessage("The key already exists").ShowDialog(this);
                return;
            }
            try {
                BsonDocument[] docs = (this._selNodeRoot.Tag as MTreeData).Find(this.EditSource);
                if(docs.Length != 1)
                    throw new Exception("Unable to update a document that is not found exactly once");

                // Children are loaded before the new one is added, so a lazy node is not left
                // with only that child.
                this._selNode.Expanded = true;
                // The new key starts with an empty string value; the user can edit it afterwards
                // through the value column.
                doc.Add(key, "");
                (this._selNodeRoot.Tag as MTreeData).SaveTo(this.EditSource, docs[0]);
                this.AddNewNode(new MTreeData(this, key, doc[key]), this._selNode);
                FireDocumentUpdatedEvt_UpdateTableTextViews();
            }
            catch(Exception x) {
                doc.Remove(key);
                DialogResult r = new WinMessage("Problem inserting the key", x).ShowDialog(this);
            }
        }



        /// <summary>
        /// A root node is removed by counting the documents that match it. With none, the user is
        /// told so. With more than one, the confirmation names the count, and all of them are
        /// removed. With exactly one, the single document is removed after confirmation. Both paths
        /// take the node out of the tree's top-level collection. For a non-root node only Key items
        /// are handled; array items do nothing here.
        /// </summary>
        private void kRemoveIt_Click(object sender, EventArgs e) {
            if(this.InlineEdit) {
                if(this.EditSource == null) {
                    DialogResult r = new WinMessage("Not tied to a CrudGrid; cannot proceed").ShowDialog(this);
                    return;
                }

                MTreeData node = this._selNode.Tag as MTreeData;

                if(this._selIsRoot) {
                    long c = node.GetCount(this.EditSource);
                    if(c == 0) {
                        DialogResult r = new WinMessage("Unable to remove a document whose _id values does not exist").ShowDialog(this);
                    }
                    else
                        if(c > 1) {
                            string warn = "Are you sure you want to remove all [" + c + "] documents?";

                            if(KryptonMessageBox.Show(this, warn, "confirm", MessageBoxButtons.OKCancel) == DialogResult.OK) {
                                node.RemoveAll(this.EditSource);
                                this.tree.Nodes.Remove(this._selNode);
                            }
                        }
                        else {
                            string warn = string.Format("Are you sure you want to remove this [{0}] document?", c);

                            if(KryptonMessageBox.Show(this, warn, "confirm", MessageBoxButtons.OKCancel) == DialogResult.OK) {
                                node.RemoveAll(this.EditSource);
                                this.tree.Nodes.Remove(this._selNodeRoot);
                            }
                        }
                }
                else {
                    if(node.ItemType == TreeItem.Key) {
                        string warn = string.Format("Are you sure you want to remove the [{0}] key?", node.CrumbKey);

                        if(KryptonMessageBox.Show(this, warn, "confirm", MessageBoxButtons.OKCancel) == DialogResult.OK) {
                            this.RemoveKey();
                        }
                    }
                }
            }
        }


        /// <summary>
        /// The "_id" check compares only the key name, so an "_id" field nested in a subdocument is
        /// refused too, unlike in RenameKey. The root must match exactly one document. The key is
        /// then unset using the node's crumb path and its tree node is removed from its parent.
        /// </summary>
        private void RemoveKey() {
            try {
                MTreeData self = _selNode.Tag as MTreeData;
                MTreeData root = _selNodeRoot.Tag as MTreeData;

                MessageBox.Show(root.Data.ToJson());

                if(self.CrumbKey.Equals("_id"))
                    throw new Exception("Cannot remove the _id key; It is required");

                long c = root.GetCount(EditSource);

                if(c == 0)
                    throw new Exception("Unable to update a document whose _id values does not exist");

                if(c > 1)
                    throw new Exception("Unable to individually update multiple documents. Please refine your query so that it returns only one document. Please see documentation for clarification.");

                root.UnsetKey(this.EditSource, MTreeData.Crumbs(_selNode));
                _selNode.ParentNode.Nodes.Remove(_selNode);
                FireDocumentUpdatedEvt_UpdateTableTextViews();

            }
            catch(Exception x) {
                DialogResult r = new WinMessage("Problem removing the item", x).ShowDialog(this);
            }
        }


        /// <summary>
        /// Both start values are cleared first so stale values from an earlier edit cannot match.
        /// The key column is refused on root nodes. The value column resets to rpText, refuses
        /// documents and arrays, and allows ObjectId and regular expressions as they are. _editing
        /// records whether the editor was finally allowed.
        /// </summary>
        private void tree_ShowingEditor(object sender, CancelEventArgs e) {
            this.SelectedNode = tree.FocusedNode;

            #region cleanliness is next to...
            _origEditValue = null;
            _initEditValue = null;
            #endregion




            if(tree.FocusedColumn.FieldName.Equals("Column1")) {
                if(this._selIsRoot)
                    e.Cancel = true;
            }
            else
                if(tree.FocusedColumn.FieldName.Equals("Column2")) {
                    this.col2.ColumnEdit = this.rpText;

                    MTreeData mtd = this.SelectedNode.Tag as MTreeData;
                    if(mtd.Data.BsonType == BsonType.Array
                        || mtd.Data.BsonType == BsonType.Document)
                        e.Cancel = true;
                    else
                        if(mtd.Data.BsonType == BsonType.ObjectId)
                            e.Cancel = false;

                        else
                            if(mtd.Data.BsonType == BsonType.RegularExpression)
                                e.Cancel = false;
                            else {
                                string[] segments = { "" };
                                if(mtd.Data.BsonType == BsonType.String) {
                                    // if the value has more than one line hitting the "return" key will close the editor and apply the changes
                                    // though not intuitive is more appropriate too satisfy normal run and expectation
                                    // so in such cases a memo editor is enabled but for just one line of text a text editor is used
                                    string val = mtd.Data.AsString;
                                    // Splitting on "\r" with empty entries removed decides the
                                    // editor. For example, "a\r\nb" gives "a" and "\nb", two
                                    // segments, so the memo editor is used; "abc" gives one
                                    // segment and "" gives none, so both keep the text editor.
                                    segments = val.Split(new string[] { "\r" }, StringSplitOptions.RemoveEmptyEntries);
                                    if(segments.Length > 1)
                                        this.col2.ColumnEdit = this.rpMemo;
                                }
                            }
                }

            _editing = !e.Cancel;
        }


        /// <summary>
        /// For the key column, both start values take the shown key text. For scalars the editor
        /// text is then replaced by CrumbKey, so _initEditValue holds the bare key while
        /// _origEditValue keeps the shown text; typing either back counts as no change. For the
        /// value column, both start values are the display value.
        /// </summary>
        private void tree_ShownEditor(object sender, EventArgs e) {
            MTreeData mtd = _selNode.Tag as MTreeData;

            if(tree.FocusedColumn.FieldName.Equals("Column1")) {
                this._origEditValue = this._initEditValue = (string)_selNode.GetValue(0);

                if(mtd.Data.BsonType == BsonType.Array
                    || mtd.Data.BsonType == BsonType.Document
                    ) {
                    // no need to alter anything
                }
                else {
                    this._initEditValue = mtd.CrumbKey.ToString();
                    this.tree.ActiveEditor.Text = _initEditValue.ToString();
                }

                return;
            }

            if(tree.FocusedColumn.FieldName.Equals("Column2")) {
                this._origEditValue = this._initEditValue = (string)_selNode.GetValue(1);
                this.tree.ActiveEditor.Text = _initEditValue.ToString();
            }
        }


        /// <summary>
        /// An edit that only brings back either start value just resets that cell from the data.
        /// Any other value goes to RenameKey for the key column or SetNewValue for the value
        /// column. EndEditing then clears _editing.
        /// </summary>
        private void tree_CellValueChanged(object sender, CellValueChangedEventArgs e) {
            if(_editing) {
                MTreeData self = _selNode.Tag as MTreeData;
                MTreeData root = _selNodeRoot.Tag as MTreeData;

                MTreeData parent = _selNode.ParentNode.Tag as MTreeData;

                #region column1CellEditValueChanged
                if(e.Column.FieldName.Equals("Column1")) {
                    if(e.Value.Equals(this._initEditValue) || e.Value.Equals(this._origEditValue))
                        RestoreValue(e.Node, 0);
                    else
                        RenameKey(self, parent, root);

                    this.EndEditing();
                    return;
                }
                #endregion

                #region column2CellEditValueChanged
                if(e.Column.FieldName.Equals("Column2")) {
                    if(e.Value.Equals(this._initEditValue) || e.Value.Equals(this._origEditValue))
                        RestoreValue(e.Node, 1);
                    else
                        SetNewValue(self, parent, root);

                    this.EndEditing();
                    return;
                }
                #endregion
            }
        }


        /// <summary>
        /// The value column is put back on rpText, so a memo editor chosen for a multi-line string
        /// does not carry over to the next cell edited.
        /// </summary>
        private void tree_HiddenEditor(object sender, EventArgs e) {
            string text = "";
            if(this.tree.ActiveEditor != null)
                text = this.tree.ActiveEditor.Text;
            else
                text = "";

            this.col2.ColumnEdit = this.rpText;
        }


        #region convenience methods
        private void EndEditing() {
            _editing = false;
        }


        /// <summary>
        /// The checks run in order and the first failure aborts: exactly one matching document;
        /// when the connection lists no databases, the server version is queried and anything below
        /// 2.6 is refused; a top-level "_id"; array items, including any int crumb in the path; a
        /// dot in the new name; an existing sibling with that name. The finally block always resets
        /// the key cell from the MTreeData, showing the new name on success and the old one on
        /// failure.
        /// </summary>
        private void RenameKey(MTreeData self, MTreeData parent, MTreeData root) {
            try {
                long c = root.GetCount(this.EditSource);

                if(c == 0)
                    throw new Exception("Unable to update a document whose _id values does not exist");

                if(c > 1)
                    throw new Exception("Unable to update multiple documents. Please refine your query so that it returns only one document. Please see Guide on things to know");

                #region detect mongodb < 2.6
                string[] ss = this.EditSource.Connection.Databases;
                if(ss == null || ss.Length == 0) {
                    using(MMongo m = new MMongo(this.EditSource.Connection).Open()) {
                        string version = m.Databases.ServerStatus()["version"].AsString;
                        if(MMongo.ComputeVersion(version) < MMongo.ComputeVersion("2.6"))
                            throw new Exception("Renaming a key requires an index uniqueness enforcement. Please use a later version");
                    }
                }
                #endregion

                if(this._origEditValue.Equals("_id") && root == parent)
                    throw new Exception("Cannot rename the _id key; It is required");

                if(self.ItemType == TreeItem.ArrayItem)
                    throw new Exception("Cannot rename an array element");


                #region check if this is an array element
                foreach(object crumb in MTreeData.Crumbs(this._selNode))
                    if(crumb is int)
                        throw new Exception("this is an array item");
                #endregion


                // A dot in the new name would make the $rename target a nested path.
                if(this.tree.ActiveEditor.Text.IndexOf(".") >= 0)
                    throw new Exception("New key name cannot contain $ characters");

                // Checked before the update, as $rename would overwrite an existing key.
                if(parent.Data.AsBsonDocument.Contains(this.tree.ActiveEditor.Text))
                    throw new Exception("Element '" + this.tree.ActiveEditor.Text + "' already exists in document");

                #region rename the key without working with the cursor; this reduces roundtrips

                List<string> sections = new List<string>();
                foreach(object str in MTreeData.Crumbs(this._selNode))
                    sections.Add(str.ToString()); // convert any array indexes into object as well

                // For example, crumbs "address" and "city" renamed to "town" give old
                // "address.city" and new "address.town", sent as {"$rename": {"address.city":
                // "address.town"}}.
                string old = string.Join(".", sections.ToArray());          // doc.oldkey for original value
                sections[sections.Count - 1] = this.tree.ActiveEditor.Text; // replace with new kay name
                string @new = string.Join(".", sections.ToArray());         // doc.newkey for compliant value

                root.Update(this.EditSource
                    , new BsonDocument("$rename", new BsonDocument(old, @new))
                    );

                // changed the data to the new value
                self.SetCrumbKey(this.tree.ActiveEditor.Text, parent, this);
                #endregion
            }
            catch(Exception x) {
                DialogResult r = new WinMessage("Error renaming the key; new key may exist", x).ShowDialog(this);
            }
            finally {
                this.RestoreValue(this._selNode, 0);
            }
        }

        // updates the BsonValue object held in node Tag
        // and the value in the tree, editor
        private void SetNewValue(MTreeData self, MTreeData parent, MTreeData root) {
            BsonValue bson = null;
            BsonValue restore = null;
            // AcceptsValue parses the editor text into a BsonValue of the node's kind; rejected
            // text resets the value cell and nothing is sent.
            if(!self.AcceptsValue(this.tree.ActiveEditor.Text, out bson)) {
                DialogResult r = new WinMessage("The value entered is not accepted and cannot be applied").ShowDialog(this);
                this.RestoreValue(this._selNode, 1);
                return;
            }
            // Blank input is accepted with bson left null: the old value is kept and shown again,
            // and nothing is written.
            if(bson == null) {
                this.RestoreValue(this._selNode, 1);
                return;
            }

            // The current value is kept in restore before anything changes, so the catch can put
            // it back into the node's data.
            try {
                restore = self.Data;

                // bypass any editing and update the database directly so as to alleviate import requirements
                BsonDocument[] docs = root.Find(this.EditSource);
                if(docs.Length == 0) {
                    throw new Exception("Unable to update a document whose _id values does not exist");
                }

                if(docs.Length > 1) {
                    throw new Exception("Unable to update multiple documents. Please refine your query so that it returns only one document. Please see Guide on things to know");
                }

                #region control .updates
                // A top-level "_id" is changed with a $set, and the node's data changes only if
                // the server reports Ok. Any other key or array item is changed in memory first,
                // then the whole root is saved against the one matching document.
                if(self.CrumbKey.Equals("_id")
                    && root == parent
                ) {
                    if(root.Update(this.EditSource
                            , new BsonDocument("$set", new BsonDocument("_id", bson))
                        ).Ok)
                        self.SetData(bson, parent);
                }
                else {
                    #region control .multi.updates

                    switch(self.ItemType) {
                    case TreeItem.Key:
                        self.SetData(bson, parent);
                        break;

                    case TreeItem.ArrayItem:
                        self.SetData(bson, parent);
                        break;

                    default:
                        throw new Exception("I really do not know what I have gotten myself into. This action is unsupported");
                    }

                    #endregion

                    root.SaveTo(this.EditSource, docs[0]);
                }
                #endregion
            }
            catch(Exception x) {
                // Only Key and ArrayItem nodes are rolled back, the same two types that the update
                // path changes.
                switch(self.ItemType) {
                case TreeItem.Key:
                    self.SetData(restore, parent);
                    break;

                case TreeItem.ArrayItem:
                    self.SetData(restore, parent);
                    break;
                }

                // The dialog is shown without an owner, unlike the other dialogs in this control,
                // which pass this.
                DialogResult r = new WinMessage("Unable to set the value", x).ShowDialog();
            }
            finally {
                // Passing null refreshes the value and type columns, whatever happened above.
                this.RestoreValue(this._selNode, null);
            }
        }


        /// <summary>
        /// With a column index, only that cell is reset from the data. With null, the columns are
        /// reset from the last one down to index 1; the key is left untouched.
        /// </summary>
        private void RestoreValue(TreeListNode node, int? column) {
            // For example, if ToArray returns four values, passing null sets columns 3, 2 and 1 in
            // that order; column 0, the key, is never touched.
            MTreeData data = node.Tag as MTreeData;
            object[] value = data.ToArray();

            if(column != null) {
                node.SetValue(column.Value, value[column.Value]);
            }
            else
                for(int ii = value.Length - 1; ii >= 1; ii--) // start from the end
                    node.SetValue(ii, value[ii]);
        }

        private void FireDocumentUpdatedEvt_UpdateTableTextViews() {
            if(this.DocumentUpdated != null)
                this.DocumentUpdated(this, null);
        }

        /// <summary>
        /// The three Send To handlers differ only in the command: Update, Find or Remove. Each
        /// sends the root document serialised with the VueJson settings.
        /// </summary>
        private void kSendUpdateView_Click(object sender, EventArgs e) {
            if(this.InlineEditNewView != null) {
                this.InlineEditNewView(sender, new KeyValueEventArg(null, Commands.Collection_Update, new object[] { (_selNodeRoot.Tag as MTreeData).Data.ToJson(MongoDB.Bson.BsonExtensionMethods.VueJson) }));
            }
        }

        private void kSendFindView_Click(object sender, EventArgs e) {
            if(this.InlineEditNewView != null) {
                this.InlineEditNewView(sender, new KeyValueEventArg(null, Commands.Collection_Find, new object[] { (_selNodeRoot.Tag as MTreeData).Data.ToJson(MongoDB.Bson.BsonExtensionMethods.VueJson) }));
            }
        }

        private void kSendRemoveView_Click(object sender, EventArgs e) {
            if(this.InlineEditNewView != null) {
                this.InlineEditNewView(sender, new KeyValueEventArg(null, Commands.Collection_Remove, new object[] { (_selNodeRoot.Tag as MTreeData).Data.ToJson(MongoDB.Bson.BsonExtensionMethods.VueJson) }));
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Exposes the inner tree's border style on the control, so it can be set from the designer
        /// property grid.
        /// </summary>
        [Browsable(true)]
        public DevExpress.XtraEditors.Controls.BorderStyles TreeBorder {
            get { return this.tree.BorderStyle; }
            set { this.tree.BorderStyle = value; }
        }

    }
}
