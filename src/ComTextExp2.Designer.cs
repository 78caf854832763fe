using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

namespace RenmeTo
{
    partial class ComTextExp2
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            this.popout = new DevExpress.XtraEditors.PopupContainerEdit();
            this.popoutMe = new DevExpress.XtraEditors.PopupContainerControl();
            this.intError = new RenmeTo.ComErrorIcon();
            ((System.ComponentModel.ISupportInitialize)(this.popout.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popoutMe)).BeginInit();
            this.SuspendLayout();
            // 
            // popout
            // 
            this.popout.Dock = System.Windows.Forms.DockStyle.Top;
            this.popout.Location = new System.Drawing.Point(0, 0);
            this.popout.Name = "popout";
            this.popout.Properties.Appearance.Font = new System.Drawing.Font("Tahoma", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.popout.Properties.Appearance.Options.UseFont = true;
            this.popout.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", null, null, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)});
            this.popout.Properties.LookAndFeel.SkinName = "DevExpress Style";
            this.popout.Properties.LookAndFeel.UseDefaultLookAndFeel = false;
            this.popout.Properties.LookAndFeel.UseWindowsXPTheme = true;
            this.popout.Properties.PopupControl = this.popoutMe;
            this.popout.Properties.PopupFormMinSize = new System.Drawing.Size(480, 240);
            this.popout.Size = new System.Drawing.Size(150, 18);
            this.popout.TabIndex = 0;
            this.popout.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.popout_ButtonClick);
            this.popout.Closed += new DevExpress.XtraEditors.Controls.ClosedEventHandler(this.popout_Closed);
            // 
            // popoutMe
            // 
            this.popoutMe.Location = new System.Drawing.Point(1, 0);
            this.popoutMe.LookAndFeel.Style = DevExpress.LookAndFeel.LookAndFeelStyle.Style3D;
            this.popoutMe.LookAndFeel.UseDefaultLookAndFeel = false;
            this.popoutMe.LookAndFeel.UseWindowsXPTheme = true;
            this.popoutMe.Name = "popoutMe";
            this.popoutMe.Size = new System.Drawing.Size(215, 200);
            this.popoutMe.TabIndex = 1;
            // 
            // intError
            // 
            this.intError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.intError.BackColor = System.Drawing.Color.Transparent;
            this.intError.Errors = null;
            this.intError.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.intError.Location = new System.Drawing.Point(150, 0);
            this.intError.MaximumSize = new System.Drawing.Size(140, 13);
            this.intError.MinimumSize = new System.Drawing.Size(16, 13);
            this.intError.Name = "intError";
            this.intError.Placement = DevExpress.Utils.ToolTipLocation.BottomLeft;
            this.intError.Size = new System.Drawing.Size(140, 13);
            this.intError.TabIndex = 2;
            this.intError.Title = "Parse Error";
            // 
            // ComTextExp2
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.intError);
            this.Controls.Add(this.popoutMe);
            this.Controls.Add(this.popout);
            this.Font = new System.Drawing.Font("Tahoma", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ComTextExp2";
            this.Size = new System.Drawing.Size(320, 224);
            ((System.ComponentModel.ISupportInitialize)(this.popout.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popoutMe)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.PopupContainerEdit popout;
        private DevExpress.XtraEditors.PopupContainerControl popoutMe;
        private ComErrorIcon intError;
    }
}
