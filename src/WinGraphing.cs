/*
 * Lets the user pick a chart type and X and Y keys from the field names found across
 * BsonDocuments. On OK it writes an HTML chart page to the temporary folder and opens it with the
 * shell. BsonDocuments must be set before the form loads for keys to be offered, and null is
 * treated as no documents.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using MongoDB.Bson;

namespace RenmeTo
{
	// Charts result documents (type, X key, Y key) with MChart; the shell opens the written page.
	public class WinGraphing : WinDialog
	{
		KryptonComboBox _type = new KryptonComboBox { DropDownStyle = ComboBoxStyle.DropDownList }, _x = new KryptonComboBox(), _y = new KryptonComboBox();

		public WinGraphing() : base("Visualize Data")
		{
			_type.Items.AddRange(new object[] { "Bar", "Line", "Area", "Pie" });
			_type.SelectedIndex = 0;
			Add("Chart:", _type);
			Add("X key:", _x);
			Add("Y key:", _y);
		}

		public BsonDocument[] BsonDocuments { get; set; }

		protected override void OnLoad(EventArgs e)
		{
			// Keys are listed in first-seen order without duplicates: documents {a,b} and {b,c}
			// give a, b, c. Only top-level names are collected.
			var keys = (BsonDocuments ?? new BsonDocument[0]).SelectMany(d => d.Names).Distinct().ToArray();
			_x.Items.AddRange(keys);
			_y.Items.AddRange(keys);
			base.OnLoad(e);
		}

		// Writes the chart page to a temporary file and returns its path.
		public string WriteChart()
		{
			// Only the Y key is required. An empty X key is passed to the chart as it is.
			if (_y.Text.Length == 0)
				throw new Exception("Choose the Y key.");
			// The array order matches the items of _type, so SelectedIndex 0 to 3 picks Bar, Line,
			// Area or Pie. The list is a drop-down list with index 0 preselected, so an index is
			// always set.
			var c = new MChart[] { new MEmpriseBar(), new MEmpriseLine(), new MEmpriseArea(), new MEmprisePie() }[_type.SelectedIndex];
			c.Dataset = BsonDocuments ?? new BsonDocument[0];
			c.XKey = _x.Text;
			c.YKey = _y.Text;
			c.Color1 = Properties.Settings.Default.Viz_Color1;
			// The file name comes from the current tick count, so each chart is written to a new
			// file.
			var f = Path.Combine(MUtil.IO.TempPath(), DateTime.Now.Ticks + ".html");
			File.WriteAllText(f, c.GetHtml());
			return f;
		}

		protected override bool Run()
		{
			Process.Start(WriteChart());
			return true;
		}
	}
}
