/*
 * Maps tables from a chosen source database server into the destination Mongo connection and
 * database that the caller assigns through Connection and Database. The user picks a server type,
 * connects through WinConnect to fill the database list, and picks a database, which loads its
 * tables into the checkable tree grid. Checks and edited mapping names are copied into each node's
 * MStored tag. Import sizes the progress bar, switches the UI to Executing and runs DoImport on a
 * thread-pool thread. Each table's DocumentImported event and the final ImportOver call are
 * marshalled back to the UI thread, which advances the counters and then resets the form.
 */
namespace RenmeTo {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using DevExpress.XtraTreeList;
    using DevExpress.XtraTreeList.Nodes;
    using Microsoft.JScript;
    using ComponentFactory.Krypton.Toolkit;


    public partial class WinImportDB : KryptonForm, IMConnected, IMDatabase {

        /// <summary>
        /// Documents counted by table_DocumentImported during the current import; it is reset when
        /// an import starts, and ImportOver reports it in both the success and the error message.
        /// </summary>
        private double _total = 0;
        /// <summary>
        /// Destination database name; the Database setter also copies it into the window title.
        /// </summary>
        private string _dbname = null;
        private MConnection _mongo = null;                           // 目的Mongo服务器连接。
        /// <summary>
        /// Index 0 (MongoDB) is the only type the free edition may keep;
        /// cboType_SelectedIndexChanged resets any other choice back to it.
        /// </summary>
        private MKeyValue[] _supported = new []{
            new MKeyValue("MongoDB", DBServer.Mongo),
            new MKeyValue("MySQL Server", DBServer.MySql),
            new MKeyValue("PostgreSQL Server", DBServer.Postgre),
            new MKeyValue("PostgreSQL Server (alternate driver)", DBServer.NPostgre),
            new MKeyValue("Oracle/SQL Server (Dev)",DBServer.SqlServer)
        };
        private int _typeIndex = 0;                                 // 记录cboType.SelectedIndex的上一个值。
        private MConnection _srcConn = null;                        // 源数据库服务器连接。
        /// <summary>
        /// Tables of the selected source database; each stays subscribed to DocumentImported while
        /// held here, and ClearTables unsubscribes them before the array is replaced or dropped.
        /// </summary>
        private MTable[] _tables = null;
        /// <summary>
        /// Server type preselected in cboType, taken from the constructor argument.
        /// </summary>
        private DBServer _first = DBServer.MySql;
        /// <summary>
        /// Current UI mode; btnImport_Click reads it to choose between stopping and starting, and
        /// FormClosing reads it to refuse closing.
        /// </summary>
        private ActionMode _mode = ActionMode.Ready;
        /// <summary>
        /// Set on the UI thread by the Stop press and read by the DoImport worker only between
        /// tables.
        /// </summary>
        private bool _stop = false;
        /// <summary>
        /// Documents counted since the bar last advanced; it wraps to 0 each time it reaches
        /// _multiplier.
        /// </summary>
        private int _imported = 0;
        /// <summary>
        /// Example: with 2500 records and _multiplier 100, the bar Maximum is 25 and every 100th
        /// document adds one step; with 1, each document adds a step.
        /// </summary>
        private int _multiplier = 1;                                // 进度条步进的数值。

        /// <summary>
        /// InitializeComponent must run first because BuildGui fills and selects controls it
        /// creates.
        /// </summary>
        public WinImportDB(DBServer type) {
            InitializeComponent();          									
            _first = type;
            this.BuildGui();      
        }

        private void BuildGui() {
            cboType.Items.AddRange(_supported);
            // Setting SelectedItem raises cboType_SelectedIndexChanged, so the edition check and
            // the state reset also apply to the preselected type.
            cboType.SelectedItem = MKeyValue.FindByValue(_first, _supported);
            this.UpdateUI_ImportMode(ActionMode.Ready);
        }

