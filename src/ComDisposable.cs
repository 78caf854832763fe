using System;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;

namespace RenmeTo
{
    /// <summary>
    /// Base control that collects objects and disposes them together when the window closes.
    /// </summary>
    public class ComDisposable : UserControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Used when adding to dispose bin across multiple threads..
        /// </summary>
        private Object _lock;
        
        /// <summary>
        /// Garbage can..
        /// </summary>
        private List<object> _toDispose;

        /// <summary>
        /// Init stuff.
        /// </summary>

        public ComDisposable()
        {
            _lock = new Object();
            _toDispose = new List<object>();
            
            // The fields are initialised before InitializeComponent, so the bin exists before any
            // designer code runs.
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true if managed resources should be disposed; otherwise, false.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ComDisposable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "ComDisposable";
            this.Size = new System.Drawing.Size(397, 172);
            this.ResumeLayout(false);
        }
        #endregion
        
        /// <summary>
        /// Add to the list of objects to dispose.
        /// </summary>
        /// <param name="obj">
        /// A <see cref="System.Object"/>
        /// </param>
        protected void AddToBin(Object obj)
        {
            // A null argument is ignored.
            if (obj == null)
                return;
            // Arrays and other collections are flattened, so each element is disposed on its own
            // and the container itself is not. Nested collections are flattened one level only.
            lock (_lock)
            {
                if (obj is System.Array)
                {
                    Array objs = (obj as System.Array);
                    foreach (Object o in objs)
                        _toDispose.Add(o);
                }
                else if (obj is System.Collections.ICollection)
                {
                    System.Collections.ICollection objs = (obj as System.Collections.ICollection);
                    foreach (Object o in objs)
                        _toDispose.Add(o);
                }
                else
                {
                    _toDispose.Add(obj);
                }
            }
        }
        
        /// <summary>
        /// Drain the bin..
        /// </summary>
        protected void RecycleTheBin()
        {
            // Items that are not IDisposable are dropped without any action. The bin is empty
            // afterwards, so a second call disposes nothing again.
            lock (_lock)
            {
                foreach (Object o in _toDispose)
                {
                    if (o is IDisposable)
                        (o as IDisposable).Dispose();
                }
                _toDispose.Clear();
            }
        }
    }
}
