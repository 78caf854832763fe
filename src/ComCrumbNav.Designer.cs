namespace RenmeTo
{
    partial class ComCrumbNav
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
            this.kCrumb = new ComponentFactory.Krypton.Toolkit.KryptonBreadCrumb();
            ((System.ComponentModel.ISupportInitialize)(this.kCrumb)).BeginInit();
            this.SuspendLayout();
            // 
            // kCrumb
            // 
            this.kCrumb.AutoSize = true;
            this.kCrumb.ControlBackStyle = ComponentFactory.Krypton.Toolkit.PaletteBackStyle.ControlRibbon;
            this.kCrumb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kCrumb.DropDownNavigation = true;
            this.kCrumb.Location = new System.Drawing.Point(0, 0);
            this.kCrumb.Name = "kCrumb";
            this.kCrumb.RootItem.ShortText = "Root";
            this.kCrumb.SelectedItem = this.kCrumb.RootItem;
            this.kCrumb.Size = new System.Drawing.Size(238, 32);
            this.kCrumb.TabIndex = 0;
            this.kCrumb.SelectedItemChanged += new System.EventHandler(this.kCrumb_SelectedItemChanged);
            // 
            // ComCrumbNav
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.kCrumb);
            this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ComCrumbNav";
            this.Size = new System.Drawing.Size(238, 32);
            ((System.ComponentModel.ISupportInitialize)(this.kCrumb)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private ComponentFactory.Krypton.Toolkit.KryptonBreadCrumb kCrumb;
    }
}
