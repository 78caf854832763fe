using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using MongoDB.Bson;

namespace RenmeTo
{
	// Counts the documents a query matches in the background (MCounter) and shows the number.
	public class WinCount : WinDialog
	{
		KryptonLabel lblCount = new KryptonLabel { Text = "Counting..." };

		public WinCount() : base("Count") { Add("Documents:", lblCount); }

		public BsonDocument BsonQuery { get; set; }

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			var counter = new MCounter(Connection, Database, Collection, BsonQuery);
			counter.CountComputed += (s, a) =>
			{
				// A closed dialog takes no answer.
				try { BeginInvoke(new MethodInvoker(() => lblCount.Text = counter.Error != null ? counter.Error.Message : counter.Count.ToString())); }
				catch (InvalidOperationException) { }
			};
			counter.Start();
		}

		protected override bool Run() { return true; }
	}
}
