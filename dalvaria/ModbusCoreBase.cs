using lannevex_core_lib;
using dalvaria;
using System;
using System.Linq;
using System.Threading;

namespace dalvaria
{
    public interface IModbusCore { }

    /// <summary>
    /// How a client runs its commands: on demand, only connected, once, or cyclic.
    /// </summary>
    public enum ModbusCmdExecMode
    {
        ON_DEMAND, Connect, Once, Cyclic
    }

    /// <summary>
    /// The core of modbus library act as Modbus instance, unit or node, 
    /// It holds the configuration for its connection interface and transporting Modbus messages
    /// it also can access modbus device data.
    /// </summary>
    public abstract class ModbusCoreBase : LannevexMbBase, IModbusCore
    {
        /// <summary>
        /// event delegate used to report device status: connect/disconnect
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        // event triggered on connect/disconnect
        public delegate void OnContextConnectHandler(object sender, ModbusConnectEventArgs args);
        /// <summary>
        /// event triggered on device/interface connect / disconect
        /// </summary>
        public event OnContextConnectHandler? OnContextConnectCallback;
        /// <summary>
        /// Xport interface configuration used to create a new transport object
        /// </summary>
        protected ConfigInterface _interfaceConfig = new ConfigInterface(ModbusInterfaceType.TCP, "ConfigIntf");
        /// <summary>
        /// Rw access for interface configuration object
        /// </summary>
        public ConfigInterface Interface 
        { 
            get 
            {
                // The getter goes through the virtual GetInterfaceConfig, so a derived class can
                // supply another configuration object.
                return GetInterfaceConfig();
            } 
            set 
            { 
                // Setting the interface can dispose and recreate the transport as a side effect.
                // It never reconnects, so an open link is lost and Connect or StartAccept must be
                // called again.
                SetInterfaceConfig(value);
            } 
        }
        /// <summary>
        /// Transmit / receive statistics object
        /// </summary>
        protected TransportCounters transportCounters = new TransportCounters();
        /// <summary>
        /// Access transmit / receive statistics object
        /// </summary>
        public TransportCounters Counter { get { return transportCounters; } }
        /// <summary>
        /// Transport object
        /// </summary>
        protected Transport? transport;
        /// <summary>
        /// Access transport object
        /// </summary>
        public Transport? Transport { get { return transport; } }

        /// <summary>
        /// Modbus Type Access interface config type translated into ModBus Type
        /// </summary>
        public ModbusType MbType { get { return DalvaRia.MapInterfaceTypeToModbusType(this.Interface.Type); } }
        /// <summary>
        /// True if the this instance is a Modbus Client
        /// </summary>
        protected bool _isClient = true;
        /// <summary>
        /// Modbus Command Execution Mode ( On Demand/ Strict REpetitive/ Best effort execution of commands
        /// </summary>
        protected ModbusCmdExecMode cmdExecMode = ModbusCmdExecMode.ON_DEMAND;
        /// <summary>
        /// Get/Set Modbus Command Execution Mode 
        /// </summary>
        public ModbusCmdExecMode CmdExecMode 
        { 
            get
            {
                return cmdExecMode;
            }
            set
            {
                cmdExecMode = value;
            }
        }

        /// <summary>
        /// Log Tx Rx bytes to Logger
        /// </summary>
        protected bool _logTxRx = false;
        /// <summary>
        /// RW access to Tx Rx Logging
        /// </summary>
        public bool LogTxRx 
        { 
            get
            {
                return _logTxRx;
            }

            set
            {
                // The flag is stored here as well as pushed to the transport, because
                // CreateNewTransportObject copies it into every transport it creates. It therefore
                // survives a recreate.
                _logTxRx = value;
                if (transport != null)
                    transport.LogTxRx = _logTxRx;
            }
        }


