/*
 * A modal dialog for choosing how GridFS files are named from a folder and what to do when a
 * target file already exists. The constructor stores the base folder and calls BuildGui, which
 * restores the last accepted choices from static fields and enables the folder controls only when
 * that folder can be listed. Changing the separator combo calls UpdatePaths to refresh the path
 * previews. The ShowDialog overloads copy the selections back into the static fields only on OK,
 * so later instances open with them, while the properties read the live control states.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace RenmeTo
{
  public class WinGridOptions : ComponentFactory.Krypton.Toolkit.KryptonForm,IMGridFSOptions
  {
    #region Variables

    private string
      _basePath = null,
      _pathLabel = "Path as Filename[...]",
      _folders = "Root\\Folder\\Folder";
    /// <summary>
    /// Static, so the setting is shared by every instance and kept between dialogs; it stays null
    /// until the first BuildGui takes the combo's first item.
    /// </summary>
    private static string _sep=null;
    private static GridFileAction _action=GridFileAction.Rename;
    private static bool _useFilenames = false;
    private static bool _ignoreSubFolder = false;

    private System.ComponentModel.IContainer components = null;
    private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel;
    private ComponentFactory.Krypton.Toolkit.KryptonGroupBox kryptonGroupBox1;
    private ComponentFactory.Krypton.Toolkit.KryptonRadioButton kPathAsFilename;
    private ComponentFactory.Krypton.Toolkit.KryptonLabel kSeparatorLabel;
    private ComponentFactory.Krypton.Toolkit.KryptonLabel kFolderLabel;
    private ComponentFactory.Krypton.Toolkit.KryptonComboBox kSeparator;
    public ComponentFactory.Krypton.Toolkit.KryptonLabel kSelectedPath;
    public ComponentFactory.Krypton.Toolkit.KryptonRadioButton kFilenameOnly;
    private ComponentFactory.Krypton.Toolkit.KryptonGroupBox kryptonGroupBox2;
    public ComponentFactory.Krypton.Toolkit.KryptonRadioButton kQuit;
    public ComponentFactory.Krypton.Toolkit.KryptonRadioButton kRename;
    public ComponentFactory.Krypton.Toolkit.KryptonRadioButton kSkip;
    public ComponentFactory.Krypton.Toolkit.KryptonRadioButton kOverwrite;
    public ComponentFactory.Krypton.Toolkit.KryptonRadioButton kryptonRadioButton5;
    public ComponentFactory.Krypton.Toolkit.KryptonRadioButton kryptonRadioButton6;
    public ComponentFactory.Krypton.Toolkit.KryptonRadioButton kryptonRadioButton7;
    public ComponentFactory.Krypton.Toolkit.KryptonRadioButton kryptonRadioButton8;
    private ComponentFactory.Krypton.Toolkit.KryptonCheckBox kIgnoreSubFolders;
    private ComponentFactory.Krypton.Toolkit.VisualTaskDialog.MessageButton kCancel;
    private ComponentFactory.Krypton.Toolkit.VisualTaskDialog.MessageButton kOk;
    #endregion Variables

    #region Construction
    /// <summary>
    /// A window for selecting options relating to exporting and importing of Gridfs objects.
    /// </summary>
    public WinGridOptions(string basePath)
    {
      InitializeComponent();
      
      _basePath = basePath;
      // A null path becomes empty, so UpdatePaths can call Replace on it and BuildGui treats it as
      // having no folder.
      if (_basePath==null)
        _basePath = "";
      BuildGui();
    }
    #endregion Construction

    #region Methods
    private void BuildGui()
    {
      if (_sep == null )
        _sep = kSeparator.Items[0].ToString();
      kSeparator.SelectedItem = _sep;
      // Called directly so the preview labels are filled even when setting SelectedItem raises no
      // change event.
      kSeparator_SelectedIndexChanged(null, null);
      int numFolders = 0;
      kPathAsFilename.Enabled = kFolderLabel.Enabled = 
        kSeparatorLabel.Enabled = kSelectedPath.Enabled = kSeparator.Enabled= false;
      if (!string.IsNullOrEmpty(_basePath))
      {
        // GetDirectories throws if the folder is missing or unreadable; the empty catch then
        // leaves the folder controls disabled and numFolders at 0.
        try
        {
          DirectoryInfo dir = new DirectoryInfo(_basePath);
          numFolders = dir.GetDirectories("*").Length;
          kPathAsFilename.Enabled = kFolderLabel.Enabled = 
            kSeparatorLabel.Enabled = kSelectedPath.Enabled = kSeparator.Enabled = true;
        }
        catch { }
      }
      kIgnoreSubFolders.Checked = _ignoreSubFolder;
      // The checkbox is shown only when the base folder has at least one subfolder.
      kIgnoreSubFolders.Visible = numFolders > 0;
      kFilenameOnly.Checked = _useFilenames;
      kPathAsFilename.Checked = _useFilenames == false;
      
      // Without a folder only the file name can be used.
      if (!kPathAsFilename.Enabled)
      {
        kPathAsFilename.Checked = false;
        kFilenameOnly.Checked = true;
      }
      // An action with no matching case leaves all four buttons as the designer set them.
      switch(_action)
      {
        case GridFileAction.Rename: kRename.Checked = true; break;
        case GridFileAction.Skip: kSkip.Checked = true; break;
        case GridFileAction.Quit: kQuit.Checked = true; break;
        case GridFileAction.Overwrite: kOverwrite.Checked = true; break;
      }
    }
    private void UpdatePaths()
    {
      // Forward slashes become backslashes and doubled backslashes are collapsed in one pass, e.g.
      // "C:/data//x" becomes "C:\data\\x" and then "C:\data\x".
      string temp = _basePath.Replace(@"/", @"\").Replace(@"\\", @"\");
      kSelectedPath.Text = temp.Replace(@"\", kSeparator.SelectedItem.ToString());
      // With "/" selected, the label reads "Root/Folder/Folder as Filename[...]".
      kPathAsFilename.Text = _pathLabel.Replace("Path", _folders.Replace(@"\", kSeparator.SelectedItem.ToString()));
    }
    private void kSeparator_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdatePaths();
    }
    /// <summary>
    /// Hides the base method, so it runs only through a WinGridOptions reference. Settings whose
    /// controls were disabled or hidden are not saved, so a forced "Filename only" does not replace
    /// the stored preference.
    /// </summary>
    public new DialogResult ShowDialog(IWin32Window owner)
    {
      DialogResult response = base.ShowDialog(owner);

      if (response == DialogResult.OK)
      {
        _sep = this.FolderSeparator;
        _action = this.FileExistsAction;
        if (kPathAsFilename.Enabled)
          _useFilenames = this.kFilenameOnly.Checked;
        if (kIgnoreSubFolders.Visible)
          _ignoreSubFolder = kIgnoreSubFolders.Checked;
      }
      return response;
    }
    public new DialogResult ShowDialog()
    {
      return ShowDialog(null);
    }
    #endregion Methods

    #region Properties
    public string BaseFolder { get { return _basePath; } }
    public GridFileAction FileExistsAction
    {
      get 
      {
        // Buttons are tested in order: Rename, Overwrite, Skip; if none is checked the result is
        // Quit.
        if (kRename.Checked)
          return GridFileAction.Rename;
        else if (kOverwrite.Checked)
          return GridFileAction.Overwrite;
        else if (kSkip.Checked )
          return GridFileAction.Skip;
        else
          return GridFileAction.Quit; 
      }
    }
    public bool UseFilename { get { return kFilenameOnly.Checked; } }
    /// <summary>
    /// Reads the checkbox even when it is hidden, where it still holds the restored value.
    /// </summary>
    public bool ProcessSubFolders { get { return kIgnoreSubFolders.Checked == false; } }
    /// <summary>
    /// Depends on BuildGui having selected an item; a null SelectedItem would throw here.
    /// </summary>
    public string FolderSeparator { get { return kSeparator.SelectedItem.ToString(); } }
    #endregion Properties
    
    private void kQuit_CheckedChanged(object sender, EventArgs e)
    {
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code
    /// <summary>
    /// kOk and kCancel carry DialogResult values, so clicking either closes the dialog with OK or
    /// Cancel.
    /// </summary>
    private void InitializeComponent()
    {
      this.kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
      this.kOk = new ComponentFactory.Krypton.Toolkit.VisualTaskDialog.MessageButton();
      this.kryptonGroupBox1 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
      this.kSeparator = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
      this.kSelectedPath = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
      this.kSeparatorLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
      this.kFolderLabel = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
      this.kPathAsFilename = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
      this.kFilenameOnly = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
      this.kIgnoreSubFolders = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
      this.kCancel = new ComponentFactory.Krypton.Toolkit.VisualTaskDialog.MessageButton();
      this.kryptonGroupBox2 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
      this.kQuit = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
      this.kRename = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
      this.kSkip = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
      this.kOverwrite = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
      this.kryptonRadioButton5 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
      this.kryptonRadioButton6 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
      this.kryptonRadioButton7 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
      this.kryptonRadioButton8 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
      ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
      this.kryptonPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1.Panel)).BeginInit();
      this.kryptonGroupBox1.Panel.SuspendLayout();
      this.kryptonGroupBox1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.kSeparator)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox2.Panel)).BeginInit();
      this.kryptonGroupBox2.Panel.SuspendLayout();
      this.kryptonGroupBox2.SuspendLayout();
      this.SuspendLayout();
      // 
      // kryptonPanel
      // 
      this.kryptonPanel.Controls.Add(this.kOk);
      this.kryptonPanel.Controls.Add(this.kryptonGroupBox1);
      this.kryptonPanel.Controls.Add(this.kIgnoreSubFolders);
      this.kryptonPanel.Controls.Add(this.kCancel);
      this.kryptonPanel.Controls.Add(this.kryptonGroupBox2);
      this.kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
      this.kryptonPanel.Name = "kryptonPanel";
      this.kryptonPanel.Size = new System.Drawing.Size(380, 303);
      this.kryptonPanel.TabIndex = 0;
      // 
      // kOk
      // 
      this.kOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.kOk.IgnoreAltF4 = false;
      this.kOk.Location = new System.Drawing.Point(212, 266);
      this.kOk.Name = "kOk";
      this.kOk.Size = new System.Drawing.Size(75, 25);
      this.kOk.TabIndex = 3;
      this.kOk.Values.Text = "OK";
      // 
      // kryptonGroupBox1
      // 
      this.kryptonGroupBox1.CaptionStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.GroupBoxCaption;
      this.kryptonGroupBox1.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.ControlGroupBox;
      this.kryptonGroupBox1.Location = new System.Drawing.Point(12, 12);
      this.kryptonGroupBox1.Name = "kryptonGroupBox1";
      // 
      // kryptonGroupBox1.Panel
      // 
      this.kryptonGroupBox1.Panel.Controls.Add(this.kSeparator);
      this.kryptonGroupBox1.Panel.Controls.Add(this.kSelectedPath);
      this.kryptonGroupBox1.Panel.Controls.Add(this.kSeparatorLabel);
      this.kryptonGroupBox1.Panel.Controls.Add(this.kFolderLabel);
      this.kryptonGroupBox1.Panel.Controls.Add(this.kPathAsFilename);
      this.kryptonGroupBox1.Panel.Controls.Add(this.kFilenameOnly);
      this.kryptonGroupBox1.Size = new System.Drawing.Size(356, 132);
      this.kryptonGroupBox1.TabIndex = 0;
      this.kryptonGroupBox1.Values.Heading = "Folders";
      // 
      // kSeparator
      // 
      this.kSeparator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.kSeparator.DropDownWidth = 60;
      this.kSeparator.Items.AddRange(new object[] {
            "\\",
            "/"});
      this.kSeparator.Location = new System.Drawing.Point(80, 30);
      this.kSeparator.Name = "kSeparator";
      this.kSeparator.Size = new System.Drawing.Size(60, 21);
      this.kSeparator.TabIndex = 3;
      this.kSeparator.SelectedIndexChanged += new System.EventHandler(this.kSeparator_SelectedIndexChanged);
      // 
      // kSelectedPath
      // 
      this.kSelectedPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.kSelectedPath.AutoSize = false;
      this.kSelectedPath.Location = new System.Drawing.Point(80, 6);
      this.kSelectedPath.Name = "kSelectedPath";
      this.kSelectedPath.Size = new System.Drawing.Size(264, 20);
      this.kSelectedPath.TabIndex = 1;
      this.kSelectedPath.Values.Text = "Selected path";
      // 
      // kSeparatorLabel
      // 
      this.kSeparatorLabel.Location = new System.Drawing.Point(6, 32);
      this.kSeparatorLabel.Name = "kSeparatorLabel";
      this.kSeparatorLabel.Size = new System.Drawing.Size(68, 20);
      this.kSeparatorLabel.TabIndex = 2;
      this.kSeparatorLabel.Values.Text = "Separator:";
      // 
      // kFolderLabel
      // 
      this.kFolderLabel.Location = new System.Drawing.Point(6, 6);
      this.kFolderLabel.Name = "kFolderLabel";
      this.kFolderLabel.Size = new System.Drawing.Size(49, 20);
      this.kFolderLabel.TabIndex = 0;
      this.kFolderLabel.Values.Text = "Folder:";
      // 
      // kPathAsFilename
      // 
      this.kPathAsFilename.Location = new System.Drawing.Point(6, 60);
      this.kPathAsFilename.Name = "kPathAsFilename";
      this.kPathAsFilename.Size = new System.Drawing.Size(240, 20);
      this.kPathAsFilename.TabIndex = 4;
      this.kPathAsFilename.Values.Text = "Path as Filename[...]";
      // 
      // kFilenameOnly
      // 
      this.kFilenameOnly.Location = new System.Drawing.Point(6, 84);
      this.kFilenameOnly.Name = "kFilenameOnly";
      this.kFilenameOnly.Size = new System.Drawing.Size(240, 20);
      this.kFilenameOnly.TabIndex = 5;
      this.kFilenameOnly.Values.Text = "Filename only";
      // 
      // kIgnoreSubFolders
      // 
      this.kIgnoreSubFolders.Location = new System.Drawing.Point(12, 150);
      this.kIgnoreSubFolders.Name = "kIgnoreSubFolders";
      this.kIgnoreSubFolders.Size = new System.Drawing.Size(200, 20);
      this.kIgnoreSubFolders.TabIndex = 1;
      this.kIgnoreSubFolders.Values.Text = "Ignore sub-folders";
      // 
      // kCancel
      // 
      this.kCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.kCancel.IgnoreAltF4 = false;
      this.kCancel.Location = new System.Drawing.Point(293, 266);
      this.kCancel.Name = "kCancel";
      this.kCancel.Size = new System.Drawing.Size(75, 25);
      this.kCancel.TabIndex = 4;
      this.kCancel.Values.Text = "Cancel";
      // 
      // kryptonGroupBox2
      // 
      this.kryptonGroupBox2.CaptionStyle = ComponentFactory.Krypton.Toolkit.LabelStyle.GroupBoxCaption;
      this.kryptonGroupBox2.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.ControlGroupBox;
      this.kryptonGroupBox2.Location = new System.Drawing.Point(12, 176);
      this.kryptonGroupBox2.Name = "kryptonGroupBox2";
      // 
      // kryptonGroupBox2.Panel
      // 
      this.kryptonGroupBox2.Panel.Controls.Add(this.kQuit);
      this.kryptonGroupBox2.Panel.Controls.Add(this.kRename);
      this.kryptonGroupBox2.Panel.Controls.Add(this.kSkip);
      this.kryptonGroupBox2.Panel.Controls.Add(this.kOverwrite);
      this.kryptonGroupBox2.Size = new System.Drawing.Size(356, 80);
      this.kryptonGroupBox2.TabIndex = 2;
      this.kryptonGroupBox2.Values.Heading = "If file exists";
      // 
      // kQuit
      // 
      this.kQuit.Location = new System.Drawing.Point(180, 30);
      this.kQuit.Name = "kQuit";
      this.kQuit.Size = new System.Drawing.Size(120, 20);
      this.kQuit.TabIndex = 3;
      this.kQuit.Values.Text = "Quit";
      this.kQuit.CheckedChanged += new System.EventHandler(this.kQuit_CheckedChanged);
      // 
      // kRename
      // 
      this.kRename.Location = new System.Drawing.Point(6, 6);
      this.kRename.Name = "kRename";
      this.kRename.Size = new System.Drawing.Size(120, 20);
      this.kRename.TabIndex = 0;
      this.kRename.Values.Text = "Rename";
      this.kRename.CheckedChanged += new System.EventHandler(this.kQuit_CheckedChanged);
      // 
      // kSkip
      // 
      this.kSkip.Location = new System.Drawing.Point(180, 6);
      this.kSkip.Name = "kSkip";
      this.kSkip.Size = new System.Drawing.Size(120, 20);
      this.kSkip.TabIndex = 2;
      this.kSkip.Values.Text = "Skip";
      this.kSkip.CheckedChanged += new System.EventHandler(this.kQuit_CheckedChanged);
      // 
      // kOverwrite
      // 
      this.kOverwrite.Location = new System.Drawing.Point(6, 30);
      this.kOverwrite.Name = "kOverwrite";
      this.kOverwrite.Size = new System.Drawing.Size(120, 20);
      this.kOverwrite.TabIndex = 1;
      this.kOverwrite.Values.Text = "Overwrite";
      this.kOverwrite.CheckedChanged += new System.EventHandler(this.kQuit_CheckedChanged);
      // 
      // kryptonRadioButton5
      // 
      this.kryptonRadioButton5.Location = new System.Drawing.Point(180, 30);
      this.kryptonRadioButton5.Name = "kryptonRadioButton5";
      this.kryptonRadioButton5.Size = new System.Drawing.Size(120, 20);
      this.kryptonRadioButton5.TabIndex = 3;
      this.kryptonRadioButton5.Values.Text = "Stop";
      // 
      // kryptonRadioButton6
      // 
      this.kryptonRadioButton6.Location = new System.Drawing.Point(6, 6);
      this.kryptonRadioButton6.Name = "kryptonRadioButton6";
      this.kryptonRadioButton6.Size = new System.Drawing.Size(120, 20);
      this.kryptonRadioButton6.TabIndex = 0;
      this.kryptonRadioButton6.Values.Text = "Rename";
      // 
      // kryptonRadioButton7
      // 
      this.kryptonRadioButton7.Location = new System.Drawing.Point(180, 6);
      this.kryptonRadioButton7.Name = "kryptonRadioButton7";
      this.kryptonRadioButton7.Size = new System.Drawing.Size(120, 20);
      this.kryptonRadioButton7.TabIndex = 2;
      this.kryptonRadioButton7.Values.Text = "Skip";
      // 
      // kryptonRadioButton8
      // 
      this.kryptonRadioButton8.Location = new System.Drawing.Point(6, 30);
      this.kryptonRadioButton8.Name = "kryptonRadioButton8";
      this.kryptonRadioButton8.Size = new System.Drawing.Size(120, 20);
      this.kryptonRadioButton8.TabIndex = 1;
      this.kryptonRadioButton8.Values.Text = "Overwrite";
      // 
      // WinGridOptions
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(380, 303);
      this.Controls.Add(this.kryptonPanel);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "WinGridOptions";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "GridFS Options";
      ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
      this.kryptonPanel.ResumeLayout(false);
      this.kryptonPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1.Panel)).EndInit();
      this.kryptonGroupBox1.Panel.ResumeLayout(false);
      this.kryptonGroupBox1.Panel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1)).EndInit();
      this.kryptonGroupBox1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.kSeparator)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox2.Panel)).EndInit();
      this.kryptonGroupBox2.Panel.ResumeLayout(false);
      this.kryptonGroupBox2.Panel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox2)).EndInit();
      this.kryptonGroupBox2.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion
  }
}
