/*
 * A user control that shows a one-line popup edit whose dropdown hosts a code editor, and turns
 * the editor's text into a stored value and a displayed value whenever the popup closes. The
 * editor text is trimmed and kept as LongText. If JavaScript or JSON is expected, the text is
 * validated, and the display gets a normalized form or a fixed placeholder. Parse errors go to an
 * optional external error icon and, when enabled, to the internal one. Setting LongText or
 * pressing Delete runs the same close logic, so user edits and code edits follow one path.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.LookAndFeel;
using MongoDB.Bson;

namespace RenmeTo
{
	public partial class ComTextExp2 : UserControl
	{
        /// <summary>
        /// JavaScript is checked before JSON, so when both flags are true only JavaScript
        /// validation runs.
        /// </summary>
        private bool _expectJson, _expectJs;
        /// <summary>
        /// Holds the trimmed raw text returned by LongText, which can differ from what the edit box
        /// displays.
        /// </summary>
        private string _actualText;
        private ComEditorWhale _editor;
        private ComErrorIcon _extError;
        private bool _showInt;

        public ComTextExp2()
        {
            _expectJson = false;
            _expectJs = false;
            _actualText = "";
            _editor = null;
            _extError = null;
            _showInt = false;

            InitializeComponent();

            _editor = new ComEditorWhale();
            _editor.LineNumbers = false;
            _editor.Dock = DockStyle.Fill;

            popoutMe.Controls.Add(_editor);

            MaximumSize = new Size(640, 480);
            // Off by default, so the internal icon gets no errors until a caller enables it.
            ShowIntErrorIcon = false;

            _editor.LostFocus += new EventHandler(Component_LostFocus);
            popout.LostFocus += new EventHandler(Component_LostFocus);

            intError.Ready();
        }

        private void Component_LostFocus(Object sender, EventArgs e)
        {
            // Tips hide only when focus has left both this control and the editor, so moving
            // between the editor and the edit box keeps them visible.
            if (!ContainsFocus && !_editor.ContainsFocus)
            {
                if (_showInt == true)
                    intError.HideTip();
                if (_extError != null)
                    _extError.HideTip();
            }
        }

        public string LongText
        {
            get { return _actualText; }
            set
            {
                _editor.Text = value;
                // The close handler ignores its arguments, so passing nulls applies the new text
                // at once.
                popout_Closed(null, null);
            }
        }

        public bool ExpectJson
        {
            get { return _expectJson; }
            set { _expectJson = value; }
        }

        public bool ExpectJavascript
        {
            get { return _expectJs; }
            set { _expectJs = value; }
        }

        private void popout_Closed(object sender, ClosedEventArgs e)
        {
            _actualText = _editor.Text.Trim();
            string tmp = _editor.Text.Trim();

            // Errors are cleared first so that messages from earlier text don't linger when the
            // new text is empty or valid.
            if (ExtErrorIcon != null)
                ExtErrorIcon.Errors = null;

            intError.Errors = null;

            // Empty or whitespace-only text skips validation and is displayed empty.
            if (tmp.Length > 0)
            {
                string err;

                if (ExpectJavascript == true)
                {
                    try
                    {
                        // Carriage returns become newlines, then one pass collapses each doubled
                        // newline, e.g. "a\r\nb" becomes "a\n\nb" and then "a\nb".
                        tmp = MJavaScript.IsValidScript_MS(_actualText, out err) ? _actualText.Replace("\r","\n").Replace("\n\n", "\n") : "{\r\n}";
                    }
                    catch (Exception ex)
                    {
                        err = ex.Message;
                        tmp = "{\r\n}";
                    }

                    if (err != null)
                    {
                        if (ExtErrorIcon != null)
                        {
                            ExtErrorIcon.Title = "Script Error";
                            ExtErrorIcon.Errors = new JsError[] { new JsError(err) };
                        }

                        if (ShowIntErrorIcon == true)
                        {
                            intError.Title = "Script Error";
                            intError.Errors = new JsError[] { new JsError(err) };
                        }
                    }
                }
                else if (ExpectJson == true)
                {
                    try
                    {
                        // Valid JSON is displayed after re-serializing through ToJson, while
                        // _actualText keeps the raw text the user typed.
                        tmp = MJavaScript.ValidJson(_actualText, out err) ? MJavaScript.JSParse(_actualText).ToJson() : "[\r\n\t{}\r\n]";
                    }
                    catch (Exception ex)
                    {
                        err = ex.Message;
                        tmp = "[\r\n\t{}\r\n]";
                    }

                    if (err != null)
                    {
                        if (ExtErrorIcon != null)
                        {
                            ExtErrorIcon.Title = "JSON Error";
                            ExtErrorIcon.Errors = new JsError[] { new JsError(err) };
                        }

                        if (ShowIntErrorIcon == true)
                        {
                            intError.Title = "JSON Error";
                            intError.Errors = new JsError[] { new JsError(err) };
                        }
                    }
                }
            }
            popout.EditValue = tmp;
            // The tooltip shows the stored text, because the displayed value may be normalized or
            // a placeholder.
            popout.ToolTip = _actualText;
        }

        private void popout_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // Clearing goes through LongText so the display and error icons reset too.
            if (e.Button.Kind == ButtonPredefines.Delete)
                LongText = "";
        }

        public bool ShowIntErrorIcon
        {
            get { return _showInt; }
            set { _showInt = value; }
        }

        public ComErrorIcon ExtErrorIcon
        {
            get { return _extError;  }
            set { _extError = value; }
        }
    }
}
