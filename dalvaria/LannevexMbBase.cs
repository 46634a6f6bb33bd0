using lannevex_core_lib;
using System;
namespace dalvaria
{
    /// <summary>
    /// Status of a Modbus object; OK is the default value.
    /// </summary>
    public enum ModbusStatusCode
    {
        OK = 0, ERROR, EXCEPTION, TIMEOUT, DEV_NOTREADY, DEV_BUSY, DEV_IOERROR, FRAME_ERROR, FRAME_IDERROR, FRAME_CRCERROR, PROTO_EXCEPTION, NO_INDICATION
    }

    public interface ILannevexMbBase
    {
        ModbusStatusCode Status { get; }
        string StatusStr { get; }
    }

    /// <summary>
    /// Basic Modbus Class
    /// </summary>
    public class LannevexMbBase : LannevexBase, ILannevexMbBase
    {
#pragma warning disable  // Disable all warnings
        /// <summary>
        /// Print debug massages
        /// </summary>
        protected bool _debug;
        /// <summary>
        /// object already initialized
        /// </summary>
        protected bool _initialized;
        /// <summary>
        /// All actions finished, object can be deleted
        /// </summary>
        protected bool _disposed;

        /// <summary>
        /// Gets the current modbus status
        /// </summary>
        public ModbusStatusCode Status => _status;

        /// <summary>
        /// Gets the current modbus status in string
        /// </summary>
        public string StatusStr => _statusStr;

        /// <summary>
        /// Gets Initializiert  status
        /// </summary>
        public bool IsInitialized => _initialized;

        /// <summary>
        /// Gets Disposed  status
        /// </summary>
        public bool IsDisposed => _disposed;
        /// <summary>
        /// Gets the current modbus status
        /// </summary>
        protected ModbusStatusCode _status;
        /// <summary>
        /// Gets the current modbus status in string
        /// </summary>
        protected string _statusStr = string.Empty;
        /// <summary>
        /// The logger and log name go to the base class; the status starts at the default enum
        /// value and the text starts empty until a status is set.
        /// </summary>
        public LannevexMbBase(Logger log, string logName = "MbBase") 
            : base(log, logName)
        {
        }
        /// <summary>
        /// Clears the initialized flag as well, so IsInitialized reads false once the object is
        /// disposed.
        /// </summary>
        public virtual void Dispose()
        {
            _initialized = false;
            _disposed = true;
        }
        /// <summary>
        /// Init reading list, show critical if it already initialize
        /// </summary>
        public virtual void Initialize()
        {
            // A second call only logs a critical message and returns, and the object keeps its
            // current state. Dispose clears the flag, so Initialize can run again afterwards.
            if (_initialized)
            {
                LogCritical("Object already initialized!");
                return;
            }
            _initialized = true;
        }

        /// <summary>
        /// Gets status information
        /// </summary>
        /// <returns></returns>
        public virtual ModbusStatusCode GetStatus()
        {
            return _status;
        }
        /// <summary>
        /// Get status information in string mode
        /// </summary>
        /// <returns>Text</returns>
        public virtual string GetStatusStr()
        {
            return _statusStr;
        }

        /// <summary>
        /// Set the statuscode and its text
        /// </summary>
        /// <param name="status">Statuscode</param>
        /// <param name="statusStr">Status text</param>
        /// <returns>Actual Statuscode</returns>
        public virtual ModbusStatusCode SetStatusStr(ModbusStatusCode status, string statusStr)
        {
            // The trace message is written only when debug output is on; the status is stored
            // either way.
            if (_debug)
            {
                LogTrace($"Set Status {status}: {statusStr}");
            }
            // The text is set before the code, and both always change together, so Status and
            // StatusStr describe the same event.
            _statusStr = statusStr;
            _status = status;
            return _status;
        }

        /// <summary>
        /// Set the statuscode based in an other modbus item
        /// </summary>
        /// <param name="source">Other Modbusobject</param>
        /// <returns>Actual Statuscode</returns>
        public virtual ModbusStatusCode SetStatusStr(ILannevexMbBase source)
        {
            // Copies the status code and text of another object, so an error from a child item can
            // be reported by its owner.
            return SetStatusStr(source.Status, source.StatusStr);
        }
        /// <summary>
        /// clear status
        /// </summary>
        public virtual void ClearStatus()
        {
            if (_debug)
            {
                LogTrace("Clear Status");
            }
            // A cleared status always means OK with an empty text.
            _status = ModbusStatusCode.OK;
            _statusStr = string.Empty;
        }
    }
}
