/*
 * Confirmation dialog for deleting the documents that match a query in one collection. The caller
 * sets Connection, Database, Collection and BsonQuery, and may pass a known count. On load, a zero
 * count starts a background MCounter, and its completion event posts GuiCounted back to the form.
 * GuiCounted shows the count and enables deletion only when the count is positive. Cancel and
 * Delete both detach the counter's handler first. Delete then removes the matching documents,
 * records a history entry and closes the form.
 */
using ComponentFactory.Krypton.Toolkit;
using MongoDB.Bson;
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RenmeTo
{
    public partial class WinDelete : KryptonForm, IMConnected, IMDatabase, IMCollection
    {
        /// <summary>
        /// Holds the background counter only while its result is awaited. It is reset to null when
        /// the user cancels or deletes.
        /// </summary>
        MCounter _counter = null;
        long _count = 0;
        /// <summary>
        /// Stores an error from the counter so GuiCounted can report it on the UI thread.
        /// </summary>
        Exception _error = null;

        public WinDelete()
        {
            InitializeComponent();

            //Do not show
            this.lblCount.Visible = false;
            this.chkSafe.Enabled = false;
            this.kDelete.Visible = false;
            this.progressBar1.Visible = false;
        }

        /// <summary>
        /// A known count lets Load skip background counting.
        /// </summary>
        public WinDelete(int count): this()
        {
            _count = count;
        }

        #region Loading

        private void WinDelete_Load(object sender, EventArgs e)
        {
            // Zero means "not known yet", so a caller passing 0 still triggers a server count.
            if (this.Count == 0)
            {
                this._counter = new MCounter(this.Connection, this.Database, this.Collection, this.BsonQuery);
                this._counter.CountComputed += counter_CountComputed;
                this._counter.Start();
            }
            else
                this.GuiCounted();
        }
        #endregion

        #region Ui
        public long Count
        {
            get { return _count; }
            set { _count = value; }
        }

        /// <summary>
        /// Raised off the UI thread; GuiCounted is posted back to it (Mono's InvokeRequired can
        /// answer false there).
        /// </summary>
        void counter_CountComputed(object sender, EventArgs e)
        {
            this.Count = this._counter.Count;
            if (this._counter.Error != null)
                this._error = this._counter.Error;
            this.BeginInvoke(new MethodInvoker(GuiCounted));
        }

        private void GuiCounted()
        {
            // Re-enters itself on the UI thread when called from elsewhere, so it is safe to call
            // from either thread.
            if (this.InvokeRequired)
            {
                Invoke(new MethodInvoker(GuiCounted));
                return;
            }

            //Show Ui
            this.progressBar1.Visible = false;
            this.lblCount.Values.Text = String.Format("The query found {0} documents.", this.Count);
            this.lblCount.Visible = true;
            this.kDelete.Visible = true;

            // With zero matches the Delete button is visible but disabled, and so is the safe
            // option.
            this.chkSafe.Enabled = this.kDelete.Enabled = (this.Count > 0);

            if (this._error != null)
                new WinMessage("Cannot compute document count for database.", this._error).ShowDialog(this);
        }

        public BsonDocument BsonQuery { get; set; }
        public string Database { get; set; }
        public MConnection Connection { get; set; }
        public string Collection { get; set; }

        #endregion

        #region Action
        private void kCancel_Click(object sender, EventArgs e)
        {
            if (this._counter != null)
            {
                // Detaching the handler stops a late count from updating a form that is closing.
                this._counter.CountComputed -= counter_CountComputed;
                this._counter = null;
            }
            this.Close();
        }

        private void kDelete_Click(object sender, EventArgs e)
        {
            if (this._counter != null)
            {
                this._counter.CountComputed -= counter_CountComputed;
                this._counter = null;
            }

            try
            {
                using (var m = new MMongo(this.Connection).Open())
                {
                    // If this check fails, the removal is skipped and the catch below reports the
                    // error.
                    m.MustBeMaster();
                    m.Collections.Remove(this.Database, this.Collection, this.BsonQuery, this.chkSafe.Checked);
                }
                // Set only after the removal returns, so the caller sees OK only on success.
                this.DialogResult = System.Windows.Forms.DialogResult.OK;

                IMHistorical history = MGlobal.Get().History;
                if (history != null)
                {
                    string addon = this.chkSafe.Checked ? " (safely)" : "";
                    // The history line records the collection, the query as JSON and a marker when
                    // the safe option was checked.
                    history.AddUnitCommand(String.Format("Mango.Collections.Remove(`{0}`, {1}, `{2}`); //zone query", this.Collection, this.BsonQuery.ToJson(), addon));
                }

            }
            catch (Exception error)
            {
                //Build result GUI
                var result = new WinMessage(error).ShowDialog(this);
            }
            // The form closes after both success and a reported error.
            this.Close();
        }
        #endregion
    }
}
