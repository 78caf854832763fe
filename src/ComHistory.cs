using System;
using System.Windows.Forms;

namespace RenmeTo
{
    /// <summary>
    /// The History dock: the commands the views report, newest last. A command is one line with
    /// its time; a group (CommandBegin ... CommandEnd) is one time line with its commands under it.
    /// A command of several lines shows its first line, the others under it.
    /// </summary>
    public class ComHistory : UserControl, IMHistorical
    {
        private TreeView tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private TreeNode _group;

        public ComHistory()
        {
            Controls.Add(tree);
        }

        public void AddUnitCommand(string command) { Run(() => Add(tree.Nodes, Now() + "  " + command)); }
        public void CommandBegin() { Run(() => _group = Add(tree.Nodes, Now())); }
        public void AddCommand(string cmd) { Run(() => Add(_group != null ? _group.Nodes : tree.Nodes, cmd)); }
        public void CommandEnd() { Run(() => { if (_group != null) _group.Expand(); _group = null; }); }

        private static string Now() { return DateTime.Now.ToString("HH:mm:ss"); }

        private TreeNode Add(TreeNodeCollection nodes, string text)
        {
            string[] lines = text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None);
            TreeNode node = nodes.Add(lines[0]);
            for (int i = 1; i < lines.Length; i++) node.Nodes.Add(lines[i]);
            node.Expand();
            (node.LastNode ?? node).EnsureVisible();
            return node;
        }

        // Views may report from worker threads.
        private void Run(MethodInvoker work)
        {
            if (InvokeRequired) BeginInvoke(work); else work();
        }
    }
}
