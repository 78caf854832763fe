/*
 * Tests for the find, browse and remove views: in-place edits in the BSON tree and the table,
 * layout and paging, saving and loading criteria, and deleting everything. Edit drives the
 * TreeList editor through its non-public members. Each test seeds nothing of its own except where
 * it changes documents through MMongo, and each checks _errors at the end.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using MongoDB.Bson;
using RenmeTo;
using Xunit;

// The find views: layout, paging, in-place edits, counts, saved criteria.
public partial class ViewsTests
{
	/// <summary>
	/// This focuses the node and sets the private focused column, so that ShowEditor opens on that
	/// cell. Closing the editor then commits the typed text through the tree's edit path.
	/// </summary>
	static void Edit(TreeList t, TreeListNode n, int col, string text)
	{
		t.FocusedNode = n;
		typeof(TreeList).GetField("_focCol", (System.Reflection.BindingFlags)36).SetValue(t, t.Columns[col]);
		Call(t, "ShowEditor");
		t.ActiveEditor.Text = text;
		Call(t, "CloseEditor", false);
	}

	/// <summary>
	/// BindingFlags 36 is Instance plus NonPublic, so this finds only non-public instance methods.
	/// </summary>
	static void Call(object o, string m, params object[] a) { o.GetType().GetMethod(m, (System.Reflection.BindingFlags)36).Invoke(o, a); }

	[Fact]
	public void FindViewEditsInPlace()
	{
		// The document {a:2} gets a JavaScript-with-scope field, so that the edit below can check
		// that only the code part changes.
		using (var m = new MMongo(Conn).Open())
			m.Collections.Update(_db, "c", new BsonDocument("a", 2), new BsonDocument("$set", new BsonDocument("js", new BsonJavaScriptWithScope("x", new BsonDocument("k", 1)))));
		var v = Open(new ComFinder2Bson(), _db, "c");
		Click(v, "comLimits1_FindRequested");
		Assert.True(Pump(() => Tree(v).Nodes.Count == 6));
		var tree = (ComBsonTree)F(v, "tree");
		// The tree's edits go back through the view, which writes them to the database.
		Assert.Same(v, tree.EditSource);
		Tree(v).Nodes[1].Expanded = true;
		Edit(Tree(v), Tree(v).Nodes[1].Nodes.Cast<TreeListNode>().First(n => "js".Equals(n.GetValue(0))), 1, "y"); // code with scope: the code changes, the scope stays
		Assert.Equal(new BsonJavaScriptWithScope("y", new BsonDocument("k", 1)), Find("{a:2}").Single()["js"]);
		var t = Tree(v);
		t.Nodes[0].Expanded = true;
		var a = t.Nodes[0].Nodes.Cast<TreeListNode>().First(n => "a".Equals(n.GetValue(0)));
		Edit(t, a, 1, "41");
		Assert.Single(Find("{a:41}"));
		Edit(t, a, 1, ""); // a blank value keeps the old one
		Assert.Single(Find("{a:41}"));
		Assert.Equal("41", a.GetValue(1));
		tree.SelectedNode = a;
		Click(tree, "kCopy_Click");
		Assert.Equal("41", Clipboard.GetText());
		// Renaming the key onto the existing "g" is refused with exactly one error, and the
		// document keeps key a.
		Edit(t, a, 0, "g"); // onto an existing key: refused, nothing written
		Assert.Single(Find("{a:41}"));
		Assert.Single(_errors); _errors.Clear();
		Edit(t, a, 0, "b");
		Assert.Single(Find("{b:41}"));
		Assert.Empty(_errors);
	}

	[Fact]
	public void TableEditsInPlace()
	{
		var v = Open(new ComFinder2Bson(), _db, "c");
		Click(v, "comLimits1_FindRequested");
		Assert.True(Pump(() => Tree(v).Nodes.Count == 6));
		((ComBsonTable)F(v, "table2")).WakeUpNow(); // the Table tab shown
		var g = (DataGridView)F(F(v, "table2"), "kTable");
		// Each edit targets column "a" of row 0 and commits through BeginEdit and EndEdit.
		Action<string> edit = text => { g.CurrentCell = g.Rows[0].Cells["a"]; g.BeginEdit(true); g.EditingControl.Text = text; g.EndEdit(); };
		edit(""); // a blank value keeps the old one
		Assert.Single(Find("{a:1}"));
		edit("42");
		Assert.Single(Find("{a:42}"));
		Assert.Empty(_errors);
		// The document the row shows is removed, so the next save has nothing to update and fails.
		using (var m = new MMongo(Conn).Open())
			m.Collections.Remove(_db, "c", new BsonDocument("a", 42), true);
		edit("43"); // the save fails once, and the old value is shown again
		Assert.Single(_errors);
		Assert.Equal("42", g.Rows[0].Cells["a"].Value.ToString());
		_errors.Clear();
	}

	[Fact]
	public void ViewsBelowTheirCriteriaAndPaged()
	{
		var f = Open(new ComFinderBson(), _db, "c");
		var p = (Control)F(f, "pnlViews");
		// In the find view the results panel starts exactly at the bottom of the criteria group.
		Assert.Equal(((Control)F(f, "kGroup")).Bottom, p.Top);
		Assert.True(Pump(() => Tree(f).Nodes.Count == 6));
		var b = Open(new ComBrowseBson(), _db, "c");
		// The browse view has no criteria group, so its panel sits near the top.
		Assert.True(((Control)F(b, "pnlViews")).Top < 40);
		// With a page size of 2, Next moves the skip from 0 to 2, and that page holds two
		// documents.
		b.CountValue = 2;
		Click(b, "kNext_Click");
		Assert.Equal(2, b.SkipValue);
		Assert.True(Pump(() => Tree(b).Nodes.Count == 2));
		Assert.Empty(_errors);
	}

	[Fact]
	public void RemoveViewSavedAndRemoveAllCounted()
	{
		// The file is named after the test database, so runs on different databases do not share
		// it.
		var file = Path.Combine(Path.GetTempPath(), _db + ".mvue");
		var r = Open(new ComRemove(), _db, "c");
		r.InitArguments(new object[] { "{ a : 1 }" });
		r.SaveTo(file);
		var r2 = Open(new ComRemove(), _db, "c");
		Assert.True(r2.LoadFrom(file));
		Assert.False(Open(new ComAggregate(), _db, "c").LoadFrom(file)); // another window's file is refused
		File.Delete(file);
		Assert.Equal("{ a : 1 }", ((ComEditorWhale)F(r2, "texty")).Text);
		// An empty query means "remove all". The delete button is shown only once the view is
		// ready, so the test waits for it before clicking.
		using (var w = new WinDelete { Connection = Conn, Database = _db, Collection = "c", BsonQuery = new BsonDocument() })
		{
			w.Show();
			Assert.True(Pump(() => ((Control)F(w, "kDelete")).Visible));
			Click(w, "kDelete_Click");
		}
		Assert.Empty(Find("{}"));
		Assert.Single(_errors);
	}
}
