/*
 * Builds the About box in code. The running assembly's name and version and the licence edition
 * are read once, in the constructor, so an open box does not refresh if the licence changes. A
 * fixed-size panel holds the text and an OK button that closes the dialog.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace RenmeTo
{
    /// <summary>About box: program name, version and the licence state.</summary>
    public class WinAbout : KryptonForm
    {
        private KryptonPanel kryptonPanel;
        private KryptonWrapLabel kText;
        private KryptonButton kClose;

        public WinAbout()
        {
            AssemblyName name = Assembly.GetExecutingAssembly().GetName();
            Edition ed = MLicense.GetEdition();
            kryptonPanel = new KryptonPanel { Dock = DockStyle.Fill };
            kText = new KryptonWrapLabel { AutoSize = false, Location = new Point(16, 16), Size = new Size(360, 110), Font = new Font("Tahoma", 10f) };
            // An Unlicensed edition shows the days left as Days minus days used; for example, 30
            // and 12 would show "Trial: 18 days left". Any other edition shows its enum name
            // followed by " edition".
            kText.Text = string.Format("{0}\nVersion {1}\n\n{2}", name.Name, name.Version,
                ed == Edition.Unlicensed ? string.Format("Trial: {0} days left", TrialState.Days - TrialState.GetDaysUsed()) : ed + " edition");
            // Its DialogResult of OK closes a modally shown form without a click handler. Being
            // the AcceptButton, it also closes the form on Enter.
            kClose = new KryptonButton { Location = new Point(294, 136), Size = new Size(90, 25), DialogResult = DialogResult.OK };
            kClose.Values.Text = "OK";
            kryptonPanel.Controls.Add(kText);
            kryptonPanel.Controls.Add(kClose);
            ClientSize = new Size(393, 172);
            Controls.Add(kryptonPanel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            AcceptButton = kClose;
            Text = "About";
        }
    }
}
