// Replacement for the DevExpress editors the program uses (repository items, popup container edit, memo popup): plain Windows Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors.Controls
{
	public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
	public enum ButtonPredefines { Ellipsis, Combo, DropDown, Delete, OK, Close, Glyph, Plus, Minus, Search, Clear }
	public enum ProgressViewStyle { Solid, Broken }
	public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

	public class EditorButton
	{
		public EditorButton() : this(ButtonPredefines.Ellipsis) { }
		public EditorButton(ButtonPredefines kind) { Kind = kind; }
		public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled, bool visible, bool isLeft, ImageLocation imageLocation,
			Image image, KeyShortcut shortcut, SerializableAppearanceObject appearance, string toolTip, object tag, object superTip, bool enableImageTransparency)
			: this(kind) { Caption = caption; Visible = visible; }
		public ButtonPredefines Kind { get; }
		internal string Caption;
		internal bool Visible = true;
	}

	public class ButtonPressedEventArgs : EventArgs
	{
		public ButtonPressedEventArgs(EditorButton button) { Button = button; }
		public EditorButton Button { get; }
	}

	public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
	public class ClosedEventArgs : EventArgs { }
	public delegate void ClosedEventHandler(object sender, ClosedEventArgs e);
}

namespace DevExpress.XtraEditors.Repository
{
	public class RepositoryItem : Component, ISupportInitialize
	{
		public string Name { get; set; }
		public bool AutoHeight { get; set; } = true;
		public AppearanceObject Appearance { get; } = new AppearanceObject();
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
		public void BeginInit() { }
		public void EndInit() { }
	}

	public class RepositoryItemTextEdit : RepositoryItem { }

	public class RepositoryItemButtonEdit : RepositoryItemTextEdit
	{
		public List<EditorButton> Buttons { get; } = new List<EditorButton>();
	}

	public class RepositoryItemComboBox : RepositoryItemButtonEdit
	{
		public List<object> Items { get; } = new List<object>();
		public TextEditStyles TextEditStyle { get; set; }
	}

	public class RepositoryItemMemoExEdit : RepositoryItemButtonEdit
	{
		public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();
		public ScrollBars ScrollBars { get; set; } = ScrollBars.Vertical;
		public bool ShowIcon { get; set; }
		public bool WordWrap { get; set; } = true;
		public event EventHandler Popup;
		internal void RaisePopup(object editor) { Popup?.Invoke(editor, EventArgs.Empty); }
	}

	public class RepositoryItemPopupContainerEdit : RepositoryItemButtonEdit
	{
		public PopupContainerControl PopupControl { get; set; }
		public Size PopupFormMinSize { get; set; }
	}

	public class RepositoryItemProgressBar : RepositoryItem
	{
		public BorderStyles BorderStyle { get; set; }
		public ProgressViewStyle ProgressViewStyle { get; set; }
		public bool ShowTitle { get; set; }
		public int Step { get; set; } = 10;
	}
}

namespace DevExpress.XtraEditors.Popup
{
	// The memo editor's drop-down: a multi-line box with OK and Cancel.
	public class MemoExPopupForm : Form
	{
		internal readonly TextBox Memo = new TextBox { Multiline = true, AcceptsReturn = true, AcceptsTab = true, Dock = DockStyle.Fill };
		public Button OkButton { get; } = new Button { Text = "OK" };

		internal MemoExPopupForm(RepositoryItemMemoExEdit item)
		{
			FormBorderStyle = FormBorderStyle.SizableToolWindow;
			ControlBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
			Size = new Size(360, 220);
			Memo.ScrollBars = item.ScrollBars;
			Memo.WordWrap = item.WordWrap;
			if (item.AppearanceDropDown.Options.UseForeColor) Memo.ForeColor = item.AppearanceDropDown.ForeColor;
			var cancel = new Button { Text = "Cancel" };
			cancel.Click += (s, e) => Close();
			var bar = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
			bar.Controls.Add(cancel);
			bar.Controls.Add(OkButton);
			Controls.Add(Memo);
			Controls.Add(bar);
			CancelButton = cancel;
			Deactivate += (s, e) => BeginInvoke((MethodInvoker)(() => { if (!IsDisposed) Close(); }));
		}
	}
}

