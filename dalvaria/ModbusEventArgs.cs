/*
 * Event-argument types that carry a Modbus status code and status text, together with the details
 * of one kind of event. The kinds are run-state changes, connections, threads, command
 * configuration, commands, device requests, and register configuration or value changes. Each type
 * derives from ModbusEventArgs, whose status starts as OK with empty text and is filled later
 * through SetStatusStr. The command and request types extend the connection type, so they also
 * carry its connection fields.
 */
using System;

using lannevex_core_lib;
using dalvaria;

namespace dalvaria
{
    public class ModbusEventArgs : EventArgs
    {
        /// <summary>
        /// New event args start as OK with an empty status string until SetStatusStr is
        /// called.
        /// </summary>
        public ModbusStatusCode Status = ModbusStatusCode.OK;
        public string StatusStr = string.Empty;

        public ModbusEventArgs() { }

        /// <summary>
        /// Copies the status code and text from any ILannevexMbBase object by way of the two-value
        /// overload, so a subclass that overrides that overload changes both paths.
        /// </summary>
        public virtual void SetStatusStr(ILannevexMbBase source)
        {
            SetStatusStr(source.Status, source.StatusStr);
        }

        public virtual void SetStatusStr(ModbusStatusCode status, string statusStr)
        {
            Status = status;
            StatusStr = statusStr;
        }

        public override string ToString()
        {
            return $"ModbusEventArgs: [{Status} : {StatusStr}]";
        }
    }

    public class ModbusRunStateChangeArgs : ModbusEventArgs
    {
        public ExecState OldRunState;
        public ExecState NewRunState;

        /// <summary>
        /// Takes the new state first, then the old one; swapping the arguments reverses the change
        /// that handlers see.
        /// </summary>
        public ModbusRunStateChangeArgs(ExecState newState, ExecState oldState) : base()
        {
            NewRunState = newState;
            OldRunState = oldState;
        }

        public override string ToString()
        {

            return $"ModbusRunStateChangeArgs: Old [{OldRunState}] New [{NewRunState}] [{Status} : {StatusStr}]";
        }
    }

    public class ModbusConnectEventArgs : ModbusEventArgs
    {
        /// <summary>
        /// The defaults describe a not-connected event with no remote information and no socket
        /// error until the sender fills them in.
        /// </summary>
        public bool Connected = false;
        public ModbusCmdExecMode CmdExecMode;
        //Local information
        public ConfigInterface Interface;

        // Remote information for server and master on TCP
        public string? RemoteConnectionInfo = null;

        // Error Codes from Async and Sync connection methods
        public System.Net.Sockets.SocketError? SocketError = null;

        public ModbusConnectEventArgs() : base() { }

        public override string ToString()
        {

            return $"ModbusConnectEventArgs: Connected {Connected} (CmdExecMode: {CmdExecMode}); [{Status} : {StatusStr}]";
        }
    }

    public class ModbusThreadEventArgs : ModbusEventArgs
    {
        public ModbusCmdExecMode CmdExecMode;
        /// <summary>
        /// Both flags start false, and the sender sets whether the thread is the main one and
        /// whether it is starting.
        /// </summary>
        public bool ThreadStart = false;
        public bool MainThread = false;

        public ModbusThreadEventArgs() : base() { }

        public override string ToString()
        {

            return $"ModbusThreadEventArgs: Main {MainThread}; Start {ThreadStart} (CmdExecMode: {CmdExecMode}); [{Status} : {StatusStr}]";
        }
    }

    public class ModbusCmdConfigEventArgs : ModbusEventArgs
    {
        public ConfigMbCommand Command;

        public ModbusCmdConfigEventArgs(ConfigMbCommand cmd) : base()
        {
            Command = cmd;
        }

        public override string ToString()
        {
            return $"ModbusCmdConfigEventArgs: Cmd {Command} [{Status} : {StatusStr}]";
        }
    }

    public class ModbusCommandEventArgs : ModbusConnectEventArgs
    {
        /// <summary>
        /// Frame and Command stay null unless set, and CmdToStr prints Unknown for a missing
        /// command instead of throwing.
        /// </summary>
        public LannevexModbusFrame? Frame = null;
        public ConfigMbCommand? Command = null;

        public ModbusCommandEventArgs() : base() { }

        public string CmdToStr()
        {
            if (Command == null) return "Unknown";
            return Command.ToString();
        }

        public override string ToString()
        {
            return $"ModbusCommandEventArgs: {CmdToStr()}; [{Status} : {StatusStr}]";
        }
    }

    public class ModbusRequestEventArgs : ModbusConnectEventArgs
    {
        public LannevexModbusFrame? Frame = null;
        public LannevexMbDevice? Device = null;

        public ModbusRequestEventArgs() : base() { }

        public override string ToString()
        {
            // With Device still null, the null-conditional access leaves the device ID brackets
            // empty rather than throwing.
            return $"ModbusRequestEventArgs: Device [{Device?.DeviceID}] [{Status} : {StatusStr}]";
        }
    }

    public class ModbusRegConfigChangeEventArgs : ModbusEventArgs
    {
        public ModbusRegisterType RegisterType;
        public int RegisterStart;
        public int RegisterSize;
        public ConfigMbRegValueSet? UserValues = null;

        public ModbusRegConfigChangeEventArgs(ModbusRegisterType type, int start_register, int size) : base()
        {
            RegisterType = type;
            RegisterStart = start_register;
            RegisterSize = size;
        }

        public override string ToString()
        {
            // Like ModbusRegValueChangeEventArgs, this ToString omits the inherited status and
            // text.
            return $"[RegConfigChangeEvent] {RegisterType} Addr: {RegisterStart}; Size: {RegisterSize}; ";
        }
    }

    public class ModbusRegValueChangeEventArgs : ModbusEventArgs
    {
        public ModbusRegisterType RegisterType;
        public int RegisterStart;
        public int RegisterSize;
        public ModbusRegisterDB RegData;
        /// <summary>
        /// Holds a boxed int 0 until the sender stores a value of its own type.
        /// </summary>
        public object RegisterValue = 0;

        public ModbusRegValueChangeEventArgs(ModbusRegisterType type, ModbusRegisterDB data) : base()
        {
            RegisterType = type;
            RegData = data;
            // Start and size are read from data once, when the arguments are built, so these two
            // int fields keep those values even if the table changes later.
            RegisterStart = RegData.RegStartNumber;
            RegisterSize = RegData.Length;
        }

        public override string ToString()
        {
            return $"[RegValueChangeEvent] Type: {RegisterType}; Addr: {RegisterStart}; Size: {RegisterSize}; ";
        }
    }
}