        /// <summary>
        /// Executing disables every input that could change the connection, database or table
        /// selection while the worker reads _tables, and recaptions the buttons as Stop and
        /// Minimize; Ready and Done restore the same state. A mode outside these cases only updates
        /// _mode.
        /// </summary>
        private void UpdateUI_ImportMode(ActionMode mode) {
            _mode = mode;
            switch (mode) {
                case ActionMode.Executing: {
                    this.chkDataType.Enabled = false;
                    this.chkShowAll.Enabled = false;
                    this.dbgrid.Enabled = false;
                    this.cboType.Enabled = false;
                    this.lblServer.Enabled = false;
                    this.cboDB.Enabled = false;
                    this.txtConnection.Enabled = false;
                    this.kbConnection.Enabled = false;
                    this.lblTable.Enabled = false;
                    this.lblDB.Enabled = false;
                    this.lblconn.Enabled = false;

                    // 导入进度条
                    this.progress.Visible = true;

                    // “导入”按钮的显示
                    this.kbImport.Text = "停止(&S)";
                    // “关闭”按钮的显示
                    this.kbClose.Text = "最小化(&M)";

                    // 控制按钮状态
                    this.kbClose.Enabled = true;
                    this.kbImport.Enabled = true;

                    // 导入表名称显示
                    this.whichTable.Visible = true;
                    break;
                }

                case ActionMode.Ready:
                case ActionMode.Done: {
                    this.chkDataType.Enabled = true;
                    this.chkShowAll.Enabled = true;
                    this.dbgrid.Enabled = true;
                    this.cboType.Enabled = true;
                    this.lblServer.Enabled = true;
                    this.cboDB.Enabled = true;
                    this.txtConnection.Enabled = true;
                    this.kbConnection.Enabled = true;
                    this.lblTable.Enabled = true;
                    this.lblDB.Enabled = true;
                    this.lblconn.Enabled = true;

                    // 导入进度条
                    this.progress.Visible = false;

                    // “导入”按钮的显示
                    this.kbImport.Text = "导入(&P)";
                    // “关闭”按钮的显示
                    this.kbClose.Text = "关闭(&C)";
                    // 控制按钮状态
                    this.kbClose.Enabled = true;
                    this.kbImport.Enabled = true;

                    // 导入表名称显示
                    this.whichTable.Visible = false;
                    break;
                }
            }
        }

        /// <summary>
        /// DoImport passes this connection, with Database, to each table's ImportTo.
        /// </summary>
        public MConnection Connection {
            get { return _mongo; }
            set { _mongo = value; }
        }

        public string Database {
            get { return _dbname; }
            set { _dbname = value; this.Text = "映射 - " + _dbname; }
        }

        /// <summary>
        /// Example on the free edition: _typeIndex is 0 and the user picks index 2; the pay dialog
        /// shows, and setting SelectedIndex to 0 re-enters this handler, where 0 equals _typeIndex.
        /// Back in the outer call the index is again 0, so nothing is cleared.
        /// </summary>
        private void cboType_SelectedIndexChanged(object sender, EventArgs e) {
            if (MLicense.GetEdition() == Edition.Free && cboType.SelectedIndex > 0) {
                WinPleasePay dlgPay = new WinPleasePay(2);
                DialogResult drPay = dlgPay.ShowDialog(this);
                dlgPay.Dispose(); dlgPay = null;
                cboType.SelectedIndex = 0;
            }

            // A real type change drops the source connection, tables, connection text, database
            // list and grid, because all of them belonged to the previous server.
            if (_typeIndex != cboType.SelectedIndex) {
                _typeIndex = cboType.SelectedIndex;
                _srcConn = null;
                ClearTables();
                txtConnection.Text = null;
                cboDB.Items.Clear();
                dbgrid.Nodes.Clear();
            }
        }

        /// <summary>
        /// Any dialog result other than Cancel takes the dialog's connection and reloads the
        /// databases; the dialog is disposed either way.
        /// </summary>
        private void btnConnection_Click(object sender, EventArgs e) {
            WinConnect dlg = new WinConnect();
            dlg.DBType = (DBServer)((MKeyValue)cboType.SelectedItem).Value;
            DialogResult dr = dlg.ShowDialog(this);
            if (dr != DialogResult.Cancel) {
                _srcConn = dlg.Connection;
                LoadDatabases();
            }
            dlg.Dispose(); dlg = null;
        }

        private void LoadDatabases() {
            this.txtConnection.Text = _srcConn.Name;
            MDatabase db = MDatabase.Create(_srcConn);
            string[] rows = db.GetDatabases();
            List<string> dbnames = new List<string>();
            dbnames.AddRange(rows);
            // Names are sorted with the default string comparer before filling the combo box.
            dbnames.Sort();
            rows = dbnames.ToArray();
            
            cboDB.Items.Clear();
            cboDB.Items.AddRange(rows);

            // Tables from a previous database are released, unsubscribing their handlers.
            this.ClearTables();
        }

