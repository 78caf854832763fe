/*
 * Tests of the main window WinTemp as it starts: the explorer tree, tabbed child windows, toolbar
 * state, tree commands and the About box. WinTemp installs its own history, status, parent and
 * explorer into the MGlobal singleton, so each test saves them first and puts them back in
 * Dispose. Private fields and handlers are reached by reflection through F and Call, and
 * Collection walks the tree from server to shop.items.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using MongoDB.Bson;
using RenmeTo;
using Xunit;

// The main window as Program starts it, its tabs, the explorer tree and tree commands.
public class WinTempTests : IDisposable
{
	/// <summary>
	/// The main window tests use their own in-memory server, seeded with shop.items before the
	/// window is built.
	/// </summary>
	static readonly MConnection Conn = new MConnection(DBServer.Mongo, "main", "main", 27400);
	readonly WinTemp _win;
	/// <summary>
	/// These are taken before WinTemp replaces them, so Dispose can restore them for later tests.
	/// </summary>
	readonly IMHistorical _history = MGlobal.Get().History;
	readonly IMStatus _status = MGlobal.Get().Status;
	readonly IMParent _parent = MGlobal.Get().Parent;
	readonly IMExplorer _explorer = MGlobal.Get().Explorer;

	public WinTempTests()
	{
		// The connections list is not shown at startup, so the constructor does not block on a
		// dialog. Dispose reloads the settings to undo this.
		RenmeTo.Properties.Settings.Default.Startup_ShowConnections = false;
		using (var m = new MMongo(Conn).Open())
			m.Collections.Insert("shop", "items", new BsonDocument("a", 1));
		_win = new WinTemp();
		_win.Show();
		// Processing pending messages lets the shown window finish building its tree and welcome
		// page.
		Application.DoEvents();
	}

	public void Dispose()
	{
		_win.Dispose();
		MGlobal.Get().History = _history;
		MGlobal.Get().Status = _status;
		MGlobal.Get().Parent = _parent;
		MGlobal.Get().Explorer = _explorer;
		RenmeTo.Properties.Settings.Default.Reload();
	}

	T F<T>(string name) { return (T)typeof(WinTemp).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_win); }

	void Call(string method, params object[] args) { typeof(WinTemp).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(_win, args); }

	ComNavTree Tree { get { return F<ComNavTree>("comTree1"); } }
	KryptonNavigator Tabs { get { return F<KryptonNavigator>("kMdiTabs"); } }

	MTreeNode Collection()
	{
		// Setting the connection adds the server node. The database and collection nodes are then
		// found under it by type and name.
		Tree.Connection = Conn;
		MTreeNode server = Tree.SearchNode(Conn), db = Tree.SearchNode(server, MongoTreeItem.Database, "shop");
		return Tree.SearchNode(db, MongoTreeItem.Collection, "items");
	}

	[Fact]
	public void StartShowsTreeHistoryAndWelcome()
	{
		Assert.Same(Tree, MGlobal.Get().Explorer);
		Assert.IsType<ComHistory>(MGlobal.Get().History);
		Assert.IsType<ComWelcome>(F<Panel>("pnlMain").Controls[0]);
		Assert.Null(_win.IMMdiChild);
		// Nothing selected and no window open: the toolbar has nothing to act on yet.
		Assert.DoesNotContain(new[] { "barView", "barFind", "barRemove", "barJS", "barSave", "barOpen" }, b => F<ToolStripItem>(b).Enabled);
		Tree.SelectedNode = Collection();
		Assert.True(F<ToolStripItem>("barFind").Enabled);
	}

	[Fact]
	public void TreeListsServerDatabaseCollectionAndDisconnectClosesTabs()
	{
		MTreeNode coll = Collection();
		Assert.NotNull(coll);
		Assert.Equal("shop", coll.Database);
		Call("NavTree_TreeNodeCommand", coll, Commands.Collection_View, null);
		Assert.Equal(1, Tabs.Pages.Count);
		// Disconnecting the server closes its window and brings back the welcome page.
		Call("NavTree_TreeNodeCommand", Tree.SearchNode(Conn), Commands.Server_Disconnect, null);
		Assert.Equal(0, Tabs.Pages.Count);
		Assert.IsType<ComWelcome>(F<Panel>("pnlMain").Controls[0]);
	}

	[Fact]
	public void WindowsOpenRecycleAndClose()
	{
		MTreeNode coll = Collection();
		Call("NavTree_TreeNodeCommand", coll, Commands.Collection_View, null);
		// Viewing the same collection again reuses the open tab instead of adding one.
		Call("NavTree_TreeNodeCommand", coll, Commands.Collection_View, null);
		Assert.Equal(1, Tabs.Pages.Count);
		Call("NavTree_TreeNodeCommand", coll, Commands.Collection_Find, null);
		Assert.Equal(2, Tabs.Pages.Count);
		Assert.IsType<ComFinder2Bson>(_win.IMMdiChild);
		// Closing the active Find window leaves the Browse window active.
		Call("mnuWindowClose_Click", null, EventArgs.Empty);
		Assert.Equal(1, Tabs.Pages.Count);
		Assert.IsType<ComBrowseBson>(_win.IMMdiChild);
		Call("mnuWindowCloseAll_Click", null, EventArgs.Empty);
		Assert.Equal(0, Tabs.Pages.Count);
	}

	[Fact]
	public void SendToOpensTheTargetWithTheDocument()
	{
		MTreeNode coll = Collection();
		Tree.SelectedNode = coll;
		// The argument is the document to send. The update window it opens must show that document
		// in its find editor.
		Tree.RaiseCommand(coll, Commands.Collection_Update, new object[] { "{ \"a\" : 1 }" });
		Assert.IsType<ComUpdate>(_win.IMMdiChild);
		var editFind = (Control)typeof(ComUpdate).GetField("editFind", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_win.IMMdiChild);
		Assert.Contains("\"a\"", editFind.Text);
	}

	[Fact]
	public void AboutShowsNameVersionAndLicenceState()
	{
		using (var about = new WinAbout())
		{
			string text = about.Controls[0].Controls[0].Text;
			Assert.StartsWith("RenmeTo\nVersion ", text);
			// The About text shows either the trial days left or the edition.
			Assert.True(text.Contains("days left") || text.Contains("edition"));
		}
	}
}