namespace DevExpress.XtraEditors
{
	public enum ImageLocation { Default, MiddleCenter, TopLeft, TopCenter, TopRight, MiddleLeft, MiddleRight, BottomLeft, BottomCenter, BottomRight }

	// Button-like label that never takes the focus from the text box beside it.
	class EditButton : Label
	{
		public EditButton(string text, EventHandler click)
		{
			Text = text;
			Dock = DockStyle.Right;
			Width = 18;
			TextAlign = ContentAlignment.MiddleCenter;
			BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			BackColor = SystemColors.Control;
			Cursor = Cursors.Hand;
			Click += click;
		}
	}

	// A single-line text box that keeps Enter and Escape for itself.
	class EditBox : TextBox
	{
		public EditBox() { AutoSize = false; }
		protected override bool IsInputKey(Keys k) { k &= Keys.KeyCode; return k == Keys.Enter || k == Keys.Escape || base.IsInputKey(k); }
	}

	public class PopupContainerControl : Panel, ISupportInitialize
	{
		public PopupContainerControl() { Visible = false; }
		public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
		public void BeginInit() { }
		public void EndInit() { }
	}

	// Edit box whose drop-down button shows Properties.PopupControl in a popup window.
	public class PopupContainerEdit : Panel
	{
		readonly TextBox _box = new TextBox { ReadOnly = true, BorderStyle = System.Windows.Forms.BorderStyle.None, Dock = DockStyle.Fill, BackColor = SystemColors.Window };
		readonly ToolTip _tip = new ToolTip();
		object _value;
		Form _pop;
		Control _home;
		DateTime _closedAt;

		public PopupContainerEdit()
		{
			BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			BackColor = SystemColors.Window;
			_box.Click += (s, e) => TogglePopup();
			Controls.Add(_box);
		}

		protected override Size DefaultSize => new Size(150, 20);
		public RepositoryItemPopupContainerEdit Properties { get; } = new RepositoryItemPopupContainerEdit();
		public event ButtonPressedEventHandler ButtonClick;
		public event ClosedEventHandler Closed;

		public object EditValue
		{
			get { return _value; }
			set { _value = value; _box.Text = Convert.ToString(value).Replace("\r", "").Replace('\n', ' '); }
		}

		public string ToolTip { set { _tip.SetToolTip(_box, value); } }

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			if (Properties.Appearance.Font != null) _box.Font = Properties.Appearance.Font;
			foreach (EditorButton b in Properties.Buttons)
				if (b.Visible)
				{
					EditorButton eb = b;
					string t = !string.IsNullOrEmpty(b.Caption) ? b.Caption : b.Kind == ButtonPredefines.Delete ? "\u00d7" : b.Kind == ButtonPredefines.Ellipsis ? "\u2026" : "\u25bc";
					var l = new EditButton(t, (s, e) => Pressed(eb));
					Controls.Add(l);
					l.BringToFront();
				}
			_box.BringToFront();
		}

		void Pressed(EditorButton b)
		{
			ButtonClick?.Invoke(this, new ButtonPressedEventArgs(b));
			if (b.Kind == ButtonPredefines.Combo || b.Kind == ButtonPredefines.DropDown) TogglePopup();
		}

		void TogglePopup()
		{
			Control pc = Properties.PopupControl;
			if (_pop != null) { ClosePopup(); return; }
			if (pc == null || (DateTime.Now - _closedAt).TotalMilliseconds < 300) return; // the click that closed it
			if (_home == null) _home = pc.Parent;
			Size min = Properties.PopupFormMinSize;
			_pop = new Form { FormBorderStyle = FormBorderStyle.SizableToolWindow, ControlBox = false, ShowInTaskbar = false, StartPosition = FormStartPosition.Manual, KeyPreview = true };
			_pop.Size = new Size(Math.Max(Width, Math.Max(min.Width, pc.Width)), Math.Max(min.Height, pc.Height));
			Rectangle wa = Screen.FromControl(this).WorkingArea;
			Point p = PointToScreen(new Point(0, Height));
			_pop.Location = new Point(Math.Max(wa.Left, Math.Min(p.X, wa.Right - _pop.Width)), Math.Max(wa.Top, Math.Min(p.Y, wa.Bottom - _pop.Height)));
			pc.Parent = _pop;
			pc.Dock = DockStyle.Fill;
			pc.Visible = true;
			_pop.KeyDown += (s, e) => { if (e.KeyCode == Keys.Escape) ClosePopup(); };
			_pop.Deactivate += (s, e) => BeginInvoke((MethodInvoker)ClosePopup);
			_pop.Show(FindForm());
			// A click outside the popup closes it first (Mono does not always deactivate it).
			Application.AddMessageFilter(_outside = new OutsideClick(this));
		}