        /// <summary>
        /// Rebuilds the grid for the selected database. It subscribes each table to
        /// DocumentImported, then loads its fields and adds it under BeginUnboundLoad, so the tree
        /// is drawn once.
        /// </summary>
        private void LoadTables() {
            this.dbgrid.Nodes.Clear();
            if (cboDB.SelectedItem != null) {
                MDatabase db = MDatabase.Create(_srcConn);
                string[] rows = db.GetTables(cboDB.SelectedItem.ToString());
                // Old tables are released before _tables is replaced, so their handlers do not
                // stay attached.
                this.ClearTables();
                _tables = db.GetTableObj(cboDB.SelectedItem.ToString());
                if (_tables != null) {
                    foreach (MTable itm in _tables) {
                        itm.DocumentImported += new EventHandler(table_DocumentImported);
                    }
                }
                try {
                    this.dbgrid.BeginUnboundLoad();
                    foreach (MTable itm in _tables) {
                        itm.LoadFields();
                        itm.AddToGrid(this.dbgrid, null, true);
                    }
                    this.dbgrid.EndUnboundLoad();
                } catch (Exception ex) {
                    // EndUnboundLoad is repeated here so a failure does not leave the grid in load
                    // state.
                    this.dbgrid.EndUnboundLoad();
                    DialogResult dr = new WinMessage("数据表映射失败！", ex).ShowDialog(this);
                }
            }
        }

        private void cboDBs_SelectedValueChanged(object sender, EventArgs e) {
            LoadTables();
        }

        private void ClearTables() {
            if (_tables != null) {
                foreach (MTable itm in _tables) {
                    // Removing a new delegate instance works because delegate equality compares
                    // target and method.
                    itm.DocumentImported -= new EventHandler(table_DocumentImported);
                }
            }            
            _tables = null;
        }

        /// <summary>
        /// Calls dbgrid_AfterCheckNode directly so each top-level node's tag object and child nodes
        /// follow the new check state.
        /// </summary>
        private void chkShowAll_CheckedChanged(object sender, EventArgs e) {
            foreach (TreeListNode node in dbgrid.Nodes) {
                node.Checked = chkShowAll.Checked;
                dbgrid_AfterCheckNode(null, new NodeEventArgs(node));
            }            
        }

        private void dbgrid_TextChanged(object sender, EventArgs e) {
        }

        private void chkDataType_CheckedChanged(object sender, EventArgs e) {
            // When shown, the type column sits right after the name column.
            col2.VisibleIndex = 1;
            col2.Visible = chkDataType.Checked;
        }

        /// <summary>
        /// Copies the node's check state into its MStored tag, then applies it to each child and
        /// recurses, so checking a table checks all its fields. The cast assumes every node's Tag
        /// is an MStored.
        /// </summary>
        private void dbgrid_AfterCheckNode(object sender, NodeEventArgs e) {
            (e.Node.Tag as MStored).Checked = e.Node.Checked;
            foreach (TreeListNode node in e.Node.Nodes) {
                node.Checked = e.Node.Checked;
                dbgrid_AfterCheckNode(sender, new NodeEventArgs(node));
            }
        }

        private void dbgrid_CellValueChanged(object sender, CellValueChangedEventArgs e) {
            // A null value is ignored, keeping the previous mapping name.
            if (e.Value != null) (e.Node.Tag as MStored).NewName = e.Value.ToString();
        }
        

        private void btnImport_Click(object sender, EventArgs e) {
            if (_mode == ActionMode.Executing) {
                // The button reads Stop while importing: the import ends after the current table.
                _stop = true;
                kbImport.Enabled = false;
            } else if (_srcConn == null) {
                KryptonMessageBox.Show("源数据库服务器尚未连接！");
            } else if (cboDB.SelectedItem == null) {
                DialogResult dr = KryptonMessageBox.Show("请选择要映射的数据库");
                return;
            } else {
                // Counts tables whose own box is unchecked; if that equals the array length, no
                // table itself is selected and the import stops here.
                int tchecked = 0;
                foreach (MTable itm in _tables) {
                    if (itm.Checked == false) tchecked += 1;
                }
                if (tchecked == _tables.Length) {
                    DialogResult dr = KryptonMessageBox.Show("至少选择一个数据库表才能映射");
                    return;
                }

                long nums = 0;
                foreach (MTable itm in _tables) {
                    // A table counts toward the total when it or one of its fields is checked.
                    // DoImport uses the same rule, so the bar's maximum matches what is written.
                    if (!itm.Checked && !itm.FieldsChecked) continue;
                    nums += itm.GetNumRecords();
                }
                progress.Value = 0;
                // The integer division uses the same _multiplier as table_DocumentImported, so one
                // bar step matches one wrap of _imported.
                progress.Maximum = (int)(nums) / _multiplier;

                this.UpdateUI_ImportMode(ActionMode.Executing);

                _imported = 0;
                _total = 0;
                _stop = false;
                this.whichTable.Text = "";
                // The delegate's BeginInvoke runs DoImport on a thread-pool thread, keeping the UI
                // responsive; progress and completion return through Invoke.
                new System.Windows.Forms.MethodInvoker(this.DoImport).BeginInvoke(null, null);
            }
        }

