/*
 * Collects log messages from any thread into a concurrent queue and writes them out in batches on
 * a background task. A single shared instance comes from GetSingleton; Start opens the writer and
 * launches WriteLoop, which flushes the queue every interval milliseconds, and Stop ends the loop,
 * flushes what remains and closes the writer. Messages below the current LogLevel, or sent while
 * logging is disabled, are dropped before queueing. WriteOut is the only place entries leave the
 * queue, and it is synchronized so the loop, Stop and SetLogWriter never flush at the same time.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;

namespace lannevex_core_lib
{
    // ---------------------------------------------------------------------
    // LogLevel sequence is important!
    public enum LogLevel : int
    {
        /// <summary>
        /// Values rise with severity, TRACE 0 up to CRITICAL 5, and LogMsg filters by comparing
        /// them.
        /// </summary>
        TRACE = 0, DEBUG, INFO, WARNING, ERROR, CRITICAL
    }

    public interface ILogger
    {
        LogLevel SetLogLevel(LogLevel level);
        LogLevel GetLogLevel();
        void LogTrace(string msg, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
        void LogDebug(string msg, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
        void LogInfo(string msg, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
        void LogWarning(string msg, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
        void LogError(string msg, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
        void LogCritical(string msg, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
        void LogException(string msg, Exception ex, bool expected, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0);
    }

    public class Logger : ILogger
    {
        private static readonly object s_lock = new object();
        private static Logger _singelton = null;
        protected ILogWriter writer;
        protected bool loggingEnabled = false;
        protected bool loggingStarted = false;
        /// <summary>
        /// While true, the loop only waits and leaves entries queued.
        /// </summary>
        protected bool postponeWrite = false;
        protected bool stopWriteLoop = false;
        protected bool verbose = false;
        protected Task writingTask = null;
        /// <summary>
        /// Filled by LogMsg from any thread and emptied only by WriteOut.
        /// </summary>
        protected ConcurrentQueue<LogEntry> logQueue;
        protected CancellationTokenSource delayToken;

        public bool PostponeWrite { get => postponeWrite; set => postponeWrite = value; }
        public bool Verbose { get => verbose; set => verbose = value; }
        public LogLevel LogLevel { get => logLevel; set => logLevel = value; }

        /// <summary>
        /// Milliseconds between flushes and the unit for Stop's wait; the GetSingleton overload
        /// sets it, with 1 as its default.
        /// </summary>
        protected int interval = 500;
        /// <summary>
        /// True sends the whole queue to the writer as one batch; false writes entries one at a
        /// time.
        /// </summary>
        protected bool writeMultiple = true;
        protected LogLevel logLevel = LogLevel.INFO;

        private Logger()
        {
            writer = new LogWriterConsole((new LogFormatter()));
            logQueue = new ConcurrentQueue<LogEntry>();
            delayToken = new CancellationTokenSource();
        }

        private Logger(ILogWriter logWriter, int writeInterval, bool enableLogging = true, bool verboseMode = false)
        {
            writer = logWriter;
            interval = writeInterval;
            loggingEnabled = enableLogging;
            verbose = verboseMode;
            logQueue = new ConcurrentQueue<LogEntry>();
            delayToken = new CancellationTokenSource();
        }

        static public Logger GetSingleton()
        {
            return GetSingleton(new LogWriterConsole(new LogFormatter()));
        }

        /// <summary>
        /// Double-checked locking creates the instance once; after that the arguments are ignored
        /// and the first caller's writer, interval and flags stay in place.
        /// </summary>
        static public Logger GetSingleton(ILogWriter logWriter, int writeInterval = 1, bool enableLogging = true, bool verboseMode = false)
        {
            if (_singelton == null)
            {
                lock (s_lock)
                {
                    if (_singelton == null)
                    {
                        _singelton = new Logger(logWriter, writeInterval, enableLogging, verboseMode);
                    }
                }
            }
            return _singelton;
        }

        public LogLevel SetLogLevel(LogLevel level)
        {
            LogLevel oldLevel = logLevel;
            logLevel = level;
            return oldLevel;
        }

        public LogLevel GetLogLevel()
        {
            return logLevel;
        }

        public ILogWriter GetLogWriter()
        {
            return writer;
        }

        /// <summary>
        /// The queue is drained to the old writer before the swap, so earlier entries are not sent
        /// to the new one. Open and Close are not called on either writer here.
        /// </summary>
        public void SetLogWriter(ILogWriter writer)
        {
            var orgPostponeWrite = this.PostponeWrite;
            this.PostponeWrite = true;
            Thread.Sleep(1);
            WriteOut();
            this.writer = writer;
            this.PostponeWrite = orgPostponeWrite;
        }

        /// <summary>
        /// Does nothing while logging is disabled. A fresh token source replaces the old one, which
        /// Stop left cancelled, so the loop's delays wait again instead of throwing at once.
        /// </summary>
        public void Start(string where = "Logger")
        {
            if (loggingEnabled == false)
            {
                return;
            }

            writer.Open();
            delayToken?.Dispose();
            delayToken = new CancellationTokenSource();
            stopWriteLoop = false;
            writingTask = Task.Run(() => { return WriteLoop(); });
            LogInfo($"Starting ...!", where);
        }

        public void Stop(string where = "Logger")
        {
            if (loggingEnabled == false)
            {
                return;
            }

            // Logged before the loop stops so the final flush below writes it.
            LogInfo($"Stopping ...!", where);
            stopWriteLoop = true;
            // Cancelling wakes a loop that is inside Task.Delay, so it sees stopWriteLoop at once
            // instead of after a full interval.
            delayToken.Cancel();
            // The wait is tried twice, up to four intervals in total. If the loop still runs, the
            // flush below waits for the loop's flush to end.
            if (writingTask?.Wait(interval * 2) == false)
            {
                writingTask?.Wait(interval * 2);
            }
            WriteOut();
            writer.Close();
            writingTask = null;
        }

        public void LogMsg(LogLevel level, string msg, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            // With the level at INFO (2), a DEBUG message (1) gives 2 > 1 and is dropped, while
            // WARNING (3) is queued.
            if (logLevel > level || (loggingEnabled == false))
            {
                return;
            }
            try
            {
                // The level name, for example "WARNING", becomes the entry's Level text.
                this.logQueue.Enqueue(new LogEntry(level.ToString(), msg, logName, sourceMethod, sourceLineNum));
            }
            catch (Exception)
            {
            }
        }

        public void LogTrace(string msg, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            LogMsg(lannevex_core_lib.LogLevel.TRACE, msg, logName, sourceMethod, sourceLineNum);
        }

        public void LogDebug(string msg, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            LogMsg(lannevex_core_lib.LogLevel.DEBUG, msg, logName, sourceMethod, sourceLineNum);
        }

        public void LogInfo(string msg, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            LogMsg(lannevex_core_lib.LogLevel.INFO, msg, logName, sourceMethod, sourceLineNum);
        }

        public void LogWarning(string msg, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            LogMsg(lannevex_core_lib.LogLevel.WARNING, msg, logName, sourceMethod, sourceLineNum);
        }

        public void LogError(string msg, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            LogMsg(lannevex_core_lib.LogLevel.ERROR, msg, logName, sourceMethod, sourceLineNum);
        }

        public void LogCritical(string msg, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            LogMsg(lannevex_core_lib.LogLevel.CRITICAL, msg, logName, sourceMethod, sourceLineNum);
        }

        /// <summary>
        /// The message gains the exception type, or for a socket error its error code, plus the
        /// exception message on a new line. Expected exceptions are logged as WARNING; others as
        /// CRITICAL, with the full exception text at DEBUG, which only appears when the level is
        /// DEBUG or TRACE.
        /// </summary>
        public void LogException(string msg, Exception ex, bool expected, string logName = "", [CallerMemberName] string sourceMethod = "", [CallerLineNumber] int sourceLineNum = 0)
        {
            if (ex is System.Net.Sockets.SocketException)
            {
                msg += $" - SocketException[{((System.Net.Sockets.SocketException)ex).SocketErrorCode}]: \n{ex.Message}";
            }
            else
            {
                msg += $" - Exception[{ex.GetType()}]: \n{ex.Message}";
            }

            if (expected)
            {
                LogMsg(lannevex_core_lib.LogLevel.WARNING, msg, logName, sourceMethod, sourceLineNum);
            }
            else
            {
                LogMsg(lannevex_core_lib.LogLevel.CRITICAL, msg, logName, sourceMethod, sourceLineNum);
                LogDebug(ex.ToString(), logName, sourceMethod, sourceLineNum);
            }
        }

        /// <summary>
        /// loggingStarted is true while this loop runs. With PostponeWrite set it only waits;
        /// otherwise it flushes and then waits unless a stop was requested. The cancellation thrown
        /// when Stop cancels the delay lands in the catch, and the loop then ends on the
        /// stopWriteLoop check.
        /// </summary>
        private async Task WriteLoop()
        {
            loggingStarted = true;
            while (stopWriteLoop == false)
            {
                try
                {
                    if (PostponeWrite == true)
                    {
                        await Task.Delay(interval, delayToken.Token);
                    }
                    else
                    {
                        WriteOut();
                        if (stopWriteLoop == false)
                        {
                            await Task.Delay(interval, delayToken.Token);
                        }
                    }
                }
                catch (Exception)
                {
                    //Swallow exceptions that are potentially causing the process context exiting this thread
                }
            }
            loggingStarted = false;
        }

        // One flush at a time: SetLogWriter and Stop flush from their own thread while the loop may.
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void WriteOut()
        {
            LogEntry logMsg;
            // An empty queue returns without calling the writer, so writers never get an empty
            // batch.
            if (logQueue.TryPeek(out logMsg) == false)
            {
                return;
            }
            if (writeMultiple == true)
            {
                var logMsgs = new System.Collections.Generic.List<LogEntry>();
                // Entries enqueued while draining are taken into the same batch; whatever arrives
                // after the last TryDequeue waits for the next flush.
                while (logQueue.TryDequeue(out logMsg) == true)
                {
                    logMsgs.Add(logMsg);
                }
                // verbose is read at flush time, so a change applies to entries already queued.
                writer.Write(logMsgs.ToArray(), this.verbose);
            }
            else
            {
                while (logQueue.TryDequeue(out logMsg) == true)
                {
                    writer.Write(logMsg, this.verbose);
                }
            }
        }
    }
    // ---------------------------------------------------------------------
}
