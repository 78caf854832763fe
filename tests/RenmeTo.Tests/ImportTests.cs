/*
 * Integration tests that fill a table in a local MariaDB/MySQL or PostgreSQL server, import it
 * through MTable into the in-memory Mongo server, and compare the result field by field. They also
 * cover the import window's handling of bad credentials and the connection dialog's validation and
 * XML round trip. Error boxes are counted by Errors, which closes every WinMessage it finds while
 * a step runs.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using MongoDB.Bson;
using MongoDB.Driver;
using MySql.Data.MySqlClient;
using Npgsql;
using RenmeTo;
using Xunit;

// Import of MariaDB / PostgreSQL tables into the in-memory server; the connection dialog.
public class ImportTests
{
	/// <summary>
	/// This is the import target. Each test imports into its own database name so that results do
	/// not mix.
	/// </summary>
	static readonly MConnection Mongo = new MConnection(DBServer.Mongo, "import", "importsrv", 27017);
	/// <summary>
	/// The two source rows have one value per column in table order. The second row's note is
	/// DBNull, to check that SQL NULL becomes a BSON null.
	/// </summary>
	static readonly object[][] Rows = {
		new object[] { 1, "alpha", 12.50m, 0.25, new DateTime(2020, 1, 2), new DateTime(2021, 3, 4, 5, 6, 7), "n1" },
		new object[] { 2, "beta", 3.75m, -1.5, new DateTime(1999, 12, 31), new DateTime(2000, 1, 1), DBNull.Value } };

	static MConnection Src(DBServer type, int port)
	{
		return new MConnection(type, "127.0.0.1", port) { Username = "renmeto", Password = "renmeto" };
	}

	/// <summary>
	/// The connection is disposed here. The table is dropped and re-created so that each run starts
	/// from exactly the two rows.
	/// </summary>
	static void Make(DbConnection c, string create)
	{
		using (c)
		{
			c.Open();
			foreach (var sql in new[] { "DROP TABLE IF EXISTS import_rows", create })
			{
				var cmd = c.CreateCommand(); cmd.CommandText = sql; cmd.ExecuteNonQuery();
			}
			foreach (var r in Rows)
			{
				var cmd = c.CreateCommand();
				cmd.CommandText = "INSERT INTO import_rows VALUES (@a, @b, @c, @d, @e, @f, @g)";
				for (int i = 0; i < r.Length; i++)
				{
					// The names run from @a for i = 0 to @g for i = 6, matching the seven
					// placeholders.
					var p = cmd.CreateParameter(); p.ParameterName = "@" + (char)('a' + i); p.Value = r[i]; cmd.Parameters.Add(p);
				}
				cmd.ExecuteNonQuery();
			}
		}
	}

	// Runs a step, closing and counting the error boxes it shows.
	static int Errors(Action step)
	{
		// A WinForms Timer ticks only while a message loop runs, such as the loop of a modal
		// WinMessage that the step shows. That is when it can close and count the box. The timer
		// is disposed after the step, so later boxes are not counted.
		int errors = 0;
		using (var closer = new Timer { Interval = 30 })
		{
			closer.Tick += (s, e) => { foreach (var f in Application.OpenForms.OfType<WinMessage>().ToArray()) { errors++; f.Close(); } };
			closer.Start();
			step();
		}
		return errors;
	}

	static void Import(MConnection src, string db)
	{
		// The source table is found by name among those listed for database renmeto_test.
		MTable t = MDatabase.Create(src).GetTableObj("renmeto_test").Single(x => x.Name == "import_rows");
		t.LoadFields();
		Assert.Equal(7, t.Fields.Count);
		t.Checked = true;
		// Every field is checked, so all seven columns are imported.
		t.Fields.ForEach(f => f.Checked = true);
		int events = 0;
		t.DocumentImported += (s, e) => events++;
		Assert.Equal(2, t.GetNumRecords());
		// ImportTo returns the number of documents written, and DocumentImported fires once for
		// each.
		Assert.Equal(2, t.ImportTo(Mongo, db));
		Assert.Equal(2, events);

		using (var m = new MMongo(Mongo).Open())
		{
			// The documents are sorted by id, so the comparison does not depend on insert order.
			var docs = m.Collections.Fetch(db, "import_rows", new QueryDocument()).OrderBy(d => d["id"].AsInt32).ToArray();
			Assert.Equal(2, docs.Length);
			for (int i = 0; i < 2; i++)
			{
				var d = docs[i]; var r = Rows[i];
				Assert.Equal(r[0], d["id"].AsInt32);
				Assert.Equal(r[1], d["name"].AsString);
				// DECIMAL and NUMERIC values arrive as doubles, so 12.50m is compared as 12.5.
				Assert.Equal((double)(decimal)r[2], d["price"].AsDouble);
				Assert.Equal(r[3], d["ratio"].AsDouble);
				// Both dates are converted to UTC before comparing, since BSON dates are stored in
				// UTC.
				Assert.Equal(((DateTime)r[4]).ToUniversalTime(), d["born"].ToUniversalTime());
				Assert.Equal(((DateTime)r[5]).ToUniversalTime(), d["seen"].ToUniversalTime());
				if (r[6] is string) Assert.Equal(r[6], d["note"].AsString); else Assert.True(d["note"].IsBsonNull);
			}
		}
	}

	[Fact]
	public void ImportMySql()
	{
		Make(new MySqlConnection("Server=127.0.0.1;Uid=renmeto;Pwd=renmeto;Database=renmeto_test"),
			"CREATE TABLE import_rows (id INT, name VARCHAR(20), price DECIMAL(10,2), ratio DOUBLE, born DATE, seen DATETIME, note VARCHAR(20) NULL)");
		Import(Src(DBServer.MySql, 3306), "frommysql");
		using (var c = new MySqlConnection("Server=127.0.0.1;Uid=renmeto;Pwd=renmeto;Database=renmeto_test"))
		{
			c.Open();
			// 3000000000 is above Int32.MaxValue (2147483647), so an unsigned INT has to land as
			// an Int64.
			new MySqlCommand("DROP TABLE IF EXISTS big_rows; CREATE TABLE big_rows (n INT UNSIGNED); INSERT INTO big_rows VALUES (3000000000)", c).ExecuteNonQuery();
		}
		MTable t = MDatabase.Create(Src(DBServer.MySql, 3306)).GetTableObj("renmeto_test").Single(x => x.Name == "big_rows");
		t.LoadFields();
		t.Checked = true;
		t.Fields.ForEach(f => f.Checked = true);
		t.ImportTo(Mongo, "bigmysql");
		using (var m = new MMongo(Mongo).Open())
			Assert.Equal(3000000000L, m.Collections.Fetch("bigmysql", "big_rows", new QueryDocument()).Single()["n"].AsInt64);
		// A table gone since it was listed: its count shows the error once and counts 0.
		using (var c = new MySqlConnection("Server=127.0.0.1;Uid=renmeto;Pwd=renmeto;Database=renmeto_test"))
		{
			c.Open();
			new MySqlCommand("DROP TABLE big_rows", c).ExecuteNonQuery();
		}
		Assert.Equal(1, Errors(() => Assert.Equal(0, t.GetNumRecords())));
	}

	[Fact]
	public void ImportPostgreSql_BothDrivers()
	{
		Make(new NpgsqlConnection("Host=127.0.0.1;Username=renmeto;Password=renmeto;Database=renmeto_test"),
			"CREATE TABLE import_rows (id INT, name VARCHAR(20), price NUMERIC(10,2), ratio DOUBLE PRECISION, born DATE, seen TIMESTAMP, note VARCHAR(20))");
		Import(Src(DBServer.Postgre, 5432), "frompg");
		// Both PostgreSQL server types read the same table, each into its own target database.
		Import(Src(DBServer.NPostgre, 5432), "fromnpg");
		// A table name with capitals and a space is counted and read as it is.
		using (var c = new NpgsqlConnection("Host=127.0.0.1;Username=renmeto;Password=renmeto;Database=renmeto_test"))
		{
			c.Open();
			// The name is quoted, so PostgreSQL keeps the capitals and the space. The import has
			// to quote it the same way to find the table.
			new NpgsqlCommand("DROP TABLE IF EXISTS \"Mixed Rows\"; CREATE TABLE \"Mixed Rows\" (n INT); INSERT INTO \"Mixed Rows\" VALUES (7)", c).ExecuteNonQuery();
		}
		foreach (var type in new[] { DBServer.Postgre, DBServer.NPostgre })
		{
			MTable t = MDatabase.Create(Src(type, 5432)).GetTableObj("renmeto_test").Single(x => x.Name == "Mixed Rows");
			t.LoadFields();
			t.Checked = true;
			t.Fields.ForEach(f => f.Checked = true);
			// The count must succeed with no error box, which shows that the name is quoted
			// correctly when counting.
			Assert.Equal(0, Errors(() => Assert.Equal(1, t.GetNumRecords())));
			Assert.Equal(1, t.ImportTo(Mongo, "mixed" + type));
		}
	}

	[Fact]
	public void WrongPasswordShowsErrorAndImportStays()
	{
		using (var win = new WinImportDB(DBServer.MySql))
		{
			win.Show();
			// Over the two bad connections, four error boxes are expected in total.
			Assert.Equal(4, Errors(() =>
			{
				foreach (var bad in new[] { Src(DBServer.MySql, 3306), Src(DBServer.Postgre, 5432) })
				{
					bad.Password = "wrong";
					// The private source connection is set directly, so the database list loads
					// without going through the connection dialog.
					typeof(WinImportDB).GetField("_srcConn", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(win, bad);
					typeof(WinImportDB).GetMethod("LoadDatabases", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(win, null);
					Assert.Empty(MDatabase.Create(bad).GetTables("renmeto_test"));
				}
			}));
			// The errors leave the import window open.
			Assert.True(win.Visible);
		}
	}

	[Fact]
	public void BadPortWarnsAndKeepsWhatWasTyped()
	{
		using (var dlg = new WinConnect { DBType = DBServer.Mongo })
		using (var timer = new Timer { Interval = 50 })
		{
			int step = 0, warnings = 0; bool kept = false;
			Func<string, Control> c = name => dlg.Controls.Find(name, true)[0];
			// The dialog is modal, so the timer drives it. A visible modal form other than the
			// dialog is a warning box, which is counted and closed. Otherwise step 0 types a bad
			// port and saves, step 1 checks that the input survived and fixes the port, and any
			// later tick closes the dialog.
			timer.Tick += (s, e) =>
			{
				var box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != dlg && f.Modal && f.Visible);
				if (box != null) { warnings++; box.Close(); return; }
				if (step == 0) { c("txtName").Text = "local"; c("txtServer").Text = "localhost"; c("txtPort").Text = "27x17"; }
				else if (step == 1) { kept = dlg.Visible && c("txtName").Text == "local" && c("txtPort").Text == "27x17"; c("txtPort").Text = "27017"; }
				else { dlg.Close(); return; }
				step++;
				// The click is posted with BeginInvoke, so the tick handler returns before the
				// save runs and possibly opens a warning box.
				dlg.BeginInvoke((Action)(() => ((Button)c("kbSave")).PerformClick()));
			};
			timer.Start();
			Assert.Equal(DialogResult.OK, dlg.ShowDialog());
			Assert.True(kept);
			Assert.Equal(1, warnings);
			// ShowDialog returns OK only after the save with the valid port, and the dialog's
			// connection carries that port.
			Assert.Equal(27017, dlg.Connection.Port);
		}
	}

	[Fact]
	public void ConnectionSavedAndTested()
	{
		MConnection conn;
		using (var dlg = new WinConnect())
		{
			dlg.DBType = DBServer.MySql;
			dlg.Show();
			// The fields are found by name anywhere in the dialog's control tree.
			foreach (var kv in new Dictionary<string, string> { { "txtName", "maria" }, { "txtServer", "127.0.0.1" }, { "txtPort", "3306" }, { "txtUsername", "renmeto" }, { "txtPassword", "renmeto" }, { "txtDatabases", "renmeto_test" } })
				dlg.Controls.Find(kv.Key, true)[0].Text = kv.Value;
			((Button)dlg.Controls.Find("kbSave", true)[0]).PerformClick();
			conn = dlg.Connection;
		}
		Assert.Equal(DBServer.MySql, conn.DBType);
		Assert.True(conn.IsValid);
		// A saved connection has to survive an XML round trip as a list, keeping its name and
		// database list.
		var xml = new XmlSerializer(typeof(List<MConnection>));
		var sw = new StringWriter();
		xml.Serialize(sw, new List<MConnection> { conn });
		var back = (List<MConnection>)xml.Deserialize(new StringReader(sw.ToString()));
		Assert.Equal(conn, back[0]);
		Assert.Equal("maria", back[0].Name);
		Assert.Equal(new[] { "renmeto_test" }, back[0].Databases);
	}
}