        /// <summary>
        /// Runs off the UI thread; the timer measures the whole loop, including tables interrupted
        /// by an error.
        /// </summary>
        private void DoImport() {
            MTimer timer = new MTimer().Start();
            string tblName = "";
            try {
                foreach (MTable tbl in _tables) {
                    // Tables that are checked, or have a checked field, are imported in array
                    // order until Stop is pressed. tblName holds the table in progress so an
                    // error message can name it.
                    if (_stop) break;
                    if (tbl.Checked || tbl.FieldsChecked) {
                        tblName = tbl.Name;
                        long j = tbl.ImportTo(this.Connection, this.Database);
                    }
                }
                timer.Stop();
                this.ImportOver(null, _total, timer.Time);
            } catch (Exception ex) {
                // Wraps the failure with the name of the table in progress.
                Exception output = new Exception("映射数据表" + tblName + "发生错误!", ex);
                timer.Stop();
                // ImportOver formats _total rather than this argument, so documents written before
                // the error are still reported.
                this.ImportOver(output, 0, timer.Time);
            }
        }

        /// <summary>
        /// Signature matching ImportOver so the worker can marshal the call with Invoke.
        /// </summary>
        protected delegate void ImportTaskCompleted(Exception exc, double num, TimeSpan time);
        private void ImportOver(Exception exc, double records, TimeSpan time) {
            if (this.InvokeRequired) {
                ImportTaskCompleted fun = new ImportTaskCompleted(ImportOver);
                // Invoke is synchronous: the worker waits until the message is closed and the UI
                // is back in Ready mode.
                object obj = this.Invoke(fun, exc, records, time);                           // 以同步方式执行
            } else {
                if (exc != null) {
                    string msg = string.Format("总共 {0} 文档，运行时间 {1}！", _total, MTimer.TimeString(time));
                    DialogResult dr = new WinMessage(msg, exc).ShowDialog(this);
                } else {
                    string msg = string.Format("数据成功写入数据库！{0}总共 {1} 记录已经导入，{0}总共运行时间 {2}。", Environment.NewLine, _total, MTimer.TimeString(time));
                    DialogResult dr = KryptonMessageBox.Show(this, msg, "导入表完成");
                }
                this.UpdateUI_ImportMode(ActionMode.Ready);
            }
        }

        /// <summary>
        /// Raised once per imported document, from the worker thread; Invoke makes the worker wait
        /// while the UI thread updates the counters, label and bar.
        /// </summary>
        private void table_DocumentImported(object sender, EventArgs e) {
            if (this.InvokeRequired) {
                EventHandler fun = new EventHandler(table_DocumentImported);
                object obj = this.Invoke(fun, sender, e);
            } else {
                _total += 1;
                _imported += 1;
                if (_imported == _multiplier) {
                    _imported = 0;
                    if (sender != null) {
                        this.whichTable.Text = sender.ToString();
                        this.whichTable.Refresh();
                    }
                    // Prevents the bar from going past Maximum when more documents arrive than the
                    // record count predicted.
                    if (progress.Value < progress.Maximum) {
                        progress.Value += 1;
                        progress.Refresh();
                    }
                }
            }
        }

        /// <summary>
        /// Close passes through FormClosing, so during an import this button, captioned Minimize,
        /// does not close the form.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void WinImportMySql_FormClosing(object sender, FormClosingEventArgs e) {
            // Closing is refused while the worker runs, so the form stays alive for its Invoke
            // calls.
            if (_mode == ActionMode.Executing) {
                e.Cancel = true;
            }
        }
    }
}
