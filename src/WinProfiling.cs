using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace RenmeTo
{
	// Shows and sets a database's profiling level and slow-operation threshold.
	public class WinProfiling : WinDialog
	{
		KryptonComboBox _level = new KryptonComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
		ComNumericUpDown _slow = new ComNumericUpDown { Maximum = int.MaxValue };

		public WinProfiling() : base("Profiling")
		{
			_level.Items.AddRange(new object[] { "0: off", "1: slow operations", "2: all operations" });
			Add("Level:", _level);
			Add("Slow (ms):", _slow);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			try
			{
				using (var m = new MMongo(Connection).Open())
				{
					var p = m.Databases.GetProfiling(Database);
					_level.SelectedIndex = p["was"].ToInt32();
					_slow.Value = p["slowms"].ToInt32();
				}
			}
			catch (Exception ex) { new WinMessage(ex).ShowDialog(this); }
		}

		protected override bool Run()
		{
			using (var m = new MMongo(Connection).Open())
			{
				var r = m.Databases.SetProfiling(Database, _level.SelectedIndex, (int)_slow.Value);
				if (!r.Ok)
					throw new MException(r);
			}
			return true;
		}
	}
}
