/*
 * Shows a fixed-size licensing dialog with three steps, each a group box that the step radio
 * buttons swap into one host panel. The download step opens a web page. The request step checks a
 * PO number and an email, then sends them with the hardware id over two HTTP calls. The unlock
 * step passes a chosen license file to MLicense for storage. The constructor must run
 * InitializeComponent before BuildGui, because BuildGui reads the step buttons and moves the group
 * boxes that InitializeComponent creates.
 */
using System;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using System.Diagnostics;
using System.Net;

namespace RenmeTo
{
   public class WinLicense : KryptonForm
   {
      private System.ComponentModel.IContainer components;
      private ComponentFactory.Krypton.Toolkit.KryptonPanel
         kryptonPanel;
      private ComponentFactory.Krypton.Toolkit.KryptonLabel
         kryptonLabel2;
      private ComponentFactory.Krypton.Toolkit.KryptonLabel
         kryptonLabel1;
      private ComponentFactory.Krypton.Toolkit.KryptonTextBox
         kOrder;
      private ComponentFactory.Krypton.Toolkit.KryptonTextBox
         kEmail;
      private System.Windows.Forms.Panel
         panel1;
      private System.Windows.Forms.Label
         label1;
      private System.Windows.Forms.Panel
         panel2;
      private ComponentFactory.Krypton.Toolkit.KryptonGroupBox
         kryptonGroupBox1;
      private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel
         kryptonWrapLabel1;
      private ComponentFactory.Krypton.Toolkit.KryptonRadioButton
         kStep3;
      private ComponentFactory.Krypton.Toolkit.KryptonRadioButton
         kStep2;
      private ComponentFactory.Krypton.Toolkit.KryptonRadioButton
         kStep1;
      private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel
         kryptonWrapLabel3;
      private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel
         kryptonWrapLabel2;
      private ComponentFactory.Krypton.Toolkit.KryptonGroupBox
         grp2;
      private ComponentFactory.Krypton.Toolkit.KryptonGroupBox
         grp1;
      private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel
         kryptonWrapLabel4;
      private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel
         kryptonWrapLabel5;
      private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel
         kryptonWrapLabel6;
      private ComponentFactory.Krypton.Toolkit.KryptonRadioButton
         kryptonRadioButton1;
      private ComponentFactory.Krypton.Toolkit.KryptonRadioButton
         kryptonRadioButton2;
      private ComponentFactory.Krypton.Toolkit.KryptonRadioButton
         kryptonRadioButton3;
      /// <summary>
      /// Host panel for the current step page; it has the same position and size as grp1, grp2 and
      /// grp3, and kStep_CheckedChanged empties and refills it.
      /// </summary>
      private ComponentFactory.Krypton.Toolkit.KryptonPanel
         kParent;
      private ComponentFactory.Krypton.Toolkit.KryptonButton
         kDownload;
      private ComponentFactory.Krypton.Toolkit.KryptonGroupBox
         grp3;
      private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel
         kryptonWrapLabel7;
      private ComponentFactory.Krypton.Toolkit.KryptonButton
         kRequest;
      private ComponentFactory.Krypton.Toolkit.KryptonButton
         kUnlock;

      public WinLicense()
      {
         this.components = null;
         this.InitializeComponent();
         this.BuildGui();
      }

      protected override void Dispose(bool disposing)
      {
         // Owned components are released only on an explicit dispose, while the base call runs in
         // both cases.
         if (disposing && components != null) components.Dispose();
         base.Dispose(disposing);
      }

