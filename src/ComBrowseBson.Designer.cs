namespace RenmeTo
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using ComponentFactory.Krypton.Toolkit;
    using ComponentFactory.Krypton.Navigator;
    using ComponentFactory.Krypton.Workspace;
    using ComponentFactory.Krypton.Docking;
    using Syncfusion.Windows.Forms.Diagram;
    using Syncfusion.Windows.Forms.Tools;

    public class ComBrowseBson : ComFindBase
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kPrev;
        private ComponentFactory.Krypton.Toolkit.KryptonButton kNext;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kPanelButtons;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kPlaceholder;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox kSkip;
        private ComponentFactory.Krypton.Toolkit.KryptonTextBox kCount;
        private ComponentFactory.Krypton.Toolkit.KryptonDropButton kRefresh2;
        #region Data

        private string _treeText;

        #endregion

        #region Constructor

        /// <summary>
        /// Create
        /// </summary>
        public ComBrowseBson()
        {
            // Initialise fields
            _treeText = null;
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
        private void ComBrowse_Load(object sender, EventArgs e)
        {
            LoadRender();
        }

        #endregion

        #region Gui

        private void BuildGui()
        {
            // We only want to the "Find" page area of the GUI
            SetTopControl(kPlaceholder, kPlaceholder.Height);
            MoreMenuVisible = (0 == 1);
            ExplainTabVisible = (0 == 1);

            // Should setting apply
            AllowInlineEditing = (0 != 0);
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
        /// Gets and sets the number of documents to skip.
        /// </summary>
        public int SkipValue
        {
            get
            {
                // Attempt to read and convert the text box content to integer
                int value;
                if (int.TryParse(kSkip.Text, out value))
                    return value;
                else
                    return 0;
            }
            set
            {
                // Update the correct text box
                kSkip.Text = value.ToString();
            }
        }
        /// <summary>
        /// Gets and sets the maximum count value.
        /// </summary>
        public int CountValue
        {
            get
            {
                // Attempt to read and convert the text box content to integer
                int value;
                if (int.TryParse(kCount.Text, out value))
                    return value;
                else
                    return 0;
            }
            set
            {
                // Update the correct text box
                kCount.Text = value.ToString();
            }
        }

        /// <summary>
        /// Request to paint our user interface
        /// </summary>
        protected override void RenderMe()
        {
            // Sanatize the limits
            if ((SkipValue == 0) || (SkipValue < 0))
                SkipValue = 0;

            // Sanatize the limits
            if (CountValue == 0)
                CountValue = int.MaxValue;

            // Get the documents using the position and count
            long count = FetchDocuments();

            // Change button states
            kPrev.Enabled = (SkipValue > 0);
            kNext.Enabled = (count > (SkipValue + CountValue));
        }

        /// <summary>
        /// Method to actual fetch the documents.
        /// </summary>
        /// <returns>Number of available records.</returns>
        private long FetchDocuments()
        {
            StatusBar.BeginExecution(this);

            MMongo mongo = null;

            var array = new MongoDB.Bson.BsonDocument[] { };
            long count = -1;

            try
            {
                // Perform requests
                using (mongo = new MMongo(Connection).Open())
                {
                    try
                    {

                        // Must be mastert to perform these queries
                        mongo.MustBeMaster();

                        // Obtain the number of documents in the collection
                        count = mongo.Collections.Count(Database, Collection);
                    }
                    catch (Exception)
                    {
                        // Silently ignore count
                    }

                    // Fetch the documents
                    array = mongo.Collections.Fetch(Database, Collection, null, SkipValue, CountValue);
                }

                // Remember the request
                if (SkipValue != 0)
                    StoreHistory("db.CollectionName.find().skip({0}).limit({1})", SkipValue, CountValue);
                else
                    StoreHistory("db.CollectionName.find().limit({1})", SkipValue, CountValue);
            }
            catch (Exception ex)
            {
                // Show the error
                DialogResult result = new WinMessage(ex).ShowDialog(this);
            }
            finally
            {
                StatusBar.FinishExecution(this, array.Length);
            }

            // Update tree text
            _treeText = ((array != null) && (array.Length > 0)) ?
                         String.Format("Results: {0} | Skip: {1} | Till: {2}", array.Length, SkipValue, SkipValue + array.Length - 1) : null;

            // Display the results
            BsonDocuments = array;

            // More is always visible
            kMore.Visible = true;

            // Return number of available records
            return count;
        }

        /// <summary>
        /// Gets and sets the BSON based text to be displayed.
        /// </summary>
        public override MongoDB.Bson.BsonDocument[] BsonDocuments
        {
            set
            {
                // Set the tree text first
                gridCrumbs.MainText = _treeText;
                tableCrumbs.MainText = _treeText;

                // Perform default actions
                base.BsonDocuments = value;
            }
        }

        #endregion

        #region Action

        private void kNext_Click(object sender, EventArgs e)
        {
            // Do increment even if No limits so we can then activate limits 
            bool occured = false;

            // Set skip only if zero skip currently specified
            if (SkipValue == 0)
            {
                SkipValue = CountValue;
                occured = true;
            }

            // Use seperate check for skip since it could have be set to ZERO by
            // the user in which case adding this skip value will do absolutely nothing
            if (CountValue == 0)
            {
                CountValue = 100;
                occured = true;
            }

            // Move onto next request?
            if (!occured)
                SkipValue += CountValue;

            // Redisplay the data using the new parameters
            RenderGui();
        }

        private void kPrev_Click(object sender, EventArgs e)
        {
            // Do decrement even if no limits, so we can activate limits
            bool occured = false;

            // Last page earlier?
            if (SkipValue == 0)
            {
                SkipValue = 0;
                occured = true;
            }

            // No limit has default limit
            if (CountValue == 0)
            {
                CountValue = 100;
                occured = true;
            }

            // Old style behaviour...
            if (!occured)
                SkipValue -= CountValue;

            // Redisplay the data using the new parameters
            RenderGui();
        }

        private void kRefresh2_Click(object sender, EventArgs e)
        {
            // Redisplay the data using the new parameters
            RenderGui();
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
                kRefresh2_Click(null, null);

                // We have processed the key
                keyArg.Handled = true;
            }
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComBrowseBson));
            this.kPrev = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kNext = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kPanelButtons = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.kRefresh2 = new ComponentFactory.Krypton.Toolkit.KryptonDropButton();
            this.kCount = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kSkip = new ComponentFactory.Krypton.Toolkit.KryptonTextBox();
            this.kPlaceholder = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pnlViews)).BeginInit();
            this.pnlViews.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kPanelButtons)).BeginInit();
            this.kPanelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kPlaceholder)).BeginInit();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.kPanelButtons);
            this.kryptonPanel1.Controls.Add(this.kPlaceholder);
            this.kryptonPanel1.Size = new System.Drawing.Size(540, 332);
            this.kryptonPanel1.Controls.SetChildIndex(this.kPlaceholder, 0);
            this.kryptonPanel1.Controls.SetChildIndex(this.pnlViews, 0);
            this.kryptonPanel1.Controls.SetChildIndex(this.kPanelButtons, 0);
            // 
            // pnlViews
            // 
            this.pnlViews.Size = new System.Drawing.Size(200, 24);
            this.pnlViews.Controls.SetChildIndex(this.kMore, 0);
            // 
            // kMore
            // 
            this.kMore.Values.Text = "More";
            // 
            // gridCrumbs
            // 
            this.gridCrumbs.Size = new System.Drawing.Size(225, 277);
            // 
            // kPrev
            //            
            this.kPrev.Location = new System.Drawing.Point(93, 1);
            this.kPrev.Name = "kPrev";
            this.kPrev.Size = new System.Drawing.Size(24, 24);
            this.kPrev.TabIndex = 17;
            this.kPrev.Values.Image = ((System.Drawing.Image)(resources.GetObject("kPrev.Values.Image")));
            this.kPrev.Values.Text = "";
            this.kPrev.Click += new System.EventHandler(this.kPrev_Click);
            // 
            // kNext
            // 
            this.kNext.Location = new System.Drawing.Point(119, 1);
            this.kNext.Name = "kNext";
            this.kNext.Size = new System.Drawing.Size(24, 24);
            this.kNext.TabIndex = 18;
            this.kNext.Values.Image = ((System.Drawing.Image)(resources.GetObject("kNext.Values.Image")));
            this.kNext.Values.Text = "";
            this.kNext.Click += new System.EventHandler(this.kNext_Click);
            // 
            // kPanelButtons
            // 
            this.kPanelButtons.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.kPanelButtons.Controls.Add(this.kRefresh2);
            this.kPanelButtons.Controls.Add(this.kCount);
            this.kPanelButtons.Controls.Add(this.kSkip);
            this.kPanelButtons.Controls.Add(this.kPrev);
            this.kPanelButtons.Controls.Add(this.kNext);
            this.kPanelButtons.Location = new System.Drawing.Point(200, 2);
            this.kPanelButtons.Name = "kPanelButtons";
            this.kPanelButtons.Size = new System.Drawing.Size(336, 26);
            this.kPanelButtons.TabIndex = 20;
            // 
            // kRefresh2
            // 
            this.kRefresh2.KryptonContextMenu = this.ctxMore;
            this.kRefresh2.Location = new System.Drawing.Point(157, 1);
            this.kRefresh2.Margin = new System.Windows.Forms.Padding(1);
            this.kRefresh2.Name = "kRefresh2";
            this.kRefresh2.Size = new System.Drawing.Size(60, 24);
            this.kRefresh2.TabIndex = 20;
            this.kRefresh2.Values.Image = ((System.Drawing.Image)(resources.GetObject("kRefresh2.Values.Image")));
            this.kRefresh2.Values.Text = "Refresh";
            this.kRefresh2.Click += new System.EventHandler(this.kRefresh2_Click);
            // 
            // kCount
            // 
            this.kCount.Location = new System.Drawing.Point(65, 1);
            this.kCount.Name = "kCount";
            this.kCount.Size = new System.Drawing.Size(26, 23);
            this.kCount.TabIndex = 1;
            this.kCount.Text = "100";
            // 
            // kSkip
            // 
            this.kSkip.Location = new System.Drawing.Point(37, 1);
            this.kSkip.Name = "kSkip";
            this.kSkip.Size = new System.Drawing.Size(26, 24);
            this.kSkip.TabIndex = 0;
            this.kSkip.Text = "0";
            // 
            // kPlaceholder
            // 
            this.kPlaceholder.Location = new System.Drawing.Point(0, 0);
            this.kPlaceholder.Name = "kPlaceholder";
            this.kPlaceholder.Size = new System.Drawing.Size(200, 27);
            this.kPlaceholder.TabIndex = 21;
            // 
            // ComBrowseBson
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "ComBrowseBson";
            this.Size = new System.Drawing.Size(540, 332);
            this.Load += new System.EventHandler(this.ComBrowse_Load);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pnlViews)).EndInit();
            this.pnlViews.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.kPanelButtons)).EndInit();
            this.kPanelButtons.ResumeLayout(false);
            this.kPanelButtons.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.kPlaceholder)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
