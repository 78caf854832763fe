/*
 * Hosts a diagram of collection boxes, each a ControlNode wrapping a ComUML control, with a
 * toolbar that edits whichever one is selected. Adding a control or changing a node's selection
 * sets SelectedCollection, which turns the per-collection buttons on or off. Those buttons call
 * the selected item's ITreeItemActions methods and then redraw the diagram. SaveTo writes every
 * node's position and size together with its control's State as Unicode JSON under the SaveAsKey
 * section. LoadFrom reads that section back and passes it to MControlState.LoadState.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.IO;
using System.Text;
using System.Drawing;
using System.Windows.Forms;

using ComponentFactory.Krypton.Toolkit;

using Syncfusion.Windows.Forms;
using Syncfusion.Windows.Forms.Diagram;

using MongoDB.Bson;

namespace RenmeTo
{
   public class ComSchema : ComMDI
   {
      private IContainer components;
      private ToolStrip bar;
      private ToolStripSeparator toolStripSeparator1;
      private ToolStripButton bRenameColl;
      private ToolStripButton bAddNode;
      private ToolStripButton bRemoveNode;
      private ToolStripButton bUp;
      private ToolStripButton bDown;
      private ToolStripButton bComments;
      private Syncfusion.Windows.Forms.Diagram.Controls.Diagram sDiagram;
      private Syncfusion.Windows.Forms.Diagram.Model sModel;
      private ToolStripButton bAddColl;
      private ToolStripButton bRemColl;
      private ToolStripDropDownButton bSettings;
      private ToolStripMenuItem canvasSizeToolStripMenuItem;

      /// <summary>
      /// Set to true when a new collection node is appended to the model.
      /// </summary>
      private bool _dirty;
      
      /// <summary>
      /// Currently selected collection; null disables every per-collection toolbar button.
      /// </summary>
      private ITreeItemActions _coll;

      public ComSchema() : base()
      {
         components = null;
         
         _dirty = false;

         _coll = null;
         
         InitializeComponent();
         // Must run after InitializeComponent because it uses sDiagram and sModel, which are
         // created there.
         BuildGui();
         InitializeGui(null);
      }

      #region Dispose

      protected override void Dispose(bool disposing)
      {
         if (disposing && (components != null))
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

      #endregion
      #region Designer generated code

      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ComSchema));
         this.sDiagram = new Syncfusion.Windows.Forms.Diagram.Controls.Diagram(this.components);
         this.sModel = new Syncfusion.Windows.Forms.Diagram.Model(this.components);
         this.bar = new System.Windows.Forms.ToolStrip();
         this.bComments = new System.Windows.Forms.ToolStripButton();
         this.bDown = new System.Windows.Forms.ToolStripButton();
         this.bUp = new System.Windows.Forms.ToolStripButton();
         this.bRemoveNode = new System.Windows.Forms.ToolStripButton();
         this.bAddNode = new System.Windows.Forms.ToolStripButton();
         this.bRenameColl = new System.Windows.Forms.ToolStripButton();
         this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
         this.bRemColl = new System.Windows.Forms.ToolStripButton();
         this.bAddColl = new System.Windows.Forms.ToolStripButton();
         this.bSettings = new System.Windows.Forms.ToolStripDropDownButton();
         this.canvasSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
         ((System.ComponentModel.ISupportInitialize)(this.sDiagram)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.sModel)).BeginInit();
         this.bar.SuspendLayout();
         this.SuspendLayout();
         // 
         // sDiagram
         // 
         this.sDiagram.Controller.PasteOffset = new System.Drawing.SizeF(20F, 20F);
         this.sDiagram.GridOfficeScrollBars = Syncfusion.Windows.Forms.OfficeScrollBars.Metro;
         this.sDiagram.HScroll = false;
         this.sDiagram.LayoutManager = null;
         this.sDiagram.Location = new System.Drawing.Point(1, 31);
         this.sDiagram.Model = this.sModel;
         this.sDiagram.Name = "sDiagram";
         this.sDiagram.Office2007ScrollBars = false;
         this.sDiagram.Office2007ScrollBarsColorScheme = Syncfusion.Windows.Forms.Office2007ColorScheme.Blue;
         this.sDiagram.ScrollVirtualBounds = ((System.Drawing.RectangleF)(resources.GetObject("sDiagram.ScrollVirtualBounds")));
         this.sDiagram.Size = new System.Drawing.Size(384, 210);
         this.sDiagram.SmartSizeBox = false;
         this.sDiagram.TabIndex = 2;
         this.sDiagram.Text = "sDiagram";
         this.sDiagram.View.ClientRectangle = new System.Drawing.Rectangle(0, 0, 100, 100);
         this.sDiagram.View.Controller = ((Syncfusion.Windows.Forms.Diagram.Controller)(this.sDiagram.Controller));
         this.sDiagram.View.Grid.MinPixelSpacing = 10F;
         this.sDiagram.View.ScrollVirtualBounds = ((System.Drawing.RectangleF)(resources.GetObject("sDiagram.View.ScrollVirtualBounds")));
         this.sDiagram.VScroll = false;
         this.sDiagram.ControlAdded += new System.Windows.Forms.ControlEventHandler(this.sDiagram_ControlAdded);
         // 
         // sModel
         // 
         this.sModel.BackgroundStyle.PathBrushStyle = Syncfusion.Windows.Forms.Diagram.PathGradientBrushStyle.Ellipse;
         ((Syncfusion.Windows.Forms.Diagram.MeasureSize)(this.sModel.DocumentScale)).DisplayName = "DocumentScale";
         this.sModel.DocumentScale.Height = 1F;
         this.sModel.DocumentScale.Width = 1F;
         ((Syncfusion.Windows.Forms.Diagram.MeasureSize)(this.sModel.DocumentSize)).DisplayName = "DocumentSize";
         this.sModel.DocumentSize.Height = 100F;
         this.sModel.DocumentSize.Width = 100F;
         this.sModel.LineStyle.DashPattern = null;
         this.sModel.LineStyle.LineColor = System.Drawing.Color.Black;
         this.sModel.LogicalSize = new System.Drawing.SizeF(384F, 210F);
         this.sModel.ShadowStyle.Color = System.Drawing.Color.FromArgb(((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))), ((int)(((byte)(70)))));
         this.sModel.ShadowStyle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))), ((int)(((byte)(210)))));
         // 
         // bar
         // 
         this.bar.Font = new System.Drawing.Font("Calibri", 9F);
         this.bar.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
         this.bar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.bAddColl,
            this.bRemColl,
            this.toolStripSeparator1,
            this.bRenameColl,
            this.bAddNode,
            this.bRemoveNode,
            this.bUp,
            this.bDown,
            this.bComments,
            this.bSettings});
         this.bar.Location = new System.Drawing.Point(0, 0);
         this.bar.Name = "bar";
         this.bar.Padding = new System.Windows.Forms.Padding(0, 0, 1, 0);
         this.bar.Size = new System.Drawing.Size(385, 28);
         this.bar.TabIndex = 3;
         // 
         // bComments
         // 
         this.bComments.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.bComments.Image = ((System.Drawing.Image)(resources.GetObject("bComments.Image")));
         this.bComments.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.bComments.Name = "bComments";
         this.bComments.Size = new System.Drawing.Size(24, 25);
         this.bComments.Text = "Show Comments";
         this.bComments.ToolTipText = "Show Comments";
         this.bComments.Click += new System.EventHandler(this.bComments_Click);
         // 
         // bDown
         // 
         this.bDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.bDown.Image = ((System.Drawing.Image)(resources.GetObject("bDown.Image")));
         this.bDown.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.bDown.Name = "bDown";
         this.bDown.Size = new System.Drawing.Size(24, 25);
         this.bDown.Text = "Move Collection Down";
         this.bDown.Click += new System.EventHandler(this.bDown_Click);
         // 
         // bUp
         // 
         this.bUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.bUp.Image = ((System.Drawing.Image)(resources.GetObject("bUp.Image")));
         this.bUp.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.bUp.Name = "bUp";
         this.bUp.Size = new System.Drawing.Size(24, 25);
         this.bUp.Text = "Move Collection Up";
         this.bUp.Click += new System.EventHandler(this.bUp_Click);
         // 
         // bRemoveNode
         // 
         this.bRemoveNode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.bRemoveNode.Image = ((System.Drawing.Image)(resources.GetObject("bRemoveNode.Image")));
         this.bRemoveNode.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.bRemoveNode.Name = "bRemoveNode";
         this.bRemoveNode.Size = new System.Drawing.Size(24, 25);
         this.bRemoveNode.Text = "Remove Collection";
         this.bRemoveNode.Click += new System.EventHandler(this.bRemoveNode_Click);
         // 
         // bAddNode
         // 
         this.bAddNode.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.bAddNode.Image = ((System.Drawing.Image)(resources.GetObject("bAddNode.Image")));
         this.bAddNode.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.bAddNode.Name = "bAddNode";
         this.bAddNode.Size = new System.Drawing.Size(24, 25);
         this.bAddNode.Text = "Add Child Collection";
         this.bAddNode.Click += new System.EventHandler(this.bAddNode_Click);
         // 
         // bRenameColl
         // 
         this.bRenameColl.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.bRenameColl.Image = ((System.Drawing.Image)(resources.GetObject("bRenameColl.Image")));
         this.bRenameColl.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.bRenameColl.Name = "bRenameColl";
         this.bRenameColl.Size = new System.Drawing.Size(24, 25);
         this.bRenameColl.Text = "Rename Collection";
         this.bRenameColl.Click += new System.EventHandler(this.bRenameColl_Click);
         // 
         // toolStripSeparator1
         // 
         this.toolStripSeparator1.Name = "toolStripSeparator1";
         this.toolStripSeparator1.Size = new System.Drawing.Size(6, 28);
         // 
         // bRemColl
         // 
         this.bRemColl.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.bRemColl.Image = ((System.Drawing.Image)(resources.GetObject("bRemColl.Image")));
         this.bRemColl.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.bRemColl.Name = "bRemColl";
         this.bRemColl.Size = new System.Drawing.Size(24, 25);
         this.bRemColl.Text = "Remove Collection";
         // 
         // bAddColl
         // 
         this.bAddColl.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.bAddColl.Image = ((System.Drawing.Image)(resources.GetObject("bAddColl.Image")));
         this.bAddColl.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.bAddColl.Name = "bAddColl";
         this.bAddColl.Size = new System.Drawing.Size(24, 25);
         this.bAddColl.Text = "Add Collection";
         this.bAddColl.Click += new System.EventHandler(this.bAddColl_Click);
         // 
         // bSettings
         // 
         this.bSettings.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
         this.bSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
         this.bSettings.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.canvasSizeToolStripMenuItem});
         this.bSettings.Image = ((System.Drawing.Image)(resources.GetObject("bSettings.Image")));
         this.bSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
         this.bSettings.Name = "bSettings";
         this.bSettings.Size = new System.Drawing.Size(32, 25);
         this.bSettings.Text = "Settings";
         // 
         // canvasSizeToolStripMenuItem
         // 
         this.canvasSizeToolStripMenuItem.Name = "canvasSizeToolStripMenuItem";
         this.canvasSizeToolStripMenuItem.Size = new System.Drawing.Size(128, 22);
         this.canvasSizeToolStripMenuItem.Text = "Canvas Size";
         // 
         // ComSchema
         // 
         this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 16F);
         this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
         this.Controls.Add(this.sDiagram);
         this.Controls.Add(this.bar);
         this.Name = "ComSchema";
         this.SaveAsKey = "COLLECTIONS";
         this.Size = new System.Drawing.Size(385, 244);
         ((System.ComponentModel.ISupportInitialize)(this.sDiagram)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.sModel)).EndInit();
         this.bar.ResumeLayout(false);
         this.bar.PerformLayout();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion

      private void BuildGui()
      {
         this.sDiagram.Dock = DockStyle.Fill;
         this.sDiagram.GridOfficeScrollBars = OfficeScrollBars.Metro;
      
         // Model property changes are how selection on the canvas reaches SelectedCollection and
         // the toolbar.
         this.sModel.EventSink.PropertyChanged += new Syncfusion.Windows.Forms.Diagram.PropertyChangedEventHandler(EventSink_PropertyChanged);

         // _coll is still null here, so the per-collection buttons start disabled.
         GuiEnableDisable();
      }

      private void sDiagram_ControlAdded(object sender, ControlEventArgs e)
      {
         // A newly added ComUML becomes the selection at once; any other control type yields null
         // through the as cast and disables the buttons.
         SelectedCollection = e.Control as RenmeTo.Schema.ComUML;
      }

      private void EventSink_PropertyChanged(Syncfusion.Windows.Forms.Diagram.PropertyChangedEventArgs evtArgs)
      {
         ControlNode node = evtArgs.NodeAffected as ControlNode;
         // Both selecting and deselecting a node raise this change, and either one makes that
         // node's hosted control current; non-ControlNode nodes leave the selection as it was.
         if (evtArgs.PropertyName=="IsSelected")
         {
            if (node != null) SelectedCollection = node.HostingControl as RenmeTo.Schema.ComUML;      
         }         
      }

      public override void InitArguments(object[] args)
      {
      }

      private void GuiEnableDisable() 
      {
         this.bRenameColl.Enabled = 
         this.bAddNode.Enabled = 
         this.bRemoveNode.Enabled = 
         this.bUp.Enabled = 
         this.bDown.Enabled = 
         this.bComments.Enabled = 
            _coll != null; 

         // With no selection the Comments button keeps its previous checked state, but it is
         // disabled.
         if (_coll != null) this.bComments.Checked = _coll.ShowComments;
      }

      public ITreeItemActions SelectedCollection
      { 
         // Each assignment re-evaluates the button states, so callers need no separate refresh.
         set { _coll = value;  GuiEnableDisable(); }
         get { return _coll; }
      }

      private void bAddColl_Click(object sender, EventArgs e)
      {
         using (WinInput2 dlg = new WinInput2("Enter name for collection", "Collection"))
         {
            if (dlg.ShowDialog(this) != DialogResult.OK) return;
            // Input that is empty after trimming is rejected before any node is created.
            if (String.IsNullOrEmpty(dlg.UserInputTrimmed)) 
            { 
               DialogResult dg = KryptonMessageBox.Show("Collection name is empty"); 
               return;
            }

            // Every new collection is placed at the origin with a 100 by 100 box.
            ControlNode node = new ControlNode(new RenmeTo.Schema.ComUML(), new RectangleF(0, 0, 100, 100));

            node.ActivateStyle = ActivateStyle.Click;
            // Rotation is turned off for collection boxes.
            node.EditStyle.AllowRotate = false;
            (node.HostingControl as RenmeTo.Schema.ComUML).Title = dlg.UserInputTrimmed;

            int sxId = sDiagram.Model.AppendChild(node);

            _dirty = true;
         }
      }

      private void bRenameColl_Click(object sender, EventArgs e)
      {
         // These handlers do not check for null; they rely on the buttons being disabled while
         // nothing is selected.
         SelectedCollection.Rename(); sDiagram.Refresh();
      }

      private void bAddNode_Click(object sender, EventArgs e)
      {
         SelectedCollection.AddChildNode(); sDiagram.Refresh();
      }

      private void bRemoveNode_Click(object sender, EventArgs e)
      {
         SelectedCollection.DeleteNode(); sDiagram.Refresh();
      }

      private void bUp_Click(object sender, EventArgs e)
      {
         SelectedCollection.MoveUp(); sDiagram.Refresh();
      }

      private void bDown_Click(object sender, EventArgs e)
      {
         SelectedCollection.MoveDown(); sDiagram.Refresh();
      }

      private void bComments_Click(object sender, EventArgs e)
      {
         // Shows the collection's State as JSON before toggling comment visibility.
         DialogResult dlgRes = MessageBox.Show(SelectedCollection.State.ToJson());

         SelectedCollection.ShowComments = !SelectedCollection.ShowComments;           
         this.bComments.Checked = SelectedCollection.ShowComments;
         
         sDiagram.Refresh(); 
      }


      public override void SaveTo(String filepath)
      {
         try
         {
            // FileMode.Create overwrites any existing file at this path.
            FileStream fs = new FileStream(filepath, FileMode.Create, FileAccess.ReadWrite);
            StreamWriter w = new StreamWriter(fs, Encoding.Unicode);
          
   
            BsonDocument settings = new BsonDocument("Version", 1);            
            // Produces a layout like {"COLLECTIONS": {"Version": 1, "value": [ ... ]}} with the
            // default SaveAsKey, and the value array is filled in below.
            BsonDocument root = new BsonDocument(SaveAsKey, settings);
   
            List<BsonValue> cnodes = new List<BsonValue>();
            BsonDocument combined = new BsonDocument();
            
            foreach (ControlNode cnode in sModel.Nodes)
            {
               combined = new BsonDocument();
               // Stores each box's pin point and size under "node" so its placement can be
               // rebuilt.
               combined["node"] = new BsonDocument { { "x",     cnode.PinPoint.X         },
                                                     { "y",     cnode.PinPoint.Y         },
                                                     { "wd" ,   cnode.Size.Width         },
                                                     { "hg",    cnode.Size.Height        } };
               
               // The hosted control's State is combined into the record by MUtil.Bson.Copy, and
               // the return value is what gets stored.
               combined = MUtil.Bson.Copy(combined, (cnode.HostingControl as RenmeTo.Schema.ComUML).State);

               cnodes.Add(combined);  
            }
            
            settings["value"] = BsonArray.Create(cnodes);
   
            w.Write(root.ToJson(ComMDI.FileSettings));
            w.Close(); fs.Close();
         }
         catch(Exception ex)
         {
            // Any failure is reported in a dialog and is not rethrown.
            DialogResult dg = new WinMessage("Exception", ex).ShowDialog(this);
         }
      }
   
      public override bool LoadFrom(String filepath)
      {
         try
         {                     
            // Without a key there is no section to look up, so the file is not opened.
            if (String.IsNullOrEmpty(SaveAsKey)) throw new Exception("SaveDataSetKey not set. Can't check in file");
   
            FileStream fs = new FileStream(filepath, FileMode.Open, 
                                                     FileAccess.Read);
            // Reads with the same UTF-16 encoding that SaveTo writes with.
            StreamReader r = new StreamReader(fs, Encoding.Unicode);
   
            string json = r.ReadToEnd();
            
            r.Close(); fs.Close();
   
            BsonDocument fdoc = BsonDocument.Parse(json);
            // A file that lacks this form's section is rejected rather than partly loaded.
            if (!fdoc.Contains(SaveAsKey)) throw new Exception("File does not have Collections section.");
   
            MControlState cstate = new MControlState();                      
            // Only the keyed section is handed over, with this form as the target of the restore.
            cstate.LoadState(fdoc[SaveAsKey].AsBsonDocument, this);
            return true;
         }
         catch(Exception ex)
         {
            // After any failure the error is shown and the method returns false.
            DialogResult dg = new WinMessage("Could not read settings, file is probably corrupted", ex).ShowDialog(this);            
         }
         return false;
      }

   }
}
