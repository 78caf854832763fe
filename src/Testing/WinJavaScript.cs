/*
 * Test form that runs the text of a code editor through MJavaScript checks and writes the outcome
 * to a multiline text box. One button checks the text as script and two check it as JSON. The BSON
 * button also parses the text into a BsonDocument and hands it to a BSON tree view for display.
 */
namespace RenmeTo.Testing
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using RenmeTo;
    using MongoDB.Bson;

    public class WinJavaScript : System.Windows.Forms.Form
    {
        private IContainer components;
        private Button btnCompile;
        private RenmeTo.ComEditorWhale comEditor1;
        private TextBox textBox1;
        private Button button1;
        private Button button2;
        private Button btnBson;
        private ComBsonTree comBsonTree1;

        public WinJavaScript()
        {
            this.components = null;
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnCompile = new System.Windows.Forms.Button();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.comEditor1 = new RenmeTo.ComEditorWhale();
            this.btnBson = new System.Windows.Forms.Button();
            this.comBsonTree1 = new RenmeTo.ComBsonTree();
            this.SuspendLayout();
            // 
            // btnCompile
            // 
            this.btnCompile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;

            this.btnCompile.Location = new System.Drawing.Point(17, 309);
            this.btnCompile.Name = "btnClear";
            this.btnCompile.Size = new System.Drawing.Size(156, 30);
            this.btnCompile.TabIndex = 25;
            this.btnCompile.Text = "Is Valid";
            this.btnCompile.UseVisualStyleBackColor = true;
            this.btnCompile.Click += new System.EventHandler(this.btnCompile_Click);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(17, 344);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(1055, 113);
            this.textBox1.TabIndex = 26;
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.button1.Location = new System.Drawing.Point(920, 457);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(156, 47);
            this.button1.TabIndex = 27;
            this.button1.Text = "ExecFromMongo";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Anchor = ((System.Windows.Forms.AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.button2.Location = new System.Drawing.Point(17, 457);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(156, 47);
            this.button2.TabIndex = 28;
            this.button2.Text = "ExecActions(TestOk)";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // comEditor1
            // 
            this.comEditor1.Anchor = ((System.Windows.Forms.AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.comEditor1.CodeFont = new System.Drawing.Font("Courier New", 10F);
            this.comEditor1.LineNumbers = true;
            this.comEditor1.Location = new System.Drawing.Point(17, 15);
            this.comEditor1.Name = "comEditor1";
            this.comEditor1.Size = new System.Drawing.Size(1055, 280);
            this.comEditor1.TabIndex = 29;
            // 
            // btnBson
            // 
            this.btnBson.Anchor = ((System.Windows.Forms.AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
            | AnchorStyles.Right)));
            this.btnBson.Location = new System.Drawing.Point(920, 309);
            this.btnBson.Name = "btnBson";
            this.btnBson.Size = new System.Drawing.Size(156, 30);
            this.btnBson.TabIndex = 30;
            this.btnBson.Text = "AsBson";
            this.btnBson.UseVisualStyleBackColor = true;
            this.btnBson.Click += new System.EventHandler(this.btnBson_Click);
            // 
            // comBsonTree1
            // 
            this.comBsonTree1.ActLazy = true;
            this.comBsonTree1.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.comBsonTree1.Location = new System.Drawing.Point(17, 510);
            this.comBsonTree1.LongRunning = false;
            this.comBsonTree1.Name = "comBsonTree1";
            this.comBsonTree1.SelectedNode = null;
            this.comBsonTree1.Size = new System.Drawing.Size(1055, 178);
            this.comBsonTree1.TabIndex = 31;
            this.comBsonTree1.WokenUp = false;
            // 
            // WinJavaScript
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1091, 705);
            this.Controls.Add(this.comBsonTree1);
            this.Controls.Add(this.btnBson);
            this.Controls.Add(this.comEditor1);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.btnCompile);
            this.Font = new System.Drawing.Font("Courier New", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.Name = "WinJavaScript";
            this.Text = "WinJavaScript";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private void btnCompile_Click(object sender, EventArgs e)
        {
            string src = comEditor1.Text;
            string msg;
            // On failure msg holds the validator's message, which replaces the box text; on
            // success a fixed label is shown instead.
            var valid = MJavaScript.IsValidScript_MS(src, out msg);
            if (valid)
                textBox1.Text = "IsValid";
            else
                textBox1.Text = msg;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            string msg;
            // Unlike btnBson_Click, the validator message is appended only on success and dropped
            // on failure.
            var valid = MJavaScript.ValidJson(comEditor1.Text, out msg);
            if (valid)
            {
                textBox1.Text = "...static value true";
                textBox1.Text += Environment.NewLine + msg;
            }
                
            else
                textBox1.Text = "Json Error";
        }

        private void button2_Click(object sender, EventArgs e)
        {
        }

        private void comView1_Load(object sender, EventArgs e)
        {

        }

        private void btnBson_Click(object sender, EventArgs e)
        {
            string msg;
            // Validation runs first, so ParseJsonDocument is reached only with text that passed
            // ValidJson.
            var valid = MJavaScript.ValidJson(comEditor1.Text, out msg);
            if (valid)
            {
                textBox1.Text = "...static value true";
                BsonDocument doc = MJavaScript.ParseJsonDocument(comEditor1.Text);
                // The tree takes an array, so the single parsed document is wrapped in a
                // one-element array.
                comBsonTree1.BsonDocuments = new[] { doc };
            }
            else
            {
                textBox1.Text = "Json Error";
                textBox1.Text += Environment.NewLine + msg;
            }
        }
    }
}
