// Replacement for the code editor control the program uses: a RichTextBox with a line-number gutter, brace highlight and regex colouring.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using QWhale.Common;
using QWhale.Editor.TextSource;
using QWhale.Syntax.Schemes;

namespace QWhale.Common
{
	public enum EditBorderStyle { None, FixedSingle }
}

namespace QWhale.Editor.TextSource
{
	public enum BracesOptions { None, Highlight }
}

namespace QWhale.Syntax.Schemes
{
	public enum Languages { Ant }

	public class LexStyle { public string Name; public Color ForeColor; }

	public class LexStyles : List<LexStyle>
	{
		// Unknown names get a new style; "" is the style of text no other style covers.
		public LexStyle FindLexStyle(string name)
		{
			var s = Find(x => x.Name == name);
			if (s == null) Add(s = new LexStyle { Name = name, ForeColor = SystemColors.WindowText });
			return s;
		}
	}

	public class Scheme { public LexStyles Styles { get; } = new LexStyles(); }

	// JavaScript / JSON tokens; each regex group is named after the style that colours it.
	public class LanguageParser
	{
		static readonly Regex Tokens = new Regex(@"(?<comment>//[^\n]*|/\*[\s\S]*?(\*/|$))|(?<string>""(\\.|[^""\\\n])*""?|'(\\.|[^'\\\n])*'?)|(?<number>\b\d+(\.\d+)?([eE][+-]?\d+)?\b)|(?<keyword>\b(break|case|catch|const|continue|default|delete|do|else|false|finally|for|function|if|in|instanceof|let|new|null|return|switch|this|throw|true|try|typeof|undefined|var|void|while|with)\b)");
		static readonly string[] Names = { "comment", "string", "number", "keyword" };
		public int DefaultState { get; set; }
		public Languages Language { get; set; }
		public Scheme Scheme { get; } = new Scheme();

		public LanguageParser()
		{
			var c = new[] { Color.Green, Color.Teal, Color.DarkMagenta, Color.Blue };
			for (int i = 0; i < Names.Length; i++) Scheme.Styles.FindLexStyle(Names[i]).ForeColor = c[i];
		}

		internal IEnumerable<(int, int, Color)> Spans(string text)
		{
			foreach (Match m in Tokens.Matches(text))
				foreach (var n in Names)
					if (m.Groups[n].Success) { yield return (m.Index, m.Length, Scheme.Styles.FindLexStyle(n).ForeColor); break; }
		}
	}
}

namespace QWhale.Editor
{
	[Flags]
	public enum GutterOptions { None = 0, PaintLineNumbers = 1, PaintBookMarks = 2, Default = PaintBookMarks }

	public class Gutter
	{
		internal Action Changed;
		bool visible;
		GutterOptions options = GutterOptions.Default;
		public bool Visible { get => visible; set { visible = value; Changed(); } }
		public GutterOptions Options { get => options; set { options = value; Changed(); } }
		public StringAlignment LineNumbersAlignment { get; set; }
		public Color LineNumbersBackColor { get; set; } = SystemColors.Control;
		public int LineNumbersLeftIndent { get; set; }
		public int LineNumbersRightIndent { get; set; }
	}

	public class Braces
	{
		public Color BackColor { get; set; } = Color.Yellow;
		public BracesOptions BracesOptions { get; set; }
		public bool UseRoundRect { get; set; }
		public FontStyle FontStyle { get; set; }
	}

	public class SyntaxEdit : UserControl
	{
		// Under Mono a click doesn't give the nested box the keyboard, and a paste is read as RTF
		// whenever the clipboard offers it (braces dropped): a click focuses, pastes are plain text.
		class Box : RichTextBox
		{
			// Mono's own reader of the X primary selection (middle-click paste); absent elsewhere.
			static readonly MethodInfo Primary = typeof(Clipboard).GetMethod("GetDataObject", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(bool) }, null);
			void PastePlain(IDataObject d) { string t = d?.GetData(DataFormats.UnicodeText) as string; if (t != null) SelectedText = t; }
			protected override void OnKeyDown(KeyEventArgs e)
			{
				if (e.KeyData == (Keys.Control | Keys.V) || e.KeyData == (Keys.Shift | Keys.Insert)) { e.Handled = true; PastePlain(Clipboard.GetDataObject()); }
				else base.OnKeyDown(e);
			}
			protected override void OnMouseDown(MouseEventArgs e)
			{
				Focus();
				if (e.Button != MouseButtons.Middle || Primary == null) { base.OnMouseDown(e); return; }
				Select(GetCharIndexFromPosition(e.Location), 0);
				PastePlain(Primary.Invoke(null, new object[] { true }) as IDataObject);
			}
		}

		readonly RichTextBox box = new Box { Dock = DockStyle.Fill, BorderStyle = System.Windows.Forms.BorderStyle.None, WordWrap = false, AcceptsTab = true, DetectUrls = false };
		readonly Panel gutter = new Panel { Dock = DockStyle.Left, Visible = false };
		LanguageParser lexer;
		bool busy, formatted;
		string last;
		int b1 = -1, b2 = -1;

		public Gutter Gutter { get; } = new Gutter();
		public Braces Braces { get; } = new Braces();
		public LanguageParser Lexer { get => lexer; set { lexer = value; Format(true); } }
		public new EditBorderStyle BorderStyle { get => (EditBorderStyle)base.BorderStyle; set => base.BorderStyle = (System.Windows.Forms.BorderStyle)value; }
		public override string Text { get => box.Text; set { last = null; box.Text = value; } }

