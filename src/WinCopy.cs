using System;
using System.Linq;
using ComponentFactory.Krypton.Toolkit;
using MongoDB.Driver;
using System.Windows.Forms;

namespace RenmeTo
{
	// Copies a database's collections, or one collection, to a chosen connection and database.
	public class WinCopy : WinDialog
	{
		KryptonComboBox _to = new KryptonComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		KryptonTextBox _db = new KryptonTextBox();

		public WinCopy(MConnection[] servers) : this(servers, null) { }

		public WinCopy(MConnection[] servers, string collection) : base(collection == null ? "Copy Collections to Server" : "Copy Collection to Server")
		{
			Collection = collection;
			_to.Items.AddRange(servers);
			Add("To server:", _to);
			Add("Database:", _db);
		}

		// The first other server is offered, and the same database name.
		protected override void OnLoad(EventArgs e)
		{
			_to.SelectedItem = _to.Items.Cast<MConnection>().FirstOrDefault(c => c != Connection) ?? Connection;
			_db.Text = Database;
			base.OnLoad(e);
		}

		protected override bool Run()
		{
			using (var src = new MMongo(Connection, Duration.Long).Open())
			using (var dst = new MMongo((MConnection)_to.SelectedItem, Duration.Long).Open())
				foreach (var c in Collection != null ? new[] { Collection } : src.Collections.Get(Database))
					Copy(src, Database, c, dst, _db.Text.Trim(), c);
			return true;
		}

		// Copies the documents of one collection, creating the target when absent.
		internal static void Copy(MMongo src, string db, string coll, MMongo dst, string toDb, string toColl)
		{
			var t = dst.Collections.Fetch(toDb, toColl);
			if (!t.Exists())
				dst.Collections.Create(toDb, toColl);
			var docs = src.Collections.Fetch(db, coll).FindAll().ToArray();
			if (docs.Length > 0)
				t.InsertBatch(docs, SafeMode.True);
		}
	}
}
