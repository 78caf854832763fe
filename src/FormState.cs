using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RenmeTo
{
    /// <summary>
    /// Keeps a dialog's size and place under a key while the program runs: a dialog opened again
    /// comes back where it was closed.
    /// </summary>
    public class FormState
    {
        private static Dictionary<string, Rectangle> _bounds = new Dictionary<string, Rectangle>();

        public FormState(Form form, string key)
        {
            Rectangle bounds;
            if (_bounds.TryGetValue(key, out bounds))
            {
                form.StartPosition = FormStartPosition.Manual;
                form.Bounds = bounds;
            }
            form.FormClosing += (s, e) => _bounds[key] = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;
        }
    }
}
