using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MongoDB.Bson;
using MongoDB.Driver;

namespace RenmeTo
{
	/// <summary>
	/// Allows collection querying with a JS-based querying system. 
	/// </summary>
	public class ComFinder2Bson : ComFindBase
	{
		/*---------------------------------------------------------------------
		 * Private Variables
		 *-------------------------------------------------------------------*/
		int _count = 1; // We want to only query once initially

		MLimits _limits = null; 
		MongoDB.Bson.BsonDocument[] _bson = null;
		MongoDB.Bson.BsonDocument _explain = null;

		Exception _error = null;

		/*---------------------------------------------------------------------
		 * C'Tor
		 *-------------------------------------------------------------------*/
		/// <summary>
		/// Class constructor
		/// </summary>
		public ComFinder2Bson()
		{
			InitializeComponent();
			BuildGui();
		}

		/*---------------------------------------------------------------------
		 * Form Interaction
		 *-------------------------------------------------------------------*/
		private void ComFinder_Load(object sender, EventArgs e)
		{
			LoadRender();
		}

		/*---------------------------------------------------------------------
		 * View rendering
		 *-------------------------------------------------------------------*/
		private void BuildGui()
		{
			kGroup.Panel.Controls.Add(comLimits1);
			kSplitter.Panel2.Controls.Add(pnlViews);

			comLimits1.Dock = DockStyle.Fill;
			pnlViews.Dock = DockStyle.Fill;
			kSplitter.Dock = DockStyle.Fill;
			kSplitter.SplitterDistance = 94;

			// Clears the designer-loaded criteria so the view opens with empty query, fields and
			// sort.
			comLimits1.Query = comLimits1.Fields = comLimits1.Sort = null;

			ExplainTabVisible = Properties.Settings.Default.FindView_AutoExplain;

			// Event handling
			comLimits1.FindRequested += comLimits1_FindRequested;
			comLimits1.CountRequested += comLimits1_CountRequested;
			comLimits1.RemoveRequested += comLimits1_RemoveRequested;

			ConfigureGui(null, null);
			
			AllowInlineEditing = true;
		}

		/// <summary>
		/// Initializes the arguments of the view
		/// </summary>
		/// <param name="args">The arguments of the view</param>
		public override void InitArguments(object[] args)
		{
			string queryString;
			// Only a string in the first argument is used; anything else leaves the find text
			// unchanged. An empty args array throws.
			queryString = args[0] as string;
			if (queryString != null)
				comLimits1.tFind.Text = queryString;
		}

		/// <summary>
		/// Sets the collection associated with the current object.
		/// </summary>
		public override string Collection
		{
			set
			{
				base.Collection = value;
				// Refresh runs after the base setter so the border color matches the new
				// collection before the view renders again.
				this.Refresh(); // Refresh the display, to set the right border color
				RenderGui();
			}
		}

		/// <summary>
		/// Performs the render, when the View is first shown.
		/// </summary>
		protected override void RenderMe()
		{
			// Do the initial search
			if (_count == 0)
				comLimits1_FindRequested(null, null);

			// Right now we do not do the intial search because the controls aren't even set up
			// and we don't know if the user wants to do the initial search.
			else if (Properties.Settings.Default.FindView_DoIntialFind == false)	
				BsonDocuments = new BsonDocument[0];	// Clear it out

			// Eh, just do it anyway
			else
				comLimits1_FindRequested(null, null);

			// _count starts at 1, so it is never 0 here; the first render follows the
			// FindView_DoIntialFind setting.
			_count++;
		}

		/// <summary>
		/// Computation routine.
		/// </summary>
		/// <param name="items"></param>
		protected override void PerformComputation_(out int items)
		{
			// Zero is left in place when the query throws, and only becomes the document count
			// after a successful read.
			items = 0;	// Not supported

			MMongo mongo = null;

			_bson = new BsonDocument[0];

			MTimer timer = new MTimer();
			MTimer timerExplain = new MTimer();

			try
			{
				// Execute the query
				mongo = new MMongo(Connection);
				MMongo l__ = mongo.Open();

				timer.Start();
				var c = mongo.Collections.Fetch(Database, Collection);
				// Apply takes the collection by ref and returns the query that is then read in
				// full; a parse error raised here ends up in _error and not as an uncaught
				// exception.
				var query = _limits.Apply(ref c);
				_bson = MUtil.Bson.ReadFrom(query);
				TimeSpan elapsed = timer.Stop();

				// Fetch the explain plan if required
				if (Properties.Settings.Default.FindView_AutoExplain == true)
				{
					// Regen a new query from scratch; can't double run one
					timerExplain.Start();
					// Refetches the collection and reapplies the limits so the explain runs on a
					// new query object, because the query just read cannot be run a second time.
					c = mongo.Collections.Fetch(Database, Collection);
					query = _limits.Apply(ref c);
					_explain = query.Explain();
					TimeSpan elapsedExplain = timerExplain.Stop();
				}

				// We are done w/ the connection
				mongo.Close(); mongo.Dispose(); mongo = null;

				// Set outputs
				items = _bson.Length;
			}

			// Trap exceptions to native data format
			catch (System.Exception e)
			{
				// The error is kept so it can be shown by ShowComputeResults_, which runs apart
				// from the compute step; it is not rethrown here.
				_error = e;
			}

			// Clean up and release resources
			finally
			{
				// mongo is set to null right after closing on the success path, so this only runs
				// when an exception struck while the connection was still open.
				if (mongo != null)
				{ mongo.Close(); mongo.Dispose(); mongo = null; }
			}
		}

