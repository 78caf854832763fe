using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using MongoDB.Bson;
using MongoDB.Bson.IO;

namespace RenmeTo
{
    /// <summary>
    /// Base for tabbed child windows. It holds the connection, database and collection context, the
    /// busy-state GUI switching, command history and saving state to a file.
    /// </summary>
    public class ComMDI : ComDisposable, IMConnected, IMDatabase, IMCollection, IMSavable, IMMdiChild
    {
        /// <summary>
        /// Settings..
        /// </summary>
        protected bool _usesCollection = true;

        protected bool _usesDatabase = true;

        /// <summary>
        /// When using a copied control, we can't dispose the original container that's housing it.
        /// We have to maintain a dummy view of it, which we don't really want to dispose..
        /// </summary>
        protected IMView _dummyView = null;
        
        /// <summary>
        /// We have to do this to add some sort of protection - processes which are taking up the
        /// status bar will send a NULL to this object..
        /// </summary>
        protected static IMStatus _mockStatus = new MockStatusBar();

        protected static IMHistorical _mockHistory = new MockHistory();
        
        /// <summary>
        /// When we get a disableGui request - what all controls are affected..
        /// </summary>
        protected Control[] _guiEnable;

        protected Control[] _guiVisible;

        /// <summary>
        /// Helper..
        /// </summary>
        protected bool Loaded
        {
            get;
            set;
        }
        
        protected bool RequestRenderOnLoad
        {
            get;
            set;
        }
        
        /// <summary>
        /// Setup <see cref="Views"/> based on what's sent to us..
        /// </summary>
        
        protected void InitializeGui(IMView[] views)
        {
            if (views == null)
            {
                IMView[] imp = new IMView[1];
                // With no views supplied, a placeholder text view is made and remembered in
                // _dummyView so that CloseMe disposes it.
                imp[0] = _dummyView = new ComBsonText();
                views = imp;
            }
            Views = views;
            // Registers with whichever status bar was chosen in the constructor. CloseMe releases
            // it from the same one.
            StatusBar.RegisterWindow(this);
        }

        /// <summary>
        /// Manage init data..
        /// </summary>
        /// <param name="args">
        /// A <see cref="System.Object"/>[]
        /// </param>
        public virtual void InitArguments(Object[] args)
        {
        }

        /// <summary>
        /// Disable user controls during background crunching..
        ///
        /// Allow us to make it look a bit prettier
        /// </summary>
        /// <param name="doBackgroundCompute">
        /// A <see cref="System.Boolean"/>
        /// </param>
        protected void SwitchGui(bool doBackgroundCompute)
        {
            // While busy, the window is disabled and the _guiVisible controls are shown, for
            // example progress indicators. _guiEnable controls are enabled only while busy and
            // disabled otherwise.
            SuspendLayout();
            
            Enabled = !doBackgroundCompute;
            
            if (_guiVisible != null)
            {
                foreach (Control c in _guiVisible)
                    c.Visible = doBackgroundCompute;
            }
            if (_guiEnable != null)
            {
                foreach (Control c in _guiEnable)
                    c.Enabled = doBackgroundCompute;
            }
            
            // Requires Tag to hold the window's KryptonPage, or pg is null and the icon swap
            // throws.
            KryptonPage pg = (Tag as KryptonPage);
            if (doBackgroundCompute)
            {
                // The original icon is captured only on the first busy call, so nested busy calls
                // cannot save the busy icon as the original.
                if (_origImage == null)
                    _origImage = pg.ImageSmall;
                // Index 4 must exist in _icons.
                pg.ImageSmall = _icons.Images[4];
            }
            else if (_origImage != null)
                pg.ImageSmall = _origImage;

            ResumeLayout();
        }


        protected void ConfigureGui(Control[] enable, Control[] visible)
        {
            _guiEnable = enable;
            _guiVisible = visible;
        }
        
        public MTreeNode LaunchNode { get; set; }

        /// <summary>
        /// The text of the window's tab.
        /// </summary>
        public string Title => (Tag as KryptonPage)?.Text;

        /// <summary>
        /// True when this window is of type which and shows the same connection and database, and
        /// the same collection when coll is given.
        /// </summary>
        public bool IsEquivalent(MConnection con, string db, string coll, Type which)
        {
            return GetType() == which && Equals(Connection, con) && Database == db && (coll == null || Collection == coll);
        }

        /// <summary>
        /// Control for loading mdi child forms..
        /// </summary>
        ///

        protected void LoadRender()
        {
            Loaded = true;
            if (RequestRenderOnLoad)
                RenderGui();
        }

        /// <summary>
        /// A render requested before loading is deferred, and LoadRender replays it once. After
        /// loading, rendering happens only when HasValidInputs holds.
        /// </summary>
        protected void RenderGui()
        {
            if (Loaded)
            {
                if (HasValidInputs)
                    RenderMe();
            }
            else
            {
                RequestRenderOnLoad = true;
            }
        }
        
