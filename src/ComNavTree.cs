/*
 * A WinForms user control that shows connected database servers as a tree and turns clicks, keys
 * and context-menu choices into server operations or into events for the host. The tree runs
 * server, database, folder nodes, collections and indexes, and it loads lazily. Each node is an
 * MTreeNode that carries its connection, item type, database and parent name. Children are fetched
 * only when a node that still holds a placeholder is about to expand, through tree_BeforeExpand
 * and ExpandMe. Handlers that change data open a fresh MMongo for each operation, then either
 * patch the tree by hand or put a folder's placeholder back so it reloads. A one-second timer
 * drains _addTooltip, which collection expansion fills, and attaches storage-size tooltips off the
 * UI thread.
 */
using ComponentFactory.Krypton.Toolkit;
using RenmeTo.Properties;
using MongoDB.Bson;
using MongoDB.Driver;
using static RenmeTo.MUtil;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Threading;

namespace RenmeTo
{
    /// <summary>
    /// Host code drives the control through Connection, SelectedNode, RefreshTreeNode, SearchNode,
    /// DoubleClickMe and RaiseCommand. It listens to TreeNodeCommand and TreeNodeSelected. Actions
    /// the control does not finish itself, such as viewing, finding, updating or editing, leave
    /// only as TreeNodeCommand events.
    /// </summary>
    public class ComNavTree : UserControl, IMConnected, IMExplorer
    {
        /// <summary>
        /// node is the node acted on and command names the action. args is null for every raise
        /// made inside this class; only RaiseCommand lets outside code pass arguments through.
        /// </summary>
        public delegate void TreeNodeEvent(MTreeNode node, Commands command, object[] args);
        /// <summary>
        /// Every raise first checks for a subscriber. With no listener attached, the View, Find,
        /// Update, Group, Map Reduce, Aggregation, Edit and Overview actions do nothing at all.
        /// </summary>
        public event TreeNodeEvent TreeNodeCommand;
        /// <summary>
        /// Relayed from the inner tree's AfterSelect. serverDisconnect_Click also raises it with
        /// null event args after removing a server node, so handlers must accept a null e.
        /// </summary>
        public event TreeViewEventHandler TreeNodeSelected;

        /// <summary>
        /// Designer container that owns the image list and the five context menus, so Dispose(true)
        /// releases them together.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TreeView tree;
        private System.Windows.Forms.ImageList icons;
        private System.Windows.Forms.ToolStripMenuItem collectionFindAll;
        private System.Windows.Forms.ToolStripMenuItem statsCollection;
        private System.Windows.Forms.ToolStripMenuItem statsDatabase;
        private System.Windows.Forms.ToolStripMenuItem statusServer;
        private System.Windows.Forms.ToolStripMenuItem dbImport;
        private System.Windows.Forms.ToolStripMenuItem dbImportMySQL;
        private System.Windows.Forms.ToolStripMenuItem serverDisconnect;
        private System.Windows.Forms.ToolStripMenuItem collectionDelete;
        private System.Windows.Forms.ToolStripMenuItem dbDelete;
        private System.Windows.Forms.ToolStripMenuItem serverAddDB;
        private System.Windows.Forms.ToolStripMenuItem dbAddCollection;
        private System.Windows.Forms.ToolStripMenuItem collectionAddIndex;
        private System.Windows.Forms.ToolStripMenuItem indexProperties;
        private System.Windows.Forms.ToolStripMenuItem collectionInsertDoc;
        private System.Windows.Forms.ToolStripMenuItem collectionMapReduce;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem serverRefresh;
        private System.Windows.Forms.ToolStripMenuItem dbRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem dbAddStoredJS;
        private System.Windows.Forms.ToolStripMenuItem indexDrop;
        private System.Windows.Forms.ToolStripMenuItem collectionRemoveAll;
        private System.Windows.Forms.ToolStripMenuItem jsEdit;
        private System.Windows.Forms.ToolStripMenuItem colView;
        private System.Windows.Forms.ToolStripMenuItem collectionUpdate;
        private System.Windows.Forms.ToolStripMenuItem dbOverview;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem dbProfiling;
        /// <summary>
        /// The context menus are public fields. ShowContextMenu chooses one of them from the type
        /// of the selected node.
        /// </summary>
        public System.Windows.Forms.ContextMenuStrip ctxServer;
        public System.Windows.Forms.ContextMenuStrip ctxCollection;
        public System.Windows.Forms.ContextMenuStrip ctxDatabase;
        public System.Windows.Forms.ContextMenuStrip ctxIndex;
        public System.Windows.Forms.ContextMenuStrip ctxJS;
        private System.Windows.Forms.ToolStripMenuItem collectionRemove;
        private System.Windows.Forms.ToolStripMenuItem dbImportSQLServer;
        private System.Windows.Forms.ToolStrip barIcons;
        private System.Windows.Forms.ToolStripButton kConnect;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton kRefresh;
        /// <summary>
        /// Public and disabled at start in InitializeComponent; its click runs the same disconnect
        /// as the server context menu.
        /// </summary>
        public System.Windows.Forms.ToolStripButton kDisconnect;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStripMenuItem collectionDuplicate;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem collectionCopyToServer;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
        private System.Windows.Forms.ToolStripMenuItem dbCopyCollections;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
        private System.Windows.Forms.ToolStripMenuItem serverOverview;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem collectionFind2;
        private System.Windows.Forms.ToolStripMenuItem dbImportPostgre;
        private System.Windows.Forms.ToolStripMenuItem jsDrop;
        private System.Windows.Forms.ToolStripMenuItem serverConsole;
        private System.Windows.Forms.ToolStripMenuItem collectionCompact;
        private System.Windows.Forms.ToolStripMenuItem collectionGroup;
        private System.Windows.Forms.ToolStripMenuItem collectionAggregateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem dbImportPostgre2;