		/// <summary>
		/// Shows the results of the compute.
		/// </summary>
		protected override void ShowComputeResults_()
		{
			if (_error == null)
			{
				// Uses the setting as read now; if it changed since the compute ran, the recorded
				// command and tab visibility may not match what was fetched.
				SetCommand(Properties.Settings.Default.FindView_AutoExplain);

				ExplainTabVisible = Properties.Settings.Default.FindView_AutoExplain;

				BsonDocuments = _bson;
				// The More button only appears when documents came back.
				kMore.Visible = _bson.Length > 0;
				
				// When no explain was fetched, the explain tree gets an empty array and not null.
				this.explainTree.BsonDocuments = _explain == null ? new BsonDocument[0] : new BsonDocument[] { _explain };
			}
			else  // Error
			{
				DialogResult result = new WinMessage(_error).ShowDialog(this);
			}
		}

		private void comLimits1_FindRequested(object sender, EventArgs e)
		{
            // Clearing the previous results and error first means that if parsing fails, no result
            // or error from the last run lingers for ShowComputeResults_ to show.
            _bson = null;
            _explain = null;
            _error = null;

			_limits = new MLimits();
			try
			{
				// CopyFrom parses the user's criteria, so a bad query stops here with a message
				// and no compute is started.
				_limits.CopyFrom(comLimits1);
			}
			catch (Exception ex)
			{
                DialogResult result = new WinMessage("Parse error (try toggling view).", ex).ShowDialog(this);
				return;
			}

            BeginCompute();
        }

		/// <summary>
		/// User requested count.
		/// </summary>
		private void comLimits1_CountRequested(object sender, EventArgs e)
		{
			try
			{
				WinCount win = new WinCount();
				win.Connection = Connection;
				win.Database = Database;
				win.Collection = Collection;
				// The count and delete dialogs take the current control criteria, including the
				// where clause, and not the last parsed _limits.
				win.BsonQuery = comLimits1.QueryPlusWhere;
				DialogResult result = win.ShowDialog(this);
			}
			catch (Exception ex)
			{
				DialogResult result = new WinMessage(ex).ShowDialog(this);
			}

		}

		/// <summary>
		/// User requested remove.
		/// </summary>
		private void comLimits1_RemoveRequested(object sender, EventArgs e)
		{
			try
			{
				WinDelete win = new WinDelete();
				win.Connection = Connection;
				win.Database = Database;
				win.Collection = Collection;
				win.BsonQuery = comLimits1.QueryPlusWhere;
				DialogResult result = win.ShowDialog(this);
			}
			catch (Exception ex)
			{
				DialogResult result = new WinMessage(ex).ShowDialog(this);
			}
		}

		/// <summary>
		/// Sets the command on the form to the user can find it, and highlights the syntax
		/// appropriately.
		/// </summary>
		/// <param name="explain">Whether the explain plan was fetched</param>
		private void SetCommand(bool explain)
		{
			List<object> args = new List<object>();

			int count = 0;

			string query;

			if (MUtil.Bson.IsNullOrEmpty(comLimits1.Fields) == true)
			{
				query = "var query = {0}";
				count++;
				args.Add(comLimits1.QueryPlusWhere.ToJson());
			}
			else // Include Fields
			{
				query = "var query = {0}, fields = {1}";
				count++;
				args.Add(comLimits1.QueryPlusWhere.ToJson());
				count++;
				args.Add(comLimits1.Fields.ToJson());
			}

			if (comLimits1.Skip != 0)
			{
				// Each placeholder index is the current value of count, so it stays in line with
				// args. For example, with fields and skip given, skip becomes {2}.
				query += ", skip = " + "{" + count + "}";
				count++;
				args.Add(comLimits1.Skip);
			}

			// The limit is recorded whenever UseLimits is set, while skip is recorded only when
			// nonzero.
			if (comLimits1.UseLimits == true)
			{
				query += ", limit = " + "{" + count + "}";
				count++;
				args.Add(comLimits1.Limit);
			}

			if (!MUtil.Bson.IsNullOrEmpty(comLimits1.Sort))
			{
				query += ", sort = " + "{" + count + "}";
				count++;
				args.Add(comLimits1.Sort.ToJson());
			}

			if (explain == true)
			{
				// With explain on, the history gets the variable line twice, and the second copy
				// is followed by the explain call.
				StoreHistory(query + ";" + Environment.NewLine +
					query + @"var rtv_ = c_.explain(); db.dropCollection(""delete_me""); rtv_", args.ToArray());
			}
			else
				StoreHistory(query + ";", args.ToArray());
		}