        protected virtual void RenderMe()
        {
        }
        
        /// <summary>
        /// A window that clears _usesDatabase or _usesCollection can render without that name.
        /// </summary>
        protected virtual bool HasValidInputs => Connection != null &&
            (!_usesDatabase || !string.IsNullOrEmpty(Database)) &&
            (!_usesCollection || !string.IsNullOrEmpty(Collection));
        
        #region IMCollection Interface
        
        private string __Collection;
        
        public virtual string Collection
        {
            get {
                return __Collection;
            }
            set {
                __Collection = value;
            }
        }
        #endregion
        
        
        #region IMDatabase Interface
        
        private string __Database;
        
        public virtual string Database
        {
            get {
                return __Database;
            }
            set {
                __Database = value;
            }
        }
        #endregion


        #region IMConnected Interface
        
        private MConnection __Connection;
        
        public virtual MConnection Connection
        {
            get {
                return __Connection;
            }
            set {
                __Connection = value;
            }
        }
        #endregion
        
        #region IMMdiChild Interface
        
        public IMStatus StatusBar { get; private set; }

        public IMHistorical History { get; private set; }
        
        public IMView[] Views { get; set; }
        
        public IMView ActiveView { get; set; }
        
        public virtual void HideMe()
        {
        }
        
        public virtual void ShowMe()
        {
        }
        
        /// <summary>
        /// Releases the status bar before nulling it. After this call StoreHistory will throw,
        /// because History is null.
        /// </summary>
        public virtual void CloseMe()
        {
            StatusBar.ReleaseWindow(this);
            StatusBar = null;
            History = null;
            
            if (_dummyView != null)
                AddToBin(_dummyView);
            // Views is an array, so each view is binned individually. The dummy view is also one
            // of the Views, so it is disposed twice.
            AddToBin(Views);

            // Empty trash can..
            RecycleTheBin();                

            // Goodbye cruel world..
            base.Dispose();
        }
        #endregion
        
        
        /// <summary>
        /// Common code for adding tabbed control pages..
        /// </summary>
        
        protected Image _origImage = null;
        
        /// <summary>
        /// Tab colours cycle through the palettes per window. For example, the 9th tab (_count 8)
        /// gets index 8 % 8 = 0, the first colour again.
        /// </summary>
        protected KryptonPage AddTab(string title, KryptonNavigator tabs)
        {
            KryptonPage pg = new KryptonPage();
            pg.Text = title;
            pg.ImageSmall = null;
            pg.Padding = new Padding(1);
            
            Color normal = _normal[_count % _normal.Length];
            Color select = _select[_count % _select.Length];
            
            pg.StateNormal.Page.Color1 = select;
            pg.StateNormal.Page.Color2 = normal;
            pg.StateNormal.Tab.Back.Color2 = normal;
            pg.StateSelected.Tab.Back.Color2 = select;
            pg.StateTracking.Tab.Back.Color2 = _hotMain;
            pg.StatePressed.Tab.Back.Color2 = _hotMain;
            pg.StateCommon.Page.ColorAlign = ComponentFactory.Krypton.Toolkit.PaletteRectangleAlign.Left;
            pg.StateCommon.Page.ColorStyle = ComponentFactory.Krypton.Toolkit.PaletteColorStyle.SolidEighth;
            _count++;
            
            tabs.Pages.Add(pg);
            return pg;
        }
        
        public static JsonWriterSettings FileSettings
        {
            get 
            {
                // Built lazily and shared by all windows. Saved files are indented with four
                // spaces and encoded as UTF-16, which must match the Unicode reader in LoadFrom.
                if (jws == null)
                {
                    jws = new JsonWriterSettings();
                    jws.Indent = true;
                    jws.IndentChars = "    ";
                    jws.Encoding = System.Text.Encoding.Unicode;
                }
                return jws;
            }
        }
        
        private string _keyName;
        
        [System.ComponentModel.Category("Design")]
        [System.ComponentModel.Browsable(true)]
        public string SaveAsKey
        {
            get { return _keyName; }
            set { _keyName = value; }
        }
        
        /// <summary>
        /// The last place we saved ourselves to..
        /// </summary>
        public string Filepath { get; set; }
        
