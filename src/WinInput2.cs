using ComponentFactory.Krypton.Toolkit;

namespace RenmeTo
{
    /// <summary>
    /// Input box: a prompt, one line of text, OK and Cancel.
    /// </summary>
    public class WinInput2 : WinDialog
    {
        private KryptonTextBox txtInput;

        public WinInput2(string title, string prompt) : this(title, prompt, null) { }
        public WinInput2(string title, string prompt, string initial) : base(title)
        {
            txtInput = Add(prompt, new KryptonTextBox { Text = initial });
        }

        protected override bool Run() { return true; }

        public string UserInputTrimmed
        {
            get { return txtInput.Text.Trim(); }
        }
    }
}
