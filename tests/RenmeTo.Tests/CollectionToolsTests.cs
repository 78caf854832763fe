/*
 * Checks the collection tool windows and the find/limits control against a server on port 27017.
 * xUnit builds a new instance for each test, so the constructor gives every test its own database
 * holding six documents {a: i, b: "x" + i} for i = 1..6. A test shows a window, fills its fields,
 * clicks its accept button, then reads the outcome back through a fresh MMongo connection. All
 * finds controls anywhere in a window's tree, and Pump keeps the message loop turning while work
 * that reports to the UI thread finishes.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using MongoDB.Bson;
using MongoDB.Driver;
using ComponentFactory.Krypton.Toolkit;
using RenmeTo;
using Xunit;

// Collection tools against the in-memory server.
public class CollectionToolsTests
{
	static readonly MConnection Src = new MConnection(DBServer.Mongo, "tools", "colltools", 27017);
	/// <summary>
	/// "t" plus the first eight hex digits of a new GUID, so tests never share data and leftovers
	/// from one run do not affect the next.
	/// </summary>
	readonly string _db = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);

	public CollectionToolsTests()
	{
		using (var m = new MMongo(Src).Open())
			for (int i = 1; i <= 6; i++)
				m.Collections.Insert(_db, "c", new BsonDocument { { "a", i }, { "b", "x" + i } });
	}

	static T[] All<T>(Control c) where T : Control
	{
		// Depth first, with each control listed before its own descendants; the tests rely on this
		// order when they pick a control by index, such as [0].
		return c.Controls.Cast<Control>().SelectMany(k => (k is T ? new[] { (T)k } : new T[0]).Concat(All<T>(k))).ToArray();
	}

	static void Pump(Func<bool> done)
	{
		var sw = Stopwatch.StartNew();
		// DoEvents lets posted results and event handlers run. After 10000 ms it gives up without
		// failing, so the caller's own assertion reports the timeout.
		while (!done() && sw.ElapsedMilliseconds < 10000) { Application.DoEvents(); Thread.Sleep(10); }
	}

	static long Count(MConnection conn, string db, string coll)
	{
		using (var m = new MMongo(conn).Open())
			return m.Collections.Count(db, coll);
	}

	[Fact]
	public void LimitsBuildQueryAndCursor()
	{
		var l = new ComLimits();
		Assert.Same(l.tFind, l.txtFind);
		// Clears any earlier values so that only the settings below shape the query.
		l.Fields = l.Query = l.Sort = null;
		l.tFind.Text = "{ \"a\" : { \"$gt\" : 1 } }";
		l.Where = "this.a < 6";
		l.Fields = new BsonDocument("a", 1);
		l.Sort = new BsonDocument("a", -1);
		l.Skip = 1;
		l.Limit = 2;
		l.UseLimits = true;
		// The JSON in the find box and the Where text count as two top-level elements of the
		// combined query.
		Assert.Equal(2, l.QueryPlusWhere.ElementCount);
		using (var m = new MMongo(Src).Open())
		{
			var c = m.Collections.Fetch(_db, "c");
			var docs = l.Apply(ref c).ToArray();
			// Trace: a > 1 and a < 6 keeps 2..5; sorting on a descending gives 5, 4, 3, 2;
			// skipping 1 leaves 4, 3, 2; a limit of 2 leaves 4, 3. The projection keeps only a, so
			// b is gone.
			Assert.Equal(new[] { 4, 3 }, docs.Select(d => d["a"].ToInt32()));
			Assert.False(docs[0].Contains("b"));
		}
	}

	[Fact]
	public void CountShowsMatches()
	{
		using (var w = new WinCount { Connection = Src, Database = _db, Collection = "c", BsonQuery = BsonDocument.Parse("{ a : { $gt : 3 } }") })
		{
			w.Show();
			// The query a > 3 matches 4, 5 and 6, so the window should show "3" once its count
			// arrives.
			Pump(() => All<KryptonLabel>(w).Any(x => x.Text == "3"));
			Assert.Contains(All<KryptonLabel>(w), x => x.Text == "3");
		}
	}

	[Fact]
	public void DuplicateCopiesUnderNewName()
	{
		using (var w = new WinDuplicate { Connection = Src, Database = _db, Collection = "c" })
		{
			w.Show();
			w.DupName.Text = "c2";
			w.AcceptButton.PerformClick();
		}
		// The duplicate holds all six seeded documents.
		Assert.Equal(6, Count(Src, _db, "c2"));
	}

	[Fact]
	public void CopyToSecondServer()
	{
		// A second server on port 27018 is the copy target.
		var dst = new MConnection(DBServer.Mongo, "tools2", "colltools2", 27018);
		using (var w = new WinCopy(new[] { Src, dst }) { Connection = Src, Database = _db })
		{
			w.Show();
			w.AcceptButton.PerformClick();
		}
		// With no collection named, the copy puts "c" into a database of the same name on the
		// target.
		Assert.Equal(6, Count(dst, _db, "c"));
		using (var w = new WinCopy(new[] { Src, dst }, "c") { Connection = Src, Database = _db })
		{
			w.Show();
			// The assertion below shows that the first text box sets the target database name.
			All<KryptonTextBox>(w)[0].Text = "other";
			w.AcceptButton.PerformClick();
		}
		Assert.Equal(6, Count(dst, "other", "c"));
	}

	[Fact]
	public void CompactShowsResult()
	{
		using (var w = new WinCompact { Connection = Src, Database = _db, Collection = "c" })
		{
			w.Show();
			w.AcceptButton.PerformClick();
			// The server's compact reply is written into the first text box.
			Assert.Contains("ok", All<KryptonTextBox>(w)[0].Text);
		}
	}

	[Fact]
	public void ProfilingSetsLevel()
	{
		using (var w = new WinProfiling { Connection = Src, Database = _db })
		{
			w.Show();
			// Index 2 sets profiling level 2, which the server reports back under "was".
			All<KryptonComboBox>(w)[0].SelectedIndex = 2;
			w.AcceptButton.PerformClick();
		}
		using (var m = new MMongo(Src).Open())
			Assert.Equal(2, m.Databases.GetProfiling(_db)["was"].ToInt32());
	}

	[Fact]
	public void IndexNewAddsIndex()
	{
		using (var w = new WinIndexNew(Src, _db, "c"))
		{
			w.Show();
			All<KryptonTextBox>(w)[0].Text = "{ \"b\" : -1 }";
			w.AcceptButton.PerformClick();
			// The name comes from key and direction: { b : -1 } gives "b_-1".
			Assert.Equal("b_-1", w.IndexName);
		}
		using (var m = new MMongo(Src).Open())
			Assert.Contains("b_-1", m.Indexes.Get(_db, "c"));
	}

	[Fact]
	public void GraphingWritesChartPage()
	{
		using (var m = new MMongo(Src).Open())
		using (var w = new WinGraphing { BsonDocuments = m.Collections.Fetch(_db, "c", null) })
		{
			w.Show();
			var keys = All<KryptonComboBox>(w);
			keys[1].Text = "b";
			keys[2].Text = "a";
			// Combo boxes 1 and 2 pick b and a as the two plotted keys, so the document with a = 6
			// and b = "x6" appears as the point x "x6", y "6" in the written page.
			var html = File.ReadAllText(w.WriteChart());
			Assert.Contains("x: \"x6\", y: \"6\"", html);
		}
	}

	[Fact]
	public void JavaScriptLoadsAndSaves()
	{
		using (var m = new MMongo(Src).Open())
			m.Collections.Insert(_db, "system.js", new BsonDocument { { "_id", "f" }, { "value", new BsonJavaScript("function() { return 1; }") } });
		using (var f = new Form())
		{
			var v = new ComJS();
			f.Controls.Add(v);
			v.Connection = Src;
			v.Database = _db;
			v.JavaScriptID = "f";
			f.Show();
			var ed = All<ComEditorWhale>(f)[0];
			Assert.Equal("function() { return 1; }", ed.Text);
			ed.Text = "function() { return 2; }";
			// Ctrl+S through InterceptKey saves the edited code back to system.js.
			v.InterceptKey(new KeyEventArgs(Keys.Control | Keys.S));
		}
		using (var m = new MMongo(Src).Open())
			Assert.Equal("function() { return 2; }", m.Script.GetCode(_db, "f"));
	}
}
