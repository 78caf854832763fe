namespace RenmeTo
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ComponentFactory.Krypton.Toolkit;
    using ComponentFactory.Krypton.Navigator;
    using ComponentFactory.Krypton.Workspace;
    using ComponentFactory.Krypton.Docking;
    using Syncfusion.Windows.Forms.Diagram;
    using Syncfusion.Windows.Forms.Tools;
    using MongoDB.Bson;

    public class ComFinderBson : ComFindBase
    {
        private int _count;
        private MLimits _limits;
        private MongoDB.Bson.BsonDocument[] _bson;
        private MongoDB.Bson.BsonDocument _explain;
        private Exception _error;

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonGroupBox kGroup;
        private ComLimits comLimits1;

        #region Constructor

        /// <summary>
        /// Create
        /// </summary>
        public ComFinderBson()
        {
            _count = 0;
            _limits = null;
            _bson = null;
            _explain = null;
            _error = null;
            components = null;

            InitializeComponent();

            BuildGui();
        }

        #endregion

        #region Event Members

        /// <summary>
        /// Window loaded
        /// </summary>
        /// <param name="sender">Source of event.</param>
        /// <param name="e">Event arguments</param>
        private void ComFinder_Load(object sender, EventArgs e)
        {
            LoadRender();
        }

        #endregion

        #region Gui

        private void BuildGui()
        {
            // We only want to the "Find" page area of the GUI
            SetTopControl(kGroup, kGroup.Height);

            // Initial state of gui
            ExplainTabVisible = RenmeTo.Properties.Settings.Default.FindView_AutoExplain;

            // Wire up event handlers
            comLimits1.FindRequested += new EventHandler(comLimits1_FindRequested);
            comLimits1.CountRequested += new EventHandler(comLimits1_CountRequested);
            comLimits1.RemoveRequested += new EventHandler(comLimits1_RemoveRequested);

            // Show default state
            ConfigureGui(null, null);

            // Should setting apply
            AllowInlineEditing = (0 != 0);
        }

        /// <summary>
        /// Set any arguments passed for the tab.
        /// </summary>
        /// <param name="args">Array of strings</param>
        public override void InitArguments(object[] args)
        {
            // First argument, if provided, is the command to execute
            string command = args[0] as string;
            if (command != null)
                comLimits1.txtFind.LongText = command;
        }

        /// <summary>
        /// Gets and sets the command to display.
        /// </summary>
        public override string Collection
        {
            set
            {
                // Perform default
                base.Collection = value;

                // Update gui
                Refresh();
                RenderGui();
            }
        }

        /// <summary>
        /// Request to paint our user interface
        /// </summary>
        protected override void RenderMe()
        {
            // If we computing for the first time...
            if (_count == 0)
            {
                // Fetch all documents matching find request
                if (RenmeTo.Properties.Settings.Default.FindView_DoIntialFind)
                    comLimits1_FindRequested(null, null);
                else
                    BsonDocuments = new MongoDB.Bson.BsonDocument[] { };
            }
            else
            {
                // Assume its a request from a dropdown button
                comLimits1_FindRequested(null, null);
            }
            _count++;
        }

        /// <summary>
        /// Perform any expensive time taking action in a seperate thread.
        /// </summary>
        /// <param name="items">Set to number of items perfromed on.</param>
        protected override void PerformComputation_(out int items)
        {
            items = 0;
            MMongo mongo = null;

            // Actual find should not be included in find, so initialise the array here
            _bson = new MongoDB.Bson.BsonDocument[] { };

            // Time the execution of the query
            MTimer timer = new MTimer();
            MTimer timerExplain = new MTimer();

            try
            {
                // Perform requests
                mongo = new MMongo(Connection);
                mongo.Open();

                timer.Start();

                // Execute the find using server, database and collection as the source
                var mcol = mongo.Collections.Fetch(Database, Collection);
                var cursor = _limits.Apply(ref mcol);
                _bson = RenmeTo.MUtil.Bson.ReadFrom(cursor);

                // Obtain how long it took to finish
                TimeSpan executionTime = timer.Stop();

                // Want the explain information?
                if (RenmeTo.Properties.Settings.Default.FindView_AutoExplain)
                {
                    // Must apply the same limits to get the corerect explanation
                    timerExplain.Start();
                    mcol = mongo.Collections.Fetch(Database, Collection);
                    cursor = _limits.Apply(ref mcol);
                    _explain = cursor.Explain();
                    timerExplain.Stop();
                }

                // Finished with network until next request
                mongo.Close();
                mongo.Dispose();
                mongo = null;
                
                // Work was performed on this many items
                items = _bson.Length;
            }
            catch (Exception ex)
            {
                _error = ex;
            }
            finally
            {
                if (mongo != null)
                {
                    mongo.Close();
                    mongo.Dispose();
                    mongo = null;
                }
            }
        }

        /// <summary>
        /// Display results from the computation.
        /// </summary>
        protected override void ShowComputeResults_()
        {
            if (_error == null)
            {
                // Make the record of the command
                SetCommand(RenmeTo.Properties.Settings.Default.FindView_AutoExplain);

                // Show the explain results?
                ExplainTabVisible = RenmeTo.Properties.Settings.Default.FindView_AutoExplain;

                // Update output details
                BsonDocuments = _bson;

                // Show more info based on number of documents found
                kMore.Visible = (_bson.Length > 0);

                // Update display to use newly available bson
                explainTree.BsonDocuments = (_explain != null ? new MongoDB.Bson.BsonDocument[] { _explain } : new MongoDB.Bson.BsonDocument[] { });
            }
            else
            {
                // Show the error
                var win = new WinMessage(_error);
                DialogResult result = win.ShowDialog(this);
            }
        }
        #endregion

        #region Key
        /// <summary>
        /// Perform some modifications to standard key usage
        /// </summary>
        /// <param name="keyArg">Arguments for the event.</param>
        public override void InterceptKey(KeyEventArgs keyArg)
        {
            // If using the refresh key
            if (keyArg.KeyCode == Keys.F5)
            {
                // Intercept refresh actions
                comLimits1_FindRequested(null, null);

                // We have processed the key
                keyArg.Handled = true;
            }
        }
        #endregion

        #region Perform Query

        private void comLimits1_FindRequested(object sender, EventArgs e)
        {
            // Reset display
            _bson = null;
            _explain = null;
            _error = null;

            // Create user specified limits
            _limits = new MLimits();
            try
            {
                _limits.CopyFrom(comLimits1);
            }
            catch (Exception ex)
            {
                DialogResult result = new WinMessage("Invalid Find Criteria", ex).ShowDialog(this);
                return;
            }

            // Perform requests async
            BeginCompute();
        }

        private void comLimits1_CountRequested(object sender, EventArgs e)
        {
            try
            {
                // Create a count dialog for currently visible collection
                WinCount dlg = new WinCount();
                dlg.Connection = Connection;
                dlg.Database = Database;
                dlg.Collection = Collection;
                dlg.BsonQuery = comLimits1.QueryPlusWhere;

                // So we can change the command
                DialogResult result = dlg.ShowDialog(this);
            }
            catch (Exception ex)
            {
                new WinMessage(ex).ShowDialog(this);
            }
        }

        private void comLimits1_RemoveRequested(object sender, EventArgs e)
        {
            try
            {
                // Create a delete dialog for currently visible collection
                WinDelete dlg = new WinDelete();
                dlg.Connection = Connection;
                dlg.Database = Database;
                dlg.Collection = Collection;
                dlg.BsonQuery = comLimits1.QueryPlusWhere;

                // So we can change the command
                DialogResult result = dlg.ShowDialog(this);
            }
            catch (Exception ex)
            {
                DialogResult result = new WinMessage(ex).ShowDialog(this);
            }
        }

        /// <summary>
        /// Record the query for use in future.
        /// </summary>
        /// <param name="explain">Request explanation of the command</param>
        private void SetCommand(bool explain)
        {
            // Query array contains
            List<Object> query = new List<object>();
            int count = 0;

            // Create the command statement
            String command;
            if (!RenmeTo.MUtil.Bson.IsNullOrEmpty(comLimits1.Fields))
            {
                command = "db.CollectionName.find({" + (count++) + "}).fields({" + (count++) + "})";
                query.Add(comLimits1.QueryPlusWhere.ToJson());
                query.Add(comLimits1.Fields.ToJson());
            }
            else
            {
                command = "db.CollectionName.find({" + (count++) + "})";
                query.Add(comLimits1.QueryPlusWhere.ToJson());
            }

            if (comLimits1.Skip != 0)
            {
                command = command + ".skip({" + (count++) + "})";
                query.Add(comLimits1.Skip);
            }

            if (comLimits1.UseLimits != false)
            {
                command = command + ".limit({" + (count++) + "})";
                query.Add(comLimits1.Limit);
            }

            if (!RenmeTo.MUtil.Bson.IsNullOrEmpty(comLimits1.Sort))
            {
                command = command + ".sort({" + (count++) + "})";
                query.Add(comLimits1.Sort.ToJson());
            }

            // Add in the result retrieval and, if wanted, the explanation
            if (explain)
                StoreHistory(command + ".toArray()" + Environment.NewLine + command + ".explain(true)", query.ToArray());
            else
                StoreHistory(command + ".toArray()", query.ToArray());
        }

        #endregion

        #region Implementation
        /// <summary>
        /// Release unmanaged resources.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))  // No we're disposing.
                components.Dispose();
            base.Dispose(disposing);     // base controls remember to dispose their resources.
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComFinderBson));
            this.kGroup = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
            this.comLimits1 = new RenmeTo.ComLimits();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlViews)).BeginInit();
            this.pnlViews.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.kGroup.Panel)).BeginInit();
            this.kGroup.Panel.SuspendLayout();
            this.kGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.kGroup);
            this.kryptonPanel1.Size = new System.Drawing.Size(540, 385);
            this.kryptonPanel1.Controls.SetChildIndex(this.pnlViews, 0);
            this.kryptonPanel1.Controls.SetChildIndex(this.kGroup, 0);
            // 
            // pnlViews
            // 
            this.pnlViews.Controls.SetChildIndex(this.kMore, 0);
            // 
            // kMore
            // 
            this.kMore.Values.Text = "More";
            // 
            // kGroup
            // 
            this.kGroup.Location = new System.Drawing.Point(1, 2);
            this.kGroup.Name = "kGroup";
            // 
            // kGroup.Panel
            // 
            this.kGroup.Panel.Controls.Add(this.comLimits1);
            this.kGroup.Size = new System.Drawing.Size(535, 332);
            this.kGroup.TabIndex = 2;
            this.kGroup.Text = "Limiting Options";
            this.kGroup.Values.Heading = "Limiting Options";
            // 
            // comLimits1
            // 
            this.comLimits1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.comLimits1.Fields = ((MongoDB.Bson.BsonDocument)(resources.GetObject("comLimits1.Fields")));
            this.comLimits1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.comLimits1.Limit = 100;
            this.comLimits1.Location = new System.Drawing.Point(0, 0);
            this.comLimits1.Name = "comLimits1";
            this.comLimits1.Query = ((MongoDB.Bson.BsonDocument)(resources.GetObject("comLimits1.Query")));
            this.comLimits1.Size = new System.Drawing.Size(533, 330);
            this.comLimits1.Skip = 0;
            this.comLimits1.Sort = ((MongoDB.Bson.BsonDocument)(resources.GetObject("comLimits1.Sort")));
            this.comLimits1.TabIndex = 0;
            this.comLimits1.UseLimits = false;
            this.comLimits1.Where = null;
            // 
            // ComFinderBson
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "ComFinderBson";
            this.SaveAsKey = "Bson Find";
            this.Size = new System.Drawing.Size(540, 385);
            this.Load += new System.EventHandler(this.ComFinder_Load);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlViews)).EndInit();
            this.pnlViews.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kGroup.Panel)).EndInit();
            this.kGroup.Panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kGroup)).EndInit();
            this.kGroup.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