		OutsideClick _outside;
		class OutsideClick : IMessageFilter
		{
			readonly PopupContainerEdit _e;
			public OutsideClick(PopupContainerEdit e) { _e = e; }
			public bool PreFilterMessage(ref Message m)
			{
				Control c = m.Msg == 0x201 || m.Msg == 0x204 ? Control.FromHandle(m.HWnd) : null;
				if (c != null && _e._pop != null && c.FindForm() != _e._pop) _e.ClosePopup();
				return false;
			}
		}

		void ClosePopup()
		{
			Form f = _pop;
			if (f == null) return;
			_pop = null;
			Application.RemoveMessageFilter(_outside);
			Control pc = Properties.PopupControl;
			pc.Visible = false;
			pc.Dock = DockStyle.None;
			pc.Parent = _home;
			f.Close();
			f.Dispose();
			_closedAt = DateTime.Now;
			Closed?.Invoke(this, new ClosedEventArgs());
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) { ClosePopup(); _tip.Dispose(); }
			base.Dispose(disposing);
		}
	}

	// In-cell memo editor: a one-line preview, the full text edited in a MemoExPopupForm.
	class MemoExEdit : Panel, IPopupControl
	{
		internal readonly EditBox Box = new EditBox { ReadOnly = true, BorderStyle = System.Windows.Forms.BorderStyle.None, Dock = DockStyle.Fill, BackColor = SystemColors.Window };
		readonly RepositoryItemMemoExEdit _item;
		readonly Action _ok;
		MemoExPopupForm _form;
		string _text = "";

		public MemoExEdit(RepositoryItemMemoExEdit item, Action ok)
		{
			_item = item;
			_ok = ok;
			BackColor = SystemColors.Window;
			Controls.Add(Box);
			Controls.Add(new EditButton("\u2026", (s, e) => ShowPopup()));
			Box.BringToFront();
			Box.DoubleClick += (s, e) => ShowPopup();
			Box.KeyDown += (s, e) => { if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down)) { ShowPopup(); e.Handled = true; } };
		}

		internal bool Open => _form != null;
		public object PopupWindow => _form;

		public override string Text
		{
			get { return _text; }
			set { _text = value ?? ""; Box.Text = _text.Replace("\r", "").Replace('\n', ' '); }
		}

		void ShowPopup()
		{
			if (_form != null) return;
			MemoExPopupForm f = _form = new MemoExPopupForm(_item);
			f.Memo.Text = _text.Replace("\r\n", "\n").Replace("\r", "\n").Replace("\n", "\r\n");
			bool lf = !_text.Contains("\r");
			f.OkButton.Click += (s, e) => { _form = null; Text = lf ? f.Memo.Text.Replace("\r\n", "\n") : f.Memo.Text; f.Close(); _ok(); };
			f.FormClosed += (s, e) => { if (_form == f) { _form = null; if (!IsDisposed) Box.Focus(); } };
			_item.RaisePopup(this);
			Point p = PointToScreen(new Point(0, Height));
			f.Width = Math.Max(f.Width, Width);
			Rectangle wa = Screen.FromControl(this).WorkingArea;
			f.Location = new Point(Math.Max(wa.Left, Math.Min(p.X, wa.Right - f.Width)), Math.Max(wa.Top, Math.Min(p.Y, wa.Bottom - f.Height)));
			f.Show(FindForm());
			f.Memo.Focus();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _form != null) { MemoExPopupForm f = _form; _form = null; f.Close(); }
			base.Dispose(disposing);
		}
	}
}
