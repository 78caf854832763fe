/*
 * A single properties tool window, reached through Instance, which creates a new one after the old
 * one is disposed. LoadDetails fills four tabs, each a read-only grid of name and value rows. The
 * connection rows come from the MConnection fields. One MMongo session then fetches database
 * statistics, and either collection statistics or server status. Index details are derived from
 * the collection statistics' indexSizes. Fill finds a tab by its text, and AddRows flattens nested
 * documents into dotted names.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Navigator;
using MongoDB.Bson;

namespace RenmeTo
{
    /// <summary>
    /// Properties tool window: statistics, index details, connection and database of a tree node,
    /// one tab each, as name / value rows (nested fields as dotted names).
    /// </summary>
    public class WinInfo : KryptonForm
    {
        /// <summary>
        /// Closing the modeless window disposes it, and Instance then builds a fresh one.
        /// </summary>
        private static WinInfo _me;
        private KryptonNavigator kTabs = new KryptonNavigator { Dock = DockStyle.Fill };

        public static WinInfo Instance
        {
            get { return _me == null || _me.IsDisposed ? (_me = new WinInfo()) : _me; }
        }

        private WinInfo()
        {
            ClientSize = new Size(420, 480);
            Controls.Add(kTabs);
            // These titles are also the keys that Fill and LoadDetails match on, so a title
            // changed here must change in those calls too.
            foreach (string name in new[] { "Statistics", "Index details", "Connection", "Database" })
            {
                KryptonPage page = new KryptonPage { Text = name, TextTitle = name };
                KryptonDataGridView grid = new KryptonDataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false,
                    AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
                grid.Columns.Add("Name", "Name");
                grid.Columns.Add("Value", "Value");
                page.Controls.Add(grid);
                kTabs.Pages.Add(page);
            }
            Text = "Properties";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Fills every tab for the node and shows the one named by tab. For a collection or an
        /// index the statistics are the collection's (parentName is an index's collection), for a
        /// database the database's, for a server the server status.
        /// </summary>
        public void LoadDetails(MConnection conn, string db, MongoTreeItem type, string text, string parentName, string tab)
        {
            Text = "Properties: " + text;
            Fill("Connection", new BsonDocument {
                { "Name", conn.Name ?? "" }, { "Server", conn.Server ?? "" }, { "Port", conn.Port },
                { "Username", conn.Username ?? "" }, { "Type", conn.DBType.ToString() },
                { "Read preference", conn.MongoReadPreference.ToString() },
                { "SSH tunnel", conn.SshUseTunnel ? conn.SshHost + ":" + conn.SshPort : "no" } });
            // A Collection node "users" gives "users". An Index node "name_1" under "users" gives
            // its parent, "users". Any other node type gives null.
            string coll = type == MongoTreeItem.Collection ? text : type == MongoTreeItem.Index ? parentName : null;
            BsonDocument dbStats = null, stats = null, index = null;
            try
            {
                using (MMongo mongo = new MMongo(conn).Open())
                {
                    if (db != null) dbStats = mongo.Databases.Stats(db);
                    // Collection statistics are used when a collection is known. Otherwise the
                    // database statistics are used when db was given, and otherwise the server
                    // status.
                    stats = coll != null ? mongo.Collections.Stats(db, coll) : dbStats ?? mongo.Databases.ServerStatus();
                }
                if (type == MongoTreeItem.Index)
                {
                    // This looks up the index's name in the collection statistics' indexSizes. A
                    // missing map or a missing entry yields BsonNull instead of throwing.
                    BsonValue size = stats.GetValue("indexSizes", new BsonDocument()).AsBsonDocument.GetValue(text, BsonNull.Value);
                    index = new BsonDocument { { "name", text }, { "collection", coll }, { "ns", db + "." + coll }, { "size", size } };
                }
            }
            catch (Exception ex)
            {
                // If the failure came after the database statistics were read, those still fill
                // the Database tab. The index document stays null, so Index details is left empty.
                stats = new BsonDocument("Error", ex.Message);
            }
            Fill("Database", dbStats);
            Fill("Statistics", stats);
            Fill("Index details", index);
            // A tab name that matches no page leaves the current selection unchanged.
            foreach (KryptonPage page in kTabs.Pages)
                if (page.Text == tab) kTabs.SelectedPage = page;
            // The window is shown only when hidden, so repeated calls just refresh the grids. The
            // owner is null when the global parent is not a Form.
            if (!Visible) Show(MGlobal.Get().Parent as Form);
        }

        private void Fill(string tab, BsonDocument doc)
        {
            foreach (KryptonPage page in kTabs.Pages)
            {
                if (page.Text != tab) continue;
                // The grid is the first and only control the constructor placed on each page.
                DataGridView grid = (DataGridView)page.Controls[0];
                grid.Rows.Clear();
                if (doc != null) AddRows(grid, "", doc);
            }
        }

        private static void AddRows(DataGridView grid, string prefix, BsonDocument doc)
        {
            foreach (BsonElement e in doc)
            {
                // Nested documents recurse with a dotted prefix: {a:{b:1}} gives the row "a.b" =
                // "1". Arrays are not documents, so each shows as one row of its ToString. An
                // empty nested document adds no row.
                if (e.Value.IsBsonDocument) AddRows(grid, prefix + e.Name + ".", e.Value.AsBsonDocument);
                else grid.Rows.Add(prefix + e.Name, e.Value.ToString());
            }
        }
    }
}
