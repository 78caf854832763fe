/*
 * Shows a tree of server status fields with one column per monitored server, filled from each
 * server's ServerStatus document. Adding a server fetches one status document so its field names
 * join the tree, then opens a kept connection and starts a polling thread for a new grid column.
 * Each thread stores its latest document in a shared feed list and sets an update flag, both under
 * lock(this). A 250 ms UI timer, switched by ShowMe and HideMe, copies flagged feeds into their
 * columns. The lists _colMongos, _feed, _threads and _doUpdate are all indexed by grid column,
 * with slot 0 reserved for the Key column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Threading;

using DevExpress.XtraTreeList.Nodes;

using MongoDB.Bson;

namespace RenmeTo
{
/// <summary>
/// Docked panel holding the toolbar and the DevExpress tree list; column 0 holds the field names
/// and each later column belongs to one monitored server.
/// </summary>
public class ComServerMonitor : ComMDI
{
private System.ComponentModel.IContainer components;
private DevExpress.XtraTreeList.TreeList grid;
private DevExpress.XtraTreeList.Columns.TreeListColumn col1;
private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
private System.Windows.Forms.ToolStrip monitorBar;
private System.Windows.Forms.ToolStripButton barAddServer;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
private System.Windows.Forms.ToolStripLabel barLabel;
private System.Windows.Forms.ToolStripComboBox cboInterval;
private System.Windows.Forms.Timer timerGui;
private System.Windows.Forms.ToolStripDropDownButton barRemove;
private System.Windows.Forms.ToolStripButton barToggle;
private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

/// <summary>
/// Template whose field names, not values, decide which rows the tree shows; BuildMonitorList_
/// grows it with each new server's field names.
/// </summary>
BsonDocument                    _monitors_;
/// <summary>
/// Parallel to _feed, _threads and _doUpdate: entry i belongs to grid column i, so all four must
/// grow and shrink together.
/// </summary>
List<MMongo>                    _colMongos;
List<BsonDocument>              _feed;
List<Thread>                    _threads;
List<bool>                      _doUpdate;
/// <summary>
/// Written by the combo box handler on the UI thread and read without a lock by every polling
/// thread on each wait.
/// </summary>
TimeSpan                        _interval;
/// <summary>
/// The expanded state the next Toggle click applies; set back to true after a server is added.
/// </summary>
bool                            _toggleExpand;

public ComServerMonitor()
{
    components = null;

    _monitors_ = null;
    _colMongos = null;
    _feed = null;
    _threads = null;
    _doUpdate = null;
    _toggleExpand = true;

    // GUI management:
    InitializeComponent();
    // Must follow InitializeComponent, since it fills cboInterval and grid, which are created
    // there.
    BuildGui();
    InitializeGui(null);
}

//***************************************************************************
// Method: Dispose
// 
// Description: 
//
// Parameters:
//	disposing	- 
//
// Returns: void
//***************************************************************************
protected override void Dispose(bool disposing)
{
    if (disposing && (components != null))
        components.Dispose();
        
    base.Dispose(disposing);
}


#region Component Designer generated code

/// <summary> 
/// Required method for Designer support - do not modify 
/// the contents of this method with the code editor.
/// </summary>
private void InitializeComponent() 
{
    this.components = new System.ComponentModel.Container();
    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComServerMonitor));
    this.grid = new DevExpress.XtraTreeList.TreeList();
    this.col1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
    this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
    this.monitorBar = new System.Windows.Forms.ToolStrip();
    this.barAddServer = new System.Windows.Forms.ToolStripButton();
    this.barRemove = new System.Windows.Forms.ToolStripDropDownButton();
    this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
    this.barLabel = new System.Windows.Forms.ToolStripLabel();
    this.cboInterval = new System.Windows.Forms.ToolStripComboBox();
    this.barToggle = new System.Windows.Forms.ToolStripButton();
    this.timerGui = new System.Windows.Forms.Timer(this.components);
    this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
    ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
    ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
    this.kryptonPanel1.SuspendLayout();
    this.monitorBar.SuspendLayout();
    this.SuspendLayout();
    // 
    // grid
    // 
    this.grid.Appearance.HeaderPanel.Font = new System.Drawing.Font("Segoe UI", 9.75F);
    this.grid.Appearance.HeaderPanel.Options.UseFont = true;
    this.grid.Appearance.Row.Font = new System.Drawing.Font("Segoe UI", 9.75F);
    this.grid.Appearance.Row.Options.UseFont = true;
    this.grid.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.col1});
    this.grid.CustomizationFormBounds = new System.Drawing.Rectangle(408, 860, 216, 236);
    this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
    this.grid.Location = new System.Drawing.Point(0, 0);
    this.grid.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Office2003;
    this.grid.LookAndFeel.UseDefaultLookAndFeel = false;
    this.grid.LookAndFeel.UseWindowsXPTheme = true;
    this.grid.Name = "grid";
    this.grid.OptionsSelection.EnableAppearanceFocusedCell = false;
    this.grid.Size = new System.Drawing.Size(752, 367);
    this.grid.TabIndex = 85;
    // 
    // col1
    // 
    this.col1.Caption = "Key";
    this.col1.FieldName = "Key";
    this.col1.Name = "col1";
    this.col1.OptionsColumn.AllowEdit = false;
    this.col1.OptionsColumn.AllowMove = false;
    this.col1.OptionsColumn.AllowSort = false;
    this.col1.Visible = true;
    this.col1.VisibleIndex = 0;
    this.col1.Width = 325;
    // 
    // kryptonPanel1
    // 
    this.kryptonPanel1.Controls.Add(this.grid);
    this.kryptonPanel1.Controls.Add(this.monitorBar);
    this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
    this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
    this.kryptonPanel1.Name = "kryptonPanel1";
    this.kryptonPanel1.Size = new System.Drawing.Size(752, 392);
    this.kryptonPanel1.TabIndex = 86;
    // 
    // monitorBar
    // 
    this.monitorBar.Font = new System.Drawing.Font("Segoe UI", 9.75F);
    this.monitorBar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
    this.monitorBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.barAddServer,
            this.barRemove,
            this.toolStripSeparator1,
            this.barLabel,
            this.cboInterval,
            this.toolStripSeparator2,
            this.barToggle});
    this.monitorBar.Location = new System.Drawing.Point(0, 0);
    this.monitorBar.Name = "monitorBar";
    this.monitorBar.Padding = new System.Windows.Forms.Padding(10, 0, 1, 0);
    this.monitorBar.Size = new System.Drawing.Size(752, 25);
    this.monitorBar.TabIndex = 86;
    this.monitorBar.Text = "toolStrip1";
    // 
    // barAddServer
    // 
    this.barAddServer.Image = ((System.Drawing.Image)(resources.GetObject("barAddServer.Image")));
    this.barAddServer.ImageTransparentColor = System.Drawing.Color.Magenta;
    this.barAddServer.Name = "barAddServer";
    this.barAddServer.Size = new System.Drawing.Size(96, 22);
    this.barAddServer.Text = "&Add Server";
    this.barAddServer.Click += new System.EventHandler(this.barAddServer_Click);
    // 
    // barRemove
    // 
    this.barRemove.Image = ((System.Drawing.Image)(resources.GetObject("barRemove.Image")));
    this.barRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
    this.barRemove.Name = "barRemove";
    this.barRemove.Size = new System.Drawing.Size(93, 22);
    this.barRemove.Text = "&Remove";
    // 
    // toolStripSeparator1
    // 
    this.toolStripSeparator1.Name = "toolStripSeparator1";
    this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
    // 
    // barLabel
    // 
    this.barLabel.Name = "barLabel";
    this.barLabel.Size = new System.Drawing.Size(54, 22);
    this.barLabel.Text = "Showing";
    // 
    // cboInterval
    // 
    this.cboInterval.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
    this.cboInterval.Name = "cboInterval";
    this.cboInterval.Size = new System.Drawing.Size(121, 25);
    this.cboInterval.SelectedIndexChanged += new System.EventHandler(this.cboInterval_SelectedIndexChanged);
    // 
    // barToggle
    // 
    this.barToggle.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
    this.barToggle.Image = ((System.Drawing.Image)(resources.GetObject("barToggle.Image")));
    this.barToggle.ImageTransparentColor = System.Drawing.Color.Magenta;
    this.barToggle.Name = "barToggle";
    this.barToggle.Size = new System.Drawing.Size(43, 22);
    this.barToggle.Text = "Toggle";
    this.barToggle.Click += new System.EventHandler(this.barToggle_Click);
    // 
    // timerGui
    // 
    this.timerGui.Interval = 250;
    this.timerGui.Tick += new System.EventHandler(this.timerGui_Tick);
    // 
    // toolStripSeparator2
    // 
    this.toolStripSeparator2.Name = "toolStripSeparator2";
    this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
    // 
    // ComServerMonitor
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.kryptonPanel1);
    this.Name = "ComServerMonitor";
    this.Size = new System.Drawing.Size(752, 392);
    ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
    ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
    this.kryptonPanel1.ResumeLayout(false);
    this.kryptonPanel1.PerformLayout();
    this.monitorBar.ResumeLayout(false);
    this.monitorBar.PerformLayout();
    this.ResumeLayout(false);

}
#endregion

//***************************************************************************
// Method: Dispose
// 
// Description: 
//
// Parameters:
//	void
//
// Returns: void
//***************************************************************************
public void Dispose()
{
	// Stops each polling thread and closes its connection; slot 0 and removed slots are null and
	// skipped by the null checks.
	base.Dispose();

    int i = 0;
    while (i < _colMongos.Count)
    {
        if (_threads[i] != null) _threads[i].Abort();
        if (_colMongos[i] != null)
        {
            _colMongos[i].Close();
            _colMongos[i].Dispose();
        }

        ++i;
    }
}

void BuildGui()
{
    _monitors_ = PrepareBaseMonitors();

    // Each list starts with one entry for column 0, the Key column, so a server added next lands
    // at index 1 in every list and in grid.Columns.
    _colMongos = new List<MMongo>();
    _colMongos.Add(null);
    _feed = new List<BsonDocument>();
    _feed.Add(null);
    _threads = new List<Thread>();
    _threads.Add(null);
    _doUpdate = new List<bool>();
    _doUpdate.Add(false);

    cboInterval.Items.AddRange(new object[]{
                                                new MKeyValue("Quarter Second", TimeSpan.FromSeconds(0.25)),
                                                new MKeyValue("Half Second", TimeSpan.FromSeconds(0.50)),
                                                new MKeyValue("One Second", TimeSpan.FromSeconds(1.00)),
                                                new MKeyValue("Two Seconds", TimeSpan.FromSeconds(2.00)),
                                                new MKeyValue("Five Seconds", TimeSpan.FromSeconds(5.00)),
                                                new MKeyValue("Ten Seconds", TimeSpan.FromSeconds(10.00))
                                            });
    cboInterval.SelectedIndex = 0;
    // Calling the handler directly sets _interval from the selected item, 0.25 seconds, before any
    // polling thread reads it.
    cboInterval_SelectedIndexChanged(null, null);

    // With a null argument the tree is built from the template alone, so rows show before any
    // server is added.
    BuildMonitorList_(null);

    barRemove.Enabled = false;
    timerGui.Enabled = false;
}

void BuildMonitorList_(BsonDocument newMonitors)
{
    if (newMonitors == null) newMonitors = new BsonDocument();

    // Merges the new document into the template. Then _id is removed and added again so that it is
    // always the last key, and therefore the last row.
    _monitors_ = MUtil.Bson.Copy(_monitors_, newMonitors);
    _monitors_.Remove("_id");
    BsonDocument docX = _monitors_.Add("_id", "");

    // All nodes are rebuilt, so leaf cells stay empty until each column's next redraw.
    grid.Nodes.Clear();
    BuildRecursiveMonitorList_(_monitors_, "", null);
}

/// <summary>
/// Adds one node per key and stores its dotted path in Tag, e.g.
/// "uptimeEstimate.connections.current"; nested documents recurse with the prefix extended by the
/// key and a dot.
/// </summary>
void BuildRecursiveMonitorList_(BsonDocument bson
                                , string prefix
                                , TreeListNode parent)
{
    foreach (string name in bson.Names)
    {
        TreeListNode node = grid.AppendNode(new object[1]{name}, parent);
        node.Tag = prefix + name;

        if (bson[name].IsBsonDocument)
            BuildRecursiveMonitorList_(bson[name].AsBsonDocument, prefix + name + ".", node);
    }
}

void UpdateMonitors(int colIndex)
{
    BsonDocument feed;
    Dictionary<string, BsonValue> dict;

    // The feed and its dictionary are taken under the same lock the polling thread writes with, so
    // the tree walk uses one consistent snapshot while the thread may replace _feed[colIndex].
    lock (this)
    {
        feed = _feed[colIndex];
        dict = MUtil.Bson.ToDict(feed);
    }

    UpdateMonitorRecursive(colIndex, grid.Nodes, feed, dict);
}

/// <summary>
/// Only leaf nodes get a value: a leaf's Tag path is looked up in the dictionary from
/// MUtil.Bson.ToDict, and a path not found leaves an empty cell, as happens for most rows of an
/// error document.
/// </summary>
void UpdateMonitorRecursive(int colIndex
                            , TreeListNodes nodes
                            , BsonDocument latest
                            , Dictionary<string, BsonValue> dict)
{
    foreach (TreeListNode node in nodes)
    {
        if (node.Nodes.Count == 0)
        {
            string path = node.Tag.ToString();
            node.SetValue(grid.Columns[colIndex], dict.ContainsKey(path)
                                                    ? MUtil.Bson.DisplayFull(dict[path], true)
                                                    : "");
        }
        else
            UpdateMonitorRecursive(colIndex, node.Nodes, latest, dict);
    }
}

/// <summary>
/// Fixed set of rows shown for every server; nested documents become branches, and the leaf values
/// are never displayed because leaf cells come from the live feed.
/// </summary>
BsonDocument PrepareBaseMonitors()
{
    var mons = new BsonDocument();
            mons["host"] = "";
            mons["version"] = "";
            mons["process"] = "";
            mons["pid"] = "";
            mons["uptimeMillis"] = new BsonDocument();
                var uM = mons["uptimeMillis"].AsBsonDocument;
                uM.Add("human", "");
                uM.Add("bytes", "");
            mons["uptimeEstimate"] = new BsonDocument();
                var uE = mons["uptimeEstimate"].AsBsonDocument;
                uE.Add("human", "");
                uE.Add("bytes", "");
                uE.Add("daemon", "");
                uE.Add("connections", new BsonDocument());
                    var conns = uE["connections"].AsBsonDocument;
                    conns.Add("current", "");
                    conns.Add("available", "");
                    conns.Add("totalCreated", "");
            mons["mem"] = new BsonDocument();
                var mm = mons["mem"].AsBsonDocument;
                mm.Add("human", "");
                mm.Add("bytes", "");
                mm.Add("resident", "");
                mm.Add("virtual", "");
                mm.Add("connectionsMade", 0);
            mons["network"] = new BsonDocument();
                var nn = mons["network"].AsBsonDocument;
                nn.Add("human", "");
                nn.Add("bytes", "");
            mons["opcounters"] = new BsonDocument();
                var ops = mons["opcounters"].AsBsonDocument;
                ops.Add("insert", "");
                ops.Add("query", "");
                ops.Add("update", "");
            mons["metrics"] = new BsonDocument();
                var metrics = mons["metrics"].AsBsonDocument;
                metrics.Add("counters", new BsonDocument());
                    var counters = metrics["counters"].AsBsonDocument;
                    counters.Add("queryExecutor", "");
                    counters.Add("document", "");
                    counters.Add("operation", "");
                    counters.Add("cursor", "");
                    counters.Add("command", "");
            mons["asserts"] = new BsonDocument();
                var asserts = mons["asserts"].AsBsonDocument;
                asserts.Add("regular", "");
                asserts.Add("warning", "");
                asserts.Add("msg", "");
                asserts.Add("user", "");
                asserts.Add("rollovers", "");
            mons["locks"] = new BsonDocument();
                var locks = mons["locks"].AsBsonDocument;
                locks.Add("global", "");
                locks.Add("database", "");
                locks.Add("collection", "");
                locks.Add("metadata", "");
                locks.Add("oplog", "");
                locks.Add("journal", "");
            mons["mongod"] = new BsonDocument();
                var mongod = mons["mongod"].AsBsonDocument;
                mongod.Add("shardCursorCache", "");
                mongod.Add("opcountersRepl", "");
                mongod.Add("bytes", "");
                mongod.Add("extra_info", "");
                mongod.Add("backgroundFlushing", "");
            mons["_id"] = "";

    return mons;
}

void AddColumn(MConnection con, BsonDocument feed)
{
    var col = new DevExpress.XtraTreeList.Columns.TreeListColumn();
    col.Caption = con.Name;
    col.FieldName = con.Name;
    col.Name = con.Name;
    col.OptionsColumn.AllowEdit = false;
    col.OptionsColumn.AllowMove = false;
    col.OptionsColumn.AllowSort = false;
    col.Visible = true;
    col.VisibleIndex = grid.Columns.Count - 1;
    col.Width = 220;
    grid.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { col });
    // The connection is marked not pooled before opening the MMongo that the polling thread keeps
    // for this column.
    con.IsPooled = false;
    var mongo = new MMongo(con).Open();
    // The new entries land at index grid.Columns.Count - 1: with only Key present, the first
    // server becomes column 1 and each list reaches length 2.
    _colMongos.Add(mongo);
    lock (this)
    {
        _feed.Add(feed);
        _doUpdate.Add(false);
    }

    // ADD CONTROLS
    barRemove.DropDown.Items.Add(col.Caption, null, RemoveRequested).Tag = grid.Columns.Count - 1;
    // The menu item's Tag holds the column index, which RemoveRequested uses to find this column's
    // list slots; Remove is enabled once any item exists.
    barRemove.Enabled = barRemove.DropDown.Items.Count > 0;

    // START THREAD
    Thread t = new Thread(new ParameterizedThreadStart(Job));
    // The column index is passed boxed as the thread argument and parsed back to an int in Job.
    t.Start(grid.Columns.Count - 1);
    _threads.Add(t);
}

private void barAddServer_Click(object sender, EventArgs e)
{
    MConnection conn = null;
    BsonDocument feed = null;

    WinConnections wcons = new WinConnections(SelectMode.Single);

    if (wcons.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
    {
        conn = wcons.Connection;

        try
        {
            // A short-lived connection fetches one status document so its field names can extend
            // the tree before the column and its thread are set up.
            using (MMongo mongo = new MMongo(conn).Open())
            {
                feed = mongo.Databases.ServerStatus();
            }

            BuildMonitorList_(feed);
            AddColumn(conn, feed);

            _toggleExpand = true;
        }
        catch (Exception ex)
        {
            // A failure in connecting, fetching or adding the column is shown in a message window,
            // and the dialog is still disposed below.
            new WinMessage("Unable to add Server Monitoring", ex).ShowDialog(this);
        }
    }

    wcons.Dispose();
}

/// <summary>
/// Polling loop that runs until its thread is aborted. ignoreFirst is true at start and after any
/// error. While it is true, a poll more than 25 seconds after stamp closes and reopens the
/// connection first. For example, after an error at t=0, polls up to t=25 only retry, and each poll
/// after that reconnects until one succeeds.
/// </summary>
void Job(object index)
{
    int i = int.Parse(index.ToString());
    int colIndex = i;
    bool ignoreFirst = true;
    DateTime start = DateTime.Now;
    DateTime stamp = start;

    TimeSpan soTinyWait = TimeSpan.FromMilliseconds(1.0);
    TimeSpan interval;

    while (true)
    {
        interval = TimeSpan.FromSeconds(0.0);
        DateTime waitStart = DateTime.Now;
        // The wait sleeps for the time still remaining, measured by the clock, and reads _interval
        // again on each pass, so a new interval chosen in the combo box applies to the next wait.
        while (interval.TotalSeconds < _interval.TotalSeconds)
        {
            TimeSpan remaining = _interval.Subtract(interval);
            // Sleeps at least 1 ms. With a 1 s interval and 0.98 s already passed, it sleeps about
            // 0.02 s more.
            Thread.Sleep(remaining > soTinyWait ? remaining : soTinyWait);
            interval = DateTime.Now.Subtract(waitStart);
        }

        BsonDocument doc;
        try
        {
            if (ignoreFirst && DateTime.Now.Subtract(stamp).TotalSeconds > 25.0)
            {
                _colMongos[colIndex].Close();
                _colMongos[colIndex].Open();
            }

            doc = _colMongos[colIndex].Databases.ServerStatus();

            if (ignoreFirst) ignoreFirst = false;
        }
        catch (Exception ex)
        {
            if (!ignoreFirst)
            {
                // stamp is reset only on the first error after a success, so a run of errors
                // measures the 25 seconds from its start.
                ignoreFirst = true;
                stamp = DateTime.Now;
            }

            // On error the column shows ERROR in the host row and the exception message in the
            // version and _id rows.
            BsonDocument err = new BsonDocument();
                err.Add("host", "ERROR");
                err.Add("version", ex.Message);
                err.Add("_id", ex.Message);

            doc = err;
        }

        // Setting the flag under the lock makes the UI timer redraw this column with the stored
        // document.
        lock (this)
        {
            _feed[colIndex] = doc;
            _doUpdate[colIndex] = true;
        }
    }
}

public bool DoGuiUpdates
{
    // Starting or stopping the UI refresh timer does not pause the polling threads; they keep
    // updating _feed.
    get { return timerGui.Enabled; }
    set { timerGui.Enabled = value; }
}

private void timerGui_Tick(object sender, EventArgs e)
{
    RefreshGui();
}

void RefreshGui()
{
    // A Windows Forms timer ticks on the UI thread, so the Invoke branch is taken only when
    // RefreshGui is called from another thread.
    if (InvokeRequired)
    {
        Invoke(new MethodInvoker(RefreshGui));
    }
    else
    {
        int i = 0;
        while (i < _doUpdate.Count)
        {
            grid.BeginUnboundLoad();
            // Slot 0 and removed slots are false and skipped. Flags are not cleared here, so a
            // column that has received data is redrawn on every tick.
            if (_doUpdate[i]) UpdateMonitors(i);
            grid.EndUnboundLoad();

            i += 1;
        }
    }
}

private void cboInterval_SelectedIndexChanged(object sender, EventArgs e)
{
    // Every item added in BuildGui is an MKeyValue holding a TimeSpan, so the cast matches them
    // all.
    _interval = (TimeSpan)(cboInterval.SelectedItem as MKeyValue).Value;
}

public override void HideMe()
{
    base.HideMe();
    DoGuiUpdates = false;
}

public override void ShowMe()
{
    base.ShowMe();
    DoGuiUpdates = true;
}

public override void CloseMe()
{
    base.CloseMe();
    // Calls the parameterless Dispose above, which stops all polling threads and closes their
    // connections.
    Dispose();
}

void RemoveRequested(object sender, EventArgs e)
{
    ToolStripMenuItem mi = sender as ToolStripMenuItem;
    int i = (int)mi.Tag;

    // The slots are cleared under the lock so that the UI timer's update does not read a
    // half-removed column.
    lock (this)
    {
        _doUpdate[i] = false;
        _threads[i].Abort(); _threads[i] = null;
        _colMongos[i].Close();
        _colMongos[i].Dispose(); _colMongos[i] = null;
    }

    // The column is hidden rather than removed, so every other column keeps its index and its list
    // slots stay aligned.
    grid.Columns[i].Visible = false;
    barRemove.DropDownItems.Remove(mi);
    barRemove.Enabled = barRemove.DropDown.Items.Count > 0;
}

private void barToggle_Click(object sender, EventArgs e)
{
    grid.BeginUnboundLoad();
    ToggleItems(grid.Nodes);
    grid.EndUnboundLoad();

    // Flipping after the walk makes clicks alternate between expanding and collapsing every
    // branch.
    _toggleExpand = !_toggleExpand;
}

void ToggleItems(TreeListNodes stuff)
{
    foreach (TreeListNode node in stuff)
    {
        if (node.HasChildren)
        {
            node.Expanded = _toggleExpand;
            ToggleItems(node.Nodes);
        }
    }
}
} /// eoc
} /// eof