        /// <summary>
        /// Abstract the file saving away..
        /// </summary>
        /// <param name="filepath"></param>
        public virtual void SaveTo(string filepath)
        {
            try
            {
                // A window with no SaveAsKey cannot be saved. The error is shown in a dialog
                // rather than thrown.
                if (string.IsNullOrEmpty(SaveAsKey))
                    throw new Exception("This window cannot be saved right now");

                using (System.IO.FileStream fos = new System.IO.FileStream(filepath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
                using (System.IO.StreamWriter sr = new System.IO.StreamWriter(fos, System.Text.Encoding.Unicode))
                {
                    MControlState state = new MControlState();
                    // State is wrapped under SaveAsKey, so only a window with the same key can
                    // load the file back.
                    BsonDocument doc = new BsonDocument(SaveAsKey, state.GetState(this));

                    sr.Write(doc.ToJson(FileSettings));
                }
            }
            catch (System.Exception ex)
            {
                DialogResult res = (new WinMessage("Cannot Save Window :(", ex)).ShowDialog(this);
            }
        }
        
        /// <summary>
        /// Returns false after showing the error to the user, and true once the state has been
        /// applied.
        /// </summary>
        public virtual bool LoadFrom(string filepath)
        {
            try
            {
                if (string.IsNullOrEmpty(SaveAsKey))
                    throw new Exception("Working on this feature..");

                string archive = null;
                using (System.IO.FileStream fis = new System.IO.FileStream(filepath, System.IO.FileMode.Open, System.IO.FileAccess.Read))
                using (System.IO.StreamReader sr = new System.IO.StreamReader(fis, System.Text.Encoding.Unicode))
                {
                    archive = sr.ReadToEnd();
                }
                BsonDocument doc = BsonDocument.Parse(archive);
                
                if (!doc.Contains(SaveAsKey))
                    throw new Exception("Sorry! This archive cannot be loaded by this object..");

                MControlState state = new MControlState();
                state.LoadState(doc[SaveAsKey].AsBsonDocument, this);
                return true;
            }
            catch (System.Exception ex)
            {
                DialogResult res = (new WinMessage("Cannot Open Window :(", ex)).ShowDialog(this);
                return false;
            }
        }
        
        /// <summary>
        /// A common function to be used when we perform actions as a result of user-intput..
        ///
        /// Modify CollectionName -> Collection, DatabaseName -> Database..
        /// </summary>
        /// <param name="format">
        /// A <see cref="System.String"/>
        /// </param>
        /// <param name="args">
        /// A <see cref="System.Object"/>[]
        /// </param>
        public void StoreHistory(String format, params Object[] args)
        {
            // The placeholders are replaced before String.Format, so braces inside a database or
            // collection name would break the format. A null Database or Collection replaces the
            // placeholder with an empty string.
            format = format.Replace("DatabaseName", Database).Replace("CollectionName", Collection);
            String final = String.Format(format, args);
            History.AddUnitCommand(final);
        }
        
        
        /// <summary>
        /// Allow views to intercept control bubbles..
        /// </summary>
        /// <param name="k">
        /// A <see cref="System.Windows.Forms.KeyEventArgs"/>
        /// </param>
        public virtual void InterceptKey(KeyEventArgs k)
        {
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            
            base.Dispose(disposing);
        }
        
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComMDI));
            this._icons = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            // 
            // _icons
            // 
            this._icons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_icons.ImageStream")));
            this._icons.TransparentColor = System.Drawing.Color.Transparent;
            this._icons.Images.SetKeyName(0, "ASYNCED.bmp");
            // 
            // ComMDI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ComMDI";
            this.Size = new System.Drawing.Size(164, 215);
            this.ResumeLayout(false);
        }
        
        /// <summary>
        /// Tab rendering stuff..
        /// </summary>
        private int _count = 0;

        private Color _hotMain = Color.FromArgb(90, 130, 200);

        private Color _hotEmbedSelected = Color.FromArgb(140, 180, 250);

        private Color _hotEmbedTracking = Color.FromArgb(110, 150, 220);

        private Color[] _normal =
        {
            Color.FromArgb(60, 100, 170),
            Color.FromArgb(80, 120, 190),
            Color.FromArgb(100, 140, 210),
            Color.FromArgb(120, 160, 230),
            Color.FromArgb(140, 130, 170),
            Color.FromArgb(80, 80, 120),
            Color.FromArgb(100, 100, 150),
            Color.FromArgb(80, 90, 140)
        };

        private Color[] _select =
        {
            Color.FromArgb(160, 180, 220),
            Color.FromArgb(80, 140, 210),
            Color.FromArgb(100, 180, 220),
            Color.FromArgb(140, 60, 180),
            Color.FromArgb(110, 190, 220),
            Color.FromArgb(180, 150, 240),
            Color.FromArgb(60, 60, 170),
            Color.FromArgb(200, 200, 240)
        };
        
        private static JsonWriterSettings jws = null;
        
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Maintain a copy for all tab icons..
        /// </summary>
        private System.Windows.Forms.ImageList _icons;
        
        public ComMDI()
        {
            InitializeComponent();
            
            // Falls back to shared mock objects when no global status bar or history exists, so
            // these members are never null until CloseMe.
            StatusBar = (MGlobal.Get().Status != null 
                       ? MGlobal.Get().Status
                       : _mockStatus);
            History = (MGlobal.Get().History == null
                       ? _mockHistory
                       : MGlobal.Get().History);
            Loaded = false;
            RequestRenderOnLoad = false;
        }
    }
}
