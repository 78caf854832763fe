/*
 * Shows storage statistics for every collection of one MongoDB database as a tree list, with one
 * top-level row per collection and one child row per index. RenderMe runs in two phases: it opens
 * a connection, fetches a stats document per collection into _stats and totals chosen fields into
 * _sum, _cnt and _avg, then appends tree nodes whose cell values are percentages of those totals.
 * The custom-draw handler later replaces the cell text with raw values read back from _stats and
 * records full values in _tips, which the tooltip handler reads. Double-clicking a collection row
 * opens a matching node in the explorer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

namespace RenmeTo {   
    /// <summary>
    /// Database overview control; the Database setter triggers the fetch and render, and Refresh,
    /// Toggle and F5 act on the rendered tree.
    /// </summary>
    public class ComDBOverview : ComMDI {

        private System.ComponentModel.IContainer components = null;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private DevExpress.XtraTreeList.TreeList gridInfo;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colCount;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colSize;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colStorage;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colIndex;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colAvgObj;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repositoryItemProgressBar1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn colPadding;
        private System.Windows.Forms.ImageList nodeImages;
        private DevExpress.Utils.ToolTipController toolTipController1;
        private System.Windows.Forms.ToolStrip bar;
        private System.Windows.Forms.ToolStripButton bRefresh;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton bToggle;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repProgress2;

        /// <summary>
        /// When false, the next Toggle click expands every node; when true, it collapses them.
        /// </summary>
        private bool _collapsed;
        private string _db;
        /// <summary>
        /// Keyed by collection name, so rows are appended in sorted name order; the draw handler
        /// reads it back through each node's Tag.
        /// </summary>
        private SortedDictionary<string, MongoDB.Bson.BsonDocument> _stats;
        /// <summary>
        /// Per-field totals over all collections that have the field with a non-NaN value; also
        /// used as the footer totals.
        /// </summary>
        private Dictionary<string, double> _sum;
        private Dictionary<string, double> _avg;
        /// <summary>
        /// Number of collections that contributed to each field's total, the divisor for _avg.
        /// </summary>
        private Dictionary<string, int> _cnt;
        /// <summary>
        /// Collections fetched so far; passed to the status bar even when fetching fails partway.
        /// </summary>
        private int _count;
        /// <summary>
        /// Full display text per cell, keyed "{nodeId}-{fieldName}"; filled while cells are drawn.
        /// </summary>
        private Dictionary<string, string> _tips;

        public ComDBOverview() {
            InitializeComponent();
            _db = null;
            _stats = null;
            BuildGui();
            InitializeGui(null);
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null))  components.Dispose();
            base.Dispose(disposing);
        }

        #region Layout
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComDBOverview));
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.gridInfo = new DevExpress.XtraTreeList.TreeList();
            this.colName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colCount = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colSize = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemProgressBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.colStorage = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colIndex = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.colAvgObj = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repProgress2 = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.colPadding = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.nodeImages = new System.Windows.Forms.ImageList(this.components);
            this.toolTipController1 = new DevExpress.Utils.ToolTipController(this.components);
            this.bar = new System.Windows.Forms.ToolStrip();
            this.bRefresh = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.bToggle = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridInfo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repProgress2)).BeginInit();
            this.bar.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.gridInfo);
            this.kryptonPanel1.Controls.Add(this.bar);
            this.kryptonPanel1.Location = new System.Drawing.Point(645, 155);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(85, 57);
            this.kryptonPanel1.TabIndex = 13;
            // 
            // gridInfo
            // 
            this.gridInfo.Appearance.HeaderPanel.Font = new System.Drawing.Font("Open Sans", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridInfo.Appearance.HeaderPanel.Options.UseFont = true;
            this.gridInfo.Appearance.Row.Font = new System.Drawing.Font("Open Sans", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gridInfo.Appearance.Row.Options.UseFont = true;
            this.gridInfo.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.colName,
            this.colCount,
            this.colSize,
            this.colStorage,
            this.colIndex,
            this.colAvgObj,
            this.colPadding});
            this.gridInfo.Location = new System.Drawing.Point(-13, 1);
            this.gridInfo.LookAndFeel.SkinName = "Office 2010 Silver";
            this.gridInfo.LookAndFeel.UseDefaultLookAndFeel = false;
            this.gridInfo.LookAndFeel.UseWindowsXPTheme = true;
            this.gridInfo.Name = "gridInfo";
            this.gridInfo.OptionsBehavior.Editable = false;
            this.gridInfo.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.gridInfo.OptionsView.ShowSummaryFooter = true;
            this.gridInfo.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemProgressBar1,
            this.repProgress2});
            this.gridInfo.SelectImageList = this.nodeImages;
            this.gridInfo.Size = new System.Drawing.Size(98, 55);
            this.gridInfo.TabIndex = 5;
            this.gridInfo.ToolTipController = this.toolTipController1;
            this.gridInfo.TreeLineStyle = DevExpress.XtraTreeList.LineStyle.None;
            this.gridInfo.CustomDrawNodeCell += new DevExpress.XtraTreeList.CustomDrawNodeCellEventHandler(this.gridInfo_CustomDrawNodeCell);
            this.gridInfo.GetCustomSummaryValue += new DevExpress.XtraTreeList.GetCustomSummaryValueEventHandler(this.gridInfo_GetCustomSummaryValue);
            this.gridInfo.MouseDoubleClick += new MouseEventHandler(this.gridInfo_MouseDoubleClick);
            // 
            // colName
            // 
            this.colName.AppearanceHeader.Options.UseTextOptions = true;
            this.colName.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Near;
            this.colName.Caption = "Collection";
            this.colName.FieldName = "Collection";
            this.colName.MinWidth = 100;
            this.colName.Name = "colName";
            this.colName.OptionsColumn.AllowEdit = false;
            this.colName.OptionsColumn.AllowMove = false;
            this.colName.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            this.colName.SummaryFooterStrFormat = "Totals";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            this.colName.Width = 168;
            // 
            // colCount
            // 
            this.colCount.AppearanceCell.Options.UseTextOptions = true;
            this.colCount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colCount.AppearanceHeader.Options.UseTextOptions = true;
            this.colCount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colCount.Caption = "Count";
            this.colCount.FieldName = "Count";
            this.colCount.Name = "colCount";
            this.colCount.OptionsColumn.AllowEdit = false;
            this.colCount.OptionsColumn.AllowMove = false;
            this.colCount.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Count;
            this.colCount.SummaryFooterStrFormat = "{0}";
            this.colCount.Visible = true;
            this.colCount.VisibleIndex = 1;
            this.colCount.Width = 130;
            // 
            // colSize
            // 
            this.colSize.AppearanceCell.Options.UseTextOptions = true;
            this.colSize.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colSize.AppearanceHeader.Options.UseTextOptions = true;
            this.colSize.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colSize.Caption = "Data";
            this.colSize.ColumnEdit = this.repProgress2;
            this.colSize.FieldName = "size";
            this.colSize.Name = "colSize";
            this.colSize.OptionsColumn.AllowEdit = false;
            this.colSize.OptionsColumn.AllowMove = false;
            this.colSize.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            this.colSize.Visible = true;
            this.colSize.VisibleIndex = 2;
            this.colSize.Width = 130;
            // 
            // repositoryItemProgressBar1
            // 
            this.repositoryItemProgressBar1.Appearance.BackColor = System.Drawing.Color.Blue;
            this.repositoryItemProgressBar1.LookAndFeel.UseWindowsXPTheme = true;
            this.repositoryItemProgressBar1.Name = "repositoryItemProgressBar1";
            this.repositoryItemProgressBar1.ShowTitle = true;
            this.repositoryItemProgressBar1.Step = 5;
            // 
            // colStorage
            // 
            this.colStorage.AppearanceCell.Options.UseTextOptions = true;
            this.colStorage.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colStorage.AppearanceHeader.Options.UseTextOptions = true;
            this.colStorage.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colStorage.Caption = "Storage";
            this.colStorage.ColumnEdit = this.repProgress2;
            this.colStorage.FieldName = "storageSize";
            this.colStorage.Name = "colStorage";
            this.colStorage.OptionsColumn.AllowEdit = false;
            this.colStorage.OptionsColumn.AllowMove = false;
            this.colStorage.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            this.colStorage.Visible = true;
            this.colStorage.VisibleIndex = 3;
            this.colStorage.Width = 130;
            // 
            // colIndex
            // 
            this.colIndex.AppearanceCell.Options.UseTextOptions = true;
            this.colIndex.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colIndex.AppearanceHeader.Options.UseTextOptions = true;
            this.colIndex.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colIndex.Caption = "Index";
            this.colIndex.ColumnEdit = this.repProgress2;
            this.colIndex.FieldName = "totalIndexSize";
            this.colIndex.Name = "colIndex";
            this.colIndex.OptionsColumn.AllowEdit = false;
            this.colIndex.OptionsColumn.AllowMove = false;
            this.colIndex.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            this.colIndex.Visible = true;
            this.colIndex.VisibleIndex = 4;
            this.colIndex.Width = 130;
            // 
            // colAvgObj
            // 
            this.colAvgObj.AppearanceCell.Options.UseTextOptions = true;
            this.colAvgObj.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colAvgObj.AppearanceHeader.Options.UseTextOptions = true;
            this.colAvgObj.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colAvgObj.Caption = "Avg Obj";
            this.colAvgObj.ColumnEdit = this.repProgress2;
            this.colAvgObj.FieldName = "avgObjSize";
            this.colAvgObj.Name = "colAvgObj";
            this.colAvgObj.OptionsColumn.AllowEdit = false;
            this.colAvgObj.OptionsColumn.AllowMove = false;
            this.colAvgObj.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            this.colAvgObj.Visible = true;
            this.colAvgObj.VisibleIndex = 5;
            this.colAvgObj.Width = 130;
            // 
            // repProgress2
            // 
            this.repProgress2.Appearance.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.repProgress2.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.repProgress2.LookAndFeel.SkinName = "Office 2010 Silver";
            this.repProgress2.LookAndFeel.UseDefaultLookAndFeel = false;
            this.repProgress2.Name = "repProgress2";
            this.repProgress2.ProgressViewStyle = DevExpress.XtraEditors.Controls.ProgressViewStyle.Solid;
            this.repProgress2.ShowTitle = true;
            this.repProgress2.Step = 5;
            // 
            // colPadding
            // 
            this.colPadding.AppearanceCell.Options.UseTextOptions = true;
            this.colPadding.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colPadding.AppearanceHeader.Options.UseTextOptions = true;
            this.colPadding.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.colPadding.Caption = "Padding";
            this.colPadding.ColumnEdit = this.repProgress2;
            this.colPadding.FieldName = "paddingFactor";
            this.colPadding.Name = "colPadding";
            this.colPadding.OptionsColumn.AllowEdit = false;
            this.colPadding.OptionsColumn.AllowMove = false;
            this.colPadding.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Custom;
            this.colPadding.Visible = true;
            this.colPadding.VisibleIndex = 6;
            this.colPadding.Width = 130;
            // 
            // nodeImages
            // 
            this.nodeImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("nodeImages.ImageStream")));
            this.nodeImages.TransparentColor = System.Drawing.Color.Transparent;
            this.nodeImages.Images.SetKeyName(0, "database.png");
            this.nodeImages.Images.SetKeyName(1, "collections.png");
            // 
            // toolTipController1
            // 
            this.toolTipController1.GetActiveObjectInfo += new DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventHandler(this.toolTipController1_GetActiveObjectInfo);
            // 
            // bar
            // 
            this.bar.Font = new System.Drawing.Font("Open Sans", 9F);
            this.bar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.bar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bRefresh,
            this.toolStripSeparator1,
            this.bToggle});
            this.bar.Location = new System.Drawing.Point(0, 0);
            this.bar.Name = "bar";
            this.bar.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.bar.Size = new System.Drawing.Size(83, 55);
            this.bar.TabIndex = 6;
            this.bar.Text = "toolStrip2";
            // 
            // bRefresh
            // 
            this.bRefresh.Image = ((System.Drawing.Image)(resources.GetObject("bRefresh.Image")));
            this.bRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bRefresh.Name = "bRefresh";
            this.bRefresh.Size = new System.Drawing.Size(107, 20);
            this.bRefresh.Text = "&Refresh";
            this.bRefresh.Click += new System.EventHandler(this.bRefresh_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(91, 6);
            // 
            // bToggle
            // 
            this.bToggle.Image = ((System.Drawing.Image)(resources.GetObject("bToggle.Image")));
            this.bToggle.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bToggle.Name = "bToggle";
            this.bToggle.Size = new System.Drawing.Size(89, 20);
            this.bToggle.Text = "Toggle";
            this.bToggle.Click += new System.EventHandler(this.bToggle_Click);
            // 
            // ComDBOverview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 18F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kryptonPanel1);
            this.Name = "ComDBOverview";
            this.Size = new System.Drawing.Size(547, 182);
            this.Load += new System.EventHandler(this.ComDBOverview_Load);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridInfo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemProgressBar1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repProgress2)).EndInit();
            this.bar.ResumeLayout(false);
            this.bar.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// Docking to Fill makes the panel and tree cover the whole control, overriding the
        /// designer's fixed positions.
        /// </summary>
        private void BuildGui() {
            _usesCollection = false;
            kryptonPanel1.Dock = DockStyle.Fill;
            gridInfo.Dock = DockStyle.Fill;
        }

        private void ComDBOverview_Load(object sender, EventArgs e) {
            LoadRender();
        }

        #region Properties
        public override string Database {
            get { return _db; }
            // Nodes are cleared before rendering because RenderMe only appends, so rows would
            // otherwise pile up.
            set { _db = value; Refresh(); gridInfo.Nodes.Clear(); RenderGui(); }
        }
        #endregion

        #region Rendering
        protected override void RenderMe() {
            _count = 0;


            _stats = new SortedDictionary<string, MongoDB.Bson.BsonDocument>();
            _tips = new Dictionary<string, string>();
            // Stat field names that are totalled; size, storageSize and totalIndexSize also serve
            // as column FieldNames, which lets the footer look up _sum by column.
            string[] columnShortList = new string[] 
            { 
                "count", 
                "size", 
                "avgObjSize", 
                "storageSize", 
                "shardsStorageSize", 
                "count", 
                "paddingFactor", 
                "totalIndexSize" 
            };

            MMongo c = new MMongo(Connection);
            try {
                StatusBar.BeginExecution(this);

                MMongo m = c.Open();
                string[] lst = c.Collections.GetIV(this.Database);
                
                _sum = new Dictionary<string, double>();
                _cnt = new Dictionary<string, int>();
                
                // Every key starts at zero so the accumulation and averaging below never meet a
                // missing key.
                foreach(string k in columnShortList) {
                    _sum[k] = 0;
                    _cnt[k] = 0;
                }

                string rep = "";
                foreach(string sc in lst) {
                    MongoDB.Bson.BsonDocument doc = c.Collections.Stats(this.Database, sc);
                    _stats[sc] = doc;
                    _count++;
                    foreach(string col in columnShortList) {
                        // Skipping absent fields keeps _cnt equal to the number of collections
                        // that really report the field.
                        if (!doc.Contains(col)) continue;

                        double value = Convert.ToDouble(doc[col].RawValue);
                        if (!Double.IsNaN(value)) {
                            _sum[col] = _sum[col] + value; ;
                            _cnt[col] = _cnt[col] + 1;
                        }
                    }
                    // Builds a newline-separated log with one line per fetched collection, stored
                    // once all are fetched.
                    rep += String.IsNullOrEmpty(rep) ? "Fetched collection " + sc : Environment.NewLine + "Fetched collection " + sc;
                }

                StoreHistory(rep);
                _avg = new Dictionary<string, double>();
                // Example: size totals 3000 over 3 collections give 1000; a field no collection
                // reported is 0/0 in double arithmetic, which yields NaN.
                foreach(string col in columnShortList) 
                    _avg[col] = _sum[col] / _cnt[col];

                StatusBar.FinishExecution(this, _count);
            }
            catch (Exception ex) {
                // On failure the error is shown and rendering is skipped, but the finally block
                // still closes the connection.
                StatusBar.FinishExecution(this, _count);
                DialogResult result = new WinMessage("Error during DBStats execution", ex).ShowDialog(this);
                return;
            }

            finally {
                c.Close();
            }

            // Second phase: build nodes from the fetched stats and report the render time.
            StatusBar.BeginRenderView(_dummyView);
            RenmeTo.MTimer t = new RenmeTo.MTimer().Start();

            try {
                foreach (string c1 in _stats.Keys) {
                    MongoDB.Bson.BsonDocument doc = _stats[c1];
                    // Values follow column order; the progress-bar columns get a 0–100 share of
                    // the field total, e.g. size 250 of a 1000 total gives 25.
                    TreeListNode n1 = gridInfo.AppendNode(new object[] { 
                        c1, 
                        Convert.ToInt32(doc["count"].RawValue).ToString("n0", System.Globalization.CultureInfo.InvariantCulture), 
                        this.GetPercentB(doc,_sum,"size"), 
                        this.GetPercentB(doc,_sum,"storageSize"), 
                        this.GetPercentB(doc,_sum,"totalIndexSize"), 
                        this.GetPercentB(doc,_sum,"avgObjSize"), 
                        this.GetPercentB(doc,_sum,"paddingFactor")}, 
                        null);
                    // The collection name in Tag is the key the draw handler uses to find this
                    // row's stats.
                    n1.Tag = c1;
                    n1.ImageIndex = 0;
                    n1.SelectImageIndex = 0;

                    // Each index becomes a child row whose third value, in the Data column, is its
                    // share of the summed index sizes.
                    MongoDB.Bson.BsonDocument subdocs = _stats[c1]["indexSizes"] as MongoDB.Bson.BsonDocument;
                    foreach (string c2 in subdocs.Names) {
                        TreeListNode n2 = gridInfo.AppendNode(new object[] { 
                            c2, 
                            "", 
                            this.GetPercent(subdocs[c2],_sum["totalIndexSize"]) }
                            , n1);
                        n2.Tag = c2;
                        n2.ImageIndex = 1;
                        n2.SelectImageIndex = 1;
                    }
                }
            }
            catch (Exception ex) {
                // Rendering errors are reported, but the timer still stops and the status bar is
                // still told rendering finished.
                new WinMessage("Error during rendering operation", ex).ShowDialog(this);
            }

            TimeSpan span = t.Stop();
            StatusBar.FinishRenderView(_dummyView, t.Time);

        }

        /// <summary>
        /// Converts a BSON number into a rounded percentage of sum; a sum of 0 or -1 gives 0, a
        /// double -1 is passed through as -1, and non-numeric types give 0. Math.Round rounds
        /// halves to even, so 12.5 becomes 12.
        /// </summary>
        private int GetPercent(MongoDB.Bson.BsonValue value, double sum) {
            if (sum == 0 || sum == -1) return 0;
            double res = 0;
            if (value.IsInt32) res = ((double)value.AsInt32 * 100) / sum;
            if (value.IsInt64) res = ((double)value.AsInt64 * 100) / sum;
            if (value.IsDouble) {
                if (value.AsDouble == -1) return -1;
                res = ((double)value.AsDouble * 100) / sum;
            }
            if (Double.IsNaN(res)) return 0;
            return Convert.ToInt32(Math.Round(res));
        }

        /// <summary>
        /// Missing field in the document or the totals yields 0 instead of throwing.
        /// </summary>
        private int GetPercentB(MongoDB.Bson.BsonDocument doc, Dictionary<string, double> sum, string key) {
            if (!doc.Contains(key)) return 0;
            if (!sum.ContainsKey(key)) return 0;
            return this.GetPercent(doc[key], sum[key]);
        }

        /// <summary>
        /// Only progress-bar cells are rewritten; the bar length still comes from the percentage
        /// value while the text shows the actual figure.
        /// </summary>
        private void gridInfo_CustomDrawNodeCell(object sender, CustomDrawNodeCellEventArgs e) {
            if (e.Column.ColumnEdit == null || e.Column.ColumnEdit.GetType() != typeof(RepositoryItemProgressBar)) return;
            // Null values appear in the unused columns of index rows; their text is blanked.
            if (e.CellValue == null) {
                e.CellText = "";
                return;
            }

            if (e.Node.ParentNode == null) {
                string node = e.Node.Tag.ToString();
                MongoDB.Bson.BsonDocument doc = _stats[node];
                if (!doc.Contains(e.Column.FieldName)) {
                    e.CellText = "";
                    return;
                }

                MongoDB.Bson.BsonValue current = _stats[node][e.Column.FieldName];
                // Average object size and padding factor are plain numbers, not byte counts, so
                // they are not formatted as sizes.
                if (e.Column.FieldName.Equals(colAvgObj.FieldName) || e.Column.FieldName.Equals(colPadding.FieldName)) {
                    double value = Convert.ToDouble(current.RawValue);
                    e.CellText = Double.IsNaN(value) ? "" : String.Format("{0:n0}",value);
                }
                else
                    e.CellText = "\u2248 " + MUtil.IO.DisplayBytes(Convert.ToInt64(current.RawValue));

                // Same key format as the tooltip handler, so a tooltip exists only for cells
                // already drawn.
                _tips[String.Format("{0}-{1}", e.Node.Id, e.Column.FieldName)] = MUtil.Bson.DisplayUI(current, null).ToString();
            }
            else {
                // Index rows hold the index name in Tag and take the collection name from the
                // parent row, then show that index's byte size.
                string colfield = e.Node.Tag.ToString();
                string node = e.Node.ParentNode.Tag.ToString();

                MongoDB.Bson.BsonValue current = (_stats[node]["indexSizes"] as MongoDB.Bson.BsonDocument)[colfield];
                e.CellText = "\u2248 " + MUtil.IO.DisplayBytes(Convert.ToInt64(current.RawValue));

                _tips[String.Format("{0}-{1}", e.Node.Id, e.Column.FieldName)] = MUtil.Bson.DisplayUI(current, null).ToString();
            }

        }

        /// <summary>
        /// Footer values: average columns show the cross-collection average with two decimals, byte
        /// columns show the approximate total size; the Collection footer keeps its fixed text.
        /// </summary>
        private void gridInfo_GetCustomSummaryValue(object sender, DevExpress.XtraTreeList.GetCustomSummaryValueEventArgs e) {
            if (!e.IsSummaryFooter) return;
            if (e.Column.FieldName.Equals(colName.FieldName)) return;
            if (e.Column.FieldName.Equals(colAvgObj.FieldName) || e.Column.FieldName.Equals(colPadding.FieldName))
                e.CustomValue = _avg == null ? "" : String.Format("{0:n2}", _avg[e.Column.FieldName]);
            else
                e.CustomValue = _sum == null ? "" : "\u2248 " + MUtil.IO.DisplayBytes((long)_sum[e.Column.FieldName]);
        }

        private void gridInfo_MouseDoubleClick(object sender, MouseEventArgs e) {
            DevExpress.XtraTreeList.TreeListHitInfo hit = gridInfo.CalcHitInfo(gridInfo.PointToClient(Control.MousePosition));
            if (hit.Node == null) return;
            // Index rows sit at level 1 and are ignored; only collection rows open an explorer
            // node.
            if (hit.Node.Level == 1) return;
            string child = hit.Node.GetValue(0).ToString();


            // Resolves the explorer node for this connection and then for this database, under
            // which the target node is searched.
            MTreeNode root = MGlobal.Get().Explorer.SearchNode(Connection);
            RenmeTo.MTreeNode dbnode = MGlobal.Get().Explorer.SearchNode(root, MongoTreeItem.Database, this.Database);


            RenmeTo.MTreeNode usenode = null;

            // Suffixes in the row name decide which kind of explorer node is searched for, after
            // the suffix is removed. The tree has no data-file or free-list nodes: those find none.
            if (child.EndsWith(".ns"))  {
                child = child.Substring(0, child.Length - 3);
                usenode = MGlobal.Get().Explorer.SearchNode(dbnode, MongoTreeItem.Collection, child);
            }
            else if (child.EndsWith(".0")) {
                child = child.Substring(0, child.Length - 2);
                usenode = MGlobal.Get().Explorer.SearchNode(dbnode, MongoTreeItem.Placeholder, child);
            }
            else if (child == "$freelist.1") {
                usenode = MGlobal.Get().Explorer.SearchNode(dbnode, MongoTreeItem.Placeholder, null);
            }
            else {
                usenode = MGlobal.Get().Explorer.SearchNode(dbnode, MongoTreeItem.Index, child);
            }

            // Opens the found node as if it had been double-clicked in the explorer.
            MGlobal.Get().Explorer.DoubleClickMe(usenode);

        }

        private void toolTipController1_GetActiveObjectInfo(object sender, DevExpress.Utils.ToolTipControllerGetActiveObjectInfoEventArgs e) {
            if (!(e.SelectedControl is DevExpress.XtraTreeList.TreeList)) return;
            DevExpress.XtraTreeList.TreeList tree = gridInfo;
            DevExpress.XtraTreeList.TreeListHitInfo hit = tree.CalcHitInfo(e.ControlMousePosition);
            // Only cells get tooltips, and only when the draw handler has stored text for that
            // node and column.
            if (hit.HitInfoType == DevExpress.XtraTreeList.HitInfoType.Cell) {
                object info = new DevExpress.XtraTreeList.ViewInfo.TreeListCellToolTipInfo(hit.Node, hit.Column, null);
                string key = String.Format("{0}-{1}", hit.Node.Id, hit.Column.FieldName);
                if (_tips.ContainsKey(key))
                    e.Info = new DevExpress.Utils.ToolTipControlInfo(info, _tips[key]);
            }
        }

        private void bRefresh_Click(object sender, EventArgs e) {
            gridInfo.Nodes.Clear();
            // The toggle state is reset because the rebuilt nodes start collapsed, so the next
            // Toggle click expands them.
            RenderGui();
            _collapsed = false;
        }

        private void bToggle_Click(object sender, EventArgs e) {
            if (!_collapsed) gridInfo.ExpandAll();
            else gridInfo.CollapseAll();
            _collapsed = !_collapsed;
        }
        #endregion

        public override void InterceptKey(KeyEventArgs k) {
            // F5 behaves like the Refresh button and is marked handled so it goes no further.
            if (k.KeyCode == Keys.F5) {
                bRefresh_Click(null, null);
                k.Handled = true;
            }
        }

    }
}
