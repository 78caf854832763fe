using System;
using System.Windows.Forms;

namespace RenmeTo {
    public class ComMDIBackground : ComMDI {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private int _items;
        private bool _computing;
        private bool _needsUIUpdate;

        public ComMDIBackground()
            : base() {
            components = null;
            _items = 0;
            _computing = false;
            _needsUIUpdate = false;
            InitializeComponent();
        }


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.SuspendLayout();
            // 
            // ComMDIBackground
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Name = "ComMDIBackground";
            this.Size = new System.Drawing.Size(600, 600);
            this.ResumeLayout(false);

        }

        #endregion

        protected void BeginCompute() {
            _items = 0;
            _computing = true;
            _needsUIUpdate = false;

            SwitchGui(true);
            StatusBar.BeginExecution(this);

            // Do work in background thread
            IAsyncResult result =
                    new MethodInvoker(DoCompute).BeginInvoke(null, null);
        }

        private void DoCompute() {
            PerformComputation_(out _items);
            _computing = false;
            _needsUIUpdate = true;

            // Call done function in gui thread.
            object returnValue = this.Invoke(new MethodInvoker(ComputeDone));
        }

        private void ComputeDone() {
            bool visible = MGlobal.Get().Parent.IMMdiChild == this;

            StatusBar.FinishExecution(this, _items, visible);
            SwitchGui(false);

            if (visible) {
                _needsUIUpdate = false;
                ShowComputeResults_();
            }
        }

        protected virtual void PerformComputation_(out int numItems) {
            numItems = 0;
        }

        protected virtual void ShowComputeResults_() {
        }

        public override void ShowMe() {
            if (_needsUIUpdate) {
                _needsUIUpdate = false;
                ShowComputeResults_();
            }
        }
    }
}
