/*
 * Fills the view with a panel padded by 24 pixels. It holds a bold title above a block of hint
 * text, and hideHints hides the hints.
 */
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace RenmeTo
{
    /// <summary>
    /// Welcome screen, shown in the main window while no view is open.
    /// </summary>
    public class ComWelcome : ComMDI
    {
        public ComWelcome(bool hideHints)
        {
            KryptonPanel panel = new KryptonPanel { Dock = DockStyle.Fill, Padding = new Padding(24) };
            // The title is 40 pixels high, in 16-point bold, using the control's own font family.
            KryptonLabel lblTitle = new KryptonLabel { Dock = DockStyle.Top, AutoSize = false, Height = 40, Font = new Font(Font.FontFamily, 16F, FontStyle.Bold) };
            lblTitle.Values.Text = "Welcome";
            KryptonWrapLabel lblHints = new KryptonWrapLabel { Dock = DockStyle.Fill, AutoSize = false, Visible = !hideHints, Text =
                "Connect to a server with File > Connect... (or the Connect button over the tree).\n\n" +
                "Expand a server in the tree to see its databases, collections, stored JavaScript, GridFS and users. " +
                "Double-click a server, database or collection to open its view; right-click a node for everything else." };
            // In WinForms the control added last is docked first. Adding the hints before the
            // title lets the title take the top 40 pixels and the hints fill what remains.
            Controls.Add(panel);
            panel.Controls.Add(lblHints);
            panel.Controls.Add(lblTitle);
        }
    }
}
