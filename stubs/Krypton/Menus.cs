// Replacement for the Krypton context menu, drop button, bread crumb, message box and task dialog: plain Windows Forms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
	public class KryptonContextMenuCollection : Collection<KryptonContextMenuItemBase>
	{
		public void AddRange(KryptonContextMenuItemBase[] items) { foreach (var i in items) Add(i); }
		internal void Build(ToolStripItemCollection to) { foreach (var i in this) i.Build(to); }
	}

	public abstract class KryptonContextMenuItemBase : Component
	{
		public bool Visible { get; set; } = true;
		internal abstract void Build(ToolStripItemCollection to);
	}

	// A bold, unclickable title line.
	public class KryptonContextMenuHeading : KryptonContextMenuItemBase
	{
		public string Text { get; set; }
		public string ExtraText { get; set; }
		internal override void Build(ToolStripItemCollection to)
		{
			if (!Visible) return;
			if (to.Count > 0) to.Add(new ToolStripSeparator());
			to.Add(new ToolStripLabel((Text + " " + ExtraText).Trim()) { Font = new Font(SystemFonts.MenuFont, FontStyle.Bold) });
		}
	}

	public class KryptonContextMenuSeparator : KryptonContextMenuItemBase
	{
		internal override void Build(ToolStripItemCollection to) { if (Visible) to.Add(new ToolStripSeparator()); }
	}

	// A group of items shown in line.
	public class KryptonContextMenuItems : KryptonContextMenuItemBase
	{
		public KryptonContextMenuCollection Items { get; } = new KryptonContextMenuCollection();
		internal override void Build(ToolStripItemCollection to) { if (Visible) Items.Build(to); }
	}

	public class KryptonContextMenuItem : KryptonContextMenuItemBase
	{
		public string Text { get; set; }
		public Image Image { get; set; }
		public Keys ShortcutKeys { get; set; }
		public bool Enabled { get; set; } = true;
		public KryptonContextMenuCollection Items { get; } = new KryptonContextMenuCollection();
		public event EventHandler Click;
		internal override void Build(ToolStripItemCollection to)
		{
			if (!Visible) return;
			var m = new ToolStripMenuItem(Text, Image, (s, e) => Click?.Invoke(this, e)) { Enabled = Enabled };
			if (ShortcutKeys != Keys.None) m.ShortcutKeyDisplayString = new KeysConverter().ConvertToString(ShortcutKeys);
			Items.Build(m.DropDownItems);
			to.Add(m);
		}
	}

	// Built into a fresh ContextMenuStrip each time it is shown.
	public class KryptonContextMenu : Component
	{
		ContextMenuStrip _strip;
		public KryptonContextMenuCollection Items { get; } = new KryptonContextMenuCollection();
		public bool Show(Control caller, Point screenPt)
		{
			_strip?.Dispose();
			_strip = new ContextMenuStrip();
			Items.Build(_strip.Items);
			if (_strip.Items.Count == 0) return false;
			_strip.Show(screenPt);
			return true;
		}
		protected override void Dispose(bool disposing) { if (disposing) _strip?.Dispose(); base.Dispose(disposing); }
	}

	// A button that drops down its KryptonContextMenu under itself.
	public class KryptonDropButton : KryptonButton
	{
		public KryptonDropButton() { Padding = new Padding(0, 0, 10, 0); }
		public KryptonContextMenu KryptonContextMenu { get; set; }
		public ButtonStyle ButtonStyle { get; set; }
		// As a splitter (the default) only the arrow part opens the menu.
		public bool Splitter { get; set; } = true;
		int _x;
		protected override void OnMouseDown(MouseEventArgs e) { _x = e.X; base.OnMouseDown(e); }
		protected override void OnClick(EventArgs e)
		{
			base.OnClick(e);
			if (!Splitter || _x >= Width - 16)
				KryptonContextMenu?.Show(this, PointToScreen(new Point(0, Height)));
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			int x = Width - 12, y = Height / 2 - 1;
			e.Graphics.FillPolygon(SystemBrushes.ControlText, new[] { new Point(x, y), new Point(x + 7, y), new Point(x + 3, y + 4) });
		}
	}

	public class KryptonBreadCrumbItem
	{
		public KryptonBreadCrumbItem(string shortText = null) { ShortText = shortText; Items = new ItemList(this); }
		public string ShortText { get; set; }
		public object Tag { get; set; }
		public KryptonBreadCrumbItem Parent { get; private set; }
		public ItemList Items { get; }
		public class ItemList : Collection<KryptonBreadCrumbItem>
		{
			readonly KryptonBreadCrumbItem _o;
			internal ItemList(KryptonBreadCrumbItem o) { _o = o; }
			protected override void InsertItem(int i, KryptonBreadCrumbItem it) { it.Parent = _o; base.InsertItem(i, it); }
		}
	}

	// The path from the root to the selected item as buttons (wrapping when narrow); an arrow after a crumb lists its children.
	public class KryptonBreadCrumb : FlowLayoutPanel, ISupportInitialize
	{
		KryptonBreadCrumbItem _sel;
		public KryptonBreadCrumb() { }
		public KryptonBreadCrumbItem RootItem { get; } = new KryptonBreadCrumbItem();
		public bool DropDownNavigation { get; set; }
		public PaletteBackStyle ControlBackStyle { get; set; }
		public event EventHandler SelectedItemChanged;
		public KryptonBreadCrumbItem SelectedItem
		{
			get { return _sel; }
			set { bool ch = value != _sel; _sel = value; Render(); if (ch) SelectedItemChanged?.Invoke(this, EventArgs.Empty); }
		}
		void Render()
		{
			SuspendLayout();
			while (Controls.Count > 0) Controls[0].Dispose();
			var path = new List<KryptonBreadCrumbItem>();
			for (var i = _sel; i != null; i = i.Parent) path.Insert(0, i);
			foreach (var it in path)
			{
				var item = it;
				Controls.Add(Btn(it.ShortText, (s, e) => Pick(item)));
				if (DropDownNavigation && it.Items.Count > 0)
					Controls.Add(Btn("\u25B8", (s, e) =>
					{
						var m = new ContextMenuStrip();
						foreach (var c in item.Items) { var cc = c; m.Items.Add(c.ShortText, null, (s2, e2) => Pick(cc)); }
						var b = (Control)s;
						m.Show(b, new Point(0, b.Height));
					}));
			}
			ResumeLayout();
		}
		// Later, so that the clicked button is not disposed in its own Click.
		void Pick(KryptonBreadCrumbItem i) => BeginInvoke(new Action(() => SelectedItem = i));
		static Button Btn(string t, EventHandler click)
		{
			var b = new Button { Text = t, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, FlatStyle = FlatStyle.Flat, Margin = new Padding(0) };
			b.FlatAppearance.BorderSize = 0;
			b.Click += click;
			return b;
		}
		public void BeginInit() { }
		public void EndInit() { }
	}

	// Hands on to MessageBox.Show with the same arguments.
	public static class KryptonMessageBox
	{
		public static DialogResult Show(string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None, MessageBoxDefaultButton def = MessageBoxDefaultButton.Button1)
			=> MessageBox.Show(text, caption, buttons, icon, def);
		public static DialogResult Show(IWin32Window owner, string text, string caption = "", MessageBoxButtons buttons = MessageBoxButtons.OK, MessageBoxIcon icon = MessageBoxIcon.None, MessageBoxDefaultButton def = MessageBoxDefaultButton.Button1)
			=> MessageBox.Show(owner, text, caption, buttons, icon, def);
	}

	public class KryptonTaskDialogCommand : Component
	{
		public string Text { get; set; }
		public object Tag { get; set; }
	}

	// A small dialog: the instruction, one radio button per command, a check box and OK.
	public class KryptonTaskDialog : Component
	{
		public string WindowTitle { get; set; }
		public string MainInstruction { get; set; }
		public string CheckboxText { get; set; }
		public bool CheckboxState { get; set; }
		/// <summary>
		/// Icon is stored but never shown, unlike Krypton's task dialog, which draws it beside the
		/// main instruction.
		/// </summary>
		public MessageBoxIcon Icon { get; set; }
		public bool AllowDialogClose { get; set; }
		public KryptonTaskDialogCommand DefaultRadioButton { get; set; }
		public KryptonTaskDialogCommand SelectedRadioButton { get; private set; }
		public List<KryptonTaskDialogCommand> RadioButtons { get; } = new List<KryptonTaskDialogCommand>();
		public DialogResult ShowDialog(IWin32Window owner = null)
		{
			using (var f = new VisualTaskDialog(this))
			{
				var r = f.ShowDialog(owner);
				SelectedRadioButton = f.Chosen;
				CheckboxState = f.Check.Checked;
				return r;
			}
		}
	}

	// The form of a KryptonTaskDialog.
	public class VisualTaskDialog : Form
	{
		public class MessageButton : KryptonButton { public bool IgnoreAltF4 { get; set; } }
		internal readonly CheckBox Check = new CheckBox { AutoSize = true };
		internal KryptonTaskDialogCommand Chosen;
		internal VisualTaskDialog(KryptonTaskDialog d)
		{
			Text = d.WindowTitle; FormBorderStyle = FormBorderStyle.FixedDialog; MaximizeBox = MinimizeBox = false;
			ControlBox = d.AllowDialogClose; StartPosition = FormStartPosition.CenterParent; AutoSize = true; AutoSizeMode = AutoSizeMode.GrowAndShrink;
			var p = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoSize = true, Padding = new Padding(10) };
			p.Controls.Add(new Label { Text = d.MainInstruction, AutoSize = true, MaximumSize = new Size(400, 0), Font = new Font(Font.FontFamily, 10f, FontStyle.Bold) });
			Chosen = d.DefaultRadioButton;
			foreach (var c in d.RadioButtons)
			{
				var cmd = c;
				var r = new RadioButton { Text = c.Text, AutoSize = true, Checked = c == Chosen };
				r.CheckedChanged += (s, e) => { if (r.Checked) Chosen = cmd; };
				p.Controls.Add(r);
			}
			// The box starts unchecked whatever CheckboxState holds, whereas in Krypton
			// CheckboxState sets its first state; ShowDialog copies only the final state back.
			Check.Text = d.CheckboxText; Check.Visible = !string.IsNullOrEmpty(d.CheckboxText);
			p.Controls.Add(Check);
			var ok = new MessageButton { Text = "OK", DialogResult = DialogResult.OK, Anchor = AnchorStyles.Right };
			p.Controls.Add(ok);
			AcceptButton = ok;
			Controls.Add(p);
		}
	}
}
