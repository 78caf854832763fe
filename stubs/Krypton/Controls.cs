// Replacement for the Krypton toolkit controls the program uses: plain Windows Forms.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
	/// <summary>
	/// AllowFormChrome is only stored, so the form keeps the normal Windows frame, unlike Krypton,
	/// which draws its own themed chrome.
	/// </summary>
	public class KryptonForm : Form { public bool AllowFormChrome { get; set; } }

	public class KryptonPanel : Panel, ISupportInitialize
	{
		/// <summary>
		/// This stub stores palette style properties like this one but never paints them, so
		/// controls keep plain Windows Forms colours; Krypton paints from them.
		/// </summary>
		public PaletteBackStyle PanelBackStyle { get; set; }
		public void BeginInit() { }
		public void EndInit() { }
	}
	public class KryptonGroupPanel : KryptonPanel { }
	public class KryptonSplitterPanel : KryptonPanel { }

	public class KryptonButton : Button
	{
		public KryptonButton() { Values = new ContentValues(this, i => { Image = i; TextImageRelation = TextImageRelation.ImageBeforeText; }); }
		public ContentValues Values { get; }
		// Mono leaves out a text line taller than the button's inner height: draw it then.
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (Text.Length > 0 && Image == null && Font.GetHeight(e.Graphics) > Height - 10)
				TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, Enabled ? ForeColor : SystemColors.GrayText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
		}
	}

	public class KryptonLabel : Label
	{
		public KryptonLabel() { AutoSize = true; Values = new ContentValues(this); }
		public ContentValues Values { get; }
		public LabelStyle LabelStyle { get; set; }
	}
	public class KryptonWrapLabel : Label { }

	// A label that looks like a link and raises LinkClicked when clicked.
	public class KryptonLinkLabel : Label
	{
		public KryptonLinkLabel() { AutoSize = true; ForeColor = Color.Blue; Cursor = Cursors.Hand; Values = new ContentValues(this); }
		public ContentValues Values { get; }
		public event EventHandler LinkClicked;
		protected override void OnFontChanged(EventArgs e) { if (!Font.Underline) Font = new Font(Font, Font.Style | FontStyle.Underline); base.OnFontChanged(e); }
		protected override void OnCreateControl() { OnFontChanged(EventArgs.Empty); base.OnCreateControl(); }
		protected override void OnClick(EventArgs e) { base.OnClick(e); LinkClicked?.Invoke(this, e); }
	}

	public class KryptonCheckBox : CheckBox
	{
		public KryptonCheckBox() { AutoSize = true; Values = new ContentValues(this); }
		public ContentValues Values { get; }
		public LabelStyle LabelStyle { get; set; }
	}

	public class KryptonRadioButton : RadioButton
	{
		public KryptonRadioButton() { AutoSize = true; Values = new ContentValues(this); }
		public ContentValues Values { get; }
	}

	public class KryptonTextBox : TextBox { }

	public class KryptonComboBox : ComboBox, ISupportInitialize
	{
		// Values below 1 leave the width as it is.
		public new int DropDownWidth { get { return base.DropDownWidth; } set { if (value > 0) base.DropDownWidth = value; } }
		public void BeginInit() { }
		public void EndInit() { }
	}

	public class KryptonDataGridView : DataGridView
	{
		public GridStyleValues GridStyles { get; } = new GridStyleValues();
		public class GridStyleValues
		{
			public DataGridViewStyle Style { get; set; }
			public PaletteBackStyle StyleBackground { get; set; }
		}
	}
	public class KryptonDataGridViewTextBoxColumn : DataGridViewTextBoxColumn { }
	public class KryptonDataGridViewButtonColumn : DataGridViewButtonColumn { }

	// A split container whose two sides hold a KryptonSplitterPanel each.
	public class KryptonSplitContainer : SplitContainer
	{
		public KryptonSplitContainer()
		{
			base.Panel1.Controls.Add(Panel1 = new KryptonSplitterPanel { Dock = DockStyle.Fill });
			base.Panel2.Controls.Add(Panel2 = new KryptonSplitterPanel { Dock = DockStyle.Fill });
		}
		public new KryptonSplitterPanel Panel1 { get; }
		public new KryptonSplitterPanel Panel2 { get; }
		public PaletteBackStyle ContainerBackStyle { get; set; }
	}

	// A framed caption (the GroupBox's text) around its Panel.
	public class KryptonGroupBox : GroupBox, ISupportInitialize
	{
		public KryptonGroupBox() { Controls.Add(Panel = new KryptonGroupPanel { Dock = DockStyle.Fill }); Values = new ContentValues(this); }
		public KryptonGroupPanel Panel { get; }
		// Sizes the panel at once, so children placed while layout is suspended anchor to the right size.
		protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); if (Panel != null) Panel.Bounds = DisplayRectangle; }
		public ContentValues Values { get; }
		/// <summary>
		/// Hiding the caption clears Text, and setting true again restores nothing, whereas in
		/// Krypton CaptionVisible only hides the heading, whose text stays in Values.
		/// </summary>
		public bool CaptionVisible { get { return Text != ""; } set { if (!value) Text = ""; } }
		public LabelStyle CaptionStyle { get; set; }
		public PaletteBorderStyle GroupBorderStyle { get; set; }
		public void BeginInit() { }
		public void EndInit() { }
	}

	// A heading bar above its Panel.
	public class KryptonHeaderGroup : Panel, ISupportInitialize
	{
		readonly Label _head = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft, ImageAlign = ContentAlignment.MiddleLeft, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold), BackColor = SystemColors.ControlDark, ForeColor = SystemColors.ControlLightLight };
		public KryptonHeaderGroup()
		{
			Controls.Add(Panel = new KryptonGroupPanel { Dock = DockStyle.Fill });
			Controls.Add(_head);
			ValuesPrimary = new ContentValues(_head, i => _head.Image = i);
		}
		public KryptonGroupPanel Panel { get; }
		public ContentValues ValuesPrimary { get; }
		public HeaderStyle HeaderStylePrimary { get; set; }
		public bool HeaderVisibleSecondary { get; set; }
		public void BeginInit() { }
		public void EndInit() { }
	}
}
