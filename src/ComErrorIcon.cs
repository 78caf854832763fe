/*
 * Shows a 16-by-16 icon that appears only when there are errors and lists their messages in a
 * DevExpress tooltip on hover. Errors set before Ready is called are only stored. Ready turns on
 * visibility tracking and reapplies the stored array, so the icon's shown state follows Errors
 * only after Ready.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Utils;

namespace RenmeTo
{
    public class ComErrorIcon : UserControl
    {
        #region States

        private string _title = "Errors";
        private JsError[] _errors = null;
        private bool _accept = false;

        /// <summary>
        /// Until this is true, the Errors setter leaves Visible unchanged.
        /// </summary>
        private bool _ready = false;
        
        #endregion

        public ComErrorIcon()
        {
            InitializeComponent();
            BuildGui();
        }

        #region Disposers

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        #endregion

        #region GUI designer

        private void InitializeComponent()
        {
            this.components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComErrorIcon));
            this.pic = new System.Windows.Forms.PictureBox();
            this.tip = new DevExpress.Utils.ToolTipController(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
            this.SuspendLayout();
            // 
            // pic
            // 
            this.pic.Cursor = Cursors.Hand;
            this.pic.Image = ((System.Drawing.Image)(resources.GetObject("pic.Image")));
            this.pic.Location = new System.Drawing.Point(0, 0);
            this.pic.Name = "pic";
            this.pic.Size = new System.Drawing.Size(16, 16);
            this.pic.TabIndex = 1;
            this.pic.TabStop = false;
            this.pic.MouseEnter += new EventHandler(this.pic_MouseEnter);
            // 
            // tip
            // 
            this.tip.Rounded = true;
            this.tip.RoundRadius = 8;
            this.tip.ShowBeak = true;
            // 
            // ComErrorIcon
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.pic);
            this.Font = new Font("Verdana", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ComErrorIcon";
            this.Size = new System.Drawing.Size(16, 16);
            ((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
            this.ResumeLayout(false);
        }

        private void BuildGui()
        {
            // Setting the minimum and maximum to the same size keeps layout from resizing the
            // control away from 16 by 16.
            Size = this.MinimumSize = this.MaximumSize = new Size(16, 16);
        }

        #endregion

        #region Propertis

        public ToolTipLocation Placement {
            get { return tip.ToolTipLocation; }
            set { tip.ToolTipLocation = value; }
        }

        #region Events Handling

        /// <summary>
        /// The tooltip text is rebuilt on each hover, so it reflects the current Errors array. For
        /// example, two errors "A" and "B" show as A, then a blank line, then B.
        /// </summary>
        private void pic_MouseEnter(object sender, EventArgs e)
        {
            ToolTipControllerShowEventArgs args = new ToolTipControllerShowEventArgs();
            args.Title = Title;
            args.ToolTipType = ToolTipType.Standard;
            args.SelectedControl = pic;
            args.ToolTipLocation = Placement;
            args.ShowBeak = true;
            args.Rounded = true;

            if (_errors == null || _errors.Length == 0) args.ToolTip = "No errors";
            else {
                StringBuilder x = new StringBuilder();
                foreach (JsError error in _errors) {
                    // The separator goes only between messages, never before the first one.
                    if (x.Length > 0) x.Append(Environment.NewLine).Append(Environment.NewLine);
                    x.Append(error.Message);
                }
                args.ToolTip = x.ToString();
            }

            tip.ShowHint(args, pic);
        }

        #endregion

        public string Title {
            get { return _title; }
            set { _title = value; }
        }

        /// <summary>
        /// Routing the stored array through the Errors setter applies the visibility rule to errors
        /// assigned before this call.
        /// </summary>
        public void Ready() {
            _ready = true;
            Errors = _errors;
        }

        public JsError[] Errors {
            get { return _errors; }
            set {
                _errors = value;
                // A null or empty array hides the icon, and any error shows it.
                if (_ready == true) this.Visible = _errors == null || _errors.Length == 0 ? false : true;
            }
        }

        #endregion

        #region Methods

        public void HideTip() {
            tip.HideHint();
        }

        #endregion

        #region Guis

        private IContainer components;
        private PictureBox pic;
        private ToolTipController tip;

        #endregion
    }
}
