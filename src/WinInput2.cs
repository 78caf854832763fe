using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace RenmeTo
{
    /// <summary>
    /// Input box: a prompt, one line of text, OK and Cancel.
    /// </summary>
    public class WinInput2 : KryptonForm
    {
        private KryptonTextBox txtInput = new KryptonTextBox { Location = new Point(12, 34), Size = new Size(336, 22), Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right };

        public WinInput2(string title, string prompt) : this(title, prompt, null) { }
        public WinInput2(string title, string prompt, string initial)
        {
            ClientSize = new Size(360, 107);
            KryptonPanel panel = new KryptonPanel { Dock = DockStyle.Fill };
            Controls.Add(panel);
            KryptonLabel lblPrompt = new KryptonLabel { Location = new Point(12, 10), AutoSize = true };
            lblPrompt.Values.Text = prompt;
            KryptonButton kOk = new KryptonButton { DialogResult = DialogResult.OK, Location = new Point(187, 70), Size = new Size(80, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            kOk.Values.Text = "OK";
            KryptonButton kCancel = new KryptonButton { DialogResult = DialogResult.Cancel, Location = new Point(268, 70), Size = new Size(80, 25), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            kCancel.Values.Text = "Cancel";
            txtInput.Text = initial;
            panel.Controls.AddRange(new Control[] { lblPrompt, txtInput, kOk, kCancel });
            Text = title;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = kOk;
            CancelButton = kCancel;
        }

        public string UserInputTrimmed
        {
            get { return txtInput.Text.Trim(); }
        }
    }
}
