/*
 * Builds the criteria panel as a table and fills it row by row. Its three buttons raise the
 * panel's Find, Count and Remove events and run no query themselves. The property getters parse
 * the text boxes on each read, so a bad entry only fails when a caller reads it. Apply copies
 * every criterion into an MLimits object, which builds the cursor.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using MongoDB.Bson;
using MongoDB.Driver;

namespace RenmeTo
{
	// Find criteria of the find views (query, where, fields, sort, skip, limit) with Find / Count / Remove.
	public class ComLimits2 : UserControl, IMLimited
	{
		public ComTextExp2 tFind = new ComTextExp2 { ExpectJson = true };
		KryptonTextBox _where = new KryptonTextBox(), _fields = new KryptonTextBox(), _sort = new KryptonTextBox();
		/// <summary>
		/// With the default minimum of 0 and a maximum of int.MaxValue, the (int) casts in Skip and
		/// Limit stay in range.
		/// </summary>
		ComNumericUpDown _skip = new ComNumericUpDown { Maximum = int.MaxValue }, _limit = new ComNumericUpDown { Maximum = int.MaxValue };
		KryptonCheckBox _use = new KryptonCheckBox { Text = "Limit" };

		public event EventHandler FindRequested, CountRequested, RemoveRequested;

		public ComLimits2()
		{
			var t = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 5, RowCount = 4 };
			for (int i = 0; i < 3; i++)
				t.RowStyles.Add(new RowStyle(SizeType.Absolute, 25));
			t.ColumnStyles.Add(new ColumnStyle());
			t.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			t.ColumnStyles.Add(new ColumnStyle());
			t.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
			// The 15 controls fill five cells per row, giving three rows: Find, Where and the Find
			// button; then Fields, Sort and the Count button; then Skip, the Limit check box, the
			// limit box and the Remove button.
			foreach (var c in new Control[] { L("Find"), tFind, L("Where"), _where, B("Find", () => FindRequested),
				L("Fields"), _fields, L("Sort"), _sort, B("Count", () => CountRequested),
				L("Skip"), _skip, _use, _limit, B("Remove", () => RemoveRequested) })
			{
				c.Margin = new Padding(1);
				// Labels keep their Left anchor and are not stretched across the cell.
				if (!(c is Label))
					c.Dock = DockStyle.Fill;
				t.Controls.Add(c);
			}
			// Send To sets the find box's Text: it becomes the query.
			tFind.TextChanged += (s, e) => tFind.LongText = tFind.Text;
			// "c:" tags: the inputs a saved .mvue file keeps (MControlState).
			tFind.Tag = "c:Find"; _where.Tag = "c:Where"; _fields.Tag = "c:Fields"; _sort.Tag = "c:Sort";
			_skip.Tag = "c:Skip"; _limit.Tag = "c:Limit"; _use.Tag = "c:UseLimits";
			Controls.Add(t);
		}

		static KryptonLabel L(string text) { return new KryptonLabel { Text = text, Anchor = AnchorStyles.Left }; }

		KryptonButton B(string text, Func<EventHandler> ev)
		{
			var b = new KryptonButton { Text = text };
			// The event is read when the button is clicked, not when the button is built, so
			// handlers attached after construction still run. If no handler is attached, a click
			// does nothing.
			b.Click += (s, e) => ev()?.Invoke(this, e);
			return b;
		}

		/// <summary>
		/// Blank text gives an empty document, which means no filter, projection or sort. Other
		/// text is read as JSON, or else run as JavaScript whose globals become the document.
		/// </summary>
		static BsonDocument Parse(string text) { return string.IsNullOrWhiteSpace(text) ? new BsonDocument() : MJavaScript.ParseJsonDocument(text); }

		/// <summary>
		/// Reads LongText rather than Text. Setting null clears the box.
		/// </summary>
		public BsonDocument Query { get { return Parse(tFind.LongText); } set { tFind.LongText = value == null ? "" : value.ToJson(); } }
		public BsonDocument Fields { get { return Parse(_fields.Text); } set { _fields.Text = value == null ? "" : value.ToJson(); } }
		public BsonDocument Sort { get { return Parse(_sort.Text); } set { _sort.Text = value == null ? "" : value.ToJson(); } }
		public string Where { get { return _where.Text; } set { _where.Text = value; } }
		public int Skip { get { return (int)_skip.Value; } set { _skip.Value = value; } }
		public int Limit { get { return (int)_limit.Value; } set { _limit.Value = value; } }
		public bool UseLimits { get { return _use.Checked; } set { _use.Checked = value; } }

		public BsonDocument QueryPlusWhere
		{
			get
			{
				var q = Query;
				// Replaces any $where key already in the query. For example, the query {a:1} with
				// Where this.b>2 gives {a:1, $where: this.b>2}, with the clause stored as
				// JavaScript.
				if (!string.IsNullOrWhiteSpace(Where))
					q["$where"] = new BsonJavaScript(Where);
				return q;
			}
		}

		/// <summary>
		/// Each box is parsed once, into the copy. That copy applies Skip every time, but Limit
		/// only when UseLimits is set.
		/// </summary>
		public MongoCursor<BsonDocument> Apply(ref MongoCollection<BsonDocument> collection)
		{
			var l = new MLimits();
			l.CopyFrom(this);
			return l.Apply(ref collection);
		}
	}

	// The Find (Utility) view's criteria: the same, with the find box named txtFind.
	public class ComLimits : ComLimits2
	{
		/// <summary>
		/// The same object as tFind, under a second name.
		/// </summary>
		public ComTextExp2 txtFind { get { return tFind; } }
	}
}
