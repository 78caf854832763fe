using System;
using System.Windows.Forms;
using DevExpress.Utils;

namespace RenmeTo
{
    /// <summary>
    /// A control that allows the user throw up an x indicating the error that it received.
    /// </summary>
    public class ComErrorTip : UserControl, IMError
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pic;
        private ToolTipController tip;

        private Exception _ex;

        public ComErrorTip()
        {
            _ex = null;
            InitializeComponent();

            BuildGui();
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns the tooltip controller, so disposing it releases the
            // tooltip too.
            if (disposing && (components != null)) 
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComErrorTip));
            this.pic = new System.Windows.Forms.PictureBox();
            tip = new ToolTipController(components);

            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.SuspendLayout();

            // 
            // pic
            // 
            this.pic.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pic.Image = ((System.Drawing.Image)(resources.GetObject("pic.Image")));
            this.pic.Location = new System.Drawing.Point(0, 0);
            this.pic.Name = "pic";
            this.pic.Size = new System.Drawing.Size(25, 25);
            this.pic.TabIndex = 0;
            this.pic.TabStop = false;
            pic.MouseEnter += new EventHandler(pic_MouseEnter);

            // 
            // tip
            // 
            this.tip.Rounded = true;
            this.tip.RoundRadius = 10;
            this.tip.ShowBeak = true;

            // 
            // ComErrorTip
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Controls.Add(this.pic);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ComErrorTip";
            this.Size = new System.Drawing.Size(25, 25);

            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Just a little additional management, sets the form's size constrains and such
        /// </summary>
        private void BuildGui()
        {
            // Min, max and size are all pinned so layout cannot stretch the icon.
            this.MinimumSize = this.MaximumSize = this.Size = new System.Drawing.Size(25, 25);
            //Start with no error
            Error = null;
        }

        #region Properties

        /// <summary>
        /// The position that the  secondary control should take once it comes up, rigth below the host
        /// </summary>
        public ToolTipLocation Placement
        {
            get { return tip.ToolTipLocation; }
            set { tip.ToolTipLocation = value; }
        }

        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Design")]
        public string TipTitle { get; set; }

        #endregion

        /// <summary>
        /// Handles the mouse enter event, which is the only event needed to paint a new tooltip on the screen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void pic_MouseEnter(object sender, EventArgs e)
        {
            ToolTipControllerShowEventArgs args = new ToolTipControllerShowEventArgs();
            args.Title = string.IsNullOrEmpty(TipTitle) ? string.Empty : TipTitle;
            args.ToolTipType = ToolTipType.SuperTip;
            args.SelectedControl = pic;
            args.ToolTipLocation = this.Placement;
            args.ShowBeak = true;
            args.Rounded = true;

            // A generic message is shown when the icon is hovered with no exception.
            if (_ex == null)
                args.ToolTip = "Ocurrio un error al consumir el comando del back end";
            else
                args.ToolTip = _ex.Message;
            
            tip.ShowHint(args, pic);
        }

        #region IMError Members

        /// <summary>
        /// Gets or sets the current exception that is to be shown on the control
        /// </summary>
        public Exception Error { get { return _ex; } 
            set
            {
                // Setting a new error hides any open hint and shows the control only while an
                // error is present; setting null hides it.
                _ex = value;
                HideError();
                this.Visible = _ex == null ? false : true;
            }
        }

        /// <summary>
        /// Overriden method to hide the error panel
        /// </summary>
        public void HideError()
        {
            tip.HideHint();
        }

        #endregion
    }
}
