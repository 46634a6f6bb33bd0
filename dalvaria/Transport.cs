/*
 * Base transport for Modbus traffic, holding the interface configuration, the client or server
 * role and connection flags. Its default methods only toggle flags: Open and Close set the
 * connected flag, StartAccept and StopAccept set the listening flag, and Accept succeeds as soon
 * as listening has started. Raw receive and transmit do nothing. Derived transports replace these
 * with real I/O. The configuration and role can be changed only before Init and while closed.
 */
using System;
using lannevex_core_lib;

namespace dalvaria
{
    public interface ITransport { }

    public abstract class Transport : LannevexMbBase, ITransport
    {
        protected bool _isclient = true;
        protected bool _isconnected = false;
        protected bool _islinstening = false;
        protected bool _receiving = false;
        protected bool _transmitting = false;

        protected ConfigInterface   intfConfig;
        protected ModbusInterfaceType    intfType;

        public bool LogTxRx;

        public Transport ( ConfigInterface config, bool isclient, Logger log, string logName="Transport") : base(log, logName)
        {
            _isclient = true;
            LogTxRx = true;
            _isclient = isclient;
            intfConfig = config;
            intfType = intfConfig.Type;

            string modestr = _isclient ? "Client" : "Server";
            LogTrace( "Create Transport Object as " + modestr +": [" +  Interface + "]");
        }

        /// <summary>
        /// Closes the transport and clears the initialized flag before base disposal. Exceptions
        /// from Close are ignored so that disposal always reaches the base class.
        /// </summary>
        public override void Dispose()
        {
            if (_disposed)
                return;

            try
            {
                Close();
                _initialized = false;
            }
            catch (Exception)
            {
            }

            base.Dispose();
        }

        public override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// After this call SetClientMode and SetInterfaceConfig throw until the transport is
        /// disposed.
        /// </summary>
        public virtual ModbusStatusCode Init ()
        {
            _initialized = true;
            return ModbusStatusCode.OK;
        }

        public virtual ModbusStatusCode Open()
        {
            _isconnected = true;
            return ModbusStatusCode.OK;
        }

        public virtual ModbusStatusCode Close()
        {
            _isconnected = false;
            return ModbusStatusCode.OK;
        }

        public virtual ModbusStatusCode StartAccept()
        {
            LogInfo("Start Accepting connections!");
            _islinstening = true;
            return ModbusStatusCode.OK;
        }

        public virtual ModbusStatusCode Accept()
        {
            if (Pending())
            {
                LogInfo("Accept connection!");
                return ModbusStatusCode.OK;
            }

            return ModbusStatusCode.NO_INDICATION;
        }

        /// <summary>
        /// Throws if StartAccept was not called. Once listening, the base version always reports a
        /// pending connection.
        /// </summary>
        public virtual bool Pending()
        {
            if (_islinstening == false)
            {
                throw new InvalidOperationException("Listener not started");
            }

            return true;
        }

        public virtual ModbusStatusCode StopAccept()
        {
            _islinstening = false;
            return ModbusStatusCode.OK;
        }


        public virtual int FlushRx()
        {
            return 0;
        }

        public virtual bool IsOpen()
        {
            return _isconnected;
        }

        public string GetUID()
        {
            return intfConfig.GetUID();
        }

        public virtual byte[] RecieveRaw(int timeout, int minLength)
        {
            return null;
        }

        public virtual int TransmitRaw( byte[] data)
        {
            return 0;
        }

        /// <summary>
        /// Refused with DEV_BUSY and an InvalidOperationException once initialized or open, because
        /// the role must not change under a live connection.
        /// </summary>
        public virtual void SetClientMode( bool clientMode)
        {
            if (_initialized || IsOpen())
            {
                SetStatusStr(ModbusStatusCode.DEV_BUSY, "Setting Clien/Server Operation mode in current state not allowed!");
                throw new InvalidOperationException(this._statusStr);
            }
                _isclient = clientMode;
        }

        /// <summary>
        /// Follows the same rule as SetClientMode. The Interface setter goes through this method,
        /// so it can throw too.
        /// </summary>
        public virtual void SetInterfaceConfig ( ConfigInterface config)
        {
            if (_initialized || IsOpen())
            {
                SetStatusStr(ModbusStatusCode.DEV_BUSY, "Setting Interface configuration in current state not allowed!");
                throw new InvalidOperationException(this._statusStr);
            }
            intfConfig = config;
            intfType = intfConfig.Type;
        }

        public ConfigInterface Interface
        {
            get { return intfConfig; }
            set { SetInterfaceConfig(value); }
        }

        public bool IsClient
        {
            get { return _isclient; }
        }

        /// <summary>
        /// With remote true, returns the peer description only while open and "NotConnected"
        /// otherwise. With remote false, it returns the interface configuration's text.
        /// </summary>
        public virtual string ConnectionInfoToString( bool remote)
        {
            if (remote)
            {
                if (IsOpen())
                {
                    return ConnectionRemoteInfo();
                }
                else
                {
                    return "NotConnected";
                }
            }

            return Interface.ToString();
        }

        public override string ToString()
        {
            string modestr = _isclient ? "Client" : "Server";

            return this.GetType() +" - " + modestr + " Interface: " + Interface;
        }

        protected virtual string ConnectionRemoteInfo()
        {
            return "Undefined";
        }
    }

}
