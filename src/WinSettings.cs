/*
 * A preferences dialog that edits the application's user settings in place, then either saves them
 * or discards them. The designer lays out each settings page as a tab page. BuildGui lifts each
 * page's first control into _panels and removes the tab control, and group_SelectedIndexChanged
 * then shows one page at a time inside kMain. BuildGui also loads every control from
 * Properties.Settings.Default, and each control's handler writes its value straight back into that
 * object as the user edits. kSave_Click saves and applies those values, while closing the dialog
 * by any route reloads the settings, so edits made without Save are dropped.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace RenmeTo
{
	public class WinSettings : KryptonForm
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Its item strings must equal the Text of a tab page, because group_SelectedIndexChanged
		/// uses them as keys into _panels.
		/// </summary>
		private ListBox group;
		/// <summary>
		/// Holds the pages only at design time; BuildGui detaches it after taking their panels.
		/// </summary>
		private TabControl tabs;
		private TabPage Gui;
		private TabPage Views;
		private KryptonPanel kryptonPanel1;
		private KryptonComboBox kSkin;
		private KryptonLabel kryptonLabel1;
		private KryptonPanel kBackground;
		private Panel panel1;
		private Label label1;
		private Panel panel2;
		private KryptonGroupBox kMain;
		private KryptonPanel kryptonPanel2;
		private KryptonButton kSave;
		private KryptonButton kCancel;
		private TabPage Data_Visualization;
		private KryptonPanel kryptonPanel3;
		private KryptonLabel kryptonLabel2;
		private Panel vizColor1;
		private KryptonCheckBox kRecycleWin;
		private KryptonGroupBox kryptonGroupBox1;
		private KryptonRadioButton kUTC;
		private KryptonRadioButton kLocal;
		private KryptonComboBox kTableColumnSize;
		private KryptonLabel kryptonLabel3;
		private TabPage GridFS;
		private KryptonPanel kryptonPanel4;
		private KryptonComboBox kFileSize;
		private KryptonLabel kLabelChunkSize;
		private KryptonLabel kLabelFileSize;
		private KryptonComboBox kChunkSize;
		private KryptonCheckBox kFindInitDisabled;
		private KryptonGroupBox kryptonGroupBox2;
		private KryptonTextBox kGridAdditionalKeys;
		private KryptonWrapLabel kryptonWrapLabel1;
		private KryptonCheckBox kExposeGridColl;
		private KryptonCheckBox kBin2Guid;
		private KryptonComboBox kDefView;
		private KryptonLabel kryptonLabel4;
		private KryptonCheckBox kAutoExplain;
		private TabPage Startup;
		private KryptonPanel kryptonPanel6;
		private KryptonWrapLabel kShowConnections;
		private KryptonCheckBox kchkShowConnections;
		private KryptonWrapLabel kConnExpand;
		private KryptonCheckBox kchkConnExpand;

		public WinSettings()
		{
			// _panels must exist before BuildGui fills it, and BuildGui needs the controls
			// InitializeComponent creates, so these three steps must run in this order.
			_panels = new System.Collections.Generic.Dictionary<string, Control>();
			components = null;
			InitializeComponent();
			BuildGui();
		}

		/// <summary>
		/// Maps a tab page's Text to the panel docked inside it, for example "GridFS" to
		/// kryptonPanel4.
		/// </summary>
		private System.Collections.Generic.Dictionary<string, Control> _panels;
		/// <summary>
		/// The setting stores the combo's SelectedIndex, not the enum value, so array order is what
		/// gets saved: choosing Fill stores 1, even though DataGridViewAutoSizeColumnMode.Fill is
		/// 16. Reordering these entries changes what existing saved indexes mean.
		/// </summary>
		public static MKeyValue[] _tableViewColumnSizings = {
			new MKeyValue("None",(int)DataGridViewAutoSizeColumnMode.None,DataGridViewAutoSizeColumnMode.None),
			new MKeyValue("Fill",(int)DataGridViewAutoSizeColumnMode.Fill,DataGridViewAutoSizeColumnMode.Fill),
			new MKeyValue("AllCells",(int)DataGridViewAutoSizeColumnMode.AllCells,DataGridViewAutoSizeColumnMode.AllCells),
			new MKeyValue("DisplayedCells",(int)DataGridViewAutoSizeColumnMode.DisplayedCells,DataGridViewAutoSizeColumnMode.DisplayedCells),
			new MKeyValue("ColumnHeader",(int)DataGridViewAutoSizeColumnMode.ColumnHeader,DataGridViewAutoSizeColumnMode.ColumnHeader),
			new MKeyValue("AllDisplayedCells",(int)DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader,DataGridViewAutoSizeColumnMode.DisplayedCellsExceptHeader)
		};

		void BuildGui()
		{
			foreach(TabPage tp in tabs.TabPages)
			{
				// Each page holds one docked panel, so Controls[0] is the whole page; adding it to
				// kMain later moves it out of its tab page.
				_panels[tp.Text] = tp.Controls[0];
			}
			// With the TabControl removed, kMain.Panel shows only the panel chosen in group.
			tabs.Parent.Controls.Remove(tabs);
			// Raises group_SelectedIndexChanged, which shows the GUI page first.
			group.SelectedIndex = 0;
			// Assigning control values here raises their change handlers, which write the same
			// values back into the settings; a stored index must lie between -1 and the last item
			// index.
			kSkin.SelectedIndex = Properties.Settings.Default.App_Skin;
			kDefView.SelectedIndex = Properties.Settings.Default.Views_Default;
			kTableColumnSize.Items.AddRange(_tableViewColumnSizings);
			// The items must be added before the stored index is applied.
			kTableColumnSize.SelectedIndex = Properties.Settings.Default.TableView_ColumnSizing;
			kLocal.Checked = Properties.Settings.Default.Views_UseLocalTimeZone;
			// Exactly one radio button stays checked; kRadioDate_CheckedChanged reads only kLocal,
			// so an event from either button records the same flag.
			kUTC.Checked = kLocal.Checked == false;
			kRecycleWin.Checked = Properties.Settings.Default.App_MDI_RecycleWindows;
			// The box shows the inverse of the stored flag, and kFindInitDisabled_CheckedChanged
			// inverts it back.
			kFindInitDisabled.Checked = Properties.Settings.Default.FindView_DoIntialFind == false;
			kAutoExplain.Checked=Properties.Settings.Default.FindView_AutoExplain;
			kBin2Guid.Checked= Properties.Settings.Default.Views_Binary2Guid;
			vizColor1.BackColor=Properties.Settings.Default.Viz_Color1;

			// Both combos share these two items; choosing 64-bit stores true and 32-bit stores
			// false.
			MKeyValue[] type = new MKeyValue[] { new MKeyValue("32-bit", false), new MKeyValue("64-bit", true) };
			kFileSize.Items.AddRange(type);
			kChunkSize.Items.AddRange(type);
			kFileSize.SelectedItem=MKeyValue.FindByValue(Properties.Settings.Default.GridFS_FileSizeLong,type);
			kChunkSize.SelectedItem=MKeyValue.FindByValue(Properties.Settings.Default.GridFS_ChunkSizeLong,type);
			kGridAdditionalKeys.Text=Properties.Settings.Default.GridFS_AdditionalKeys;
			kExposeGridColl.Checked=Properties.Settings.Default.GridFS_ExposeCollections;


			kchkShowConnections.Checked=Properties.Settings.Default.Startup_ShowConnections;
			// kchkConnExpand is wired to Click rather than CheckedChanged, so this assignment
			// writes nothing back, and the setting changes only on a user click.
			kchkConnExpand.Checked=Properties.Settings.Default.DBXplore_AutoExpandConn;
		}

		private void kSkin_SelectedIndexChanged(object sender, EventArgs e)
		{
			Properties.Settings.Default.App_Skin = kSkin.SelectedIndex;
		}

		private void kDefView_SelectedIndexChanged(object sender, EventArgs e)
		{
			Properties.Settings.Default.Views_Default = kDefView.SelectedIndex;
		}

		private void kRadioDate_CheckedChanged(object sender, EventArgs e)
		{
			Properties.Settings.Default.Views_UseLocalTimeZone = kLocal.Checked;
		}

		private void kTableColumnSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			Properties.Settings.Default.TableView_ColumnSizing =
				kTableColumnSize.SelectedIndex;
		}

		private void kRecycleWin_CheckedChanged(object sender, EventArgs e)
		{
			Properties.Settings.Default.App_MDI_RecycleWindows = kRecycleWin.Checked;
		}

		private void kFindInitDisabled_CheckedChanged(object sender, EventArgs e)
		{
			Properties.Settings.Default.FindView_DoIntialFind =
				kFindInitDisabled.Checked ? false : true;
		}

		private void kAutoExplain_CheckedChanged(object sender, EventArgs e)
		{
			Properties.Settings.Default.FindView_AutoExplain = kAutoExplain.Checked;
		}

		private void kBin2Guid_CheckedChanged(object sender, EventArgs e)
		{
			Properties.Settings.Default.Views_Binary2Guid = kBin2Guid.Checked;
		}

		private void kchkShowConnections_CheckedChanged(object sender, EventArgs e)
		{
			Properties.Settings.Default.Startup_ShowConnections = kchkShowConnections.Checked;
		}

		private void kchkConnExpand_Click(object sender, EventArgs e)
		{
			Properties.Settings.Default.DBXplore_AutoExpandConn = kchkConnExpand.Checked;
		}

		private void kFileSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			// SelectedItem is one of the MKeyValue items added in BuildGui, and its Value holds a
			// bool.
			Properties.Settings.Default.GridFS_FileSizeLong = (bool)((MKeyValue)kFileSize.SelectedItem).Value;
		}

		private void kChunkSize_SelectedIndexChanged(object sender, EventArgs e)
		{
			Properties.Settings.Default.GridFS_ChunkSizeLong=(bool)((MKeyValue)kChunkSize.SelectedItem).Value;
		}

		private void kGridAdditionalKeys_Leave(object sender, EventArgs e)
		{
			// The text is recorded only when focus leaves the box, and it is stored exactly as
			// typed.
			Properties.Settings.Default.GridFS_AdditionalKeys=kGridAdditionalKeys.Text;
		}

		private void kExposeGridColl_CheckedChanged(object sender, EventArgs e)
		{
			Properties.Settings.Default.GridFS_ExposeCollections=kExposeGridColl.Checked;
		}

		private void vizColor1_Click(object sender, EventArgs e)
		{
			ColorDialog dlg = new ColorDialog();
			if (dlg.ShowDialog(this) == DialogResult.OK)
				Properties.Settings.Default.Viz_Color1 = vizColor1.BackColor = dlg.Color;
			dlg.Dispose();
		}

		private void group_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The key is the list item's text; a value that matches no tab page's Text raises
			// KeyNotFoundException.
			string key = group.SelectedItem.ToString();
			// Clearing first keeps a single page in kMain; the removed panel stays in _panels so
			// it can be shown again.
			kMain.Panel.Controls.Clear();
			kMain.Panel.Controls.Add(_panels[key]);
		}

		private void kSave_Click(object sender, EventArgs e)
		{
			// Persists the in-memory values, then applies them through a new Program instance
			// before closing.
			Properties.Settings.Default.Save();
			new Program().UseSettings();
			// Close raises FormClosing, whose Reload reads back the values just saved.
			this.Close();
		}

		private void WinSettings_FormClosing(object sender, FormClosingEventArgs e)
		{
			// Every close, including Cancel or the window's close button, reloads the stored
			// settings and discards edits the handlers made but Save never persisted.
			Properties.Settings.Default.Reload();
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The constructor sets components to null and InitializeComponent never assigns it, so
			// only the base disposal runs here.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinSettings));
		    this.group = new System.Windows.Forms.ListBox();
		    this.tabs = new System.Windows.Forms.TabControl();
		    this.Gui = new System.Windows.Forms.TabPage();
		    this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
		    this.kSkin = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
		    this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
		    this.Views = new System.Windows.Forms.TabPage();
		    this.kryptonPanel2 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
		    this.kAutoExplain = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
		    this.kDefView = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
		    this.kryptonLabel4 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
		    this.kBin2Guid = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
		    this.kFindInitDisabled = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
		    this.kTableColumnSize = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
		    this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
		    this.kryptonGroupBox1 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
		    this.kUTC = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
		    this.kLocal = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
		    this.kRecycleWin = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
		    this.Data_Visualization = new System.Windows.Forms.TabPage();
		    this.kryptonPanel3 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
		    this.vizColor1 = new System.Windows.Forms.Panel();
		    this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
		    this.GridFS = new System.Windows.Forms.TabPage();
		    this.kryptonPanel4 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
		    this.kExposeGridColl = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
		    this.kryptonGroupBox2 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
		    this.kGridAdditionalKeys = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
		    this.kryptonWrapLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
		    this.kChunkSize = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
		    this.kFileSize = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
		    this.kLabelChunkSize = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
		    this.kLabelFileSize = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
		    this.Startup = new System.Windows.Forms.TabPage();
		    this.kryptonPanel6 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
		    this.kConnExpand = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
		    this.kchkConnExpand = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
		    this.kShowConnections = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
		    this.kchkShowConnections = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
		    this.kBackground = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
		    this.kCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
		    this.kSave = new ComponentFactory.Krypton.Toolkit.KryptonButton();
		    this.kMain = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
		    this.panel1 = new System.Windows.Forms.Panel();
		    this.label1 = new System.Windows.Forms.Label();
		    this.panel2 = new System.Windows.Forms.Panel();
		    this.tabs.SuspendLayout();
		    this.Gui.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
		    this.kryptonPanel1.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kSkin)).BeginInit();
		    this.Views.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).BeginInit();
		    this.kryptonPanel2.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kDefView)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.kTableColumnSize)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1.Panel)).BeginInit();
		    this.kryptonGroupBox1.Panel.SuspendLayout();
		    this.kryptonGroupBox1.SuspendLayout();
		    this.Data_Visualization.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel3)).BeginInit();
		    this.kryptonPanel3.SuspendLayout();
		    this.GridFS.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel4)).BeginInit();
		    this.kryptonPanel4.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox2)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox2.Panel)).BeginInit();
		    this.kryptonGroupBox2.Panel.SuspendLayout();
		    this.kryptonGroupBox2.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kChunkSize)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.kFileSize)).BeginInit();
		    this.Startup.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel6)).BeginInit();
		    this.kryptonPanel6.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kBackground)).BeginInit();
		    this.kBackground.SuspendLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kMain)).BeginInit();
		    ((System.ComponentModel.ISupportInitialize)(this.kMain.Panel)).BeginInit();
		    this.kMain.Panel.SuspendLayout();
		    this.kMain.SuspendLayout();
		    this.panel1.SuspendLayout();
		    this.SuspendLayout();
		    // 
		    // group
		    // 
		    this.group.Anchor = ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Top));
		    this.group.Font = new System.Drawing.Font("Calibri", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.group.FormattingEnabled = true;
		    this.group.ItemHeight = 17;
		    this.group.Items.AddRange(new object[] {
		            "GUI",
		            "Startup",
		            "Views",
		            "GridFS",
		            "Data_Visualization"});
		    this.group.Location = new System.Drawing.Point(12, 48);
		    this.group.Name = "group";
		    this.group.Size = new System.Drawing.Size(120, 344);
		    this.group.TabIndex = 2;
		    this.group.SelectedIndexChanged += new System.EventHandler(this.group_SelectedIndexChanged);
		    // 
		    // tabs
		    // 
		    this.tabs.Controls.Add(this.Gui);
		    this.tabs.Controls.Add(this.Views);
		    this.tabs.Controls.Add(this.Data_Visualization);
		    this.tabs.Controls.Add(this.GridFS);
		    this.tabs.Controls.Add(this.Startup);
		    this.tabs.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.tabs.Location = new System.Drawing.Point(3, 26);
		    this.tabs.Name = "tabs";
		    this.tabs.SelectedIndex = 4;
		    this.tabs.Size = new System.Drawing.Size(738, 387);
		    this.tabs.TabIndex = 6;
		    // 
		    // Gui
		    // 
		    this.Gui.Controls.Add(this.kryptonPanel1);
		    this.Gui.Location = new System.Drawing.Point(4, 22);
		    this.Gui.Name = "GUI";
		    this.Gui.Padding = new System.Windows.Forms.Padding(3);
		    this.Gui.Size = new System.Drawing.Size(730, 361);
		    this.Gui.TabIndex = 0;
		    this.Gui.Text = "GUI";
		    this.Gui.UseVisualStyleBackColor = true;
		    // 
		    // kryptonPanel1
		    // 
		    this.kryptonPanel1.Controls.Add(this.kSkin);
		    this.kryptonPanel1.Controls.Add(this.kryptonLabel1);
		    this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.kryptonPanel1.Location = new System.Drawing.Point(3, 3);
		    this.kryptonPanel1.Name = "kryptonPanel1";
		    this.kryptonPanel1.Size = new System.Drawing.Size(724, 355);
		    this.kryptonPanel1.TabIndex = 1;
		    // 
		    // kSkin
		    // 
		    this.kSkin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.kSkin.DropDownWidth = 200;
		    this.kSkin.Items.AddRange(new object[] {
		            "Silver",
		            "Office 2010 - Blue",
		            "Office 2010 - Black",
		            "Office 2010 -  Silver"});
		    this.kSkin.Location = new System.Drawing.Point(31, 36);
		    this.kSkin.Name = "kSkin";
		    this.kSkin.Size = new System.Drawing.Size(260, 24);
		    this.kSkin.TabIndex = 1;
		    this.kSkin.SelectedIndexChanged += new System.EventHandler(this.kSkin_SelectedIndexChanged);
		    // 
		    // kryptonLabel1
		    // 
		    this.kryptonLabel1.Location = new System.Drawing.Point(13, 12);
		    this.kryptonLabel1.Name = "kryptonLabel1";
		    this.kryptonLabel1.Size = new System.Drawing.Size(37, 20);
		    this.kryptonLabel1.TabIndex = 0;
		    this.kryptonLabel1.Values.Text = "Skin:";
		    // 
		    // Views
		    // 
		    this.Views.Controls.Add(this.kryptonPanel2);
		    this.Views.Location = new System.Drawing.Point(4, 22);
		    this.Views.Name = "Views";
		    this.Views.Padding = new System.Windows.Forms.Padding(3);
		    this.Views.Size = new System.Drawing.Size(730, 361);
		    this.Views.TabIndex = 1;
		    this.Views.Text = "Views";
		    this.Views.UseVisualStyleBackColor = true;
		    // 
		    // kryptonPanel2
		    // 
		    this.kryptonPanel2.Controls.Add(this.kAutoExplain);
		    this.kryptonPanel2.Controls.Add(this.kDefView);
		    this.kryptonPanel2.Controls.Add(this.kryptonLabel4);
		    this.kryptonPanel2.Controls.Add(this.kBin2Guid);
		    this.kryptonPanel2.Controls.Add(this.kFindInitDisabled);
		    this.kryptonPanel2.Controls.Add(this.kTableColumnSize);
		    this.kryptonPanel2.Controls.Add(this.kryptonLabel3);
		    this.kryptonPanel2.Controls.Add(this.kryptonGroupBox1);
		    this.kryptonPanel2.Controls.Add(this.kRecycleWin);
		    this.kryptonPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.kryptonPanel2.Location = new System.Drawing.Point(3, 3);
		    this.kryptonPanel2.Name = "kryptonPanel2";
		    this.kryptonPanel2.Size = new System.Drawing.Size(724, 355);
		    this.kryptonPanel2.TabIndex = 2;
		    // 
		    // kAutoExplain
		    // 
		    this.kAutoExplain.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
		    this.kAutoExplain.Location = new System.Drawing.Point(19, 184);
		    this.kAutoExplain.Name = "kAutoExplain";
		    this.kAutoExplain.Size = new System.Drawing.Size(103, 16);
		    this.kAutoExplain.TabIndex = 18;
		    this.kAutoExplain.Text = "Auto explain";
		    this.kAutoExplain.Values.Text = "Auto explain";
		    this.kAutoExplain.CheckedChanged += new System.EventHandler(this.kAutoExplain_CheckedChanged);
		    // 
		    // kDefView
		    // 
		    this.kDefView.Anchor = ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
		    this.kDefView.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.kDefView.DropDownWidth = 200;
		    this.kDefView.Items.AddRange(new object[] {
		            "None",
		            "Grid",
		            "Tree"});
		    this.kDefView.Location = new System.Drawing.Point(134, 140);
		    this.kDefView.Name = "kDefView";
		    this.kDefView.Size = new System.Drawing.Size(424, 24);
		    this.kDefView.TabIndex = 16;
		    this.kDefView.SelectedIndexChanged += new System.EventHandler(this.kDefView_SelectedIndexChanged);
		    // 
		    // kryptonLabel4
		    // 
		    this.kryptonLabel4.Location = new System.Drawing.Point(17, 141);
		    this.kryptonLabel4.Name = "kryptonLabel4";
		    this.kryptonLabel4.Size = new System.Drawing.Size(99, 20);
		    this.kryptonLabel4.TabIndex = 15;
		    this.kryptonLabel4.Values.Text = "Default View:";
		    // 
		    // kBin2Guid
		    // 
		    this.kBin2Guid.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
		    this.kBin2Guid.Location = new System.Drawing.Point(19, 162);
		    this.kBin2Guid.Name = "kBin2Guid";
		    this.kBin2Guid.Size = new System.Drawing.Size(215, 16);
		    this.kBin2Guid.TabIndex = 14;
		    this.kBin2Guid.Text = "Automatically Convert to Guid";
		    this.kBin2Guid.Values.Text = "Automatically Convert to Guid";
		    this.kBin2Guid.CheckedChanged += new System.EventHandler(this.kBin2Guid_CheckedChanged);
		    // 
		    // kFindInitDisabled
		    // 
		    this.kFindInitDisabled.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
		    this.kFindInitDisabled.Location = new System.Drawing.Point(19, 118);
		    this.kFindInitDisabled.Name = "kFindInitDisabled";
		    this.kFindInitDisabled.Size = new System.Drawing.Size(175, 16);
		    this.kFindInitDisabled.TabIndex = 12;
		    this.kFindInitDisabled.Text = "Disable initial Find on Open";
		    this.kFindInitDisabled.Values.Text = "Disable initial Find on Open";
		    this.kFindInitDisabled.CheckedChanged += new System.EventHandler(this.kFindInitDisabled_CheckedChanged);
		    // 
		    // kTableColumnSize
		    // 
		    this.kTableColumnSize.Anchor = ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
		    this.kTableColumnSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.kTableColumnSize.DropDownWidth = 200;
		    this.kTableColumnSize.Location = new System.Drawing.Point(134, 88);
		    this.kTableColumnSize.Name = "kTableColumnSize";
		    this.kTableColumnSize.Size = new System.Drawing.Size(424, 24);
		    this.kTableColumnSize.TabIndex = 10;
		    this.kTableColumnSize.SelectedIndexChanged += new System.EventHandler(this.kTableColumnSize_SelectedIndexChanged);
		    // 
		    // kryptonLabel3
		    // 
		    this.kryptonLabel3.Location = new System.Drawing.Point(17, 89);
		    this.kryptonLabel3.Name = "kryptonLabel3";
		    this.kryptonLabel3.Size = new System.Drawing.Size(105, 20);
		    this.kryptonLabel3.TabIndex = 9;
		    this.kryptonLabel3.Values.Text = "Table Col Size:";
		    // 
		    // kryptonGroupBox1
		    // 
		    this.kryptonGroupBox1.Anchor = System.Windows.Forms.AnchorStyles.Left;
		    this.kryptonGroupBox1.Location = new System.Drawing.Point(22, 12);
		    this.kryptonGroupBox1.Name = "kryptonGroupBox1";
		    // 
		    // kryptonGroupBox1.Panel
		    // 
		    this.kryptonGroupBox1.Panel.Controls.Add(this.kUTC);
		    this.kryptonGroupBox1.Panel.Controls.Add(this.kLocal);
		    this.kryptonGroupBox1.Size = new System.Drawing.Size(210, 66);
		    this.kryptonGroupBox1.TabIndex = 8;
		    this.kryptonGroupBox1.Text = "Date Values";
		    this.kryptonGroupBox1.Values.Heading = "Date Values";
		    // 
		    // kUTC
		    // 
		    this.kUTC.Location = new System.Drawing.Point(6, 32);
		    this.kUTC.Name = "kUTC";
		    this.kUTC.Size = new System.Drawing.Size(147, 20);
		    this.kUTC.TabIndex = 4;
		    this.kUTC.Values.Text = "UTC";
		    this.kUTC.CheckedChanged += new System.EventHandler(this.kRadioDate_CheckedChanged);
		    // 
		    // kLocal
		    // 
		    this.kLocal.Location = new System.Drawing.Point(6, 6);
		    this.kLocal.Name = "kLocal";
		    this.kLocal.Size = new System.Drawing.Size(147, 20);
		    this.kLocal.TabIndex = 3;
		    this.kLocal.Values.Text = "Local Time Zone";
		    this.kLocal.CheckedChanged += new System.EventHandler(this.kRadioDate_CheckedChanged);
		    // 
		    // kRecycleWin
		    // 
		    this.kRecycleWin.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
		    this.kRecycleWin.Location = new System.Drawing.Point(19, 96);
		    this.kRecycleWin.Name = "kRecycleWin";
		    this.kRecycleWin.Size = new System.Drawing.Size(175, 16);
		    this.kRecycleWin.TabIndex = 0;
		    this.kRecycleWin.Text = "Recycle existing windows";
		    this.kRecycleWin.Values.Text = "Recycle existing windows";
		    this.kRecycleWin.CheckedChanged += new System.EventHandler(this.kRecycleWin_CheckedChanged);
		    // 
		    // Data_Visualization
		    // 
		    this.Data_Visualization.Controls.Add(this.kryptonPanel3);
		    this.Data_Visualization.Location = new System.Drawing.Point(4, 22);
		    this.Data_Visualization.Name = "Data_Visualization";
		    this.Data_Visualization.Padding = new System.Windows.Forms.Padding(3);
		    this.Data_Visualization.Size = new System.Drawing.Size(730, 361);
		    this.Data_Visualization.TabIndex = 2;
		    this.Data_Visualization.Text = "Data_Visualization";
		    this.Data_Visualization.UseVisualStyleBackColor = true;
		    // 
		    // kryptonPanel3
		    // 
		    this.kryptonPanel3.Controls.Add(this.vizColor1);
		    this.kryptonPanel3.Controls.Add(this.kryptonLabel2);
		    this.kryptonPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.kryptonPanel3.Location = new System.Drawing.Point(3, 3);
		    this.kryptonPanel3.Name = "kryptonPanel3";
		    this.kryptonPanel3.Size = new System.Drawing.Size(724, 355);
		    this.kryptonPanel3.TabIndex = 3;
		    // 
		    // vizColor1
		    // 
		    this.vizColor1.Cursor = System.Windows.Forms.Cursors.Hand;
		    this.vizColor1.Location = new System.Drawing.Point(141, 40);
		    this.vizColor1.Name = "vizColor1";
		    this.vizColor1.Size = new System.Drawing.Size(100, 71);
		    this.vizColor1.TabIndex = 1;
		    this.vizColor1.Click += new System.EventHandler(this.vizColor1_Click);
		    // 
		    // kryptonLabel2
		    // 
		    this.kryptonLabel2.Location = new System.Drawing.Point(16, 12);
		    this.kryptonLabel2.Name = "kryptonLabel2";
		    this.kryptonLabel2.Size = new System.Drawing.Size(123, 20);
		    this.kryptonLabel2.TabIndex = 0;
		    this.kryptonLabel2.Values.Text = "Trail Mark Color:";
		    // 
		    // GridFS
		    // 
		    this.GridFS.Controls.Add(this.kryptonPanel4);
		    this.GridFS.Location = new System.Drawing.Point(4, 22);
		    this.GridFS.Name = "GridFS";
		    this.GridFS.Padding = new System.Windows.Forms.Padding(3);
		    this.GridFS.Size = new System.Drawing.Size(730, 361);
		    this.GridFS.TabIndex = 3;
		    this.GridFS.Text = "GridFS";
		    this.GridFS.UseVisualStyleBackColor = true;
		    // 
		    // kryptonPanel4
		    // 
		    this.kryptonPanel4.Controls.Add(this.kExposeGridColl);
		    this.kryptonPanel4.Controls.Add(this.kryptonGroupBox2);
		    this.kryptonPanel4.Controls.Add(this.kChunkSize);
		    this.kryptonPanel4.Controls.Add(this.kFileSize);
		    this.kryptonPanel4.Controls.Add(this.kLabelChunkSize);
		    this.kryptonPanel4.Controls.Add(this.kLabelFileSize);
		    this.kryptonPanel4.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.kryptonPanel4.Location = new System.Drawing.Point(3, 3);
		    this.kryptonPanel4.Name = "kryptonPanel4";
		    this.kryptonPanel4.Size = new System.Drawing.Size(724, 355);
		    this.kryptonPanel4.TabIndex = 0;
		    // 
		    // kExposeGridColl
		    // 
		    this.kExposeGridColl.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
		    this.kExposeGridColl.Location = new System.Drawing.Point(20, 155);
		    this.kExposeGridColl.Name = "kExposeGridColl";
		    this.kExposeGridColl.Size = new System.Drawing.Size(215, 16);
		    this.kExposeGridColl.TabIndex = 5;
		    this.kExposeGridColl.Text = "Expose grid collections in tree";
		    this.kExposeGridColl.Values.Text = "Expose grid collections in tree";
		    this.kExposeGridColl.CheckedChanged += new System.EventHandler(this.kExposeGridColl_CheckedChanged);
		    // 
		    // kryptonGroupBox2
		    // 
		    this.kryptonGroupBox2.Location = new System.Drawing.Point(16, 93);
		    this.kryptonGroupBox2.Name = "kryptonGroupBox2";
		    // 
		    // kryptonGroupBox2.Panel
		    // 
		    this.kryptonGroupBox2.Panel.Controls.Add(this.kGridAdditionalKeys);
		    this.kryptonGroupBox2.Panel.Controls.Add(this.kryptonWrapLabel1);
		    this.kryptonGroupBox2.Size = new System.Drawing.Size(450, 58);
		    this.kryptonGroupBox2.TabIndex = 4;
		    this.kryptonGroupBox2.Text = "Additional grid display values";
		    this.kryptonGroupBox2.Values.Heading = "Additional grid display values";
		    // 
		    // kGridAdditionalKeys
		    // 
		    this.kGridAdditionalKeys.Location = new System.Drawing.Point(6, 2);
		    this.kGridAdditionalKeys.Name = "kGridAdditionalKeys";
		    this.kGridAdditionalKeys.Size = new System.Drawing.Size(436, 24);
		    this.kGridAdditionalKeys.TabIndex = 5;
		    this.kGridAdditionalKeys.Leave += new System.EventHandler(this.kGridAdditionalKeys_Leave);
		    // 
		    // kryptonWrapLabel1
		    // 
		    this.kryptonWrapLabel1.AutoSize = true;
		    this.kryptonWrapLabel1.Font = new System.Drawing.Font("Calibri", 8.25F);
		    this.kryptonWrapLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(95)))), ((int)(((byte)(126)))));
		    this.kryptonWrapLabel1.Location = new System.Drawing.Point(192, 35);
		    this.kryptonWrapLabel1.Name = "kryptonWrapLabel1";
		    this.kryptonWrapLabel1.Size = new System.Drawing.Size(250, 16);
		    this.kryptonWrapLabel1.Text = "no spaces, comma-separated list of keys";
		    // 
		    // kChunkSize
		    // 
		    this.kChunkSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.kChunkSize.DropDownWidth = 200;
		    this.kChunkSize.Location = new System.Drawing.Point(147, 51);
		    this.kChunkSize.Name = "kChunkSize";
		    this.kChunkSize.Size = new System.Drawing.Size(214, 24);
		    this.kChunkSize.TabIndex = 3;
		    this.kChunkSize.SelectedIndexChanged += new System.EventHandler(this.kChunkSize_SelectedIndexChanged);
		    // 
		    // kFileSize
		    // 
		    this.kFileSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		    this.kFileSize.DropDownWidth = 200;
		    this.kFileSize.Location = new System.Drawing.Point(147, 12);
		    this.kFileSize.Name = "kFileSize";
		    this.kFileSize.Size = new System.Drawing.Size(214, 24);
		    this.kFileSize.TabIndex = 2;
		    this.kFileSize.SelectedIndexChanged += new System.EventHandler(this.kFileSize_SelectedIndexChanged);
		    // 
		    // kLabelChunkSize
		    // 
		    this.kLabelChunkSize.Location = new System.Drawing.Point(17, 51);
		    this.kLabelChunkSize.Name = "kLabelChunkSize";
		    this.kLabelChunkSize.Size = new System.Drawing.Size(80, 20);
		    this.kLabelChunkSize.TabIndex = 1;
		    this.kLabelChunkSize.Values.Text = "Chunk size:";
		    // 
		    // kLabelFileSize
		    // 
		    this.kLabelFileSize.Location = new System.Drawing.Point(17, 12);
		    this.kLabelFileSize.Name = "kLabelFileSize";
		    this.kLabelFileSize.Size = new System.Drawing.Size(52, 20);
		    this.kLabelFileSize.TabIndex = 0;
		    this.kLabelFileSize.Values.Text = "File Size:";
		    // 
		    // Startup
		    // 
		    this.Startup.Controls.Add(this.kryptonPanel6);
		    this.Startup.Location = new System.Drawing.Point(4, 22);
		    this.Startup.Name = "Startup";
		    this.Startup.Padding = new System.Windows.Forms.Padding(3);
		    this.Startup.Size = new System.Drawing.Size(730, 361);
		    this.Startup.TabIndex = 4;
		    this.Startup.Text = "Startup";
		    this.Startup.UseVisualStyleBackColor = true;
		    // 
		    // kryptonPanel6
		    // 
		    this.kryptonPanel6.Controls.Add(this.kConnExpand);
		    this.kryptonPanel6.Controls.Add(this.kchkConnExpand);
		    this.kryptonPanel6.Controls.Add(this.kShowConnections);
		    this.kryptonPanel6.Controls.Add(this.kchkShowConnections);
		    this.kryptonPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.kryptonPanel6.Location = new System.Drawing.Point(3, 3);
		    this.kryptonPanel6.Name = "kryptonPanel6";
		    this.kryptonPanel6.Size = new System.Drawing.Size(724, 355);
		    this.kryptonPanel6.TabIndex = 3;
		    // 
		    // kConnExpand
		    // 
		    this.kConnExpand.Anchor = ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
		    this.kConnExpand.AutoSize = true;
		    this.kConnExpand.Font = new System.Drawing.Font("Calibri", 8.25F);
		    this.kConnExpand.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(95)))), ((int)(((byte)(126)))));
		    this.kConnExpand.Location = new System.Drawing.Point(17, 50);
		    this.kConnExpand.Name = "kConnExpand";
		    this.kConnExpand.Size = new System.Drawing.Size(536, 16);
		    this.kConnExpand.Text = "On initial startup, expand the database and collection tree structure in Databases" +
		        " Exploration window";
		    // 
		    // kchkConnExpand
		    // 
		    this.kchkConnExpand.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
		    this.kchkConnExpand.Location = new System.Drawing.Point(557, 48);
		    this.kchkConnExpand.Name = "kchkConnExpand";
		    this.kchkConnExpand.Size = new System.Drawing.Size(14, 16);
		    this.kchkConnExpand.TabIndex = 3;
		    this.kchkConnExpand.Values.Text = "";
		    this.kchkConnExpand.Click += new System.EventHandler(this.kchkConnExpand_Click);
		    // 
		    // kShowConnections
		    // 
		    this.kShowConnections.Anchor = ((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
		    this.kShowConnections.AutoSize = true;
		    this.kShowConnections.Font = new System.Drawing.Font("Calibri", 8.25F);
		    this.kShowConnections.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(44)))), ((int)(((byte)(95)))), ((int)(((byte)(126)))));
		    this.kShowConnections.Location = new System.Drawing.Point(17, 12);
		    this.kShowConnections.Name = "kShowConnections";
		    this.kShowConnections.Size = new System.Drawing.Size(482, 16);
		    this.kShowConnections.Text = "On startup, automatically show the Saved Connections window and dock it to the l" +
		        "eft";
		    // 
		    // kchkShowConnections
		    // 
		    this.kchkShowConnections.LabelStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.NormalControl;
		    this.kchkShowConnections.Location = new System.Drawing.Point(506, 10);
		    this.kchkShowConnections.Name = "kchkShowConnections";
		    this.kchkShowConnections.Size = new System.Drawing.Size(14, 16);
		    this.kchkShowConnections.TabIndex = 1;
		    this.kchkShowConnections.Values.Text = "";
		    this.kchkShowConnections.CheckedChanged += new System.EventHandler(this.kchkShowConnections_CheckedChanged);
		    // 
		    // kBackground
		    // 
		    this.kBackground.Controls.Add(this.kCancel);
		    this.kBackground.Controls.Add(this.kSave);
		    this.kBackground.Controls.Add(this.kMain);
		    this.kBackground.Controls.Add(this.group);
		    this.kBackground.Dock = System.Windows.Forms.DockStyle.Fill;
		    this.kBackground.Location = new System.Drawing.Point(0, 50);
		    this.kBackground.Name = "kBackground";
		    this.kBackground.Size = new System.Drawing.Size(744, 416);
		    this.kBackground.TabIndex = 2;
		    // 
		    // kCancel
		    // 
		    this.kCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		    this.kCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
		    this.kCancel.Location = new System.Drawing.Point(657, 379);
		    this.kCancel.Name = "kCancel";
		    this.kCancel.Size = new System.Drawing.Size(75, 24);
		    this.kCancel.TabIndex = 6;
		    this.kCancel.Values.Text = "Cancel";
		    // 
		    // kSave
		    // 
		    this.kSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
		    this.kSave.Location = new System.Drawing.Point(582, 379);
		    this.kSave.Name = "kSave";
		    this.kSave.Size = new System.Drawing.Size(75, 24);
		    this.kSave.TabIndex = 5;
		    this.kSave.Values.Text = "Save";
		    this.kSave.Click += new System.EventHandler(this.kSave_Click);
		    // 
		    // kMain
		    // 
		    this.kMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
		    this.kMain.CaptionVisible = false;
		    this.kMain.Location = new System.Drawing.Point(139, 12);
		    this.kMain.Name = "kMain";
		    this.kMain.Panel.Controls.Add(this.tabs);
		    this.kMain.Size = new System.Drawing.Size(743, 416);
		    this.kMain.TabIndex = 4;
		    this.kMain.Text = "Extras";
		    // 
		    // panel1
		    // 
		    this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
		    this.panel1.Controls.Add(this.label1);
		    this.panel1.Controls.Add(this.panel2);
		    this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
		    this.panel1.Location = new System.Drawing.Point(0, 0);
		    this.panel1.Name = "panel1";
		    this.panel1.Size = new System.Drawing.Size(744, 50);
		    this.panel1.TabIndex = 3;
		    // 
		    // label1
		    // 
		    this.label1.AutoSize = true;
		    this.label1.Font = new System.Drawing.Font("Calibri", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.label1.Location = new System.Drawing.Point(66, 13);
		    this.label1.Name = "label1";
		    this.label1.Size = new System.Drawing.Size(118, 28);
		    this.label1.TabIndex = 1;
		    this.label1.Text = "Preferences";
		    // 
		    // panel2
		    // 
		    this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
		    this.panel2.Location = new System.Drawing.Point(15, 7);
		    this.panel2.Name = "panel2";
		    this.panel2.Size = new System.Drawing.Size(36, 36);
		    this.panel2.TabIndex = 0;
		    // 
		    // WinSettings
		    // 
		    this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
		    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
		    this.ClientSize = new System.Drawing.Size(744, 466);
		    this.Controls.Add(this.kBackground);
		    this.Controls.Add(this.panel1);
		    this.Font = new System.Drawing.Font("Calibri", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
		    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
		    this.MaximizeBox = false;
		    this.MinimizeBox = false;
		    this.Name = "WinSettings";
		    this.ShowIcon = false;
		    this.ShowInTaskbar = false;
		    this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
		    this.Text = "Preferences";
		    this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.WinSettings_FormClosing);
		    this.tabs.ResumeLayout(false);
		    this.Gui.ResumeLayout(false);
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
		    this.kryptonPanel1.ResumeLayout(false);
		    this.kryptonPanel1.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kSkin)).EndInit();
		    this.Views.ResumeLayout(false);
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel2)).EndInit();
		    this.kryptonPanel2.ResumeLayout(false);
		    this.kryptonPanel2.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kDefView)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.kTableColumnSize)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1.Panel)).EndInit();
		    this.kryptonGroupBox1.Panel.ResumeLayout(false);
		    this.kryptonGroupBox1.Panel.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1)).EndInit();
		    this.kryptonGroupBox1.ResumeLayout(false);
		    this.Data_Visualization.ResumeLayout(false);
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel3)).EndInit();
		    this.kryptonPanel3.ResumeLayout(false);
		    this.kryptonPanel3.PerformLayout();
		    this.GridFS.ResumeLayout(false);
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel4)).EndInit();
		    this.kryptonPanel4.ResumeLayout(false);
		    this.kryptonPanel4.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox2.Panel)).EndInit();
		    this.kryptonGroupBox2.Panel.ResumeLayout(false);
		    this.kryptonGroupBox2.Panel.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox2)).EndInit();
		    this.kryptonGroupBox2.ResumeLayout(false);
		    ((System.ComponentModel.ISupportInitialize)(this.kChunkSize)).EndInit();
		    ((System.ComponentModel.ISupportInitialize)(this.kFileSize)).EndInit();
		    this.Startup.ResumeLayout(false);
		    ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel6)).EndInit();
		    this.kryptonPanel6.ResumeLayout(false);
		    this.kryptonPanel6.PerformLayout();
		    ((System.ComponentModel.ISupportInitialize)(this.kBackground)).EndInit();
		    this.kBackground.ResumeLayout(false);
		    ((System.ComponentModel.ISupportInitialize)(this.kMain.Panel)).EndInit();
		    this.kMain.Panel.ResumeLayout(false);
		    ((System.ComponentModel.ISupportInitialize)(this.kMain)).EndInit();
		    this.kMain.ResumeLayout(false);
		    this.panel1.ResumeLayout(false);
		    this.panel1.PerformLayout();
		    this.ResumeLayout(false);

        }


		#endregion
	}

}