        /// <summary>
        /// Builds the designer layout and then starts the tooltip timer. System.Timers.Timer raises
        /// Elapsed on a thread-pool thread, not on the UI thread, once every 1000 ms.
        /// </summary>
        public ComNavTree()
        {
            this.InitializeComponent();
            // Set after InitializeComponent so the tree fills whatever space is left under the
            // toolbar and the thin panel.
            this.tree.Dock = DockStyle.Fill;
            this._timer = new System.Timers.Timer();
            this._timer.Interval = 1000;
            this._timer.Elapsed += new System.Timers.ElapsedEventHandler(this.timer1_Tick);
            this._timer.Start();
        }
        /// <summary>
        /// Returns null when nothing is selected or when the selected node is not an MTreeNode. The
        /// setter accepts null, which clears the selection.
        /// </summary>
        public MTreeNode SelectedNode
        {
            get { TreeNode selectedNode = this.tree.SelectedNode; if (selectedNode == null) { return null; } else { return selectedNode as MTreeNode; } }
            set { this.tree.SelectedNode = value; }
        }
        /// <summary>
        /// Holds the connection most recently added as a new root. Selecting a connection that is
        /// already shown does not change it.
        /// </summary>
        private MConnection _conn = null;
        /// <summary>
        /// Null is ignored. If a root node already holds an equal connection, compared with Equals,
        /// that node is selected and scrolled into view, and nothing is built. Otherwise a new root
        /// is appended and selected. With DBXplore_AutoExpandConn set it is expanded at once, which
        /// fires BeforeExpand and fetches the database list immediately.
        /// </summary>
        public MConnection Connection
        {
            get { return this._conn; }
            set
            {
                if (value == null) return;
                bool flag = false;
                // Every root node comes from BuildTree, so each one is an MTreeNode with a
                // connection.
                foreach (TreeNode treeNode in this.tree.Nodes)
                {
                    if ((treeNode as MTreeNode).Connection.Equals(value))
                    {
                        this.tree.SelectedNode = treeNode;
						treeNode.EnsureVisible();
                        flag = true;
						break;
                    }
                }
                if (!flag)
                {
                    this._conn = value;
                    MTreeNode mTreeNode = this.BuildTree(this._conn);
                    this.tree.SelectedNode = mTreeNode;
                    if (RenmeTo.Properties.Settings.Default.DBXplore_AutoExpandConn)
                    {
						this.tree.SelectedNode.Expand();
                    }
                }
            }
        }
        /// <summary>
        /// Collection nodes waiting for a tooltip. ExpandMe appends to it on the UI thread and
        /// BuildPendingTooltips removes from it on a pool thread. Both sides lock on the tree
        /// object around their change.
        /// </summary>
        private List<MTreeNode> _addTooltip = new List<MTreeNode>();
        private System.Timers.Timer _timer = null;
        /// <summary>
        /// Counts failed stats lookups in AttachTooltip. Nothing ever resets it, so once it goes
        /// past 3 no further tooltips are built for the life of the control.
        /// </summary>
        private int _tooltipErrors = 0;
        /// <summary>
        /// Creates the root server node, labelled with the connection name and with no database or
        /// parent name. It gets a placeholder child so it shows an expand arrow and its first
        /// expand loads the databases. The node is appended after any existing roots.
        /// </summary>
        private MTreeNode BuildTree(MConnection conn)
        {
            MongoTreeItem type = MongoTreeItem.Server;
            string text = conn.Name;
            string database = null;
            string parentName = null;
            MTreeNode expand = new MTreeNode(conn, text, type, database, parentName).AddPlaceholder();
            int newnode = this.tree.Nodes.Add(expand);
            return expand;
        }
        /// <summary>
        /// Only nodes that still hold a placeholder are loaded; nodes already loaded expand with
        /// the children they have. The placeholder is cleared before ExpandMe so fetched children
        /// replace it. On failure an error dialog shows and the node stays empty without a
        /// placeholder, so later expands do not retry until RefreshTreeNode puts the placeholder
        /// back.
        /// </summary>
        private void tree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
			if (!(e.Node is MTreeNode)) return;
            if ((e.Node as MTreeNode).HasPlaceholder())
            {
                try
                {
                    e.Node.Nodes.Clear();
                    this.ExpandMe(e.Node as MTreeNode);
                }
                catch (Exception ex)
                {
                    WinMessage winMessage = new WinMessage(ex);
                    DialogResult dialogResult = winMessage.ShowDialog(this);
                }
            }
        }
        /// <summary>
        /// Adds the children for one node, chosen by its type. Children inherit the node's
        /// connection. Each server call runs inside its own using block on mMongo.Open(), so the
        /// connection is closed before any nodes are added. Index, JavaScript, GridNS and
        /// FolderUsers nodes fall through the switch and get no children.
        /// </summary>
        private void ExpandMe(MTreeNode expand)
        {
            MMongo mMongo = new MMongo(expand.Connection);
            switch (expand.Type)
            {
                case MongoTreeItem.Server:
                    {
                        string[] databases = new string[0];
						// Each database name becomes a Database node whose Database value is its
						// own name and whose parent name is the server node's text.
						using (mMongo.Open()) databases = mMongo.Databases.Get();
                        string[] array = databases;
                        for (int i = 0; i < array.Length; i++)
                        {
                            string text = array[i];
                            MTreeNode newnode = new MTreeNode(expand.Connection, text, MongoTreeItem.Database, text, expand.Text).AddPlaceholder();
                            expand.Nodes.Add(newnode);
                        }
                        break;
                    }
                case MongoTreeItem.Database:
                    {
                        // Adds four fixed folders in this order: Collections, JavaScript, Grid FS
                        // and Users. Only the first three get placeholders and load on expand.
                        // Users has none, so it never expands and is reached by double-click only.
                        MTreeNode newnode = new MTreeNode(expand.Connection, "Collections", MongoTreeItem.FolderCollections, expand.Database, expand.Text)
                        .AddPlaceholder();
                        int key = expand.Nodes.Add(newnode);
                        MTreeNode newnode2 = new MTreeNode(expand.Connection, "JavaScript", MongoTreeItem.FolderJavaScript, expand.Database, expand.Text)
                        .AddPlaceholder();
                        expand.Nodes.Add(newnode2);
                        MTreeNode newnode3 = new MTreeNode(expand.Connection, "Grid FS", MongoTreeItem.FolderGridFS, expand.Database, expand.Text)
                        .AddPlaceholder();
                        int key2 = expand.Nodes.Add(newnode3);
                        MTreeNode newnode4 = new MTreeNode(expand.Connection, "Users", MongoTreeItem.FolderUsers, expand.Database, expand.Text);
                        int key3 = expand.Nodes.Add(newnode4);
                        break;
                    }
                case MongoTreeItem.FolderCollections:
                    {
                        string[] array = null;
						using (mMongo.Open())
						{
	                        // The GridFS_ExposeCollections setting chooses whether names are
	                        // listed through GetII or through Get.
	                        array = (Properties.Settings.Default.GridFS_ExposeCollections ?
	                                  mMongo.Collections.GetII(expand.Database) : mMongo.Collections.Get(expand.Database));
	
	                        // A listing that failed comes back as a single null entry. LastError
	                        // is shown and the method returns, leaving the folder empty because
	                        // its placeholder was already cleared.
	                        if (array.Length == 1 && array[0] == null)
	                        {
	                            WinMessage winErrorMsg = new WinMessage("Unable to retrieve list of collections!", mMongo.LastError());
	                            winErrorMsg.ShowDialog(this);
	                            return; // *** return ***
	                        }
						}
                        string[] array2 = array;
                        for (int i = 0; i < array2.Length; i++)
                        {
                            string text = array2[i];
                            // Each collection gets a placeholder so it can later expand into its
                            // Indexes folder. It is also queued under the tree lock, because the
                            // timer's worker removes entries from the same list.
                            MTreeNode mTreeNode = new MTreeNode(expand.Connection, text, MongoTreeItem.Collection, expand.Database, expand.Text)
                            .AddPlaceholder();
                            int key = expand.Nodes.Add(mTreeNode);
							lock (this.tree) this._addTooltip.Add(mTreeNode);
                        }

                        break;
                    }
                case MongoTreeItem.FolderJavaScript:
                    {
                        string[] array = null;
						using (mMongo.Open())
						{
	                        array = mMongo.Script.Get(expand.Database);
						}
                        string[] array2 = array;
                        for (int i = 0; i < array2.Length; i++)
                        {
                            string text = array2[i];
                            // Script nodes record "system.js" as their parent name rather than the
                            // folder text. They get no placeholder, so they are leaves.
                            MTreeNode newnode = new MTreeNode(expand.Connection, text, MongoTreeItem.JavaScript, expand.Database, "system.js");
                            int key = expand.Nodes.Add(newnode);
                        }
                        break;
                    }
                case MongoTreeItem.FolderIndexes:
                    {
                        string[] array = null;
						using (mMongo.Open())
						{
	                        // For an Indexes folder, ParentName holds the collection name, set in
	                        // the Collection case from that node's text. The index nodes built
	                        // here are leaves whose parent name is "Indexes".
	                        array = mMongo.Indexes.Get(expand.Database, expand.ParentName);
						}
                        string[] array2 = array;
                        for (int i = 0; i < array2.Length; i++)
                        {
                            string text = array2[i];
                            MTreeNode newnode = new MTreeNode(expand.Connection, text, MongoTreeItem.Index, expand.Database, expand.Text);
                            int key = expand.Nodes.Add(newnode);
                        }
                        break;
                    }
                case MongoTreeItem.FolderGridFS:
                    {
                        string[] array = null;
						using (mMongo.Open())
						{
	                        // Each GridFS namespace becomes a leaf GridNS node, opened by
	                        // double-click.
	                        array = mMongo.GridFS.GetNamespaces(expand.Database);
						}
                        string[] array2 = array;
                        for (int i = 0; i < array2.Length; i++)
                        {
                            string text = array2[i];
                            MTreeNode newnode = new MTreeNode(expand.Connection, text, MongoTreeItem.GridNS, expand.Database, expand.Text);
                            int key = expand.Nodes.Add(newnode);
                        }
                        break;
                    }
                case MongoTreeItem.Collection:
                    {
                        // A collection expands into a single Indexes folder. The folder carries
                        // the collection's name as its parent name, which the FolderIndexes case
                        // uses to query.
                        MTreeNode newnode = new MTreeNode(expand.Connection, "Indexes", MongoTreeItem.FolderIndexes, expand.Database, expand.Text).AddPlaceholder();
                        int key = expand.Nodes.Add(newnode);
                        break;
                    }
            }
        }
        /// <summary>
        /// Folder nodes return without raising anything, so the tree's default expand toggle is all
        /// that happens for them. The other types map to commands: Collection gives
        /// Collection_View, JavaScript gives JavaScript_Edit, GridNS gives Grid_ViewNS, FolderUsers
        /// gives DB_Users, Server gives Server_Overview and Database gives DB_Overview. Index and
        /// FolderGridFS nodes raise nothing. DoubleClickMe calls this with null arguments, which
        /// are never read.
        /// </summary>
        private void tree_DoubleClick(object sender, EventArgs e)
        {
			MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
			if (mTreeNode == null) return;
			switch (mTreeNode.Type)
			{
			case MongoTreeItem.FolderCollections:
				break;
			case MongoTreeItem.FolderJavaScript:
				break;
			case MongoTreeItem.FolderIndexes:
				break;
			default:
				switch (mTreeNode.Type)
				{
				case MongoTreeItem.Collection:
					if (this.TreeNodeCommand != null)
					{
						this.TreeNodeCommand(mTreeNode, Commands.Collection_View, null);
					}
					break;
				case MongoTreeItem.JavaScript:
					if (this.TreeNodeCommand != null)
					{
						this.TreeNodeCommand(mTreeNode, Commands.JavaScript_Edit, null);
					}
					break;
				case MongoTreeItem.GridNS:
				case MongoTreeItem.FolderUsers:
					if (this.TreeNodeCommand != null)
					{
						this.TreeNodeCommand(mTreeNode, mTreeNode.Type == MongoTreeItem.GridNS ? Commands.Grid_ViewNS : Commands.DB_Users, null);
					}
					break;
				case MongoTreeItem.Server:
					if (this.TreeNodeCommand != null)
					{
						this.TreeNodeCommand(mTreeNode, Commands.Server_Overview, null);
					}
					break;
				case MongoTreeItem.Database:
					if (this.TreeNodeCommand != null)
					{
						this.TreeNodeCommand(mTreeNode, Commands.DB_Overview, null);
					}
					break;
				}
				break;
			}
        }
        /// <summary>
        /// Reacts to the right button only. The hit area is the node's label widened by 50 pixels
        /// on each side, so a click over the icon or just past the text still counts. Example: a
        /// label at X=40 with width 80 accepts clicks from X=-10 to X=170.
        /// </summary>
        private void tree_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
            {
                return;
            }
            TreeNode nodeAt = this.tree.GetNodeAt(e.X, e.Y);
            if (nodeAt == null)
            {
                return;
            }
            Rectangle bounds = new Rectangle(nodeAt.Bounds.X - 50, nodeAt.Bounds.Y, nodeAt.Bounds.Width + 100, nodeAt.Bounds.Height);
            if (!bounds.Contains(e.Location))
            {
				return;
            }
			// The node is selected before the menu opens, because every menu handler reads
			// tree.SelectedNode to find the node it acts on.
			this.tree.SelectedNode = nodeAt;
            this.ShowContextMenu(new Nullable<Point>(e.Location));
        }
        /// <summary>
        /// F5 reloads the selected node. The context-menu key opens that node's menu below its
        /// label, after scrolling the node into view so its Bounds lie inside the visible area.
        /// </summary>
        private void tree_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F5)
            {
                this.RefreshTreeNode();
                return;
            }
            if (e.KeyCode == Keys.Apps && this.tree.SelectedNode != null)
            {
                if (!this.tree.SelectedNode.IsVisible)
                {
                    this.tree.SelectedNode.EnsureVisible();
                }
                Rectangle bounds = this.tree.SelectedNode.Bounds;
                // The bottom-left corner of the label. Example: bounds (20, 32, 60, 16) give the
                // point (20, 48).
                Point @value = new Point(bounds.Left, bounds.Top + bounds.Height);
                this.ShowContextMenu(new Nullable<Point>(@value));
            }
        }
        private void tree_AfterSelect(object sender, TreeViewEventArgs e)
        {
			if (this.TreeNodeSelected != null) this.TreeNodeSelected(sender, e);
        }
        /// <summary>
        /// Shows nothing when no point is given, or for folder, GridNS and Users nodes. The outer
        /// switch handles Server, Database and JavaScript; every other type falls into the inner
        /// switch, which handles Collection and Index. Both callers only get here with a node
        /// selected.
        /// </summary>
        private void ShowContextMenu(Nullable<Point> at)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            if (at.HasValue)
            {
                MongoTreeItem type = mTreeNode.Type;
                switch (type)
                {
                    default:
                        switch (type)
                        {
                            case MongoTreeItem.Collection:
                                this.ctxCollection.Show(this.tree, at.Value);
                                return;
                            case MongoTreeItem.Index:
                                // Drop is disabled for the "_id_" index before the menu opens;
                                // indexDrop_Click checks the same name again.
                                indexDrop.Enabled = (mTreeNode.Text != "_id_");
                                this.ctxIndex.Show(this.tree, at.Value);
                                return;
                            default:
                                return;
                        }
                    case MongoTreeItem.Server:
                        this.ctxServer.Show(this.tree, at.Value);
                        return;
                    case MongoTreeItem.Database:
                        this.ctxDatabase.Show(this.tree, at.Value);
                        return;
                    case MongoTreeItem.JavaScript:
                        this.ctxJS.Show(this.tree, at.Value);
                        return;
                }
            }
        }
        private void dbOverview_Click(object sender, EventArgs e)
        {
            // Like the other menu handlers, this reads the node that the right-click or the
            // context-menu key just selected.
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
			if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.DB_Overview, null);
        }
        private void statsDatabase_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            // Loads the shared WinInfo window with the node's connection, database, type, text and
            // parent name and the "Statistics" title, then brings it to the front.
            WinInfo.Instance.LoadDetails(mTreeNode.Connection, mTreeNode.Database, mTreeNode.Type, mTreeNode.Text, mTreeNode.ParentName, "Statistics");
            WinInfo.Instance.BringToFront();
        }
        private void dbImportMySQL_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            // The import target is the node's Text, which for a Database node equals its name. The
            // dialog is disposed once it closes.
            WinImportDB winImportDB = new WinImportDB(DBServer.MySql);
            winImportDB.Connection = mTreeNode.Connection;
            winImportDB.Database = mTreeNode.Text;
            DialogResult dialogResult = winImportDB.ShowDialog(this);
            winImportDB.Dispose();
        }
        private void dbImportSQLServer_Click(object sender, EventArgs e)
        {
            DBServer server = DBServer.SqlServer;
            // The free edition shows the upgrade prompt and then continues with the MySQL import
            // instead of cancelling.
            if (MLicense.GetEdition() == Edition.Free)
            {
                WinPleasePay winPleasePay = new WinPleasePay(WinPleasePay.RightsToRestrict.ImportExportSQLServer);
                DialogResult dialogResult = winPleasePay.ShowDialog(this);
                winPleasePay.Dispose();
                server = DBServer.MySql;
            }
            // The import dialog is created only after the edition check, with whichever DBServer
            // value that check left.
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            WinImportDB winImportDB = new WinImportDB(server);
            winImportDB.Connection = mTreeNode.Connection;
            winImportDB.Database = mTreeNode.Text;
            DialogResult dialogResult2 = winImportDB.ShowDialog(this);
            winImportDB.Dispose();
        }
        private void dbImportPostgre_Click(object sender, EventArgs e)
        {
            DBServer server = DBServer.Postgre;
            // The free edition falls back to MySQL import after the upgrade prompt.
            if (MLicense.GetEdition() == Edition.Free)
            {
                WinPleasePay winPleasePay = new WinPleasePay(WinPleasePay.RightsToRestrict.ImportExportSQLServer);
                DialogResult dialogResult = winPleasePay.ShowDialog(this);
                winPleasePay.Dispose();
                server = DBServer.MySql;
            }
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            WinImportDB winImportDB = new WinImportDB(server);
            winImportDB.Connection = mTreeNode.Connection;
            winImportDB.Database = mTreeNode.Text;
            DialogResult dialogResult2 = winImportDB.ShowDialog(this);
            winImportDB.Dispose();
        }
        private void dbImportPostgre2_Click(object sender, EventArgs e)
        {
            DBServer server = DBServer.NPostgre;
            // The free edition falls back to MySQL import after the upgrade prompt.
            if (MLicense.GetEdition() == Edition.Free)
            {
                WinPleasePay winPleasePay = new WinPleasePay(WinPleasePay.RightsToRestrict.ImportExportSQLServer);
                DialogResult dialogResult = winPleasePay.ShowDialog(this);
                winPleasePay.Dispose();
                server = DBServer.MySql;
            }
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            WinImportDB winImportDB = new WinImportDB(server);
            winImportDB.Connection = mTreeNode.Connection;
            winImportDB.Database = mTreeNode.Text;
            DialogResult dialogResult2 = winImportDB.ShowDialog(this);
            winImportDB.Dispose();
        }
        /// <summary>
        /// The confirmation defaults to No (Button2). DB_Drop is raised only after the server drop
        /// succeeds, and the node is removed after that, so subscribers still see the node in
        /// place. If the drop throws, the node stays and the error is shown.
        /// </summary>
        private void dbDelete_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            string text = "Are you sure you want to proceed?";
            if (DialogResult.Yes != KryptonMessageBox.Show(this,
                    "If you delete this database, all underlying collections (tables) will also be irrevocably removed from the server and cannot be recovered!" +
                    "\n\nAny references to this database will be invalidated, including links by indices, js stored functions, database refs, etc.\n\nDelete database and all collections of " +
                    mTreeNode.Database + "?\n\n" + text, "Delete Database", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2))
            {
                return;
            }
            try
            {
                using (MMongo mMongo = new MMongo(mTreeNode.Connection).Open())
                {
                    mMongo.Databases.Drop(mTreeNode.Database);
                }
                if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.DB_Drop, null);
                mTreeNode.Parent.Nodes.Remove(mTreeNode);
                
            }
            catch (Exception ex)
            {
                WinMessage winMessage = new WinMessage(ex);
                DialogResult dialogResult = winMessage.ShowDialog(this);
            }
        }
        /// <summary>
        /// Existing names are fetched once up front, so each retry in the input loop can be checked
        /// against them without another server call. A failed fetch shows the error and stops
        /// before the input dialog appears.
        /// </summary>
        private void dbAddCollection_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            MMongo mMongo = new MMongo(mTreeNode.Connection);
            string[] existingCollections = new string[0];
            string text;
            DialogResult dialogResult;
            try
            {
                using (MMongo m = mMongo.Open())
                {
                    existingCollections = mMongo.Collections.GetAll(mTreeNode.Database);
                    mMongo.Close();
                }
            }
            catch (Exception ex)
            {
                new WinMessage("", ex).ShowDialog(this);
                return;
            }
            WinInput2 winInput = new WinInput2("Create Collection", "Please enter a valid Collection name", null);
            string collName = null;
            text = null;
            // The dialog is shown again until IsValidNew accepts the trimmed name or the user
            // cancels. On break, dialogResult stays OK. On cancel it holds the cancel result, and
            // the method returns before anything is created.
            while (DialogResult.OK == (dialogResult = winInput.ShowDialog(this)))
            {
                collName = winInput.UserInputTrimmed;
                if (mMongo.Collections.IsValidNew(winInput.UserInputTrimmed, existingCollections, out text))
                {
                    break;
                }
                KryptonMessageBox.Show(this, text, "New Database");
            }
            winInput.Dispose();
            if (DialogResult.OK != dialogResult)
                return;
            try
            {
                using (mMongo.Open())
                {
                    mMongo.Collections.Create(mTreeNode.Database, collName);
                }
                // Expanding the database makes sure its four folders exist, so the Collections
                // folder can be found among its children.
                if (!mTreeNode.IsExpanded) mTreeNode.Expand();
                MTreeNode matchingChild = mTreeNode.GetMatchingChild(MongoTreeItem.FolderCollections, null);
                // A loaded folder that is not expanded gets the new node added by hand; one still
                // holding its placeholder loads it on expand below.
                if (!matchingChild.IsExpanded && !matchingChild.HasPlaceholder())
                {
                    MongoTreeItem type = MongoTreeItem.Collection;
                    string database = mTreeNode.Database;
                    string parentName = "Collections";
                    MTreeNode newnode = new MTreeNode(mTreeNode.Connection, collName, type, database, parentName).AddPlaceholder();
                    int key = matchingChild.Nodes.Add(newnode);
                }
                else
                {
                    if (!matchingChild.HasPlaceholder())
                    {
                        matchingChild.Nodes.Clear();
                        matchingChild.AddPlaceholder();
                        matchingChild.Collapse(); // Mono keeps a cleared node expanded: Expand alone would not reload
                        matchingChild.Expand();
                    }
                    else
                        matchingChild.Expand();
                }
                MTreeNode matchingChild2 = matchingChild.GetMatchingChild(MongoTreeItem.Collection, collName);
                // A name the folder hides (GridFS .files/.chunks) has no node: nothing is selected.
                this.tree.SelectedNode = matchingChild2;
                matchingChild2?.EnsureVisible();
            }
            catch (Exception ex)
            {
                new WinMessage("While creating a Collection", ex).ShowDialog(this);
            }
        }
        /// <summary>
        /// Builds the list of names in use from the "_id" field of every document in the database's
        /// system.js collection. Each "_id" is read with AsString, so it is expected to be a
        /// string. A failed fetch shows the error and returns before the input dialog opens.
        /// </summary>
        private void dbAddStoredJS_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            BsonDocument[] source = null;
            try
            {
                using (MMongo mMongo = new MMongo(mTreeNode.Connection).Open())
                {
                    source = mMongo.Collections.Fetch(mTreeNode.Database, "system.js", null);
                }
            }
            catch (Exception ex)
            {
                new WinMessage("", ex).ShowDialog(this);
                return;
            }

            var list = new List<string>();
            foreach (BsonDocument doc in source)
            {
                list.Add(doc["_id"].AsString);
            }

            WinInput2 winInput = new WinInput2("New Stored JavaScript", "Please enter a valid function name", null);
            string functionName = null;
            DialogResult dialogResult;
            // Loops until the name is non-empty, not already in use and made only of word
            // characters, or until the user cancels. Each rejection shows a message and shows the
            // dialog again.
            while (DialogResult.OK == (dialogResult = winInput.ShowDialog(this)))
            {
                functionName = winInput.UserInputTrimmed;
                if (string.IsNullOrEmpty(functionName))
                {
                    KryptonMessageBox.Show("No empty values.\n\nPlease enter a valid function name.");
                    continue;
                }
                if (list.Contains(functionName))
                {
                    KryptonMessageBox.Show("Function name already in use.\n\nPlease choose another name.");
                    continue;
                }

                // The pattern accepts only strings built entirely from \w characters. Example:
                // "calc_1" passes, while "my-func" and "a b" fail.
                var reg = new Regex(@"^[^\W]*$");
                if (!reg.IsMatch(functionName))
                {
                    KryptonMessageBox.Show("Invalid Function Name" + System.Environment.NewLine +            
                    "Valid characters: A..Z, a..z, 0..9, _\r\n");
                    continue;
                }

                break;
            }
            if (DialogResult.OK != dialogResult)
            {
                return; // *** return ***
            }
            try
            {
                using (MMongo mMongo = new MMongo(mTreeNode.Connection).Open())
                {
                    // The new function is stored as a document whose "_id" is its name and whose
                    // "value" is BsonJavaScript built from the DefaultStoredFunctionCode resource.
                    BsonDocument bsonDocument = new BsonDocument();
                    bsonDocument["_id"] = functionName;
                    bsonDocument["value"] = BsonJavaScript.Create(RenmeTo.Properties.Resources.DefaultStoredFunctionCode);
                    mMongo.Collections.Insert(mTreeNode.Database, "system.js", bsonDocument);
                }
                if (!mTreeNode.IsExpanded) mTreeNode.Expand();
                MTreeNode matchingChild = mTreeNode.GetMatchingChild(MongoTreeItem.FolderJavaScript, null);
                // Uses the same rule as for collections: add the node by hand to a folder that is
                // loaded but closed, or reload or expand the folder otherwise, and then select the
                // new node.
                if (!matchingChild.IsExpanded && !matchingChild.HasPlaceholder())
                {
                    MTreeNode newnode = new MTreeNode(mTreeNode.Connection, functionName, MongoTreeItem.JavaScript, mTreeNode.Database, "system.js");
                    matchingChild.Nodes.Add(newnode);
                }
                else
                {
                    if (!matchingChild.HasPlaceholder())
                    {
                        matchingChild.Nodes.Clear();
                        MTreeNode mTreeNode2 = matchingChild.AddPlaceholder();
                        matchingChild.Collapse();
                        matchingChild.Expand();
                    }
                    else
                        matchingChild.Expand();
                }
                MTreeNode matchingChild2 = matchingChild.GetMatchingChild(MongoTreeItem.JavaScript, functionName);
                this.tree.SelectedNode = matchingChild2;
                matchingChild2.EnsureVisible();
            }
            catch (Exception ex)
            {
                new WinMessage("While creating a stored JavaScript function", ex).ShowDialog(this);
            }
        }
        private void dbProfiling_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            // The profiling dialog works on the node's Database value and is disposed once it
            // closes.
            WinProfiling winProfiling = new WinProfiling();
            winProfiling.Connection = mTreeNode.Connection;
            winProfiling.Database = mTreeNode.Database;
            DialogResult result = winProfiling.ShowDialog(this);
            winProfiling.Dispose();
        }
        private void dbCopyCollections_Click(object sender, EventArgs e)
        {
            // Every root node's connection is offered as a copy target, in tree order, and the
            // selected node's server and database are the source. No collection name is passed
            // here, while collectionCopyToServer_Click passes one.
            List<MConnection> servers = new List<MConnection>();
            foreach (TreeNode treeNode in this.tree.Nodes)
            {
                servers.Add((treeNode as MTreeNode).Connection);
            }
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            WinCopy winCopy = new WinCopy(servers.ToArray());
            winCopy.Connection = mTreeNode.Connection;
            winCopy.Database = mTreeNode.Database;
            DialogResult dialogResult = winCopy.ShowDialog(this);
            winCopy.Dispose();
        }
        private void statsCollection_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            WinInfo.Instance.LoadDetails(mTreeNode.Connection, mTreeNode.Database, mTreeNode.Type, mTreeNode.Text, mTreeNode.ParentName, "Statistics");
            WinInfo.Instance.BringToFront();
        }
        private void colView_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.Collection_View, null);
        }
        private void collectionFindAll_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.Collection_Find, null);
        }
        private void collectionFind2_Click(object sender, EventArgs e)
        {
            MTreeNode targetNode = tree.SelectedNode as MTreeNode;
			if (TreeNodeCommand != null) TreeNodeCommand(targetNode, Commands.Collection_Find2, null);
        }
        private void collectionUpdate_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.Collection_Update, null);
        }
        private void collectionDuplicate_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            // On OK, a sibling Collection node named from DupName.Text is added under the same
            // folder, copying the source's parent name and adding a placeholder, and it is
            // selected. The list is not reloaded from the server.
            WinDuplicate winDuplicate = new WinDuplicate();
            winDuplicate.Connection = mTreeNode.Connection;
            winDuplicate.Database = mTreeNode.Database;
            winDuplicate.Collection = mTreeNode.Text;
            if (winDuplicate.ShowDialog(this) == DialogResult.OK)
            {
                MTreeNode mTreeNode2 = new MTreeNode(mTreeNode.Connection, winDuplicate.DupName.Text, MongoTreeItem.Collection, mTreeNode.Database, mTreeNode.ParentName).AddPlaceholder();
                int newnode = mTreeNode.Parent.Nodes.Add(mTreeNode2);
                this.tree.SelectedNode = mTreeNode2;
            }
            winDuplicate.Dispose();
        }
        private void collectionCopyToServer_Click(object sender, EventArgs e)
        {
            // Gathers the root connections as targets in the same way as dbCopyCollections_Click,
            // and also passes the collection name.
            List<MConnection> servers = new List<MConnection>();
            foreach (TreeNode treeNode in this.tree.Nodes)
            {
                servers.Add((treeNode as MTreeNode).Connection);
            }
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            WinCopy winCopy = new WinCopy(servers.ToArray(), mTreeNode.Text);
            winCopy.Connection = mTreeNode.Connection;
            winCopy.Database = mTreeNode.Database;
            winCopy.ShowDialog(this);
            winCopy.Dispose();
        }
        private void collectionRemove_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.Collection_Remove, null);
        }
        private void collectionGroup_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.Collection_Group, null);
        }
        private void collectionMapReduce_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.Collection_MapReduce, null);
        }
        private void collectionAggregate_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.Collection_Aggregate, null);
        }
        private void collectionAddIndex_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            // The Indexes folder is not reloaded here; an F5 on it shows the new index.
            WinIndexNew winIndexNew = new WinIndexNew(mTreeNode.Connection, mTreeNode.Database, mTreeNode.Text);
            if (winIndexNew.ShowDialog(this) == DialogResult.OK)
            {
                string indexName = winIndexNew.IndexName;
            }
        }
        private void collectionRemoveAll_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            try
            {
                WinDelete winDelete = new WinDelete();
                winDelete.Connection = mTreeNode.Connection;
                winDelete.Database = mTreeNode.Database;
                winDelete.Collection = mTreeNode.Text;
                // An empty BsonDocument is an empty MongoDB filter, which matches every document
                // in the collection. The WinDelete dialog carries out the removal.
                winDelete.BsonQuery = new BsonDocument();
                DialogResult dialogResult = winDelete.ShowDialog(this);
            }
            catch (Exception ex)
            {
                DialogResult dialogResult2 = new WinMessage("While attempting to remove records", ex).ShowDialog(this);
            }
        }
        /// <summary>
        /// Uses the same confirm, drop, raise, then remove order as dbDelete_Click, with the node's
        /// Text as the collection name.
        /// </summary>
        private void collectionDrop_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            string text = "Are you sure you want to proceed?";
            if (DialogResult.Yes != KryptonMessageBox.Show(this, "If you delete this collection (except for _id), all records in it will also be irrevocably removed from the server and become irretrievable.\n\nAny references to this table will be invalidated, including links by indices, database refs, etc.\n\nDrop collection " +
                mTreeNode.Text + "?\n\n" + text, "Drop Collection", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2))
            {
                return;
            }
            try
            {
                using (MMongo mMongo = new MMongo(mTreeNode.Connection).Open())
                {
                    mMongo.Collections.Drop(mTreeNode.Database, mTreeNode.Text);
                }
                if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.Collection_Drop, null);
                mTreeNode.Parent.Nodes.Remove(mTreeNode);
            }
            catch (Exception ex)
            {
                new WinMessage(ex).ShowDialog(this);
            }
        }
        private void collectionInsertDoc_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            // The dialog is built with the node's connection, database and collection name.
            DialogResult result = new WinInsertDoc(mTreeNode.Connection, mTreeNode.Database, mTreeNode.Text).ShowDialog(this);
        }
        private void collectionCompact_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            try
            {
                WinCompact winCompact = new WinCompact();
                winCompact.Connection = mTreeNode.Connection;
                winCompact.Database = mTreeNode.Database;
                winCompact.Collection = mTreeNode.Text;
                DialogResult dialogResult = winCompact.ShowDialog(this);
            }
            catch (Exception ex)
            {
                DialogResult dialogResult2 = new WinMessage("While attempting to compact collection", ex).ShowDialog(this);
            }
        }
        private void serverOverview_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.Server_Overview, null);
        }
        private void serverConsole_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.Server_Console, null);
        }
        /// <summary>
        /// After confirmation, Server_Disconnect is raised first, while the node still exists. An
        /// SSH tunnel, if the connection uses one, is then handed to TunnelPool to dismantle. The
        /// node is removed from the tree's root list, and TreeNodeSelected is raised with null args
        /// because the selection is gone. kDisconnect_Click also runs this.
        /// </summary>
        private void serverDisconnect_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            string text = "Are you sure you want to proceed?";
            if (DialogResult.Yes != KryptonMessageBox.Show(this, "All collections, indexes, connections and uncommitted queries will be irrecoverable after closing this connection.\n\nYou cannot get them back!\n\nDisconnect " + mTreeNode.Connection.Name + "?\n\n" + text, "Disconnect server", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2))
            {
                return;
            }
            try
            {
                if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.Server_Disconnect, null);
                if (mTreeNode.Connection.SshUseTunnel)
                {
                    TunnelPool.RequestDismantle(mTreeNode.Connection);
                }
                this.tree.Nodes.Remove(mTreeNode);
                if (this.TreeNodeSelected != null) this.TreeNodeSelected(this, null);
            }
            catch (Exception ex)
            {
                new WinMessage(ex).ShowDialog(this);
            }
        }
        private void statusServer_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            // Server nodes have no database or parent name, so null is passed as the parent name.
            WinInfo.Instance.LoadDetails(mTreeNode.Connection, mTreeNode.Database, mTreeNode.Type, mTreeNode.Text, null, "Statistics");
            WinInfo.Instance.BringToFront();
        }
        /// <summary>
        /// Uses the same fetch-validate-create flow as dbAddCollection_Click, checking against the
        /// server's database names.
        /// </summary>
        private void serverAddDB_Click(object sender, EventArgs e)
        {
            MTreeNode parent = this.tree.SelectedNode as MTreeNode;
            MMongo server = new MMongo(parent.Connection);
            string[] existing = new string[0];
            try
            {
                using (MMongo m = server.Open())
                {
                    existing = server.Databases.Get();
                }
            }
            catch (Exception ex)
            {
                new WinMessage("", ex).ShowDialog(this);
                return;
            }
            WinInput2 winInput = new WinInput2("Create Database", "Please enter a valid Database name", null);
            string dbName = null;
            string text = null;
            DialogResult dialogResult;
            while (DialogResult.OK == (dialogResult = winInput.ShowDialog(this)))
            {
                dbName = winInput.UserInputTrimmed;
                if (server.Databases.IsValidNew(winInput.UserInputTrimmed, existing, out text))
                {
                    break;
                }
                KryptonMessageBox.Show(this, text, "New Database");
            }
            winInput.Dispose();
            if (DialogResult.OK != dialogResult)
            {
                return;
            }
            try
            {
                using (server.Open())
                {
					server.Databases.Create(dbName);
                }
                MTreeNode newnode = new MTreeNode(parent.Connection, dbName, MongoTreeItem.Database, dbName, parent.Text).AddPlaceholder();
                // A server node that still holds its placeholder gets no node added by hand; its
                // first expand lists the new database anyway.
                if (!parent.HasPlaceholder())
                {
                    int key = parent.Nodes.Add(newnode);
                }
            }
            catch (Exception ex)
            {
                new WinMessage("While creating a database", ex).ShowDialog(this);
            }
        }
        private void indexDrop_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            // Mirrors the disabled menu item, so a call reached without the menu still refuses the
            // "_id_" index.
            if (mTreeNode.Text == "_id_")
            {
                MessageBox.Show("The _id_ index is always present and cannot be removed.");
                return;
            }
            if (DialogResult.Yes != KryptonMessageBox.Show(this, "Are you sure you want to drop index '" + mTreeNode.Text + "?\n\n", "Drop Index", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2))
            {
                return;
            }
            try
            {
                using (MMongo mMongo = new MMongo(mTreeNode.Connection).Open())
                {
                    // The collection name comes from the grandparent, because the tree runs index,
                    // then the Indexes folder, then the collection.
                    CommandResult commandResult = mMongo.Indexes.Drop(mTreeNode.Database, mTreeNode.Parent.Parent.Text, mTreeNode.Text);
                }
                mTreeNode.Remove();
            }
            catch (Exception ex)
            {
                DialogResult dialogResult = new WinMessage("While trying to drop index", ex).ShowDialog(this);
            }
        }
        private void indexProperties_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            // Uses the same grandparent lookup to pass the collection name as the parent name.
            WinInfo.Instance.LoadDetails(mTreeNode.Connection, mTreeNode.Database, mTreeNode.Type, mTreeNode.Text, mTreeNode.Parent.Parent.Text, "Index details");
            WinInfo.Instance.BringToFront();
        }
        private void jsEdit_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.JavaScript_Edit, null);
        }
        /// <summary>
        /// After confirmation, the script is deleted on the server, JavaScript_Drop is raised, and
        /// the node is removed. That order matches the other drop handlers.
        /// </summary>
        private void jsDrop_Click(object sender, EventArgs e)
        {
            MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
            string text = "Are you sure you want to proceed?";
            if (DialogResult.Yes != KryptonMessageBox.Show(this, "Are you sure you want to drop function '" + mTreeNode.Text + "?\n\n" + text, "Drop JavaScript Function", MessageBoxButtons.YesNo, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button2))
            {
                return;
            }
            try
            {
                using (MMongo mMongo = new MMongo(mTreeNode.Connection).Open())
                {
                    mMongo.Script.Delete(mTreeNode.Database, mTreeNode.Text);
                }
                if (this.TreeNodeCommand != null) this.TreeNodeCommand(mTreeNode, Commands.JavaScript_Drop, null);
                mTreeNode.Parent.Nodes.Remove(mTreeNode);
            }
            catch (Exception ex)
            {
                new WinMessage(ex).ShowDialog(this);
            }
        }
        /// <summary>
        /// Runs on a pool thread once a second. If anything is queued, BuildPendingTooltips starts
        /// through the delegate's BeginInvoke on another pool thread, and this tick returns at
        /// once.
        /// </summary>
        private void timer1_Tick(object sender, System.Timers.ElapsedEventArgs e)
        {
			if (this._addTooltip.Count > 0)
			{
				new MethodInvoker(this.BuildPendingTooltips).BeginInvoke(null, null);
			}
        }
        /// <summary>
        /// Stops the timer so that ticks cannot start overlapping drains while this one runs. Each
        /// node is removed from the queue under the lock before its slow stats call. The loop ends
        /// when the queue is empty or the error count passes 3. Example: at 3 errors, one more
        /// failure makes 4, the loop exits, and the outer check keeps later runs from touching the
        /// queue. The timer then restarts.
        /// </summary>
        private void BuildPendingTooltips()
        {
            this._timer.Stop();
			if(this._tooltipErrors <= 3)
            while (this._addTooltip.Count > 0 && this._tooltipErrors <= 3)
            {
                MTreeNode node = this._addTooltip[0];
                lock (this.tree) this._addTooltip.Remove(node);
                this.AttachTooltip(node);
            }

            this._timer.Start();
        }
        /// <summary>
        /// Only Collection nodes get a tooltip, and each lookup opens its own connection. The text
        /// is "Collection: " plus the stats "ns" value, a line break, then "Space: " plus the
        /// "storageSize" value shown through IO.DisplayBytes. Any exception, including one from
        /// long.Parse, only adds to the error count and leaves the node without a tooltip.
        /// </summary>
        private void AttachTooltip(MTreeNode node)
        {
            MongoTreeItem type = node.Type;
            if (type != MongoTreeItem.Collection)
            {
                return;
            }
            try
            {
				using (MMongo mMongo = new MMongo(node.Connection).Open())
                {
					BsonDocument stats = mMongo.Collections.Stats(node.Database, node.Text);
					node.ToolTipText = string.Format("Collection: {0}" + "{2}" + "Space: {1}", ((BsonValue)stats["ns"]).ToString(),
						IO.DisplayBytes(long.Parse(((BsonValue)stats["storageSize"]).ToString())), System.Environment.NewLine);
                }
            }
            catch (Exception)
            {
                this._tooltipErrors += 1;
            }
        }
        /// <summary>
        /// For the listed types, clears the children, puts the placeholder back and calls
        /// tree_BeforeExpand directly, so the node reloads without a collapse and expand.
        /// JavaScript, GridNS and FolderUsers nodes are left as they are. An Index node ends up
        /// with no children, because ExpandMe adds none for it.
        /// </summary>
        public void RefreshTreeNode()
        {
            if (this.tree.SelectedNode != null)
            {
                MTreeNode mTreeNode = this.tree.SelectedNode as MTreeNode;
                switch (mTreeNode.Type)
                {
                    case MongoTreeItem.Server:
                    case MongoTreeItem.Database:
                    case MongoTreeItem.FolderCollections:
                    case MongoTreeItem.FolderJavaScript:
                    case MongoTreeItem.FolderIndexes:
                    case MongoTreeItem.FolderGridFS:
                    case MongoTreeItem.Collection:
                    case MongoTreeItem.Index:
                        mTreeNode.Nodes.Clear();
                        mTreeNode.AddPlaceholder();
                        this.tree_BeforeExpand(null, new TreeViewCancelEventArgs(mTreeNode, false, TreeViewAction.Expand));
                        break;
                }
            }
        }
        /// <summary>
        /// Counts the root nodes, one per connected server. kConnect_Click compares it with the
        /// licence limit.
        /// </summary>
        public int NumServers
        {
            get { return this.tree.Nodes.Count; }
        }
        /// <summary>
        /// Returns null when parent is null; otherwise returns the result of the parent's
        /// GetMatchingChild called with true as its third argument.
        /// </summary>
        public MTreeNode SearchNode(MTreeNode parent, MongoTreeItem item, string text)
        {
            MTreeNode matchingChild = null;
            if (parent != null)
            {
                this.tree.SuspendLayout();
                matchingChild = parent.GetMatchingChild(item, text, true);
                this.tree.ResumeLayout();
            }
            return matchingChild;
        }
        /// <summary>
        /// Matches root nodes by the connection's Equals and returns null when none matches.
        /// </summary>
        public MTreeNode SearchNode(MConnection conn)
        {
            foreach (TreeNode treeNode in this.tree.Nodes)
            {
                MTreeNode mTreeNode = treeNode as MTreeNode;
                if (mTreeNode.Connection.Equals(conn))
                {
                    return mTreeNode;
                }
            }
            return null;
        }
        /// <summary>
        /// Selects the node and then runs the same dispatch as a mouse double-click.
        /// </summary>
        public void DoubleClickMe(MTreeNode node)
        {
            this.SelectedNode = node;
            this.tree_DoubleClick(null, null);
        }
        public void RaiseCommand(MTreeNode node, Commands cmd, object[] args)
        {
			if (this.TreeNodeCommand != null) this.TreeNodeCommand(node, cmd, args);
        }
        /// <summary>
        /// Connections are added in the order the dialog returns them while NumServers stays below
        /// the licence limit. The first one over the limit shows the upgrade prompt with that
        /// limit, and the loop stops, skipping the rest. Example: with limit 2, one root shown and
        /// three new connections picked, the first is added (1 &lt; 2) and the second triggers the
        /// prompt.
        /// </summary>
        public void kConnect_Click(object sender, EventArgs e)
        {
            WinConnections winConnections = new WinConnections(SelectMode.Multiple);
            if (winConnections.ShowDialog(this) == DialogResult.OK)
            {
                foreach (MConnection conn in winConnections.Connections)
                {
                    if (this.NumServers < (int)MLicense.GetLimit(Limitation.Num_server_connections))
                    {
                        this.Connection = conn;
                    }
                    else
                    {
                        WinPleasePay winPleasePay = new WinPleasePay(WinPleasePay.RightsToRestrict.NumberOfServersInExplorer);
                        winPleasePay.Message += string.Format("\n\nNumber of allowed servers per session: {0}", MLicense.GetLimit(Limitation.Num_server_connections));
                        DialogResult dialogResult = winPleasePay.ShowDialog(this);
                        winPleasePay.Dispose();
                        break;
                    }
                }
            }
            winConnections.Dispose();
        }
        public void kRefresh_Click(object sender, EventArgs e)
        {
            this.RefreshTreeNode();
        }
        private void kDisconnect_Click(object sender, EventArgs e)
        {
            // Acts on the selected node, just as the context menu item does.
            this.serverDisconnect_Click(null, null);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Builds the designer layout. The image list holds nine keyed icons at indexes 0 to 8.
        /// Five context menus and the toolbar are created, and the tree and menu events are wired,
        /// with the collection "Drop" item going to collectionDrop_Click. The tree is added first,
        /// then panel1, then barIcons, and docking lays out the last-added first. So the toolbar
        /// takes the top, the 3-pixel panel sits under it, and the Fill-docked tree takes the rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComNavTree));
            this.tree = new System.Windows.Forms.TreeView();
            this.icons = new System.Windows.Forms.ImageList(this.components);
            this.ctxCollection = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.colView = new System.Windows.Forms.ToolStripMenuItem();
            this.collectionFindAll = new System.Windows.Forms.ToolStripMenuItem();
            this.collectionFind2 = new System.Windows.Forms.ToolStripMenuItem();
            this.collectionUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.collectionRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.collectionGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.collectionMapReduce = new System.Windows.Forms.ToolStripMenuItem();
            this.collectionAggregateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.collectionInsertDoc = new System.Windows.Forms.ToolStripMenuItem();
            this.collectionAddIndex = new System.Windows.Forms.ToolStripMenuItem();
            this.collectionCompact = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.collectionDuplicate = new System.Windows.Forms.ToolStripMenuItem();
            this.collectionCopyToServer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.collectionRemoveAll = new System.Windows.Forms.ToolStripMenuItem();
            this.collectionDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.statsCollection = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxServer = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.serverOverview = new System.Windows.Forms.ToolStripMenuItem();
            this.serverConsole = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.serverAddDB = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.serverRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.serverDisconnect = new System.Windows.Forms.ToolStripMenuItem();
            this.statusServer = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxDatabase = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.dbOverview = new System.Windows.Forms.ToolStripMenuItem();
            this.dbProfiling = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.dbAddCollection = new System.Windows.Forms.ToolStripMenuItem();
            this.dbAddStoredJS = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
            this.dbImport = new System.Windows.Forms.ToolStripMenuItem();
            this.dbImportMySQL = new System.Windows.Forms.ToolStripMenuItem();
            this.dbImportSQLServer = new System.Windows.Forms.ToolStripMenuItem();
            this.dbImportPostgre = new System.Windows.Forms.ToolStripMenuItem();
            this.dbImportPostgre2 = new System.Windows.Forms.ToolStripMenuItem();
            this.dbCopyCollections = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
            this.dbRefresh = new System.Windows.Forms.ToolStripMenuItem();
            this.dbDelete = new System.Windows.Forms.ToolStripMenuItem();
            this.statsDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxIndex = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.indexDrop = new System.Windows.Forms.ToolStripMenuItem();
            this.indexProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxJS = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.jsEdit = new System.Windows.Forms.ToolStripMenuItem();
            this.jsDrop = new System.Windows.Forms.ToolStripMenuItem();
            this.barIcons = new System.Windows.Forms.ToolStrip();
            this.kConnect = new System.Windows.Forms.ToolStripButton();
            this.kDisconnect = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.kRefresh = new System.Windows.Forms.ToolStripButton();
            this.panel1 = new System.Windows.Forms.Panel();
            this.ctxCollection.SuspendLayout();
            this.ctxServer.SuspendLayout();
            this.ctxDatabase.SuspendLayout();
            this.ctxIndex.SuspendLayout();
            this.ctxJS.SuspendLayout();
            this.barIcons.SuspendLayout();
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.tree.ImageIndex = 0;
            this.tree.ImageList = this.icons;
            this.tree.Location = new System.Drawing.Point(0, 28);
            this.tree.Name = "tree";
            this.tree.SelectedImageIndex = 0;
            this.tree.ShowNodeToolTips = true;
            this.tree.Size = new System.Drawing.Size(250, 400);
            this.tree.TabIndex = 0;
            this.tree.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.tree_BeforeExpand);
            this.tree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.tree_AfterSelect);
            this.tree.DoubleClick += new System.EventHandler(this.tree_DoubleClick);
            this.tree.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tree_KeyDown);
            this.tree.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tree_MouseDown);
            // 
            // icons
            // 
            this.icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("icons.ImageStream")));
            this.icons.TransparentColor = System.Drawing.Color.Transparent;
            this.icons.Images.SetKeyName(0, "server.png");
            this.icons.Images.SetKeyName(1, "database.png");
            this.icons.Images.SetKeyName(2, "folder.png");
            this.icons.Images.SetKeyName(3, "collection.png");
            this.icons.Images.SetKeyName(4, "javascript.png");
            this.icons.Images.SetKeyName(5, "index.png");
            this.icons.Images.SetKeyName(6, "gridfs.png");
            this.icons.Images.SetKeyName(7, "users.png");
            this.icons.Images.SetKeyName(8, "namespace.png");
            // 
            // ctxCollection
            // 
            this.ctxCollection.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ctxCollection.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.colView,
            this.collectionFindAll,
            this.collectionFind2,
            this.collectionUpdate,
            this.collectionRemove,
            this.collectionGroup,
            this.collectionMapReduce,
            this.collectionAggregateToolStripMenuItem,
            this.toolStripMenuItem4,
            this.collectionInsertDoc,
            this.collectionAddIndex,
            this.collectionCompact,
            this.toolStripMenuItem1,
            this.collectionDuplicate,
            this.collectionCopyToServer,
            this.toolStripMenuItem5,
            this.collectionRemoveAll,
            this.collectionDelete,
            this.statsCollection});
            this.ctxCollection.Name = "ctxCollection";
            this.ctxCollection.Size = new System.Drawing.Size(221, 374);
            // 
            // colView
            // 
            this.colView.Image = ((System.Drawing.Image)(resources.GetObject("colView.Image")));
            this.colView.Name = "colView";
            this.colView.Size = new System.Drawing.Size(220, 22);
            this.colView.Text = "View";
            this.colView.Click += new System.EventHandler(this.colView_Click);
            // 
            // collectionFindAll
            // 
            this.collectionFindAll.Image = ((System.Drawing.Image)(resources.GetObject("collectionFindAll.Image")));
            this.collectionFindAll.Name = "collectionFindAll";
            this.collectionFindAll.Size = new System.Drawing.Size(220, 22);
            this.collectionFindAll.Text = "Find";
            this.collectionFindAll.Click += new System.EventHandler(this.collectionFindAll_Click);
            // 
            // collectionFind2
            // 
            this.collectionFind2.Image = ((System.Drawing.Image)(resources.GetObject("collectionFind2.Image")));
            this.collectionFind2.Name = "collectionFind2";
            this.collectionFind2.Size = new System.Drawing.Size(220, 22);
            this.collectionFind2.Text = "Find (Utility)";
            this.collectionFind2.Click += new System.EventHandler(this.collectionFind2_Click);
            // 
            // collectionUpdate
            // 
            this.collectionUpdate.Image = ((System.Drawing.Image)(resources.GetObject("collectionUpdate.Image")));
            this.collectionUpdate.Name = "collectionUpdate";
            this.collectionUpdate.Size = new System.Drawing.Size(220, 22);
            this.collectionUpdate.Text = "Update";
            this.collectionUpdate.Click += new System.EventHandler(this.collectionUpdate_Click);
            // 
            // collectionRemove
            // 
            this.collectionRemove.Image = ((System.Drawing.Image)(resources.GetObject("collectionRemove.Image")));
            this.collectionRemove.Name = "collectionRemove";
            this.collectionRemove.Size = new System.Drawing.Size(220, 22);
            this.collectionRemove.Text = "Remove";
            this.collectionRemove.Click += new System.EventHandler(this.collectionRemove_Click);
            // 
            // collectionGroup
            // 
            this.collectionGroup.Image = ((System.Drawing.Image)(resources.GetObject("collectionGroup.Image")));
            this.collectionGroup.Name = "collectionGroup";
            this.collectionGroup.Size = new System.Drawing.Size(220, 22);
            this.collectionGroup.Text = "Group By";
            this.collectionGroup.Click += new System.EventHandler(this.collectionGroup_Click);
            // 
            // collectionMapReduce
            // 
            this.collectionMapReduce.Image = ((System.Drawing.Image)(resources.GetObject("collectionMapReduce.Image")));
            this.collectionMapReduce.Name = "collectionMapReduce";
            this.collectionMapReduce.Size = new System.Drawing.Size(220, 22);
            this.collectionMapReduce.Text = "Map Reduce";
            this.collectionMapReduce.Click += new System.EventHandler(this.collectionMapReduce_Click);
            // 
            // collectionAggregateToolStripMenuItem
            // 
            this.collectionAggregateToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("collectionAggregateToolStripMenuItem.Image")));
            this.collectionAggregateToolStripMenuItem.Name = "collectionAggregateToolStripMenuItem";
            this.collectionAggregateToolStripMenuItem.Size = new System.Drawing.Size(220, 22);
            this.collectionAggregateToolStripMenuItem.Text = "Aggregation";
            this.collectionAggregateToolStripMenuItem.Click += new System.EventHandler(this.collectionAggregate_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(217, 6);
            // 
            // collectionInsertDoc
            // 
            this.collectionInsertDoc.Name = "collectionInsertDoc";
            this.collectionInsertDoc.Size = new System.Drawing.Size(220, 22);
            this.collectionInsertDoc.Text = "Insert Document...";
            this.collectionInsertDoc.Click += new System.EventHandler(this.collectionInsertDoc_Click);
            // 
            // collectionAddIndex
            // 
            this.collectionAddIndex.Image = ((System.Drawing.Image)(resources.GetObject("collectionAddIndex.Image")));
            this.collectionAddIndex.Name = "collectionAddIndex";
            this.collectionAddIndex.Size = new System.Drawing.Size(220, 22);
            this.collectionAddIndex.Text = "Add Index...";
            this.collectionAddIndex.Click += new System.EventHandler(this.collectionAddIndex_Click);
            // 
            // collectionCompact
            // 
            this.collectionCompact.Image = ((System.Drawing.Image)(resources.GetObject("collectionCompact.Image")));
            this.collectionCompact.Name = "collectionCompact";
            this.collectionCompact.Size = new System.Drawing.Size(220, 22);
            this.collectionCompact.Text = "Compact";
            this.collectionCompact.Click += new System.EventHandler(this.collectionCompact_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(217, 6);
            // 
            // collectionDuplicate
            // 
            this.collectionDuplicate.Name = "collectionDuplicate";
            this.collectionDuplicate.Size = new System.Drawing.Size(220, 22);
            this.collectionDuplicate.Text = "Duplicate Collection...";
            this.collectionDuplicate.Click += new System.EventHandler(this.collectionDuplicate_Click);
            // 
            // collectionCopyToServer
            // 
            this.collectionCopyToServer.Name = "collectionCopyToServer";
            this.collectionCopyToServer.Size = new System.Drawing.Size(220, 22);
            this.collectionCopyToServer.Text = "Copy Collection to Server...";
            this.collectionCopyToServer.Click += new System.EventHandler(this.collectionCopyToServer_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(217, 6);
            // 
            // collectionRemoveAll
            // 
            this.collectionRemoveAll.Image = ((System.Drawing.Image)(resources.GetObject("collectionRemoveAll.Image")));
            this.collectionRemoveAll.Name = "collectionRemoveAll";
            this.collectionRemoveAll.Size = new System.Drawing.Size(220, 22);
            this.collectionRemoveAll.Text = "Remove All Documents";
            this.collectionRemoveAll.Click += new System.EventHandler(this.collectionRemoveAll_Click);
            // 
            // collectionDelete
            // 
            this.collectionDelete.Image = ((System.Drawing.Image)(resources.GetObject("collectionDelete.Image")));
            this.collectionDelete.Name = "collectionDelete";
            this.collectionDelete.Size = new System.Drawing.Size(220, 22);
            this.collectionDelete.Text = "Drop";
            this.collectionDelete.Click += new System.EventHandler(this.collectionDrop_Click);
            // 
            // statsCollection
            // 
            this.statsCollection.Name = "statsCollection";
            this.statsCollection.Size = new System.Drawing.Size(220, 22);
            this.statsCollection.Text = "Properties";
            this.statsCollection.Click += new System.EventHandler(this.statsCollection_Click);
            // 
            // ctxServer
            // 
            this.ctxServer.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ctxServer.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.serverOverview,
            this.serverConsole,
            this.toolStripMenuItem2,
            this.serverAddDB,
            this.toolStripMenuItem3,
            this.serverRefresh,
            this.serverDisconnect,
            this.statusServer});
            this.ctxServer.Name = "ctxServer";
            this.ctxServer.Size = new System.Drawing.Size(171, 148);
            // 
            // serverOverview
            // 
            this.serverOverview.Name = "serverOverview";
            this.serverOverview.Size = new System.Drawing.Size(170, 22);
            this.serverOverview.Text = "Overview";
            this.serverOverview.Click += new System.EventHandler(this.serverOverview_Click);
            // 
            // serverConsole
            // 
            this.serverConsole.Image = ((System.Drawing.Image)(resources.GetObject("serverConsole.Image")));
            this.serverConsole.Name = "serverConsole";
            this.serverConsole.Size = new System.Drawing.Size(170, 22);
            this.serverConsole.Text = "Console";
            this.serverConsole.Visible = false;
            this.serverConsole.Click += new System.EventHandler(this.serverConsole_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(167, 6);
            // 
            // serverAddDB
            // 
            this.serverAddDB.Image = ((System.Drawing.Image)(resources.GetObject("serverAddDB.Image")));
            this.serverAddDB.Name = "serverAddDB";
            this.serverAddDB.Size = new System.Drawing.Size(170, 22);
            this.serverAddDB.Text = "Add Database...";
            this.serverAddDB.Click += new System.EventHandler(this.serverAddDB_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(167, 6);
            // 
            // serverRefresh
            // 
            this.serverRefresh.Name = "serverRefresh";
            this.serverRefresh.Size = new System.Drawing.Size(170, 22);
            this.serverRefresh.Text = "Refresh";
            this.serverRefresh.Visible = false;
            // 
            // serverDisconnect
            // 
            this.serverDisconnect.Image = ((System.Drawing.Image)(resources.GetObject("serverDisconnect.Image")));
            this.serverDisconnect.Name = "serverDisconnect";
            this.serverDisconnect.Size = new System.Drawing.Size(170, 22);
            this.serverDisconnect.Text = "Disconnect";
            this.serverDisconnect.Click += new System.EventHandler(this.serverDisconnect_Click);
            // 
            // statusServer
            // 
            this.statusServer.Name = "statusServer";
            this.statusServer.Size = new System.Drawing.Size(170, 22);
            this.statusServer.Text = "Server Status";
            this.statusServer.Click += new System.EventHandler(this.statusServer_Click);
            // 
            // ctxDatabase
            // 
            this.ctxDatabase.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ctxDatabase.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dbOverview,
            this.dbProfiling,
            this.toolStripMenuItem6,
            this.dbAddCollection,
            this.dbAddStoredJS,
            this.toolStripMenuItem7,
            this.dbImport,
            this.dbCopyCollections,
            this.toolStripMenuItem8,
            this.dbRefresh,
            this.dbDelete,
            this.statsDatabase});
            this.ctxDatabase.Name = "ctxDatabase";
            this.ctxDatabase.Size = new System.Drawing.Size(211, 220);
            // 
            // dbOverview
            // 
            this.dbOverview.Image = ((System.Drawing.Image)(resources.GetObject("dbOverview.Image")));
            this.dbOverview.Name = "dbOverview";
            this.dbOverview.Size = new System.Drawing.Size(210, 22);
            this.dbOverview.Text = "Overview";
            this.dbOverview.Click += new System.EventHandler(this.dbOverview_Click);
            // 
            // dbProfiling
            // 
            this.dbProfiling.Name = "dbProfiling";
            this.dbProfiling.Size = new System.Drawing.Size(210, 22);
            this.dbProfiling.Text = "Profiling...";
            this.dbProfiling.Click += new System.EventHandler(this.dbProfiling_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(207, 6);
            // 
            // dbAddCollection
            // 
            this.dbAddCollection.Name = "dbAddCollection";
            this.dbAddCollection.Size = new System.Drawing.Size(210, 22);
            this.dbAddCollection.Text = "Add Collection...";
            this.dbAddCollection.Click += new System.EventHandler(this.dbAddCollection_Click);
            // 
            // dbAddStoredJS
            // 
            this.dbAddStoredJS.Name = "dbAddStoredJS";
            this.dbAddStoredJS.Size = new System.Drawing.Size(210, 22);
            this.dbAddStoredJS.Text = "Add Stored JavaScript...";
            this.dbAddStoredJS.Click += new System.EventHandler(this.dbAddStoredJS_Click);
            // 
            // toolStripMenuItem7
            // 
            this.toolStripMenuItem7.Name = "toolStripMenuItem7";
            this.toolStripMenuItem7.Size = new System.Drawing.Size(207, 6);
            // 
            // dbImport
            // 
            this.dbImport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.dbImportMySQL,
            this.dbImportSQLServer,
            this.dbImportPostgre,
            this.dbImportPostgre2});
            this.dbImport.Name = "dbImport";
            this.dbImport.Size = new System.Drawing.Size(210, 22);
            this.dbImport.Text = "Import from";
            // 
            // dbImportMySQL
            // 
            this.dbImportMySQL.Name = "dbImportMySQL";
            this.dbImportMySQL.Size = new System.Drawing.Size(220, 22);
            this.dbImportMySQL.Text = "MySQL...";
            this.dbImportMySQL.Click += new System.EventHandler(this.dbImportMySQL_Click);
            // 
            // dbImportSQLServer
            // 
            this.dbImportSQLServer.Name = "dbImportSQLServer";
            this.dbImportSQLServer.Size = new System.Drawing.Size(220, 22);
            this.dbImportSQLServer.Text = "SQL Server...";
            this.dbImportSQLServer.Click += new System.EventHandler(this.dbImportSQLServer_Click);
            // 
            // dbImportPostgre
            // 
            this.dbImportPostgre.Name = "dbImportPostgre";
            this.dbImportPostgre.Size = new System.Drawing.Size(220, 22);
            this.dbImportPostgre.Text = "PostgreSQL...";
            this.dbImportPostgre.Click += new System.EventHandler(this.dbImportPostgre_Click);
            // 
            // dbImportPostgre2
            // 
            this.dbImportPostgre2.Name = "dbImportPostgre2";
            this.dbImportPostgre2.Size = new System.Drawing.Size(220, 22);
            this.dbImportPostgre2.Text = "PostgreSQL (alternate driver)...";
            this.dbImportPostgre2.Click += new System.EventHandler(this.dbImportPostgre2_Click);
            // 
            // dbCopyCollections
            // 
            this.dbCopyCollections.Name = "dbCopyCollections";
            this.dbCopyCollections.Size = new System.Drawing.Size(210, 22);
            this.dbCopyCollections.Text = "Copy Collections to Server...";
            this.dbCopyCollections.Click += new System.EventHandler(this.dbCopyCollections_Click);
            // 
            // toolStripMenuItem8
            // 
            this.toolStripMenuItem8.Name = "toolStripMenuItem8";
            this.toolStripMenuItem8.Size = new System.Drawing.Size(207, 6);
            // 
            // dbRefresh
            // 
            this.dbRefresh.Name = "dbRefresh";
            this.dbRefresh.Size = new System.Drawing.Size(210, 22);
            this.dbRefresh.Text = "Refresh";
            this.dbRefresh.Visible = false;
            // 
            // dbDelete
            // 
            this.dbDelete.Image = ((System.Drawing.Image)(resources.GetObject("dbDelete.Image")));
            this.dbDelete.Name = "dbDelete";
            this.dbDelete.Size = new System.Drawing.Size(210, 22);
            this.dbDelete.Text = "Drop";
            this.dbDelete.Click += new System.EventHandler(this.dbDelete_Click);
            // 
            // statsDatabase
            // 
            this.statsDatabase.Name = "statsDatabase";
            this.statsDatabase.Size = new System.Drawing.Size(210, 22);
            this.statsDatabase.Text = "Properties";
            this.statsDatabase.Click += new System.EventHandler(this.statsDatabase_Click);
            // 
            // ctxIndex
            // 
            this.ctxIndex.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ctxIndex.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.indexDrop,
            this.indexProperties});
            this.ctxIndex.Name = "ctxIndex";
            this.ctxIndex.Size = new System.Drawing.Size(128, 48);
            // 
            // indexDrop
            // 
            this.indexDrop.Image = ((System.Drawing.Image)(resources.GetObject("indexDrop.Image")));
            this.indexDrop.Name = "indexDrop";
            this.indexDrop.Size = new System.Drawing.Size(127, 22);
            this.indexDrop.Text = "Drop";
            this.indexDrop.Click += new System.EventHandler(this.indexDrop_Click);
            // 
            // indexProperties
            // 
            this.indexProperties.Name = "indexProperties";
            this.indexProperties.Size = new System.Drawing.Size(127, 22);
            this.indexProperties.Text = "Index Details";
            this.indexProperties.Click += new System.EventHandler(this.indexProperties_Click);
            // 
            // ctxJS
            // 
            this.ctxJS.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.ctxJS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.jsEdit,
            this.jsDrop});
            this.ctxJS.Name = "ctxJS";
            this.ctxJS.Size = new System.Drawing.Size(108, 48);
            // 
            // jsEdit
            // 
            this.jsEdit.Image = ((System.Drawing.Image)(resources.GetObject("jsEdit.Image")));
            this.jsEdit.Name = "jsEdit";
            this.jsEdit.Size = new System.Drawing.Size(107, 22);
            this.jsEdit.Text = "Edit";
            this.jsEdit.Click += new System.EventHandler(this.jsEdit_Click);
            // 
            // jsDrop
            // 
            this.jsDrop.Image = ((System.Drawing.Image)(resources.GetObject("jsDrop.Image")));
            this.jsDrop.Name = "jsDrop";
            this.jsDrop.Size = new System.Drawing.Size(107, 22);
            this.jsDrop.Text = "Remove";
            this.jsDrop.Click += new System.EventHandler(this.jsDrop_Click);
            // 
            // barIcons
            // 
            this.barIcons.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.barIcons.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.barIcons.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kConnect,
            this.kDisconnect,
            this.toolStripSeparator1,
            this.kRefresh});
            this.barIcons.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.barIcons.Location = new System.Drawing.Point(0, 0);
            this.barIcons.Name = "barIcons";
            this.barIcons.Padding = new System.Windows.Forms.Padding(2, 1, 1, 1);
            this.barIcons.Size = new System.Drawing.Size(250, 25);
            this.barIcons.TabIndex = 1;
            this.barIcons.Text = "toolStrip1";
            // 
            // kConnect
            // 
            this.kConnect.Image = ((System.Drawing.Image)(resources.GetObject("kConnect.Image")));
            this.kConnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.kConnect.Name = "kConnect";
            this.kConnect.Size = new System.Drawing.Size(72, 20);
            this.kConnect.Text = "Connect";
            this.kConnect.Click += new System.EventHandler(this.kConnect_Click);
            // 
            // kDisconnect
            // 
            this.kDisconnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.kDisconnect.Enabled = false;
            this.kDisconnect.Image = ((System.Drawing.Image)(resources.GetObject("kDisconnect.Image")));
            this.kDisconnect.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.kDisconnect.Name = "kDisconnect";
            this.kDisconnect.Size = new System.Drawing.Size(23, 20);
            this.kDisconnect.Text = "Disconnect server";
            this.kDisconnect.Click += new System.EventHandler(this.kDisconnect_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 23);
            // 
            // kRefresh
            // 
            this.kRefresh.Image = ((System.Drawing.Image)(resources.GetObject("kRefresh.Image")));
            this.kRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.kRefresh.Name = "kRefresh";
            this.kRefresh.Size = new System.Drawing.Size(66, 20);
            this.kRefresh.Text = "Refresh";
            this.kRefresh.Click += new System.EventHandler(this.kRefresh_Click);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Window;
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(250, 3);
            this.panel1.TabIndex = 2;
            // 
            // ComNavTree
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tree);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.barIcons);
            this.Name = "ComNavTree";
            this.Size = new System.Drawing.Size(250, 428);
            this.ctxCollection.ResumeLayout(false);
            this.ctxServer.ResumeLayout(false);
            this.ctxDatabase.ResumeLayout(false);
            this.ctxIndex.ResumeLayout(false);
            this.ctxJS.ResumeLayout(false);
            this.barIcons.ResumeLayout(false);
            this.barIcons.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
