/*
 * Edits one stored JavaScript function. The editor's text is read through MScript.GetCode and
 * written back through MScript.SetCode, each over its own MMongo connection that is disposed when
 * the call ends. The toolbar's Save button and Ctrl+S both go to Save. Reload and a new
 * JavaScriptID re-render through the base view's RenderGui, and the form's Load event calls
 * LoadRender.
 */
using System;
using System.Windows.Forms;

namespace RenmeTo
{
	// View editing one stored JavaScript function, loaded and saved through MScript (Ctrl+S saves).
	public class ComJS : ComMDI
	{
		ComEditorWhale _code = new ComEditorWhale { Dock = DockStyle.Fill, LineNumbers = true, HighlightSyntax = true, HighlightBraces = true };
		string _id;

		public ComJS()
		{
			_usesCollection = false;
			var bar = new ToolStrip();
			bar.Items.Add("Save", null, (s, e) => Save());
			bar.Items.Add("Reload", null, (s, e) => RenderGui());
			Controls.Add(_code);
			Controls.Add(bar);
			InitializeGui(null);
			Load += (s, e) => LoadRender();
		}

		public string JavaScriptID
		{
			get { return _id; }
			set { _id = value; RenderGui(); }
		}

		/// <summary>
		/// Nothing is rendered until a function id has been set, on top of the base view's own
		/// checks.
		/// </summary>
		protected override bool HasValidInputs => base.HasValidInputs && _id != null;

		protected override void RenderMe()
		{
			try
			{
				using (var m = new MMongo(Connection).Open())
					_code.Text = m.Script.GetCode(Database, _id);
			}
			catch (Exception ex) { new WinMessage("Cannot load the function " + _id, ex).ShowDialog(this); }
		}

		void Save()
		{
			try
			{
				using (var m = new MMongo(Connection).Open())
					m.Script.SetCode(Database, _id, _code.Text);
			}
			catch (Exception ex) { new WinMessage("Cannot save the function " + _id, ex).ShowDialog(this); }
		}

		public override void InterceptKey(KeyEventArgs k)
		{
			if (k.Control && k.KeyCode == Keys.S)
			{
				Save();
				// Marks Ctrl+S as consumed once it has saved.
				k.Handled = true;
			}
		}
	}
}