		/// <summary>
		/// Allows the view to intercept certain keypresses
		/// </summary>
		/// <param name="k"></param>
		public override void InterceptKey(KeyEventArgs k)
		{
			if (k.KeyCode == System.Windows.Forms.Keys.F5)
			{
				// F5 reruns the find from the current criteria, the same as the find button.
				comLimits1_FindRequested(null, null);
				k.Handled = true;
			}
		}

		/*---------------------------------------------------------------------
		 * Form Designer Generated crap
		 *-------------------------------------------------------------------*/

		private System.ComponentModel.IContainer components = null;

		private ComLimits2 comLimits1;
		private ComponentFactory.Krypton.Toolkit.KryptonSplitContainer kSplitter;
		private ComponentFactory.Krypton.Toolkit.KryptonGroupBox kGroup;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComFinder2Bson));
			kSplitter = new ComponentFactory.Krypton.Toolkit.KryptonSplitContainer();
			kGroup = new ComponentFactory.Krypton.Toolkit.KryptonGroupBox();
			comLimits1 = new RenmeTo.ComLimits2();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
			kryptonPanel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pnlViews)).BeginInit();
			pnlViews.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kSplitter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel1)).BeginInit();
			kSplitter.Panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel2)).BeginInit();
			kSplitter.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.kGroup)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.kGroup.Panel)).BeginInit();
			kGroup.SuspendLayout();
			SuspendLayout();
			// 
			// kryptonPanel1
			// 
			kryptonPanel1.Controls.Add(kSplitter);
			kryptonPanel1.Controls.Add(comLimits1);
			kryptonPanel1.Size = new System.Drawing.Size(416, 285);
			kryptonPanel1.Tag = "";
			kryptonPanel1.Controls.SetChildIndex(comLimits1, 0);
			kryptonPanel1.Controls.SetChildIndex(kSplitter, 1);
			kryptonPanel1.Controls.SetChildIndex(pnlViews, 2);
			// 
			// pnlViews
			// 
			pnlViews.Location = new System.Drawing.Point(216, 38);
			pnlViews.Size = new System.Drawing.Size(195, 92);
			pnlViews.Controls.SetChildIndex(kMore, 0);
			// 
			// kMore
			// 
			kMore.Location = new System.Drawing.Point(147, 64);
			kMore.Values.Text = "More...";
			// 
			// gridCrumbs
			// 
			gridCrumbs.Size = new System.Drawing.Size(174, 83);
			// 
			// tree
			// 
			tree.Size = new System.Drawing.Size(174, 81);
			// 
			// kSplitter
			// 
			kSplitter.Cursor = Cursors.Default;
			kSplitter.Location = new System.Drawing.Point(0, 0);
			kSplitter.Name = "kSplitter";
			kSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// kSplitter.Panel1
			// 
			kSplitter.Panel1.Controls.Add(kGroup);
			// 
			// kSplitter.Panel2
			// 
			kSplitter.Panel2.Padding = new System.Windows.Forms.Padding(0, 4, 5, 0);
			kSplitter.Size = new System.Drawing.Size(416, 285);
			kSplitter.SplitterDistance = 94;
			kSplitter.TabIndex = 1;
			// 
			// kGroup
			// 
			kGroup.Dock = System.Windows.Forms.DockStyle.Fill;
			kGroup.Location = new System.Drawing.Point(0, 0);
			kGroup.Name = "kGroup";
			// 
			// kGroup.Panel
			// 
			kGroup.Panel.Padding = new System.Windows.Forms.Padding(6, 2, 6, 5);
			kGroup.Size = new System.Drawing.Size(414, 92);
			kGroup.TabIndex = 7;
			kGroup.Text = "Find";
			kGroup.Values.Heading = "Find";
			// 
			// comLimits1
			// 
			comLimits1.Fields = (MongoDB.Bson.BsonDocument)resources.GetObject("comLimits1.Fields");
			comLimits1.Font = new System.Drawing.Font("Tahoma", 9F);
			comLimits1.Limit = 100;
			comLimits1.Location = new System.Drawing.Point(3, 5);
			comLimits1.Name = "comLimits1";
			comLimits1.Query = (MongoDB.Bson.BsonDocument)resources.GetObject("comLimits1.Query");
			comLimits1.Size = new System.Drawing.Size(476, 165);
			comLimits1.Skip = 0;
			comLimits1.Sort = (MongoDB.Bson.BsonDocument)resources.GetObject("comLimits1.Sort");
			comLimits1.TabIndex = 3;
			comLimits1.UseLimits = true;
			comLimits1.Where = null;
			// 
			// ComFinder2Bson
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Name = "ComFinder2Bson";
			SaveAsKey = "ComFinder";
			Size = new System.Drawing.Size(416, 285);
			Load += new System.EventHandler(ComFinder_Load);
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
			kryptonPanel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pnlViews)).EndInit();
			pnlViews.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel1)).EndInit();
			kSplitter.Panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.kSplitter.Panel2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.kSplitter)).EndInit();
			kSplitter.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.kGroup.Panel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.kGroup)).EndInit();
			kGroup.ResumeLayout(false);
			ResumeLayout(false);
		}
        #endregion
	}
}
