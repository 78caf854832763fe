using System.Web.Mail;

using NLog;

namespace RenmeTo
{
    /// <summary>
    /// Singleton class, uses the NLog library to log activity
    /// </summary>
    internal sealed class MLog
    {
        /// <summary>
        /// Created lazily on first access. The check is not locked, so two threads may both call
        /// LogManager, which is harmless here.
        /// </summary>
        static Logger _logger;
        public MLog()
        {

        }

        /// <summary>
        /// Returns the actual NLog logger that will Write the messages
        /// </summary>
        public static Logger Write
        {
            // The logger is named after the class that declares this property.
            get
            {
                if (_logger == null)
                    _logger = LogManager.GetCurrentClassLogger();

                return _logger;
            }
        }
    }
}
