namespace RenmeTo
{
	partial class ComEditorWhale
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
			this.components = new System.ComponentModel.Container();
			this.textEdit = new QWhale.Editor.SyntaxEdit(this.components);
			this.JScriptParser = new QWhale.Syntax.Schemes.LanguageParser();
			this.SuspendLayout();
			// 
			// textEdit
			// 
			this.textEdit.BackColor = System.Drawing.SystemColors.Window;
			this.textEdit.BorderStyle = QWhale.Common.EditBorderStyle.None;
			this.textEdit.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.textEdit.Font = new System.Drawing.Font("Courier New", 9F);
			this.textEdit.Location = new System.Drawing.Point(0, 0);
			this.textEdit.Name = "textEdit";
			this.textEdit.Size = new System.Drawing.Size(208, 144);
			this.textEdit.TabIndex = 0;
			this.textEdit.Text = "aka";
			// 
			// JScriptParser
			// 
			this.JScriptParser.DefaultState = 0;
			this.JScriptParser.Language = QWhale.Syntax.Schemes.Languages.Ant;
			// 
			// ComEditorWhale
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.textEdit);
			this.Name = "ComEditorWhale";
			this.Size = new System.Drawing.Size(208, 144);
			this.ResumeLayout(false);

		}
		#endregion

		private QWhale.Editor.SyntaxEdit textEdit;
		private QWhale.Syntax.Schemes.LanguageParser JScriptParser;
	}
}
