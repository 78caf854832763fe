// Replacement for the Krypton navigator: pages shown as tabs (or under a header) on plain Windows Forms.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace ComponentFactory.Krypton.Navigator
{
	// 0 (unnamed) is the plain tab bar.
	public enum NavigatorMode { BarUserButtons = 1, BarTabOnly, Header }
	// 0 (unnamed) shows the button.
	public enum ButtonDisplay { Hide = 1 }
	public enum CloseButtonAction { RemovePageAndDispose }
	public enum MapKryptonPageImage { None }
	public enum MapKryptonPageText { None, ToolTipTitle }
	[Flags] public enum KryptonPageFlags { DockingAllowClose = 1 << 8, DockingAllowDocked = 1 << 9, DockingAllowAutoHidden = 1 << 10, DockingAllowWindow = 1 << 11 }

	/// <summary>
	/// These args carry only the page; Krypton's close-action args also let the handler change
	/// which close action is taken.
	/// </summary>
	public class CloseActionEventArgs : EventArgs
	{
		public CloseActionEventArgs(KryptonPage item) { Item = item; }
		public KryptonPage Item { get; }
	}

	// A user button on the navigator's bar.
	public class ButtonSpecNavigator : Component
	{
		public Image Image { get; set; }
		public string ToolTipTitle { get; set; }
		public string UniqueName { get; set; }
		public event EventHandler Click;
		internal void PerformClick() => Click?.Invoke(this, EventArgs.Empty);
	}

	public class KryptonPage : Panel, ISupportInitialize
	{
		bool _vis = true;
		internal KryptonNavigator Owner;
		public Size AutoHiddenSlideSize { get; set; }
		public int Flags { get; set; }
		public bool LastVisibleSet { get; set; }
		public string TextDescription { get; set; }
		public string TextTitle { get; set; }
		public string ToolTipTitle { get; set; }
		public string UniqueName { get; set; }
		public Image ImageSmall { get; set; }
		public PaletteState StateCommon { get; } = new PaletteState();
		public PaletteState StateNormal { get; } = new PaletteState();
		public PaletteState StateSelected { get; } = new PaletteState();
		public PaletteState StateTracking { get; } = new PaletteState();
		public PaletteState StatePressed { get; } = new PaletteState();
		public void ClearFlags(KryptonPageFlags f) { Flags &= ~(int)f; }
		// Whether the page has a tab; the navigator shows and hides the page itself.
		public new bool Visible { get { return _vis; } set { _vis = value; Owner?.PageVisibility(this); } }
		protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); Owner?.Changed(); }
		public void BeginInit() { }
		public void EndInit() { }
	}

	public class KryptonPageCollection : Collection<KryptonPage>
	{
		readonly KryptonNavigator _n;
		internal KryptonPageCollection(KryptonNavigator n) { _n = n; }
		public void AddRange(KryptonPage[] pages) { foreach (var p in pages) Add(p); }
		protected override void InsertItem(int i, KryptonPage p) { base.InsertItem(i, p); _n.Attach(p); }
		protected override void RemoveItem(int i)
		{
			var p = this[i];
			base.RemoveItem(i);
			_n.Detach(p);
			if (p == _n.SelectedPage) _n.Select(_n.Near(i));
		}
		protected override void ClearItems()
		{
			var old = new List<KryptonPage>(this);
			base.ClearItems();
			foreach (var p in old) _n.Detach(p);
			_n.Select(null);
		}
	}

	public class ButtonSpecView { public bool AllowInheritImage { get; set; } public string UniqueName { get; set; } }
	/// <summary>
	/// Of these settings only BarOrientation is read by the navigator here; Krypton also shapes its
	/// tabs by TabStyle, TabBorderStyle, ItemOrientation and ItemMinimumSize.
	/// </summary>
	public class NavigatorBar
	{
		public VisualOrientation BarOrientation { get; set; }
		public Size ItemMinimumSize { get; set; }
		public ButtonOrientation ItemOrientation { get; set; }
		public TabBorderStyle TabBorderStyle { get; set; }
		public TabStyle TabStyle { get; set; }
	}
	public class NavigatorButtons
	{
		public ButtonSpecView CloseButton { get; } = new ButtonSpecView();
		public ButtonSpecView ContextButton { get; } = new ButtonSpecView();
		public CloseButtonAction CloseButtonAction { get; set; }
		public ButtonDisplay CloseButtonDisplay { get; set; }
		public ButtonDisplay ContextButtonDisplay { get; set; }
		public List<ButtonSpecNavigator> ButtonSpecs { get; } = new List<ButtonSpecNavigator>();
	}
	public class NavigatorToolTips
	{
		public bool AllowPageToolTips { get; set; }
		public MapKryptonPageText MapText { get; set; }
		/// <summary>
		/// MapExtraText and MapImage have no effect here, and only MapText set to ToolTipTitle
		/// gives a page tooltip; Krypton fills the tooltip's extra text and image from these
		/// settings.
		/// </summary>
		public MapKryptonPageText MapExtraText { get; set; }
		public MapKryptonPageImage MapImage { get; set; }
	}
	public class NavigatorHeader { public ContentValues HeaderValuesPrimary { get; } = new ContentValues(null); }

	// Draws its bar (tabs, or a heading in Header mode, plus buttons) and shows the selected page below it.
	// The close button is offered only when a CloseAction handler is attached.
	public class KryptonNavigator : Control, ISupportInitialize
	{
		readonly Panel _body = new Panel();
		readonly ToolTip _tip = new ToolTip();
		KryptonPage _sel; NavigatorMode _mode; string _tipText;
		const string Close = "close", Max = "max";

		public KryptonNavigator()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.Selectable, false);
			Pages = new KryptonPageCollection(this);
			Controls.Add(_body);
		}
		public KryptonPageCollection Pages { get; }
		public NavigatorBar Bar { get; } = new NavigatorBar();
		public NavigatorButtons Button { get; } = new NavigatorButtons();
		public NavigatorToolTips ToolTips { get; } = new NavigatorToolTips();
		public NavigatorHeader Header { get; } = new NavigatorHeader();
		public PaletteState StateCommon { get; } = new PaletteState();
		public PaletteBackStyle PageBackStyle { get; set; }
		/// <summary>
		/// Neither is read here: tabs cannot be dragged to reorder and never take focus, which
		/// Krypton allows when these are set.
		/// </summary>
		public bool AllowPageReorder { get; set; }
		public bool AllowTabFocus { get; set; }
		public NavigatorMode NavigatorMode { get { return _mode; } set { _mode = value; Changed(); } }
		public event EventHandler SelectedPageChanged;
		public event EventHandler<CloseActionEventArgs> CloseAction;

		public KryptonPage SelectedPage { get { return _sel; } set { if (value == null || Pages.Contains(value)) Select(value); } }
		public int SelectedIndex { get { return _sel == null ? -1 : Pages.IndexOf(_sel); } set { if (value >= 0 && value < Pages.Count) Select(Pages[value]); } }
		public KryptonPage PageFromPoint(Point pt) => Hit(pt) as KryptonPage;
		public void BeginInit() { }
		public void EndInit() { }

		internal void Select(KryptonPage p)
		{
			if (p == _sel) return;
			_sel = p;
			foreach (Control q in Pages) q.Visible = q == p;
			Invalidate();
			SelectedPageChanged?.Invoke(this, EventArgs.Empty);
		}
		internal KryptonPage Near(int i)
		{
			for (int k = i; k < Pages.Count; k++) if (Pages[k].Visible) return Pages[k];
			for (int k = Math.Min(i, Pages.Count) - 1; k >= 0; k--) if (Pages[k].Visible) return Pages[k];
			return null;
		}
		internal void Attach(KryptonPage p)
		{
			// Adding a page never selects it here, so the navigator shows no page until
			// SelectedPage, SelectedIndex or a click picks one; Krypton selects the first visible
			// page when there is no selection.
			p.Owner = this; p.Dock = DockStyle.Fill; ((Control)p).Visible = p == _sel;
			_body.Controls.Add(p);
			Changed();
		}
		internal void Detach(KryptonPage p)
		{
			p.Owner = null; _body.Controls.Remove(p); ((Control)p).Visible = true;
			Changed();
		}
		internal void PageVisibility(KryptonPage p)
		{
			if (p == _sel && !p.Visible) Select(Near(Pages.IndexOf(p)));
			Changed();
		}
		internal void Changed() { PerformLayout(); Invalidate(); }
		internal virtual bool HasMaxButton => false;
		internal virtual void MaxClicked() { }

		int Thick => Font.Height + 10;
		bool Vertical => Bar.BarOrientation == VisualOrientation.Left && _mode != NavigatorMode.Header;
		Rectangle Strip
		{
			get
			{
				var c = ClientRectangle;
				if (_mode == NavigatorMode.BarTabOnly) return c;
				if (Vertical)
				{
					int w = 60;
					foreach (var p in Pages) if (p.Visible) w = Math.Max(w, TabLength(p));
					return new Rectangle(c.X, c.Y, Math.Min(w, c.Width), c.Height);
				}
				int h = Math.Min(Thick, c.Height);
				return new Rectangle(c.X, Bar.BarOrientation == VisualOrientation.Bottom && _mode != NavigatorMode.Header ? c.Bottom - h : c.Y, c.Width, h);
			}
		}
		int TabLength(KryptonPage p) => TextRenderer.MeasureText(p.Text ?? "", Font).Width + (p.ImageSmall != null ? 20 : 0) + 16;

		protected override void OnLayout(LayoutEventArgs e)
		{
			var c = ClientRectangle; var s = Strip;
			_body.Visible = _mode != NavigatorMode.BarTabOnly;
			if (Vertical) _body.Bounds = new Rectangle(s.Right, c.Y, Math.Max(0, c.Width - s.Width), c.Height);
			else _body.Bounds = new Rectangle(c.X, s.Y == c.Y ? s.Bottom : c.Y, c.Width, Math.Max(0, c.Height - s.Height));
			base.OnLayout(e);
		}

		// Rectangles of the bar's tabs (KryptonPage), user buttons and the close / maximize buttons.
		List<KeyValuePair<Rectangle, object>> Arrange()
		{
			var l = new List<KeyValuePair<Rectangle, object>>();
			var s = Strip; bool v = Vertical; int t = Thick, b = t - 6, end = v ? s.Bottom : s.Right;
			var btns = new List<object>();
			// Krypton shows the close button without any CloseAction handler attached.
			if (CloseAction != null && Button.CloseButtonDisplay != ButtonDisplay.Hide) btns.Add(Close);
			if (HasMaxButton) btns.Add(Max);
			foreach (var bs in Button.ButtonSpecs) btns.Add(bs);
			foreach (var o in btns)
			{
				end -= b + 3;
				l.Add(new KeyValuePair<Rectangle, object>(v ? new Rectangle(s.X + 3, end, b, b) : new Rectangle(end, s.Y + 3, b, b), o));
			}
			int pos = (v ? s.Y : s.X) + 2;
			// In Header mode the visible pages' tabs sit at the header's right end, before its buttons.
			if (_mode == NavigatorMode.Header) { pos = end - 2; foreach (var p in Pages) if (p.Visible) pos -= TabLength(p) + 1; }
			foreach (var p in Pages)
			{
				if (!p.Visible) continue;
				int len = TabLength(p);
				l.Add(new KeyValuePair<Rectangle, object>(v ? new Rectangle(s.X + 2, pos, s.Width - 2, t - 2) : new Rectangle(pos, s.Y + 2, len, s.Height - 2), p));
				pos += (v ? t : len) + 1;
			}
			return l;
		}
		object Hit(Point pt)
		{
			foreach (var kv in Arrange()) if (kv.Key.Contains(pt)) return kv.Value;
			return null;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			var g = e.Graphics; var s = Strip;
			g.Clear(SystemColors.Control);
			if (_mode == NavigatorMode.Header)
			{
				g.FillRectangle(SystemBrushes.ControlDark, s);
				if (_sel != null) using (var f = new Font(Font, FontStyle.Bold)) TextRenderer.DrawText(g, _sel.TextTitle ?? _sel.Text, f, Rectangle.Inflate(s, -6, 0), SystemColors.ControlLightLight, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
			}
			foreach (var kv in Arrange())
			{
				var r = kv.Key; var p = kv.Value as KryptonPage;
				if (p != null)
				{
					var c = (p == _sel ? p.StateSelected : p.StateNormal).Tab.Back.Color2;
					using (var br = new SolidBrush(c.IsEmpty ? (p == _sel ? SystemColors.Window : SystemColors.ControlLight) : c)) g.FillRectangle(br, r);
					g.DrawRectangle(p == _sel ? SystemPens.ControlDarkDark : SystemPens.ControlDark, r.X, r.Y, r.Width - 1, r.Height - 1);
					var tr = Rectangle.Inflate(r, -8, 0);
					if (p.ImageSmall != null) { g.DrawImage(p.ImageSmall, tr.X, r.Y + (r.Height - 16) / 2, 16, 16); tr.X += 20; tr.Width -= 20; }
					TextRenderer.DrawText(g, p.Text, Font, tr, ForeColor, TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
					continue;
				}
				var bs = kv.Value as ButtonSpecNavigator;
				var pen = _mode == NavigatorMode.Header ? SystemPens.ControlLightLight : SystemPens.ControlText;
				var m = Rectangle.Inflate(r, -4, -4);
				if (bs?.Image != null) g.DrawImage(bs.Image, r.X + (r.Width - 16) / 2, r.Y + (r.Height - 16) / 2, 16, 16);
				else if (kv.Value as string == Close) { g.DrawLine(pen, m.Left, m.Top, m.Right, m.Bottom); g.DrawLine(pen, m.Left, m.Bottom, m.Right, m.Top); }
				else if (kv.Value as string == Max) { g.DrawRectangle(pen, m); g.DrawLine(pen, m.Left, m.Top + 1, m.Right, m.Top + 1); }
			}
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button != MouseButtons.Left) return;
			var h = Hit(e.Location);
			if (h is KryptonPage) Select((KryptonPage)h);
			else if (h is ButtonSpecNavigator) ((ButtonSpecNavigator)h).PerformClick();
			else if ((h as string) == Max) MaxClicked();
			else if ((h as string) == Close && _sel != null)
			{
				// Button.CloseButtonAction is not read here: unless the handler already removed
				// the page, a close click always removes and disposes it, whereas Krypton acts on
				// that setting.
				var p = _sel;
				CloseAction?.Invoke(this, new CloseActionEventArgs(p));
				if (Pages.Contains(p)) { Pages.Remove(p); p.Dispose(); }
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			var h = Hit(e.Location); var p = h as KryptonPage;
			string t = h is ButtonSpecNavigator ? ((ButtonSpecNavigator)h).ToolTipTitle
				: (h as string) == Close ? "Close" : (h as string) == Max ? "Maximize / restore"
				: p != null && ToolTips.AllowPageToolTips && ToolTips.MapText == MapKryptonPageText.ToolTipTitle ? p.ToolTipTitle : null;
			if (t != _tipText) _tip.SetToolTip(this, _tipText = t);
		}

		protected override void Dispose(bool disposing) { if (disposing) _tip.Dispose(); base.Dispose(disposing); }
	}
}
