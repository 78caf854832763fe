/*
 * Shows a small fixed-size dialog with the trial status, a button that closes it and a button that
 * opens a shop page. The constructor builds the controls first, then stores the count, then writes
 * the real message over the designer's placeholder text.
 */
using ComponentFactory.Krypton.Toolkit;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
namespace RenmeTo
{
    public class WinTrial : KryptonForm
    {
        private IContainer components;

        private KryptonPanel kryptonPanel;

        private KryptonButton kClose;

        private KryptonButton kBuy;

        private KryptonWrapLabel kMessage;

        private Panel panel1;

        private Label lblTitle;

        private Panel panel2;

        private int _count;

        public WinTrial(int count)
        {
            this.components = null;
            this.InitializeComponent();
            // Must be set before BuildGui runs, because BuildGui reads it.
            this._count = count;
            this.BuildGui();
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
            ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(WinTrial));
            this.kryptonPanel = new KryptonPanel();
            this.panel1 = new Panel();
            this.lblTitle = new Label();
            this.panel2 = new Panel();
            this.kMessage = new KryptonWrapLabel();
            this.kBuy = new KryptonButton();
            this.kClose = new KryptonButton();
            this.kryptonPanel.BeginInit();
            this.kryptonPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            base.SuspendLayout();
            this.kryptonPanel.Controls.Add(this.kMessage);
            this.kryptonPanel.Controls.Add(this.kBuy);
            this.kryptonPanel.Controls.Add(this.kClose);
            this.kryptonPanel.Controls.Add(this.panel1);
            this.kryptonPanel.Dock = DockStyle.Fill;
            this.kryptonPanel.Location = new Point(0, 0);
            this.kryptonPanel.Name = "kryptonPanel";
            this.kryptonPanel.Size = new Size(393, 192);
            this.kryptonPanel.TabIndex = 2;
            this.panel1.BackColor = SystemColors.ControlLightLight;
            this.panel1.Controls.Add(this.lblTitle);
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new Point(0, 135);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(393, 57);
            this.panel1.TabIndex = 0;
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new Font("Tahoma", 13f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblTitle.Location = new Point(53, 17);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(119, 22);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = "MongoVUE";
            this.panel2.BackgroundImage = (Image)componentResourceManager.GetObject("panel2.BackgroundImage");
            this.panel2.Location = new Point(10, 8);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(38, 38);
            this.panel2.TabIndex = 0;
            this.kMessage.Anchor = ((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right);
            this.kMessage.AutoSize = false;
            this.kMessage.Font = new Font("Tahoma", 18f);
            this.kMessage.ForeColor = Color.FromArgb(0, 192, 0);
            this.kMessage.Location = new Point(31, 35);
            this.kMessage.Name = "kMessage";
            this.kMessage.Size = new Size(320, 73);
            this.kMessage.Text = "Trial period 30 days";
            this.kBuy.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.kBuy.Location = new Point(199, 140);
            this.kBuy.Name = "kBuy";
            this.kBuy.Size = new Size(90, 25);
            this.kBuy.TabIndex = 1;
            this.kBuy.Values.Text = "Buy Now";
            this.kBuy.Click += this.kBuy_Click;
            this.kClose.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            this.kClose.Location = new Point(295, 140);
            this.kClose.Name = "kClose";
            this.kClose.Size = new Size(90, 25);
            this.kClose.TabIndex = 1;
            this.kClose.Values.Text = "Continue";
            this.kClose.Click += this.kryptonButton1_Click;
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(393, 192);
            base.Controls.Add(this.kryptonPanel);
            this.Font = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.FormBorderStyle = FormBorderStyle.FixedSingle;
            base.Icon = (Icon)componentResourceManager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "WinTrial";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Trial";
            this.kryptonPanel.EndInit();
            this.kryptonPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            base.ResumeLayout(false);
        }

        private void BuildGui()
        {
            string text;
            // A count of exactly 100 shows the non-trial message and skips the day calculation.
            if (this._count != 100)
            {
                // Remaining days are 30 minus days used, so 12 days used gives "Trial period\n18
                // days."
                int num = 30 - TrialState.GetDaysUsed();
                if (num >= 0)
                {
                    text = string.Format("Trial period\n{0} days.", num);
                }
                else
                {
                    // Past the limit, the one-element array holds null, which formats as empty
                    // text, so no number appears.
                    text = string.Format("Trial period\n{0} days.", new object[1]);
                }
            }
            else
            {
                text = "This version is not a trial version.";
            }
            this.kMessage.Text = text;
        }

        private void kryptonButton1_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void kBuy_Click(object sender, EventArgs e)
        {
            // If the page cannot be opened, the error is shown in a dialog owned by this form
            // instead of being thrown.
            try { Process.Start("http://www.shop.example/buy.html"); }
            catch (Exception ex) { new WinMessage("Could not open the shop page", ex).ShowDialog(this); }
        }
    }
}
