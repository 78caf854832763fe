/*
 * A modal dialog that adds a login to a database, or replaces an existing one with a new password
 * and read-only flag. The caller picks Add or Edit in the constructor, then sets Connection and
 * Database (and Username in Edit) before showing it. On OK it opens a client through MMongo,
 * checks the input, writes the user and logs a history entry with the password masked. Rejected
 * input and errors leave the dialog open; only a completed save sets OK and closes it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ComponentFactory.Krypton.Docking;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Workspace;
using QWhale.Editor;
using QWhale.Syntax;
using QWhale.Syntax.Schemes;
using Syncfusion.Diagram.Windows;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using Renci.SshNet;
using System.Drawing;
using System.ComponentModel;
using Devart.Data.Universal;

namespace RenmeTo
{
    public class WinUser : KryptonForm,IMConnected,IMDatabase
    {
        #region Variables

        private System.ComponentModel.IContainer components = null;
        private KryptonPanel kryptonPanel1;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel panel2;
        private KryptonLabel kryptonLabel2;
        private KryptonTextBox kPassword;
        private KryptonTextBox kUsername;
        private KryptonLabel kryptonLabel1;
        private KryptonButton kCancel;
        private KryptonButton kOk;
        private KryptonCheckBox tReadOnly;

        /// <summary>
        /// History entries receive this mask in place of the typed password.
        /// </summary>
        private const string PasswordMask = "********";

        /// <summary>
        /// Set once at construction; it selects the captions in BuildGui and the branch kOk_Click
        /// runs.
        /// </summary>
        private Mode _mode;
        private string _database;
		private MConnection _connection;

		#endregion

		#region Constructor

		public WinUser(Mode mode)
        {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            _mode = mode;

            BuildGui();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the controls; BuildGui later replaces the window and title captions
        /// set here.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinUser));
            this.kryptonPanel1 = new KryptonPanel();
            this.kCancel = new KryptonButton();
            this.kOk = new KryptonButton();
            this.kryptonLabel2 = new KryptonLabel();
            this.kPassword = new KryptonTextBox();
            this.kUsername = new KryptonTextBox();
            this.kryptonLabel1 = new KryptonLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.tReadOnly = new KryptonCheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.tReadOnly);
            this.kryptonPanel1.Controls.Add(this.kCancel);
            this.kryptonPanel1.Controls.Add(this.kOk);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel2);
            this.kryptonPanel1.Controls.Add(this.kPassword);
            this.kryptonPanel1.Controls.Add(this.kUsername);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel1);
            this.kryptonPanel1.Controls.Add(this.panel1);
            this.kryptonPanel1.Dock = (DockStyle)Literals.IntLookup.ae(40352);
            this.kryptonPanel1.Location = new System.Drawing.Point(Literals.IntLookup.ae(40356), Literals.IntLookup.ae(40360));
            this.kryptonPanel1.Name = Literals.StringLookup.ag(1392);
            this.kryptonPanel1.Size = new System.Drawing.Size(Literals.IntLookup.ae(40364), Literals.IntLookup.ae(40368));
            this.kryptonPanel1.TabIndex = Literals.IntLookup.ae(40372);
            // 
            // kCancel
            // 
            this.kCancel.Anchor = (AnchorStyles)Literals.IntLookup.ae(40376);
            this.kCancel.DialogResult = (DialogResult)Literals.IntLookup.ae(40380);
            this.kCancel.Location = new System.Drawing.Point(Literals.IntLookup.ae(40384), Literals.IntLookup.ae(40388));
            this.kCancel.Name = Literals.StringLookup.ag(14823);
            this.kCancel.Size = new System.Drawing.Size(Literals.IntLookup.ae(40392), Literals.IntLookup.ae(40396));
            this.kCancel.TabIndex = Literals.IntLookup.ae(40400);
            this.kCancel.Values.Text = Literals.StringLookup.ag(24227);
            this.kCancel.Click += new System.EventHandler(this.kCancel_Click);
            // 
            // kOk
            // 
            this.kOk.Anchor = (AnchorStyles)Literals.IntLookup.ae(40404);
            this.kOk.Location = new System.Drawing.Point(Literals.IntLookup.ae(40408), Literals.IntLookup.ae(40412));
            this.kOk.Name = Literals.StringLookup.ag(14838);
            this.kOk.Size = new System.Drawing.Size(Literals.IntLookup.ae(40416), Literals.IntLookup.ae(40420));
            this.kOk.TabIndex = Literals.IntLookup.ae(40424);
            this.kOk.Values.Text = Literals.StringLookup.ag(31744);
            this.kOk.Click += new System.EventHandler(this.kOk_Click);
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new System.Drawing.Point(Literals.IntLookup.ae(40428), Literals.IntLookup.ae(40432));
            this.kryptonLabel2.Name = Literals.StringLookup.ag(13987);
            this.kryptonLabel2.Size = new System.Drawing.Size(Literals.IntLookup.ae(40436), Literals.IntLookup.ae(40440));
            this.kryptonLabel2.TabIndex = Literals.IntLookup.ae(40444);
            this.kryptonLabel2.Values.Text = Literals.StringLookup.ag(35999);
            // 
            // kPassword
            // 
            this.kPassword.Location = new System.Drawing.Point(Literals.IntLookup.ae(40448), Literals.IntLookup.ae(40452));
            this.kPassword.Name = Literals.StringLookup.ag(77178);
            this.kPassword.Size = new System.Drawing.Size(Literals.IntLookup.ae(40456), Literals.IntLookup.ae(40460));
            this.kPassword.TabIndex = Literals.IntLookup.ae(40464);
            // 
            // kUsername
            // 
            this.kUsername.Location = new System.Drawing.Point(Literals.IntLookup.ae(40468), Literals.IntLookup.ae(40472));
            this.kUsername.Name = Literals.StringLookup.ag(77197);
            this.kUsername.Size = new System.Drawing.Size(Literals.IntLookup.ae(40476), Literals.IntLookup.ae(40480));
            this.kUsername.TabIndex = Literals.IntLookup.ae(40484);
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(Literals.IntLookup.ae(40488), Literals.IntLookup.ae(40492));
            this.kryptonLabel1.Name = Literals.StringLookup.ag(14468);
            this.kryptonLabel1.Size = new System.Drawing.Size(Literals.IntLookup.ae(40496), Literals.IntLookup.ae(40500));
            this.kryptonLabel1.TabIndex = Literals.IntLookup.ae(40504);
            this.kryptonLabel1.Values.Text = Literals.StringLookup.ag(35967);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Controls.Add(this.lblTitle);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = (DockStyle)Literals.IntLookup.ae(40508);
            this.panel1.Location = new System.Drawing.Point(Literals.IntLookup.ae(40512), Literals.IntLookup.ae(40516));
            this.panel1.Name = Literals.StringLookup.ag(654);
            this.panel1.Size = new System.Drawing.Size(Literals.IntLookup.ae(40520), Literals.IntLookup.ae(40524));
            this.panel1.TabIndex = Literals.IntLookup.ae(40528);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = Literals.IntLookup.ae(40532) != 0;
            this.lblTitle.Font = new System.Drawing.Font(Literals.StringLookup.ag(667), Literals.IntLookup.hv(40536), (System.Drawing.FontStyle)Literals.IntLookup.ae(40540), (System.Drawing.GraphicsUnit)Literals.IntLookup.ae(40544), (byte)Literals.IntLookup.ae(40548));
            this.lblTitle.Location = new System.Drawing.Point(Literals.IntLookup.ae(40552), Literals.IntLookup.ae(40556));
            this.lblTitle.Name = Literals.StringLookup.ag(1735);
            this.lblTitle.Size = new System.Drawing.Size(Literals.IntLookup.ae(40560), Literals.IntLookup.ae(40564));
            this.lblTitle.TabIndex = Literals.IntLookup.ae(40568);
            this.lblTitle.Text = Literals.StringLookup.ag(77216);
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = (System.Drawing.Image)resources.GetObject(Literals.StringLookup.ag(770));
            this.panel2.Location = new System.Drawing.Point(Literals.IntLookup.ae(40572), Literals.IntLookup.ae(40576));
            this.panel2.Name = Literals.StringLookup.ag(815);
            this.panel2.Size = new System.Drawing.Size(Literals.IntLookup.ae(40580), Literals.IntLookup.ae(40584));
            this.panel2.TabIndex = Literals.IntLookup.ae(40588);
            // 
            // tReadOnly
            // 
            this.tReadOnly.LabelStyle = (LabelStyle)Literals.IntLookup.ae(40592);
            this.tReadOnly.Location = new System.Drawing.Point(Literals.IntLookup.ae(40596), Literals.IntLookup.ae(40600));
            this.tReadOnly.Name = Literals.StringLookup.ag(77229);
            this.tReadOnly.Size = new System.Drawing.Size(Literals.IntLookup.ae(40604), Literals.IntLookup.ae(40608));
            this.tReadOnly.TabIndex = Literals.IntLookup.ae(40612);
            this.tReadOnly.Text = Literals.StringLookup.ag(77248);
            this.tReadOnly.Values.Text = Literals.StringLookup.ag(77248);
            // 
            // WinUser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(Literals.IntLookup.hv(40616), Literals.IntLookup.hv(40620));
            this.AutoScaleMode = (AutoScaleMode)Literals.IntLookup.ae(40624);
            this.ClientSize = new System.Drawing.Size(Literals.IntLookup.ae(40628), Literals.IntLookup.ae(40632));
            this.Controls.Add(this.kryptonPanel1);
            this.Font = new System.Drawing.Font(Literals.StringLookup.ag(667), Literals.IntLookup.hv(40636), (System.Drawing.FontStyle)Literals.IntLookup.ae(40640), (System.Drawing.GraphicsUnit)Literals.IntLookup.ae(40644), (byte)Literals.IntLookup.ae(40648));
            this.FormBorderStyle = (FormBorderStyle)Literals.IntLookup.ae(40652);
            this.MaximizeBox = Literals.IntLookup.ae(40656) != 0;
            this.MinimizeBox = Literals.IntLookup.ae(40660) != 0;
            this.Name = Literals.StringLookup.ag(77267);
            this.ShowIcon = Literals.IntLookup.ae(40664) != 0;
            this.StartPosition = (FormStartPosition)Literals.IntLookup.ae(40668);
            this.Text = Literals.StringLookup.ag(77267);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(Literals.IntLookup.ae(40672) != 0);
            this.kryptonPanel1.PerformLayout();
            this.panel1.ResumeLayout(Literals.IntLookup.ae(40676) != 0);
            this.panel1.PerformLayout();
            this.ResumeLayout(Literals.IntLookup.ae(40680) != 0);
        }

        private void BuildGui()
        {
            // Edit locks the username because the save removes and recreates the user under
            // exactly this text.
            if (_mode == Mode.Edit)
            {
                Text = MWords.USER_CREATE_LOGIN;
                lblTitle.Text = MWords.USER_CREATE_LOGIN;
                kUsername.Enabled = false;
            }
            else
            {
                Text = MWords.USER_CREATE;
                lblTitle.Text = MWords.USER_CREATE_USER;
            }
        }

        public string Username
        {
            get { return kUsername.Text; }
            set { kUsername.Text = value; }
        }

        public bool ReadOnly
        {
            get { return tReadOnly.Checked; }
            set { tReadOnly.Checked = value; }
        }

        /// <summary>
        /// On a modally shown form, setting DialogResult closes it.
        /// </summary>
        private void kCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        private void kOk_Click(object sender, EventArgs e)
        {
            // Connection must already be set; the wrapper is built from whatever the property
            // holds at click time.
            MMongo db = new MMongo(Connection);

            // Create login
            if (_mode == Mode.Add)
            {
                try
                {
                    // Get existing users
                    using (MMongo client = db.Open())
                    {
                        // The target database's existing users are read first so IsValidNew can
                        // check the new name against them; its out message explains any rejection.
                        string[] users = db.Users.Get(Database);

                        string message;

                        // Check if user if valid
                        if (db.Users.IsValidNew(kUsername.Text, users,out message) == false)
                        {
                            KryptonMessageBox.Show(message, MWords.OPERATION_CONFIRMATION, MessageBoxButtons.OK);
                            return;
                        }

                        // Check for empty passwords
                        if (String.IsNullOrEmpty(kPassword.Text))
                        {
                            // Both checks return before any write, keeping the dialog open for
                            // correction.
                            KryptonMessageBox.Show(MWords.WARNING_EMPTY_PASSWORDS);
                            return;
                        }

                        // Create login
                        db.Users.Create(Database, kUsername.Text, kPassword.Text,tReadOnly.Checked);
                    }

                    // Log to history
                    IMHistorical history = MGlobal.Get().History;
                    // History is optional; with none available the save still completes unlogged.
                    if (history != null)
                    {
                        string command = tReadOnly.Checked ? MWords.USER_LOGIN_ADD_READ_ONLY_COMMAND : MWords.USER_LOGIN_ADD_READ_WRITE_COMMAND;
                        // The username and PasswordMask fill the format, so the entry never
                        // carries kPassword.Text.
                        history.AddUnitCommand(String.Format(command, kUsername.Text, PasswordMask));
                    }
                }
                catch (Exception ex)
                {
                        // Any exception from opening, reading or creating lands here; returning
                        // skips the OK result, so the dialog stays open.
                        new WinMessage(MWords.ERROR_LOGIN_EDIT, ex).ShowDialog(this);
                        return;
                }
            }

            // Save login
            else if (_mode == Mode.Edit)
            {
                try
                {
                    // Check for empty passwords
                    if (String.IsNullOrEmpty(kPassword.Text))
                    {
                        KryptonMessageBox.Show(MWords.WARNING_EMPTY_PASSWORDS);
                        return;
                    }

                    // Remove old user and create new one
                    using (MMongo client = db.Open())
                    {
                        // Remove runs before Create; if Create throws after Remove succeeds, the
                        // catch below reports it and the removal stands.
                        db.Users.Remove(Database, kUsername.Text);
                        db.Users.Create(Database, kUsername.Text, kPassword.Text, tReadOnly.Checked);
                    }

                    // Log to history
                    IMHistorical history = MGlobal.Get().History;
                    if (history != null)
                    {
                         // Edit logs the same add commands as Add mode, chosen by the read-only
                         // checkbox.
                         string command = tReadOnly.Checked ? MWords.USER_LOGIN_ADD_READ_ONLY_COMMAND : MWords.USER_LOGIN_ADD_READ_WRITE_COMMAND;
                       
                        history.AddUnitCommand(String.Format(command, kUsername.Text, PasswordMask));
                    }
                }
                catch (Exception ex)
                {
                    new WinMessage(MWords.ERROR_LOGIN_UPDATE, ex).ShowDialog(this);
                    return;
                }
            }

            // End
            DialogResult = DialogResult.OK;

            // This is not reached after an error dialog, so the form closes with OK only on
            // success.
            Close();
        }
        /// <summary>
        /// The database whose users are read and changed; it must be set before OK is clicked.
        /// </summary>
        public string Database
        {
            get { return _database; }
            set { _database = value; }
        }

        public MConnection Connection {
			get { return _connection; }
			set { _connection = value; }
		}
    }
}
