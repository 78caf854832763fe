/*
 * Represents one node in a Windows Forms tree of a MongoDB server, such as the server, a database,
 * a folder, a collection or a user, along with the connection, database name and parent name it
 * belongs to. Setting the node's kind also picks its closed and selected icons. Children can be
 * loaded lazily: a lone placeholder child shows the expand sign until real children replace it. A
 * static table of which kinds can contain which guides the deep child search, which expands
 * placeholder nodes as it goes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace RenmeTo
{
    /// <summary>
    /// MTreeNode derived from System.Windows.Forms.TreeNode.
    /// </summary>
    public class MTreeNode : System.Windows.Forms.TreeNode, IMConnected
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MTreeNode(MConnection conn, string name, MongoTreeItem type, string datbase, string parentName)
        {
            // Type is assigned after Text so that the Type setter can set both icon indices once
            // the node is built; placeholder nodes pass null for the connection, database and
            // parent name.
            Connection = conn;
            Text = name;
            Type = type;
            Database = datbase;
            ParentName = parentName;
        }

        private MongoTreeItem _type;
        /// <summary>
        /// Maps a parent kind to the kinds it can directly hold. It is shared by all nodes and
        /// filled once in the static constructor. Only Server, Database, FolderUsers and
        /// FolderCollections have entries, so a search never goes below any other kind.
        /// </summary>
        private static Dictionary<MongoTreeItem, List<MongoTreeItem>> _expansions;

        static MTreeNode()
        {
            _expansions = new Dictionary<MongoTreeItem, List<MongoTreeItem>>();
            _expansions[MongoTreeItem.Server] = new List<MongoTreeItem>();
            _expansions[MongoTreeItem.Server].AddRange(new MongoTreeItem[] { 
                MongoTreeItem.Database
            });
            _expansions[MongoTreeItem.Database] = new List<MongoTreeItem>();
            _expansions[MongoTreeItem.Database].AddRange(new MongoTreeItem[] {
                MongoTreeItem.FolderUsers,
                MongoTreeItem.FolderCollections,
                MongoTreeItem.JavaScript,
                MongoTreeItem.FolderJavaScript,
                MongoTreeItem.GridNS
            });
            _expansions[MongoTreeItem.FolderUsers] = new List<MongoTreeItem>();
            _expansions[MongoTreeItem.FolderUsers].AddRange(new MongoTreeItem[] {
                MongoTreeItem.User
            });
            _expansions[MongoTreeItem.FolderCollections] = new List<MongoTreeItem>();
            _expansions[MongoTreeItem.FolderCollections].AddRange(new MongoTreeItem[] {
                MongoTreeItem.Collection
            });

        }

        public MConnection Connection { get; set; }
        public MongoTreeItem Type { 
            get
            {
                return _type;
            }
            set
            {
                _type = value;
                // Every kind that has no case of its own, such as User or Placeholder, falls to
                // default and gets the document icons. The four folder kinds besides FolderUsers
                // share one folder icon pair.
                switch (_type)
                {
                    case MongoTreeItem.Server:
                        SelectedImageIndex = MIconsTree.ixSvrOpened;
                        ImageIndex = MIconsTree.ixSvrClosed;
                        break;
                    case MongoTreeItem.Database:
                        SelectedImageIndex = MIconsTree.ixDbOpened;
                        ImageIndex = MIconsTree.ixDbClosed;
                        break;
                    case MongoTreeItem.JavaScript:
                        SelectedImageIndex = MIconsTree.ixJsOpened;
                        ImageIndex = MIconsTree.ixJsClosed;
                        break;
                    case MongoTreeItem.FolderUsers:
                        SelectedImageIndex = MIconsTree.ixFolUsrsOpened;
                        ImageIndex = MIconsTree.ixFolUsrsClosed;
                        break;
                    case MongoTreeItem.FolderCollections:
                    case MongoTreeItem.FolderJavaScript:
                    case MongoTreeItem.FolderIndexes:
                    case MongoTreeItem.FolderGridFS:
                        SelectedImageIndex = MIconsTree.ixFolderOpened;
                        ImageIndex = MIconsTree.ixFolderClosed;
                        break;
                    case MongoTreeItem.Collection:
                        SelectedImageIndex = MIconsTree.ixCollOpened;
                        ImageIndex = MIconsTree.ixCollClosed;
                        break;
                    case MongoTreeItem.Index:
                        SelectedImageIndex = MIconsTree.ixIndOpened;
                        ImageIndex = MIconsTree.ixIndClosed;
                        break;
                    case MongoTreeItem.GridNS:
                        SelectedImageIndex = MIconsTree.ixGridNSOpened;
                        ImageIndex = MIconsTree.ixGridNSClosed;
                        break;
                    default:
                        SelectedImageIndex = MIconsTree.ixDocOpened;
                        ImageIndex = MIconsTree.ixDocClosed;
                        break;
                }

            }
        }
        public string Database { get; set; }
        public string ParentName { get; set; }

        /// <summary>
        /// Add a placeholder node 
        /// Placeholder is to allow item to be expanded (and it's +/- displayed)
        /// But it will have to be removed and replaced with the actual contents at this time
        /// </summary>
        public MTreeNode AddPlaceholder()
        {
            // Clearing first leaves the placeholder as the only child, which is the exact shape
            // HasPlaceholder checks for. The method returns this so the call can be chained where
            // the node is created.
            this.Nodes.Clear();
            int tn = Nodes.Add(new MTreeNode(null, MLocalizer.GetString("LOADING"), MongoTreeItem.Placeholder, null, null));
            return this;
        }

        public bool HasPlaceholder()
        {
            // True only for exactly one child that is a Placeholder MTreeNode, so a node holding a
            // placeholder plus any other child counts as loaded.
            return (Nodes.Count == 1 &&
                Nodes[0] is MTreeNode &&
                (Nodes[0] as MTreeNode).Type == MongoTreeItem.Placeholder);
        }

        private bool CanTraverse(MongoTreeItem seeking)
        {
            if (seeking != Type)
                return false;
            List<MongoTreeItem> invalids;
            if (!_expansions.TryGetValue(seeking, out invalids))
                return false;
            if (invalids == null)
                return false;
            return invalids.Contains(Type);
        }

        public MTreeNode GetMatchingChild(MongoTreeItem item, string text)
        {
            // Returns the first match in child order. The text test is an exact, case-sensitive
            // string comparison, and a null text accepts any name.
            foreach (var child in Nodes)
            {
                if (child is MTreeNode && (child as MTreeNode).Type == item)
                {
                    if (text == null || (child as MTreeNode).Text == text)
                        return child as MTreeNode;
                }
            }
            return null;
        }

        /// <summary>
        /// With deep set, first loads this node's children if they wait behind a placeholder, then
        /// also searches (loading them the same way) the children whose kind can hold the kind sought.
        /// </summary>
        public MTreeNode GetMatchingChild(MongoTreeItem item, string text, bool deep)
        {
            // Expand is called only for a deep search and only while the placeholder is the sole
            // child, so that expansion handling gets a chance to load the children before they are
            // searched.
            if (deep && HasPlaceholder()) Expand();
            MTreeNode found = GetMatchingChild(item, text);
            if (found != null || !deep) return found;
            foreach (var child in Nodes)
            {
                MTreeNode node = child as MTreeNode;
                List<MongoTreeItem> kinds;
                // The search descends only into a child whose kind lists the sought kind as a
                // direct child. Example: searching for Collection from a Database node passes over
                // the Database's direct children, finds that FolderCollections lists Collection,
                // and searches inside it. The same search started from a Server node finds
                // nothing, because Database's entry does not list Collection.
                if (node != null && _expansions.TryGetValue(node.Type, out kinds) && kinds.Contains(item)
                    && (found = node.GetMatchingChild(item, text, true)) != null)
                    return found;
            }
            return null;
        }
    }
}
