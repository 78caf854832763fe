/*
 * Runs a remove command against the current collection from a JSON query typed into the editor,
 * with an optional preview of the matching documents. Clicking Run checks that the text is not
 * blank and is valid JSON, then parses it into a BsonDocument. If the show box is checked, it
 * fetches the matches into the tree, stores the query in history and sizes the dialog by the match
 * count. Either way it opens a modal WinDelete dialog with the query, connection, database and
 * collection.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using RenmeTo.Properties;
using MongoDB.Bson;
using MongoDB.Driver;

namespace RenmeTo
{
    /// <summary>
    /// Remove documents
    /// </summary>
    public class ComRemove : ComMDI
    {
        private IContainer components;
        private KryptonPanel kryptonPanel1;
        private KryptonSplitContainer splitter;
        private KryptonGroupBox kTop;
        private KryptonButton kRemove;
        private ComEditorWhale texty;
        private KryptonCheckBox kShow;
        private ComBsonTree tree;

        /// <summary>
        /// Element panel
        /// </summary>
        public ComRemove()
        {
            components = null;
            InitializeComponent();
            BuildGui();
            InitializeGui(new IMView[] { tree });
        }

        private void BuildGui()
        {
            splitter.Dock = DockStyle.Fill;
            splitter.Panel1.Controls.Add(kTop);
            kTop.Dock = DockStyle.Fill;
            splitter.Panel2.Controls.Add(tree);
            tree.Dock = DockStyle.Fill;
            // Calling the handler directly makes the collapsed state match the checkbox's initial
            // value, which the designer sets to checked, so the tree panel starts visible.
            kShow_CheckedChanged(null, null);
        }

        /// <summary>
        /// Provide arguments to the window
        ///  The first argument, when it is a string, is loaded as the query text
        /// </summary>
        public override void InitArguments(params object[] args)
        {
            // An empty args array throws here, and a first argument that is not a string leaves
            // the editor text as it was.
            string load = args[0] as string;
            if (load != null)
                texty.Text = load;
        }

        #region Events
        private void kShow_CheckedChanged(object sender, EventArgs e)
        {
            splitter.Panel2Collapsed = !kShow.Checked;
        }

        private void kRemove_Click(object sender, EventArgs e)
        {
            string error = null;
            BsonDocument queryDoc = null;
            BsonDocument[] removes = null;

            // Conditions to perform before remove
            if (!(texty.Text.Trim().Length != 0))
            { 
                KryptonMessageBox.Show(Resources.ERR_DOCUMENT_TEXT);
                return;
            }
            
            // Make sure this is valid Json
            if (!MJavaScript.ValidJson(texty.Text, out error))
            {
                KryptonMessageBox.Show(string.Format(Resources.ERR_NOT_JSON, Environment.NewLine, error));
                return;
            }

            // Parse the document
            queryDoc = MJavaScript.ToBsonDocument(texty.Text);

            // Lookup document for delete
            WinDelete win;
            // When checked, the fetched count goes to WinDelete, so the dialog knows how many
            // records to expect.
            if (kShow.Checked)
            {
                // Enumerate so we know how many records are expected to be deleted
                using (MMongo m = new MMongo(Connection).Open())
                {
                    removes = m.Collections.Fetch(Database, Collection, new QueryDocument(queryDoc));
                    tree.BsonDocuments = removes;
                    // History is recorded only on the preview path, with the parsed query written
                    // back out as JSON.
                    StoreHistory(Resources.HIST_REMOVE_SHOW, queryDoc.ToJson());
                }

                // Create the window that will be displayed
                win = new WinDelete(removes.Length);
            }
            else
            {
                // Clearing the tree keeps results from an earlier previewed run from staying on
                // screen while the unpreviewed dialog is open.
                tree.BsonDocuments = new BsonDocument[0];
                win = new WinDelete();
            }

            // Create the window that will be displayed for deleting
            win.BsonQuery = queryDoc;
            win.Database = Database;
            win.Connection = Connection;
            win.Collection = Collection;
            win.ShowDialog(this);
        }
        #endregion

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer may leave components null, so it is only disposed when present.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            TreeMenu treeMenu1 = new TreeMenu();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.tree = new RenmeTo.ComBsonTree();
            this.kTop = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
            this.kShow = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.kRemove = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.texty = new RenmeTo.ComEditorWhale();
            this.splitter = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kTop)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kTop.Panel)).BeginInit();
            this.kTop.Panel.SuspendLayout();
            this.kTop.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitter.Panel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitter.Panel2)).BeginInit();
            this.splitter.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.tree);
            this.kryptonPanel1.Controls.Add(this.kTop);
            this.kryptonPanel1.Controls.Add(this.splitter);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(582, 353);
            this.kryptonPanel1.TabIndex = 0;
            // 
            // tree
            // 
            this.tree.ActLazy = false;
            this.tree.ArrayHints = false;
            this.tree.BsonDocuments = null;
            this.tree.EditSource = null;
            this.tree.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.tree.InlineEdit = false;
            this.tree.JsonHints = false;
            this.tree.Location = new System.Drawing.Point(0, 0);
            this.tree.LongRunning = false;
            this.tree.Name = "tree";
            treeMenu1.AllowExplore = false;
            treeMenu1.Show = false;
            this.tree.QuickMenu = treeMenu1;
            this.tree.SelectedNode = null;
            this.tree.Size = new System.Drawing.Size(925, 300);
            this.tree.TabIndex = 0;
            this.tree.WokenUp = false;
            // 
            // kTop
            // 
            this.kTop.Location = new System.Drawing.Point(0, 0);
            this.kTop.Name = "kTop";
            // 
            // kTop.Panel
            // 
            this.kTop.Panel.Controls.Add(this.kShow);
            this.kTop.Panel.Controls.Add(this.kRemove);
            this.kTop.Panel.Controls.Add(this.texty);
            this.kTop.Panel.Padding = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.kTop.Size = new System.Drawing.Size(902, 279);
            this.kTop.TabIndex = 1;
            this.kTop.Text = "Document";
            this.kTop.Values.Heading = "Document";
            // 
            // kShow
            // 
            this.kShow.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kShow.Checked = true;
            this.kShow.CheckState = System.Windows.Forms.CheckState.Checked;
            this.kShow.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.ShadowText;
            this.kShow.Location = new System.Drawing.Point(8, 250);
            this.kShow.Name = "kShow";
            this.kShow.Size = new System.Drawing.Size(834, 20);
            this.kShow.TabIndex = 3;
            this.kShow.Tag = "C:Show";
            this.kShow.Text = "Display documents to be removed";
            this.kShow.Values.Text = "Display documents to be removed";
            this.kShow.CheckedChanged += new System.EventHandler(this.kShow_CheckedChanged);
            // 
            // kRemove
            // 
            this.kRemove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.kRemove.Location = new System.Drawing.Point(848, 245);
            this.kRemove.Name = "kRemove";
            this.kRemove.Size = new System.Drawing.Size(48, 25);
            this.kRemove.TabIndex = 2;
            this.kRemove.Values.Text = "&Run";
            this.kRemove.Click += new System.EventHandler(this.kRemove_Click);
            // 
            // texty
            // 
            this.texty.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.texty.BackColor = System.Drawing.SystemColors.Control;
            this.texty.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.texty.CodeFont = new System.Drawing.Font("Courier New", 8.25F);
            this.texty.HighlightBraces = true;
            this.texty.HighlightSyntax = true;
            this.texty.LineNumbers = true;
            this.texty.Location = new System.Drawing.Point(8, 7);
            this.texty.Name = "texty";
            this.texty.Size = new System.Drawing.Size(888, 232);
            this.texty.TabIndex = 0;
            this.texty.Tag = "C:Text";
            // 
            // splitter
            // 
            this.splitter.Cursor = System.Windows.Forms.Cursors.Default;
            this.splitter.Location = new System.Drawing.Point(0, 300);
            this.splitter.Name = "splitter";
            this.splitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.splitter.Size = new System.Drawing.Size(582, 53);
            this.splitter.SplitterDistance = 279;
            this.splitter.SplitterWidth = 9;
            this.splitter.TabIndex = 0;
            // 
            // ComRemove
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kryptonPanel1);
            this.Name = "ComRemove";
            this.SaveAsKey = "Remove";
            this.Size = new System.Drawing.Size(582, 353);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kTop.Panel)).EndInit();
            this.kTop.Panel.ResumeLayout(false);
            this.kTop.Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kTop)).EndInit();
            this.kTop.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitter.Panel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitter.Panel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitter)).EndInit();
            this.splitter.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
