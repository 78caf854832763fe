/*
 * A Krypton dialog that adds documents to one MongoDB collection in two ways: typing a JSON
 * document into an editor page and saving it, or picking a BSON file and importing it. The public
 * constructor records the connection, database and collection, then chains to the private one,
 * which builds the controls. Each edit is checked as JSON, and the result is shown in the error
 * tip. Save and Import each open their own MMongo inside a using block. Import works only after
 * kOpen_Click has set _filepath.
 */
using System;
using System.Drawing;
using System.Windows.Forms;  
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Navigator;
using MongoDB.Bson;
namespace RenmeTo
{
    public class WinInsertDoc : KryptonForm
    {
        /// <summary>
        /// Used to open a new MMongo for every save or import.
        /// </summary>
        MConnection _conn;
        string _dbname;
        string _colname;
        /// <summary>
        /// Stays null until the user accepts the file dialog, and import refuses to run while it is
        /// null.
        /// </summary>
        string _filepath;
        private System.ComponentModel.IContainer components = null;
        private KryptonPanel kryptonPanel;
        private KryptonLabel kryptonLabel1;
        private KryptonButton kCancel;
        private KryptonButton kSave;
        private ComEditorWhale comEditor2;
        private ComErrorTip errorTip;
        private KryptonNavigator kryptonNavigator1;
        private KryptonPage kryptonPage1;
        private KryptonPage kryptonPage2;
        private KryptonComboBox kFileType;
        private KryptonLabel kryptonLabel2;
        private KryptonLabel kryptonLabel3;
        private KryptonButton kOpen;
        private KryptonButton kImport;
        private KryptonButton kCancel2;
        private KryptonCheckBox kStopOnError;
        private KryptonLabel kryptonLabel4;
        #region constructor
        /// <summary>
        /// Runs after the private constructor, so the title set here replaces the designer text,
        /// and the error tip loaded from resources is cleared.
        /// </summary>
        public WinInsertDoc(MConnection conn, string     dbname,
                            string colname ):this()
        {
             
            this.Text = colname; 
            _conn = conn;
            _dbname = dbname;
            _colname = colname;
            errorTip.Error = null;

        }
        WinInsertDoc()
        {
            _conn = null;
            _dbname = null;
            _colname = null;
            _filepath = null;

            // Must come before the next two lines, because those controls do not exist until it
            // runs; kFileType gets exactly one item, so index 0 is valid.
            InitializeComponent();
            kFileType.SelectedIndex = 0;
            this.kryptonNavigator1.SelectedIndex = 0;
            new FormState(this, "INSERTDOC");
        }
        #endregion

        #region event
        /// <summary>
        /// Setting DialogResult to None keeps the dialog open on invalid JSON. Setting it to OK
        /// before the insert means the dialog closes after this handler either way, and a failure
        /// is only reported through WinMessage.
        /// </summary>
        private void kSave_Click(object sender, EventArgs e)
        {
            string error;
            if (!MJavaScript.ValidJson(comEditor2.Text,
                                out error))
            {
                this.DialogResult = DialogResult.None;
                KryptonMessageBox.Show(this, "文档未通过校验,需要解决字段名称是否重复,请打开日志");
                return;
            }
            this.DialogResult = DialogResult.OK;
            try
            {
                BsonDocument bo;
                // Parsing happens inside the try, so a parse exception reaches the same catch as
                // an insert failure.
                using (MMongo mmongo = new MMongo(_conn).Open())
                {
                    bo = MJavaScript.ParseJsonDocument(comEditor2.Text);
                    mmongo.Collections.Insert(_dbname, _colname, bo);
                }
                // Logs the raw editor text, not the parsed document, and only when a history
                // object exists.
                var history = MGlobal.Get().History;
                if (history != null)
                    history.AddUnitCommand(string.Format
                                          ("Collection {0} create new Document : {1}",
                                          _colname,comEditor2.Text));    
            }
            catch (Exception ex)
            {  
                DialogResult res = new WinMessage("插入集合" + _colname + "内的文档时失败.",
                                                  ex).ShowDialog(this); 
            }

        }
        /// <summary>
        /// Runs on every edit: a validation message shows in the error tip, and null clears it.
        /// </summary>
        private void comEditor2_CodeChanged(object sender, EventArgs e)
        {
            string error;
            if (!MJavaScript.ValidJson(comEditor2.Text,
                                out error))
                errorTip.Error = new Exception(error);
            else
                errorTip.Error = null;

        }

