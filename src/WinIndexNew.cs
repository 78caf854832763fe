using System.Linq;
using ComponentFactory.Krypton.Toolkit;
using MongoDB.Driver;

namespace RenmeTo
{
	// Builds an index on a collection from a JSON keys document, optionally unique.
	public class WinIndexNew : WinDialog
	{
		KryptonTextBox _keys = new KryptonTextBox { Text = "{ \"field\" : 1 }" }, _name = new KryptonTextBox();
		KryptonCheckBox _unique = new KryptonCheckBox { Text = "Unique" };

		public WinIndexNew(MConnection conn, string db, string coll) : base("Add Index")
		{
			Connection = conn;
			Database = db;
			Collection = coll;
			Add("Keys:", _keys);
			Add("Name:", _name);
			Add("", _unique);
		}

		public string IndexName { get; private set; }

		// Without a name the server's usual one is given, e.g. "a_1_b_-1".
		protected override bool Run()
		{
			var keys = MJavaScript.ParseJsonDocument(_keys.Text);
			IndexName = _name.Text.Trim().Length > 0 ? _name.Text.Trim() : string.Join("_", keys.Select(k => k.Name + "_" + k.Value));
			using (var m = new MMongo(Connection, Duration.Long).Open())
				m.Collections.Fetch(Database, Collection).CreateIndex(new IndexKeysDocument(keys), new IndexOptionsDocument { { "name", IndexName }, { "unique", _unique.Checked } });
			return true;
		}
	}
}
