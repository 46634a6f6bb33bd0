/*
 * Holds one log record as a value type, which Logger queues and LogFormatter turns into text. The
 * timestamp is the local time at construction, not at write time, so a delayed write still shows
 * when the message was logged. Verbose starts false; the formatter reads verbosity from its own
 * argument instead.
 */
using System;

namespace lannevex_core_lib
{
    // ---------------------------------------------------------------------
    public struct LogEntry
    {
        public readonly DateTime Timestamp;
        public readonly string Name;
        public readonly string Level;
        public readonly string Method;
        public readonly int LineNumber;
        public readonly string Message;
        public bool Verbose;

        public LogEntry(
            string level,
            string message,
            string name,
            string method,
            int lineNumber
        )
        {
            Timestamp = DateTime.Now;
            Name = name;
            Level = level;
            Method = method;
            LineNumber = lineNumber;
            Message = message;
            Verbose = false;
        }
    }
    // ---------------------------------------------------------------------
}
