// Replacement for the DevExpress appearance, look-and-feel and tooltip types the program uses: plain Windows Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace DevExpress.Utils
{
	public enum HorzAlignment { Default, Near, Center, Far }
	public enum ToolTipLocation { Default, TopLeft, TopCenter, TopRight, LeftTop, LeftCenter, LeftBottom, RightTop, RightCenter, RightBottom, BottomLeft, BottomCenter, BottomRight, Fixed }
	public enum ToolTipType { Default, Standard, SuperTip }

	public class AppearanceOptions
	{
		public bool UseFont { get; set; }
		public bool UseForeColor { get; set; }
		public bool UseTextOptions { get; set; }
	}

	public class TextOptions
	{
		public HorzAlignment HAlignment { get; set; }
	}

	public class AppearanceObject
	{
		public Font Font { get; set; }
		public Color ForeColor { get; set; }
		public Color BackColor { get; set; }
		public LinearGradientMode GradientMode { get; set; }
		public AppearanceOptions Options { get; } = new AppearanceOptions();
		public TextOptions TextOptions { get; } = new TextOptions();
	}

	public class SerializableAppearanceObject : AppearanceObject { }

	public class KeyShortcut
	{
		/// <summary>
		/// The key is dropped in this stub, unlike DevExpress's KeyShortcut, which keeps it as its
		/// Key.
		/// </summary>
		public KeyShortcut(Keys key) { }
	}

	public class ToolTipControlInfo
	{
		public ToolTipControlInfo(object obj, string text) { Text = text; }
		public string Text { get; }
	}

	public class ToolTipControllerShowEventArgs : EventArgs
	{
		public string Title { get; set; }
		public string ToolTip { get; set; }
		public ToolTipType ToolTipType { get; set; }
		public Control SelectedControl { get; set; }
		public ToolTipLocation ToolTipLocation { get; set; }
		public bool ShowBeak { get; set; }
		public bool Rounded { get; set; }
	}

	public class ToolTipControllerGetActiveObjectInfoEventArgs : EventArgs
	{
		public ToolTipControllerGetActiveObjectInfoEventArgs(Control control, Point pt) { SelectedControl = control; ControlMousePosition = pt; }
		public Control SelectedControl { get; }
		public Point ControlMousePosition { get; }
		public ToolTipControlInfo Info { get; set; }
	}

	public delegate void ToolTipControllerGetActiveObjectInfoEventHandler(object sender, ToolTipControllerGetActiveObjectInfoEventArgs e);

	// Shows hints with a WinForms ToolTip placed beside the control.
	public class ToolTipController : Component
	{
		readonly ToolTip _tip = new ToolTip();
		Control _shown;

		public ToolTipController() { }
		public ToolTipController(IContainer container) { container?.Add(this); }

		/// <summary>
		/// Rounded, RoundRadius and ShowBeak are only stored here, so the WinForms ToolTip always
		/// draws a plain box, where DevExpress gives its hint rounded corners and a beak.
		/// </summary>
		public bool Rounded { get; set; }
		public int RoundRadius { get; set; }
		public bool ShowBeak { get; set; }
		public ToolTipLocation ToolTipLocation { get; set; }
		/// <summary>
		/// This stub raises it only when Query is called, whereas DevExpress raises it itself when
		/// the mouse rests over a control that uses the controller.
		/// </summary>
		public event ToolTipControllerGetActiveObjectInfoEventHandler GetActiveObjectInfo;

		public void ShowHint(ToolTipControllerShowEventArgs e, Control control)
		{
			Show(control, e.Title, e.ToolTip, e.ToolTipLocation == ToolTipLocation.Default ? ToolTipLocation : e.ToolTipLocation, null);
		}

		public void HideHint()
		{
			if (_shown != null && !_shown.IsDisposed) _tip.Hide(_shown);
			_shown = null;
		}

		internal ToolTipControlInfo Query(Control control, Point pt)
		{
			var e = new ToolTipControllerGetActiveObjectInfoEventArgs(control, pt);
			GetActiveObjectInfo?.Invoke(this, e);
			return e.Info;
		}

		internal void Show(Control c, string title, string text, ToolTipLocation loc, Point? at)
		{
			HideHint();
			if (c == null || !c.IsHandleCreated || string.IsNullOrEmpty(text)) return;
			_tip.ToolTipTitle = title ?? "";
			Size s = TextRenderer.MeasureText(text, SystemFonts.DefaultFont);
			Point p;
			if (at.HasValue) p = at.Value;
			else
				switch (loc)
				{
					case ToolTipLocation.LeftTop: case ToolTipLocation.LeftCenter: case ToolTipLocation.LeftBottom: p = new Point(-s.Width - 12, 0); break;
					case ToolTipLocation.RightTop: case ToolTipLocation.RightCenter: case ToolTipLocation.RightBottom: p = new Point(c.Width + 2, 0); break;
					case ToolTipLocation.TopLeft: case ToolTipLocation.TopCenter: case ToolTipLocation.TopRight: p = new Point(0, -s.Height - 24); break;
					// Fixed: under the control's window, where it covers none of its fields.
					case ToolTipLocation.Fixed: Control f = c.TopLevelControl ?? c; p = new Point(0, c.PointToClient(f.PointToScreen(new Point(0, f.ClientSize.Height))).Y + 2); break;
					default: p = new Point(0, c.Height + 2); break;
				}
			_tip.Show(text, c, p);
			_shown = c;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) _tip.Dispose();
			base.Dispose(disposing);
		}
	}
}

namespace DevExpress.Utils.Win
{
	public interface IPopupControl
	{
		object PopupWindow { get; }
	}
}

namespace DevExpress.LookAndFeel
{
	public enum LookAndFeelStyle { Flat, UltraFlat, Style3D, Office2003, Skin }

	public class UserLookAndFeel
	{
		public string SkinName { get; set; }
		public bool UseDefaultLookAndFeel { get; set; } = true;
		public bool UseWindowsXPTheme { get; set; }
		public LookAndFeelStyle Style { get; set; }
	}
}
