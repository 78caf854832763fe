/*
 * Drives the document views and several dialogs the way the program opens them, reaching private
 * fields and click handlers through reflection. The constructor installs a history object and a
 * Parent that records the active child, seeds six documents {a: i, g: i % 2}, and starts a 30 ms
 * timer. The timer offers every visible modal form to _answer; any form not answered is closed and
 * recorded in _errors, and each test ends by asserting that list is empty. The timer is a WinForms
 * timer, so it keeps ticking inside a dialog's own modal loop, which lets a handler that called
 * ShowDialog get an answer and return.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using DevExpress.XtraTreeList;
using MongoDB.Bson;
using RenmeTo;
using Xunit;

// The document views as WinTemp opens them, against the in-memory server.
public partial class ViewsTests : IDisposable
{
	static readonly MConnection Conn = new MConnection(DBServer.Mongo, "views", "views", 27300);
	/// <summary>
	/// A database of its own for each test, since xUnit builds a new instance per test.
	/// </summary>
	readonly string _db = "v" + Guid.NewGuid().ToString("N").Substring(0, 8);
	readonly Form _host = new Form { Width = 900, Height = 700 };
	readonly List<string> _errors = new List<string>();
	readonly System.Windows.Forms.Timer _modal = new System.Windows.Forms.Timer { Interval = 30 };
	/// <summary>
	/// Answers nothing by default, so any dialog counts as an error until a test sets a handler.
	/// </summary>
	Func<Form, bool> _answer = f => false;

	/// <summary>
	/// Parent only records the child it is given; Hist keeps the last command text it receives.
	/// </summary>
	class Parent : IMParent { public IMMdiChild IMMdiChild { get; set; } public void ShowChild(IMMdiChild c) { IMMdiChild = c; } }
	class Hist : IMHistorical { public string Last; public void AddUnitCommand(string c) { Last = c; } public void CommandBegin() { } public void AddCommand(string c) { Last = c; } public void CommandEnd() { } }

	public ViewsTests()
	{
		// An existing history object is kept; otherwise a MockHistory is installed.
		MGlobal.Get().History = MGlobal.Get().History ?? new MockHistory();
		MGlobal.Get().Parent = new Parent();
		using (var m = new MMongo(Conn).Open())
			for (int i = 1; i <= 6; i++)
				m.Collections.Insert(_db, "c", new BsonDocument { { "a", i }, { "g", i % 2 } });
		// Answers the dialogs the views open; anything not answered is closed and kept as an error.
		_modal.Tick += (s, e) =>
		{
			// Copied with ToArray because closing a form changes OpenForms during the loop.
			foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
				if (f.Modal && f.Visible && !_answer(f))
				{
					// Records the form type and the text of every control, so a failing test shows
					// what the dialog said.
					_errors.Add(f.GetType().Name + ": " + string.Join(" | ", All<Control>(f).Select(c => c.Text)));
					f.Close();
				}
		};
		_modal.Start();
		_host.Show();
	}

	public void Dispose()
	{
		_modal.Dispose();
		_host.Dispose();
	}

	static T[] All<T>(Control c) where T : Control
	{
		return c.Controls.Cast<Control>().SelectMany(k => (k is T ? new[] { (T)k } : new T[0]).Concat(All<T>(k))).ToArray();
	}

	static object F(object o, string name)
	{
		// Walks the base types because GetField on a derived type does not return private fields
		// declared in a base class. If no type declares the name, it throws MissingFieldException.
		for (var t = o.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public);
			if (f != null) return f.GetValue(o);
		}
		throw new MissingFieldException(name);
	}

	static void Click(object o, string handler)
	{
		// Only non-public instance methods are found; the handler gets a null sender and
		// EventArgs.Empty.
		o.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, new object[] { null, EventArgs.Empty });
	}

	static bool Pump(Func<bool> done)
	{
		var sw = Stopwatch.StartNew();
		while (!done() && sw.ElapsedMilliseconds < 10000) { Application.DoEvents(); Thread.Sleep(10); }
		// Returns the final state so callers can assert on it; false means 10 s went by without
		// the condition.
		return done();
	}

	/// <summary>
	/// The view's field (default "tree") holds an object whose own "tree" field is the TreeList.
	/// </summary>
	static TreeList Tree(object view, string field = "tree") { return (TreeList)F(F(view, field), "tree"); }

	// As WinTemp.NavTree_TreeNodeCommand: page, active child, then connection, database and collection.
	T Open<T>(T v, string db = null, string coll = null) where T : ComMDI
	{
		v.Tag = new KryptonPage();
		v.Dock = DockStyle.Fill;
		_host.Controls.Add(v);
		MGlobal.Get().Parent.IMMdiChild = v;
		v.Connection = Conn;
		if (db != null) v.Database = db;
		if (coll != null) v.Collection = coll;
		return v;
	}

	BsonDocument[] Find(string json)
	{
		using (var m = new MMongo(Conn).Open())
			return m.Collections.Fetch(_db, "c", new MongoDB.Driver.QueryDocument(BsonDocument.Parse(json)));
	}

	[Fact]
	public void BrowseShowsDocumentsAndTreeEditsThem()
	{
		using (var m = new MMongo(Conn).Open())
			m.Collections.Insert(_db, "c", BsonDocument.Parse("{ a : 7, d : { s : 1 } }"));
		var v = Open(new ComBrowseBson(), _db, "c");
		// The six seeded documents plus the one inserted above make 7.
		Assert.True(Pump(() => Tree(v).Nodes.Count == 7), "tree shows the documents");

		// Insert Child Key on the first document, Copy as JSON.
		var tree = (ComBsonTree)F(v, "tree");
		Assert.False(tree.InlineEdit); // the View is read-only
		tree.InlineEdit = true;
		tree.EditSource = v;
		tree.SelectedNode = Tree(v).Nodes[0];
		// Answers the key-name prompt with "k" and accepts it.
		_answer = f => { if (!(f is WinInput2)) return false; All<KryptonTextBox>(f)[0].Text = "k"; f.AcceptButton.PerformClick(); return true; };
		Click(tree, "kInsertKey_Click");
		// The first document, a = 1, now has key k in the database as well as in the tree.
		Assert.True(Find("{a:1}")[0].Contains("k"));
		Assert.Contains(Tree(v).Nodes[0].Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>(), n => "k".Equals(n.GetValue(0)));
		Click(tree, "kCopyJson_Click");
		// The new key is copied with an empty string value.
		Assert.Contains("\"k\" : \"\"", Clipboard.GetText());

		// Table drill-in: a document cell opens that document under a crumb.
		typeof(ComFindBase).GetMethod("table_CellDoubleClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(v, new object[] { null, new MKeyValue("d", new System.Drawing.Point(1, 6), null) { Tag = new BsonDocument() } });
		// Double-clicking the cell for key d shows the subdocument { s : 1 } in the second table.
		Assert.Equal(new BsonDocument("s", 1), ((ComBsonTable)F(v, "table2")).BsonDocuments.Single());
		Assert.Empty(_errors);
	}

	[Fact]
	public void GroupReturnsGroupedDocuments()
	{
		// The view keeps the history object it finds when opened, so h still gets the group
		// command after the global one is restored.
		var h = new Hist(); var old = MGlobal.Get().History; MGlobal.Get().History = h;
		var v = Open(new ComGroup(), _db, "c");
		MGlobal.Get().History = old;
		((KryptonComboBox)F(v, "keyFormat")).SelectedIndex = 0;
		((ComEditorWhale)F(v, "tKey")).Text = "{ g : 1 }";
		Click(v, "bExecute_Click"); // empty initial value
		Assert.True(Pump(() => Tree(v).Nodes.Count == 2));
		var r = (BsonDocument[])F(v, "_result");
		// g = 0 covers a = 2, 4, 6 and g = 1 covers 1, 3, 5, so each group counts 3.
		Assert.Equal(new[] { 3.0, 3.0 }, r.Select(d => d["count"].ToDouble()));
		// The recorded command has the key text inside braces, followed by the reduce function.
		Assert.StartsWith("db.c.group({{ g : 1 }}, {function", h.Last);
		Assert.Empty(_errors);
	}

	[Fact]
	public void MapReduceInline()
	{
		var v = Open(new ComMapReduce(), _db, "c");
		// Inline output sends the results to the view's tree; emitting g gives two keys.
		v.Format = "inline";
		v.MapCode = "function () { emit(this.g, 1); }";
		Click(v, "bExecute_Click");
		Assert.True(Pump(() => Tree(v).Nodes.Count == 2));
		Assert.Empty(_errors);
	}

	[Fact]
	public void AggregatePipeline()
	{
		var v = Open(new ComAggregate(), _db, "c");
		v.InitArguments(new object[] { "[{ $group : { _id : '$g', n : { $sum : 1 } } }]" });
		// In this view, this handler runs the pipeline, which groups g into two results.
		Click(v, "kRemove_Click");
		Assert.True(Pump(() => Tree(v).Nodes.Count == 2));
		Assert.Empty(_errors);
	}

	[Fact]
	public void UpdateThenRemove()
	{
		var u = Open(new ComUpdate(), _db, "c");
		// The first argument is the query text; a > 4 matches 5 and 6.
		u.InitArguments(new object[] { "{ a : { $gt : 4 } }" });
		((ComEditorWhale)F(u, "editUpdate")).Text = "{ $set : { b : 'y' } }";
		Click(u, "kUpdateAll_Click");
		Assert.Equal(2, Find("{b:'y'}").Length);

		var r = Open(new ComRemove(), _db, "c");
		r.InitArguments(new object[] { "{ b : 'y' }" });
		((KryptonCheckBox)F(r, "kShow")).Checked = true;
		_answer = f => { if (!(f is WinDelete)) return false; ((Button)F(f, "kDelete")).PerformClick(); return true; };
		Click(r, "kRemove_Click");
		Assert.Equal(2, Tree(r).Nodes.Count);
		// Six seeded minus the two removed.
		Assert.Equal(4, Find("{}").Length);
		Assert.Empty(_errors);
	}

	[Fact]
	public void UpdateViewSavedAndOpened()
	{
		var file = Path.Combine(Path.GetTempPath(), _db + "-u.mvue");
		var u = Open(new ComUpdate(), _db, "c");
		((ComEditorWhale)F(u, "editUpdate")).Text = "{ $set : { b : 1 } }";
		((KryptonCheckBox)F(u, "kUpsert")).Checked = true;
		// The saved file brings back both the update text and the upsert option.
		u.SaveTo(file);
		var u2 = Open(new ComUpdate(), _db, "c");
		Assert.True(u2.LoadFrom(file));
		File.Delete(file);
		Assert.Equal("{ $set : { b : 1 } }", ((ComEditorWhale)F(u2, "editUpdate")).Text);
		Assert.True(((KryptonCheckBox)F(u2, "kUpsert")).Checked);
		Assert.Empty(_errors);
	}

	[Fact]
	public void UsersAddChangeRemove()
	{
		var v = Open(new ComUsers(), _db);
		var list = (ListView)F(v, "listView1");
		_answer = f =>
		{
			if (!(f is WinUser)) return false;
			((TextBox)F(f, "kUsername")).Text = "bob";
			((TextBox)F(f, "kPassword")).Text = "pw";
			((CheckBox)F(f, "tReadOnly")).Checked = true;
			Click(f, "kOk_Click");
			return true;
		};
		Click(v, "bAdd_Click");
		Assert.True(Pump(() => list.Items.Count == 1));
		// The second column shows the read-only flag.
		Assert.Equal("True", list.Items[0].SubItems[1].Text);

		list.Items[0].Selected = true;
		_answer = f =>
		{
			if (!(f is WinUser)) return false;
			// The change dialog opens filled with the selected user.
			Assert.Equal("bob", ((TextBox)F(f, "kUsername")).Text);
			((TextBox)F(f, "kPassword")).Text = "pw2";
			((CheckBox)F(f, "tReadOnly")).Checked = false;
			Click(f, "kOk_Click");
			return true;
		};
		Click(v, "bPassword_Click");
		using (var m = new MMongo(Conn).Open())
			Assert.False(m.Users.GetUsers(_db).Single()["readOnly"].AsBoolean);
		Assert.Equal("False", list.Items[0].SubItems[1].Text);

		// The confirmation box's form type is matched by name and answered Yes.
		_answer = f => { if (f.GetType().Name != "MessageBoxForm") return false; f.DialogResult = DialogResult.Yes; return true; };
		list.Items[0].Selected = true;
		Click(v, "bRemove_Click");
		Assert.Equal(0, list.Items.Count);
		Assert.Empty(_errors);
	}

	[Fact]
	public void ServerViewListsDatabasesAndStatus()
	{
		var v = Open(new ComServerView());
		// Column 0 of gridDB lists database names, including this test's database once loaded.
		Assert.True(Pump(() => ((TreeList)F(v, "gridDB")).Nodes.Cast<DevExpress.XtraTreeList.Nodes.TreeListNode>().Any(n => _db.Equals(n.GetValue(0)))));
		Assert.True(Pump(() => Tree(v, "treeStatus").Nodes.Count > 0));
		Assert.Empty(_errors);
	}

	[Fact]
	public void ServerMonitorAddsServer()
	{
		var v = Open(new ComServerMonitor());
		_answer = f =>
		{
			if (!(f is WinConnections)) return false;
			var l = (ListBox)F(f, "lstConnections");
			// Adds the test connection, selects it, and closes the dialog with OK.
			l.SelectedIndex = l.Items.Add(Conn);
			f.DialogResult = DialogResult.OK;
			return true;
		};
		Click(v, "barAddServer_Click");
		// The captions are read before CloseMe; the new server appears as a column titled with its
		// connection name.
		var cols = ((TreeList)F(v, "grid")).Columns.Cast<DevExpress.XtraTreeList.Columns.TreeListColumn>().Select(c => c.Caption).ToArray();
		v.CloseMe(); // stops the polling threads
		Assert.Contains(Conn.Name, cols);
		Assert.Empty(_errors);
	}

	[Fact]
	public void GridFSListsAndGetsFiles()
	{
		var src = Path.Combine(Path.GetTempPath(), "views-gfs.txt");
		File.WriteAllText(src, "hello");
		using (var m = new MMongo(Conn).Open())
			m.GridFS.AddFile(_db, "fs", src, "a.txt");
		var v = Open(new ComGridFS(), _db, "fs");
		var list = (ListView)F(v, "listFiles");
		Assert.True(Pump(() => list.Items.Count == 1));
		Assert.Equal("a.txt", list.Items[0].Text);
		// Get stays disabled until a file is selected.
		Assert.False(((ToolStripButton)F(v, "kGet")).Enabled);
		list.Items[0].Selected = true;
		Assert.True(((ToolStripButton)F(v, "kGet")).Enabled);

		var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), _db)).FullName;
		// The folder picker runs in a form named "DialogForm" whose owner field is the
		// FolderBrowserDialog; the handler sets the path and accepts.
		_answer = f => { var d = f.GetType().Name == "DialogForm" ? F(f, "owner") as FolderBrowserDialog : null; if (d == null) return false; d.SelectedPath = dir; f.AcceptButton.PerformClick(); return true; };
		Click(v, "kGet_Click");
		Assert.Equal("hello", File.ReadAllText(Path.Combine(dir, "a.txt")));
		Directory.Delete(dir, true);

		_answer = f => { if (f.GetType().Name != "MessageBoxForm") return false; f.DialogResult = DialogResult.OK; return true; };
		Click(v, "kDelete_Click");
		Assert.Equal(0, list.Items.Count);
		Assert.Empty(_errors);
	}

	[Fact]
	public void ExportToClipboard()
	{
		using (var w = new WinExportDocs { BsonDocuments = Find("{a:{$lt:3}}") })
		{
			w.Show();
			// Format 0 gives the quoted CSV header checked below.
			All<KryptonComboBox>(w)[0].SelectedIndex = 0;
			Click(w, "kClipboard_Click");
		}
		Assert.StartsWith("\"_id\",\"a\",\"g\"", Clipboard.GetText());
		Assert.Empty(_errors);
	}

	[Fact]
	public void InsertDocumentAndImportBson()
	{
		string msg = null;
		using (var w = new WinInsertDoc(Conn, _db, "c"))
		{
			w.Show();
			((ComEditorWhale)F(w, "comEditor2")).Text = "{ a : 9 }";
			Click(w, "kSave_Click");
			var file = Path.GetTempFileName();
			// Three documents with _id 1, 1 and 2, written back to back.
			File.WriteAllBytes(file, new[] { 1, 1, 2 }.SelectMany(i => new BsonDocument("_id", i).ToBson()).ToArray());
			// Sets the import file directly, with no file picker.
			w.GetType().GetField("_filepath", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(w, file);
			_answer = f => { if (f.GetType().Name != "MessageBoxForm") return false; msg = (string)F(f, "msgbox_text"); f.Close(); return true; };
			Click(w, "kImport_Click");
			File.Delete(file);
		}
		Assert.Single(Find("{a:9}"));
		Assert.Equal(2, Find("{_id:{$in:[1,2]}}").Length);
		// The repeated _id is not imported, and the message begins with that count of 1.
		Assert.StartsWith("1", msg); // one of three ignored
		Assert.Empty(_errors);
	}

	[Fact]
	public void SettingsSaved()
	{
		var s = RenmeTo.Properties.Settings.Default;
		bool old = s.App_MDI_RecycleWindows;
		using (var w = new WinSettings())
		{
			w.Show();
			((CheckBox)F(w, "kRecycleWin")).Checked = !old;
			Click(w, "kSave_Click");
		}
		// Reload reads back what was saved, so the check sees the stored value, not just the one
		// in memory. The original value is then saved again.
		s.Reload();
		Assert.Equal(!old, s.App_MDI_RecycleWindows);
		s.App_MDI_RecycleWindows = old;
		s.Save();
		Assert.Empty(_errors);
	}
}
