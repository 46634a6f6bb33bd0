/*
 * Base user control that passes its logging calls on to a Logger, tagging each entry with a short
 * name prefix and the caller's method and line. The logger comes from the constructor or from the
 * process-wide singleton, and SetLogger can swap it later. Every Log method reads _logger and
 * _logName when it is called, so a swap affects all later entries. Derived controls use _debug to
 * gate LogEvent and _userChangeEvent to tell user edits from code-driven ones.
 */
using lannevex_core_lib;
using System.Runtime.CompilerServices;

namespace lannevex_core_ui_lib
{
    public partial class UserControl_LannevexBase : UserControl, ILannevexBase
    {
        /// <summary>
        /// Only LogEvent reads this flag, and it defaults to false, so LogEvent writes nothing
        /// until a derived control sets it.
        /// </summary>
        protected bool _debug;
        /// <summary>
        /// Starts true; EnableUserEvents switches it so derived handlers can tell user changes from
        /// code-driven ones.
        /// </summary>
        protected bool _userChangeEvent = true;
        protected Logger _logger;
        /// <summary>
        /// Sent with every entry as the source name, so entries from different controls can be told
        /// apart.
        /// </summary>
        protected string _logName;


        public UserControl_LannevexBase()
        {
            _logName = "BaseC";
            // Without an explicit logger, every control shares the process-wide singleton.
            _logger = Logger.GetSingleton();
            InitializeComponent();
        }

        public UserControl_LannevexBase(Logger log, string logName = "BaseC")
        {
            // The given logger is used as it is, and the singleton is not touched on this path.
            _logName = logName;
            _logger = log;
            InitializeComponent();
        }

        /// <summary>
        /// Sets only the flag; no event handlers are detached or suspended here.
        /// </summary>
        protected void EnableUserEvents(bool enable)
        {
            _userChangeEvent = enable;
        }

        public Logger GetLogger()
        {
            return _logger;
        }

        public void SetLogger(Logger log)
        {
            _logger = log;
        }

        /// <summary>
        /// Replaces both logger and prefix; the one-argument overload keeps the current _logName.
        /// </summary>
        public void SetLogger(Logger log, string name)
        {
            _logger = log;
            _logName = name;
        }


        /// <summary>
        /// Writes only when _debug is set, at trace level, with the caller's method and line filled
        /// in by the compiler.
        /// </summary>
        public void LogEvent(string msg, object? source, EventArgs? e = null, string info = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            if (_debug)
            {
                _logger.LogTrace($"Event[{msg}]: [{source}] [{e}] {info}", _logName, sourceMethod, sourceLineNum);
            }
        }

        /// <summary>
        /// Each level method passes the compiler-filled caller name and line straight through, so
        /// an entry points at the derived control's call site, not at this wrapper.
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
        /// expected is passed unchanged to the logger, which decides how to treat it; the main form
        /// passes false for failures it logs and then moves on from.
        /// </summary>
        public void LogException(string msg, Exception ex, bool expected = false, [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            _logger.LogException(msg, ex, expected, _logName, sourceMethod, sourceLineNum);
        }

        
    }
}
