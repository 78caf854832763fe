/*
 * A modal notice built in code with the same fixed layout as the About box. Each public
 * constructor reduces to a message text, and the Message property can replace that text
 * afterwards. Close carries the OK result and is the accept button, so a click or Enter closes the
 * notice.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace RenmeTo
{
    /// <summary>Notice shown when the free edition's limit stops an action.</summary>
    public class WinPleasePay : KryptonForm
    {
        /// <summary>
        /// Only ImportExportSQLServer gets the import text. Any other value, including
        /// NumberOfServersInExplorer, gets the server-count text.
        /// </summary>
        public enum RightsToRestrict { ImportExportSQLServer, NumberOfServersInExplorer }

        private KryptonPanel kryptonPanel;
        private KryptonWrapLabel kMessage;
        private KryptonButton kClose;

        public WinPleasePay(int feature) : this("The free edition does not include this.\n") { }

        public WinPleasePay(RightsToRestrict right) : this(right == RightsToRestrict.ImportExportSQLServer
            ? "The free edition imports from MySQL only: SQL Server and PostgreSQL need a licensed edition."
            : "The free edition limits the number of servers in the explorer.") { }

        private WinPleasePay(string message)
        {
            kryptonPanel = new KryptonPanel { Dock = DockStyle.Fill };
            kMessage = new KryptonWrapLabel { AutoSize = false, Location = new Point(16, 16), Size = new Size(360, 110), Font = new Font("Tahoma", 10f) };
            kClose = new KryptonButton { Location = new Point(294, 136), Size = new Size(90, 25), DialogResult = DialogResult.OK };
            kClose.Values.Text = "Close";
            kryptonPanel.Controls.Add(kMessage);
            kryptonPanel.Controls.Add(kClose);
            ClientSize = new Size(393, 172);
            Controls.Add(kryptonPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = kClose;
            Text = "License Limit";
            // Message writes into kMessage, so this assignment must come after the label is
            // created.
            Message = message;
        }

        /// <summary>
        /// This reads and writes the label's text directly, so setting it after construction
        /// replaces the shown message.
        /// </summary>
        public string Message { get { return kMessage.Text; } set { kMessage.Text = value; } }
    }
}
