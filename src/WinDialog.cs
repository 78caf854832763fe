/*
 * Base form for small dialogs. Subclasses add label and control rows with Add in their
 * constructors and implement Run; Connection, Database and Collection are set before the dialog is
 * shown. The OK click calls Run: true closes the form with OK, and false keeps it open. Any
 * exception is shown in a WinMessage while the dialog stays open. OnLoad sizes the window to fit
 * the rows.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace RenmeTo
{
	// Base of the small dialogs: labelled inputs over OK / Cancel; OK runs Run() and closes when it answers true.
	public abstract class WinDialog : KryptonForm
	{
		/// <summary>
		/// The grid has two columns: labels take their natural width and inputs take the remaining
		/// 100 percent.
		/// </summary>
		TableLayoutPanel _grid = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(8) };
		FlowLayoutPanel _bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
		protected KryptonButton _ok = new KryptonButton { Text = "OK" };

		protected WinDialog(string title)
		{
			Text = title;
			var cancel = new KryptonButton { Text = "Cancel", DialogResult = DialogResult.Cancel };
			// With right-to-left flow, Cancel, added first, sits at the right edge and OK sits to
			// its left.
			_bar.Controls.AddRange(new Control[] { cancel, _ok });
			_grid.ColumnStyles.Add(new ColumnStyle());
			_grid.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
			var panel = new KryptonPanel { Dock = DockStyle.Fill };
			panel.Controls.Add(_grid);
			panel.Controls.Add(_bar);
			Controls.Add(panel);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			AcceptButton = _ok;
			CancelButton = cancel;
			_ok.Click += (s, e) =>
			{
				// OK has no DialogResult of its own, so only a true answer from Run closes the
				// form.
				try { if (Run()) DialogResult = DialogResult.OK; }
				catch (Exception ex) { new WinMessage(ex).ShowDialog(this); }
			};
		}

		/// <summary>
		/// The table fills its cells in order across two columns, so each call puts its label and
		/// control on one new row. The control is returned so a caller can keep it in a field.
		/// </summary>
		protected T Add<T>(string label, T c) where T : Control
		{
			_grid.Controls.Add(new KryptonLabel { Text = label, Anchor = AnchorStyles.Left });
			c.Anchor = AnchorStyles.Left | AnchorStyles.Right;
			_grid.Controls.Add(c);
			return c;
		}

		protected override void OnLoad(EventArgs e)
		{
			// The width is at least 380: a preferred grid width of 300 gives 380, and 450 gives
			// 450. The height is exactly the grid plus the button bar. This happens at load time,
			// after the constructor's rows exist.
			ClientSize = new Size(Math.Max(380, _grid.PreferredSize.Width), _grid.PreferredSize.Height + _bar.PreferredSize.Height);
			base.OnLoad(e);
		}

		protected abstract bool Run();

		public MConnection Connection { get; set; }
		public string Database { get; set; }
		public string Collection { get; set; }
	}
}
