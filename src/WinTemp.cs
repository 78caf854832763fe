/*
 * Hosts the main window: a docked navigation tree on the left, a history pane at the bottom, and a
 * tab strip whose pages each carry one ComMDI work control, which is shown in pnlMain. Tree
 * commands, toolbar buttons and menu clicks all lead into NavTree_TreeNodeCommand. It either
 * closes the windows tied to a dropped or disconnected item, reuses a matching open tab, or builds
 * a new control and tab. Selecting a tab raises SelectedPageChanged, and LoadMDIControls then
 * swaps the shown control, retargets the status strip and moves the Window menu checkmark. Each
 * page and its control point at each other through Tag, and each Window menu entry points at its
 * page, so opening and closing must keep all three in step. The Server, Database, Collection,
 * Index and JavaScript menus share their items with the tree's context menus, and the items move
 * to whichever menu opens.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Docking;
using ComponentFactory.Krypton.Navigator;
using Npgsql;
using MongoDB.Bson;

namespace RenmeTo
{
    /// <summary>
    /// Main form; BuildGui also publishes it, with its status strip, history control and tree,
    /// through MGlobal, so other code can show, close and list windows through its public members.
    /// </summary>
    public class WinTemp : Form, IMParent
    {
        /// <summary>
        /// Set only by File &gt; Exit; while true, closing the last tab leaves pnlMain empty
        /// instead of putting the welcome screen back.
        /// </summary>
        private bool _quitting = false;
        private MConnection _connect = null;
        private MulticastDelegate history = null;
        private object[] historyParams = null;
        /// <summary>
        /// Built once in BuildGui and reused: kMdiTabs_SelectedPageChanged puts it back into
        /// pnlMain whenever no tab is selected.
        /// </summary>
        private ComWelcome _welcomeScreen = null;
        /// <summary>
        /// Each inner list is one group from CombineMenus: its context menus first, then its
        /// main-menu items, all sharing a single set of menu entries that move between the members.
        /// </summary>
        private List<List<object>> _menus = new List<List<object>>();
        /// <summary>
        /// Wanted enabled state for each shared main-menu item; MenuOpening reads it with the
        /// indexer, so every item passed to CombineMenus needs an entry first, which BuildGui gives
        /// through ChangeMenuState.
        /// </summary>
        private Dictionary<ToolStripMenuItem, bool> _menuEnabled = new Dictionary<ToolStripMenuItem, bool>();

        /// <summary>
        /// Designer container; it owns mdiTabIcons and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ComNavTree comTree1;
        private ComStatusStrip comStatus1;
        /// <summary>
        /// Root of the docking layout: BuildGui hands it to kDockManager, and the tree and history
        /// dockspaces attach to its left and bottom edges.
        /// </summary>
        private KryptonPanel kBackground;
        /// <summary>
        /// Holds the control being shown: the selected tab's ComMDI, or the welcome screen;
        /// IMMdiChild reads its first control.
        /// </summary>
        private KryptonPanel pnlMain;
        /// <summary>
        /// Used as a bar of tabs only (BarTabOnly); each page's Tag is its ComMDI, and the control
        /// itself is placed in pnlMain rather than inside the page.
        /// </summary>
        private KryptonNavigator kMdiTabs;
        /// <summary>
        /// Designer pages, removed by kMdiTabs.Pages.Clear() in BuildGui before any real window is
        /// added.
        /// </summary>
        private KryptonPage kryptonPage3;
        private KryptonPage kryptonPage4;
        private KryptonPage kryptonPage5;
        private KryptonPage kryptonPage6;
        private KryptonPage kryptonPage7;
        /// <summary>
        /// Tab icons are looked up by index in NavTree_TreeNodeCommand, so the key order set in
        /// InitializeComponent (0 server.png through 14 gridfs.png) must match those indexes.
        /// </summary>
        private ImageList mdiTabIcons;
        private ToolStrip toolStrip1;
        private ToolStripButton barFind;
        private ToolStripButton barMapReduce;
        private ToolStripButton barJS;
        private KryptonDockingManager kDockManager;
        private ToolStripButton barView;
        private ToolStripButton barUpdate;
        private ToolStripContainer toolStripContainer1;
        private MenuStrip menuStrip1;
        private ToolStripMenuItem mnuFile;
        private ToolStripMenuItem mnuFileExit;
        private ToolStripMenuItem mnuWindow;
        private ToolStripMenuItem mnuHelp;
        private ToolStripMenuItem mnuHelpAbout;
        private ToolStripMenuItem mnuTools;
        private ToolStripMenuItem mnuServer;
        private ToolStripMenuItem mnuDatabase;
        private ToolStripMenuItem mnuCollection;
        private ToolStripMenuItem mnuIndex;
        private ToolStripMenuItem mnuServerMon;
        private ToolStripMenuItem mnuPrefs;
        private ToolStripButton barRemove;
        /// <summary>
        /// Divider in the Window menu: open-window entries are kept above it and Close and Close
        /// All below; UpdateWindowMenu looks up its index on every call.
        /// </summary>
        private ToolStripSeparator mnuWindowSep;
        private ToolStripMenuItem mnuWindowClose;
        private ToolStripMenuItem mnuWindowCloseAll;
        private ToolStripMenuItem mnuFileConnect;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem mnuJs;
        private ToolStripMenuItem mnuHelpLicense;
        private ToolStripButton barFind2;
        private ToolStripMenuItem mnuSchemaDesigner;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripButton barOpen;
        private ToolStripButton barSave;
        private ToolStripButton barSaveAs;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripMenuItem mnuHelpLicUninstall;
        private ToolStripSeparator toolStripMenuItem2;

        /// <summary>
        /// Only builds the designer controls; docking, menus, events and globals are set up later
        /// in BuildGui from the Load event.
        /// </summary>
        public WinTemp()
        {
            MLog.Write.Info("WinTemp:Ctor()");
            InitializeComponent();
            MLog.Write.Info("WinTemp:Ctor() finished");
        }

        /// <summary>
        /// Load runs once before the form is first shown, so the docking layout is complete before
        /// anything is visible.
        /// </summary>
        private void WinTemp_Load(object sender, EventArgs e)
        {
            MLog.Write.Info("WinTemp:Load()");
            BuildGui();
        }

        //Called by Load()
        private void BuildGui()
        {
            MLog.Write.Info("WinTemp:BuildGui()");
            
            // No window is open yet, so the file buttons start off; LoadMDIControls sets them for
            // each window shown.
            barSaveAs.Enabled = false;
            barSave.Enabled = false;
            barOpen.Enabled = false;

            // No tree node is selected yet, so the node buttons start off; NavTree_TreeNodeSelected
            // enables those that fit the node once one is selected.
            barView.Enabled = false;
            barFind.Enabled = false;
            barFind2.Enabled = false;
            barUpdate.Enabled = false;
            barRemove.Enabled = false;
            barMapReduce.Enabled = false;
            barJS.Enabled = false;

            MLog.Write.Info("WinTemp:BuildGui() docks");

            // The input controls are hosted inside a docking control so that it can be
            // easily shown/hidden from within the application.
            KryptonDockingControl kBackgroundDck = kDockManager.ManageControl(kBackground);
            // Registers this form with the docking manager for floating docked pages.
            KryptonDockingFloating kBackgroundFloat = kDockManager.ManageFloating(this);

            MLog.Write.Info("WinTemp:BuildGui() --> treecontrol");

            // The treeview control dock container
            KryptonPage bgPage1 = new KryptonPage { TextTitle = @"Tree", Text = @"Tree" };
            // Clearing these flags leaves the tree page with no close, dock, auto-hide or float
            // action, so the tree pane stays fixed on the left edge.
            bgPage1.ClearFlags(KryptonPageFlags.DockingAllowClose | KryptonPageFlags.DockingAllowDocked |
                               KryptonPageFlags.DockingAllowAutoHidden | KryptonPageFlags.DockingAllowWindow);
            // Moves comTree1 out of pnlMain, where the designer put it, into the docked page;
            // pnlMain is then free for the work controls.
            bgPage1.Controls.Add(comTree1);
            comTree1.Dock = DockStyle.Fill;
            kDockManager.AddDockspace("Control", DockingEdge.Left, new[] { bgPage1 });

            MLog.Write.Info("WinTemp:BuildGui() --> history");

            // The history control host
            ComHistory historyCtl = new ComHistory();
            var historyPageL = new KryptonPage { Padding = new Padding(3) }; // history doesn't fit without
            KryptonPage historyPage = historyPageL;
            historyPage.TextTitle = @"History";
            historyPage.Text = @"History";
            // Same flag set as the tree page, so the history pane can't be closed or moved off the
            // bottom edge.
            historyPage.ClearFlags(KryptonPageFlags.DockingAllowClose | KryptonPageFlags.DockingAllowDocked |
                               KryptonPageFlags.DockingAllowAutoHidden | KryptonPageFlags.DockingAllowWindow);
            historyPage.Controls.AddRange(new Control[] { historyCtl });
            historyCtl.Dock = DockStyle.Fill;
            kDockManager.AddDockspace("Control", DockingEdge.Bottom, new[] { historyPage });

            MLog.Write.Info("WinTemp:BuildGui() --> menus");
            // Each call pairs one tree context menu with its matching main menu; the five groups
            // are independent, so items only move between the two members of one pair.
            CombineMenus(new ContextMenuStrip[] { comTree1.ctxServer }, new ToolStripMenuItem[] { mnuServer });
            CombineMenus(new ContextMenuStrip[] { comTree1.ctxDatabase }, new ToolStripMenuItem[] { mnuDatabase });
            CombineMenus(new ContextMenuStrip[] { comTree1.ctxCollection }, new ToolStripMenuItem[] { mnuCollection });
            CombineMenus(new ContextMenuStrip[] { comTree1.ctxIndex }, new ToolStripMenuItem[] { mnuIndex });
            CombineMenus(new ContextMenuStrip[] { comTree1.ctxJS }, new ToolStripMenuItem[] { mnuJs });
            // Entries must exist in _menuEnabled before either menu of a pair opens, because
            // MenuOpening reads them with the dictionary indexer; all start disabled until a node
            // is selected.
            ChangeMenuState(mnuServer, false);
            ChangeMenuState(mnuDatabase, false);
            ChangeMenuState(mnuCollection, false);
            ChangeMenuState(mnuIndex, false);
            ChangeMenuState(mnuJs, false);

            // The License menu is usable only outside development mode, and Uninstall License only
            // for editions other than Free.
            mnuHelpLicense.Enabled = MLicense.DevelopmentMode == false;
            mnuHelpLicUninstall.Enabled = MLicense.GetEdition() != Edition.Free;

            MLog.Write.Info("WinTemp:BuildGui() --> welcome");
            _welcomeScreen = new ComWelcome(false);

            MLog.Write.Info("WinTemp:BuildGui() --> attach");
            // Drops the designer pages kryptonPage3 to kryptonPage7; they carry no ComMDI in Tag,
            // while SearchChildWin, the close matching loop and LoadMDIControls all treat every
            // page's Tag as a ComMDI.
            kMdiTabs.Pages.Clear();
            MLog.Write.Info("WinTemp:BuildGui() --> events");
            comTree1.TreeNodeCommand += NavTree_TreeNodeCommand;
            comTree1.TreeNodeSelected += NavTree_TreeNodeSelected;

            MLog.Write.Info("WinTemp:BuildGui() --> window");
            // Restores the size and position saved by the previous session; WinTemp_FormClosing
            // saves them with Mode.Remove.
            WindowSettings(Mode.Add);

            MLog.Write.Info("WinTemp:BuildGui() --> globals");
            // Published last, once the status strip, history control and tree are in place, so
            // code reading them through MGlobal finds them built.
            MGlobal.Get().Status = comStatus1;
            MGlobal.Get().History = historyCtl;
            MGlobal.Get().Explorer = comTree1;
            MGlobal.Get().Parent = this;
        }

        /// <summary>
        /// Mode.Remove saves the window bounds to the user settings and persists them; any other
        /// mode reads them back and applies them.
        /// </summary>
        private void WindowSettings(Mode mode)
        {
            if (mode == Mode.Remove) 
            {
                // save the window size/location/settings
                if (this.WindowState != FormWindowState.Maximized)
                {
                    Properties.Settings.Default.Window_Location = this.Location;
                    Properties.Settings.Default.Window_Size = this.Size;
                }
                else
                {
                    // While maximized, Location and Size hold the maximized bounds, so
                    // RestoreBounds is stored to reopen at the normal size.
                    Properties.Settings.Default.Window_Location = this.RestoreBounds.Location;
                    Properties.Settings.Default.Window_Size = this.RestoreBounds.Size;
                }
                Properties.Settings.Default.Save();
            }
            if (mode != Mode.Remove)
            {
                // position the window
                Point startlocation = Properties.Settings.Default.Window_Location;
                Size startsize = Properties.Settings.Default.Window_Size;
                // The saved location is applied only when some screen contains it, so a position
                // on a monitor no longer attached is ignored; for example, a saved (2000, 100)
                // with a single 1920-wide screen leaves the designer position and size in place.
                foreach (Screen screen in Screen.AllScreens)
                {
                    if (screen.Bounds.Contains(startlocation) == true)
                    {
                        this.Location = startlocation;
                        // A saved size of 100 or less in either dimension is skipped, so a zero or
                        // tiny size can't shrink the form to almost nothing.
                        if (!(startsize.Width <= 100 || startsize.Height <= 100))
                            this.Size = startsize;
                    }
                }
            }
        }

        // ----------------------------------------------------------
        // Screen operations/navigation
        // ----------------------------------------------------------

        // The tree node state operational commands
        private void NavTree_TreeNodeCommand(MTreeNode node, Commands command, object[] args)
        {
            // Handles every window-opening and window-closing command from the tree, toolbar and
            // menus; node is null for Server_Monitoring and SchemaDesigner from the Tools menu.
            // The page object is created up front but used only when a new window is opened.
            ComponentFactory.Krypton.Navigator.KryptonPage kryptonPage2 = new ComponentFactory.Krypton.Navigator.KryptonPage();
            ComMDI mdiCtl = null;
            string title = null;
            string name = null;

            // Check that the user is not over their license limit
            if (command == Commands.Server_Overview && MLicense.GetLimit(Limitation.Servers) == 0)
            {
                // A Servers limit of zero turns Server_Overview into the purchase dialog alone; no
                // window is opened or closed.
                WinPleasePay dlg = new WinPleasePay(2);
                dlg.ShowDialog(this);
                dlg.Dispose();
            }
            // Check that the user is not over their license limit
            else if (command == Commands.DB_Overview && MLicense.GetLimit(Limitation.Databases) == 0)
            {
                // Same for DB_Overview when the Databases limit is zero.
                WinPleasePay dlg = new WinPleasePay(3);
                DialogResult res = dlg.ShowDialog(this);
                dlg.Dispose();
            }
            else
            {

            // Flags for the destructive commands: which of connection, database and collection a
            // tab must match to be closed.
            bool findWin = false;
            bool findSvr = false;
            bool findDB = false;
            bool findColl = false;
            string findDoc = null;

            // Example: Collection_Drop on a node named users closes every tab whose Connection and
            // Database equal the node's and whose Collection is users; Server_Disconnect matches
            // on the connection alone. JavaScript_Drop leaves findDoc null, so it matches tabs
            // whose Collection is null, which JavaScript_Edit windows set.
            switch (command)
            {
                case Commands.Server_Disconnect:
                    findSvr = true;
                    findWin = true;
                    break;
                case Commands.DB_Drop:
                    findSvr = findDB = true;
                    findWin = true;
                    break;
                case Commands.Collection_Drop:
                    findSvr = findDB = findColl = true;
                    findWin = true;
                    findDoc = node.Text;
                    break;
                case Commands.JavaScript_Drop:
                    findSvr = findDB = findColl = true;
                    findWin = true;
                    break;
            }
            if (findWin)
            {
                // Matches are gathered first and closed afterwards, rather than removing pages
                // from kMdiTabs.Pages while the foreach walks it, since HideWindow removes the
                // page.
                List<ComMDI> hosts = new List<ComMDI>();
                foreach (KryptonPage kryptonPage in kMdiTabs.Pages)
                {
                    ComMDI wintag = kryptonPage.Tag as ComMDI;
                    if ((!findSvr || wintag.Connection == node.Connection)
                        && (!findDB || wintag.Database == node.Database)
                        && (!findColl || findDoc == wintag.Collection))
                        hosts.Add(wintag);
                }
                while (hosts.Count > 0)
                {
                    HideWindow(hosts[0]);
                    hosts.RemoveAt(0);
                }
            }
            else
            {
                // 0. Closed window recycling
                if (Properties.Settings.Default.App_MDI_RecycleWindows && args == null)
                {
                    // Recycling is skipped when args are given, because args reach a window only
                    // through InitArguments on a new control; otherwise name and title are set to
                    // what a matching open tab would carry.
                    title = null;
                    Type which = null;
                    // name is compared with the tab text, and title is passed as the collection to
                    // IsEquivalent; server-level, user, JavaScript and GridFS windows leave title
                    // null.
                    switch (command)
                    {
                        case Commands.Server_Overview:
                            which = typeof(ComServerView);
                            name = node.Connection.Name;
                            break;
                        case Commands.Server_Monitoring:
                            which = typeof(ComServerMonitor);
                            name = "Server Monitor";
                            break;
                        case Commands.Server_Console:
                            which = typeof(ComShell);
                            name = node.Connection.Name;
                            break;
                        case Commands.DB_Overview:
                            which = typeof(ComDBOverview);
                            name = node.Database;
                            break;
                        case Commands.DB_Users:
                            which = typeof(ComUsers);
                            name = node.Database;
                            break;
                        case Commands.Collection_View:
                            which = typeof(ComBrowseBson);
                            name = node.Text;
                            title = node.Text;
                            break;
                        case Commands.Collection_Find:
                            which = typeof(ComFinder2Bson);
                            name = node.Text;
                            title = node.Text;
                            break;
                        case Commands.Collection_Find2:
                            which = typeof(ComFinderBson);
                            name = node.Text;
                            title = node.Text;
                            break;
                        case Commands.Collection_Group:
                            which = typeof(ComGroup);
                            name = node.Text;
                            title = node.Text;
                            break;
                        case Commands.Collection_MapReduce:
                            which = typeof(ComMapReduce);
                            name = node.Text;
                            title = node.Text;
                            break;
                        case Commands.Collection_Update:
                            which = typeof(ComUpdate);
                            name = node.Text;
                            title = node.Text;
                            break;
                        case Commands.Collection_Remove:
                            which = typeof(ComRemove);
                            name = node.Text;
                            title = node.Text;
                            break;
                        case Commands.Collection_Aggregate:
                            which = typeof(ComAggregate);
                            name = node.Text;
                            title = node.Text;
                            break;
                        case Commands.JavaScript_Edit:
                            which = typeof(ComJS);
                            name = node.Text;
                            break;
                        case Commands.Grid_ViewNS:
                            which = typeof(ComGridFS);
                            name = node.Text;
                            break;
                        case Commands.SchemaDesigner:
                            which = typeof(ComSchema);
                            name = "Design Schema";
                            break;
                    }
                    // node is null for the Tools-menu commands, so a null connection and database
                    // are passed then.
                    var child = SearchChildWin(name, node != null ? node.Connection : null, 
                        node != null ? node.Database : null, title, which);
                    // The matching tab is shown through the IMMdiChild setter, and nothing new is
                    // created.
                    if (child != null)
                    {
                        IMMdiChild = child.Tag as IMMdiChild;
                        return;
                    }
                }

                // 0.NEW window mode
                // Check that the user is not over their license limit
                if (kMdiTabs.Pages.Count >= MLicense.GetLimit(Limitation.Num_mdi_views))
                {
                    // Reached when the tab count is at or above the license limit: with a limit of
                    // 3 and three tabs open, a fourth request stops here with the count appended
                    // to the dialog message.
                    WinPleasePay dlg = new WinPleasePay(4);
                    dlg.Message += string.Format("Only {0} windows allowed", MLicense.GetLimit(Limitation.Num_mdi_views));
                    dlg.ShowDialog(this);
                    dlg.Dispose();
                    return;
                }

                // 1. Create MDI child control based on the command received
                switch (command)
                {
                    // The icon index picks an mdiTabIcons image by its designer order;
                    // SchemaDesigner reuses index 3.
                    case Commands.Server_Overview:
                        mdiCtl = new ComServerView();
                        kryptonPage2.Text = node.Connection.Name;
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[0];
                        break;
                    case Commands.Server_Monitoring:
                        mdiCtl = new ComServerMonitor();
                        kryptonPage2.Text = "Server Monitor";
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[1];
                        break;
                    case Commands.Server_Console:
                        mdiCtl = new ComShell();
                        kryptonPage2.Text = node.Connection.Name;
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[2];
                        break;
                    case Commands.DB_Overview:
                        mdiCtl = new ComDBOverview();
                        kryptonPage2.Text = node.Text;
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[3];
                        break;
                    case Commands.DB_Users:
                        mdiCtl = new ComUsers();
                        kryptonPage2.Text = node.Database;
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[4];
                        break;
                    case Commands.Collection_View:
                        mdiCtl = new ComBrowseBson();
                        kryptonPage2.Text = node.Text;
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[5];
                        break;
                    case Commands.Collection_Find:
                        mdiCtl = new ComFinder2Bson();
                        kryptonPage2.Text = node.Text;
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[6];
                        break;
                    case Commands.Collection_Find2:
                        mdiCtl = new ComFinderBson();
                        kryptonPage2.Text = node.Text;
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[7];
                        break;
                    case Commands.Collection_Group:
                        mdiCtl = new ComGroup();
                        kryptonPage2.Text = node.Text;
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[8];
                        break;
                    case Commands.Collection_MapReduce:
                        mdiCtl = new ComMapReduce();
                        kryptonPage2.Text = node.Text;
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[9];
                        break;
                    case Commands.Collection_Update:
                        mdiCtl = new ComUpdate();
                        kryptonPage2.Text = node.Text;
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[10];
                        break;
                    case Commands.Collection_Remove:
                        mdiCtl = new ComRemove();
                        kryptonPage2.Text = node.Text;
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[11];
                        break;
                    case Commands.Collection_Aggregate:
                        mdiCtl = new ComAggregate();
                        kryptonPage2.Text = node.Text;
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[12];
                        break;
                    case Commands.JavaScript_Edit:
                        mdiCtl = new ComJS();
                        kryptonPage2.Text = node.Text;
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[13];
                        break;
                    case Commands.Grid_ViewNS:
                        mdiCtl = new ComGridFS();
                        kryptonPage2.Text = node.Text;
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[14];
                        break;
                    case Commands.SchemaDesigner:
                        mdiCtl = new ComSchema();
                        kryptonPage2.Text = "Design Schema";
                        kryptonPage2.ImageSmall = mdiTabIcons.Images[3];
                        break;
                }
                // Page and control reference each other through Tag: the page's Tag finds the
                // control when a tab is selected or a Window menu entry clicked, and the control's
                // Tag finds the page when it is shown or closed. An empty ToolTipTitle gives no
                // tooltip unless step 6 sets one.
                kryptonPage2.Tag = mdiCtl;
                kryptonPage2.ToolTipTitle = "";
                mdiCtl.Tag = kryptonPage2;

                // 2. Add the MDI control to the tab set
                kMdiTabs.Pages.Add(kryptonPage2);

                // 3. Update the windows menu
                mdiCtl.LaunchNode = node;
                // Adds a Window menu entry with the page's text and icon above mnuWindowSep;
                // LaunchNode is set just before, while the page is already in the tab set.
                UpdateWindowMenu(Mode.Add, kryptonPage2);

                // 4. initialise the window with host params
                if (args != null && args.Length > 0)
                    mdiCtl.InitArguments(args);

                // 5. Make the new window active
                IMMdiChild = mdiCtl;
                // The IMMdiChild setter above selected the new page, and
                // kMdiTabs_SelectedPageChanged handed its control to LoadMDIControls.
                kMdiTabs.Refresh();

                // 6. update the title bar and connection type
                switch (command)
                {
                    // Each case returns, so only the matching assignments run; SchemaDesigner sets
                    // nothing because it has no tree node.
                    case Commands.SchemaDesigner:
                        return;
                    case Commands.Server_Overview:
                    case Commands.Server_Console:
                        mdiCtl.Connection = node.Connection;
                        return;
                    case Commands.DB_Overview:
                    case Commands.DB_Users:
                        mdiCtl.Connection = node.Connection;
                        mdiCtl.Database = node.Database;
                        return;
                    case Commands.Collection_View:
                    case Commands.Collection_Find:
                    case Commands.Collection_Find2:
                    case Commands.Collection_Group:
                    case Commands.Collection_MapReduce:
                    case Commands.Collection_Aggregate:
                    case Commands.Collection_Update:
                    case Commands.Collection_Remove:
                        mdiCtl.Connection = node.Connection;
                        mdiCtl.Database = node.Database;
                        mdiCtl.Collection = node.Text;
                        // kMdiTabs maps ToolTipTitle to the tab tooltip, so for database shop on
                        // connection local the tooltip reads Database: shop, then Server, then
                        // local, each on its own line.
                        kryptonPage2.ToolTipTitle = string.Format("Database: {0}{1}Server{1}{2}", node.Database, Environment.NewLine, node.Connection.Name);
                        return;
                    case Commands.JavaScript_Edit:
                        mdiCtl.Connection = node.Connection;
                        mdiCtl.Database = node.Database;
                        mdiCtl.Collection = null; // javascript isn't a collection
                        (mdiCtl as ComJS).JavaScriptID = node.Text;
                        kryptonPage2.ToolTipTitle = string.Format("Database: {0}{1}Server{1}{2}", node.Database, Environment.NewLine, node.Connection.Name);
                        return;
                    case Commands.Grid_ViewNS:
                        mdiCtl.Connection = node.Connection;
                        mdiCtl.Database = node.Database;
                        mdiCtl.Collection = node.Text;
                        kryptonPage2.ToolTipTitle = string.Format("Database: {0}{1}Server{1}{2}", node.Database, Environment.NewLine, node.Connection.Name);
                        return;
                }
            }
            }
        }

        /// <summary>
        /// Returns the first tab whose text equals winTitle and whose control's IsEquivalent
        /// accepts the given connection, database, collection and control type, or null when none
        /// does.
        /// </summary>
        private KryptonPage SearchChildWin(string winTitle, MConnection con, string db, string coll, Type which)
        {
            foreach (KryptonPage page in kMdiTabs.Pages)
            {
                if ((winTitle == page.Text)
                        && (page.Tag as ComMDI).IsEquivalent(con, db, coll, which))
                    return page;
            }
            return null;
        }

        /// <summary>
        /// Every node-dependent menu and button is disabled first and only the ones fitting the
        /// selected node are enabled again, so nothing stays enabled from the previous node.
        /// </summary>
        private void NavTree_TreeNodeSelected(object sender, TreeViewEventArgs e)
        {
            ChangeMenuState(mnuServer, false);
            ChangeMenuState(mnuDatabase, false);
            ChangeMenuState(mnuCollection, false);
            ChangeMenuState(mnuIndex, false);
            ChangeMenuState(mnuJs, false);

            barView.Enabled = false;
            barFind.Enabled = false;
            barFind2.Enabled = false;
            barUpdate.Enabled = false;
            barRemove.Enabled = false;
            barMapReduce.Enabled = false;
            barJS.Enabled = false;
            comTree1.kDisconnect.Enabled = false;

            // With a null event argument the tree's current selection is used, so the handler can
            // be called directly to refresh the state.
            MTreeNode node = e == null ? comTree1.SelectedNode : e.Node as MTreeNode;
            if (node != null)
            {
                switch (node.Type)
                {
                    case MongoTreeItem.Server:
                        ChangeMenuState(mnuServer, true);
                        barView.Enabled = true;
                        comTree1.kDisconnect.Enabled = true;
                        // The info window is refreshed only while it is visible.
                        if (WinInfo.Instance.Visible == true)
                        {
                            WinInfo.Instance.LoadDetails(node.Connection, node.Database, node.Type, 
                                node.Text, null, "Connection");
                        }
                        break;
                    case MongoTreeItem.Database:
                        ChangeMenuState(mnuDatabase, true);
                        barView.Enabled = true;
                        if (WinInfo.Instance.Visible == true)
                        {
                            WinInfo.Instance.LoadDetails(node.Connection, node.Database, node.Type, 
                                node.Text, node.ParentName, "Database");
                        }
                        break;
                    case MongoTreeItem.Collection:
                        ChangeMenuState(mnuCollection, true);
                        barView.Enabled = true;
                        barFind.Enabled = true;
                        barFind2.Enabled = true;
                        barUpdate.Enabled = true;
                        barRemove.Enabled = true;
                        barMapReduce.Enabled = true;
                        if (WinInfo.Instance.Visible == true)
                        {
                            WinInfo.Instance.LoadDetails(node.Connection, node.Database, node.Type, 
                                node.Text, node.ParentName, "Database");
                        }
                        break;
                    case MongoTreeItem.Index:
                        ChangeMenuState(mnuIndex, true);
                        if (WinInfo.Instance.Visible == true)
                        {
                            // An index node's grandparent text is passed as the parent name.
                            WinInfo.Instance.LoadDetails(node.Connection, node.Database, node.Type,
                                node.Text, node.Parent.Parent.Text, "Index details");
                        }
                        break;
                    // JavaScript nodes enable only their menu and the JavaScript button.
                    case MongoTreeItem.JavaScript:
                        ChangeMenuState(mnuJs, true);
                        barJS.Enabled = true;
                        break;
                }
            }
        }
        /// <summary>
        /// Get returns the control in pnlMain, or null while the welcome screen is there. Set
        /// selects the tab that owns the given control, found through the control's Tag, and the
        /// selection change then loads it through kMdiTabs_SelectedPageChanged; null, or the
        /// control already shown, does nothing.
        /// </summary>
        public IMMdiChild IMMdiChild
        {
            get
            {
                Control currct = pnlMain.Controls[0];
                if (!(currct is ComWelcome)) return currct as IMMdiChild;
                return null;
            }
            set
            {
                if (value != null && IMMdiChild != value)
                {
                    KryptonPage page = (value as Control).Tag as KryptonPage;
                    if (page != null) kMdiTabs.SelectedPage = page;
                }
            }
        }
        /// <summary>
        /// Lets other code bring an open window to the front; the same as setting IMMdiChild.
        /// </summary>
        public void ShowChild(IMMdiChild mdiCtl) { IMMdiChild = mdiCtl; }

        // ----------------------------------------------------------
        // Main Windows navigation
        // ----------------------------------------------------------
        private void LoadMDIControls(ComMDI mdiCtl)
        {
            // Swaps pnlMain to the given control: the previous one gets HideMe, the new one is
            // docked, gets ShowMe and becomes the status strip's target, and the Window menu
            // checkmark follows the selected page. Layout is suspended so the panel lays out once
            // after the swap.
            this.pnlMain.SuspendLayout();

            // remove the current screen data
            if (pnlMain.Controls.Count > 0)
            {
                // The outgoing control is told it is hidden before the panel is cleared.
                ComMDI ctl = pnlMain.Controls[0] as ComMDI;
                ctl.HideMe();
            }
            pnlMain.Controls.Clear();

            // load the new screen
            pnlMain.Controls.Add(mdiCtl);
            mdiCtl.Dock = DockStyle.Fill;

            // attach the screen & the panel
            mdiCtl.ShowMe();
            comStatus1.SwitchWindowTo(mdiCtl);

            // update the menu window
            UpdateWindowMenu(Mode.Select, kMdiTabs.SelectedPage);
            // A window is now shown, so both close commands apply; kMdiTabs_SelectedPageChanged
            // turns them off again when no tab is left.
            mnuWindowCloseAll.Enabled = mnuWindowClose.Enabled = true;

            // The file buttons are enabled only for a window with a SaveAsKey, and are
            // re-evaluated each time a window is shown.
            barSaveAs.Enabled = barSave.Enabled = barOpen.Enabled = !string.IsNullOrEmpty(mdiCtl.SaveAsKey);

            pnlMain.ResumeLayout();
        }

        /// <summary>
        /// Closes one window: removes its tab, calls HideMe then CloseMe on the control, breaks the
        /// Tag links both ways, drops its Window menu entry and disposes the page. A control that
        /// isn't a ComMDI, or has no page in Tag, is ignored.
        /// </summary>
        public void HideWindow(IMMdiChild mdiCtl)
        {
            var comMDI = mdiCtl as ComMDI;
            if (comMDI != null)
            {
                var page = comMDI.Tag as KryptonPage;
                if (page != null)
                {
                    bool rs = kMdiTabs.Pages.Remove(page);
                    comMDI.HideMe();
                    comMDI.CloseMe();
                    comMDI.Tag = null;
                    page.Tag = null;
                    UpdateWindowMenu(Mode.Remove, page);
                    page.Dispose();
                }
            }
        }

        /// <summary>
        /// With no selected page, pnlMain gets the welcome screen unless the app is quitting, and
        /// the close and file commands are turned off because no window remains.
        /// </summary>
        private void kMdiTabs_SelectedPageChanged(object sender, EventArgs e)
        {
            if (kMdiTabs.SelectedPage != null)
                LoadMDIControls(kMdiTabs.SelectedPage.Tag as ComMDI);
            else
            {
                // Emptied first so the last closed control is no longer displayed.
                pnlMain.Controls.Clear();
                if (_quitting == false)
                {
                    pnlMain.Controls.Add(_welcomeScreen);
                    pnlMain.Controls[0].Dock = DockStyle.Fill;
                }
                mnuWindowCloseAll.Enabled = mnuWindowClose.Enabled = false;
                barSaveAs.Enabled = barSave.Enabled = barOpen.Enabled = false;
            }
        }

        /// <summary>
        /// The tab's close button acts on the shown window, which is the selected tab.
        /// </summary>
        private void kMdiTabs_CloseAction(object sender, ComponentFactory.Krypton.Navigator.CloseActionEventArgs e) { HideWindow(IMMdiChild); }

        private void kMdiTabs_MouseClick(object sender, MouseEventArgs e)
        {
            // A middle click closes the tab under the pointer, which need not be the selected one.
            if (e.Button == MouseButtons.Middle)
            {
                KryptonPage page = kMdiTabs.PageFromPoint(e.Location);
                if (page != null) HideWindow(page.Tag as IMMdiChild);
            }
        }

        /// <summary>
        /// Saves the window bounds, then closes every window so each control's CloseMe runs; File
        /// &gt; Exit also calls this directly.
        /// </summary>
        private void WinTemp_FormClosing(object sender, FormClosingEventArgs e)
        {
            WindowSettings(Mode.Remove);
            mnuWindowCloseAll_Click(null, null);
        }

        /// <summary>
        /// Only records the wanted state; the shared items pick it up the next time their main menu
        /// opens.
        /// </summary>
        private void ChangeMenuState(ToolStripMenuItem source, bool enabled)
        {
            _menuEnabled[source] = enabled;
        }

        /// <summary>
        /// Registers one group of menus that share items and hooks their opening events; the items
        /// themselves move on demand in MenuOpening.
        /// </summary>
        private void CombineMenus(ContextMenuStrip[] ctxs, ToolStripMenuItem[] mnus)
        {
            List<object> both = new List<object>();
            both.AddRange(ctxs);
            both.AddRange(mnus);
            _menus.Add(both);
            foreach (ContextMenuStrip ctx in ctxs)
            {
                ctx.Opening += new System.ComponentModel.CancelEventHandler(ContextMenuOpened);
            }
            foreach (ToolStripMenuItem item in mnus) 
            {
                item.DropDownOpening += new EventHandler(MenuOpening);
            }
        }
        /// <summary>
        /// WinForms cancels opening a ContextMenuStrip that has no items, and this menu can be
        /// empty here because its items were lent to the main menu; after MenuOpening refills it,
        /// Cancel is cleared so the menu still opens.
        /// </summary>
        private void ContextMenuOpened(object sender, System.ComponentModel.CancelEventArgs e)
        {
            MenuOpening(sender, e);
            e.Cancel = false;
        }
        /// <summary>
        /// A context menu is refilled only when empty, and its items are then always enabled, since
        /// it opens on the node they act on. A main-menu item that still holds the items just sets
        /// their Enabled from _menuEnabled; an empty one pulls them from its partner with that
        /// state. Example: open Server first and its items leave ctxServer, disabled if no server
        /// is selected; right-click a server node next and ctxServer, now empty, takes them back
        /// enabled.
        /// </summary>
        private void MenuOpening(object sender, EventArgs e)
        {
            ContextMenuStrip ctx = null;
            ToolStripMenuItem mnu = null;
            if (sender is ContextMenuStrip)
            {
                ctx = sender as ContextMenuStrip;
                if (ctx.Items.Count == 0)
                    ctx.Items.AddRange(GetMenuItems(sender, true));
            }
            else if (sender is ToolStripMenuItem)
            {
                mnu = sender as ToolStripMenuItem;
                if (mnu.DropDownItems.Count > 0)
                {
                    bool enabled = _menuEnabled[mnu];
                    foreach (ToolStripItem item in mnu.DropDownItems)
                        item.Enabled = enabled;
                }
                else
                {
                    mnu.DropDownItems.AddRange(GetMenuItems(sender, _menuEnabled[mnu]));
                }
            }
        }
        /// <summary>
        /// Collects the items of every other member of each group containing me, optionally sets
        /// their Enabled, and clears those members, so each item has a single owner at a time.
        /// Passing null leaves Enabled untouched. The caller adds the returned items to me.
        /// </summary>
        private ToolStripItem[] GetMenuItems(object me, bool? enabled)
        {
            List<ToolStripItem> items = new List<ToolStripItem>();
            foreach (var list in _menus)
            {
                if (list.Contains(me))
                {
                    foreach (var src in list)
                    {
                        if (src != me)
                        {
                            if (src is ToolStripMenuItem)
                            {
                                foreach (ToolStripItem item in (src as ToolStripMenuItem).DropDownItems)
                                {
                                    items.Add(item);
                                    if (enabled.HasValue) item.Enabled = enabled.Value;
                                }
                                (src as ToolStripMenuItem).DropDownItems.Clear();
                            }
                            if (src is ContextMenuStrip)
                            {
                                foreach (ToolStripItem item in (src as ContextMenuStrip).Items)
                                {
                                    items.Add(item);
                                    if (enabled.HasValue) item.Enabled = enabled.Value;
                                }
                                (src as ContextMenuStrip).Items.Clear();
                            }
                        }
                    }
                }
            }
            return items.ToArray();
        }

        /// <summary>
        /// Same path as the tree's connect button.
        /// </summary>
        private void mnuFileConnect_Click(object sender, EventArgs e) { kConnect_Click(null, null); }

        /// <summary>
        /// _quitting is set first so closing the last tab doesn't put the welcome screen back
        /// during shutdown.
        /// </summary>
        private void mnuFileExit_Click(object sender, EventArgs e) 
        {
            _quitting = true;
            WinTemp_FormClosing(null, null);
            Application.Exit(); 
        }

        /// <summary>
        /// Tools-menu commands pass a null node; NavTree_TreeNodeCommand builds these two windows
        /// without reading a node, and its recycle search passes null connection and database for
        /// them.
        /// </summary>
        private void mnuSchemaDesigner_Click(object sender, EventArgs e) { NavTree_TreeNodeCommand(null, Commands.SchemaDesigner, null); }

        private void mnuServerMon_Click(object sender, EventArgs e) { NavTree_TreeNodeCommand(null, Commands.Server_Monitoring, null); }

        private void mnuPrefs_Click(object sender, EventArgs e)
        {
            WinSettings configDlg = new WinSettings();
            DialogResult res = configDlg.ShowDialog(this);
        }

        /// <summary>
        /// Keeps the list of open windows in the Window menu above mnuWindowSep, each entry's Tag
        /// being its KryptonPage. Add places the new entry at the separator's index, taken before
        /// adding, so it sits just above the separator.
        /// </summary>
        public void UpdateWindowMenu(Mode action, KryptonPage page)
        {
            // find the insertion point for the window list
            int sepIndex = mnuWindow.DropDownItems.IndexOf(mnuWindowSep);

            // perform the requested action
            ToolStripItem item;
            switch (action)
            {
                case Mode.Add:
                    item = mnuWindow.DropDownItems.Add(page.Text, page.ImageSmall, Window_Changed);
                    item.Tag = page;
                    mnuWindow.DropDownItems.Insert(sepIndex, item);
                    break;
                case Mode.Remove:
                    ToolStripMenuItem remItem = null;
                    // Every item before the separator is a window entry, so each is treated as a
                    // ToolStripMenuItem.
                    for (int i = 0; i < sepIndex; i++)
                    {
                        ToolStripMenuItem candidate = mnuWindow.DropDownItems[i] as ToolStripMenuItem;
                        if ((candidate.Tag as KryptonPage) == page)
                        {
                            remItem = candidate;
                            break;
                        }
                    }
                    if (remItem != null)
                    {
                        remItem.Click -= Window_Changed;
                        remItem.Tag = null;
                        mnuWindow.DropDownItems.Remove(remItem);
                        remItem.Dispose();
                    }
                    break;
                case Mode.Select:
                    // Checks only the entry whose Tag is the given page and clears the check on
                    // every other entry.
                    for (int i = 0; i < sepIndex; i++)
                    {
                        ToolStripMenuItem mnuitem = mnuWindow.DropDownItems[i] as ToolStripMenuItem;
                        mnuitem.Checked = (mnuitem.Tag as KryptonPage) == page;
                    }
                    break;
            }
        }

        /// <summary>
        /// Window menu entry click: the entry's Tag gives the page, and the page's Tag gives the
        /// control to show.
        /// </summary>
        private void Window_Changed(object sender, EventArgs e)
        {
            KryptonPage page = (sender as ToolStripItem).Tag as KryptonPage;
            IMMdiChild = (page.Tag as ComMDI);
        }

        private void mnuWindowClose_Click(object sender, EventArgs e) { HideWindow(IMMdiChild); }

        /// <summary>
        /// Each pass closes the shown window; the loop ends when no tab is left.
        /// </summary>
        private void mnuWindowCloseAll_Click(object sender, EventArgs e)
        {
            while (kMdiTabs.Pages.Count > 0)
                mnuWindowClose_Click(null, null);
        }

        private void mnuHelpAbout_Click(object sender, EventArgs e)
        {
            WinAbout about = new WinAbout();
            DialogResult res = about.ShowDialog(this);
            about.Dispose();
        }

        private void mnuHelpLicense_Click(object sender, EventArgs e)
        {
            WinLicense about = new WinLicense();
            DialogResult res = about.ShowDialog(this);
            about.Dispose();
        }

        private void mnuHelpLicUninstall_Click(object sender, EventArgs e)
        {
            // The edition is checked again here, since the menu's enabled state was set only once
            // in BuildGui.
            if (MLicense.GetEdition() == Edition.Free)
            {
                DialogResult res = KryptonMessageBox.Show(this, "Thank you for your interest.\nA free license does not need to be removed",
                    "No License to Remove",
                    MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            MLicense.Uninstall();
            DialogResult res2 = KryptonMessageBox.Show(this, "License information removed.\nRestore a free license or import a new one as soon as possible.",
                "License Removed!",
                MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        private void kConnect_Click(object sender, EventArgs e) { comTree1.kConnect_Click(null, null); }

        private void barRefresh_Click(object sender, EventArgs e) { comTree1.kRefresh_Click(null, null); }

        /// <summary>
        /// Opens the overview window for the selected node's kind; other kinds do nothing here,
        /// matching barView being enabled only for servers, databases and collections.
        /// </summary>
        private void barView_Click(object sender, EventArgs e)
        {
            MTreeNode node = comTree1.SelectedNode;
            switch (node.Type)
            {
                case MongoTreeItem.Server:
                    NavTree_TreeNodeCommand(node, Commands.Server_Overview, null);
                    break;
                case MongoTreeItem.Database:
                    NavTree_TreeNodeCommand(node, Commands.DB_Overview, null);
                    break;
                case MongoTreeItem.Collection:
                    NavTree_TreeNodeCommand(node, Commands.Collection_View, null);
                    break;
            }
        }

        /// <summary>
        /// These toolbar buttons run their command on the tree's selected node;
        /// NavTree_TreeNodeSelected enables them only for the node kinds they fit.
        /// </summary>
        private void kFind_Click(object sender, EventArgs e) { NavTree_TreeNodeCommand(comTree1.SelectedNode, Commands.Collection_Find, null); }

        private void barFind2_Click(object sender, EventArgs e) { NavTree_TreeNodeCommand(comTree1.SelectedNode, Commands.Collection_Find2, null); }

        private void barUpdate_Click(object sender, EventArgs e) { NavTree_TreeNodeCommand(comTree1.SelectedNode, Commands.Collection_Update, null); }

        private void barRemove_Click(object sender, EventArgs e) { NavTree_TreeNodeCommand(comTree1.SelectedNode, Commands.Collection_Remove, null); }

        private void kMR_Click(object sender, EventArgs e) { NavTree_TreeNodeCommand(comTree1.SelectedNode, Commands.Collection_MapReduce, null); }

        private void barJS_Click(object sender, EventArgs e) { NavTree_TreeNodeCommand(comTree1.SelectedNode, Commands.JavaScript_Edit, null); }

        /// <summary>
        /// Loads a saved command file into the shown window; Filepath is kept only when LoadFrom
        /// reports success, so a failed load doesn't change where a later Save writes.
        /// </summary>
        private void barOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog opendlg = new OpenFileDialog();
            opendlg.Title = "Open Command File";
            opendlg.Multiselect = false;
            opendlg.Filter = "MongoVUE Data (*.mvue)|*.mvue|All Files (*.*)|*.*";
            if (opendlg.ShowDialog(this) == DialogResult.OK)
            {
                var mdiCtl = IMMdiChild as ComMDI;
                if (mdiCtl.LoadFrom(opendlg.FileName) == true)
                    mdiCtl.Filepath = opendlg.FileName;
            }
            opendlg.Dispose();
        }

        /// <summary>
        /// Saves to the window's remembered file, or falls back to Save As when it has none yet.
        /// </summary>
        private void barSave_Click(object sender, EventArgs e)
        {
            ComMDI mdiCtl = IMMdiChild as ComMDI;
            if (string.IsNullOrEmpty(mdiCtl.Filepath))
                barSaveAs_Click(null, null);
            else
                mdiCtl.SaveTo(mdiCtl.Filepath);
        }

        /// <summary>
        /// The chosen path is stored on the window before saving, so a later Save writes to the
        /// same file without asking.
        /// </summary>
        private void barSaveAs_Click(object sender, EventArgs e)
        {
            SaveFileDialog savedlg = new SaveFileDialog();
            savedlg.Title = "Save Command File";
            savedlg.DefaultExt = "mvue";
            savedlg.AddExtension = true;
            savedlg.Filter = "MongoVUE Data (*.mvue)|*.mvue|All Files (*.*)|*.*";
            savedlg.RestoreDirectory = true;
            if (savedlg.ShowDialog(this) == DialogResult.OK)
            {
                var mdiCtl = IMMdiChild as ComMDI;
                mdiCtl.Filepath = savedlg.FileName;
                mdiCtl.SaveTo(mdiCtl.Filepath);
            }
            savedlg.Dispose();
        }

        /// <summary>
        /// Shown fires after the form is first displayed, so the connection dialog opens over the
        /// visible main window when the startup setting asks for it.
        /// </summary>
        private void WinTemp_Shown(object sender, EventArgs e)
        {
            MLog.Write.Info("WinTemp: Shown event");

            if (Properties.Settings.Default.Startup_ShowConnections)
                comTree1.kConnect_Click(null, null);
        }

        /// <summary>
        /// KeyPreview is on, so the form sees keys first; they are forwarded to the shown window
        /// only when focus is elsewhere, such as in the tree, because a focused window already
        /// receives them.
        /// </summary>
        private void WinTemp_KeyDown(object sender, KeyEventArgs e)
        {
            var win = IMMdiChild as ComMDI;
            if (win != null && win.ContainsFocus == false)
                win.InterceptKey(e);
        }

        /// <summary>
        /// Disposes the designer container, and with it mdiTabIcons, before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout: the tree starts inside pnlMain, kMdiTabs is a 28-pixel bar of tabs
        /// docked above it holding five designer pages, and the toolbar and menu sit in the
        /// container's top panel with the status strip below. It wires the tab, toolbar, menu and
        /// form events, sets KeyPreview, and maps tab tooltips to ToolTipTitle, which
        /// NavTree_TreeNodeCommand fills in.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinTemp));
            this.kBackground = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.pnlMain = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.comTree1 = new ComNavTree();
            this.kMdiTabs = new ComponentFactory.Krypton.Navigator.KryptonNavigator();
            this.kryptonPage3 = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.kryptonPage4 = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.kryptonPage5 = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.kryptonPage6 = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.kryptonPage7 = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.mdiTabIcons = new System.Windows.Forms.ImageList(this.components);
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.barOpen = new System.Windows.Forms.ToolStripButton();
            this.barSave = new System.Windows.Forms.ToolStripButton();
            this.barSaveAs = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.barView = new System.Windows.Forms.ToolStripButton();
            this.barFind = new System.Windows.Forms.ToolStripButton();
            this.barFind2 = new System.Windows.Forms.ToolStripButton();
            this.barUpdate = new System.Windows.Forms.ToolStripButton();
            this.barRemove = new System.Windows.Forms.ToolStripButton();
            this.barMapReduce = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.barJS = new System.Windows.Forms.ToolStripButton();
            this.kDockManager = new ComponentFactory.Krypton.Docking.KryptonDockingManager();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileConnect = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuFileExit = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuServer = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDatabase = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCollection = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuIndex = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuJs = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSchemaDesigner = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuServerMon = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuPrefs = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindow = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindowSep = new System.Windows.Forms.ToolStripSeparator();
            this.mnuWindowClose = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWindowCloseAll = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpLicense = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelpLicUninstall = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuHelpAbout = new System.Windows.Forms.ToolStripMenuItem();
            this.comStatus1 = new ComStatusStrip();
            ((System.ComponentModel.ISupportInitialize)(this.kBackground)).BeginInit();
            this.kBackground.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlMain)).BeginInit();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kMdiTabs)).BeginInit();
            this.kMdiTabs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage6)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage7)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kBackground
            // 
            this.kBackground.Controls.Add(this.pnlMain);
            this.kBackground.Controls.Add(this.kMdiTabs);
            this.kBackground.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kBackground.Location = new System.Drawing.Point(0, 0);
            this.kBackground.Name = "kBackground";
            this.kBackground.Size = new System.Drawing.Size(984, 491);
            this.kBackground.TabIndex = 0;
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.comTree1);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 28);
            this.pnlMain.Name = "pnlMain";
            this.pnlMain.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.pnlMain.Size = new System.Drawing.Size(984, 463);
            this.pnlMain.TabIndex = 1;
            // 
            // comTree1
            // 
            this.comTree1.Connection = null;
            this.comTree1.Location = new System.Drawing.Point(6, 6);
            this.comTree1.Name = "comTree1";
            this.comTree1.SelectedNode = null;
            this.comTree1.Size = new System.Drawing.Size(200, 300);
            this.comTree1.TabIndex = 0;
            // 
            // kMdiTabs
            // 
            this.kMdiTabs.AllowPageReorder = false;
            this.kMdiTabs.AllowTabFocus = false;
            this.kMdiTabs.Bar.TabBorderStyle = ComponentFactory.Krypton.Toolkit.TabBorderStyle.RoundedEqualMedium;
            this.kMdiTabs.Bar.TabStyle = ComponentFactory.Krypton.Toolkit.TabStyle.HighProfile;
            this.kMdiTabs.Dock = System.Windows.Forms.DockStyle.Top;
            this.kMdiTabs.Location = new System.Drawing.Point(0, 0);
            this.kMdiTabs.Name = "kMdiTabs";
            this.kMdiTabs.NavigatorMode = ComponentFactory.Krypton.Navigator.NavigatorMode.BarTabOnly;
            this.kMdiTabs.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this.kryptonPage3,
            this.kryptonPage4,
            this.kryptonPage5,
            this.kryptonPage6,
            this.kryptonPage7});
            this.kMdiTabs.SelectedIndex = 0;
            this.kMdiTabs.Size = new System.Drawing.Size(984, 28);
            this.kMdiTabs.TabIndex = 0;
            this.kMdiTabs.Text = "kryptonNavigator1";
            this.kMdiTabs.ToolTips.AllowPageToolTips = true;
            this.kMdiTabs.ToolTips.MapExtraText = ComponentFactory.Krypton.Navigator.MapKryptonPageText.None;
            this.kMdiTabs.ToolTips.MapImage = ComponentFactory.Krypton.Navigator.MapKryptonPageImage.None;
            this.kMdiTabs.ToolTips.MapText = ComponentFactory.Krypton.Navigator.MapKryptonPageText.ToolTipTitle;
            this.kMdiTabs.SelectedPageChanged += new System.EventHandler(this.kMdiTabs_SelectedPageChanged);
            this.kMdiTabs.CloseAction += new System.EventHandler<ComponentFactory.Krypton.Navigator.CloseActionEventArgs>(this.kMdiTabs_CloseAction);
            this.kMdiTabs.MouseClick += new System.Windows.Forms.MouseEventHandler(this.kMdiTabs_MouseClick);
            // 
            // kryptonPage3
            // 
            this.kryptonPage3.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.kryptonPage3.Flags = 65534;
            this.kryptonPage3.LastVisibleSet = true;
            this.kryptonPage3.MinimumSize = new System.Drawing.Size(50, 50);
            this.kryptonPage3.Name = "kryptonPage3";
            this.kryptonPage3.Size = new System.Drawing.Size(100, 100);
            this.kryptonPage3.Text = "kryptonPage3";
            this.kryptonPage3.ToolTipTitle = "Page ToolTip";
            this.kryptonPage3.UniqueName = "A1B2C3D4E5F60718293A4B5C6D7E8F90";
            // 
            // kryptonPage4
            // 
            this.kryptonPage4.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.kryptonPage4.Flags = 65534;
            this.kryptonPage4.LastVisibleSet = true;
            this.kryptonPage4.MinimumSize = new System.Drawing.Size(50, 50);
            this.kryptonPage4.Name = "kryptonPage4";
            this.kryptonPage4.Size = new System.Drawing.Size(100, 100);
            this.kryptonPage4.Text = "kryptonPage4";
            this.kryptonPage4.ToolTipTitle = "Page ToolTip";
            this.kryptonPage4.UniqueName = "B2C3D4E5F60718293A4B5C6D7E8F90A1";
            // 
            // kryptonPage5
            // 
            this.kryptonPage5.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.kryptonPage5.Flags = 65534;
            this.kryptonPage5.LastVisibleSet = true;
            this.kryptonPage5.MinimumSize = new System.Drawing.Size(50, 50);
            this.kryptonPage5.Name = "kryptonPage5";
            this.kryptonPage5.Size = new System.Drawing.Size(100, 100);
            this.kryptonPage5.Text = "kryptonPage5";
            this.kryptonPage5.ToolTipTitle = "Page ToolTip";
            this.kryptonPage5.UniqueName = "C3D4E5F60718293A4B5C6D7E8F90A1B2";
            // 
            // kryptonPage6
            // 
            this.kryptonPage6.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.kryptonPage6.Flags = 65534;
            this.kryptonPage6.LastVisibleSet = true;
            this.kryptonPage6.MinimumSize = new System.Drawing.Size(50, 50);
            this.kryptonPage6.Name = "kryptonPage6";
            this.kryptonPage6.Size = new System.Drawing.Size(100, 100);
            this.kryptonPage6.Text = "kryptonPage6";
            this.kryptonPage6.ToolTipTitle = "Page ToolTip";
            this.kryptonPage6.UniqueName = "D4E5F60718293A4B5C6D7E8F90A1B2C3";
            // 
            // kryptonPage7
            // 
            this.kryptonPage7.AutoHiddenSlideSize = new System.Drawing.Size(200, 200);
            this.kryptonPage7.Flags = 65534;
            this.kryptonPage7.LastVisibleSet = true;
            this.kryptonPage7.MinimumSize = new System.Drawing.Size(50, 50);
            this.kryptonPage7.Name = "kryptonPage7";
            this.kryptonPage7.Size = new System.Drawing.Size(100, 100);
            this.kryptonPage7.Text = "kryptonPage7";
            this.kryptonPage7.ToolTipTitle = "Page ToolTip";
            this.kryptonPage7.UniqueName = "E5F60718293A4B5C6D7E8F90A1B2C3D4";
            // 
            // mdiTabIcons
            // 
            this.mdiTabIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("mdiTabIcons.ImageStream")));
            this.mdiTabIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.mdiTabIcons.Images.SetKeyName(0, "server.png");
            this.mdiTabIcons.Images.SetKeyName(1, "monitor.png");
            this.mdiTabIcons.Images.SetKeyName(2, "console.png");
            this.mdiTabIcons.Images.SetKeyName(3, "database.png");
            this.mdiTabIcons.Images.SetKeyName(4, "users.png");
            this.mdiTabIcons.Images.SetKeyName(5, "view.png");
            this.mdiTabIcons.Images.SetKeyName(6, "find.png");
            this.mdiTabIcons.Images.SetKeyName(7, "find2.png");
            this.mdiTabIcons.Images.SetKeyName(8, "group.png");
            this.mdiTabIcons.Images.SetKeyName(9, "mapreduce.png");
            this.mdiTabIcons.Images.SetKeyName(10, "update.png");
            this.mdiTabIcons.Images.SetKeyName(11, "remove.png");
            this.mdiTabIcons.Images.SetKeyName(12, "aggregate.png");
            this.mdiTabIcons.Images.SetKeyName(13, "javascript.png");
            this.mdiTabIcons.Images.SetKeyName(14, "gridfs.png");
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.barOpen,
            this.barSave,
            this.barSaveAs,
            this.toolStripSeparator1,
            this.barView,
            this.barFind,
            this.barFind2,
            this.barUpdate,
            this.barRemove,
            this.barMapReduce,
            this.toolStripSeparator2,
            this.barJS});
            this.toolStrip1.Location = new System.Drawing.Point(3, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(560, 25);
            this.toolStrip1.TabIndex = 1;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // barOpen
            // 
            this.barOpen.Image = ((System.Drawing.Image)(resources.GetObject("barOpen.Image")));
            this.barOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barOpen.Name = "barOpen";
            this.barOpen.Size = new System.Drawing.Size(56, 22);
            this.barOpen.Text = "Open";
            this.barOpen.Click += new System.EventHandler(this.barOpen_Click);
            // 
            // barSave
            // 
            this.barSave.Image = ((System.Drawing.Image)(resources.GetObject("barSave.Image")));
            this.barSave.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barSave.Name = "barSave";
            this.barSave.Size = new System.Drawing.Size(51, 22);
            this.barSave.Text = "Save";
            this.barSave.Click += new System.EventHandler(this.barSave_Click);
            // 
            // barSaveAs
            // 
            this.barSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("barSaveAs.Image")));
            this.barSaveAs.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barSaveAs.Name = "barSaveAs";
            this.barSaveAs.Size = new System.Drawing.Size(67, 22);
            this.barSaveAs.Text = "Save As";
            this.barSaveAs.Click += new System.EventHandler(this.barSaveAs_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // barView
            // 
            this.barView.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barView.Name = "barView";
            this.barView.Size = new System.Drawing.Size(36, 22);
            this.barView.Text = "View";
            this.barView.Click += new System.EventHandler(this.barView_Click);
            // 
            // barFind
            // 
            this.barFind.Image = ((System.Drawing.Image)(resources.GetObject("barFind.Image")));
            this.barFind.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barFind.Name = "barFind";
            this.barFind.Size = new System.Drawing.Size(50, 22);
            this.barFind.Text = "Find";
            this.barFind.Click += new System.EventHandler(this.kFind_Click);
            // 
            // barFind2
            // 
            this.barFind2.Image = ((System.Drawing.Image)(resources.GetObject("barFind2.Image")));
            this.barFind2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barFind2.Name = "barFind2";
            this.barFind2.Size = new System.Drawing.Size(59, 22);
            this.barFind2.Text = "Find 2";
            this.barFind2.Click += new System.EventHandler(this.barFind2_Click);
            // 
            // barUpdate
            // 
            this.barUpdate.Image = ((System.Drawing.Image)(resources.GetObject("barUpdate.Image")));
            this.barUpdate.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barUpdate.Name = "barUpdate";
            this.barUpdate.Size = new System.Drawing.Size(65, 22);
            this.barUpdate.Text = "Update";
            this.barUpdate.Click += new System.EventHandler(this.barUpdate_Click);
            // 
            // barRemove
            // 
            this.barRemove.Image = ((System.Drawing.Image)(resources.GetObject("barRemove.Image")));
            this.barRemove.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barRemove.Name = "barRemove";
            this.barRemove.Size = new System.Drawing.Size(70, 22);
            this.barRemove.Text = "Remove";
            this.barRemove.Click += new System.EventHandler(this.barRemove_Click);
            // 
            // barMapReduce
            // 
            this.barMapReduce.Image = ((System.Drawing.Image)(resources.GetObject("barMapReduce.Image")));
            this.barMapReduce.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barMapReduce.Name = "barMapReduce";
            this.barMapReduce.Size = new System.Drawing.Size(86, 22);
            this.barMapReduce.Text = "MapReduce";
            this.barMapReduce.Click += new System.EventHandler(this.kMR_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // barJS
            // 
            this.barJS.Image = ((System.Drawing.Image)(resources.GetObject("barJS.Image")));
            this.barJS.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.barJS.Name = "barJS";
            this.barJS.Size = new System.Drawing.Size(79, 22);
            this.barJS.Text = "JavaScript";
            this.barJS.Click += new System.EventHandler(this.barJS_Click);
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.kBackground);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(984, 491);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(984, 540);
            this.toolStripContainer1.TabIndex = 1;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            // 
            // menuStrip1
            // 
            this.menuStrip1.AutoSize = false;
            this.menuStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.menuStrip1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile,
            this.mnuServer,
            this.mnuDatabase,
            this.mnuCollection,
            this.mnuIndex,
            this.mnuJs,
            this.mnuTools,
            this.mnuWindow,
            this.mnuHelp});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(984, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFileConnect,
            this.mnuFileExit});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(37, 20);
            this.mnuFile.Text = "&File";
            // 
            // mnuFileConnect
            // 
            this.mnuFileConnect.Image = ((System.Drawing.Image)(resources.GetObject("mnuFileConnect.Image")));
            this.mnuFileConnect.Name = "mnuFileConnect";
            this.mnuFileConnect.Size = new System.Drawing.Size(128, 22);
            this.mnuFileConnect.Text = "Connect...";
            this.mnuFileConnect.Click += new System.EventHandler(this.mnuFileConnect_Click);
            // 
            // mnuFileExit
            // 
            this.mnuFileExit.Name = "mnuFileExit";
            this.mnuFileExit.Size = new System.Drawing.Size(128, 22);
            this.mnuFileExit.Text = "E&xit";
            this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
            // 
            // mnuServer
            // 
            this.mnuServer.Name = "mnuServer";
            this.mnuServer.Size = new System.Drawing.Size(51, 20);
            this.mnuServer.Text = "Server";
            // 
            // mnuDatabase
            // 
            this.mnuDatabase.Name = "mnuDatabase";
            this.mnuDatabase.Size = new System.Drawing.Size(67, 20);
            this.mnuDatabase.Text = "Database";
            // 
            // mnuCollection
            // 
            this.mnuCollection.Name = "mnuCollection";
            this.mnuCollection.Size = new System.Drawing.Size(73, 20);
            this.mnuCollection.Text = "Collection";
            // 
            // mnuIndex
            // 
            this.mnuIndex.Name = "mnuIndex";
            this.mnuIndex.Size = new System.Drawing.Size(48, 20);
            this.mnuIndex.Text = "Index";
            // 
            // mnuJs
            // 
            this.mnuJs.Name = "mnuJs";
            this.mnuJs.Size = new System.Drawing.Size(71, 20);
            this.mnuJs.Text = "JavaScript";
            // 
            // mnuTools
            // 
            this.mnuTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuSchemaDesigner,
            this.mnuServerMon,
            this.toolStripMenuItem1,
            this.mnuPrefs});
            this.mnuTools.Name = "mnuTools";
            this.mnuTools.Size = new System.Drawing.Size(48, 20);
            this.mnuTools.Text = "&Tools";
            // 
            // mnuSchemaDesigner
            // 
            this.mnuSchemaDesigner.Image = ((System.Drawing.Image)(resources.GetObject("mnuSchemaDesigner.Image")));
            this.mnuSchemaDesigner.Name = "mnuSchemaDesigner";
            this.mnuSchemaDesigner.Size = new System.Drawing.Size(154, 22);
            this.mnuSchemaDesigner.Text = "Design Schema";
            this.mnuSchemaDesigner.Visible = false;
            this.mnuSchemaDesigner.Click += new System.EventHandler(this.mnuSchemaDesigner_Click);
            // 
            // mnuServerMon
            // 
            this.mnuServerMon.Image = ((System.Drawing.Image)(resources.GetObject("mnuServerMon.Image")));
            this.mnuServerMon.Name = "mnuServerMon";
            this.mnuServerMon.Size = new System.Drawing.Size(154, 22);
            this.mnuServerMon.Text = "Server Monitor";
            this.mnuServerMon.Click += new System.EventHandler(this.mnuServerMon_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(151, 6);
            // 
            // mnuPrefs
            // 
            this.mnuPrefs.Image = ((System.Drawing.Image)(resources.GetObject("mnuPrefs.Image")));
            this.mnuPrefs.Name = "mnuPrefs";
            this.mnuPrefs.Size = new System.Drawing.Size(154, 22);
            this.mnuPrefs.Text = "Settings...";
            this.mnuPrefs.Click += new System.EventHandler(this.mnuPrefs_Click);
            // 
            // mnuWindow
            // 
            this.mnuWindow.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuWindowSep,
            this.mnuWindowClose,
            this.mnuWindowCloseAll});
            this.mnuWindow.Name = "mnuWindow";
            this.mnuWindow.Size = new System.Drawing.Size(63, 20);
            this.mnuWindow.Text = "&Window";
            // 
            // mnuWindowSep
            // 
            this.mnuWindowSep.Name = "mnuWindowSep";
            this.mnuWindowSep.Size = new System.Drawing.Size(204, 6);
            // 
            // mnuWindowClose
            // 
            this.mnuWindowClose.Name = "mnuWindowClose";
            this.mnuWindowClose.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.W)));
            this.mnuWindowClose.Size = new System.Drawing.Size(207, 22);
            this.mnuWindowClose.Text = "Close";
            this.mnuWindowClose.Click += new System.EventHandler(this.mnuWindowClose_Click);
            // 
            // mnuWindowCloseAll
            // 
            this.mnuWindowCloseAll.Name = "mnuWindowCloseAll";
            this.mnuWindowCloseAll.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Shift) 
            | System.Windows.Forms.Keys.W)));
            this.mnuWindowCloseAll.Size = new System.Drawing.Size(207, 22);
            this.mnuWindowCloseAll.Text = "Close All";
            this.mnuWindowCloseAll.Click += new System.EventHandler(this.mnuWindowCloseAll_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuHelpLicense,
            this.mnuHelpLicUninstall,
            this.toolStripMenuItem2,
            this.mnuHelpAbout});
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.Size = new System.Drawing.Size(44, 20);
            this.mnuHelp.Text = "&Help";
            // 
            // mnuHelpLicense
            // 
            this.mnuHelpLicense.Name = "mnuHelpLicense";
            this.mnuHelpLicense.Size = new System.Drawing.Size(170, 22);
            this.mnuHelpLicense.Text = "License...";
            this.mnuHelpLicense.Click += new System.EventHandler(this.mnuHelpLicense_Click);
            // 
            // mnuHelpLicUninstall
            // 
            this.mnuHelpLicUninstall.Name = "mnuHelpLicUninstall";
            this.mnuHelpLicUninstall.Size = new System.Drawing.Size(170, 22);
            this.mnuHelpLicUninstall.Text = "Uninstall License";
            this.mnuHelpLicUninstall.Click += new System.EventHandler(this.mnuHelpLicUninstall_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(167, 6);
            // 
            // mnuHelpAbout
            // 
            this.mnuHelpAbout.Name = "mnuHelpAbout";
            this.mnuHelpAbout.Size = new System.Drawing.Size(170, 22);
            this.mnuHelpAbout.Text = "About";
            this.mnuHelpAbout.Click += new System.EventHandler(this.mnuHelpAbout_Click);
            // 
            // comStatus1
            // 
            this.comStatus1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.comStatus1.Location = new System.Drawing.Point(0, 540);
            this.comStatus1.Name = "comStatus1";
            this.comStatus1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.comStatus1.Size = new System.Drawing.Size(984, 22);
            this.comStatus1.Status = "";
            this.comStatus1.TabIndex = 2;
            this.comStatus1.Text = "statusStrip1";
            // 
            // WinTemp
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(984, 562);
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.comStatus1);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "WinTemp";
            this.Text = "MongoVUE";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WinTemp_FormClosing);
            this.Load += new System.EventHandler(this.WinTemp_Load);
            this.Shown += new System.EventHandler(this.WinTemp_Shown);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.WinTemp_KeyDown);
            ((System.ComponentModel.ISupportInitialize)(this.kBackground)).EndInit();
            this.kBackground.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlMain)).EndInit();
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kMdiTabs)).EndInit();
            this.kMdiTabs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage6)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage7)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
