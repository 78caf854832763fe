/*
 * Hosts a single ComFindBase, docked to fill the form, as a window that displays given BSON
 * documents. BuildGui, called by the constructor after InitializeComponent, turns off the finder's
 * tree menu, explore option, More menu, Explain tab, export and shell command, and clears its top
 * control. ShowDoc then shows the window and hands the finder a one-document array.
 */
using MongoDB.Bson;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RenmeTo
{
    public class WinExplore2 : ComponentFactory.Krypton.Toolkit.KryptonForm
    {
        private System.ComponentModel.IContainer components = null;

        public WinExplore2()
        {
            InitializeComponent();

            BuildGui();
        }

        #region Visual Windows Crap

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
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.comFindBase1 = new ComFindBase();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.comFindBase1);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(592, 498);
            this.kryptonPanel1.TabIndex = 1;
            // 
            // comFindBase1
            // 
            this.comFindBase1.Collection = null;
            this.comFindBase1.Connection = null;
            this.comFindBase1.Database = null;
            this.comFindBase1.ExplainTabVisible = false;
            this.comFindBase1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comFindBase1.LaunchNode = null;
            this.comFindBase1.Location = new System.Drawing.Point(60, 72);
            this.comFindBase1.MoreMenuVisible = false;
            this.comFindBase1.Name = "comFindBase1";
            this.comFindBase1.Size = new System.Drawing.Size(420, 281);
            this.comFindBase1.TabIndex = 0;
            // 
            // WinExplore2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(592, 498);
            this.Controls.Add(this.kryptonPanel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximizeBox = true;
            this.MinimizeBox = true;
            this.Name = "WinExplore2";
            this.ShowInTaskbar = true;
            this.Text = "findOne(...)";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        #region Build GUI
        /// <summary>
        /// These settings override the designer values: Dock replaces the fixed location and size,
        /// and the TreeMenu passed to CustomizeIt has Show and AllowExplore off.
        /// </summary>
        private void BuildGui()
        {
            TreeMenu tm = new TreeMenu();

            tm.Show = false;
            tm.AllowExplore = false;

            comFindBase1.Dock = DockStyle.Fill;
            comFindBase1.SetTopControl(null, 0);
            comFindBase1.MoreMenuVisible = false;
            comFindBase1.ExplainTabVisible = false;
            comFindBase1.CustomizeIt(tm, false/*exportVisible*/, false/*showShellCommand*/);
        }
        #endregion
        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComFindBase comFindBase1;

        public override string Text
        {
            get
            {
                return base.Text;
            }
            set
            {
                base.Text = value;
            }
        }

        /// <summary>
        /// Each call replaces the displayed set with just toShow, wrapped in a one-element array.
        /// </summary>
        public void ShowDoc(BsonDocument toShow)
        {
            Show();
            comFindBase1.BsonDocuments = new BsonDocument[] { toShow };
        }

    }
}
