/*
 * A modal dialog that lists saved connection entries, lets the user add, edit or remove them
 * through the WinConnect dialog, and hands the selected entries back to the caller. The list box
 * items are the only in-memory copy of the list. They are read from an XML-serialized
 * List<MConnection> file when the form loads, and the whole file is rewritten from the items after
 * every successful add, edit or remove. EnableDisableUI recomputes button states after each
 * change.
 */
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace RenmeTo
{
	public class WinConnections : KryptonForm, IMConnected
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ListBox lstConnections;
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
		private ComponentFactory.Krypton.Toolkit.KryptonButton kbConnect;
		private ComponentFactory.Krypton.Toolkit.KryptonButton kbCancel;
		private ComponentFactory.Krypton.Toolkit.KryptonButton kbEdit;
		private ComponentFactory.Krypton.Toolkit.KryptonButton kbRemove;
		private ComponentFactory.Krypton.Toolkit.KryptonButton kbAdd;
		private ComponentFactory.Krypton.Toolkit.KryptonButton kryptonButton3;
		private ComponentFactory.Krypton.Toolkit.KryptonButton kryptonButton2;
		private ComponentFactory.Krypton.Toolkit.KryptonButton kryptonButton1;

		/// <summary>
		/// File name used outside development mode; GetConnectionsFile joins it to the app-data
		/// folder.
		/// </summary>
		private string _filename = "mongovue_connections.dat";


		/// <summary>
		/// Fixed at construction: Multiple maps to MultiExtended, so Connections can return several
		/// entries; any other mode allows one.
		/// </summary>
		private SelectMode _mode;

		private WinConnections()
		{
			this.components = null;
			InitializeComponent();
		}

		/// <summary>
		/// Chains to the private constructor so the designer controls exist before SelectionMode is
		/// set.
		/// </summary>
		public WinConnections(SelectMode mode) : this()
		{
			this._mode = mode;
			this.lstConnections.SelectionMode = ((_mode == SelectMode.Multiple) ? SelectionMode.MultiExtended : SelectionMode.One);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinConnections));
			this.panel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.lstConnections = new System.Windows.Forms.ListBox();
			this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kryptonButton3 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.kryptonButton2 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.kbEdit = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.kryptonButton1 = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.kbRemove = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.kbAdd = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.kbCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.kbConnect = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
			this.kryptonPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
			this.panel1.Controls.Add(this.label1);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(380, 56);
			this.panel1.TabIndex = 0;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Tahoma", 11.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(49, 10);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(97, 20);
			this.label1.TabIndex = 2;
			this.label1.Text = "Connections";
			// 
			// panel2
			// 
			this.panel2.BackgroundImage = global::RenmeTo.Properties.Resources.registry;
			this.panel2.Location = new System.Drawing.Point(5, 6);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(41, 45);
			this.panel2.TabIndex = 0;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.BackColor = System.Drawing.Color.Transparent;
			this.label2.Location = new System.Drawing.Point(8, 6);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(67, 13);
			this.label2.TabIndex = 1;
			this.label2.Text = "Connections:";
			// 
			// lstConnections
			// 
			this.lstConnections.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lstConnections.FormattingEnabled = true;
			this.lstConnections.ItemHeight = 15;
			this.lstConnections.Location = new System.Drawing.Point(3, 22);
			this.lstConnections.Name = "lstConnections";
			this.lstConnections.Size = new System.Drawing.Size(290, 154);
			this.lstConnections.TabIndex = 2;
			this.lstConnections.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstConnections_MouseDoubleClick);
			this.lstConnections.SelectedIndexChanged += new System.EventHandler(this.lstConnections_SelectedIndexChanged);
			// 
			// kryptonPanel1
			// 
			this.kryptonPanel1.Controls.Add(this.kryptonButton3);
			this.kryptonPanel1.Controls.Add(this.kryptonButton2);
			this.kryptonPanel1.Controls.Add(this.kbEdit);
			this.kryptonPanel1.Controls.Add(this.kryptonButton1);
			this.kryptonPanel1.Controls.Add(this.kbRemove);
			this.kryptonPanel1.Controls.Add(this.kbAdd);
			this.kryptonPanel1.Controls.Add(this.kbCancel);
			this.kryptonPanel1.Controls.Add(this.kbConnect);
			this.kryptonPanel1.Controls.Add(this.label2);
			this.kryptonPanel1.Controls.Add(this.lstConnections);
			this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kryptonPanel1.Location = new System.Drawing.Point(0, 56);
			this.kryptonPanel1.Name = "kryptonPanel1";
			this.kryptonPanel1.Size = new System.Drawing.Size(380, 223);
			this.kryptonPanel1.TabIndex = 1;
			// 
			// kryptonButton3
			// 
			this.kryptonButton3.Location = new System.Drawing.Point(113, 183);
			this.kryptonButton3.Name = "kryptonButton3";
			this.kryptonButton3.Size = new System.Drawing.Size(32, 28);
			this.kryptonButton3.TabIndex = 7;
			this.kryptonButton3.Values.Image = global::RenmeTo.Properties.Resources.toolbar_edit;
			this.kryptonButton3.Values.Text = "";
			this.kryptonButton3.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// kryptonButton2
			// 
			this.kryptonButton2.Location = new System.Drawing.Point(75, 183);
			this.kryptonButton2.Name = "kryptonButton2";
			this.kryptonButton2.Size = new System.Drawing.Size(32, 28);
			this.kryptonButton2.TabIndex = 5;
			this.kryptonButton2.Values.Image = global::RenmeTo.Properties.Resources.toolbar_remove;
			this.kryptonButton2.Values.Text = "";
			this.kryptonButton2.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// kbEdit
			// 
			this.kbEdit.Location = new System.Drawing.Point(151, 183);
			this.kbEdit.Name = "kbEdit";
			this.kbEdit.Size = new System.Drawing.Size(32, 28);
			this.kbEdit.TabIndex = 8;
			this.kbEdit.Values.Image = global::RenmeTo.Properties.Resources.action_editbutton;
			this.kbEdit.Values.Text = "";
			this.kbEdit.Click += new System.EventHandler(this.btnEdit_Click);
			// 
			// kryptonButton1
			// 
			this.kryptonButton1.Location = new System.Drawing.Point(37, 183);
			this.kryptonButton1.Name = "kryptonButton1";
			this.kryptonButton1.Size = new System.Drawing.Size(32, 28);
			this.kryptonButton1.TabIndex = 4;
			this.kryptonButton1.Values.Image = global::RenmeTo.Properties.Resources.toolbar_add;
			this.kryptonButton1.Values.Text = "";
			this.kryptonButton1.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// kbRemove
			// 
			this.kbRemove.Location = new System.Drawing.Point(75, 183);
			this.kbRemove.Name = "kbRemove";
			this.kbRemove.Size = new System.Drawing.Size(32, 28);
			this.kbRemove.TabIndex = 6;
			this.kbRemove.Values.Image = global::RenmeTo.Properties.Resources.tools_delete_database;
			this.kbRemove.Values.Text = "";
			this.kbRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// kbAdd
			// 
			this.kbAdd.Location = new System.Drawing.Point(37, 183);
			this.kbAdd.Name = "kbAdd";
			this.kbAdd.Size = new System.Drawing.Size(32, 28);
			this.kbAdd.TabIndex = 4;
			this.kbAdd.Values.Image = global::RenmeTo.Properties.Resources.tools_add_database;
			this.kbAdd.Values.Text = "";
			this.kbAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// kbCancel
			// 
			this.kbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.kbCancel.Location = new System.Drawing.Point(291, 184);
			this.kbCancel.Name = "kbCancel";
			this.kbCancel.Size = new System.Drawing.Size(84, 28);
			this.kbCancel.TabIndex = 10;
			this.kbCancel.Values.Text = "Cancel";
			// 
			// kbConnect
			// 
			this.kbConnect.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.kbConnect.Location = new System.Drawing.Point(195, 184);
			this.kbConnect.Name = "kbConnect";
			this.kbConnect.Size = new System.Drawing.Size(90, 28);
			this.kbConnect.TabIndex = 9;
			this.kbConnect.Values.Text = "Connect";
			this.kbConnect.Click += new System.EventHandler(this.btnConnect_Click);
			// 
			// WinConnections
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(380, 279);
			this.Controls.Add(this.kryptonPanel1);
			this.Controls.Add(this.panel1);
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WinConnections";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "MangoVUE - Connections";
			this.Load += new System.EventHandler(this.WinConnections_Load);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
			this.kryptonPanel1.ResumeLayout(false);
			this.kryptonPanel1.PerformLayout();
			this.ResumeLayout(false);

		}

		private void WinConnections_Load(object sender, EventArgs e)
		{
			LoadConnections(true);
			EnableDisableUI();
		}

		/// <summary>
		/// Edit needs exactly one selected item, while Remove and Connect need at least one. For
		/// example, with two items selected, Edit is disabled and Remove and Connect are enabled.
		/// </summary>
		private void EnableDisableUI()
		{
			this.kbEdit.Enabled = this.lstConnections.SelectedIndices.Count == 1;
			this.kbRemove.Enabled = (this.lstConnections.SelectedIndices.Count > 0);
			if (this.lstConnections.Items.Count == 0)
				this.lstConnections.SelectedIndex = -1;
			this.kbConnect.Enabled = (this.lstConnections.SelectedItems.Count > 0);
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			WinConnect dlg = new WinConnect();
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				// Clearing first means that in multi-select mode only the new item ends up
				// selected.
				this.lstConnections.SelectedItems.Clear();
				this.lstConnections.Items.Add(dlg.Connection);
				this.lstConnections.SelectedIndex = this.lstConnections.Items.Count - 1;
				SaveConnections();
				EnableDisableUI();
			}
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			if (this.lstConnections.SelectedItem == null)
				KryptonMessageBox.Show("Please select an connection from the list");
			else if (KryptonMessageBox.Show(this,
				"Are you sure you want to delete connection?",
				this.lstConnections.SelectedItem.ToString(),
				MessageBoxButtons.YesNo,
				MessageBoxIcon.Question) == DialogResult.Yes)
			{
				// The indices are copied because removing items while enumerating SelectedIndices
				// would change that collection. They are then reversed so removal runs from the
				// highest index down. With 1 and 3 selected, 3 goes first, then 1; ascending order
				// would shift the second target to the old item 4.
				List<int> list = new List<int>();
				foreach (int index in this.lstConnections.SelectedIndices)
					list.Add(index);
				list.Reverse();
				foreach (int index in list)
					this.lstConnections.Items.RemoveAt(index);
				this.lstConnections.SelectedItems.Clear();
				SaveConnections();
				EnableDisableUI();
			}
		}

		private void btnEdit_Click(object sender, EventArgs e)
		{
			if (this.lstConnections.SelectedItem == null)
				KryptonMessageBox.Show("Please select an connection from the list");
			else
			{
				WinConnect dlg = new WinConnect();
				// The selected item is handed to the dialog, and on OK the returned object
				// replaces it at the same index so the list shows its new text.
				dlg.Connection = this.lstConnections.SelectedItem as MConnection;
				if (dlg.ShowDialog(this) == DialogResult.OK)
				{
					int index = lstConnections.SelectedIndex;
					this.lstConnections.SelectedItems.Clear();
					this.lstConnections.Items.RemoveAt(index);
					this.lstConnections.Items.Insert(index, dlg.Connection);
					this.lstConnections.SelectedIndex = index;
					SaveConnections();
					EnableDisableUI();
				}
			}
		}

		private void lstConnections_SelectedIndexChanged(object sender, EventArgs e)
		{
			EnableDisableUI();
		}

		/// <summary>
		/// Acts as Connect only when an item is selected.
		/// </summary>
		private void lstConnections_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			if (this.lstConnections.SelectedItem != null)
				btnConnect_Click(null, null);
		}

		private void btnConnect_Click(object sender, EventArgs e)
		{
			// Setting DialogResult to OK lets the caller read Connection or Connections after
			// ShowDialog returns.
			this.DialogResult = DialogResult.OK;

			this.Close();
		}

		/// <summary>
		/// Returns the first selected item, or null when nothing is selected.
		/// </summary>
		public MConnection Connection
		{
			get
			{
				return (this.lstConnections.SelectedItem == null) ? null : this.lstConnections.SelectedItem as MConnection;
			}
			set { }
		}

		/// <summary>
		/// Returns null rather than an empty array when nothing is selected.
		/// </summary>
		public MConnection[] Connections
		{
			get
			{
				if (this.lstConnections.SelectedItems == null || this.lstConnections.SelectedItems.Count == 0)
					return null;
				List<MConnection> conns = new List<MConnection>();
				foreach (object o in this.lstConnections.SelectedItems)
					conns.Add(o as MConnection);
				return conns.ToArray();
			}
		}

		/// <summary>
		/// Development mode uses a separate file, so its list never mixes with the normal one.
		/// </summary>
		private string GetConnectionsFile()
		{
			string fldr = MUtil.IO.AppDataFolder("MangoVUE");
			return MLicense.DevelopmentMode ? fldr + @"\mongovue_connections.dev.dat" : fldr + @"\" + this._filename;
		}

		/// <summary>
		/// Returns the number of entries in the file, or 0 when the file does not exist. When
		/// updateListbox is false, the list is only counted and the list box is left untouched.
		/// </summary>
		public int LoadConnections(bool updateListbox)
		{
			if (updateListbox)
				this.lstConnections.Items.Clear();

			MConnection my;
			int i;
			List<MConnection> conns = new List<MConnection>();
			FileInfo finfo = new FileInfo(GetConnectionsFile());
			if (finfo.Exists)
			{
				XmlSerializer xmlSerializer = new XmlSerializer(conns.GetType());
				Stream stream = finfo.Open(FileMode.Open, FileAccess.Read, FileShare.Read);
				XmlReaderSettings settings = new XmlReaderSettings();
				// DTDs are ignored and no resolver is set, so the reader does not load external
				// resources.
				settings.DtdProcessing = DtdProcessing.Ignore;
				settings.XmlResolver = null;
				using (XmlReader reader = XmlReader.Create(stream, settings))
					conns = (List<MConnection>)xmlSerializer.Deserialize(reader);
				stream.Close();
			}
			i = 0;
			foreach (MConnection connection in conns)
			{
				my = connection;
				if (updateListbox)
					this.lstConnections.Items.Add(my);
				i++;
			}
			return i;
		}

		/// <summary>
		/// FileMode.Create replaces the whole file with the current items. Each item must be an
		/// MConnection or the cast in the loop throws.
		/// </summary>
		private void SaveConnections()
		{
			List<MConnection> conns = new List<MConnection>();
			foreach (MConnection o in this.lstConnections.Items)
				conns.Add(o);

			FileInfo finfo = new FileInfo(GetConnectionsFile());
			XmlSerializer xmlSerializer = new XmlSerializer(conns.GetType());
			Stream stream = finfo.Open(FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
			xmlSerializer.Serialize(stream, conns);
			stream.Close();
		}
	}
}
