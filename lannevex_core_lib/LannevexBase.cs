/*
 * Gives every component logging under its own name by forwarding to a Logger. LannevexBase holds a
 * logger and a name, and each wrapper passes the message with that name and the caller's method
 * and line to the Logger, which drops it below the level threshold and otherwise queues it for its
 * writer. The parameterless constructor takes the shared singleton, while the other uses whatever
 * logger it is given. SetLogger can swap either value later, and later calls then go to the new
 * logger.
 */
using System;
using System.Runtime.CompilerServices;

namespace lannevex_core_lib
{
    /// <summary>
    /// The caller attributes in these signatures fill in the calling method and line at compile
    /// time, so callers pass only the message.
    /// </summary>
    public interface ILannevexBase
    {
        // Public Methods
        // -------------------------------------------------------------
        public Logger GetLogger();
        public void SetLogger(Logger log);
        public void SetLogger(Logger log, string name);

        /// <summary>
        /// The source and the event arguments are written through their ToString in the trace line.
        /// </summary>
        public void LogEvent(string msg, object source, EventArgs e, string info = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
        public void LogTrace(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
        public void LogDebug(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
        public void LogInfo(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
        public void LogWarning(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
        public void LogError(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
        public void LogCritical(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
        /// <summary>
        /// Through Logger, an expected exception is logged as WARNING, and an unexpected one as
        /// CRITICAL with its full stack trace added at DEBUG.
        /// </summary>
        public void LogException(string msg, Exception ex, bool expected = false, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
        // -------------------------------------------------------------
    }

    /// <summary>
    /// Base class that gives every component logging under its own name, the _logName.
    /// </summary>
    public class LannevexBase : ILannevexBase
    {
        /// <summary>
        /// This flag is never set, so LogEvent writes nothing.
        /// </summary>
        bool _debug = false;
        /// <summary>
        /// Every wrapper calls into this logger directly, so it must not be null when any Log
        /// method runs.
        /// </summary>
        protected Logger _logger;
        /// <summary>
        /// Appears in the Name column of each log line, padded to 10 characters by the formatter.
        /// </summary>
        protected string _logName;

        // Public Methods
        // -------------------------------------------------------------
        public LannevexBase()
        {
            // This takes the shared logger. If nothing else created it first, it is a console
            // logger with a 1 ms interval.
            _logger = Logger.GetSingleton();
            _logName = "Base";
        }

        /// <summary>
        /// This constructor leaves the singleton alone, so a component can log to its own Logger
        /// with its own level and writer.
        /// </summary>
        public LannevexBase(Logger log, string name = "Base")
        {
            _logger = log;
            _logName = name;
        }

        /// <summary>
        /// IsSubclassOf follows class inheritance only, so an implemented interface is not matched.
        /// For example, LannevexBase with ConfigurationFile gives true, but ILannevexBase with
        /// ConfigurationFile gives false.
        /// </summary>
        public static bool IsSameOrSubclass(Type potentialBase, Type potentialDescendant)
        {
            // A type counts as its own subclass here.
            return potentialDescendant.IsSubclassOf(potentialBase)
                   || potentialDescendant == potentialBase;
        }

        public Logger GetLogger()
        {
            return _logger;
        }

        public void SetLogger(Logger log)
        {
            // This keeps the current name and replaces only the logger.
            _logger = log;
        }

        /// <summary>
        /// Both the logger and the name are replaced, so later lines show the new name.
        /// </summary>
        public void SetLogger(Logger log, string name)
        {
            _logger = log;
            _logName = name;
        }

        public void LogEvent(string msg, object source, EventArgs e, string info = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            if (_debug == true)
            {
                _logger.LogTrace($"Event[{msg}]: [{source}] [{e}] {info}", _logName, sourceMethod, sourceLineNum);
            }
        }

        /// <summary>
        /// These wrappers pass the caller's method and line through, so the log shows the real
        /// caller and not this class.
        /// </summary>
        public void LogTrace(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogTrace(msg, _logName, sourceMethod, sourceLineNum);
        }

        public void LogDebug(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogDebug(msg, _logName, sourceMethod, sourceLineNum);
        }

        public void LogInfo(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogInfo(msg, _logName, sourceMethod, sourceLineNum);
        }

        public void LogWarning(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogWarning(msg, _logName, sourceMethod, sourceLineNum);
        }

        public void LogError(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogError(msg, _logName, sourceMethod, sourceLineNum);
        }

        public void LogCritical(string msg, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogCritical(msg, _logName, sourceMethod, sourceLineNum);
        }

        /// <summary>
        /// The expected flag is passed through unchanged and only decides the level Logger uses.
        /// </summary>
        public void LogException(string msg, Exception ex, bool expected = false, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogException(msg, ex, expected, _logName, sourceMethod, sourceLineNum);
        }
    }
}
