/*
 * Sets up a shell view: the designer builds the controls, BuildGui moves the editor, the result
 * tree and the results navigator into the splitter panes and tab page, and the tree is then
 * registered as the view's only IMView.
 */
using System;
using System.Windows.Forms;
using MongoDB.Bson;

namespace RenmeTo {
    public partial class ComShell : ComMDI {
        public ComShell() {
            InitializeComponent();
            // Must run after InitializeComponent, because it rearranges controls that method
            // creates.
            BuildGui();
            InitializeGui(new IMView[] { tree });
        }

        private void BuildGui() {
            tree.LongRunning = true;
            tree.ActLazy = true;
            tree.LongRunningCompleted += new EventHandler(TreeView_LongRunningCompleted);

            // Adding a control to another container removes it from the form's own Controls, so
            // each control ends up in its pane.
            kSplitter.Panel1.Controls.Add(shell);
            shell.LineNumbers = true;
            shell.Dock = DockStyle.Fill;

            pgResult.Controls.Add(tree);
            tree.Dock = DockStyle.Fill;

            kSplitter.Panel2.Controls.Add(navResults);
            navResults.Dock = DockStyle.Fill;
            kSplitter.Dock = DockStyle.Fill;

            ConfigureGui(null, null);
        }

        private void TreeView_LongRunningCompleted(object sender, EventArgs e) {
        }

        private void SetCommand(BsonDocument query) {
        }

        private void kFormat_SelectedIndexChanged(object sender, EventArgs e) {
        }
    }
}