        /// <summary>
        /// The first Import call, with all flags false, gives count; the second gives count_succ.
        /// Example: count 10 and count_succ 8 shows "2 records ignored" and closes the form; equal
        /// counts show both totals and leave it open.
        /// </summary>
        private void kImport_Click(object sender, EventArgs e)
        { 
            if (_filepath != null)
            {
                int count = 0;
                int count_succ = 0;
                using (MMongo mmongo = new MMongo(_conn).Open())
                {
                    try
                    {
                    count = mmongo.Collections.Import(_dbname, _colname,
                                     _filepath, false, false, false);
                    // A count of zero stops here, before the second Import call.
                    if (count == 0)
                    {
                        DialogResult res = KryptonMessageBox.Show(this,
                            "选择的文件为空",
                            "提示");                         
                        return;
                    }
                    count_succ = mmongo.Collections.Import(_dbname, _colname,
                            _filepath, true, true, kStopOnError.Checked);

                    if (count != count_succ)
                    {
                        DialogResult res = KryptonMessageBox.Show(this,
                               (count - count_succ).ToString() + "条记录被忽略,分析文档验证失败",
                               "成功"); 
                        this.Close();
                        return;
                    }
                    DialogResult r = KryptonMessageBox.Show(this,
                                count_succ + "条记录成功导入" + "\r" + " 文档总数 " + count + "条",
                                "提示");
                    }
                    catch (Exception ex)
                    {
                        // Catches exceptions from either Import call.
                        new WinMessage("导入数据失败",ex).ShowDialog(this); 
                    }
                }
            }
            else
            {
                  KryptonMessageBox.Show(this,
                                    "选择文件后,按导入,开始导入数据",
                                    "提示");
            }

        }
        /// <summary>
        /// Only .BSON files are offered; cancelling keeps any earlier path.
        /// </summary>
        private void kOpen_Click(object sender, EventArgs e)
        {
            OpenFileDialog open = new OpenFileDialog();
            open.Title = "打开Bson文件";
            open.Multiselect = false;
            open.Filter = "BSON文件(*.BSON)|*.BSON;";
            if (open.ShowDialog(this) == DialogResult.OK)
                _filepath = open.FileName;
            open.Dispose();
        }
    #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out two pages: the first holds the editor, error tip, Save and Cancel, and the
        /// second holds the file type, Open, Import, Cancel and stop-on-error check box. It also
        /// wires the three Click handlers and CodeChanged. Every BeginInit and SuspendLayout is
        /// paired with EndInit and ResumeLayout at the end.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinInsertDoc));
            this.kryptonPanel = new KryptonPanel();
            this.kryptonNavigator1 = new KryptonNavigator();
            this.kryptonPage1 = new KryptonPage();
            this.kryptonLabel1 = new KryptonLabel();
            this.kSave = new KryptonButton();
            this.kCancel = new KryptonButton();
            this.kryptonPage2 = new KryptonPage();
            this.kImport = new KryptonButton();
            this.kCancel2 = new KryptonButton();
            this.kOpen = new KryptonButton();
            this.kryptonLabel3 = new KryptonLabel();
            this.kFileType = new KryptonComboBox();
            this.kryptonLabel2 = new KryptonLabel();
            this.kryptonLabel4 = new KryptonLabel();
            this.kStopOnError = new KryptonCheckBox();
            this.comEditor2 = new ComEditorWhale();
            this.errorTip = new ComErrorTip();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
            this.kryptonPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonNavigator1)).BeginInit();
            this.kryptonNavigator1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage1)).BeginInit();
            this.kryptonPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage2)).BeginInit();
            this.kryptonPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kFileType)).BeginInit();
            this.SuspendLayout();
            // 
            // kryptonPanel
            // 
            this.kryptonPanel.Controls.Add(this.kryptonNavigator1);
            this.kryptonPanel.Dock = (DockStyle)Literals.IntLookup.ae(17896);
            this.kryptonPanel.Location = new Point(Literals.IntLookup.ae(17900), Literals.IntLookup.ae(17904));
            this.kryptonPanel.Name = Literals.StringLookup.ag(1710);
            this.kryptonPanel.Size = new Size(Literals.IntLookup.ae(17908), Literals.IntLookup.ae(17912));
            this.kryptonPanel.TabIndex = Literals.IntLookup.ae(17916);
            // 
            // kryptonNavigator1
            // 
            this.kryptonNavigator1.AllowTabFocus = Literals.IntLookup.ae(17920) != 0;
            this.kryptonNavigator1.Button.CloseButton.AllowInheritImage = Literals.IntLookup.ae(17924) != 0;
            this.kryptonNavigator1.Button.CloseButton.UniqueName = Literals.StringLookup.ag(33650);
            this.kryptonNavigator1.Button.ContextButton.AllowInheritImage = Literals.IntLookup.ae(17928) != 0;
            this.kryptonNavigator1.Button.ContextButton.UniqueName = Literals.StringLookup.ag(33715);
            this.kryptonNavigator1.Dock = (DockStyle)Literals.IntLookup.ae(17932);
            this.kryptonNavigator1.Location = new Point(Literals.IntLookup.ae(17936), Literals.IntLookup.ae(17940));
            this.kryptonNavigator1.Name = Literals.StringLookup.ag(8845);
            this.kryptonNavigator1.NavigatorMode = (NavigatorMode)Literals.IntLookup.ae(17944);
            this.kryptonNavigator1.PageBackStyle = (PaletteBackStyle)Literals.IntLookup.ae(17948);
            this.kryptonNavigator1.Pages.AddRange(new KryptonPage[] {
            this.kryptonPage1,
            this.kryptonPage2});
            this.kryptonNavigator1.SelectedIndex = Literals.IntLookup.ae(17964);
            this.kryptonNavigator1.Size = new Size(Literals.IntLookup.ae(17968), Literals.IntLookup.ae(17972));
            this.kryptonNavigator1.TabIndex = Literals.IntLookup.ae(17976);
            this.kryptonNavigator1.Text = Literals.StringLookup.ag(8845);
            // 
            // kryptonPage1
            // 
            this.kryptonPage1.AutoHiddenSlideSize = new Size(Literals.IntLookup.ae(17980), Literals.IntLookup.ae(17984));
            this.kryptonPage1.Controls.Add(this.comEditor2);
            this.kryptonPage1.Controls.Add(this.errorTip);
            this.kryptonPage1.Controls.Add(this.kryptonLabel1);
            this.kryptonPage1.Controls.Add(this.kSave);
            this.kryptonPage1.Controls.Add(this.kCancel);
            this.kryptonPage1.Flags = Literals.IntLookup.ae(17988);
            this.kryptonPage1.LastVisibleSet = Literals.IntLookup.ae(17992) != 0;
            this.kryptonPage1.MinimumSize = new Size(Literals.IntLookup.ae(17996), Literals.IntLookup.ae(18000));
            this.kryptonPage1.Name = Literals.StringLookup.ag(33780);
            this.kryptonPage1.Size = new Size(Literals.IntLookup.ae(18004), Literals.IntLookup.ae(18008));
            this.kryptonPage1.Text = Literals.StringLookup.ag(33805);
            this.kryptonPage1.ToolTipTitle = Literals.StringLookup.ag(33840);
            this.kryptonPage1.UniqueName = Literals.StringLookup.ag(33903);
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new Point(Literals.IntLookup.ae(18012), Literals.IntLookup.ae(18016));
            this.kryptonLabel1.Name = Literals.StringLookup.ag(14468);
            this.kryptonLabel1.Size = new Size(Literals.IntLookup.ae(18020), Literals.IntLookup.ae(18024));
            this.kryptonLabel1.TabIndex = Literals.IntLookup.ae(18028);
            this.kryptonLabel1.Values.Text = Literals.StringLookup.ag(33968);
            // 
            // kSave
            // 
            this.kSave.Anchor = (AnchorStyles)Literals.IntLookup.ae(18032);
            this.kSave.Location = new Point(Literals.IntLookup.ae(18036), Literals.IntLookup.ae(18040));
            this.kSave.Name = Literals.StringLookup.ag(27165);
            this.kSave.Size = new Size(Literals.IntLookup.ae(18044), Literals.IntLookup.ae(18048));
            this.kSave.TabIndex = Literals.IntLookup.ae(18052);
            this.kSave.Values.Text = Literals.StringLookup.ag(34029);
            this.kSave.Click += new EventHandler(this.kSave_Click);
            // 
            // kCancel
            // 
            this.kCancel.Anchor = (AnchorStyles)Literals.IntLookup.ae(18056);
            this.kCancel.DialogResult = (DialogResult)Literals.IntLookup.ae(18060);
            this.kCancel.Location = new Point(Literals.IntLookup.ae(18064), Literals.IntLookup.ae(18068));
            this.kCancel.Name = Literals.StringLookup.ag(14823);
            this.kCancel.Size = new Size(Literals.IntLookup.ae(18072), Literals.IntLookup.ae(18076));
            this.kCancel.TabIndex = Literals.IntLookup.ae(18080);
            this.kCancel.Values.Text = Literals.StringLookup.ag(14);
            // 
            // kryptonPage2
            // 
            this.kryptonPage2.AutoHiddenSlideSize = new Size(Literals.IntLookup.ae(18084), Literals.IntLookup.ae(18088));
            this.kryptonPage2.Controls.Add(this.kStopOnError);
            this.kryptonPage2.Controls.Add(this.kryptonLabel4);
            this.kryptonPage2.Controls.Add(this.kImport);
            this.kryptonPage2.Controls.Add(this.kCancel2);
            this.kryptonPage2.Controls.Add(this.kOpen);
            this.kryptonPage2.Controls.Add(this.kryptonLabel3);
            this.kryptonPage2.Controls.Add(this.kFileType);
            this.kryptonPage2.Controls.Add(this.kryptonLabel2);
            this.kryptonPage2.Flags = Literals.IntLookup.ae(18092);
            this.kryptonPage2.LastVisibleSet = Literals.IntLookup.ae(18096) != 0;
            this.kryptonPage2.MinimumSize = new Size(Literals.IntLookup.ae(18100), Literals.IntLookup.ae(18104));
            this.kryptonPage2.Name = Literals.StringLookup.ag(34042);
            this.kryptonPage2.Size = new Size(Literals.IntLookup.ae(18108), Literals.IntLookup.ae(18112));
            this.kryptonPage2.Text = Literals.StringLookup.ag(34067);
            this.kryptonPage2.ToolTipTitle = Literals.StringLookup.ag(8898);
            this.kryptonPage2.UniqueName = Literals.StringLookup.ag(34118);
            // 
            // kImport
            // 
            this.kImport.Anchor = (AnchorStyles)Literals.IntLookup.ae(18116);
            this.kImport.Location = new Point(Literals.IntLookup.ae(18120), Literals.IntLookup.ae(18124));
            this.kImport.Name = Literals.StringLookup.ag(34183);
            this.kImport.Size = new Size(Literals.IntLookup.ae(18128), Literals.IntLookup.ae(18132));
            this.kImport.TabIndex = Literals.IntLookup.ae(18136);
            this.kImport.Values.Text = Literals.StringLookup.ag(1);
            this.kImport.Click += new EventHandler(this.kImport_Click);
            // 
            // kCancel2
            // 
            this.kCancel2.Anchor = (AnchorStyles)Literals.IntLookup.ae(18140);
            this.kCancel2.DialogResult = (DialogResult)Literals.IntLookup.ae(18144);
            this.kCancel2.Location = new Point(Literals.IntLookup.ae(18148), Literals.IntLookup.ae(18152));
            this.kCancel2.Name = Literals.StringLookup.ag(34198);
            this.kCancel2.Size = new Size(Literals.IntLookup.ae(18156), Literals.IntLookup.ae(18160));
            this.kCancel2.TabIndex = Literals.IntLookup.ae(18164);
            this.kCancel2.Values.Text = Literals.StringLookup.ag(14);
            // 
            // kOpen
            // 
            this.kOpen.Location = new Point(Literals.IntLookup.ae(18168), Literals.IntLookup.ae(18172));
            this.kOpen.Name = Literals.StringLookup.ag(34215);
            this.kOpen.Size = new Size(Literals.IntLookup.ae(18176), Literals.IntLookup.ae(18180));
            this.kOpen.TabIndex = Literals.IntLookup.ae(18184);
            this.kOpen.Values.Text = Literals.StringLookup.ag(34226);
            this.kOpen.Click += new EventHandler(this.kOpen_Click);
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.Location = new Point(Literals.IntLookup.ae(18188), Literals.IntLookup.ae(18192));
            this.kryptonLabel3.Name = Literals.StringLookup.ag(14319);
            this.kryptonLabel3.Size = new Size(Literals.IntLookup.ae(18196), Literals.IntLookup.ae(18200));
            this.kryptonLabel3.TabIndex = Literals.IntLookup.ae(18204);
            this.kryptonLabel3.Values.Text = Literals.StringLookup.ag(34241);
            // 
            // kFileType
            // 
            this.kFileType.Anchor = (AnchorStyles)Literals.IntLookup.ae(18208);
            this.kFileType.DropDownStyle = (ComboBoxStyle)Literals.IntLookup.ae(18212);
            this.kFileType.DropDownWidth = Literals.IntLookup.ae(18216);
            this.kFileType.Items.AddRange(new object[] {
            Literals.StringLookup.ag(34266)});
            this.kFileType.Location = new Point(Literals.IntLookup.ae(18228), Literals.IntLookup.ae(18232));
            this.kFileType.Name = Literals.StringLookup.ag(34295);
            this.kFileType.Size = new Size(Literals.IntLookup.ae(18236), Literals.IntLookup.ae(18240));
            this.kFileType.TabIndex = Literals.IntLookup.ae(18244);
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new Point(Literals.IntLookup.ae(18248), Literals.IntLookup.ae(18252));
            this.kryptonLabel2.Name = Literals.StringLookup.ag(13987);
            this.kryptonLabel2.Size = new Size(Literals.IntLookup.ae(18256), Literals.IntLookup.ae(18260));
            this.kryptonLabel2.TabIndex = Literals.IntLookup.ae(18264);
            this.kryptonLabel2.Values.Text = Literals.StringLookup.ag(34314);
            // 
            // kryptonLabel4
            // 
            this.kryptonLabel4.Location = new Point(Literals.IntLookup.ae(18268), Literals.IntLookup.ae(18272));
            this.kryptonLabel4.Name = Literals.StringLookup.ag(14279);
            this.kryptonLabel4.Size = new Size(Literals.IntLookup.ae(18276), Literals.IntLookup.ae(18280));
            this.kryptonLabel4.TabIndex = Literals.IntLookup.ae(18284);
            this.kryptonLabel4.Values.Text = Literals.StringLookup.ag(34349);
            // 
            // kStopOnError
            // 
            this.kStopOnError.Location = new Point(Literals.IntLookup.ae(18288), Literals.IntLookup.ae(18292));
            this.kStopOnError.Name = Literals.StringLookup.ag(34378);
            this.kStopOnError.Size = new Size(Literals.IntLookup.ae(18296), Literals.IntLookup.ae(18300));
            this.kStopOnError.TabIndex = Literals.IntLookup.ae(18304);
            this.kStopOnError.Values.Text = "";
            // 
            // comEditor2
            // 
            this.comEditor2.Anchor = (AnchorStyles)Literals.IntLookup.ae(18308);
            this.comEditor2.BackColor = SystemColors.Control;
            this.comEditor2.BorderStyle = (BorderStyle)Literals.IntLookup.ae(18312);
            this.comEditor2.CodeFont = new Font(Literals.StringLookup.ag(8489), Literals.IntLookup.hv(18316));
            this.comEditor2.HighlightBraces = Literals.IntLookup.ae(18320) != 0;
            this.comEditor2.HighlightSyntax = Literals.IntLookup.ae(18324) != 0;
            this.comEditor2.LineNumbers = Literals.IntLookup.ae(18328) != 0;
            this.comEditor2.Location = new Point(Literals.IntLookup.ae(18332), Literals.IntLookup.ae(18336));
            this.comEditor2.Name = Literals.StringLookup.ag(34403);
            this.comEditor2.Size = new Size(Literals.IntLookup.ae(18340), Literals.IntLookup.ae(18344));
            this.comEditor2.TabIndex = Literals.IntLookup.ae(18348);
            this.comEditor2.CodeChanged += new EventHandler(this.comEditor2_CodeChanged);
            // 
            // errorTip
            // 
            this.errorTip.Anchor = (AnchorStyles)Literals.IntLookup.ae(18352);
            this.errorTip.BackColor = Color.Transparent;
            this.errorTip.Error = (Exception)resources.GetObject(Literals.StringLookup.ag(34424));
            this.errorTip.Font = new Font(Literals.StringLookup.ag(667), Literals.IntLookup.hv(18356), (FontStyle)Literals.IntLookup.ae(18360), (GraphicsUnit)Literals.IntLookup.ae(18364), (byte)Literals.IntLookup.ae(18368));
            this.errorTip.Location = new Point(Literals.IntLookup.ae(18372), Literals.IntLookup.ae(18376));
            this.errorTip.MaximumSize = new Size(Literals.IntLookup.ae(18380), Literals.IntLookup.ae(18384));
            this.errorTip.MinimumSize = new Size(Literals.IntLookup.ae(18388), Literals.IntLookup.ae(18392));
            this.errorTip.Name = Literals.StringLookup.ag(34453);
            this.errorTip.Placement = (DevExpress.Utils.ToolTipLocation)Literals.IntLookup.ae(18396);
            this.errorTip.Size = new Size(Literals.IntLookup.ae(18400), Literals.IntLookup.ae(18404));
            this.errorTip.TabIndex = Literals.IntLookup.ae(18408);
            this.errorTip.TipTitle = "";
            // 
            // WinInsertDoc
            // 
            this.AutoScaleDimensions = new SizeF(Literals.IntLookup.hv(18412), Literals.IntLookup.hv(18416));
            this.AutoScaleMode = (AutoScaleMode)Literals.IntLookup.ae(18420);
            this.ClientSize = new Size(Literals.IntLookup.ae(18424), Literals.IntLookup.ae(18428));
            this.Controls.Add(this.kryptonPanel);
            this.Font = new Font(Literals.StringLookup.ag(667), Literals.IntLookup.hv(18432), (FontStyle)Literals.IntLookup.ae(18436), (GraphicsUnit)Literals.IntLookup.ae(18440), (byte)Literals.IntLookup.ae(18444));
            this.Icon = (Icon)resources.GetObject(Literals.StringLookup.ag(1489));
            this.MaximizeBox = Literals.IntLookup.ae(18448) != 0;
            this.MinimizeBox = Literals.IntLookup.ae(18452) != 0;
            this.Name = Literals.StringLookup.ag(34470);
            this.ShowIcon = Literals.IntLookup.ae(18456) != 0;
            this.ShowInTaskbar = Literals.IntLookup.ae(18460) != 0;
            this.StartPosition = (FormStartPosition)Literals.IntLookup.ae(18464);
            this.Text = Literals.StringLookup.ag(34470);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
            this.kryptonPanel.ResumeLayout(Literals.IntLookup.ae(18468) != 0);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonNavigator1)).EndInit();
            this.kryptonNavigator1.ResumeLayout(Literals.IntLookup.ae(18472) != 0);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage1)).EndInit();
            this.kryptonPage1.ResumeLayout(Literals.IntLookup.ae(18476) != 0);
            this.kryptonPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPage2)).EndInit();
            this.kryptonPage2.ResumeLayout(Literals.IntLookup.ae(18480) != 0);
            this.kryptonPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kFileType)).EndInit();
            this.ResumeLayout(Literals.IntLookup.ae(18484) != 0);
        }
    }
}
