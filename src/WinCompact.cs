using ComponentFactory.Krypton.Toolkit;
using MongoDB.Bson;
using MongoDB.Driver;

namespace RenmeTo
{
	// Runs compact on a collection and shows the server's answer; OK runs it, then closes.
	public class WinCompact : WinDialog
	{
		KryptonTextBox _result = new KryptonTextBox { Multiline = true, ReadOnly = true, Height = 80 };
		bool _done;

		public WinCompact() : base("Compact Collection") { Add("Result:", _result); }

		protected override bool Run()
		{
			if (_done)
				return true;
			using (var m = new MMongo(Connection, Duration.XtraLong).Open())
				_result.Text = m.Collections.Fetch(Database, Collection).Database.RunCommand(new CommandDocument("compact", Collection)).Response.ToJson();
			_done = true;
			_ok.Text = "Close";
			return false;
		}
	}
}