        /// <summary>
        /// Create the ModbusCoreBase object
        /// </summary>
        /// <param name="isClient">True to create Client (default)</param>
        /// <param name="log">lannevex_core_lib.Logger logger to be used for this ModBusCoreBase instance ( and its derivates)</param>
        /// <param name="logName">Logger friendly name</param>
        public ModbusCoreBase(bool isClient, Logger? log, string logName = "MbBase") : 
            base(log, logName) 
        {
            // This flag is fixed for the lifetime of the object. It decides whether a client or
            // server transport is built and how received frames are parsed.
            _isClient = isClient;
        }
        /// <summary>
        /// Initialize the Context
        /// </summary>
        public override void Initialize()
        {
            LogDebug($"Initialize Modbus Core", "Initialize");
            // CreateNewTransportObject always returns OK and does not set _status, so the check
            // below sees only what ClearStatus left behind.
            ClearStatus();

            CreateNewTransportObject();
            if (_status != ModbusStatusCode.OK)
                throw new Exception($"Failed to initialze Transport object! Status {_status}: {_statusStr}");

            // Every connect, accept and disconnect entry point refuses to run until this flag is
            // set.
            _initialized = true;
        }

        /// <summary>
        /// Relase all (reference) resources
        /// </summary>
        public override void Dispose()
        {
            // A second Dispose call does nothing, so the transport is disposed at most once
            // through this path.
            if (_disposed)
                return; 
           
            try
            {
                if ( transport != null)
                {
                    transport.Dispose();
                    // The reference is cleared before the flags change, so later calls report
                    // "Transport object missing!" instead of using a disposed object.
                    transport = null;
                }
            }
            catch (Exception ex) 
            {
                LogException("Dispose ", ex); ;
            }

            // After Dispose the object is both uninitialized and disposed. Initialize does not
            // reset _disposed.
            _initialized = false;
            _disposed = true;
        }



        /// <summary>
        /// Closes the transport layer on the interface and initialize anew
        /// </summary>
        /// <returns>ModbusStatusCode.OK on success</returns>
        public virtual ModbusStatusCode ReCreateTransport()
        {
            LogInfo($"Reinitialize Transport object!" );

            if (transport != null)
            {
                // The old transport is disposed first. Any open connection or listener it held is
                // dropped, and no disconnect event is raised for it.
                transport.Dispose();
                transport = null;
            }

            return CreateNewTransportObject();
        }


        /// <summary>
        /// Interface(TCP,RTU, ASCII) initialize and start listener/Accept modbus connection requests on Modbus Server
        /// NB:Multiclients are only proviede with TCP-TCP) 
        /// </summary>
        /// <returns>ModbusStatusCode.OK on success</returns>
        public virtual ModbusStatusCode StartAccept()
        {
            LogInfo("Start Listening!");

            // The event args are built before any check, so every exit path, including early
            // failures, reports the same interface and execution mode.
            ModbusConnectEventArgs eventArgs = new ModbusConnectEventArgs
            {
                Interface = this.Interface,
                CmdExecMode = cmdExecMode
            };

            ClearStatus();

            if (!_initialized) 
            {
                LogError("Modbus basic initialization not done!");
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, "Not Initialized!");
                eventArgs.SetStatusStr( _status, _statusStr);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }
            if ( transport == null)
            {
                LogError("Transport object missing!");
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, "Transport object missing!");
                eventArgs.SetStatusStr( _status, _statusStr);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }

            // On a server, Init and Open create the listener. StartAccept then begins accepting,
            // and each step runs only if the previous one returned OK.
            _status = transport.Init();
            SetStatusStr(transport.GetStatus(), transport.GetStatusStr());

            if (_status != ModbusStatusCode.OK)
            {
                LogWarning($"Transport initialization failed! {_status}");
                Counter.UpdateConnectionCounter(false, _status, _statusStr);
                eventArgs.SetStatusStr(_status, _statusStr);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }

            // Create the listener socket 
            _status = transport.Open();
            SetStatusStr(transport.GetStatus(), transport.GetStatusStr());
            if ( _status != ModbusStatusCode.OK)
            {
                LogWarning($"Open Listener failed! {transport.GetStatus()}");
                Counter.UpdateConnectionCounter(false, _status, _statusStr);
                eventArgs.SetStatusStr(_status, _statusStr);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }

