/*
 * Lists the users of one MongoDB database in a ListView and lets the user add users, remove them,
 * change a password or refresh, all from a toolbar. Setting Database triggers a load. If the
 * control has not loaded yet, the request is deferred through RequestRenderOnLoad and carried out
 * in the Load handler. Each confirmed add or edit and each successful delete reloads the whole
 * list with LoadUsers, which reports timings to StatusBar and records a command in the global
 * history when one exists. The chosen view style is kept in a static field, so later instances
 * open with it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using MongoDB.Bson;

namespace RenmeTo
{
    public class ComUsers : ComMDI
    {
        #region States

        /// <summary>
        /// This field is static, so every ComUsers instance shares it. The view menu handlers write
        /// it and BuildGui reads it.
        /// </summary>
        private static View _lastView = View.Details;

        #endregion

        public ComUsers()
        {
            InitializeComponent();
            BuildGui();
            InitializeGui(null);
        }

        #region Disposers

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region Gui Designer

        private void InitializeComponent()
        {
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComUsers));
            this.kryptonPanel1 = new KryptonPanel();
            this.listView1 = new System.Windows.Forms.ListView();
            this.largeImageList = new System.Windows.Forms.ImageList(this.components);
            this.smallImageList = new System.Windows.Forms.ImageList(this.components);
            this.bar = new System.Windows.Forms.ToolStrip();
            this.bAdd = new System.Windows.Forms.ToolStripButton();
            this.bRemove = new System.Windows.Forms.ToolStripButton();
            this.bPassword = new System.Windows.Forms.ToolStripButton();
            this.bView = new System.Windows.Forms.ToolStripDropDownButton();
            this.vList = new System.Windows.Forms.ToolStripMenuItem();
            this.vTile = new System.Windows.Forms.ToolStripMenuItem();
            this.vSmallIcon = new System.Windows.Forms.ToolStripMenuItem();
            this.vLargeIcon = new System.Windows.Forms.ToolStripMenuItem();
            this.vDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.bRefresh = new System.Windows.Forms.ToolStripButton();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.bar.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.listView1);
            this.kryptonPanel1.Controls.Add(this.bar);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(536, 337);
            this.kryptonPanel1.TabIndex = 1;
            // 
            // listView1
            // 
            this.listView1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
            this.listView1.FullRowSelect = true;
            this.listView1.LargeImageList = this.largeImageList;
            this.listView1.Location = new System.Drawing.Point(3, 28);
            this.listView1.MultiSelect = false;
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(530, 307);
            this.listView1.SmallImageList = this.smallImageList;
            this.listView1.TabIndex = 57;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.List;
            this.listView1.SelectedIndexChanged += new System.EventHandler(this.listView1_SelectedIndexChanged);
            // 
            // largeImageList
            // 
            this.largeImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("largeImageList.ImageStream")));
            this.largeImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.largeImageList.Images.SetKeyName(0, "mongodb.png");
            // 
            // smallImageList
            // 
            this.smallImageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImageList.ImageStream")));
            this.smallImageList.TransparentColor = System.Drawing.Color.Transparent;
            this.smallImageList.Images.SetKeyName(0, "admin.gif");
            // 
            // bar
            // 
            this.bar.Font = new Font("Verdana", 10F);
            this.bar.GripStyle = ToolStripGripStyle.Hidden;
            this.bar.Items.AddRange(new ToolStripItem[] { this.bAdd, this.bRemove, this.bPassword, this.bView, this.bRefresh });
            this.bar.Location = new System.Drawing.Point(0, 0);
            this.bar.Name = "bar";
            this.bar.Padding = new Padding(8, 0, 8, 0);
            this.bar.Size = new System.Drawing.Size(536, 25);
            this.bar.TabIndex = 56;
            this.bar.Text = " ";
            // 
            // bAdd
            // 
            this.bAdd.Image = ((System.Drawing.Image)(resources.GetObject("bAdd.Image")));
            this.bAdd.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bAdd.Name = "bAdd";
            this.bAdd.Size = new System.Drawing.Size(46, 22);
            this.bAdd.Text = "Add";
            this.bAdd.Click += new System.EventHandler(this.bAdd_Click);
            // 
            // bRemove
            // 
            this.bRemove.Image = ((System.Drawing.Image)(resources.GetObject("bRemove.Image")));
            this.bRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bRemove.Name = "bRemove";
            this.bRemove.Size = new System.Drawing.Size(65, 22);
            this.bRemove.Text = "Remove";
            this.bRemove.Click += new System.EventHandler(this.bRemove_Click);
            // 
            // bPassword
            // 
            this.bPassword.Image = ((System.Drawing.Image)(resources.GetObject("bPassword.Image")));
            this.bPassword.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bPassword.Name = "bPassword";
            this.bPassword.Size = new System.Drawing.Size(80, 22);
            this.bPassword.Text = "Password";
            this.bPassword.Click += new System.EventHandler(this.bPassword_Click);
            // 
            // bView
            // 
            this.bView.Alignment = ToolStripItemAlignment.Right;
            this.bView.DropDownItems.AddRange(new ToolStripItem[] { this.vList, this.vTile, this.vSmallIcon, this.vLargeIcon, this.vDetails });
            this.bView.Image = ((System.Drawing.Image)(resources.GetObject("bView.Image")));
            this.bView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bView.Name = "bView";
            this.bView.Size = new System.Drawing.Size(49, 22);
            this.bView.Text = "Veiw";
            // 
            // vList
            // 
            this.vList.Name = "vList";
            this.vList.Size = new System.Drawing.Size(149, 22);
            this.vList.Text = "List";
            this.vList.Click += new System.EventHandler(this.vList_Click);
            // 
            // vTile
            // 
            this.vTile.Name = "vTile";
            this.vTile.Size = new System.Drawing.Size(149, 22);
            this.vTile.Text = "Tile";
            this.vTile.Click += new System.EventHandler(this.vTile_Click);
            // 
            // vSmallIcon
            // 
            this.vSmallIcon.Name = "vSmallIcon";
            this.vSmallIcon.Size = new System.Drawing.Size(149, 22);
            this.vSmallIcon.Text = "Small Icon";
            this.vSmallIcon.Click += new System.EventHandler(this.vSmallIcon_Click);
            // 
            // vLargeIcon
            // 
            this.vLargeIcon.Name = "vLargeIcon";
            this.vLargeIcon.Size = new System.Drawing.Size(149, 22);
            this.vLargeIcon.Text = "Large Icon";
            this.vLargeIcon.Click += new System.EventHandler(this.vLargeIcon_Click);
            // 
            // vDetails
            // 
            this.vDetails.Name = "vDetails";
            this.vDetails.Size = new System.Drawing.Size(149, 22);
            this.vDetails.Text = "Details";
            this.vDetails.Click += new System.EventHandler(this.vDetails_Click);
            // 
            // bRefresh
            // 
            this.bRefresh.Alignment = ToolStripItemAlignment.Right;
            this.bRefresh.Image = ((System.Drawing.Image)(resources.GetObject("bRefresh.Image")));
            this.bRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bRefresh.Name = "bRefresh";
            this.bRefresh.Size = new System.Drawing.Size(65, 22);
            this.bRefresh.Text = "Refresh";
            this.bRefresh.Click += new System.EventHandler(this.bRefresh_Click);
            // 
            // ComUsers
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.kryptonPanel1);
            this.Name = "ComUsers";
            this.Size = new System.Drawing.Size(536, 337);
            this.Load += new System.EventHandler(this.ComUsers_Load);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            this.bar.ResumeLayout(false);
            this.bar.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        #region Gui Builders

        private void BuildGui()
        {
            listView1.Dock = DockStyle.Fill;
            listView1.View = _lastView;
            // This syncs the View menu check mark with the restored view.
            SetViewChecked();

            // (150*96)/96 evaluates to 150, so the two columns are 150 and 90 pixels wide.
            ColumnHeader name     = listView1.Columns.Add("Username", Convert.ToInt32((150*96)/96));
            ColumnHeader readOnly = listView1.Columns.Add("ReadOnly", Convert.ToInt32((  90*96)/96));
        }

        #endregion

        #region Events Handling

        private void ComUsers_Load(object sender, EventArgs e)
        {
            // Loaded is set first, so any later Database assignment loads directly instead of
            // deferring.
            Loaded = true;
            if (RequestRenderOnLoad == true)
                LoadUsers();
            // Nothing is selected yet, so this disables Remove and Password.
            EnableDisableButtons();
        }

        #endregion

        #region Properties

        private string _db = null;
        public override string Database {
            get { return _db; }
            set {
                _db = value;

                this.Refresh();

                #region Render on load

                // Before the control has loaded, only a flag is set; ComUsers_Load checks it and
                // performs the load.
                if (Loaded != false)
                    LoadUsers();
                else
                    RequestRenderOnLoad = true;

                #endregion
            }
        }

        #endregion

        #region Populate

        /// <summary>
        /// The users are fetched inside a using block, so the connection closes before rendering.
        /// Then the list is cleared and refilled, each row with image index 0, the username and a
        /// ReadOnly text. Any exception ends the execution with zero rows and shows an error
        /// dialog. If the fetch itself fails, the list keeps its old rows, because the clear comes
        /// after the fetch.
        /// </summary>
        private void LoadUsers() {
            StatusBar.BeginExecution(this);
            MMongo dbHandle = new MMongo(Connection);
            BsonDocument[] users = new BsonDocument[] { };
            int rows = 0;

            try {

                #region Retrieve users from database

                using(dbHandle.Open()) {
                    users = dbHandle.Users.GetUsers(Database);
                    rows = users.Length;
                }

                #endregion

                #region View data from datatable to gridview

                // Execution is reported finished with the row count before rendering starts, so
                // the timer measures the render time on its own.
                StatusBar.FinishExecution(this, rows);
                StatusBar.BeginRenderView(_dummyView);
                MTimer timer = new MTimer().Start();
                listView1.Items.Clear();
                foreach (BsonDocument user in users) {
                    ListViewItem lvi = listView1.Items.Add(user["user"].AsString, 0);
                    // A document without a readOnly field shows "False". Otherwise
                    // Boolean.ToString gives "True" or "False", which bPassword_Click later reads
                    // back.
                    lvi.SubItems.Add ( user.Contains("readOnly") ? user["readOnly"].AsBoolean.ToString() : "False" );
                }
                timer.Pause();
                StatusBar.FinishRenderView(_dummyView, timer.Time);
                EnableDisableButtons();

                // Add command to historical
                IMHistorical Historical = MGlobal.Get().History;
                if (Historical != null) Historical.AddUnitCommand(String.Format("SELECT * FROM TABLE \"system.indexes\" IN DATABASE \"{0}\" WHERE ns = \"{0}.system.users\"", Database, ""));

                #endregion

            } catch(Exception x) {
                StatusBar.FinishExecution(this, 0);
                new WinMessage("Unable to retrieve users from the database", x).ShowDialog(this);
            }
        }

        #region Events Handling

        private void listView1_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableDisableButtons();
        }

        #endregion

        #region Auxilliary Methods

        private void EnableDisableButtons()
        {
            // Remove and Password act on a selected user, so both stay disabled while nothing is
            // selected.
            if (listView1.SelectedIndices.Count == 0) {
                bPassword.Enabled =
                bRemove.Enabled   = false;
                return;
            }

            bPassword.Enabled =
            bRemove.Enabled   = true;
        }

        #endregion

        #endregion

        #region Action Handlers

        private void bAdd_Click(object sender, EventArgs e)
        {
            WinUser win = new WinUser(Mode.Add);
            win.Connection = this.Connection;
            win.Database = this.Database;
            // Only a dialog closed with OK causes a reload; the window is disposed either way.
            if ((win.ShowDialog(this) == DialogResult.OK))
                LoadUsers();
            win.Dispose();

            return;
        }

        private void bRemove_Click(object sender, EventArgs e)
        {
            // These buttons are enabled only with a selection and MultiSelect is off, so index 0
            // is the single selected user.
            string username = listView1.SelectedItems[0].Text;

            // Answering No returns before any database call.
            if (KryptonMessageBox.Show("Do you really want to delete user " + username + "?", "Question", MessageBoxButtons.YesNo) == DialogResult.No)
                return;

            try {
                // Remove user from database
                MMongo dbHandle = new MMongo(Connection);
                using (dbHandle.Open()) {
                    dbHandle.Users.Remove(Database, username);
                }

                // Add command to historical
                IMHistorical Historical = MGlobal.Get().History;
                if (Historical != null) Historical.AddUnitCommand(String.Format("DELETE {0} FROM USER", username));

                // The reload runs only after a successful removal. On an exception, the catch
                // shows the error and the list keeps its rows.
                LoadUsers();

            } catch(Exception x) {
                new WinMessage("Unable to delete the user", x).ShowDialog(this);
            }

            return;
        }

        private void bPassword_Click(object sender, EventArgs e)
        {
            string username = listView1.SelectedItems[0].Text;
            // The text is lowercased before comparing, so "True" from the list maps to true.
            bool isReadOnly = listView1.SelectedItems[0].SubItems[1].Text.ToLower() == "true";
            
            WinUser win = new WinUser(Mode.Edit);
            win.Connection = this.Connection;
            win.Database = this.Database;
            win.Username = username;
            win.ReadOnly = isReadOnly;
            // The list is reloaded after a confirmed edit.
            DialogResult result = win.ShowDialog(this);
            if (result == DialogResult.OK)
                LoadUsers();
            win.Dispose();

            return;
        }

        private void bRefresh_Click(object sender, EventArgs e)
        {
            LoadUsers();
        }

        #region Hot key

        public override void InterceptKey(KeyEventArgs k) {
            // F5 runs the same path as the Refresh button and marks the key handled.
            if (k.KeyCode == Keys.F5) {
                bRefresh_Click(null, null);
                k.Handled = true;
            }
        }

        #endregion

        #region View menu items

        private void SetViewChecked()
        {
            // All five drop-down items are ToolStripMenuItem, so the loop's cast holds. Every item
            // is unchecked before the one matching the current view is checked.
            foreach (ToolStripMenuItem item in bView.DropDownItems)
                item.Checked = false;

            switch (listView1.View)
            {
                case View.LargeIcon: vLargeIcon.Checked = true; break;
                case View.Details: vDetails.Checked = true; break;
                case View.SmallIcon: vSmallIcon.Checked = true; break;
                case View.List: vList.Checked = true; break;
                case View.Tile: vTile.Checked = true; break;
            }

            EnableDisableButtons();
        }

        /// <summary>
        /// Each view handler sets the view, updates the check marks and stores the choice in
        /// _lastView for future instances.
        /// </summary>
        private void vList_Click(object sender, EventArgs e)
        {
            listView1.View = View.List;
            SetViewChecked();
            _lastView = View.List;
        }

        private void vTile_Click(object sender, EventArgs e)
        {
            listView1.View = View.Tile;
            SetViewChecked();
            _lastView = View.Tile;
        }

        private void vSmallIcon_Click(object sender, EventArgs e)
        {
            listView1.View = View.SmallIcon;
            SetViewChecked();
            _lastView = View.SmallIcon;
        }

        private void vLargeIcon_Click(object sender, EventArgs e)
        {
            listView1.View = View.LargeIcon;
            SetViewChecked();
            _lastView = View.LargeIcon;
        }

        private void vDetails_Click(object sender, EventArgs e)
        {
            listView1.View = View.Details;
            SetViewChecked();
            _lastView = View.Details;
        }

        #endregion


        #endregion

        #region Guis

        private IContainer components;

        private KryptonPanel kryptonPanel1;
        private ListView listView1;
        private ImageList smallImageList;
        private ImageList largeImageList;
        private ToolStrip bar;
        private ToolStripButton bAdd;
        private ToolStripButton bRemove;
        private ToolStripButton bPassword;
        private ToolStripDropDownButton bView;
        private ToolStripButton bRefresh;
        private ToolStripMenuItem vList;
        private ToolStripMenuItem vTile;
        private ToolStripMenuItem vSmallIcon;
        private ToolStripMenuItem vLargeIcon;
        private ToolStripMenuItem vDetails;

        #endregion
    }
}
