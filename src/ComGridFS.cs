/*
 * A WinForms MDI control that lists the files of one GridFS bucket in a paged ListView and lets
 * the user upload files or folders and open, download or delete selected files. Paging comes from
 * the skip and count toolbar boxes, read through SkipValue and CountValue. LoadFiles fetches one
 * page plus the bucket's total, and EnableDisableGui uses that total to enable Next. Each server
 * operation opens a new MMongo on Connection, and each upload or delete batch is logged to History
 * between CommandBegin and CommandEnd. The icon table, the last folder and the conflict dialog are
 * static, so every instance shares them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using MongoDB.Bson;
using MongoDB.Driver;
using RenmeTo.Properties;
using static RenmeTo.MUtil;
using Settings = RenmeTo.Properties.Settings;

namespace RenmeTo
{
	public partial class ComGridFS : ComMDI
	{
		/// <summary>
		/// BuildGui must run after InitializeComponent because it configures listFiles and adds its
		/// columns.
		/// </summary>
		public ComGridFS()
		{
			InitializeComponent();
			BuildGui();
			InitializeGui(null);
		}

		/// <summary>
		/// Releases the designer's component container, which owns the smallIcons image list,
		/// before the base cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComGridFS));
			this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.listFiles = new System.Windows.Forms.ListView();
			this.smallIcons = new System.Windows.Forms.ImageList(this.components);
			this.toolbar = new System.Windows.Forms.ToolStrip();
			this.kAddFiles = new System.Windows.Forms.ToolStripButton();
			this.kAddFolder = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.kRefresh = new System.Windows.Forms.ToolStripButton();
			this.kOpen = new System.Windows.Forms.ToolStripButton();
			this.kGet = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
			this.kDelete = new System.Windows.Forms.ToolStripButton();
			this.tNext = new System.Windows.Forms.ToolStripButton();
			this.tCount = new System.Windows.Forms.ToolStripTextBox();
			this.tSkip = new System.Windows.Forms.ToolStripTextBox();
			this.tPrev = new System.Windows.Forms.ToolStripButton();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
			this.kryptonPanel1.SuspendLayout();
			this.toolbar.SuspendLayout();
			this.SuspendLayout();
			// 
			// kryptonPanel1
			// 
			this.kryptonPanel1.Controls.Add(this.listFiles);
			this.kryptonPanel1.Controls.Add(this.toolbar);
			this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
			this.kryptonPanel1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.kryptonPanel1.Name = "kryptonPanel1";
			this.kryptonPanel1.Size = new System.Drawing.Size(845, 603);
			this.kryptonPanel1.TabIndex = 0;
			// 
			// listFiles
			// 
			this.listFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.listFiles.FullRowSelect = true;
			this.listFiles.Location = new System.Drawing.Point(8, 30);
			this.listFiles.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
			this.listFiles.Name = "listFiles";
			this.listFiles.ShowItemToolTips = true;
			this.listFiles.Size = new System.Drawing.Size(830, 569);
			this.listFiles.SmallImageList = this.smallIcons;
			this.listFiles.TabIndex = 1;
			this.listFiles.UseCompatibleStateImageBehavior = false;
			this.listFiles.DoubleClick += new System.EventHandler(this.listFiles_DoubleClick);
			this.listFiles.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listFiles_ItemSelectionChanged);
			// 
			// smallIcons
			// 
			this.smallIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallIcons.ImageStream")));
			this.smallIcons.TransparentColor = System.Drawing.Color.Transparent;
			this.smallIcons.Images.SetKeyName(0, "sampleicon.bmp");
			// 
			// toolbar
			// 
			this.toolbar.Font = new System.Drawing.Font("Segoe UI", 12F);
			this.toolbar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolbar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.kAddFiles,
            this.kAddFolder,
            this.toolStripSeparator1,
            this.kRefresh,
            this.kOpen,
            this.kGet,
            this.toolStripSeparator3,
            this.kDelete,
            this.tNext,
            this.tCount,
            this.tSkip,
            this.tPrev});
			this.toolbar.Location = new System.Drawing.Point(0, 0);
			this.toolbar.Name = "toolbar";
			this.toolbar.Padding = new System.Windows.Forms.Padding(12, 7, 12, 7);
			this.toolbar.Size = new System.Drawing.Size(845, 28);
			this.toolbar.TabIndex = 0;
			this.toolbar.Text = "toolbar";
			// 
			// kAddFiles
			// 
			this.kAddFiles.Image = ((System.Drawing.Image)(resources.GetObject("kAddFiles.Image")));
			this.kAddFiles.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.kAddFiles.Name = "kAddFiles";
			this.kAddFiles.Size = new System.Drawing.Size(26, 26);
			this.kAddFiles.Text = "Add Files";
			this.kAddFiles.Click += new System.EventHandler(this.kAddFiles_Click);
			// 
			// kAddFolder
			// 
			this.kAddFolder.Image = ((System.Drawing.Image)(resources.GetObject("kAddFolder.Image")));
			this.kAddFolder.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.kAddFolder.Name = "kAddFolder";
			this.kAddFolder.Size = new System.Drawing.Size(26, 26);
			this.kAddFolder.Text = "Add Folder";
			this.kAddFolder.Click += new System.EventHandler(this.kAddFolder_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 28);
			// 
			// kRefresh
			// 
			this.kRefresh.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.kRefresh.Image = ((System.Drawing.Image)(resources.GetObject("kRefresh.Image")));
			this.kRefresh.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.kRefresh.Name = "kRefresh";
			this.kRefresh.Size = new System.Drawing.Size(63, 26);
			this.kRefresh.Text = "Refresh";
			this.kRefresh.Click += new System.EventHandler(this.kRefresh_Click);
			// 
			// kOpen
			// 
			this.kOpen.Image = ((System.Drawing.Image)(resources.GetObject("kOpen.Image")));
			this.kOpen.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.kOpen.Name = "kOpen";
			this.kOpen.Size = new System.Drawing.Size(58, 26);
			this.kOpen.Text = "Open";
			this.kOpen.Click += new System.EventHandler(this.kOpen_Click);
			// 
			// kGet
			// 
			this.kGet.Image = ((System.Drawing.Image)(resources.GetObject("kGet.Image")));
			this.kGet.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.kGet.Name = "kGet";
			this.kGet.Size = new System.Drawing.Size(32, 26);
			this.kGet.Text = "Get";
			this.kGet.ToolTipText = "Get a selected file";
			this.kGet.Click += new System.EventHandler(this.kGet_Click);
			// 
			// toolStripSeparator3
			// 
			this.toolStripSeparator3.Name = "toolStripSeparator3";
			this.toolStripSeparator3.Size = new System.Drawing.Size(6, 28);
			// 
			// kDelete
			// 
			this.kDelete.Image = ((System.Drawing.Image)(resources.GetObject("kDelete.Image")));
			this.kDelete.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.kDelete.Name = "kDelete";
			this.kDelete.Size = new System.Drawing.Size(59, 26);
			this.kDelete.Text = "Delete";
			this.kDelete.ToolTipText = "Delete";
			this.kDelete.Click += new System.EventHandler(this.kDelete_Click);
			// 
			// tNext
			// 
			this.tNext.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tNext.Image = ((System.Drawing.Image)(resources.GetObject("tNext.Image")));
			this.tNext.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tNext.Name = "tNext";
			this.tNext.Size = new System.Drawing.Size(29, 26);
			this.tNext.Text = "Next";
			this.tNext.Click += new System.EventHandler(this.tNext_Click);
			// 
			// tCount
			// 
			this.tCount.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tCount.MaxLength = 6;
			this.tCount.Name = "tCount";
			this.tCount.Size = new System.Drawing.Size(89, 28);
			this.tCount.Text = "100";
			this.tCount.ToolTipText = "Number of rows to display";
			// 
			// tSkip
			// 
			this.tSkip.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tSkip.MaxLength = 15;
			this.tSkip.Name = "tSkip";
			this.tSkip.Size = new System.Drawing.Size(89, 28);
			this.tSkip.Text = "0";
			this.tSkip.ToolTipText = "Starting point of the list of files";
			// 
			// tPrev
			// 
			this.tPrev.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.tPrev.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.tPrev.Image = ((System.Drawing.Image)(resources.GetObject("tPrev.Image")));
			this.tPrev.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.tPrev.Name = "tPrev";
			this.tPrev.Size = new System.Drawing.Size(29, 26);
			this.tPrev.Text = "Prev";
			this.tPrev.Click += new System.EventHandler(this.tPrev_Click);
			// 
			// ComGridFS
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 22F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.kryptonPanel1);
			this.Name = "ComGridFS";
			this.Size = new System.Drawing.Size(845, 603);
			this.Load += new System.EventHandler(this.ComGridFS_Load);
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
			this.kryptonPanel1.ResumeLayout(false);
			this.kryptonPanel1.PerformLayout();
			this.toolbar.ResumeLayout(false);
			this.toolbar.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion
		private IContainer components;
		private KryptonPanel kryptonPanel1;
		private ListView listFiles;
		private ImageList smallIcons;
		private ToolStrip toolbar;
		private ToolStripButton kAddFiles;
		private ToolStripButton kAddFolder;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripButton kRefresh;
		private ToolStripButton kGet;
		private ToolStripButton kDelete;
		private ToolStripButton kOpen;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripTextBox tSkip;
		private ToolStripButton tNext;
		private ToolStripTextBox tCount;
		private ToolStripButton tPrev;

		#region New code

		/// <summary>
		/// Backing store for Collection; LoadFiles and the upload, delete and download handlers
		/// pass it as the bucket name.
		/// </summary>
		private string _namespace;
		/// <summary>
		/// Extension-to-icon-source table read from registered file types, loaded by the first
		/// BuildGui call and shared by all instances.
		/// </summary>
		private static Hashtable _iconList;
		/// <summary>
		/// Folder chosen in the last successful Add Folder dialog, kept across instances to
		/// preselect it next time.
		/// </summary>
		private static string _lastPath = null;
		/// <summary>
		/// Conflict-action dialog with four radio choices, built once by the first BuildGui call
		/// and then reused by every instance.
		/// </summary>
		private static KryptonTaskDialog _actionDlg = null;
		/// <summary>
		/// Extra column keys from settings; it starts empty so the per-key loop in LoadFiles does
		/// nothing when the setting is blank.
		/// </summary>
		private string[] _addlCols = new string[0];

        /// <summary>
        /// Per-instance cache from lower-cased extension to an index in this control's own
        /// smallIcons list, with 0 meaning the default icon.
        /// </summary>
        private Dictionary<string, int> _extnIndex = new Dictionary<string, int>();

		/// <summary>
		/// Adds the six fixed columns in the same order LoadFiles adds sub-items, then one column
		/// per extra key from settings. For example, "a, b,,c" splits with empties removed and is
		/// trimmed to three columns: a, b and c.
		/// </summary>
		private void BuildGui()
		{
			listFiles.Dock = DockStyle.Fill;
			listFiles.View = View.Details;
			var CN = listFiles.Columns.Add("filename", 200);
			var CF = listFiles.Columns.Add("length", 300);
			var CU = listFiles.Columns.Add("chunkSize", 115);
			var CL = listFiles.Columns.Add("uploadDate", 100);
			var CS = listFiles.Columns.Add("contentType", 80);
			var CM = listFiles.Columns.Add("md5", 150);
			if (!string.IsNullOrEmpty(Settings.Default.GridFS_AdditionalKeys)) {
				_addlCols = Settings.Default.GridFS_AdditionalKeys.Split(new string[] { "," },
					StringSplitOptions.RemoveEmptyEntries
				);
				for (int i = 0; i < _addlCols.Length; i += 1) {
					_addlCols[i] = _addlCols[i].Trim();
					var CO = listFiles.Columns.Add(_addlCols[i], 120);
				}
			}

			if (_iconList == null) _iconList = FileTypeAndIcon.RegisteredFileType.GetFileTypeAndIcon();

			if (_actionDlg == null) {
				var BH = new KryptonTaskDialogCommand();
				BH.Text = "Overwrite this file only";
				BH.Tag = GridFileAction.Overwrite;

				var BT = new KryptonTaskDialogCommand();
				BT.Text = "Insert a new file";
				BT.Tag = GridFileAction.Rename;

				var BL = new KryptonTaskDialogCommand();
				BL.Text = "Overwrite all files with the same name";
				BL.Tag = GridFileAction.Overwrite;

				var BG = new KryptonTaskDialogCommand();
				BG.Text = "Skip this file";
				BG.Tag = GridFileAction.Skip;

				_actionDlg = new KryptonTaskDialog();
				_actionDlg.WindowTitle = "Get a selected file";
				_actionDlg.MainInstruction = "Uploaded file name already exists. Select what action to take.";
				_actionDlg.DefaultRadioButton = BH;
				_actionDlg.Icon = MessageBoxIcon.Information;
				_actionDlg.AllowDialogClose = false;
				_actionDlg.CheckboxText = "Apply this action for the remaining conflicts";
				_actionDlg.RadioButtons.AddRange(
					new KryptonTaskDialogCommand[] { BH, BT, BL, BG }
				);
			}
		}

		private void ComGridFS_Load(object sender, EventArgs e)
		{
			LoadRender();
		}

		/// <summary>
		/// Setting the collection repaints the control, re-renders it and logs the change as a
		/// single History command.
		/// </summary>
		public override string Collection
		{
			get
			{
				return _namespace;
			}
			set
			{
				_namespace = value;
				this.Refresh();
				RenderGui();

				History.AddUnitCommand(
					string.Format("Change Active Collection: {0}", this.Collection)
				);
			}
		}

		/// <summary>
		/// SkipValue is -1 for non-numeric text, so any negative skip, including that case, is
		/// reset to 0 before loading; a count of 0 becomes 100.
		/// </summary>
		protected override void RenderMe()
		{
			if (SkipValue < 0) SkipValue = 0;
			if (CountValue == 0) CountValue = 100;
			int fileCount = LoadFiles();
			EnableDisableGui(fileCount);
		}

		/// <summary>
		/// Reads one page and the total file count on a single connection, then rebuilds the list.
		/// It returns the total rather than the page size, because Next is enabled by comparing
		/// skip+count with the total. If the load fails it reports 0 rows and returns whatever
		/// total was read before the failure, or 0.
		/// </summary>
		private int LoadFiles()
		{
			StatusBar.BeginExecution(this);

			MMongo DB = new MMongo(Connection);
			BsonDocument[] files = new BsonDocument[0];
			int fileCount = 0, rows = 0;
			try {
				using (DB.Open()) {
					files = DB.GridFS.GetFiles(Database, Collection, SkipValue, CountValue);
					rows = files.Length;
					fileCount = DB.GridFS.Count(Database, Collection);
				}

				StatusBar.FinishExecution(this, rows);
				StatusBar.BeginRenderView(_dummyView);

				var T = new MTimer().Start();
				listFiles.Items.Clear();

				listFiles.SuspendLayout();
				foreach(BsonDocument file in files) {
					// Image index 0 is the default icon; it is replaced further down once the
					// extension is known.
					var F = listFiles.Items.Add(file["filename"].ToString(), 0);
					// The flag passed is "short size", so when the Long setting is false the
					// length is shown through IO.DisplayBytes, and when it is true the raw byte
					// count is shown.
					AddFileProperty(F, file, "length", !Settings.Default.GridFS_FileSizeLong);
					AddFileProperty(F, file, "chunkSize", !Settings.Default.GridFS_ChunkSizeLong);
					AddFileProperty(F, file, "uploadDate", null);
					AddFileProperty(F, file, "contentType", null);
					AddFileProperty(F, file, "md5", null);
					foreach(string key in _addlCols) {
						AddFileProperty(F, file, key, null);
					}
                    // The _id is kept in Tag so that open, get and delete can pass it along with
                    // the file name to the GridFS calls.
                    F.Tag = file["_id"];
					F.ImageIndex = GetExtensionIconIndex(IO.GetExtension(file["filename"].ToString()));
					// The tooltip shows the whole files document as JSON, including fields that
					// have no column.
					F.ToolTipText = file.ToJson(BsonExtensionMethods.VueJson);
				}
				listFiles.ResumeLayout();

				T.Pause();
				StatusBar.FinishRenderView(_dummyView, T.Time);
			}
			catch(Exception X) {
				StatusBar.FinishExecution(this, 0);
				DialogResult R = new WinMessage
				(
					"Cannot load the FS.files of the selected collection.", X
				).
				    ShowDialog(this);
			}
			return fileCount;
		}

		/// <summary>
		/// Always adds exactly one sub-item, an empty one when the key is missing, so each value
		/// stays under its column. With a non-null flag the value's text is parsed as a long:
		/// length 2048 gives IO.DisplayBytes(2048) when the flag is true and "2048" when it is
		/// false. A value that does not parse throws, and LoadFiles' catch handles it.
		/// </summary>
		private static void AddFileProperty(ListViewItem item, object file, string key, bool? shortFileSize)
		{
			ListViewItem.ListViewSubItem SI;
			if (!((BsonDocument)file).Contains(key)) {
				SI = item.SubItems.Add("");
				return;
			}
			string fileSize;
			if (shortFileSize != null) {
				long size = Convert.ToInt64(((BsonDocument)file)[key].ToString());
				fileSize = ((bool)shortFileSize) ? IO.DisplayBytes(size) : size.ToString();
			}
			else {
				fileSize = Bson.DisplayUI(((BsonDocument)file)[key], null).ToString();
			}
			SI = item.SubItems.Add(fileSize);
		}

		public int SkipValue
		{
			get
			{
				int num;
				// -1 marks non-numeric text; RenderMe, tNext and tPrev check for it and reset the
				// box.
				return (int.TryParse(tSkip.Text, out num)) ? num : -1;
			}
			set
			{
				tSkip.Text = value.ToString();
			}
		}

		public int CountValue
		{
			get
			{
				int num;
				return (int.TryParse(tCount.Text, out num)) ? num : -1;
			}
			set
			{
				tCount.Text = value.ToString();
			}
		}

		/// <summary>
		/// Only bare file names are counted against the bucket, and the options dialog appears only
		/// if at least one already exists; otherwise the default options are used. After an import
		/// the total is re-read so Next reflects the new count; on cancel, null leaves Next as it
		/// was.
		/// </summary>
		private void kAddFiles_Click(object sender, EventArgs e)
		{
			OpenFileDialog dlg = new OpenFileDialog();
			dlg.Multiselect = true;

			bool completeAdd = false;

			if (dlg.ShowDialog(this) == DialogResult.OK) {
				List<string> fileNames = new List<string>();
				foreach(string file in dlg.FileNames) {
					FileInfo F = new FileInfo(file);
					fileNames.Add(F.Name);
				}

				MMongo DB = new MMongo(Connection).Open();
				int existingCount = DB.GridFS.FileCount(Database, Collection, fileNames.ToArray());
				DB.Close();

				WinGridOptions options = new WinGridOptions(null);
				if (existingCount > 0) {
					if (options.ShowDialog(this) == DialogResult.OK) {
						ImportFiles(dlg.FileNames, options);
						completeAdd = true;
					}
				}
				else {
					ImportFiles(dlg.FileNames, options);
					completeAdd = true;
				}
				options.Dispose();
			}
			dlg.Dispose();
			
			int? fileCount = null;
			if (completeAdd == true) {
				using(MMongo DB = new MMongo(Connection).Open()) {
					fileCount = DB.GridFS.Count(Database, Collection);
				}
			}
			this.EnableDisableGui(fileCount);
		}

		/// <summary>
		/// Counts files recursively only to reject an empty folder; the options dialog then decides
		/// whether subfolders are included. Full paths are passed on so the upload can work out
		/// relative names.
		/// </summary>
		private void kAddFolder_Click(object sender, EventArgs e)
		{
			bool completeAdd = false;
			List<FileInfo> allFiles = new List<FileInfo>();

			FolderBrowserDialog dlg = new FolderBrowserDialog();
			dlg.Description = "MangoVUE will upload all the files and subfolders of the folder you select.\nFile Title (_id) will be the relative paths starting from the folder you selected and without top-level folder name.\n\nSelect a top-level folder for upload:";
			dlg.ShowNewFolderButton = false;

			if (_lastPath != null) dlg.SelectedPath = _lastPath;
			if (dlg.ShowDialog(this) == DialogResult.OK) {
				_lastPath = dlg.SelectedPath;

				DirectoryInfo options = new DirectoryInfo(dlg.SelectedPath);
				int fileCount = options.GetFiles("*.*", SearchOption.AllDirectories).Length;

				if (fileCount <= 0) {
					KryptonMessageBox.Show("The folder is empty.");
				}
				else {
					WinGridOptions gridOptions = new WinGridOptions(dlg.SelectedPath);
					if (gridOptions.ShowDialog(this) == DialogResult.OK) {
						allFiles.AddRange(gridOptions.ProcessSubFolders ?
							options.GetFiles("*.*", SearchOption.AllDirectories) : options.GetFiles("*.*", SearchOption.TopDirectoryOnly)
						);
						List<string> fileNames = new List<string>();
						foreach(FileInfo file in allFiles) {
							fileNames.Add(file.FullName);
						}
						ImportFiles(fileNames.ToArray(), gridOptions);
						completeAdd = true;
					}
					gridOptions.Dispose();
				}
			}
			dlg.Dispose();

			int? fileCountAfterImport = null;
			if (completeAdd == true) {
				using(MMongo DB = new MMongo(Connection).Open()) {
					fileCountAfterImport = DB.GridFS.Count(Database, Collection);
				}
			}
			this.EnableDisableGui(fileCountAfterImport);
		}

		/// <summary>
		/// Uploads one file at a time on a single connection. s counts attempts and c counts
		/// successes. A null id from AddFile2 means the file was not stored: Skip logs it and moves
		/// on, while Quit logs it and stops the batch. After an error the user is asked whether to
		/// continue, but only if files remain. The list is reloaded at the end, and the caller
		/// updates Next.
		/// </summary>
		private void ImportFiles(string[] files, IMGridFSOptions options)
		{
			int s = 0, c = 0;
			History.CommandBegin();
			MMongo DB = new MMongo(Connection).Open();
			foreach(string name in files) {
				try {
					s += 1;
					StatusBar.Status = string.Format("Uploading {0} of {1}, [{2}] ...", s, files.Length, name);

					string _id = DB.GridFS.AddFile2(Database, Collection, name, options);
					if (_id != null) {
						c += 1;
						History.AddCommand(string.Format("{0}.{1}, copy from [{2}]", Database, _id, name));
					}
					else {
						if (options.FileExistsAction == GridFileAction.Skip) {
							History.AddCommand(string.Format("SKIP: {0}, \"Skip\" selected in a conflict", name));
						}
						else if (options.FileExistsAction == GridFileAction.Quit) {
							History.AddCommand(string.Format("CANCEL: {0}, \"Cancel\" selected in a conflict", name));
							break;
						}
					}
				}
				catch(Exception X) {
					DialogResult R = new WinMessage("Cannot upload the file.", X).ShowDialog(this);
					if (s < files.Length) {
						DialogResult Q = KryptonMessageBox.Show(this,
							"Do you want to continue uploading the remaining files?",
							"Upload Error",
							MessageBoxButtons.YesNo
                        );
						if (Q == DialogResult.No)
							break;
					}
				}
			}
			DB.Close();

			StatusBar.Status = string.Format("Successfully uploaded {0} of {1}.", c, files.Length);
			History.CommandEnd();
			
			int newfileCount = LoadFiles();
		}

		private void kRefresh_Click(object sender, EventArgs e)
		{
			RenderGui();
		}

		/// <summary>
		/// Deletes each selected file by name and _id, logging each success. After a failure the
		/// user can stop the batch. The status line reads the selection count before LoadFiles
		/// clears the list.
		/// </summary>
		private void kDelete_Click(object sender, EventArgs e)
		{
			if (KryptonMessageBox.Show(this,
				"Delete " + listFiles.SelectedItems.Count + " file(s)?",
				"Delete",
				MessageBoxButtons.OKCancel
			) == DialogResult.OK) {

				History.CommandBegin();
				int i = 0, c = 0;
				MMongo DB = new MMongo(Connection).Open();
				foreach(ListViewItem F in listFiles.SelectedItems) {
					try {
						i += 1;
						StatusBar.Status = string.Format("Deleting {0} of {1}, [{2}] ...", i, listFiles.SelectedItems.Count, F.Text);
						DB.GridFS.DeleteFile(Database, Collection, F.Text, F.Tag as BsonValue);
						c += 1;
						History.AddCommand(string.Format("{0}.fs.files._id=\"{1}\"", Database, F.Text));
					}
					catch(Exception X) {
						DialogResult R = new WinMessage("Cannot delete " + F.Text, X).ShowDialog(this);
						if (i < listFiles.SelectedItems.Count) {
							DialogResult Q = KryptonMessageBox.Show(this,
								"Do you want to continue deleting the remaining files?",
								"Upload Error",
								MessageBoxButtons.YesNo
                            );
							if (Q == DialogResult.No)
								break;
						}
					}
				}
				DB.Close();
				
				StatusBar.Status = string.Format("Successfully deleted {0} of {1}.", c, listFiles.SelectedItems.Count);
				History.CommandEnd();
				
				int newfileCount = LoadFiles();
				this.EnableDisableGui(newfileCount);
			}
		}

		/// <summary>
		/// Needs exactly one selected file. The name is made a valid Windows file name using the
		/// allowed-characters setting and made unique in the temp folder, so an earlier download is
		/// not overwritten; the file is then opened with its associated program.
		/// </summary>
		private void kOpen_Click(object sender, EventArgs e)
		{
			if (listFiles.SelectedItems.Count != 1) {
				KryptonMessageBox.Show("Please select only 1 file to open.");
			}
			else {
				try {
					string outFile = IO.TempPath() + "\\" + IO.WinFileName(
						listFiles.SelectedItems[0].Text, Settings.Default.GridFS_ValidChar
					);
					outFile = IO.GetUnique(outFile).FullName;

					using(MMongo DB = new MMongo(Connection).Open()) {
						StatusBar.Status = "Downloading the file from server ...";
						DB.GridFS.SaveFile(Database, Collection, listFiles.SelectedItems[0].Text, outFile, listFiles.SelectedItems[0].Tag as BsonValue);
						History.AddUnitCommand(string.Format("open \"{0}.{1}\" as \"{2}\"", Database, listFiles.SelectedItems[0].Text, outFile));
					}
					StatusBar.Status = string.Format("Opening the file {0} ...", outFile);
					Process P = System.Diagnostics.Process.Start(outFile);
				}
				catch(Exception X) {
					DialogResult R = new WinMessage("Cannot open the file specified.", X).ShowDialog(this);
				}
				this.EnableDisableGui(null);
			}
		}

		/// <summary>
		/// Saves every selected file into the chosen folder under unique, sanitized names. An error
		/// is reported for that file and the loop goes on without asking.
		/// </summary>
		private void kGet_Click(object sender, EventArgs e)
		{
			FolderBrowserDialog dlg = new FolderBrowserDialog();
			dlg.Description = "Select the folder to save the selected files in:";
			if (dlg.ShowDialog(this) == DialogResult.OK) {
				History.CommandBegin();
				int c = 0;
				using(MMongo DB = new MMongo(Connection).Open()) {
					foreach(ListViewItem F in listFiles.SelectedItems) {
						try {
							string outFile = IO.GetUnique(dlg.SelectedPath + "\\" + IO.WinFileName(F.Text, Settings.Default.GridFS_ValidChar)).FullName;
							StatusBar.Status = string.Format("Saving {0} of {1}, [{2}] ...", c + 1, listFiles.SelectedItems.Count, F.Text);
							DB.GridFS.SaveFile(Database, Collection, F.Text, outFile, F.Tag as BsonValue);
							c += 1;
							History.AddCommand(string.Format("get \"{0}.{1}\" as \"{2}\"", Database, F.Text, outFile));
						}
						catch(Exception X) {
							DialogResult R = new WinMessage("Cannot save " + F.Text, X).ShowDialog(this);
						}
					}
				}
				StatusBar.Status = string.Format("Successfully saved {0} of {1}.", c, listFiles.SelectedItems.Count);
				History.CommandEnd();
			}
			dlg.Dispose();
		}

		/// <summary>
		/// Next is enabled only while unseen rows remain: skip 100 and count 100 with 250 files
		/// gives 200 &lt; 250, so it is enabled, while 200 files disables it. A null count leaves
		/// Next unchanged.
		/// </summary>
		private void EnableDisableGui(int? fileCount)
		{
			kOpen.Enabled = listFiles.SelectedItems.Count == 1;
			kGet.Enabled = kDelete.Enabled = listFiles.SelectedItems.Count > 0;
			tPrev.Enabled = SkipValue > 0;
			if (fileCount != null) tNext.Enabled = SkipValue + CountValue < fileCount;
		}

		private void listFiles_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			this.EnableDisableGui(null);
		}

		private void listFiles_DoubleClick(object sender, EventArgs e)
		{
			kOpen_Click(null, null);
		}

        /// <summary>
        /// Returns an index into smallIcons for an extension. Empty or unregistered extensions get
        /// 0. A registered extension has its icon extracted once and appended; a failed extraction
        /// is cached as 0 so it is not tried again.
        /// </summary>
        private int GetExtensionIconIndex(string extension)
        {
            extension = extension.ToLower();
            if (string.IsNullOrEmpty(extension)) return 0;
            else if (_extnIndex.ContainsKey(extension)) return _extnIndex[extension];
            else if (_iconList.ContainsKey(extension))
            {
                Icon Ico = null;
                try
                {
                    Ico = FileTypeAndIcon.RegisteredFileType.ExtractIconFromFile(_iconList[extension].ToString(), true);
                }
                catch { }
                if (Ico != null)
                {
                    smallIcons.Images.Add(Ico);
                    _extnIndex.Add(extension, smallIcons.Images.Count - 1); // caching icon from the outside, _iconList is shared across comps
                    return smallIcons.Images.Count - 1;
                }
                else
                {
                    _extnIndex.Add(extension, 0);
                    return 0;
                }
            }
            else
                return 0;
        }

		/// <summary>
		/// F5 has the same effect as the Refresh button, and the key is marked handled.
		/// </summary>
		public override void InterceptKey(KeyEventArgs k)
		{
			if (k.KeyCode == Keys.F5) {
				kRefresh_Click(null, null);
				k.Handled = true;
			}
		}

		/// <summary>
		/// If either box holds non-numeric text, both are reset to their defaults and the current
		/// page is reloaded without stepping. Otherwise skip advances by one page, for example 0 to
		/// 100 with count 100.
		/// </summary>
		private void tNext_Click(object sender, EventArgs e)
		{
			bool manualChange = false;
			if (SkipValue == -1) {
				SkipValue = 0;
				manualChange = true;
			}
			if (CountValue == -1) {
				CountValue = 100;
				manualChange = true;
			}
			if (!manualChange)
				SkipValue += CountValue;
			RenderGui();
		}

		/// <summary>
		/// Steps back one page. A negative result, such as 50 − 100 = −50, is reset to 0 by
		/// RenderMe when it next runs.
		/// </summary>
		private void tPrev_Click(object sender, EventArgs e)
		{
			bool manualChange = false;
			if (SkipValue == -1) {
				SkipValue = 0;
				manualChange = true;
			}
			if (CountValue == -1) {
				CountValue = 100;
				manualChange = true;
			}
			if (!manualChange)
				SkipValue -= CountValue;
			RenderGui();
		}

		#endregion
	}
}
