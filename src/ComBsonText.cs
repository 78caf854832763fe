/*
 * Shows a set of BSON documents as one JSON text in a plain editor, with a loading panel over it
 * while the text is set. The base class calls Work_Initialize first, possibly on a pool thread, to
 * build the string into _content, then calls Work_Begin, DoWork and Work_Finish in that order.
 * Each of those three calls itself again on the UI thread through Invoke when needed, so they may
 * be called from any thread.
 */
using System;
using MongoDB.Bson;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace RenmeTo
{
    public class ComBsonText : ComBsonDocuments, IMTextView
    {
        private string _content = null;
        private ComEditorWhale _textEdit = null;
        private IContainer components = null;
        private Panel pnlFeedback;
        private Label lblLoading;

        public ComBsonText()
        {
            InitializeComponent();
            BuildGui();
        }

        #region private methods

        private void BuildGui()
        {
            // build text editor
            _textEdit = new ComEditorWhale {
                Dock = DockStyle.Fill,
                LineNumbers = false,
                HighlightBraces = false,
                HighlightSyntax = false
            };
            Controls.Add(_textEdit);

            // Kept hidden until Work_Begin shows it, since a panel added by the designer is
            // visible by default.
            pnlFeedback.Visible = false;        
        }

        #endregion

        #region override ComBsonDocuments work methods

        public override void Work_Initialize()
        {
            var sb = new StringBuilder();
            if (_bsonDocs != null)
            {
                for(int i=0; i<_bsonDocs.Length; i+=1)
                {
                    // Each document gets a header line. For i=0 the header is followed by one line
                    // break, and for i=1 onward by two, so later documents have a blank line
                    // between header and JSON.
                    sb.Append(string.Format("// document {0} {1}", i, i>0 ? Environment.NewLine : "")).Append(Environment.NewLine)
                      .Append(_bsonDocs[i].ToJson(MUtil.Settings.DatesInUtc)).Append(Environment.NewLine);
                }
                _content = sb.ToString();
            }
            else
                _content = "";
        }

        public override void Work_Begin()
        {
            if (InvokeRequired)
            {
                // Invoke blocks until the UI thread has run the call, so the begin, work, finish
                // order still holds.
                object myObject = Invoke(new MethodInvoker(Work_Begin));
            }
            else
            {
                pnlFeedback.Visible = true;
                // Repaints at once so the panel shows before the UI thread is kept busy loading
                // the text.
                pnlFeedback.Refresh();

            }
        }

        public override void DoWork()
        {
            if (InvokeRequired)
            {
                object myObject = Invoke(new MethodInvoker(DoWork));
            }
            else
                _textEdit.Text = _content;
        }


        public override void Work_Finish()
        {
            if (InvokeRequired)
            {
                object myObject = Invoke(new MethodInvoker(Work_Finish));
            }
            else
            {
                pnlFeedback.Visible = false;
                pnlFeedback.Refresh();
            }
        }

        #endregion

        #region IMTextView implementation

        public string JsonText
        {
            // Null until Work_Initialize has run.
            get { return _content; }
        }
      #endregion

      #region Component Designer generated code

      protected override void Dispose(bool disposing)
      {
        if (disposing && (components != null))
        {
          components.Dispose();
        }
        base.Dispose(disposing);
      }

      /// <summary> 
      /// Required method for Designer support - do not modify 
      /// the contents of this method with the code editor.
      /// </summary>
      private void InitializeComponent() {
          this.pnlFeedback = new System.Windows.Forms.Panel();
          this.lblLoading = new System.Windows.Forms.Label();
          this.pnlFeedback.SuspendLayout();
          this.SuspendLayout();
          // 
          // pnlFeedback
          // 
          this.pnlFeedback.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
          this.pnlFeedback.Controls.Add(this.lblLoading);
          this.pnlFeedback.Location = new System.Drawing.Point(124, 62);
          this.pnlFeedback.Name = "pnlFeedback";
          this.pnlFeedback.Size = new System.Drawing.Size(282, 88);
          this.pnlFeedback.TabIndex = 0;
          // 
          // lblLoading
          // 
          this.lblLoading.AutoSize = true;
          this.lblLoading.Location = new System.Drawing.Point(68, 36);
          this.lblLoading.Name = "lblLoading";
          this.lblLoading.Size = new System.Drawing.Size(153, 32);
          this.lblLoading.TabIndex = 1;
          this.lblLoading.Text = "Formatting Output ...";
          // 
          // ComBsonText
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(14F, 32F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.Controls.Add(this.pnlFeedback);
          this.Name = "ComBsonText";
          this.Size = new System.Drawing.Size(536, 529);
          this.pnlFeedback.ResumeLayout(false);
          this.pnlFeedback.PerformLayout();
          this.ResumeLayout(false);
      }


      #endregion





    }
}
