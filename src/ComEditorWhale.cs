/*
 * Wraps a syntax-highlighting text editor as an IMEditor control, exposing its text, font, line
 * numbers, brace highlighting and syntax highlighting as properties and forwarding its text
 * changes as CodeChanged. The constructor sets gutter and brace styles in BuildGui, then turns all
 * three options on through the properties so the backing flags and the editor settings agree.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using QWhale.Editor;
using QWhale.Editor.TextSource;

namespace RenmeTo
{
	public partial class ComEditorWhale : UserControl, IMEditor
	{
		#region Events

		private EventHandler codeChanged;
		public event EventHandler CodeChanged
		{
			// Same compare-exchange loop as remove: if another thread changes the delegate in
			// between, the swap fails and the combine is redone.
			add
			{
				EventHandler eOld;
				EventHandler eN;
				do
				{
					eOld = codeChanged;
					eN = (EventHandler)Delegate.Combine(eOld, value);
				} while (Interlocked.CompareExchange<EventHandler>(ref codeChanged, eN, eOld) != eOld);
			}
			remove
			{
				EventHandler eOld;
				EventHandler eN;
				do
				{
					eOld = codeChanged;
					eN = (EventHandler)Delegate.Remove(eOld, value);
				} while (Interlocked.CompareExchange<EventHandler>(ref codeChanged, eN, eOld) != eOld);
			}
		}

		#endregion

		#region Properties

		private bool _lines = false;
		private bool _braces = false;
		private bool _syntax = false;

		public bool LineNumbers
		{
			get { return _lines; }
			set
			{
				// This guard matters because the flag is removed with XOR, which would add it back
				// if applied while it is already off.
				if (value != _lines)
				{
					_lines = value;
					textEdit.Gutter.Options = _lines
						? textEdit.Gutter.Options | GutterOptions.PaintLineNumbers
						: textEdit.Gutter.Options ^ GutterOptions.PaintLineNumbers;
				}
			}
		}

		public Font CodeFont
		{
			get { return textEdit.Font; }
			set { textEdit.Font = value; }
		}

		public bool HighlightBraces
		{
			get { return _braces; }
			set
			{
				_braces = value;
				textEdit.Braces.BracesOptions = _braces ? BracesOptions.Highlight : BracesOptions.None;
			}
		}

		public bool HighlightSyntax
		{
			get { return _syntax; }
			set
			{
				_syntax = value;
				// Turning syntax off drops the lexer entirely, and turning it on reattaches the
				// parser created in InitializeComponent.
				textEdit.Lexer = _syntax ? JScriptParser : null;
			}
		}

		public override string Text
		{
			get { return textEdit.Text; }
			set { textEdit.Text = value; }
		}

		#endregion

		public ComEditorWhale()
		{
			InitializeComponent();
			this.BuildGui();
		}

		private void BuildGui()
		{
			textEdit.Gutter.Visible = true;
			// XOR flips the editor's default bookmark-painting flag rather than forcing a fixed
			// value.
			textEdit.Gutter.Options = textEdit.Gutter.Options ^ GutterOptions.PaintBookMarks;
			textEdit.Gutter.LineNumbersAlignment = StringAlignment.Far;
			textEdit.Gutter.LineNumbersLeftIndent = 4;
			textEdit.Gutter.LineNumbersRightIndent = 4;
			textEdit.Gutter.LineNumbersBackColor = SystemColors.Control;

			textEdit.Braces.UseRoundRect = false;
			textEdit.Braces.BackColor = Color.Yellow;
			textEdit.Braces.FontStyle = FontStyle.Bold;
			textEdit.Braces.BracesOptions = BracesOptions.Highlight;

			// Text is cleared before TextChanged is subscribed, so the placeholder text set in
			// InitializeComponent never reaches CodeChanged listeners.
			this.Text = "";
			this.LineNumbers = true;
			this.HighlightBraces = true;
			this.HighlightSyntax = true;

			textEdit.Dock = DockStyle.Fill;
			textEdit.TextChanged += new EventHandler(texty_TextChanged);

			JScriptParser.Scheme.Styles.FindLexStyle("").ForeColor = Color.Maroon;
		}

		private void texty_TextChanged(object sender, EventArgs e)
		{
			if (codeChanged != null)
				codeChanged(this, e);
		}
	}
}
