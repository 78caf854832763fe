/*
 * Lets the user type an aggregation pipeline as a JavaScript array, runs it against the current
 * collection and shows the resulting documents in a tree. The constructor lays out the controls
 * and then registers the tree with InitializeGui. InitArguments can prefill the pipeline text
 * before the user acts. The click handler parses the text into a list of stage documents, opens a
 * connection to send them, records a history entry, and renders the results. Each step is
 * bracketed by status bar begin and finish calls.
 */
using ComponentFactory.Krypton.Toolkit;
using DevExpress.XtraEditors.Controls;
using MongoDB.Bson;
using MongoDB.Driver;
using System;
using System.Collections.Generic;

namespace RenmeTo
{
    public partial class ComAggregate : ComMDI
    {
        public ComAggregate()
        {
            // The designer controls must exist before BuildGui docks them into the splitter
            // panels.
            InitializeComponent();

            //Create Gui components
            BuildGui();

            //Inialize
            this.InitializeGui(new IMView[] { this.tree });
        }


        #region Ui
        private void BuildGui()
        {
            this.splitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitter.Panel1.Controls.Add(this.kTop);
            this.kTop.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitter.Panel2.Controls.Add(this.tree);
            this.tree.Dock = System.Windows.Forms.DockStyle.Fill;
        }

        public override void InitArguments(object[] args)
        {
            // Only a string first argument is used as the initial pipeline text; anything else
            // leaves the editor unchanged.
            string query = args[0] as string;
            if (query != null)
                this.texty.Text = query;
        }
        #endregion

        #region Action
        private void kRemove_Click(object sender, EventArgs e)
        {
            //Validate
            if (this.texty.Text.Trim().Length == 0)
            {
                var e2 = KryptonMessageBox.Show("Please, enter aggregation pipeline to send to server.");
                return;
            }

            //Compile current text to array of filters
            string javascript = "aggregates = " + this.texty.Text + ";";

            //compile
            BsonDocument d = null;
            List<BsonDocument> filters = new List<BsonDocument>();
            try
            {
                d = MJavaScript.ParseJsonDocument(javascript);
                // Text that is not an array makes AsBsonArray throw, and a non-document element
                // throws explicitly. Both land in the catch below, so no request is sent.
                foreach (var item in d.GetValue("aggregates").AsBsonArray)
                {
                    if (!item.IsBsonDocument)
                        throw new Exception("Aggregate filter must be a document");
                    filters.Add(item.AsBsonDocument);
                }
            }
            catch (Exception e2){
                var result = new WinMessage("Cannot compute BSON to aggregate.", e2).ShowDialog(this); 
                return;
            }

            //Send filters
            AggregateResult res = null;
            try
            {
                this.StatusBar.BeginExecution(this);

                using (var m = new MMongo(this.Connection).Open())
                {
                    // The pipeline is sent in the order the stages were written.
                    res = m.Collections.Fetch(this.Database, this.Collection).Aggregate(filters);
                }

                //Add to history
                var his = MGlobal.Get().History;
                if (his != null)
                    his.AddUnitCommand(String.Format("db.{0}.aggregate(/* write filters array */); //aggregates filters as text in {0} collection", this.Collection, this.texty.Text));

            }
            catch (Exception e2)
            {
                //Build result GUI
                var result = new WinMessage("Cannot send aggregates to server.", e2).ShowDialog(this);
                return;
            }
            finally
            { 
                // Runs on success and on failure, so FinishExecution always follows
                // BeginExecution. When no result came back, a count of 0 is reported.
                int count = (res != null && res.ResultDocuments != null) ? MUtil.Bson.Count(res.ResultDocuments) : 0;
                this.StatusBar.FinishExecution(this, count);
            }

            //Visualize
            this.StatusBar.BeginRenderView(this.tree);
            // Reached only when the request did not throw, because the catch returns first.
            this.tree.BsonDocuments = MUtil.Bson.ReadFrom(res.ResultDocuments);
            this.StatusBar.FinishRenderView(this.tree, this.tree.LoadTime);
        }
        #endregion
    }
}
