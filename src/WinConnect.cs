/*
 * Dialog for adding or editing a database connection (MongoDB, Redis, MySQL, PostgreSQL or SQL
 * Server), with an optional SSH tunnel. The constructor builds the controls and fills the combo
 * boxes. The caller must then set Connection or DBType before the form loads, because the Load
 * handler chooses the title and default port from DBType and then copies any existing connection
 * into the fields. Save and Test both run ValidateFields first and then turn the fields into an
 * MConnection with CreateFromFields. Text-change handlers keep the Test and Save buttons enabled
 * only while name, server and port are filled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MongoDB.Bson;
using MongoDB.Driver;
using System.IO;

namespace RenmeTo
{
    /// <summary>
    /// This class is used for adding and editing the connection
    /// </summary>
    public partial class WinConnect : ComponentFactory.Krypton.Toolkit.KryptonForm, IMConnected
    {
        /// <summary>
        /// Backing field for Connection; null means a new connection is being added, which also
        /// decides the window caption in the Load handler.
        /// </summary>
        private MConnection _conn = null;
        #region Private variables
        /// <summary>
        /// Owns the tooltip controller created in InitializeComponent, so disposing it in Dispose
        /// also disposes the tooltip.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtServer;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtPort;
        private DevExpress.Utils.ToolTipController toolTip;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtDatabases;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kbTest;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kbCancel;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kbSave;
        private ComponentFactory.Krypton.Navigator.KryptonNavigator tabs;
        private ComponentFactory.Krypton.Navigator.KryptonPage tabSettings;
        private ComponentFactory.Krypton.Navigator.KryptonPage tabAdv;
        private ComponentFactory.Krypton.Navigator.KryptonPage tabSSH;
        private ComponentFactory.Krypton.Toolkit.KryptonCheckBox sshUseTunnel;
        private System.Windows.Forms.TextBox sshUsername;
        private System.Windows.Forms.TextBox sshHost;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox sshSecurity;
        private System.Windows.Forms.TextBox sshPort;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TextBox sshKey;
        private System.Windows.Forms.Label lblPrivateKey;
        private System.Windows.Forms.TextBox sshPass;
        private System.Windows.Forms.Label lblSshPassword;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label lblSshPassphrase;
        private ComponentFactory.Krypton.Toolkit.KryptonButton sshSelectKey;
        private System.Windows.Forms.Label lblRsConnectTo;
        private ComponentFactory.Krypton.Toolkit.KryptonComboBox moConnMode;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblRs;
        #endregion

        #region Create/Destroy Methods
        /// <summary>
        /// Class constructor
        /// </summary>
        public WinConnect()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Must run after InitializeComponent because it fills and selects items in controls
            // that only exist once the designer code has created them.
            BuildGui();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Child components are released only on an explicit Dispose, not from the finalizer
            // path, as the disposing flag requires.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WinConnect));
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.lblPort = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtPort = new System.Windows.Forms.TextBox();
            this.toolTip = new DevExpress.Utils.ToolTipController(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.txtDatabases = new System.Windows.Forms.TextBox();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.tabs = new ComponentFactory.Krypton.Navigator.KryptonNavigator();
            this.tabSettings = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.lblRs = new System.Windows.Forms.Label();
            this.lblRsConnectTo = new System.Windows.Forms.Label();
            this.moConnMode = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.label13 = new System.Windows.Forms.Label();
            this.tabAdv = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.label3 = new System.Windows.Forms.Label();
            this.tabSSH = new ComponentFactory.Krypton.Navigator.KryptonPage();
            this.sshSelectKey = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.lblSshPassword = new System.Windows.Forms.Label();
            this.lblSshPassphrase = new System.Windows.Forms.Label();
            this.sshKey = new System.Windows.Forms.TextBox();
            this.lblPrivateKey = new System.Windows.Forms.Label();
            this.sshPass = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.sshSecurity = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.sshPort = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.sshUsername = new System.Windows.Forms.TextBox();
            this.sshHost = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.sshUseTunnel = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.kbCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kbSave = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kbTest = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabs)).BeginInit();
            this.tabs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabSettings)).BeginInit();
            this.tabSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.moConnMode)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabAdv)).BeginInit();
            this.tabAdv.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabSSH)).BeginInit();
            this.tabSSH.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sshSecurity)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.panel1.Controls.Add(this.lblTitle);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(656, 62);
            this.panel1.TabIndex = 1;
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(48, 11);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(198, 23);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = "Connect to MongoDB";
            // 
            // panel2
            // 
            this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
            this.panel2.Location = new System.Drawing.Point(12, 12);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(45, 43);
            this.panel2.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Location = new System.Drawing.Point(16, 55);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(57, 16);
            this.label2.TabIndex = 3;
            this.label2.Text = "Server or IP";
            // 
            // lblPort
            // 
            this.lblPort.AutoSize = true;
            this.lblPort.BackColor = System.Drawing.Color.Transparent;
            this.lblPort.Location = new System.Drawing.Point(325, 55);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(38, 16);
            this.lblPort.TabIndex = 5;
            this.lblPort.Text = "Port  ";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.Transparent;
            this.label4.Location = new System.Drawing.Point(16, 84);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(63, 16);
            this.label4.TabIndex = 7;
            this.label4.Text = "Username";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(325, 84);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(61, 16);
            this.label5.TabIndex = 9;
            this.label5.Text = "Password";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.Transparent;
            this.label6.Location = new System.Drawing.Point(16, 8);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(94, 16);
            this.label6.TabIndex = 13;
            this.label6.Text = "Connection Name";
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(134, 5);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(502, 24);
            this.txtName.TabIndex = 0;
            this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(134, 51);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(170, 24);
            this.txtServer.TabIndex = 4;
            this.txtServer.TextChanged += new System.EventHandler(this.txtServer_TextChanged);
            this.txtServer.Enter += new System.EventHandler(this.txtServer_Enter);
            this.txtServer.Leave += new System.EventHandler(this.txtServer_Leave);
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(134, 80);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(170, 24);
            this.txtUsername.TabIndex = 8;
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(455, 80);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(181, 24);
            this.txtPassword.TabIndex = 12;
            // 
            // txtPort
            // 
            this.txtPort.Location = new System.Drawing.Point(455, 51);
            this.txtPort.Name = "txtPort";
            this.txtPort.Size = new System.Drawing.Size(65, 24);
            this.txtPort.TabIndex = 6;
            this.txtPort.TextChanged += new System.EventHandler(this.txtPort_TextChanged);
            // 
            // toolTip
            // 
            this.toolTip.Rounded = true;
            this.toolTip.RoundRadius = 5;
            this.toolTip.ShowBeak = true;
            this.toolTip.ToolTipLocation = DevExpress.Utils.ToolTipLocation.Fixed;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Location = new System.Drawing.Point(16, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(115, 16);
            this.label1.TabIndex = 2;
            this.label1.Text = "Databases to Show";
            // 
            // txtDatabases
            // 
            this.txtDatabases.Location = new System.Drawing.Point(134, 27);
            this.txtDatabases.Name = "txtDatabases";
            this.txtDatabases.Size = new System.Drawing.Size(502, 24);
            this.txtDatabases.TabIndex = 2;
            this.txtDatabases.Enter += new System.EventHandler(this.txtDatabases_Enter);
            this.txtDatabases.Leave += new System.EventHandler(this.txtDatabases_Leave);
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.kbCancel);
            this.kryptonPanel1.Controls.Add(this.kbSave);
            this.kryptonPanel1.Controls.Add(this.kbTest);
            this.kryptonPanel1.Controls.Add(this.tabs);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(656, 342);
            this.kryptonPanel1.TabIndex = 3;
            // 
            // tabs
            // 
            this.tabs.AllowPageReorder = false;
            this.tabs.AllowTabFocus = false;
            this.tabs.Button.CloseButton.AllowInheritImage = false;
            this.tabs.Button.CloseButton.UniqueName = "9CC8BB612A2345A29C56B5BB5D69DDAE";
            this.tabs.Button.ContextButton.AllowInheritImage = false;
            this.tabs.Button.ContextButton.UniqueName = "26F90EEC0DA64AB7176208EDD24198F0";
            this.tabs.Location = new System.Drawing.Point(0, 62);
            this.tabs.Name = "tabs";
            this.tabs.NavigatorMode = ComponentFactory.Krypton.Navigator.NavigatorMode.Header;
            this.tabs.PageBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.TabHighProfile;
            this.tabs.Pages.AddRange(new ComponentFactory.Krypton.Navigator.KryptonPage[] {
            this.tabSettings,
            this.tabAdv,
            this.tabSSH});
            this.tabs.SelectedIndex = 0;
            this.tabs.Size = new System.Drawing.Size(656, 273);
            this.tabs.TabIndex = 4;
            this.tabs.Text = "kryptonNavigator1";
            // 
            // tabSettings
            // 
            this.tabSettings.AutoHiddenSlideSize = new System.Drawing.Size(193, 138);
            this.tabSettings.Controls.Add(this.lblRs);
            this.tabSettings.Controls.Add(this.lblRsConnectTo);
            this.tabSettings.Controls.Add(this.moConnMode);
            this.tabSettings.Controls.Add(this.label13);
            this.tabSettings.Controls.Add(this.txtServer);
            this.tabSettings.Controls.Add(this.txtUsername);
            this.tabSettings.Controls.Add(this.txtPassword);
            this.tabSettings.Controls.Add(this.txtName);
            this.tabSettings.Controls.Add(this.label4);
            this.tabSettings.Controls.Add(this.label6);
            this.tabSettings.Controls.Add(this.txtDatabases);
            this.tabSettings.Controls.Add(this.label5);
            this.tabSettings.Controls.Add(this.label2);
            this.tabSettings.Controls.Add(this.txtPort);
            this.tabSettings.Controls.Add(this.label1);
            this.tabSettings.Controls.Add(this.lblPort);
            this.tabSettings.Flags = 65534;
            this.tabSettings.LastVisibleSet = true;
            this.tabSettings.MinimumSize = new System.Drawing.Size(50, 50);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.Size = new System.Drawing.Size(654, 236);
            this.tabSettings.Text = "Settings";
            this.tabSettings.ToolTipTitle = "Page ToolTip";
            this.tabSettings.UniqueName = "6E3C385404F14017916A88B3D96B1C20";
            // 
            // lblRs
            // 
            this.lblRs.AutoSize = true;
            this.lblRs.BackColor = System.Drawing.Color.Transparent;
            this.lblRs.Location = new System.Drawing.Point(16, 113);
            this.lblRs.Name = "lblRs";
            this.lblRs.Size = new System.Drawing.Size(312, 16);
            this.lblRs.TabIndex = 12;
            this.lblRs.Text = "You are connecting to a replica set and may specify...";
            // 
            // lblRsConnectTo
            // 
            this.lblRsConnectTo.AutoSize = true;
            this.lblRsConnectTo.BackColor = System.Drawing.Color.Transparent;
            this.lblRsConnectTo.Location = new System.Drawing.Point(16, 134);
            this.lblRsConnectTo.Name = "lblRsConnectTo";
            this.lblRsConnectTo.Size = new System.Drawing.Size(109, 16);
            this.lblRsConnectTo.TabIndex = 11;
            this.lblRsConnectTo.Text = "This connection is";
            // 
            // moConnMode
            // 
            this.moConnMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.moConnMode.DropDownWidth = 178;
            this.moConnMode.Location = new System.Drawing.Point(134, 130);
            this.moConnMode.Name = "moConnMode";
            this.moConnMode.Size = new System.Drawing.Size(262, 24);
            this.moConnMode.TabIndex = 10;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.BackColor = System.Drawing.Color.Transparent;
            this.label13.Location = new System.Drawing.Point(16, 164);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(108, 16);
            this.label13.TabIndex = 13;
            this.label13.Text = "Connection Timeout";
            // 
            // tabAdv
            // 
            this.tabAdv.AutoHiddenSlideSize = new System.Drawing.Size(193, 138);
            this.tabAdv.Controls.Add(this.label3);
            this.tabAdv.Flags = 65534;
            this.tabAdv.LastVisibleSet = true;
            this.tabAdv.MinimumSize = new System.Drawing.Size(50, 50);
            this.tabAdv.Name = "tabAdv";
            this.tabAdv.Size = new System.Drawing.Size(654, 236);
            this.tabAdv.Text = "Advanced";
            this.tabAdv.ToolTipTitle = "Page ToolTip";
            this.tabAdv.UniqueName = "BDF397C997AE4858B167592E84D6A168";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.Transparent;
            this.label3.Location = new System.Drawing.Point(16, 8);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(259, 16);
            this.label3.TabIndex = 14;
            this.label3.Text = "Change advanced settings for this connection...";
            // 
            // tabSSH
            // 
            this.tabSSH.AutoHiddenSlideSize = new System.Drawing.Size(193, 138);
            this.tabSSH.Controls.Add(this.sshSelectKey);
            this.tabSSH.Controls.Add(this.lblSshPassword);
            this.tabSSH.Controls.Add(this.lblSshPassphrase);
            this.tabSSH.Controls.Add(this.sshKey);
            this.tabSSH.Controls.Add(this.lblPrivateKey);
            this.tabSSH.Controls.Add(this.sshPass);
            this.tabSSH.Controls.Add(this.label10);
            this.tabSSH.Controls.Add(this.sshSecurity);
            this.tabSSH.Controls.Add(this.sshPort);
            this.tabSSH.Controls.Add(this.label9);
            this.tabSSH.Controls.Add(this.sshUsername);
            this.tabSSH.Controls.Add(this.sshHost);
            this.tabSSH.Controls.Add(this.label7);
            this.tabSSH.Controls.Add(this.label8);
            this.tabSSH.Controls.Add(this.sshUseTunnel);
            this.tabSSH.Flags = 65534;
            this.tabSSH.LastVisibleSet = true;
            this.tabSSH.MinimumSize = new System.Drawing.Size(50, 50);
            this.tabSSH.Name = "tabSSH";
            this.tabSSH.Size = new System.Drawing.Size(654, 236);
            this.tabSSH.Text = "SSH Tunnel";
            this.tabSSH.ToolTipTitle = "Page ToolTip";
            this.tabSSH.UniqueName = "B161E3204A174700AB142D0A14725E0E";
            // 
            // sshSelectKey
            // 
            this.sshSelectKey.Location = new System.Drawing.Point(534, 150);
            this.sshSelectKey.Name = "sshSelectKey";
            this.sshSelectKey.Size = new System.Drawing.Size(101, 31);
            this.sshSelectKey.TabIndex = 25;
            this.sshSelectKey.Values.Text = "Select";
            this.sshSelectKey.Click += new System.EventHandler(this.sshSelectKey_Click);
            // 
            // lblSshPassword
            // 
            this.lblSshPassword.AutoSize = true;
            this.lblSshPassword.BackColor = System.Drawing.Color.Transparent;
            this.lblSshPassword.Location = new System.Drawing.Point(16, 153);
            this.lblSshPassword.Name = "lblSshPassword";
            this.lblSshPassword.Size = new System.Drawing.Size(61, 16);
            this.lblSshPassword.TabIndex = 24;
            this.lblSshPassword.Text = "Password";
            // 
            // lblSshPassphrase
            // 
            this.lblSshPassphrase.AutoSize = true;
            this.lblSshPassphrase.BackColor = System.Drawing.Color.Transparent;
            this.lblSshPassphrase.Location = new System.Drawing.Point(16, 181);
            this.lblSshPassphrase.Name = "lblSshPassphrase";
            this.lblSshPassphrase.Size = new System.Drawing.Size(453, 16);
            this.lblSshPassphrase.TabIndex = 23;
            this.lblSshPassphrase.Text = "Passphrase required if the private key is encrypted, otherwise leave it empty";
            // 
            // sshKey
            // 
            this.sshKey.Location = new System.Drawing.Point(134, 150);
            this.sshKey.Name = "sshKey";
            this.sshKey.Size = new System.Drawing.Size(394, 24);
            this.sshKey.TabIndex = 22;
            // 
            // lblPrivateKey
            // 
            this.lblPrivateKey.AutoSize = true;
            this.lblPrivateKey.BackColor = System.Drawing.Color.Transparent;
            this.lblPrivateKey.Location = new System.Drawing.Point(16, 154);
            this.lblPrivateKey.Name = "lblPrivateKey";
            this.lblPrivateKey.Size = new System.Drawing.Size(67, 16);
            this.lblPrivateKey.TabIndex = 21;
            this.lblPrivateKey.Text = "Private Key ";
            // 
            // sshPass
            // 
            this.sshPass.Location = new System.Drawing.Point(134, 150);
            this.sshPass.Name = "sshPass";
            this.sshPass.Size = new System.Drawing.Size(502, 24);
            this.sshPass.TabIndex = 20;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.BackColor = System.Drawing.Color.Transparent;
            this.label10.Location = new System.Drawing.Point(16, 124);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(99, 16);
            this.label10.TabIndex = 19;
            this.label10.Text = "Authentication to";
            // 
            // sshSecurity
            // 
            this.sshSecurity.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.sshSecurity.DropDownWidth = 254;
            this.sshSecurity.Location = new System.Drawing.Point(134, 120);
            this.sshSecurity.Name = "sshSecurity";
            this.sshSecurity.Size = new System.Drawing.Size(262, 24);
            this.sshSecurity.TabIndex = 18;
            this.sshSecurity.SelectedIndexChanged += new System.EventHandler(this.sshSecurity_SelectedIndexChanged);
            // 
            // sshPort
            // 
            this.sshPort.Location = new System.Drawing.Point(455, 90);
            this.sshPort.Name = "sshPort";
            this.sshPort.Size = new System.Drawing.Size(181, 24);
            this.sshPort.TabIndex = 16;
            this.sshPort.Text = "22";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Location = new System.Drawing.Point(325, 94);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(38, 16);
            this.label9.TabIndex = 15;
            this.label9.Text = "Port  ";
            // 
            // sshUsername
            // 
            this.sshUsername.Location = new System.Drawing.Point(134, 90);
            this.sshUsername.Name = "sshUsername";
            this.sshUsername.Size = new System.Drawing.Size(170, 24);
            this.sshUsername.TabIndex = 14;
            // 
            // sshHost
            // 
            this.sshHost.Location = new System.Drawing.Point(134, 59);
            this.sshHost.Name = "sshHost";
            this.sshHost.Size = new System.Drawing.Size(502, 24);
            this.sshHost.TabIndex = 12;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.Transparent;
            this.label7.Location = new System.Drawing.Point(16, 63);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(89, 16);
            this.label7.TabIndex = 11;
            this.label7.Text = "SSH Server or IP";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.Transparent;
            this.label8.Location = new System.Drawing.Point(16, 93);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(63, 16);
            this.label8.TabIndex = 13;
            this.label8.Text = "Username";
            // 
            // sshUseTunnel
            // 
            this.sshUseTunnel.Location = new System.Drawing.Point(16, 19);
            this.sshUseTunnel.Name = "sshUseTunnel";
            this.sshUseTunnel.Size = new System.Drawing.Size(151, 20);
            this.sshUseTunnel.TabIndex = 10;
            this.sshUseTunnel.Values.Text = "Use an SSH Tunnel...";
            this.sshUseTunnel.CheckedChanged += new System.EventHandler(this.sshUseTunnel_CheckedChanged);
            // 
            // kbCancel
            // 
            this.kbCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.kbCancel.Location = new System.Drawing.Point(561, 290);
            this.kbCancel.Name = "kbCancel";
            this.kbCancel.Size = new System.Drawing.Size(92, 31);
            this.kbCancel.TabIndex = 1;
            this.kbCancel.Values.Text = "Close";
            this.kbCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // kbSave
            // 
            this.kbSave.Location = new System.Drawing.Point(462, 290);
            this.kbSave.Name = "kbSave";
            this.kbSave.Size = new System.Drawing.Size(92, 31);
            this.kbSave.TabIndex = 0;
            this.kbSave.Values.Text = "Save";
            this.kbSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // kbTest
            // 
            this.kbTest.Location = new System.Drawing.Point(12, 290);
            this.kbTest.Name = "kbTest";
            this.kbTest.Size = new System.Drawing.Size(102, 31);
            this.kbTest.TabIndex = 3;
            this.kbTest.Values.Text = "Test Connection";
            this.kbTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // WinConnect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(656, 342);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.kryptonPanel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WinConnect";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "WinConnect";
            this.Load += new System.EventHandler(this.WinConnect_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabs)).EndInit();
            this.tabs.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabSettings)).EndInit();
            this.tabSettings.ResumeLayout(false);
            this.tabSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.moConnMode)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabAdv)).EndInit();
            this.tabAdv.ResumeLayout(false);
            this.tabAdv.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabSSH)).EndInit();
            this.tabSSH.ResumeLayout(false);
            this.tabSSH.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sshSecurity)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Fills the two combo boxes and calls the handlers directly, so the form opens in a
        /// consistent state before any user input or Load.
        /// </summary>
        private void BuildGui()
        {
            // The order matters: index 0 is Password and index 1 is PublicKey, and
            // sshSecurity_SelectedIndexChanged relies on index 0 meaning Password.
            this.sshSecurity.Items.AddRange( new object[] { SshSecurity.Password, SshSecurity.PublicKey } );
            // The checkbox starts unchecked, so this disables every SSH control and puts 22 into
            // the SSH port box.
            sshUseTunnel_CheckedChanged(null, null);
            // Set after the items are added, so index 0 exists; the change raises
            // SelectedIndexChanged, which lays out the password fields.
            this.sshSecurity.SelectedIndex = 0;
            // The server box is still empty here, so the read-preference controls are hidden and
            // both buttons start disabled.
            txtServer_TextChanged(null, null);
            
            this.moConnMode.Items.AddRange(new object[] {
            ReadPreferenceMode.Primary,
            ReadPreferenceMode.PrimaryPreferred,
            ReadPreferenceMode.Secondary,
            ReadPreferenceMode.SecondaryPreferred,
            ReadPreferenceMode.Nearest});
            // Preselecting Primary keeps SelectedItem non-null, which the cast in CreateFromFields
            // needs.
            this.moConnMode.SelectedIndex = 0;


            this.tabs.SelectedIndex = 0;
        }

        /// <summary>
        /// Runs after the caller has set Connection or DBType. It applies the defaults first, and
        /// the saved values then overwrite them.
        /// </summary>
        private void WinConnect_Load( object sender, EventArgs e )
        {
            // The Advanced page holds only a caption label, so it is kept hidden.
            this.tabAdv.Visible = false;
            
            // The SSH page is hidden only for MongoDB. Any DBType not listed here keeps the
            // designer title and an empty port box.
            if( DBType == DBServer.Mongo )
            {
                lblTitle.Text = "Connect to MongoDB";
                this.txtPort.Text = "27017";
                this.tabSSH.Visible = false;
            }
            else if (DBType == DBServer.Redis)
            {
                lblTitle.Text = "Connect to Redis";
                this.txtPort.Text = "6379";
                this.tabSSH.Visible = true;
            }
            else if (DBType == DBServer.MySql)
            {
                lblTitle.Text = "Connect to MySQL";
                txtPort.Text = "3306";
                this.tabSSH.Visible = true;
            }
            else if (DBType == DBServer.Postgre || DBType == DBServer.NPostgre)
            {
                lblTitle.Text = "Connect to PostgreSQL";
                txtPort.Text = "5432";
                this.tabSSH.Visible = true;
            }
            else if (DBType == DBServer.SqlServer)
            {
                lblTitle.Text = "Connect to MS SQL Server";
                txtPort.Text = "1433";
                this.tabSSH.Visible = true;
            }
            
            // Setting these texts raises the TextChanged handlers, so the read-preference
            // visibility follows the loaded server list.
            if( Connection != null )
            {
                this.txtName.Text = Connection.Name;
                this.txtServer.Text = Connection.Server;
                this.txtPort.Text = Connection.Port.ToString();
                this.txtUsername.Text = Connection.Username;
                this.txtPassword.Text = Connection.Password;

                // Picks the saved read preference in the combo box through the helper, passing 0
                // as its last argument.
                MUtil.Controls.Select(moConnMode, (object)Connection.MongoReadPreference, 0);


                // Joined with commas; CreateFromFields splits on commas and semicolons, so the
                // list makes the round trip unchanged.
                if (Connection.Databases != null)
                    this.txtDatabases.Text = String.Join(",", Connection.Databases);

                this.sshUseTunnel.Checked = Connection.SshUseTunnel;
                this.sshHost.Text = Connection.SshHost;
                this.sshUsername.Text = Connection.SshUsername;
                this.sshPort.Text = Connection.SshPort.ToString();
                MUtil.Controls.Select(sshSecurity, (object)Connection.SshSecurityMethod, 0);
                this.sshPass.Text = Connection.SshPass;
                this.sshKey.Text = Connection.SshKeyFile;
            }

            // Caption for a new connection versus an edit, regardless of DBType.
            this.Text = Connection == null ? "Connect to MongoDB" : "Edit Connection";

            // Loading values does not guarantee that the text handlers fired (for example, an
            // empty name sets no new text), so the buttons are rechecked once at the end.
            ReviewButtonAvailability();
        }

        #region IMConnected Members

        /// <summary>
        /// The setter copies the connection's DBType into this form, so assigning a connection also
        /// fixes which server kind the dialog configures.
        /// </summary>
        public MConnection Connection
        {
            get
            {
                return _conn;
            }
            set 
            { 
                _conn = value;
                // Dereferences the new value, so assigning null throws a NullReferenceException.
                this.DBType = _conn.DBType;
            }
        }

        /// <summary>
        /// Backing field for DBType.
        /// </summary>
        private DBServer cz;

        public DBServer DBType
        {
          get { return cz; }
          set { cz = value; }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Collects every problem before showing anything, so the user sees all of them in one
        /// warning box; returns true only when the list stays empty.
        /// </summary>
        private bool ValidateFields() 
        {
            List<string> messages = new List<string>();

            if( String.IsNullOrEmpty( txtName.Text.Trim() ) )
                messages.Add( "* Connection name has not been set." );

            if( String.IsNullOrEmpty( txtServer.Text.Trim() ) )
                messages.Add( "* Server connection hostname has not been set." );

            int tmpVal;
            // Only the integer form is checked: "27a" is rejected, while any value int.TryParse
            // accepts, such as 0 or 70000, passes.
            if (String.IsNullOrEmpty(txtPort.Text.Trim()))
                messages.Add("* Port number has not been set.");
            else if (!int.TryParse(txtPort.Text.Trim(), out tmpVal))
                messages.Add("* Port number does not have an integer value.");
            
            // A username with a blank password is an error, but a password without a username is
            // accepted.
            if( txtUsername.Text.Trim().Length > 0 && !(txtPassword.Text.Trim().Length > 0) )
                messages.Add( "* Password has not been set for user '" + txtUsername.Text.Trim() + "'" );

            if (this.sshUseTunnel.Checked)
            {
                if (String.IsNullOrEmpty(sshHost.Text.Trim()))
                    messages.Add("* SSH connection hostname has not been set.");

                if (String.IsNullOrEmpty(sshPort.Text.Trim()))
                    messages.Add("* SSH port has not been set.");
                else if (!int.TryParse(sshPort.Text.Trim(), out tmpVal))
                    messages.Add("* SSH port number does not have an integer value.");

                if (String.IsNullOrEmpty(sshUsername.Text.Trim()))
                    messages.Add("* SSH username has not been set.");

                // With Password authentication the SSH password box must be filled; with PublicKey
                // this check is skipped.
                if ((SshSecurity)sshSecurity.SelectedItem != SshSecurity.PublicKey && String.IsNullOrEmpty(sshPass.Text.Trim()))
                    messages.Add("* SSH password has not been set, this is required for both Password and Private-key authentication.");

                // For key authentication the file must name an existing file when the check runs.
                if ((SshSecurity)sshSecurity.SelectedItem == SshSecurity.PublicKey)
                {
                    if (String.IsNullOrEmpty(sshKey.Text.Trim()))
                        messages.Add("* SSH Private Key file has not been specified");
                    else
                    {
                        // The FileInfo constructor throws for malformed or too-long paths; its
                        // message is added to the list like any other problem.
                        try
                        {
                            System.IO.FileInfo fileInfo = new FileInfo(sshKey.Text.Trim());
                            if (!fileInfo.Exists)
                                messages.Add("* SSH Private Key file does not exist");
                        }
                        catch (Exception ex)
                        {
                            messages.Add(ex.Message);
                        }
                    }
                }

                // The read-preference box is visible only for a MongoDB server list with a comma,
                // so that replica-set setup cannot be combined with a tunnel.
                if (this.moConnMode.Visible)
                    messages.Add("* MongoDB read-preference does not use SSH tunnelling.");
            }

            // Each message ends with a newline, so a message box with two problems shows two
            // lines.
            if( messages.Count > 0 )
            {
                string s = "";
                foreach( string msg in messages )
                    s += msg + Environment.NewLine;

                ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show( this, s, "Connection Settings", MessageBoxButtons.OK, MessageBoxIcon.Warning );
                return false;
            }
            else
                return true;
        }

        /// <summary>
        /// Validates the fields, then builds a separate MConnection, so testing never changes the
        /// Connection being edited.
        /// </summary>
        private void btnTest_Click( object sender, EventArgs e )
        {
            if( !ValidateFields() )
                return;

            try
            {
                // Null makes CreateFromFields allocate a new object; the connection check happens
                // when IsValid is read.
                MConnection conn = CreateFromFields(null);
                if (!conn.IsValid)
                {
                    ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(this, "Connection Test Failed.", "MangoDB", MessageBoxButtons.OK, MessageBoxIcon.Information); 
                }
                else
                {
                    System.Windows.Forms.DialogResult result = ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show(this, "Connection Test succeeded. Do you want to save this connection?", "MangoDB", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    // On Yes this goes through the normal save path, which validates again and
                    // sets the dialog result.
                    if (result == System.Windows.Forms.DialogResult.Yes) btnSave_Click(sender, e);
                }
            }
            catch( Exception x )
            {
                // Any exception from building or testing the connection is shown in a detail
                // window instead of escaping the click handler.
                new WinMessage("Failure", x).ShowDialog();
            }
        }

        /// <summary>
        /// Copies every field into obj, or into a new MConnection when obj is null, and returns it.
        /// When editing, the caller's existing object is changed in place.
        /// </summary>
        private MConnection CreateFromFields( MConnection obj )
        {
            if( obj == null )
                obj = new MConnection();
            
            obj.Name = this.txtName.Text.Trim();
            obj.Server = this.txtServer.Text.Trim();
            obj.Port = int.Parse(this.txtPort.Text.Trim());
            // A blank username or password is stored as null, not as an empty string.
            obj.Username = this.txtUsername.Text.Trim().Length == 0 ? null : this.txtUsername.Text.Trim();
            obj.Password = this.txtPassword.Text.Trim().Length == 0 ? null : this.txtPassword.Text.Trim();
            obj.DBType = this.DBType;
            obj.MongoReadPreference = (ReadPreferenceMode)this.moConnMode.SelectedItem;
            // A blank database box stores null; text made only of separators, such as ",;", stores
            // an empty array.
            if( !String.IsNullOrEmpty( this.txtDatabases.Text.Trim() ) )
            {
                List<string> tmparr = new List<string>();
                // Example: "a, ;b,," splits into "a", " ", "b", "" and "", and dropping the blanks
                // leaves ["a","b"].
                foreach (string val in this.txtDatabases.Text.Trim().Split(new[]{",",";"}, StringSplitOptions.None ))
                {
                    if( !String.IsNullOrEmpty( val.Trim() ) )
                        tmparr.Add( val.Trim() );
                }

                obj.Databases = tmparr.ToArray();
            }
            else
                obj.Databases = null;
            
            // The SSH values are always copied, even with the tunnel off, so the connection keeps
            // the host and key settings.
            obj.SshUseTunnel = this.sshUseTunnel.Checked;
            obj.SshHost = this.sshHost.Text.Trim();
            obj.SshUsername = this.sshUsername.Text.Trim();
            // Parsed even when the tunnel is off; this depends on the box holding an integer,
            // which the tunnel checkbox handler maintains by resetting it to 22.
            obj.SshPort = int.Parse(this.sshPort.Text.Trim());
            obj.SshSecurityMethod = (SshSecurity)sshSecurity.SelectedItem;
            obj.SshPass = this.sshPass.Text.Trim();
            obj.SshKeyFile = this.sshKey.Text.Trim();

            return obj;
        }
        #endregion

        #region EventHandlers
        /// <summary>
        /// The save path: ValidateFields must pass before anything is written.
        /// </summary>
        private void btnSave_Click( object sender, EventArgs e )
        {
            if( !ValidateFields() )
            {
                // kbSave sets no DialogResult of its own (Mono closes a modal form as soon as a
                // button sets one), so the dialog stays open and the user can correct the fields.
                return;
            }
            else
            {
                // Setting DialogResult on a modal form closes it once the handler returns, so the
                // Connection assignment below still runs first.
                DialogResult = DialogResult.OK;
                // Passing the current Connection updates that object in place; for a new
                // connection null is passed and a fresh object is created.
                this.Connection = CreateFromFields( this.Connection );
            }
        }

        /// <summary>
        /// kbCancel also carries DialogResult.Cancel, so the caller sees Cancel.
        /// </summary>
        private void btnCancel_Click( object sender, EventArgs e )
        {
            this.Close();
        }

        /// <summary>
        /// Shows a fixed-position hint while the server box has focus; the Leave handler hides it.
        /// </summary>
        private void txtServer_Enter(object sender, EventArgs e)
        {
            var args = new DevExpress.Utils.ToolTipControllerShowEventArgs();
            // Every non-MongoDB server, including Redis, gets the SQL Server instance hint.
            if (DBType != DBServer.Mongo)
                args.ToolTip = @"Server is a valid IPAddress of a MS SQL server, you can use '\' to specify the Server Instance, for example: 192.168.0.2\SQL2005.";
            else
                args.ToolTip = "Server is a MongoDB name (such as mongo.mydomain.com) or an IP address that resolves to that name.";
            args.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            args.SelectedControl = txtServer;
            args.ToolTipLocation = DevExpress.Utils.ToolTipLocation.Fixed;
            args.ShowBeak = true;
            args.Rounded = true;
            toolTip.ShowHint(args, txtServer);
        }

        private void txtServer_Leave(object sender, EventArgs e)
        {
            toolTip.HideHint();
        }

        private void txtDatabases_Enter(object sender, EventArgs e)
        {
            var args = new DevExpress.Utils.ToolTipControllerShowEventArgs();
            args.Title = "What is this?";
            args.ToolTip = "RenmeTo will only display the databases you specify here, separated by a comma.  This list essentially tells RenmeTo what databases you care about for this connection.";
            args.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            args.SelectedControl = txtDatabases;
            args.ToolTipLocation = DevExpress.Utils.ToolTipLocation.Fixed;
            args.ShowBeak = true;
            args.Rounded = true;
            toolTip.ShowHint(args, txtDatabases);
        }

        private void txtDatabases_Leave(object sender, EventArgs e)
        {
            toolTip.HideHint();
        }
        #endregion

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            ReviewButtonAvailability();
        }

        private void txtPort_TextChanged(object sender, EventArgs e)
        {
            ReviewButtonAvailability();
        }

        private void txtServer_TextChanged(object sender, EventArgs e)
        {
            // A comma list of MongoDB hosts is a replica set: only then is the read preference asked.
            lblRsConnectTo.Visible = moConnMode.Visible = DBType == DBServer.Mongo && txtServer.Text.Contains(",");
            ReviewButtonAvailability();
        }
        /// <summary>
        /// Lighter than ValidateFields: only checks that the boxes are not blank, so "abc" in the
        /// port box still enables both buttons.
        /// </summary>
        private void ReviewButtonAvailability()
        {
            ComponentFactory.Krypton.Toolkit.KryptonButton btn = this.kbTest;
            ComponentFactory.Krypton.Toolkit.KryptonButton btn2 = this.kbSave;

            // A disabled port box counts as filled.
            bool validated =    txtName.Text.Trim().Length > 0 &&
                                txtServer.Text.Trim().Length > 0 &&
                                (!txtPort.Enabled || txtPort.Text.Trim().Length > 0);

            btn.Enabled = btn2.Enabled = validated;
        }

        /// <summary>
        /// Also called directly from BuildGui with null arguments, which this handler ignores.
        /// </summary>
        private void sshUseTunnel_CheckedChanged(object sender, EventArgs e)
        {
            foreach (Control control in this.tabSSH.Controls)
            {
                // The checkbox itself is skipped, so it stays usable while the rest of the SSH
                // page follows its state.
                if (control.Equals(this.sshUseTunnel)) continue;

                control.Enabled = this.sshUseTunnel.Checked;
            }

            // Turning the tunnel off discards a custom port: 2222 becomes 22 on uncheck, and an
            // empty box is filled with 22 either way.
            if (!sshPort.Enabled || String.IsNullOrEmpty(sshPort.Text))
                sshPort.Text = "22";

        }

        /// <summary>
        /// Switches the SSH page between the password layout and the key-file layout; the
        /// passphrase hint stays visible in both.
        /// </summary>
        private void sshSecurity_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Index 0 is Password, following the item order added in BuildGui.
            if (sshSecurity.SelectedIndex == 0)
            {
                this.lblSshPassword.Visible = true;
                this.lblSshPassphrase.Visible = true;

                this.sshSelectKey.Visible =
                    this.sshKey.Visible =
                    this.lblPrivateKey.Visible = false;
            }
            else
            {
                this.lblSshPassword.Visible = false;
                this.lblSshPassphrase.Visible = true;

                this.sshSelectKey.Visible =
                    this.sshKey.Visible =
                    this.lblPrivateKey.Visible = true;
            }
        }

        /// <summary>
        /// Lets the user pick a key file; the chosen path only fills the text box, and
        /// ValidateFields checks later that the file exists.
        /// </summary>
        private void sshSelectKey_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Title = "Select PrivateKey for SSH Tunnel Authentication";
            dlg.Multiselect = false;

            dlg.Filter = "PEM files (RSA) (*.pem)|*.pem|Private Key Files (*.ppk)|*.ppk|All Files (*.*)|*.*";

            // A cancelled dialog leaves the current key path unchanged.
            if (dlg.ShowDialog(this) == DialogResult.OK)
                this.sshKey.Text = dlg.FileName;

            // Released explicitly, since the dialog is created on every click.
            dlg.Dispose();
        }
    }
}