            _status = transport.StartAccept();
            SetStatusStr(transport.GetStatus(), transport.GetStatusStr());
            if (_status != ModbusStatusCode.OK)
            {
                LogWarning($"Starting Listener failed! {transport.GetStatus()}");
                Counter.UpdateConnectionCounter(false, _status, _statusStr);
                eventArgs.SetStatusStr(_status, _statusStr);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }

            // Success is reported with Connected set to false, because listening is not yet a
            // connection. Accept raises the true event.
            triggerConnectEvent(false, eventArgs);
            return _status;
        }


        /// <summary>
        /// Interface(TCP,RTU, ASCII) Stop to listen / accept modbus connection requests on Modbus Server
        /// </summary>
        /// <returns>ModbusStatusCode.OK on success</returns>
        public virtual ModbusStatusCode StopAccept()
        {

            LogInfo("Stop Listening!");

            ModbusConnectEventArgs eventArgs = new ModbusConnectEventArgs
            {
                Interface = this.Interface,
                CmdExecMode = cmdExecMode
            };

            ClearStatus();
            if (!_initialized)
            {
                LogError("Modbus basic initialization not done!");
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, "Not Initialized!");
                eventArgs.SetStatusStr(_status, _statusStr);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }
            if (transport == null)
            {
                LogError("Transport object missing!");
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, "Transport object missing!");
                eventArgs.SetStatusStr(_status, _statusStr);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }

            _status = transport.StopAccept();
            SetStatusStr(transport.GetStatus(), transport.GetStatusStr());

            if (_status != ModbusStatusCode.OK)
            { 
                // This is the failure path of StopAccept. It does not update the connection
                // counter, unlike the start path.
                LogWarning($"Starting Listener failed! {transport.GetStatus()}");
                eventArgs.SetStatusStr(_status, _statusStr);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }

            triggerConnectEvent(false, eventArgs);
            return _status;
        }

        /// <summary>
        /// Waits/Block the call for connection in Server mode
        /// Waits/Block the call for connection in Server/Slave mode
        /// </summary>
        /// <returns>ModbusStatusCode.OK on success</returns>
        public virtual ModbusStatusCode Accept()
        {
            LogInfo("Waiting for connection requests ...");

            ModbusConnectEventArgs eventArgs = new ModbusConnectEventArgs
            {
                Interface = this.Interface,
                CmdExecMode = cmdExecMode
            };

            ClearStatus();

            if (!_initialized)
            {
                LogError("Modbus basic initialization not done!");
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, "Not Initialized!");
                eventArgs.SetStatusStr( this);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }
            if (transport == null)
            {
                LogError("Transport object missing!");
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, "Transport object missing!");
                eventArgs.SetStatusStr( this);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }

            // A transport that is already open is refused with DEV_BUSY rather than accepting a
            // second connection on it.
            if (transport.IsOpen())
            {
                LogWarning("Already Connected!");
                SetStatusStr(ModbusStatusCode.DEV_BUSY, "Already Connected!");
                eventArgs.SetStatusStr(this);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }

            _status = transport.Accept();
            SetStatusStr(transport);

            // DEV_NOTREADY from Accept returns without updating the counter or raising an event.
            // Callers polling in a loop therefore produce no connection traffic for it.
            if (_status == ModbusStatusCode.DEV_NOTREADY)
                return _status;

            // The counter is updated as a connect attempt for both success and failure. Only
            // DEV_NOTREADY skips it.
            Counter.UpdateConnectionCounter(true, _status, _statusStr);

            if (_status != ModbusStatusCode.OK)
            {
                LogWarning($"Waiting for connection failed! {transport.GetStatus()}");
                eventArgs.SetStatusStr(this);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }
            LogInfo($"... Connected!");
            triggerConnectEvent(true, eventArgs);
            return _status;
        }


        /// <summary>
        /// Interface(TCP,RTU, ASCII) initialize and connect on Modbus Client
        /// </summary>
        /// <returns>ModbusStatusCode.OK on success</returns>
        public virtual ModbusStatusCode Connect()
        {
            LogInfo("Connecting ...");
            ModbusConnectEventArgs eventArgs = new ModbusConnectEventArgs{ 
                Interface = this.Interface,
                CmdExecMode = cmdExecMode
            };

            ClearStatus();

            if (!_initialized) 
            {
                LogError("Modbus basic initialization not done!");
                SetStatusStr( ModbusStatusCode.DEV_NOTREADY, "Not Initialized!");
                eventArgs.SetStatusStr( this);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }
            if ( transport == null)
            {
                LogError("Transport object missing!");
                SetStatusStr( ModbusStatusCode.DEV_NOTREADY, "Transport object missing!");
                eventArgs.SetStatusStr( this);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }
            // A client that is already open is refused with DEV_BUSY. Init and Open are not
            // repeated on a live link.
            if (transport.IsOpen())
            {
                LogWarning("Already Connected!");
                SetStatusStr(ModbusStatusCode.DEV_BUSY, "Already Connected!");
                eventArgs.SetStatusStr( this);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }

            LogDebug($"Starting Transport: {Interface}");
            _status = transport.Init();
            SetStatusStr(transport);

            if (_status != ModbusStatusCode.OK)
            {
                LogWarning($"Transport initialization failed! {_status}");
                Counter.UpdateConnectionCounter(false, _status, _statusStr);
                eventArgs.SetStatusStr( this);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }

            _status = transport.Open();
            SetStatusStr(transport);
            // Open is counted as a connect attempt whatever its result. A failed Init, by
            // contrast, is counted as a non-connect.
            Counter.UpdateConnectionCounter(true, _status, _statusStr);

            if (_status != ModbusStatusCode.OK)
            {
                LogWarning($"Connecting failed! {transport.GetStatus()}");
                eventArgs.SetStatusStr( this);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }
            LogInfo($"... Connected!");
            triggerConnectEvent(true, eventArgs);
            return _status;
        }

        /// <summary>
        /// Disconnect communication interface
        /// </summary>
        /// <returns>ModbusStatusCode.OK on success</returns>
        public virtual ModbusStatusCode Disconnect()
        {
            LogInfo("Disconnecting ...");
            ModbusConnectEventArgs eventArgs = new ModbusConnectEventArgs {
                Interface = this.Interface,
                CmdExecMode = cmdExecMode
            };

            // Disconnect does not call ClearStatus, so a guard failure here overwrites the status,
            // while a successful close sets it from the transport.
            if (!_initialized) 
            {
                LogError("Modbus basic initialization not done!");
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, "Not Initialized!");
                eventArgs.SetStatusStr( this);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }
            if ( transport == null)
            {
                LogError("Transport object missing!");
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, "Transport object missing!");
                eventArgs.SetStatusStr( this);
                triggerConnectEvent(false, eventArgs);
                return _status;
            }

            _status = transport.Close();
            SetStatusStr(transport);
            // The close is counted even when it fails, so the counters reflect every disconnect
            // attempt.
            Counter.UpdateConnectionCounter(false, _status, _statusStr);

            if (_status != ModbusStatusCode.OK)
            {
                LogWarning($"Disconnecting failed! {transport.GetStatus()}");
                eventArgs.SetStatusStr( this);
                // The disconnect event is raised on a thread-pool thread. Handlers may run after
                // this method returns and on another thread, so they must not assume the caller's
                // context.
                ThreadPool.QueueUserWorkItem(new WaitCallback( state => {
                    triggerConnectEvent(false, eventArgs);
                }));
                return _status;
            }
            LogInfo($"... Disconnected!");
            ThreadPool.QueueUserWorkItem(new WaitCallback( state => {
                triggerConnectEvent(false, eventArgs);
            }));
            return _status;
        }
        /// <summary>
        /// Modbus Client Communication interface status
        /// </summary>
        /// <returns>Modbus Client Communication interface status</returns>
        public virtual bool IsConnected()
        {
            // A missing transport reads as not connected, with an error logged, rather than
            // throwing.
            if (transport == null)
            {
                LogError("Transport object missing!");
                return false;
            }

            return transport.IsOpen();
        }

        /// <summary>
        /// Transmit ( write) msg to communication interface
        /// </summary>
        /// <param name="msg">raw msg bytes to be sent</param>
        /// <returns></returns>
        public virtual int WriteRaw(byte[] msg)
        {
            if (transport == null)
            {
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY,"Transport object missing!");
                LogError(_statusStr);
                return 0;
            }
            if (!IsConnected())
            {
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, "Not Connected!");
                LogError(_statusStr);
                return 0;
            }
            // Leftover received bytes are discarded before each send, so a late reply to an
            // earlier request cannot be read as the answer to this one.
            int bytesDiscarded = transport.FlushRx();
            if (bytesDiscarded!= 0)
            {
                LogWarning($"{bytesDiscarded} Bytes not processed! Maybe missing responses. Try increase Modbus Timeout!");
            }
            int wbytes = transport.TransmitRaw(msg);
            SetStatusStr(transport);
            // Byte counters are updated on every attempt, including short or failed writes.
            Counter.UpdateTxRxCounter(true, wbytes, _status, _statusStr);
            // A partial write is only logged here. The caller must compare the returned count with
            // msg.Length, as TransmitADU does.
            if ((wbytes != msg.Length) || (transport.GetStatus() != ModbusStatusCode.OK))
            {
                LogError($"{_statusStr}");
            }

            return wbytes;
        }

        /// <summary>
        /// Receive ( read) raw bytes from communication interface
        /// </summary>
        /// <param name="timeout">timeout in millisec (will wait for data till reaches frametimeout- see ModbusTiming configuration</param>
        /// <param name="minLength">Minimul number of bytes that a valid Modbus message can have</param>
        /// <returns>Byte array with raw data as it is received  - nul on error nor if no data received</returns>
        public virtual byte[] ReadRaw(int timeout, int minLength)
        {
            if (transport == null)
            {
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, "Transport object missing!");
                LogError(_statusStr);
                return null;
            }
            if (!IsConnected())
            {
                SetStatusStr(ModbusStatusCode.DEV_NOTREADY, "Not Connected!");
                LogError(_statusStr);
                return null;
            }

            byte[] rxBytes = transport.RecieveRaw(timeout, minLength);
            // On a server, a timeout means no request arrived. It is reported as NO_INDICATION
            // without counting or logging, so an idle server does not flood the log.
            if ( !_isClient && transport.Status == ModbusStatusCode.TIMEOUT)
            {
                SetStatusStr(ModbusStatusCode.NO_INDICATION, $"Nothing received in {timeout}+ ms");
                return null;
            }

            SetStatusStr(transport);
            // A null result counts as zero bytes received.
            Counter.UpdateTxRxCounter(false, rxBytes == null? 0: rxBytes.Length, _status, _statusStr);

            if (rxBytes == null || _status != ModbusStatusCode.OK)
            {
                // On a client, a timeout or bad read is logged and null is returned. Callers must
                // check for null.
                LogError($"Empty Buffer: {_status}: {_statusStr}");
            }

            return rxBytes;
        }

        /// <summary>
        /// Write Modbus ADU object on communication interface
        /// </summary>
        /// <param name="txadu">Reference to ModbusADU to be sent</param>
        /// <returns>true on success</returns>
        public virtual bool TransmitADU(ref ModbusADU txadu)
        {
            // Success means WriteRaw reported at least txadu.Length bytes. On failure the ADU
            // receives this instance's status.
            if (WriteRaw(txadu.ToByteArray()) < txadu.Length)
            {
                LogError($"Failed to transmit full ADU {txadu}");
                txadu.SetStatusStr(this);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Read raw bytes from communication interface and cast them as Modbus ADU object
        /// </summary>
        /// <param name="rxadu">Reference to ModbusADU object to be initialized</param>
        /// <param name="timeout">timeout in millisec (will wait for data till reaches frametimeout- see ModbusTiming configuration</param>
        /// <returns>On success: true and rxadu initialized with received bytes</returns>
        public virtual bool ReceiveADU(ref ModbusADU rxadu, int timeout)
        {
            // The minimum length comes from the ADU, so the transport does not return a frame
            // shorter than a valid message of this kind.
            rxadu.RawMbFrameBytes = ReadRaw(timeout, rxadu.GetMinReceiveLength());
            if (rxadu.RawMbFrameBytes != null)
            {
                // A client parses the bytes as a response, a server as a request. A parse failure
                // copies the ADU status onto this instance.
                if (_isClient)
                {
                    if (rxadu.SetResponseData(rxadu.RawMbFrameBytes) != ModbusStatusCode.OK)
                    {
                        SetStatusStr(rxadu);
                        return false;
                    }
                }
                else
                {
                    if (rxadu.SetRequestData(rxadu.RawMbFrameBytes) != ModbusStatusCode.OK)
                    {
                        SetStatusStr(rxadu);
                        // A request frame that fails its checks (CRC, length) counts as a receive error.
                        Counter.RxError++;
                        return false;
                    }
                }

                return true;
            }
            // A null read copies this instance's status, such as TIMEOUT or NO_INDICATION, onto
            // the ADU for the caller.
            rxadu.SetStatusStr(this);
            return false;
        }
        /// <summary>
        /// Returns a string representation of the communication interface status and counters
        /// </summary>
        /// <param name="remote">true, noything received fron remote</param>
        /// <returns></returns>
        public virtual string ConnectionInfoToString(bool remote) 
        {
            if (transport == null)
            {
                return "N/A";
            }

            return transport.ConnectionInfoToString(remote); 
        }


        /// <summary>
        /// Set Xport Interface configuration. If connected, the xport layer will be stopped and initialized with new interface configuration
        /// The Client/Instance will NOT re-connect!
        /// 
        /// </summary>
        /// <param name="config">Interface configuration</param>
        protected virtual void SetInterfaceConfig(ConfigInterface config)
        {

            // The new configuration is stored before any transport work, so a recreated transport
            // reads it through Interface.
            _interfaceConfig = config;
 
            if (transport != null)
            {
                // An initialized transport is always rebuilt, even when the type is unchanged. An
                // uninitialized one of the same type only takes the new configuration.
                if (transport.IsInitialized)
                {
                    LogDebug($"Transport already initialized, Object needs reinitialization!");
                    ReCreateTransport();
                }
                else if (transport.Interface.Type == _interfaceConfig.Type)
                {
                    transport.Interface = _interfaceConfig;
                }
                else
                    {
                        LogDebug($"Transport Type change! Object needs reinitialization!");
                        ReCreateTransport();
                    }
            }
            else
            {
                LogDebug($"New Transport Object needed!");
                // With no transport yet, setting the interface creates one. Initialize is still
                // needed before connecting.
                CreateNewTransportObject();
            }
        }

        /// <summary>
        /// Access Xport Interface configuration.
        /// </summary>
        /// <returns>ConfigInterface or null</returns>
        protected virtual ConfigInterface GetInterfaceConfig()
        {
            
                return _interfaceConfig;
        }

        /// <summary>
        /// Interface(TCP,RTU, ASCII) object original type changed, Realocated a new one
        /// </summary>
        /// <returns>ModbusStatusCode.OK on success</returns>
        protected ModbusStatusCode CreateNewTransportObject()
        {
            LogTrace($"Create New Transport object {Interface}, IsClient {_isClient}");

            // Client or server and the link type both come from the current configuration.
            // Changing either later requires a new transport object; a transport already made
            // is disposed first, so its port or socket is released.
            transport?.Dispose();
            transport = DalvaRia.GetNewTransport(Interface, _isClient, GetLogger());
            // The logging flag is copied into the new transport so the setting survives a
            // recreate.
            transport.LogTxRx = LogTxRx;

            return ModbusStatusCode.OK;          
        }


        /// <summary>
        /// Helper to wrap OnConnect event
        /// </summary>
        /// <param name="connect">True on connect, False on disconnect</param>
        /// <param name="eventArgs">ModbusConnectEventArgs arguments to be passed to client</param>
        protected void triggerConnectEvent(bool connect, ModbusConnectEventArgs eventArgs)
        {
            // The Connected flag is written into the shared args right before invoking, so the
            // args object must not be reused across concurrent triggers.
            eventArgs.Connected = connect;
            LogTrace($"triggerConnectEvent({connect}, {eventArgs})");
            // Handlers run synchronously on the calling thread, except for Disconnect, which
            // queues the call on the thread pool.
            OnContextConnectCallback?.Invoke(this, eventArgs);
        }
    }
}
