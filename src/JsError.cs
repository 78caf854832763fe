/*
 * Holds an error message with a line and column position. The constructor sets only the message
 * and starts both positions at zero, and all three stay settable afterwards.
 */
namespace RenmeTo
{
    public class JsError
    {
        public JsError(string msg)
        {
            this.Message = msg;
            this.Line = 0;
            this.Column = 0;
        }

        private string _message;
        public string Message
        {
            get { return _message; }
            set { _message = value; }
        }

        private int _line;
        public int Line
        {
            get { return _line; }
            set { _line = value; }
        }

        private int _column;
        public int Column
        {
            get { return _column; }
            set { _column = value; }
        }

    }
}
