/*
 * A link label that, when clicked, opens its Url through the WinForms Help system. Clicks do
 * nothing while Url is null or empty, which it is after construction.
 */
using System;
using System.Windows.Forms;

namespace RenmeTo
{
    internal sealed class ComHelpText : LinkLabel
    {
        private string _url;

        public ComHelpText()
        {             
            Url = null;
            Click += ComHelpText_Click;
        }

        void ComHelpText_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Url))
            {
                Help.ShowHelp(this, Url);
            }
        }

        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }
    }
}
