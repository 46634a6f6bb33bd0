/*
 * Turns log entries into text and sends that text to a destination. LogFormatter builds one line
 * per entry; LogWriter holds a formatter, joins a batch into one newline-terminated string and
 * passes it to the protected WriteOut, which each subclass implements for the console, the trace
 * listeners or a dated file. Open and Close only forward to OpenFD and CloseFD, which do nothing
 * unless a subclass overrides them.
 */
using System;
using System.Diagnostics;

namespace lannevex_core_lib
{
    // ---------------------------------------------------------------------
    public interface ILogFormatter
    {
        string FormatMessage(LogEntry entry, bool verbose = false);
    }

    public interface ILogWriter
    {
        void Open();
        void Write(LogEntry[] logEntries, bool verbose = false);
        void Write(LogEntry logEntry, bool verbose = false);
        void Close();
    }

    public class LogFormatter : ILogFormatter
    {
        /// <summary>
        /// Both forms start with a millisecond timestamp and left-align Level and Name in
        /// ten-character columns; verbose appends the calling method and line, as in ": Load:42".
        /// </summary>
        public string FormatMessage(LogEntry entry, bool verbose = false)
        {
            if (verbose)
            {
                return $"{entry.Timestamp.ToString("yyyy-MM-dd HH:mm:ss.fff")}: {entry.Level,-10}: {entry.Name,-10}: {entry.Message} : {entry.Method}:{entry.LineNumber}";
            }
            else
            {
                return $"{entry.Timestamp.ToString("yyyy-MM-dd HH:mm:ss.fff")}: {entry.Level,-10}: {entry.Name,-10}: {entry.Message}";
            }
        }
    }

    public abstract class LogWriter : ILogWriter
    {
        protected LogFormatter formatter;

        public LogWriter(LogFormatter fm)
        {
            formatter = fm;
        }

        public LogWriter()
        {
            formatter = new LogFormatter();
        }

        /// <summary>
        /// A whole batch reaches WriteOut as one string, so a destination receives one call per
        /// batch rather than one per entry.
        /// </summary>
        public void Write(LogEntry[] logEntries, bool verbose = false)
        {
            try
            {
                var sbMsg = new System.Text.StringBuilder();
                foreach (var le in logEntries)
                {
                    sbMsg.Append(formatter.FormatMessage(le, verbose) + System.Environment.NewLine);
                }
                WriteOut(sbMsg.ToString());
            }
            catch
            {
                throw;
            }
        }

        public void Write(LogEntry logEntry, bool verbose = false)
        {
            this.WriteOut(formatter.FormatMessage(logEntry, verbose) + System.Environment.NewLine);
        }

        public void Open()
        {
            OpenFD();
        }

        public void Close()
        {
            CloseFD();
        }

        protected virtual void OpenFD() { }
        protected virtual void CloseFD() { }
        protected virtual void WriteOut(string msg) { }
    }

    public class LogWriterConsole : LogWriter
    {

        public LogWriterConsole(LogFormatter fm) : base(fm) { }

        /// <summary>
        /// Console.WriteLine adds its own newline after the text, which already ends in one, so
        /// each write is followed by an empty line.
        /// </summary>
        override protected void WriteOut(string msg)
        {
            Console.WriteLine(msg);
        }
    }

    public class LogWriterWinDebug : LogWriter
    {

        public LogWriterWinDebug(LogFormatter fm) : base(fm) { }

        override protected void WriteOut(string msg)
        {
        }
    }

    public class LogWriterWinTrace : LogWriter
    {
        private static readonly TextWriterTraceListener listener = new TextWriterTraceListener(Console.Out);

        public LogWriterWinTrace(LogFormatter fm) : base(fm)
        {
            // All instances share one console listener, added once, so several trace writers
            // write each line once.
            if (!Trace.Listeners.Contains(listener)) Trace.Listeners.Add(listener);
            // AutoFlush makes Trace flush its listeners after every write, so lines appear without
            // an explicit flush.
            Trace.AutoFlush = true;
        }

        override protected void WriteOut(string msg)
        {
            System.Diagnostics.Trace.WriteLine(msg);
        }

        override protected void CloseFD()
        {
        }
    }

    public class LogWriterFile : LogWriter
    {
        protected string filename = string.Empty;
        protected string extension = string.Empty;
        protected string path = string.Empty;
        /// <summary>
        /// The file is split into name, extension and directory once; a path without a directory
        /// uses "./", and the directory is created here, so a failure there surfaces from the
        /// constructor.
        /// </summary>
        public LogWriterFile(LogFormatter fm, string file) : base(fm)
        {
            try
            {
                if (!string.IsNullOrEmpty(file))
                {
                    filename = System.IO.Path.GetFileNameWithoutExtension(file);
                    extension = System.IO.Path.GetExtension(file);
                    var directory = System.IO.Path.GetDirectoryName(file);
                    if (!string.IsNullOrEmpty(directory))
                    {
                        path = directory;
                    }
                    else
                    {
                        path = "./";
                    }

                    System.IO.Directory.CreateDirectory(path);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Each write opens, appends and closes the file, so no handle stays open between writes.
        /// </summary>
        override protected void WriteOut(string msg)
        {
            System.IO.File.AppendAllText(GenerateFilePath(), msg);
        }

        private string GenerateFilePath()
        {
            // A log file "logs/app.txt" is written to "logs/app-yyyy-MM-dd.txt" filled with the
            // current local date, so entries go to a new file each day.
            var date = DateTime.Now.ToString("yyyy'-'MM'-'dd");
            return path + "/" + filename + "-" + date + extension;
        }
    }
    // ---------------------------------------------------------------------
}
