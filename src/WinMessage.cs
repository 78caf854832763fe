/*
 * Error dialog built in code. Each public constructor reduces its input to a message and an
 * optional error text before calling the private constructor. With error text, the message sits
 * above a scrolling read-only box in a 300-pixel-high window. Without it, the message fills a
 * 140-pixel-high window. OK is both the accept and the cancel button, so Enter and Escape both
 * close the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using MongoDB.Driver;

namespace RenmeTo
{
    /// <summary>
    /// Error dialog: the message over the error's text, and OK.
    /// </summary>
    public class WinMessage : KryptonForm
    {
        /// <summary>
        /// The (string)null cast selects the private string, string constructor over the Exception
        /// and GetLastErrorResult overloads.
        /// </summary>
        public WinMessage(string message) : this(message, (string)null) { }
        public WinMessage(Exception ex) : this(ex.Message, ex) { }
        /// <summary>
        /// An empty message is replaced by the exception's own message. The error box gets
        /// ex.ToString(), which includes the exception type and stack trace. A null exception
        /// leaves no error box.
        /// </summary>
        public WinMessage(string message, Exception ex) : this(string.IsNullOrEmpty(message) && ex != null ? ex.Message : message, ex == null ? null : ex.ToString()) { }
        /// <summary>
        /// The server response is converted to text for the error box. A null result gives no error
        /// box.
        /// </summary>
        public WinMessage(string message, GetLastErrorResult result) : this(message, result == null ? null : Convert.ToString(result.Response)) { }

        private WinMessage(string message, string error)
        {
            ClientSize = new Size(480, error == null ? 140 : 300);
            KryptonPanel panel = new KryptonPanel { Dock = DockStyle.Fill, Padding = new Padding(8) };
            KryptonWrapLabel lblMessage = new KryptonWrapLabel { Dock = DockStyle.Top, AutoSize = false, Height = 48, Text = message };
            KryptonTextBox txtError = new KryptonTextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Both, WordWrap = false, Text = error };
            KryptonButton kOk = new KryptonButton { DialogResult = DialogResult.OK, Anchor = AnchorStyles.Bottom | AnchorStyles.Right, Location = new Point(392, 6), Size = new Size(80, 25) };
            kOk.Values.Text = "OK";
            KryptonPanel bottom = new KryptonPanel { Dock = DockStyle.Bottom, Height = 37 };
            Controls.Add(panel);
            Controls.Add(bottom);
            bottom.Controls.Add(kOk);
            // Without error text the message takes the whole dialog.
            if (error == null) lblMessage.Dock = DockStyle.Fill;
            else panel.Controls.Add(txtError);
            // Added last, the label is docked first and takes the top 48 pixels. The error box,
            // added earlier with Fill, takes what remains.
            panel.Controls.Add(lblMessage);
            Text = "Error";
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = CancelButton = kOk;
            ActiveControl = kOk;
        }
    }
}
