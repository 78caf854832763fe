/*
 * Dialog that sends the documents given to it through BsonDocuments to one of three targets: the
 * clipboard, a file, or a new instance. The comExport1 control chooses the export format. Each
 * button handler asks comExport1 for its export object at click time, so the latest choice is
 * used. Any failure is shown in a WinMessage box.
 */
using System;
using MongoDB.Bson;
using System.Windows.Forms;

namespace RenmeTo
{
	public class WinExportDocs : ComponentFactory.Krypton.Toolkit.KryptonForm, IMShowDocuments
	{
		private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
		private MExport _export;
		private ComExport comExport1;
		private ComponentFactory.Krypton.Toolkit.KryptonButton kInstance;
		private ComponentFactory.Krypton.Toolkit.KryptonButton kClipboard;
		private ComponentFactory.Krypton.Toolkit.KryptonButton kFile;
		private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public WinExportDocs()
		{
			//
			// Required for Windows Form Designer support
			//
			_export = null;
			InitializeComponent();
		}

		#region IDocumentsHandler Members

		/// <summary>
		/// Must be set by the caller before a button is clicked, because every handler passes it
		/// straight to the exporter.
		/// </summary>
		private MongoDB.Bson.BsonDocument[] bsonDocuments;

		public MongoDB.Bson.BsonDocument[] BsonDocuments
		{
			get { return bsonDocuments; }
			set { bsonDocuments = value; }
		}

		/// <summary>
		/// Each export button has DialogResult.Yes set, so a modally shown dialog closes after its
		/// handler runs, including when an error message was shown.
		/// </summary>
		private void kClipboard_Click(object sender, System.EventArgs e)
		{
			try
			{
				MExport expo = comExport1.GetExportObject();
				expo.ToClipboard(BsonDocuments);
			}
			catch (Exception ex)
			{
				WinMessage win = new WinMessage("Exporting To Clipboard", ex); ;
				var stat = win.ShowDialog(this);
			}
		}
		private void kFile_Click(object sender, System.EventArgs e)
		{
			MExport expo = comExport1.GetExportObject();
			SaveFileDialog dlg = new SaveFileDialog();
			// The filter offers only the chosen format's extension, for example ".json" gives "All
			// available strict format (*.json)|*.json".
			dlg.Filter = $"All available strict format (*{expo.FileExtn})|*{expo.FileExtn}";
			if (dlg.ShowDialog(this) == DialogResult.OK)
			{
				try
				{
					expo.ToFile(this.BsonDocuments, dlg.FileName);
				}
				catch (Exception ex)
				{
					WinMessage win = new WinMessage("Exporting To File", ex);
					var stat = win.ShowDialog(this);
				}
			}
		}
		private void kInstance_Click(object sender, System.EventArgs e)
		{
			try
			{
				comExport1.GetExportObject().ToInstance(this.BsonDocuments);
			}
			catch (Exception ex)
			{
				WinMessage win = new WinMessage("Exporting To New Instance", ex);
				var stat = win.ShowDialog(this);
			}
		}
		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is released here. The controls themselves are disposed
			// by the base form.
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
			this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
			this.kInstance = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.kClipboard = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.kFile = new ComponentFactory.Krypton.Toolkit.KryptonButton();
			this.comExport1 = new RenmeTo.ComExport();
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
			this.kryptonPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// kryptonPanel1
			// 
			this.kryptonPanel1.Controls.Add(this.kryptonLabel1);
			this.kryptonPanel1.Controls.Add(this.kInstance);
			this.kryptonPanel1.Controls.Add(this.kClipboard);
			this.kryptonPanel1.Controls.Add(this.kFile);
			this.kryptonPanel1.Controls.Add(this.comExport1);
			this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
			this.kryptonPanel1.Name = "kryptonPanel1";
			this.kryptonPanel1.Size = new System.Drawing.Size(360, 207);
			this.kryptonPanel1.TabIndex = 0;
			// 
			// kryptonLabel1
			// 
			this.kryptonLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.kryptonLabel1.Location = new System.Drawing.Point(12, 146);
			this.kryptonLabel1.Name = "kryptonLabel1";
			this.kryptonLabel1.Size = new System.Drawing.Size(336, 20);
			this.kryptonLabel1.TabIndex = 8;
			this.kryptonLabel1.Values.Text = "The data will export based on the filter and sorting applied";
			// 
			// kInstance
			// 
			this.kInstance.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.kInstance.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.kInstance.Location = new System.Drawing.Point(236, 170);
			this.kInstance.Name = "kInstance";
			this.kInstance.Size = new System.Drawing.Size(112, 25);
			this.kInstance.TabIndex = 7;
			this.kInstance.Values.Text = "New Instance";
			this.kInstance.Click += new System.EventHandler(this.kInstance_Click);
			// 
			// kClipboard
			// 
			this.kClipboard.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.kClipboard.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.kClipboard.Location = new System.Drawing.Point(124, 170);
			this.kClipboard.Name = "kClipboard";
			this.kClipboard.Size = new System.Drawing.Size(106, 25);
			this.kClipboard.TabIndex = 6;
			this.kClipboard.Values.Text = "Clipboard";
			this.kClipboard.Click += new System.EventHandler(this.kClipboard_Click);
			// 
			// kFile
			// 
			this.kFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.kFile.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.kFile.Location = new System.Drawing.Point(12, 170);
			this.kFile.Name = "kFile";
			this.kFile.Size = new System.Drawing.Size(106, 25);
			this.kFile.TabIndex = 5;
			this.kFile.Values.Text = "File...";
			this.kFile.Click += new System.EventHandler(this.kFile_Click);
			// 
			// comExport1
			// 
			this.comExport1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.comExport1.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.comExport1.Location = new System.Drawing.Point(12, 12);
			this.comExport1.Name = "comExport1";
			this.comExport1.Size = new System.Drawing.Size(336, 124);
			this.comExport1.TabIndex = 0;
			// 
			// WinExportDocs
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 15F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(360, 387);
			this.Controls.Add(this.kryptonPanel1);
			this.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WinExportDocs";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export Documents";
			((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
			this.kryptonPanel1.ResumeLayout(false);
			this.kryptonPanel1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
