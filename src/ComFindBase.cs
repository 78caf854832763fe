/*
 * Hosts a query result in four tabs: a JSON tree with breadcrumbs, a table with breadcrumbs, plain
 * text, and an explain-plan tree. The BsonDocuments setter keeps the latest result in
 * _lastResult10 and passes it on to the views. Switching tabs wakes the chosen view and reports
 * its progress to the status bar. The More menu's export and visualize commands, the table's save
 * handler, and the native-viewer link all read that same cached array. The table's save handler is
 * only wired up while AllowInlineEditing is true.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MongoDB.Bson;
using System.IO;
using MongoDB.Driver;
using System.Diagnostics;

namespace RenmeTo {
    public partial class ComFindBase:ComMDIBackground, IMShowDocuments {
        string _collection;
        /// <summary>
        /// BuildGui must run after InitializeComponent because it moves designer-created controls
        /// onto new tabs. The explain tree is not passed to InitializeGui, so only the three result
        /// views are initialized there.
        /// </summary>
        public ComFindBase():base() {
            _collection = null;
            _lastResult10 = null;
            _allowInlineEditing = false;
            InitializeComponent();
            BuildGui();
            InitializeGui(new IMView[] { tree, table2, text2 });
        }

        #region TopControl management

        public void SetTopControl(Control ctrl, int distance) {
            if (ctrl != null) {
                // The optional control is pinned to the top-left at full width and stretches
                // horizontally with the control.
                ctrl.Location = new System.Drawing.Point(0, 0);
                ctrl.Width = Width;
                ctrl.Anchor = (AnchorStyles)((int)AnchorStyles.Left|(int)AnchorStyles.Top|(int)AnchorStyles.Right);
            }
            // The views start at distance from the top and fill the rest of the height.
            pnlViews.Top = distance;
            pnlViews.Height = Height - pnlViews.Top;
            pnlViews.Width = Width;
        }

        #endregion

        #region Gui management

        private void BuildGui() {
            // Tabs are added in a fixed order: JSON at index 0, Table at 1, Text at 2, Explain at
            // 3. The Views_Default setting below and ExplainTabVisible depend on these indexes.
            AddTab("JSON", knavigator).Controls.AddRange(new Control[] { gridCrumbs, tree } );

            gridCrumbs.Dock = DockStyle.Right;
            // Renderer2 links the breadcrumb bar to the view it drives.
            gridCrumbs.Renderer2 = tree;

            tree.Dock = DockStyle.Fill;
            tree.BringToFront();
            tree.LongRunning = true;
            tree.LongRunningCompleted += new EventHandler(AllViews_LongRunningCompleted);
            tree.QuickMenu.Show = true;
            tree.DocumentUpdated += new EventHandler(tree_DocumentUpdated);
            tree.InlineEditNewView += new EventHandler(tree_InlineEditNewView);

            AddTab("Table", knavigator).Controls.AddRange(new Control[] { table2, tableCrumbs} );

            tableCrumbs.Dock = DockStyle.Right;
            tableCrumbs.Renderer2 = table2;

            table2.Dock = DockStyle.Fill;
            table2.LongRunning = true;
            table2.LongRunningCompleted += new EventHandler(AllViews_LongRunningCompleted);
            table2.CellDoubleClicked += new MKeyValue.KeyValueHandler(table_CellDoubleClicked);

            AddTab("Text", knavigator).Controls.AddRange(new Control[] { kjsontext, kNative, text2 } );

            text2.Dock = DockStyle.Fill;
            text2.LongRunning = true;
            kjsontext.Dock = DockStyle.Top;
            kNative.Top = 13;
            // This uses Parent.Width, so it only works after AddRange has placed the link on the
            // Text tab. For example, a 614-wide page and a 200-wide link give Left = 614 - 210 =
            // 404.
            kNative.Left = kNative.Parent.Width - (kNative.Width + 10);
            kNative.Anchor = ((AnchorStyles)((int)AnchorStyles.Right | (int)AnchorStyles.Top));
            kNative.BringToFront();
            text2.LongRunningCompleted += new EventHandler(AllViews_LongRunningCompleted);
            text2.BringToFront();

            AddTab("Explain", knavigator).Controls.AddRange(new Control[] { kexplaintext, explainTree } );

            kexplaintext.Dock = DockStyle.Top;
            explainTree.Dock = DockStyle.Fill;
            explainTree.ExpandOnSingleDocument = true;
            explainTree.ArrayHints = explainTree.JsonHints = false;
            explainTree.SetColumnHeader(0, "Explain plan");
            explainTree.SetColumnVisibility(2, false);
            explainTree.BringToFront();
            explainTree.QuickMenu.Show = true;

            // Every view starts lazy, and then only the default tab's view is made eager. Value 0
            // picks the tree, 1 the table, and any other value the text view.
            tree.ActLazy = table2.ActLazy = text2.ActLazy = true;
            switch (RenmeTo.Properties.Settings.Default.Views_Default) {
                case 0: tree.ActLazy = false; break;
                case 1: table2.ActLazy = false; break;
                default: text2.ActLazy = false; break;
            }

            knavigator.SelectedIndex = RenmeTo.Properties.Settings.Default.Views_Default;
            // The handler is attached after SelectedIndex is set, so selecting the initial tab
            // does not run it.
            knavigator.SelectedPageChanged += new EventHandler(knavigator_SelectedPageChanged);
            knavigator.Dock = DockStyle.Fill;

            kVisualize.Click += new EventHandler(Visualize_Clicked);
            kExport.Click += new EventHandler(Export_Clicked);
        }
        #endregion

        #region Edit

        private void table2_RequestSaveValue(object source, MKeyValue item) {
            // The table packs its arguments into item: Key holds the row index, Value the field
            // name, and Tag the new BsonValue.
            int row = Convert.ToInt32(item.Key);
            string key = item.Value.ToString();
            BsonValue value = item.Tag as BsonValue;

            BsonDocument doc = null; MBsonData data = null; string[] path = null;

            try {
                // 1. Get data
                if (string.IsNullOrEmpty(tableCrumbs.Trail)) {
                    doc = _lastResult10[row];
                } else {
                    // A trail reads "row :: key :: key", for example "2 :: address :: geo": tmp[0] "2"
                    // picks the document and the remaining entries, "address" and "geo", become
                    // the path inside it.
                    string[] tmp = tableCrumbs.Trail.Split(new string[] { " :: " }, StringSplitOptions.RemoveEmptyEntries);
                    // With a trail of just "2", path becomes an empty array and the loop below
                    // never runs.
                    doc = _lastResult10[Convert.ToInt32(tmp[0])];
                    path = tmp.Length == 1 ? new string[0] : new string[tmp.Length - 1];
                    for (int i = 1; i < tmp.Length; i++) path[i - 1] = tmp[i];
                }
                data = new MBsonData(doc);

                // 2. Verify
                BsonDocument[] found = data.Find(this);
                // The save only goes ahead when the cached document still matches exactly one
                // stored document.
                if (found.Length > 1) throw new Exception("Several matching documents found");
                if (found.Length <= 0) throw new Exception("Original data not found any more");

                // 3. Update
                if (string.IsNullOrEmpty(tableCrumbs.Trail)) {
                    // At top level, only the edited field is changed, through a $set update.
                    SafeModeResult safe = data.Update(this, new BsonDocument("$set", new BsonDocument(key, value)));
                    if (!safe.Ok) throw new MException(safe);

                } else {
                    BsonValue value2 = MUtil.Bson.NavigatePath(doc, path);
                    if (value2.IsBsonDocument) {
                        // When the table is nested, the field is set on the sub-document found by
                        // walking the trail's path inside doc. The save is then done through
                        // SaveTo with found[0].
                        value2[key] = value;
                        data.SaveTo(this, found[0]);
                    } else {
                        throw new Exception("Only document editing is allowed");
                    }
                }

                // Done
            } catch (Exception ex) {
                // Errors are not rethrown; they are handed to the table through EditError.
                table2.EditError = ex;
            }
        }

        private void tree_InlineEditNewView(object sender, EventArgs e) {
            KeyValueEventArg ea = e as KeyValueEventArg;
            // The event carries the command in KeyValue.Value and its arguments in KeyValue.Tag;
            // they are passed on with LaunchNode.
            Commands cmd = (Commands) ea.KeyValue.Value;
            object[] args = ea.KeyValue.Tag as object[];
            MGlobal.Get().Explorer.RaiseCommand(LaunchNode, cmd, args);
        }

        void tree_DocumentUpdated(object sender, EventArgs e) {
            // Each view is assigned its own documents again so that its setter runs once more
            // after the tree has changed a document.
            table2.BsonDocuments = table2.BsonDocuments;
            text2.BsonDocuments = text2.BsonDocuments;
        }

        private void table_CellDoubleClicked(object source, MKeyValue item) {
            // Only cells that hold a sub-document extend the trail. Double-clicking a scalar cell
            // does nothing here.
            if (item != null && item.Tag != null && item.Tag is BsonDocument) {
                if (string.IsNullOrEmpty(tableCrumbs.Trail)) {
                    // The first drill-in stores the row (the Y of the cell point) and the key;
                    // later drill-ins only append keys, which keeps the format that
                    // table2_RequestSaveValue and ComCrumbs split on " :: ".
                    tableCrumbs.Trail = string.Format("{0} :: {1}", ((System.Drawing.Point)item.Value).Y, item.Key);
                } else {
                    tableCrumbs.Trail += (" :: " + item.Key);
                }
            }
        }
        #endregion

        #region data-received event handling
        void AllViews_LongRunningCompleted(object sender, EventArgs e) {
            // The sender is expected to be one of the views subscribed in BuildGui, which all
            // implement IMView.
            StatusBar.FinishRenderView( (sender as IMView) , (sender as IMView).LoadTime);
        }
        #endregion

        /// <summary>
        /// Currently selected view
        /// </summary>
        public IMView ActiveView {
            get {
                // Contains also searches nested controls. On the Explain page none of the three
                // views is found, so the result is null.
                if (knavigator.SelectedPage.Contains(tree)) return tree;
                else if (knavigator.SelectedPage.Contains(table2)) return table2;
                else if (knavigator.SelectedPage.Contains(text2)) return text2;
                else return null;
            }
        }

        protected bool _allowInlineEditing;
        /// <summary>
        /// indicate whether users can double click a value in tree view to edit.
        /// </summary>
        public bool AllowInlineEditing {
            get { return _allowInlineEditing; }
            set {
                // The change check keeps RequestSaveValue from being subscribed twice by repeated
                // true assignments, and keeps an unsubscribe from happening without a matching
                // subscribe.
                if (_allowInlineEditing != value) {
                    _allowInlineEditing = value;
                    if (_allowInlineEditing) {
                        tree.InlineEdit = true;
                        tree.EditSource = this;
                        table2.RequestSaveValue += new MKeyValue.KeyValueHandler(table2_RequestSaveValue);
                    } else {
                        tree.InlineEdit = false;
                        tree.EditSource = null;
                        table2.RequestSaveValue -= new MKeyValue.KeyValueHandler(table2_RequestSaveValue);
                    }
                }
            }
        }

        public override string Collection {
            get { return _collection; }
            set { _collection = value; }
        }

        void knavigator_SelectedPageChanged(object sender, EventArgs e) {
            IMView curActiveView = ActiveView;
            if (curActiveView != null) {
                // A view that already woke up has finished loading, so its load time is reported.
                // Otherwise the status bar is told that rendering has started.
                if (curActiveView.WokenUp) {
                    StatusBar.FinishRenderView(curActiveView, curActiveView.LoadTime);
                } else {
                    StatusBar.BeginRenderView(curActiveView);
                }
            }
            if (knavigator.SelectedPage.Controls.Contains(tree)) {
                tree.WakeUpNow();
                // After the selected view is woken, all three are set lazy again, so only a tab
                // the user actually opens needs to wake up.
                table2.ActLazy = text2.ActLazy = tree.ActLazy = true;
            }

            if (knavigator.SelectedPage.Controls.Contains(text2)) {
                text2.WakeUpNow();
                text2.ActLazy = tree.ActLazy = table2.ActLazy = true;
                text2.Focus();
            }

            if (knavigator.SelectedPage.Controls.Contains(table2)) {
                table2.WakeUpNow();
                table2.ActLazy = tree.ActLazy = text2.ActLazy = true;
            }

            if (knavigator.SelectedPage.Controls.Contains(explainTree)){
                // On the Explain tab nothing is woken; all result views are just left lazy.
                tree.ActLazy = text2.ActLazy = table2.ActLazy = true;
            }
        }

        protected void Export_Clicked(object sender, EventArgs e) {
            WinExportDocs win = new WinExportDocs();
            // Both dialogs receive the cached result, are shown modally, and are disposed once
            // closed. The dialog result is not used.
            win.BsonDocuments = _lastResult10;
            DialogResult ret = win.ShowDialog(this);
            win.Dispose();
        }

        protected void Visualize_Clicked(object sender, EventArgs e) {
            WinGraphing win = new WinGraphing();
            win.BsonDocuments = _lastResult10;
            DialogResult ret = win.ShowDialog(this);
            win.Dispose();
        }

        public bool MoreMenuVisible {
            get { return kMore.Visible; }
            set { kMore.Visible = value; }
        }

        public bool ExplainTabVisible {
            // Pages[3] is the Explain tab because of the order in which BuildGui adds tabs.
            get { return knavigator.Pages[3].Visible; }
            set { knavigator.Pages[3].Visible = value; }
        }

        public void CustomizeIt(TreeMenu gridCtx, bool expandSingleNode, bool editable) {
            // This replaces the tree's quick menu, single-document expansion, and inline editing.
            // AllowInlineEditing's stored flag and the table save handler are left as they were.
            tree.QuickMenu = gridCtx;
            tree.ExpandOnSingleDocument = expandSingleNode;
            tree.InlineEdit = editable;

        }

        protected BsonDocument[] _lastResult10;
        public virtual BsonDocument[] BsonDocuments {
            set {
                // The previous array goes to the bin before it is replaced, and the bin is
                // recycled only after every consumer has received the new array. The tree and
                // table are not assigned directly; their breadcrumb bars, whose Renderer2 points
                // at them, receive the documents instead.
                AddToBin(_lastResult10);
                _lastResult10 = value;
                gridCrumbs.BsonDocuments = value;
                tableCrumbs.BsonDocuments = value;
                text2.BsonDocuments = value;
                RecycleTheBin();
            }
        }

        private void kNative_LinkClicked(object sender, EventArgs e) {
            // The file name is built from the current tick count inside the temp folder, for
            // example "<temp>\638000000000000000.json". GetUnique then gives the path that is
            // actually used.
            string tmp = string.Format("{0}\\{1}.json", MUtil.IO.TempPath(), DateTime.Now.Ticks);
            FileInfo f = MUtil.IO.GetUnique(tmp);
            // FileMode.CreateNew fails instead of overwriting if the file already exists.
            StreamWriter stream = new StreamWriter(f.Open(FileMode.CreateNew));
            stream.Write(text2.JsonText);
            stream.Close();

            // The file path is started as a process, which leaves opening it to whatever program
            // the system associates with .json files.
            Process idk = Process.Start(f.FullName);
        }
    }
}
