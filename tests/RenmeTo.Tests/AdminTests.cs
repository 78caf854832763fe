/*
 * Tests for the server view's current-operations grid, the database overview tree and the GridFS
 * view, all driven through their private handlers. Each test opens a view with Open and drives it
 * by reflection with Click and F. Modal boxes and common dialogs are answered through the _answer
 * hook, and Pump waits for background loads. A test passes only if _errors has no entries at the
 * end, unless it checks a specific error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using RenmeTo;
using Xunit;

// Killing an operation, the database overview and GridFS uploads through the views, as in ViewsTests.
public partial class ViewsTests
{
	[Fact]
	public void ShowsAndKillsCurrentOperation()
	{
		// The worker thread writes this and the test reads it after Join, so only the interrupted
		// find's exception reaches the asserts.
		Exception err = null;
		var t = new Thread(() => { try { Find("{$where: 'sleep(20000) || true'}"); } catch (Exception e) { err = e; } });
		t.Start();
		var v = Open(new ComServerView());
		var ops = (DataGridView)F(v, "gridOps");
		// The find runs on another thread and may not have reached the server yet, so the grid is
		// refreshed repeatedly until a row shows the namespace in column 3.
		Assert.True(Pump(() => { Click(v, "btnRefreshOps_Click"); return ops.Rows.Cast<DataGridViewRow>().Any(r => (_db + ".c").Equals(r.Cells[3].Value)); }));
		int row = ops.Rows.Cast<DataGridViewRow>().First(r => (_db + ".c").Equals(r.Cells[3].Value)).Index;
		var texts = new List<string>();
		// Only MessageBoxForm is answered. Its title and text are recorded in order, and the
		// answer is Yes so that the kill confirmation goes ahead.
		_answer = f => { if (f.GetType().Name != "MessageBoxForm") return false; texts.Add(f.Text + ": " + F(f, "msgbox_text")); f.DialogResult = DialogResult.Yes; return true; };
		var click = typeof(ComServerView).GetMethod("gridOps_CellClick", BindingFlags.NonPublic | BindingFlags.Instance);
		// The click on column 9 gives texts[0], which holds the operation's query. The click on
		// column 10 gives texts[1], the kill prompt.
		click.Invoke(v, new object[] { ops, new DataGridViewCellEventArgs(9, row) });
		click.Invoke(v, new object[] { ops, new DataGridViewCellEventArgs(10, row) });
		// Ten seconds is less than the twenty-second sleep in the $where, so the thread can only
		// finish in time if the kill ended it.
		Assert.True(t.Join(10000));
		Assert.Contains("interrupted", err.Message);
		Assert.Contains("$where", texts[0]);
		Assert.StartsWith("Killing", texts[1]);
		Assert.Contains(_db + ".c", texts[1]);
		Assert.Empty(_errors);
	}

	[Fact]
	public void DBOverviewListsCollectionsAndTotals()
	{
		var v = Open(new ComDBOverview(), _db);
		var grid = (TreeList)F(v, "gridInfo");
		// There are two top nodes, collection c and system.indexes. Each collection's indexes
		// appear as its child nodes.
		Assert.True(Pump(() => grid.Nodes.Count == 2));
		TreeListNode c = grid.Nodes[0];
		Assert.Equal("c", c.GetValue(0));
		Assert.Equal("6", c.GetValue(1));
		Assert.Equal("_id_", c.Nodes[0].GetValue(0));
		Assert.Equal("system.indexes", grid.Nodes[1].GetValue(0));
		// The running totals are kept in _sum, and the stored size has to be counted from the
		// collection stats.
		Assert.True(((Dictionary<string, double>)F(v, "_sum"))["size"] > 0);
		Assert.Empty(_errors);
	}

	[Fact]
	public void GridFSAddFolderAndFiles()
	{
		// This creates <temp>/<db>/sub and keeps the parent folder, so a.txt sits at the top level
		// and c.txt one folder down.
		var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), _db, "sub")).Parent.FullName;
		File.WriteAllText(Path.Combine(dir, "a.txt"), "a");
		File.WriteAllText(Path.Combine(dir, "sub", "c.txt"), "c");
		// The fs.files and fs.chunks collections are created first, so the bucket "fs" exists
		// before the view opens on it.
		using (var m = new MMongo(Conn).Open()) { m.Collections.Create(_db, "fs.files"); m.Collections.Create(_db, "fs.chunks"); }
		var v = Open(new ComGridFS(), _db, "fs");
		// A common dialog appears as a DialogForm whose owner is the dialog itself. The folder
		// browser gets the temp folder and the file dialog gets n.txt. The grid options choose "/"
		// as separator, the relative path as file name, and rename on conflict.
		_answer = f =>
		{
			var d = f.GetType().Name == "DialogForm" ? F(f, "owner") : null;
			if (d is FolderBrowserDialog) ((FolderBrowserDialog)d).SelectedPath = dir;
			if (d is OpenFileDialog) ((ComboBox)F(d, "fileNameComboBox")).Text = Path.Combine(dir, "n.txt");
			if (d != null) { f.AcceptButton.PerformClick(); return true; }
			if (!(f is WinGridOptions)) return false;
			((KryptonComboBox)F(f, "kSeparator")).SelectedItem = "/";
			((KryptonRadioButton)F(f, "kPathAsFilename")).Checked = true;
			((WinGridOptions)f).kRename.Checked = true;
			f.DialogResult = DialogResult.OK;
			return true;
		};
		Click(v, "kAddFolder_Click");
		// Adding the same folder a second time makes every name clash, so the rename rule yields
		// a1.txt and sub/c1.txt.
		Click(v, "kAddFolder_Click");
		File.WriteAllText(Path.Combine(dir, "n.txt"), "n");
		Click(v, "kAddFiles_Click"); // no conflict: the options go unseen, file name only
		var names = ((ListView)F(v, "listFiles")).Items.Cast<ListViewItem>().Select(i => i.Text).OrderBy(s => s);
		Assert.Equal(new[] { "a.txt", "a1.txt", "n.txt", "sub/c.txt", "sub/c1.txt" }, names);
		// Two files of one name: the selected one is deleted, not the other.
		using (var m = new MMongo(Conn).Open()) m.GridFS.AddFile(_db, "fs", Path.Combine(dir, "a.txt"), "n.txt");
		Click(v, "kRefresh_Click");
		var list = (ListView)F(v, "listFiles");
		var older = list.Items.Cast<ListViewItem>().First(i => i.Text == "n.txt");
		older.Selected = true;
		_answer = f => { if (f.GetType().Name != "MessageBoxForm") return false; f.DialogResult = DialogResult.OK; return true; };
		// The view takes the item's Tag as the file id, so only the file with that id is removed.
		Click(v, "kDelete_Click");
		using (var m = new MMongo(Conn).Open())
			Assert.NotEqual(older.Tag, m.GridFS.GetFiles(_db, "fs").Single(d => d["filename"] == "n.txt")["_id"]);
		Directory.Delete(dir, true);
		Assert.Empty(_errors);
	}
}
