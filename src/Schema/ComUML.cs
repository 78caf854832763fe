/*
 * Edits a BSON document schema as a three-column tree of key, type and comment, and serializes it
 * as a BsonDocument through the State property. The constructor builds the designer controls and
 * then a fixed "document" node with a Document-typed "root" child under it; the menu actions
 * AddChildNode, DeleteNode, MoveUp, MoveDown and Rename then act on the tree's focused node.
 * Column indices are shared by all methods: 0 is the key, 1 the type name, 2 the comment. Adding a
 * node chooses its form by reading the parent's type name back from column 1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using ComponentFactory.Krypton.Toolkit;
using CF = ComponentFactory.Krypton.Toolkit;

namespace RenmeTo.Schema
{
    public class ComUML : UserControl, IMState, IMRenamable
    {
        private static int _count = 1;      //used to make 'document' the correct generic counter

        #region IMState
        /// <summary>
        /// The getter collects the title, the comment column's visibility, the three column widths
        /// in column order, and the flattened tree from GetData.
        /// </summary>
        public global::MongoDB.Bson.BsonDocument State
        {
            get
            {
                global::MongoDB.Bson.BsonDocument me = new global::MongoDB.Bson.BsonDocument();
                me["Title"] = kHeaderPanel.ValuesPrimary.Heading;
                me["ShowComments"] = ShowComments;
                me["Columns"] = global::MongoDB.Bson.BsonArray.Create(
                    new int[] { tree.Columns[0].Width, tree.Columns[1].Width, tree.Columns[2].Width });
                me["Data"] = GetData(_root);

                return me;
            }
            set
            {
            }
        }
        #endregion

        #region Further State construction
        /// <summary>
        /// Builds a dotted path from the key column of the node and each ancestor, collected bottom
        /// up and then reversed. Example: key_0 under root under document gives crumbs [key_0,
        /// root, document], reversed and joined as "document.root.key_0".
        /// </summary>
        private string NodeKey(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            List<string> crumbs = new List<string>();

            do
            {
                crumbs.Add(node[0].ToString());
                node = node.ParentNode;     //levels go up
            } while (node != null);

            crumbs.Reverse();

            return string.Join(".", crumbs.ToArray());
        }

        /// <summary>
        /// Flattens the subtree at me into one level: every node becomes an entry named by its
        /// NodeKey path, so nesting is carried only by the dots in the names.
        /// </summary>
        private global::MongoDB.Bson.BsonDocument GetData(DevExpress.XtraTreeList.Nodes.TreeListNode me)
        {
            global::MongoDB.Bson.BsonDocument doc = new global::MongoDB.Bson.BsonDocument();

            GetData_Recursive(me, doc);

            return doc;
        }

        private void GetData_Recursive(
            DevExpress.XtraTreeList.Nodes.TreeListNode node, global::MongoDB.Bson.BsonDocument doc)
        {
            // Each value is the type and comment joined with pipes plus an empty third field, e.g.
            // a String node with no comment gives "String||". Two siblings with the same key share
            // a path, so the one visited later overwrites the earlier entry.
            doc[NodeKey(node)] = global::MongoDB.Bson.BsonString.Create(
                string.Format("{0}|{1}|{2}",
                    node[1], node[2], ""));

            // Depth first in child order, so a parent's entry is written before its children's.
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode child in node.Nodes)
                GetData_Recursive(child, doc);
        }
        #endregion

        #region Construction Kit
        public ComUML()
        {
            InitializeComponent();

            BuildGui();
        }

        #region Local Methods (Menu Actions)
        private void BuildGui()
        {
            // The root row is typed with rpTypes.Items[2], the Document label, so GetBsonType
            // classifies it as a document and AddEmptyNode gives it keyed children.
            _root = tree.AppendNode(new object[] {"document", rpTypes.Items[2], ""}, null);
            // Added under _root, so the saved data holds "document", "document.root" and deeper
            // paths below it.
            DevExpress.XtraTreeList.Nodes.TreeListNode nParent = AddNodeToDocument("root",
                global::MongoDB.Bson.BsonType.Document, _root);
            
            // The comment column starts hidden; ShowComments reads and writes this same
            // visibility, and State saves it.
            col3.Visible = false;

            // _count is static, so each ComUML created in the process takes the next number: the
            // first is titled Document Diagram 1, the second Document Diagram 2.
            kHeaderPanel.ValuesPrimary.Heading = string.Format("Document Diagram {0}", _count++);
            kHeaderPanel.ValuesPrimary.Image = null;
        }
        #endregion

        public string Title
        {
            get { return kHeaderPanel.ValuesPrimary.Heading; }
            set { kHeaderPanel.ValuesPrimary.Heading = value; }
        }

        public bool ShowComments
        {
            get { return col3.Visible; }
            set { col3.Visible = value; }
        }

        public void Rename()
        {
            WinInput2 wInp = new WinInput2("Rename Schema", "New Title ...", kHeaderPanel.ValuesPrimary.Heading);
            // Any result other than Cancel applies the trimmed input as the new Title; the dialog
            // is disposed either way.
            if (wInp.ShowDialog(this) != DialogResult.Cancel)
                Title = wInp.UserInputTrimmed;

            wInp.Dispose();
        }

        public void AddChildNode()
        {
            // Where the new row goes depends on the focused node's type; see AddEmptyNode.
            AddEmptyNode(tree.FocusedNode);
        }

        public void DeleteNode()
        {
            // Confirmation comes before the root check, so answering Yes on the root still ends in
            // the refusal message.
            if (KryptonMessageBox.Show("Delete ?", "Confirm", MessageBoxButtons.YesNo) == DialogResult.No)
                return;

            // The root has to be refused here because its ParentNode is null, so the removal below
            // could not run on it.
            if (tree.FocusedNode == _root)
            {
                DialogResult dr = KryptonMessageBox.Show("You cannot delete the root. " +
                    "You can give it a name through the context menu {Rename}.");
                return;
            }
            tree.FocusedNode.ParentNode.Nodes.Remove(tree.FocusedNode);
        }

        public void MoveUp()
        {
            MoveIt(-1);
        }

        public void MoveDown()
        {
            MoveIt(+1);
        }
#endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// The order of rpTypes items is relied on: code reads Items[0], Items[1] and Items[2] as
        /// the String, DateTime and Document labels, and col1, col2, col3 match node value indices
        /// 0, 1 and 2.
        /// </summary>
        private void InitializeComponent()
        {
            this.tree = new DevExpress.XtraTreeList.TreeList();
            this.col1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.rpText = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.col2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.rpTypes = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.col3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.kHeaderPanel = new ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpTypes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kHeaderPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kHeaderPanel.Panel)).BeginInit();
            this.kHeaderPanel.Panel.SuspendLayout();
            this.kHeaderPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tree
            // 
            this.tree.Appearance.HeaderPanel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tree.Appearance.HeaderPanel.Options.UseFont = true;
            this.tree.Appearance.Row.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tree.Appearance.Row.Options.UseFont = true;
            this.tree.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.tree.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.col1,
            this.col2,
            this.col3});
            this.tree.CustomizationFormBounds = new System.Drawing.Rectangle(0, 0, 216, 178);
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.LookAndFeel.UseDefaultLookAndFeel = false;
            this.tree.Name = "tree";
            this.tree.OptionsBehavior.ImmediateEditor = true;
            this.tree.OptionsBehavior.PopulateServiceColumns = true;
            this.tree.OptionsBehavior.UseTabKey = true;
            this.tree.OptionsLayout.AddNewColumns = false;
            this.tree.OptionsView.ShowIndicator = false;
            this.tree.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.rpText,
            this.rpTypes});
            this.tree.Size = new System.Drawing.Size(498, 369);
            this.tree.TabIndex = 0;
            this.tree.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.tree_ShowingEditor);
            // 
            // col1
            // 
            this.col1.Caption = "Key";
            this.col1.ColumnEdit = this.rpText;
            this.col1.FieldName = "Key";
            this.col1.MinWidth = 50;
            this.col1.Name = "col1";
            this.col1.OptionsColumn.AllowMove = false;
            this.col1.OptionsColumn.AllowSort = false;
            this.col1.Visible = true;
            this.col1.VisibleIndex = 0;
            this.col1.Width = 200;
            // 
            // rpText
            // 
            this.rpText.AutoHeight = false;
            this.rpText.Name = "rpText";
            // 
            // col2
            // 
            this.col2.Caption = "Type";
            this.col2.ColumnEdit = this.rpTypes;
            this.col2.FieldName = "Type";
            this.col2.Name = "col2";
            this.col2.OptionsColumn.AllowMove = false;
            this.col2.OptionsColumn.AllowSort = false;
            this.col2.Visible = true;
            this.col2.VisibleIndex = 1;
            this.col2.Width = 120;
            // 
            // rpTypes
            // 
            this.rpTypes.AutoHeight = false;
            this.rpTypes.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.rpTypes.Items.AddRange(new object[] {
            "String",
            "DateTime",
            "Document",
            "Array",
            "Int32",
            "Int32",
            "Int64",
            "Double",
            "Boolean",
            "ObjectId",
            "Binary",
            "JavaScript",
            "Timestamp",
            "Null"});
            this.rpTypes.Name = "rpTypes";
            this.rpTypes.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // col3
            // 
            this.col3.Caption = "Comments";
            this.col3.ColumnEdit = this.rpText;
            this.col3.FieldName = "Comments";
            this.col3.Name = "col3";
            this.col3.OptionsColumn.AllowMove = false;
            this.col3.OptionsColumn.AllowSort = false;
            this.col3.Visible = true;
            this.col3.VisibleIndex = 2;
            this.col3.Width = 176;
            // 
            // kHeaderPanel
            // 
            this.kHeaderPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kHeaderPanel.HeaderStylePrimary = ComponentFactory.Krypton.Toolkit.HeaderStyle.Secondary;
            this.kHeaderPanel.HeaderVisibleSecondary = false;
            this.kHeaderPanel.Location = new System.Drawing.Point(0, 0);
            this.kHeaderPanel.Name = "kHeaderPanel";
            // 
            // kHeaderPanel.Panel
            // 
            this.kHeaderPanel.Panel.Controls.Add(this.tree);
            this.kHeaderPanel.Size = new System.Drawing.Size(500, 400);
            this.kHeaderPanel.TabIndex = 0;
            // 
            // ComUML
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kHeaderPanel);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ComUML";
            this.Size = new System.Drawing.Size(500, 400);
            ((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rpTypes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kHeaderPanel.Panel)).EndInit();
            this.kHeaderPanel.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kHeaderPanel)).EndInit();
            this.kHeaderPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Move Entire Node (private local)
        /// <summary>
        /// Reorders the focused node among its siblings by rebuilding the parent's child list.
        /// Example: siblings [a, b, c], focus b at index 1, shift -1: removing b leaves [a, c],
        /// inserting at 0 gives [b, a, c], and the parent is cleared and refilled in that order.
        /// </summary>
        private void MoveIt(int shift)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode foc = tree.FocusedNode;
            DevExpress.XtraTreeList.Nodes.TreeListNode par = foc.ParentNode;

            // Checked before par is used, since the root's ParentNode is null.
            if (foc == _root)
            {
                DialogResult dr = KryptonMessageBox.Show("You cannot alter the root. " +
                    "You can give it a name through the context menu {Rename}.");
                return;
            }

            int curPos = par.Nodes.IndexOf(foc);
            // Together with the next check this keeps curPos + shift within 0..Count-1 for the
            // Insert below.
            if (curPos == 0 && shift < 0)
            {
                KryptonMessageBox.Show("Already at top of siblings.");
                return;
            }
            if (curPos == par.Nodes.Count - 1 && shift > 0)
            {
                DialogResult dr = KryptonMessageBox.Show("Already at bottom of siblings.");
                return;
            }

            try
            {
                // BeginUpdate holds redraws during the clear and refill; the finally block always
                // pairs it with EndUpdate.
                tree.BeginUpdate();
                List<DevExpress.XtraTreeList.Nodes.TreeListNode> sibs = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();

                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in par.Nodes)
                    sibs.Add(node);
                sibs.Remove(foc);
                sibs.Insert(curPos + shift, foc);

                par.Nodes.Clear();
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in sibs)
                    par.Nodes.Add(node);
            }
            catch { }
            finally
            {
                tree.EndUpdate();
            }
        }
        #endregion

        #region Add Node (private local)
        /// <summary>
        /// Document parents get a new String child keyed key_N, array parents a String element
        /// keyed by its index. For any other type the node is a leaf, so the call retries on the
        /// leaf's own parent, which adds a sibling when that parent is a document or array;
        /// otherwise only a message is shown.
        /// </summary>
        private void AddEmptyNode(DevExpress.XtraTreeList.Nodes.TreeListNode parent)
        {
            global::MongoDB.Bson.BsonType selected = GetBsonType(parent);

            if (selected == global::MongoDB.Bson.BsonType.Document)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode nParent = AddNodeToDocument(
                        null, global::MongoDB.Bson.BsonType.String, parent);
                return;
            }

            if (selected == global::MongoDB.Bson.BsonType.Array)
            {
                DevExpress.XtraTreeList.Nodes.TreeListNode node = AddNodeToArray(
                   global::MongoDB.Bson.BsonType.String, parent);
                return;
            }

            DevExpress.XtraTreeList.Nodes.TreeListNode grandParent = parent.ParentNode;
            global::MongoDB.Bson.BsonType grandType = GetBsonType(grandParent);
            if (grandType == global::MongoDB.Bson.BsonType.Array
                || grandType == global::MongoDB.Bson.BsonType.Document)
                AddEmptyNode(grandParent);
            else
            {
                new WinMessage("Not supported yet (JS(5) type, nested { something : value } doc).").ShowDialog(this);
                return;
            }
        }

        /// <summary>
        /// Only String, DateTime and Document get a combo label (Items[0..2]); any other type is
        /// shown as "**&lt;type&gt; not supported". A null key becomes key_ plus the child count
        /// before appending, e.g. a parent with two children yields key_2.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode AddNodeToDocument(string key,
            global::MongoDB.Bson.BsonType type, DevExpress.XtraTreeList.Nodes.TreeListNode parent)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode me = null;
            string typeName = "";
            if (type == global::MongoDB.Bson.BsonType.String)
                typeName = rpTypes.Items[0].ToString();
            else if (type == global::MongoDB.Bson.BsonType.DateTime)
                typeName = rpTypes.Items[1].ToString();
            else if (type == global::MongoDB.Bson.BsonType.Document)
                typeName = rpTypes.Items[2].ToString();
            else
                typeName = string.Format("**{0} not supported", type);

            if (key == null)
                key = string.Format("key_{0}", parent.Nodes.Count);

            me = tree.AppendNode(new object[] { key, typeName, "" }, parent);
            // Expanding the parent makes the new row visible; a null parent appends a top-level
            // node.
            if (parent != null)
                parent.Expanded = true;

            return me;
        }

        /// <summary>
        /// The key is the element's index, taken as the child count before appending, so the first
        /// element is "0" and the next "1". Only String and DateTime get combo labels here.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode AddNodeToArray(
            global::MongoDB.Bson.BsonType type, DevExpress.XtraTreeList.Nodes.TreeListNode parent)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode me = null;
            int n = parent.Nodes.Count;

            string typeName = "";
            if (type == global::MongoDB.Bson.BsonType.String)
                typeName = rpTypes.Items[0].ToString();
            else if (type == global::MongoDB.Bson.BsonType.DateTime)
                typeName = rpTypes.Items[1].ToString();
            else
                typeName = string.Format("**{0} not supported", type);

            string key = string.Format("{0}", n);
            me = tree.AppendNode(new object[] { key, typeName, "" }, parent);
            if (parent != null)
                parent.Expanded = true;

            return me;
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Reads the type label from column 1. String and DateTime are matched against the first
        /// two combo items; any other label is parsed by Enum.Parse as a BsonType member name,
        /// which throws for text that names no member.
        /// </summary>
        private global::MongoDB.Bson.BsonType GetBsonType(DevExpress.XtraTreeList.Nodes.TreeListNode node)
        {
            string tn = node.GetValue(1).ToString();

            if (rpTypes.Items[0].Equals(tn))
                return global::MongoDB.Bson.BsonType.String;
            if (rpTypes.Items[1].Equals(tn))
                return global::MongoDB.Bson.BsonType.DateTime;

            return (global::MongoDB.Bson.BsonType)Enum.Parse(typeof(global::MongoDB.Bson.BsonType), tn);
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// Blocks editing of the root's key and type cells so its name and Document type stay
        /// fixed; its comment cell stays editable.
        /// </summary>
        private void tree_ShowingEditor(object sender, CancelEventArgs e)
        {
            if (tree.FocusedNode == _root)
                if (tree.FocusedColumn.AbsoluteIndex == 0
                    || tree.FocusedColumn.AbsoluteIndex == 1)
                    e.Cancel = true;
        }
        #endregion

        private static string _separator;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraTreeList.TreeList tree;
        private DevExpress.XtraTreeList.Columns.TreeListColumn col1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit rpText;
        private DevExpress.XtraTreeList.Columns.TreeListColumn col2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox rpTypes;
        private DevExpress.XtraTreeList.Columns.TreeListColumn col3;
        private ComponentFactory.Krypton.Toolkit.KryptonHeaderGroup kHeaderPanel;
        /// <summary>
        /// The fixed top "document" row, set once in BuildGui; it cannot be deleted or moved, its
        /// key and type cannot be edited, and State serializes from it.
        /// </summary>
        private DevExpress.XtraTreeList.Nodes.TreeListNode _root = null;
    }
}
