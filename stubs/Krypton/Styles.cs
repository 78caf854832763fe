// Replacement for the Krypton toolkit's style enums, value holders and palette manager: accepted, mostly without visible effect.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
	public enum ButtonOrientation { FixedTop, FixedBottom }
	public enum ButtonStyle { Standalone }
	public enum HeaderStyle { Secondary }
	public enum InheritBool { False }
	public enum LabelStyle { NormalControl, PanelInternalGroupingHeaderPrimary, GroupBoxCaption, ShadowText }
	public enum PaletteBackStyle { ControlRibbon, ControlClient, FormStandardUsingMode, PanelAlternate, TabHighProfile }
	public enum PaletteBorderStyle { HeaderPrimary, ControlGroupBox }
	public enum PaletteColorStyle { SolidEighth }
	public enum PaletteRectangleAlign { Left }
	public enum TabBorderStyle { FocusOnly, RoundedEqualMedium, SquareAlternate, OneNote, SharpLight }
	public enum TabStyle { HighProfile, StandardProfile, LowProfile }
	// 0 (unnamed) stands for the top edge.
	public enum VisualOrientation { Left = 1, Bottom = 2 }
	public enum DataGridViewStyle { List }

	// Text/Image/Heading of a control; written through to the control when there is one.
	public class ContentValues
	{
		readonly Control _c; readonly Action<Image> _img; string _t; Image _i;
		internal ContentValues(Control c, Action<Image> img = null) { _c = c; _img = img; }
		public string Text { get { return _c != null ? _c.Text : _t; } set { if (_c != null) _c.Text = value; else _t = value; } }
		public string Heading { get { return Text; } set { Text = value; } }
		public Image Image { get { return _i; } set { _i = value; _img?.Invoke(value); } }
	}

	// Colours and drawing switches of one element state; the navigator paints tabs with Back.Color2.
	public class PaletteBack
	{
		public Color Color1 { get; set; }
		public Color Color2 { get; set; }
		public PaletteRectangleAlign ColorAlign { get; set; }
		public PaletteColorStyle ColorStyle { get; set; }
		public InheritBool Draw { get; set; }
	}
	public class PaletteTab { public PaletteBack Back { get; } = new PaletteBack(); }
	public class PaletteState
	{
		public PaletteBack Page { get; } = new PaletteBack();
		public PaletteBack Panel { get; } = new PaletteBack();
		public PaletteTab Tab { get; } = new PaletteTab();
	}

	// Global palette switch: kept, with no visible effect.
	public class KryptonManager : Component
	{
		public object GlobalPalette { get; set; }
		public static object PaletteOffice2007Blue { get; } = new object();
		public static object PaletteOffice2010Blue { get; } = new object();
		public static object PaletteOffice2007Silver { get; } = new object();
		public static object PaletteOffice2010Silver { get; } = new object();
	}
}
