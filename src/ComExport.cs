/*
 * Shows a Windows Forms panel where the user picks an export format and edits its text settings,
 * then builds a configured exporter from them. The format list and the last chosen index are
 * static, so every instance shares the same preset exporter objects and opens on the format picked
 * last. Choosing a format copies that preset's settings into the fields. GetExportObject writes
 * the fields back into the preset, then builds a new object of the preset's type, with each text
 * setting passed through MUtil.UnEscape1.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenmeTo
{	
	public class ComExport : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components = null;
		
		public ComExport()
		{
			// The InitializeComponent() call is required for Windows Forms 
			// designer support.
			InitializeComponent();
			// Replaces the designer's placeholder items with the shared list; setting
			// SelectedIndex from -1 then raises kFormat_SelectedIndexChanged, which fills the
			// fields from the chosen preset.
			kFormat.Items.Clear();
			kFormat.Items.AddRange(_items);
			kFormat.SelectedIndex = _selectedIndex;	
		}
		
		protected override void Dispose(bool disposing) {
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}
		
		private void InitializeComponent()
		{
			this.kBack = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kFormat = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
			this.kGroupTitle = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
			this.kMissingPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kMissing = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.kNullPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kNull = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.kKeyPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kIncludeKeys = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
			this.kKeysLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.kEscapePanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kEscape = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kEscapeLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.kFieldSepPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kFieldSep = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kFieldsLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.kFieldEnclPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kFieldEncl = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kEncloseLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.kLineFeedPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kLineFeed = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kLinesLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.kryptonTextBox1 = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
			this.kDates = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.kUtc = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
			this.kLocal = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
			((System.ComponentModel.ISupportInitialize)(this.kBack)).BeginInit();
			this.kBack.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kFormat)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.kGroupTitle)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.kGroupTitle.Panel)).BeginInit();
			this.kGroupTitle.Panel.SuspendLayout();
			this.kGroupTitle.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kMissingPanel)).BeginInit();
			this.kMissingPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kNullPanel)).BeginInit();
			this.kNullPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kKeyPanel)).BeginInit();
			this.kKeyPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kEscapePanel)).BeginInit();
			this.kEscapePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kFieldSepPanel)).BeginInit();
			this.kFieldSepPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kFieldEnclPanel)).BeginInit();
			this.kFieldEnclPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kLineFeedPanel)).BeginInit();
			this.kLineFeedPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kDates)).BeginInit();
			this.kDates.SuspendLayout();
			this.SuspendLayout();
			// 
			// kBack
			// 
			this.kBack.Controls.Add(this.kFormat);
			this.kBack.Controls.Add(this.kGroupTitle);
			this.kBack.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kBack.Location = new System.Drawing.Point(0, 0);
			this.kBack.Name = "kBack";
			this.kBack.Size = new System.Drawing.Size(327, 308);
			this.kBack.TabIndex = 0;
			// 
			// kFormat
			// 
			this.kFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.kFormat.DropDownWidth = 122;
			this.kFormat.Items.AddRange(new object[] {
			"First Button",
			"Second Button"});
			this.kFormat.Location = new System.Drawing.Point(16, 27);
			this.kFormat.Name = "kFormat";
			this.kFormat.Size = new System.Drawing.Size(121, 21);
			this.kFormat.TabIndex = 9;
			this.kFormat.SelectedIndexChanged += new System.EventHandler(this.kFormat_SelectedIndexChanged);
			// 
			// kGroupTitle
			// 
			this.kGroupTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.kGroupTitle.Location = new System.Drawing.Point(10, 0);
			this.kGroupTitle.Name = "kGroupTitle";
			// 
			// kGroupTitle.Panel
			// 
			this.kGroupTitle.Panel.Controls.Add(this.kDates);
			this.kGroupTitle.Panel.Controls.Add(this.kMissingPanel);
			this.kGroupTitle.Panel.Controls.Add(this.kNullPanel);
			this.kGroupTitle.Panel.Controls.Add(this.kKeyPanel);
			this.kGroupTitle.Panel.Controls.Add(this.kEscapePanel);
			this.kGroupTitle.Panel.Controls.Add(this.kFieldSepPanel);
			this.kGroupTitle.Panel.Controls.Add(this.kFieldEnclPanel);
			this.kGroupTitle.Panel.Controls.Add(this.kLineFeedPanel);
			this.kGroupTitle.Panel.Padding = new System.Windows.Forms.Padding(10, 10, 10, 10);
			this.kGroupTitle.Size = new System.Drawing.Size(311, 280);
			this.kGroupTitle.TabIndex = 8;
			this.kGroupTitle.Values.Heading = "Save As";
			// 
			// kMissingPanel
			// 
			this.kMissingPanel.Controls.Add(this.kMissing);
			this.kMissingPanel.Controls.Add(this.kryptonLabel2);
			this.kMissingPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.kMissingPanel.Location = new System.Drawing.Point(10, 188);
			this.kMissingPanel.Name = "kMissingPanel";
			this.kMissingPanel.Size = new System.Drawing.Size(289, 29);
			this.kMissingPanel.TabIndex = 7;
			// 
			// kMissing
			// 
			this.kMissing.Location = new System.Drawing.Point(120, 4);
			this.kMissing.Name = "kMissing";
			this.kMissing.Size = new System.Drawing.Size(164, 21);
			this.kMissing.TabIndex = 2;
			this.kMissing.Text = "NULL";
			// 
			// kryptonLabel2
			// 
			this.kryptonLabel2.Location = new System.Drawing.Point(4, 6);
			this.kryptonLabel2.Name = "kryptonLabel2";
			this.kryptonLabel2.Size = new System.Drawing.Size(74, 20);
			this.kryptonLabel2.TabIndex = 1;
			this.kryptonLabel2.Values.Text = "Missing Rep.";
			// 
			// kNullPanel
			// 
			this.kNullPanel.Controls.Add(this.kNull);
			this.kNullPanel.Controls.Add(this.kryptonLabel1);
			this.kNullPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.kNullPanel.Location = new System.Drawing.Point(10, 159);
			this.kNullPanel.Name = "kNullPanel";
			this.kNullPanel.Size = new System.Drawing.Size(289, 29);
			this.kNullPanel.TabIndex = 6;
			// 
			// kNull
			// 
			this.kNull.Location = new System.Drawing.Point(120, 4);
			this.kNull.Name = "kNull";
			this.kNull.Size = new System.Drawing.Size(164, 21);
			this.kNull.TabIndex = 2;
			this.kNull.Text = "(empty string)";
			// 
			// kryptonLabel1
			// 
			this.kryptonLabel1.Location = new System.Drawing.Point(4, 6);
			this.kryptonLabel1.Name = "kryptonLabel1";
			this.kryptonLabel1.Size = new System.Drawing.Size(87, 20);
			this.kryptonLabel1.TabIndex = 1;
			this.kryptonLabel1.Values.Text = "Null Represent.";
			// 
			// kKeyPanel
			// 
			this.kKeyPanel.Controls.Add(this.kIncludeKeys);
			this.kKeyPanel.Controls.Add(this.kKeysLabel);
			this.kKeyPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.kKeyPanel.Location = new System.Drawing.Point(10, 130);
			this.kKeyPanel.Name = "kKeyPanel";
			this.kKeyPanel.Size = new System.Drawing.Size(289, 29);
			this.kKeyPanel.TabIndex = 5;
			// 
			// kIncludeKeys
			// 
			this.kIncludeKeys.Location = new System.Drawing.Point(121, 3);
			this.kIncludeKeys.Name = "kIncludeKeys";
			this.kIncludeKeys.Size = new System.Drawing.Size(24, 24);
			this.kIncludeKeys.TabIndex = 3;
			this.kIncludeKeys.Values.Text = "";
			// 
			// kKeysLabel
			// 
			this.kKeysLabel.Location = new System.Drawing.Point(4, 6);
			this.kKeysLabel.Name = "kKeysLabel";
			this.kKeysLabel.Size = new System.Drawing.Size(107, 20);
			this.kKeysLabel.TabIndex = 1;
			this.kKeysLabel.Values.Text = "First Row Keys?";
			// 
			// kEscapePanel
			// 
			this.kEscapePanel.Controls.Add(this.kEscape);
			this.kEscapePanel.Controls.Add(this.kEscapeLabel);
			this.kEscapePanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.kEscapePanel.Location = new System.Drawing.Point(10, 101);
			this.kEscapePanel.Name = "kEscapePanel";
			this.kEscapePanel.Size = new System.Drawing.Size(289, 29);
			this.kEscapePanel.TabIndex = 4;
			// 
			// kEscape
			// 
			this.kEscape.Location = new System.Drawing.Point(121, 4);
			this.kEscape.Name = "kEscape";
			this.kEscape.Size = new System.Drawing.Size(24, 21);
			this.kEscape.TabIndex = 2;
			this.kEscape.Text = "\\";
			// 
			// kEscapeLabel
			// 
			this.kEscapeLabel.Location = new System.Drawing.Point(4, 6);
			this.kEscapeLabel.Name = "kEscapeLabel";
			this.kEscapeLabel.Size = new System.Drawing.Size(112, 20);
			this.kEscapeLabel.TabIndex = 1;
			this.kEscapeLabel.Values.Text = "Escape Character";
			// 
			// kFieldSepPanel
			// 
			this.kFieldSepPanel.Controls.Add(this.kFieldSep);
			this.kFieldSepPanel.Controls.Add(this.kFieldsLabel);
			this.kFieldSepPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.kFieldSepPanel.Location = new System.Drawing.Point(10, 72);
			this.kFieldSepPanel.Name = "kFieldSepPanel";
			this.kFieldSepPanel.Size = new System.Drawing.Size(289, 29);
			this.kFieldSepPanel.TabIndex = 3;
			// 
			// kFieldSep
			// 
			this.kFieldSep.Location = new System.Drawing.Point(121, 4);
			this.kFieldSep.Name = "kFieldSep";
			this.kFieldSep.Size = new System.Drawing.Size(28, 21);
			this.kFieldSep.TabIndex = 2;
			this.kFieldSep.Text = ",";
			// 
			// kFieldsLabel
			// 
			this.kFieldsLabel.Location = new System.Drawing.Point(4, 6);
			this.kFieldsLabel.Name = "kFieldsLabel";
			this.kFieldsLabel.Size = new System.Drawing.Size(90, 20);
			this.kFieldsLabel.TabIndex = 1;
			this.kFieldsLabel.Values.Text = "Fields Separator";
			// 
			// kFieldEnclPanel
			// 
			this.kFieldEnclPanel.Controls.Add(this.kFieldEncl);
			this.kFieldEnclPanel.Controls.Add(this.kEncloseLabel);
			this.kFieldEnclPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.kFieldEnclPanel.Location = new System.Drawing.Point(10, 43);
			this.kFieldEnclPanel.Name = "kFieldEnclPanel";
			this.kFieldEnclPanel.Size = new System.Drawing.Size(289, 29);
			this.kFieldEnclPanel.TabIndex = 2;
			// 
			// kFieldEncl
			// 
			this.kFieldEncl.Location = new System.Drawing.Point(121, 4);
			this.kFieldEncl.Name = "kFieldEncl";
			this.kFieldEncl.Size = new System.Drawing.Size(28, 21);
			this.kFieldEncl.TabIndex = 1;
			this.kFieldEncl.Text = "\"";
			// 
			// kEncloseLabel
			// 
			this.kEncloseLabel.Location = new System.Drawing.Point(4, 6);
			this.kEncloseLabel.Name = "kEncloseLabel";
			this.kEncloseLabel.Size = new System.Drawing.Size(91, 20);
			this.kEncloseLabel.TabIndex = 0;
			this.kEncloseLabel.Values.Text = "Field Enclosure";
			// 
			// kLineFeedPanel
			// 
			this.kLineFeedPanel.Controls.Add(this.kLineFeed);
			this.kLineFeedPanel.Controls.Add(this.kLinesLabel);
			this.kLineFeedPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.kLineFeedPanel.Location = new System.Drawing.Point(10, 14);
			this.kLineFeedPanel.Name = "kLineFeedPanel";
			this.kLineFeedPanel.Size = new System.Drawing.Size(289, 29);
			this.kLineFeedPanel.TabIndex = 1;
			// 
			// kLineFeed
			// 
			this.kLineFeed.Location = new System.Drawing.Point(121, 4);
			this.kLineFeed.Name = "kLineFeed";
			this.kLineFeed.Size = new System.Drawing.Size(95, 21);
			this.kLineFeed.TabIndex = 1;
			this.kLineFeed.Text = "\\r\\n";
			// 
			// kLinesLabel
			// 
			this.kLinesLabel.Location = new System.Drawing.Point(4, 6);
			this.kLinesLabel.Name = "kLinesLabel";
			this.kLinesLabel.Size = new System.Drawing.Size(106, 20);
			this.kLinesLabel.TabIndex = 0;
			this.kLinesLabel.Values.Text = "Lines Terminated";
			// 
			// kryptonTextBox1
			// 
			this.kryptonTextBox1.Location = new System.Drawing.Point(0, 0);
			this.kryptonTextBox1.Name = "kryptonTextBox1";
			this.kryptonTextBox1.Size = new System.Drawing.Size(100, 20);
			this.kryptonTextBox1.TabIndex = 0;
			this.kryptonTextBox1.Text = ",";
			// 
			// kDates
			// 
			this.kDates.Controls.Add(this.kLocal);
			this.kDates.Controls.Add(this.kUtc);
			this.kDates.Controls.Add(this.kryptonLabel3);
			this.kDates.Dock = System.Windows.Forms.DockStyle.Top;
			this.kDates.Location = new System.Drawing.Point(10, 217);
			this.kDates.Name = "kDates";
			this.kDates.Size = new System.Drawing.Size(289, 29);
			this.kDates.TabIndex = 8;
			// 
			// kryptonLabel3
			// 
			this.kryptonLabel3.Location = new System.Drawing.Point(4, 6);
			this.kryptonLabel3.Name = "kryptonLabel3";
			this.kryptonLabel3.Size = new System.Drawing.Size(41, 20);
			this.kryptonLabel3.TabIndex = 1;
			this.kryptonLabel3.Values.Text = "Dates";
			// 
			// kUtc
			// 
			this.kUtc.Location = new System.Drawing.Point(51, 4);
			this.kUtc.Name = "kUtc";
			this.kUtc.Size = new System.Drawing.Size(36, 20);
			this.kUtc.TabIndex = 2;
			this.kUtc.Values.Text = "Utc";
			this.kUtc.CheckedChanged += new System.EventHandler(this.kUtc_CheckedChanged);
			// 
			// kLocal
			// 
			this.kLocal.Location = new System.Drawing.Point(93, 3);
			this.kLocal.Name = "kLocal";
			this.kLocal.Size = new System.Drawing.Size(42, 20);
			this.kLocal.TabIndex = 3;
			this.kLocal.Values.Text = "Local";
			this.kLocal.CheckedChanged += new System.EventHandler(this.kUtc_CheckedChanged);
			// 
			// ComExport
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.kBack);
			this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "ComExport";
			this.Size = new System.Drawing.Size(333, 327);
			((System.ComponentModel.ISupportInitialize)(this.kBack)).EndInit();
			this.kBack.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.kFormat)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.kGroupTitle.Panel)).EndInit();
			this.kGroupTitle.Panel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.kGroupTitle)).EndInit();
			this.kGroupTitle.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.kMissingPanel)).EndInit();
			this.kMissingPanel.ResumeLayout(false);
			this.kMissingPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kNullPanel)).EndInit();
			this.kNullPanel.ResumeLayout(false);
			this.kNullPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kKeyPanel)).EndInit();
			this.kKeyPanel.ResumeLayout(false);
			this.kKeyPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kEscapePanel)).EndInit();
			this.kEscapePanel.ResumeLayout(false);
			this.kEscapePanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kFieldSepPanel)).EndInit();
			this.kFieldSepPanel.ResumeLayout(false);
			this.kFieldSepPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kFieldEnclPanel)).EndInit();
			this.kFieldEnclPanel.ResumeLayout(false);
			this.kFieldEnclPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kLineFeedPanel)).EndInit();
			this.kLineFeedPanel.ResumeLayout(false);
			this.kLineFeedPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kDates)).EndInit();
			this.kDates.ResumeLayout(false);
			this.kDates.PerformLayout();
			this.ResumeLayout(false);

		}
		/// <summary>
		/// Each item's Value is a preset MExport that GetExportObject changes, so edits are seen by
		/// every ComExport instance.
		/// </summary>
		private static object[] _items = null;
		/// <summary>
		/// Starts at 0, so the first control ever created opens on "Standard CSV".
		/// </summary>
		private static int _selectedIndex;
		static ComExport() {
			// Only the first entry passes arguments to MExportCSV; the other entries use
			// parameterless constructors.
			_items = new object[] { new MKeyValue("Standard CSV",new MExportCSV (",","\"")), new
				MKeyValue("Command Query",new MExportCSV ()), new MKeyValue("Excel",new MExportExcel
					()), new MKeyValue("Json",new MExportJson ()) };
		}
		
		/// <summary>
		/// Needs a selected item whose Value is an MExport; otherwise a cast yields null and the
		/// next line throws NullReferenceException.
		/// </summary>
		public MExport GetExportObject() {
			MExport ex = ((kFormat.SelectedItem as MKeyValue).Value as MExport);
			// Storing the raw field text in the shared preset means reselecting this format later
			// shows these same values.
			ex.NewLine = kLineFeed.Text;
			ex.FieldEncl = kFieldEncl.Text;
			ex.FieldSep = kFieldSep.Text;
			ex.EscapeChar = kEscape.Text;
			ex.ColumnNames = kIncludeKeys.Checked;
			ex.NullRep = kNull.Text;
			ex.MissingRep = kMissing.Text;
			ex.UtcDates = kUtc.Checked;
			
			// The preset's type needs a public parameterless constructor. The caller gets a fresh
			// object, and FileExtn is copied from the preset because no field edits it.
			MExport el = ex.GetType().GetConstructor(new Type[]{}).Invoke(null) as MExport;
			el.NewLine = MUtil.UnEscape1(ex.NewLine);
			el.FieldEncl = MUtil.UnEscape1(ex.FieldEncl);
			el.FieldSep = MUtil.UnEscape1(ex.FieldSep);
			el.EscapeChar = MUtil.UnEscape1(ex.EscapeChar);
			el.ColumnNames = ex.ColumnNames;
			el.NullRep = MUtil.UnEscape1(ex.NullRep);
			el.MissingRep = MUtil.UnEscape1(ex.MissingRep);
			el.FileExtn = ex.FileExtn;
			el.UtcDates = ex.UtcDates;
			return el;
		}
		
		/// <summary>
		/// Both radio buttons follow UtcDates, so exactly one of them is checked after a format
		/// change.
		/// </summary>
		void kFormat_SelectedIndexChanged(object sender, EventArgs e)
		{
			MExport ex = ((kFormat.SelectedItem as MKeyValue).Value as MExport);
			kLineFeed.Text = ex.NewLine;
			kFieldEncl.Text = ex.FieldEncl;
			kFieldSep.Text = ex.FieldSep;
			kEscape.Text = ex.EscapeChar;
			kIncludeKeys.Checked = ex.ColumnNames;
			kNull.Text = ex.NullRep;
			kMissing.Text = ex.MissingRep;
			kUtc.Checked = ex.UtcDates;
			kLocal.Checked = (ex.UtcDates == false);			
			// Stored statically so the next ComExport instance opens on this format.
			_selectedIndex = kFormat.SelectedIndex;
		}
		/// <summary>
		/// Both radio buttons use this handler; GetExportObject reads kUtc.Checked directly.
		/// </summary>
		void kUtc_CheckedChanged(object sender, EventArgs e)
		{
		}
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kBack;
		private ComponentFactory.Krypton.Toolkit.KryptonGroupBox kGroupTitle;
		private ComponentFactory.Krypton.Toolkit.KryptonComboBox kFormat;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kLineFeedPanel;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kFieldEnclPanel;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox kFieldEncl;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kEncloseLabel;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox kLineFeed;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kLinesLabel;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kFieldSepPanel;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox kFieldSep;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kFieldsLabel;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox kryptonTextBox1;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kKeyPanel;
		private ComponentFactory.Krypton.Toolkit.KryptonCheckBox kIncludeKeys;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kKeysLabel;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kEscapePanel;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox kEscape;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kEscapeLabel;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kMissingPanel;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox kMissing;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kNullPanel;
		private ComponentFactory.Krypton.Toolkit.KryptonTextBox kNull;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kDates;
		private ComponentFactory.Krypton.Toolkit.KryptonRadioButton kLocal;
		private ComponentFactory.Krypton.Toolkit.KryptonRadioButton kUtc;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
	}
}