      private void InitializeComponent()
      {
         var resources = new System.ComponentModel.ComponentResourceManager(typeof(WinLicense));
         this.kryptonPanel = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
         this.grp3 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
         this.kUnlock = new ComponentFactory.Krypton.Toolkit.KryptonButton();
         this.grp2 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
         this.kRequest = new ComponentFactory.Krypton.Toolkit.KryptonButton();
         this.kryptonWrapLabel7 = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
         this.kOrder = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
         this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
         this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
         this.kEmail = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
         this.grp1 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
         this.kDownload = new ComponentFactory.Krypton.Toolkit.KryptonButton();
         this.kParent = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
         this.kryptonGroupBox1 = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
         this.kryptonWrapLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
         this.kryptonWrapLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
         this.kryptonWrapLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
         this.kStep3 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
         this.kStep2 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
         this.kStep1 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
         this.panel1 = new System.Windows.Forms.Panel();
         this.label1 = new System.Windows.Forms.Label();
         this.panel2 = new System.Windows.Forms.Panel();
         this.kryptonWrapLabel4 = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
         this.kryptonWrapLabel5 = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
         this.kryptonWrapLabel6 = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
         this.kryptonRadioButton1 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
         this.kryptonRadioButton2 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
         this.kryptonRadioButton3 = new ComponentFactory.Krypton.Toolkit.KryptonRadioButton();
         ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).BeginInit();
         this.kryptonPanel.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.grp3)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.grp3.Panel)).BeginInit();
         this.grp3.Panel.SuspendLayout();
         this.grp3.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.grp2)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.grp2.Panel)).BeginInit();
         this.grp2.Panel.SuspendLayout();
         this.grp2.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.grp1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.grp1.Panel)).BeginInit();
         this.grp1.Panel.SuspendLayout();
         this.grp1.SuspendLayout();
         ((System.ComponentModel.ISupportInitialize)(this.kParent)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1.Panel)).BeginInit();
         this.kryptonGroupBox1.Panel.SuspendLayout();
         this.kryptonGroupBox1.SuspendLayout();
         this.panel1.SuspendLayout();
         this.SuspendLayout();
         // 
         // kryptonPanel
         // 
         this.kryptonPanel.Controls.Add(this.grp3);
         this.kryptonPanel.Controls.Add(this.grp2);
         this.kryptonPanel.Controls.Add(this.grp1);
         this.kryptonPanel.Controls.Add(this.kryptonGroupBox1);
         this.kryptonPanel.Controls.Add(this.kParent);
         this.kryptonPanel.Controls.Add(this.panel1);
         this.kryptonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
         this.kryptonPanel.Location = new System.Drawing.Point(0, 0);
         this.kryptonPanel.Name = "kryptonPanel";
         this.kryptonPanel.Size = new System.Drawing.Size(463, 303);
         this.kryptonPanel.TabIndex = 1;
         // 
         // grp3
         // 
         this.grp3.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.HeaderPrimary;
         this.grp3.Location = new System.Drawing.Point(131, 69);
         this.grp3.Name = "grp3";
         // 
         // grp3.Panel
         // 
         this.grp3.Panel.Controls.Add(this.kUnlock);
         this.grp3.Size = new System.Drawing.Size(332, 234);
         this.grp3.TabIndex = 37;
         this.grp3.Text = "Unlock";
         this.grp3.Values.Heading = "Unlock";
         // 
         // kUnlock
         // 
         this.kUnlock.Location = new System.Drawing.Point(91, 63);
         this.kUnlock.Name = "kUnlock";
         this.kUnlock.Size = new System.Drawing.Size(143, 95);
         this.kUnlock.TabIndex = 19;
         this.kUnlock.Values.Image = ((System.Drawing.Image)(resources.GetObject("kUnlock.Values.Image")));
         this.kUnlock.Values.Text = "Unlock Mongo VUE";
         this.kUnlock.Click += new System.EventHandler(this.kUnlock_Click);
         // 
         // grp2
         // 
         this.grp2.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.HeaderPrimary;
         this.grp2.Location = new System.Drawing.Point(131, 69);
         this.grp2.Name = "grp2";
         // 
         // grp2.Panel
         // 
         this.grp2.Panel.Controls.Add(this.kRequest);
         this.grp2.Panel.Controls.Add(this.kryptonWrapLabel7);
         this.grp2.Panel.Controls.Add(this.kOrder);
         this.grp2.Panel.Controls.Add(this.kryptonLabel1);
         this.grp2.Panel.Controls.Add(this.kryptonLabel2);
         this.grp2.Panel.Controls.Add(this.kEmail);
         this.grp2.Size = new System.Drawing.Size(332, 234);
         this.grp2.TabIndex = 36;
         this.grp2.Text = "Request";
         this.grp2.Values.Heading = "Request";
         // 
         // kRequest
         // 
         this.kRequest.Location = new System.Drawing.Point(84, 126);
         this.kRequest.Name = "kRequest";
         this.kRequest.Size = new System.Drawing.Size(150, 100);
         this.kRequest.TabIndex = 19;
         this.kRequest.Values.Image = ((System.Drawing.Image)(resources.GetObject("kRequest.Values.Image")));
         this.kRequest.Values.Text = "Request Activation";
         this.kRequest.Click += new System.EventHandler(this.kRequest_Click);
         // 
         // kryptonWrapLabel7
         // 
         this.kryptonWrapLabel7.AutoSize = false;
         this.kryptonWrapLabel7.Font = new System.Drawing.Font("Calibri", 12F);
         this.kryptonWrapLabel7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
         this.kryptonWrapLabel7.Location = new System.Drawing.Point(71, 10);
         this.kryptonWrapLabel7.Name = "kryptonWrapLabel7";
         this.kryptonWrapLabel7.Size = new System.Drawing.Size(172, 21);
         this.kryptonWrapLabel7.Text = "All values are required";
         // 
         // kOrder
         // 
         this.kOrder.Location = new System.Drawing.Point(84, 37);
         this.kOrder.Name = "kOrder";
         this.kOrder.Size = new System.Drawing.Size(150, 25);
         this.kOrder.TabIndex = 15;
         this.kOrder.KeyDown += new System.Windows.Forms.KeyEventHandler(this.kOrder_KeyDown);
         // 
         // kryptonLabel1
         // 
         this.kryptonLabel1.Location = new System.Drawing.Point(52, 37);
         this.kryptonLabel1.Name = "kryptonLabel1";
         this.kryptonLabel1.Size = new System.Drawing.Size(26, 23);
         this.kryptonLabel1.TabIndex = 18;
         this.kryptonLabel1.Values.Text = "PO:";
         // 
         // kryptonLabel2
         // 
         this.kryptonLabel2.Location = new System.Drawing.Point(-1, 65);
         this.kryptonLabel2.Name = "kryptonLabel2";
         this.kryptonLabel2.Size = new System.Drawing.Size(79, 23);
         this.kryptonLabel2.TabIndex = 16;
         this.kryptonLabel2.Values.Text = "Your Email:";
         // 
         // kEmail
         // 
         this.kEmail.Location = new System.Drawing.Point(84, 65);
         this.kEmail.Name = "kEmail";
         this.kEmail.Size = new System.Drawing.Size(175, 25);
         this.kEmail.TabIndex = 17;
         // 
         // grp1
         // 
         this.grp1.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.HeaderPrimary;
         this.grp1.Location = new System.Drawing.Point(131, 69);
         this.grp1.Name = "grp1";
         // 
         // grp1.Panel
         // 
         this.grp1.Panel.Controls.Add(this.kDownload);
         this.grp1.Size = new System.Drawing.Size(332, 234);
         this.grp1.TabIndex = 27;
         this.grp1.Text = "Download";
         this.grp1.Values.Heading = "Download";
         // 
         // kDownload
         // 
         this.kDownload.Location = new System.Drawing.Point(85, 60);
         this.kDownload.Name = "kDownload";
         this.kDownload.Size = new System.Drawing.Size(147, 98);
         this.kDownload.TabIndex = 18;
         this.kDownload.Values.Image = ((System.Drawing.Image)(resources.GetObject("kDownload.Values.Image")));
         this.kDownload.Values.Text = "Download License";
         this.kDownload.Click += new System.EventHandler(this.kDownload_Click);
         // 
         // kParent
         // 
         this.kParent.Location = new System.Drawing.Point(131, 69);
         this.kParent.Name = "kParent";
         this.kParent.Size = new System.Drawing.Size(332, 234);
         this.kParent.TabIndex = 30;
         // 
         // kryptonGroupBox1
         // 
         this.kryptonGroupBox1.GroupBorderStyle = ComponentFactory.Krypton.Toolkit.PaletteBorderStyle.HeaderPrimary;
         this.kryptonGroupBox1.Location = new System.Drawing.Point(4, 117);
         this.kryptonGroupBox1.Name = "kryptonGroupBox1";
         // 
         // kryptonGroupBox1.Panel
         // 
         this.kryptonGroupBox1.Panel.Controls.Add(this.kryptonWrapLabel3);
         this.kryptonGroupBox1.Panel.Controls.Add(this.kryptonWrapLabel2);
         this.kryptonGroupBox1.Panel.Controls.Add(this.kryptonWrapLabel1);
         this.kryptonGroupBox1.Panel.Controls.Add(this.kStep3);
         this.kryptonGroupBox1.Panel.Controls.Add(this.kStep2);
         this.kryptonGroupBox1.Panel.Controls.Add(this.kStep1);
         this.kryptonGroupBox1.Size = new System.Drawing.Size(120, 120);
         this.kryptonGroupBox1.TabIndex = 29;
         this.kryptonGroupBox1.Text = "Steps";
         this.kryptonGroupBox1.Values.Heading = "Steps";
         // 
         // kryptonWrapLabel3
         // 
         this.kryptonWrapLabel3.Font = new System.Drawing.Font("Calibri", 13F);
         this.kryptonWrapLabel3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
         this.kryptonWrapLabel3.Location = new System.Drawing.Point(38, 76);
         this.kryptonWrapLabel3.Name = "kryptonWrapLabel3";
         this.kryptonWrapLabel3.Size = new System.Drawing.Size(57, 16);
         this.kryptonWrapLabel3.Text = "Unlock";
         // 
         // kryptonWrapLabel2
         // 
         this.kryptonWrapLabel2.AutoSize = false;
         this.kryptonWrapLabel2.Font = new System.Drawing.Font("Calibri", 13F);
         this.kryptonWrapLabel2.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
         this.kryptonWrapLabel2.Location = new System.Drawing.Point(38, 41);
         this.kryptonWrapLabel2.Name = "kryptonWrapLabel2";
         this.kryptonWrapLabel2.Size = new System.Drawing.Size(59, 27);
         this.kryptonWrapLabel2.Text = "Request";
         // 
         // kryptonWrapLabel1
         // 
         this.kryptonWrapLabel1.AutoSize = false;
         this.kryptonWrapLabel1.Font = new System.Drawing.Font("Calibri", 13F);
         this.kryptonWrapLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
         this.kryptonWrapLabel1.Location = new System.Drawing.Point(38, 12);
         this.kryptonWrapLabel1.Name = "kryptonWrapLabel1";
         this.kryptonWrapLabel1.Size = new System.Drawing.Size(62, 26);
         this.kryptonWrapLabel1.Text = "Download";
         // 
         // kStep3
         // 
         this.kStep3.Location = new System.Drawing.Point(8, 76);
         this.kStep3.Name = "kStep3";
         this.kStep3.Size = new System.Drawing.Size(26, 13);
         this.kStep3.TabIndex = 17;
         this.kStep3.Values.Text = "Unlock";
         this.kStep3.CheckedChanged += new System.EventHandler(this.kStep_CheckedChanged);
         // 
         // kStep2
         // 
         this.kStep2.Location = new System.Drawing.Point(8, 41);
         this.kStep2.Name = "kStep2";
         this.kStep2.Size = new System.Drawing.Size(26, 13);
         this.kStep2.TabIndex = 16;
         this.kStep2.Values.Text = "Request";
         this.kStep2.CheckedChanged += new System.EventHandler(this.kStep_CheckedChanged);
         // 
         // kStep1
         // 
         this.kStep1.Location = new System.Drawing.Point(8, 12);
         this.kStep1.Name = "kStep1";
         this.kStep1.Size = new System.Drawing.Size(26, 13);
         this.kStep1.TabIndex = 14;
         this.kStep1.Values.Text = "Download";
         this.kStep1.CheckedChanged += new System.EventHandler(this.kStep_CheckedChanged);
         // 
         // panel1
         // 
         this.panel1.BackColor = System.Drawing.SystemColors.ControlLightLight;
         this.panel1.Controls.Add(this.label1);
         this.panel1.Controls.Add(this.panel2);
         this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
         this.panel1.Location = new System.Drawing.Point(0, 0);
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size(465, 62);
         this.panel1.TabIndex = 26;
         // 
         // label1
         // 
         this.label1.AutoSize = true;
         this.label1.Font = new System.Drawing.Font("Calibri", 24F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
         this.label1.Location = new System.Drawing.Point(82, 16);
         this.label1.Name = "label1";
         this.label1.Size = new System.Drawing.Size(146, 39);
         this.label1.TabIndex = 1;
         this.label1.Text = "Unlock Mongo VUE";
         // 
         // panel2
         // 
         this.panel2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel2.BackgroundImage")));
         this.panel2.Location = new System.Drawing.Point(10, 7);
         this.panel2.Name = "panel2";
         this.panel2.Size = new System.Drawing.Size(50, 50);
         this.panel2.TabIndex = 0;
         // 
         // kryptonWrapLabel4
         // 
         this.kryptonWrapLabel4.Font = new System.Drawing.Font("Calibri", 12F);
         this.kryptonWrapLabel4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
         this.kryptonWrapLabel4.Location = new System.Drawing.Point(85, 11);
         this.kryptonWrapLabel4.Name = "kryptonWrapLabel4";
         this.kryptonWrapLabel4.Size = new System.Drawing.Size(173, 21);
         this.kryptonWrapLabel4.Text = "Unlock";
         // 
         // kryptonWrapLabel5
         // 
         this.kryptonWrapLabel5.AutoSize = false;
         this.kryptonWrapLabel5.Font = new System.Drawing.Font("Calibri", 12F);
         this.kryptonWrapLabel5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
         this.kryptonWrapLabel5.Location = new System.Drawing.Point(101, 38);
         this.kryptonWrapLabel5.Name = "kryptonWrapLabel5";
         this.kryptonWrapLabel5.Size = new System.Drawing.Size(172, 21);
         this.kryptonWrapLabel5.Text = "Request";
         // 
         // kryptonWrapLabel6
         // 
         this.kryptonWrapLabel6.AutoSize = false;
         this.kryptonWrapLabel6.Font = new System.Drawing.Font("Calibri", 12F);
         this.kryptonWrapLabel6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
         this.kryptonWrapLabel6.Location = new System.Drawing.Point(129, 65);
         this.kryptonWrapLabel6.Name = "kryptonWrapLabel6";
         this.kryptonWrapLabel6.Size = new System.Drawing.Size(129, 21);
         this.kryptonWrapLabel6.Text = "All values are required";
         // 
         // kryptonRadioButton1
         // 
         this.kryptonRadioButton1.Location = new System.Drawing.Point(203, 101);
         this.kryptonRadioButton1.Name = "kryptonRadioButton1";
         this.kryptonRadioButton1.Size = new System.Drawing.Size(61, 20);
         this.kryptonRadioButton1.TabIndex = 23;
         this.kryptonRadioButton1.Values.Text = "Unlock";
         // 
         // kryptonRadioButton2
         // 
         this.kryptonRadioButton2.Location = new System.Drawing.Point(149, 75);
         this.kryptonRadioButton2.Name = "kryptonRadioButton2";
         this.kryptonRadioButton2.Size = new System.Drawing.Size(73, 20);
         this.kryptonRadioButton2.TabIndex = 21;
         this.kryptonRadioButton2.Values.Text = "Request";
         // 
         // kryptonRadioButton3
         // 
         this.kryptonRadioButton3.Location = new System.Drawing.Point(109, 48);
         this.kryptonRadioButton3.Name = "kryptonRadioButton3";
         this.kryptonRadioButton3.Size = new System.Drawing.Size(88, 20);
         this.kryptonRadioButton3.TabIndex = 19;
         this.kryptonRadioButton3.Values.Text = "Download";
         // 
         // WinLicense
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.ClientSize = new System.Drawing.Size(463, 303);
         this.Controls.Add(this.kryptonPanel);
         this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
         this.Name = "WinLicense";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
         this.Text = "Mongo VUE - Unlock";
         ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel)).EndInit();
         this.kryptonPanel.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.grp3.Panel)).EndInit();
         this.grp3.Panel.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.grp3)).EndInit();
         this.grp3.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.grp2.Panel)).EndInit();
         this.grp2.Panel.ResumeLayout(false);
         this.grp2.Panel.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.grp2)).EndInit();
         this.grp2.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.grp1.Panel)).EndInit();
         this.grp1.Panel.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.grp1)).EndInit();
         this.grp1.ResumeLayout(false);
         ((System.ComponentModel.ISupportInitialize)(this.kParent)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1.Panel)).EndInit();
         this.kryptonGroupBox1.Panel.ResumeLayout(false);
         this.kryptonGroupBox1.Panel.PerformLayout();
         ((System.ComponentModel.ISupportInitialize)(this.kryptonGroupBox1)).EndInit();
         this.kryptonGroupBox1.ResumeLayout(false);
         this.panel1.ResumeLayout(false);
         this.panel1.PerformLayout();
         this.ResumeLayout(false);

      }

      /// <summary>
      /// Widens the window to 475 while keeping its height, then runs the step handler once so the
      /// host panel matches the step buttons; no step is checked at that point, so the host stays
      /// empty.
      /// </summary>
      private void BuildGui()
      {
         this.Size = new System.Drawing.Size(475, this.Size.Height);
         kStep_CheckedChanged(null, null);
      }


      /// <summary>
      /// Fires for each step button whose Checked changes, so one switch may call it twice; each
      /// call rebuilds the host from scratch, so only the final checked state matters. Adding a
      /// group to kParent moves it out of kryptonPanel, and Clear leaves the previous group with no
      /// parent, so it is no longer shown.
      /// </summary>
      private void kStep_CheckedChanged(object sender, EventArgs e)
      {
         kParent.Controls.Clear();

         // Steps are tested in order 1, 2, 3 and the first checked one wins; with none checked
         // nothing is added.
         if (kStep1.Checked == true)
         {
            kParent.Controls.Add(grp1);
            grp1.Dock = DockStyle.Fill;
         }
         else if (kStep2.Checked == true)
         {
            kParent.Controls.Add(grp2);
            grp2.Dock = DockStyle.Fill;
         }
         else if (kStep3.Checked == true)
         {
            kParent.Controls.Add(grp3);
            grp3.Dock = DockStyle.Fill;
         }
         // The pages not yet chosen lie at the same place; the chosen one goes above them.
         if (kParent.Controls.Count > 0) kParent.BringToFront();
      }

      private void kDownload_Click(object sender, EventArgs e)
      {
         // Opens the page through the shell's default handler; any failure is shown in a
         // WinMessage dialog instead of propagating.
         try { Process.Start("http://www.vendor.example/downloads/"); }
         catch (Exception ex) { new WinMessage("Could not open the download page", ex).ShowDialog(this); }
      }

      private void kRequest_Click(object sender, EventArgs e)
      {
         // Checks run in order: empty PO, empty email, then email format; each failure shows one
         // message and keeps the form open for correction.
         if (String.IsNullOrEmpty(kOrder.Text.Trim()))
         {
            DialogResult r = KryptonMessageBox.Show(this, "Enter your PO# (Purchase Order Number)");
         }
         else if (String.IsNullOrEmpty(kEmail.Text.Trim()))
            KryptonMessageBox.Show(this, "Enter your email address");
         else if (!(MUtil.Validations.IsEmail(kEmail.Text.Trim())))
         {
            DialogResult r = KryptonMessageBox.Show(this, "Invalid email address");
         }
         else
         {
            try
            {
               string url = String.Format("http://www.vendor.example/slip/license.php?uid={0}", new object[1]);
               var hreq = MUtil.Http.Create(url);
               var hres = (HttpWebResponse)hreq.GetResponse();
               // A missing response or any status other than 200 OK becomes an exception, so the
               // catch below reports it.
               if (hres == null || hres.StatusCode != HttpStatusCode.OK) throw new Exception("Server not reachable");
               // The first response body is a URL template; its [[uid]], [[poid]], [[email]] and
               // [[ip]] markers are replaced with the UrlEnc64 form of the hardware id, PO number,
               // email and IPs.
               string url2 = MUtil.Http.Body(hres).Trim();
               url2 = url2.Replace("[[uid]]", MUtil.Http.UrlEnc64(MLicense.HardwareId));
               url2 = url2.Replace("[[poid]]", MUtil.Http.UrlEnc64(kOrder.Text.Trim()));
               url2 = url2.Replace("[[email]]", MUtil.Http.UrlEnc64(kEmail.Text.Trim()));
               url2 = url2.Replace("[[ip]]", MUtil.Http.UrlEnc64(MUtil.Http.IPs()));
               var hreq2 = MUtil.Http.Create(url2);
               var hres2 = (HttpWebResponse)hreq2.GetResponse();
               if (hres2 == null || hres2.StatusCode != HttpStatusCode.OK) throw new Exception("Server not reachable");
               string body = MUtil.Http.Body(hres2).Trim();
               // A trimmed body of exactly pd selects the message promising a license by email for
               // an authentic PO; any other body gets the 24-48 hour message.
               if (body == "pd")
                  KryptonMessageBox.Show(this, "Request successful. If the PO# is authentic, we will send you an email containing license file.", "Success");
               else
                  KryptonMessageBox.Show(this, "Request successful. We will process your request and get back to you. Please allow 24-48 hours for the response.", "Success");
            }
            catch (Exception ex)
            {
               new WinMessage("Error reaching server", ex).ShowDialog(this);
            }
            // Reached after both success and a caught error, so the dialog closes once a request
            // has been attempted; only validation failures keep it open.
            this.Close();
         }
      }

      private void kUnlock_Click(object sender, EventArgs e)
      {
         var fopen = new OpenFileDialog();
         fopen.Title = "Open License File";
         fopen.Filter = "MelleRix License (*.lic)|*.lic";
         if (fopen.ShowDialog(this) == DialogResult.OK)
         {
            // StoreInRegistry decides whether the file is accepted; on false the dialog stays open
            // so another file can be chosen.
            if (MLicense.StoreInRegistry(fopen.FileName))
            {
               DialogResult r = KryptonMessageBox.Show(this, "Mongo VUE activated successfully", "Success");
               this.Close();
            }
            else
               KryptonMessageBox.Show(this, "The license file could not be verified. The program stays unlicensed: trial, then the free edition.", "Not Activated");
         }
      }

      private void kOrder_KeyDown(object sender, KeyEventArgs e)
      {
         // Ctrl+F4 in the PO box is marked handled and opens a modal WinInput2 showing
         // MLicense.HardwareId.
         if ((e.KeyData & Keys.F4) == Keys.F4 && (e.Control == true))
         {
            e.Handled = true;
            WinInput2 win = new WinInput2("Hardware Id", "Hardware Id", MLicense.HardwareId);
            var r = win.ShowDialog(this);
         }
      }
   }



}