		public SyntaxEdit(IContainer container)
		{
			container?.Add(this);
			Gutter.Changed = SyncGutter;
			Controls.Add(box);
			Controls.Add(gutter);
			gutter.Paint += PaintGutter;
			box.TextChanged += (s, e) => { if (busy) return; Format(false); SyncGutter(); OnTextChanged(e); };
			// Mono does not raise SelectionChanged for every caret move, so keys and clicks also count.
			EventHandler caret = (s, e) => { gutter.Invalidate(); if (busy || b1 < 0 && (Braces.BracesOptions != BracesOptions.Highlight || box.SelectionLength > 0)) return; busy = true; int st = box.SelectionStart, len = box.SelectionLength; MarkBraces(); box.Select(st, len); busy = false; };
			box.SelectionChanged += caret;
			box.KeyUp += (s, e) => caret(s, e);
			box.MouseUp += (s, e) => caret(s, e);
			box.VScroll += (s, e) => gutter.Invalidate();
			box.FontChanged += (s, e) => { Format(true); SyncGutter(); };
		}

		// Resets formatting and colours the lexer's tokens on the lines that changed since the last
		// call (all text when full, or when a block comment may span lines), then marks braces.
		void Format(bool full)
		{
			if (busy) return;
			busy = true;
			int st = box.SelectionStart, len = box.SelectionLength;
			string t = box.Text, o = last;
			last = lexer != null || formatted ? t : null;
			if (last != null)
			{
				int a = 0, z = t.Length;
				if (!full && o != null && !(t + o).Contains("/*"))
				{
					int n = Math.Min(t.Length, o.Length), q = 0;
					while (a < n && t[a] == o[a]) a++;
					while (q < n - a && t[t.Length - 1 - q] == o[o.Length - 1 - q]) q++;
					if (b1 >= a) b1 += t.Length - o.Length;
					if (b2 >= a) b2 += t.Length - o.Length;
					a = a > 0 ? t.LastIndexOf('\n', a - 1) + 1 : 0;
					z = t.IndexOf('\n', t.Length - q);
					if (z < 0) z = t.Length;
				}
				else b1 = b2 = -1;
				box.Select(a, z - a);
				box.SelectionColor = lexer?.Scheme.Styles.FindLexStyle("").ForeColor ?? ForeColor;
				box.SelectionBackColor = box.BackColor;
				box.SelectionFont = box.Font;
				formatted = lexer != null;
				if (formatted)
					foreach (var s in lexer.Spans(t.Substring(a, z - a))) { box.Select(a + s.Item1, s.Item2); box.SelectionColor = s.Item3; }
			}
			box.Select(st, len);
			MarkBraces();
			box.Select(st, len);
			busy = false;
		}

		// Clears the last brace pair and highlights the pair at the caret, if any.
		void MarkBraces()
		{
			foreach (int p in new[] { b1, b2 })
				if (p >= 0 && p < box.TextLength) { box.Select(p, 1); box.SelectionBackColor = box.BackColor; box.SelectionFont = box.Font; }
			b1 = b2 = -1;
			int c = box.SelectionStart;
			if (Braces.BracesOptions != BracesOptions.Highlight || box.SelectionLength > 0) return;
			string t = box.Text, open = "([{", close = ")]}";
			int at = c > 0 && (open + close).IndexOf(t[c - 1]) >= 0 ? c - 1 : c < t.Length && (open + close).IndexOf(t[c]) >= 0 ? c : -1;
			if (at < 0) return;
			int k = open.IndexOf(t[at]), dir = k >= 0 ? 1 : -1, depth = 0;
			char me = t[at], mate = k >= 0 ? close[k] : open[close.IndexOf(me)];
			for (int i = at; i >= 0 && i < t.Length; i += dir)
			{
				if (t[i] == me) depth++;
				else if (t[i] == mate && --depth == 0)
				{
					b1 = at; b2 = i;
					foreach (int p in new[] { b1, b2 }) { box.Select(p, 1); box.SelectionBackColor = Braces.BackColor; box.SelectionFont = new Font(box.Font, Braces.FontStyle); }
					formatted = true;
					return;
				}
			}
		}

		bool Numbers => Gutter.Visible && (Gutter.Options & GutterOptions.PaintLineNumbers) != 0;

		void SyncGutter()
		{
			gutter.Visible = Numbers;
			if (!Numbers) return;
			int digits = (box.GetLineFromCharIndex(box.TextLength) + 1).ToString().Length;
			gutter.Width = Gutter.LineNumbersLeftIndent + Gutter.LineNumbersRightIndent + TextRenderer.MeasureText(new string('9', Math.Max(digits, 2)), box.Font).Width;
			gutter.Invalidate();
		}

		void PaintGutter(object sender, PaintEventArgs e)
		{
			e.Graphics.Clear(Gutter.LineNumbersBackColor);
			int last = box.GetLineFromCharIndex(box.TextLength), x = Gutter.LineNumbersLeftIndent;
			var f = new StringFormat { Alignment = Gutter.LineNumbersAlignment };
			for (int line = box.GetLineFromCharIndex(box.GetCharIndexFromPosition(new Point(1, 1))); line <= last; line++)
			{
				int y = box.GetPositionFromCharIndex(box.GetFirstCharIndexFromLine(line)).Y;
				if (y > gutter.Height) break;
				e.Graphics.DrawString((line + 1).ToString(), box.Font, SystemBrushes.GrayText, new RectangleF(x, y, gutter.Width - x - Gutter.LineNumbersRightIndent, box.Font.Height), f);
			}
		}
	}
}
