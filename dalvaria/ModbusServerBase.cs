using System;
using System.Collections.Generic;
using lannevex_core_lib;

namespace dalvaria
{
    public interface IModbusServer
    {
        bool DeviceExist(int deviceID);
        bool ReAssingDeviceID(byte oldID, byte newID);
    }

    /// <summary>
    /// Modbus Server Base Implementation, pass a Modbus Transport Layer Object and optionally a Device to create a server
    /// </summary>
    public class ModbusServerBase : ModbusCoreBase, IModbusServer
    {
        #region Variables and Properites

        /// <summary>
        /// Event Delegate to trigger Run State Change Callbacks
        /// </summary>
        /// <param name="sender">Reference of Sender</param>
        /// <param name="args">Event Arguments for Run State Change</param>
        public delegate void OnRunStateChangeHandler(object sender, ModbusRunStateChangeArgs args);

        /// <summary>
        /// Access to the Callback Object to hook and trigger on Run State Change
        /// </summary>
        public event OnRunStateChangeHandler OnRunStateChangeCallback;

        /// <summary>
        /// Protected access to Server Runstate Property
        /// </summary>
        public ExecState RunState { get => runState; set => SetRunState(value); }

        /// <summary>
        /// Access to the Server Configuration
        /// </summary>
        public ConfigMbServer Config { get => serverConf; }

        /// <summary>
        /// Access to all Devices, connected to this Server
        /// </summary>
        public Dictionary<int, LannevexMbDevice> Devices { get => mbDevices; }

        /// <summary>
        /// Holding a List all connected Modbus Devices
        /// </summary>
        protected Dictionary<int, LannevexMbDevice> mbDevices = new Dictionary<int, LannevexMbDevice>();
        
        /// <summary>
        /// Backing variable for Run State Property
        /// </summary>
        protected ExecState runState;

        /// <summary>
        /// Backing variable for Server Configuration
        /// </summary>
        protected ConfigMbServer serverConf;
        #endregion

        public ModbusServerBase(Logger log, string logName = "MbServer")
            : base(false, log, logName)
        {
            // With no configuration given, a default one is created so that Config and Initialize
            // always have an object to work with.
            serverConf = new ConfigMbServer("MBServerX");
        }

        /// <summary>
        /// Contructor for Modbus Server Objects, so Derived Classes can take more or different Transport Layer implementations 
        /// </summary>
        /// <param name="config">Modbus Configuration</param>
        /// <param name="log">Log System</param>
        /// <param name="logName">Log Tag</param>
        public ModbusServerBase(ConfigMbServer config, Logger log, string logName = "MbServer")
            : base(false, log, logName)
        {
            serverConf = config;
        }

        /// <summary>
        /// Modbus Server initialization
        /// </summary>
        public override void Initialize()
        {
            LogDebug("Initialize Modbus Server!");
            // Status is cleared first so that only a failure from CreateNewTransportObject is
            // checked below.
            ClearStatus();
            CreateNewTransportObject();
            // Devices are only created after the transport exists. If it fails, the server stays
            // uninitialized.
            if (_status != ModbusStatusCode.OK)
                throw new Exception($"Failed to initialze Transport object! Code {_status}: {_statusStr}");


            // Create and Add all configured Devices 
            foreach (var i in this.Config.Devices)
            {
                LogDebug($"Create new Device [{i.Value}] !");
                // Each device from the configuration gets a log name built from its own ID.
                LannevexMbDevice tmp = new LannevexMbDevice(this, i.Value, GetLogger(), $"MbDevice{i.Value.DeviceID}");

                // false: these devices already come from Config.Devices, so adding them to the
                // configuration again would duplicate them.
                if (!AddDevice(tmp, false))
                {
                    LogError($"Failed to add device {tmp}");
                }
            }

            _initialized = true;
        }

        /// <summary>
        /// Modbus Server Cleanup
        /// </summary>
        public override void Dispose()
        {
            // Repeated Dispose calls do nothing.
            if (_disposed)
            {
                return;
            }

            try
            {
                // Remove and dispose all devices
                foreach (var i in this.mbDevices.ToList())
                {
                    // false leaves the configuration untouched, so a server rebuilt from it still
                    // knows its devices.
                    RemoveDevice(i.Value, false);
                    i.Value.Dispose();
                }
            }
            catch (Exception exc)
            {
                LogException($"Dispose ", exc, false);
            }
            
            // The base cleanup runs even when removing the devices throws, because that exception
            // is caught and logged above.
            base.Dispose();
        }
        /// <summary>
        /// Create and Add a new Modbus Device assigning a free Device ID on this Server instance
        /// </summary>
        /// <returns>Reference to new created Modbus Device</returns>
        public LannevexMbDevice AddDevice(byte deviceID = 0)
        {
            // Devices cannot be added before Initialize, because _initialized is only set there.
            if(!_initialized)
            {
                LogError("Server not initialized! Ininitialize first before adding new Devices!");
                return null;
            }

            ConfigMbDevice confDev = new ConfigMbDevice("DeviceX");
            if(deviceID == 0)
            {
                foreach (var i in this.Devices)
                {
                    // Auto-assignment picks one above the highest ID already in use. Free IDs
                    // below that maximum are not reused.
                    confDev.DeviceID = (byte)Math.Max(confDev.DeviceID, i.Value.DeviceID);
                    LogDebug($"Found Device ID {i.Value.DeviceID} on Server!");
                }
                confDev.DeviceID++;
            }
            else
            {
                confDev.DeviceID = deviceID;
            }

            // Modbus allows unit addresses 1 to 247. Anything above that is rejected here and no
            // device is created.
            if(confDev.DeviceID > 247)
            {
                LogDebug($"New Modbus ID {confDev.DeviceID} out of supporteed range 1 to 247");
                return null;
            }

            LannevexMbDevice dev = new LannevexMbDevice(this, confDev, GetLogger(), "MbDevice");

            // true: devices added at run time are also written into the server configuration.
            if (!AddDevice(dev, true))
            {
                return null;
            }

            return dev;
        }

        /// <summary>
        /// Check if a Device with this ID is already part of the server's device list
        /// </summary>
        /// <param name="deviceID">Device ID to check for</param>
        /// <returns>True if exists</returns>
        public bool DeviceExist(int deviceID)
        {
            return mbDevices.ContainsKey(deviceID);
        }

        /// <summary>
        /// Return a Modbus Device Refernce by its Device ID
        /// </summary>
        /// <param name="deviceID">Device ID of the requested Device</param>
        /// <returns>Device Ref on success</returns>
        public LannevexMbDevice GetDevice(int deviceID)
        {
            return mbDevices[deviceID];
        }

        /// <summary>
        /// Adds an existing device under its own ID. Duplicate IDs are rejected, and the device is
        /// attached to this server.
        /// </summary>
        public bool AddDevice(LannevexMbDevice device, bool addToConfig)
        {
            if (DeviceExist(device.DeviceID))
            {
                LogError($"Device ID {device.DeviceID} already exists on this Server");
                return false;
            }

            // The parent is set before the device is stored, so a device in the dictionary always
            // points back to this server.
            device.ParentServer = this;
            mbDevices.Add(device.DeviceID, device);
            if (addToConfig)
            {
                this.Config.AddDevice(device.Config);
            }

            return true;
        }

        /// <summary>
        /// Remove a Device from this Server instance, identified by its Device ID
        /// </summary>
        /// <param name="deviceID">Device ID to identify the Device Config for removal</param>
        /// <returns>Removed Modbus Device, null if device ID does not exist on this instance</returns>
        public LannevexMbDevice RemoveDevice(byte deviceID)
        {
            if (!DeviceExist(deviceID))
            {
                return null;
            }

            LannevexMbDevice device = GetDevice(deviceID);
            // true also removes the device from the configuration, and the device is disposed.
            if(!RemoveDevice(device, true))
            {
                return null;
            }

            return device;
        }

        /// <summary>
        /// Detaches the device, disposes it and removes it from the dictionary. The result says
        /// whether the ID was in the dictionary.
        /// </summary>
        public bool RemoveDevice(LannevexMbDevice device, bool removeFromConfig)
        {
            if (removeFromConfig)
            {
                this.Config.RemoveDevice(device.Config);
            }
            device.ParentServer = null;
            device.Dispose();

            return this.Devices.Remove(device.DeviceID);
        }
        /// <summary>
        /// Moves a device to a new ID by removing it and adding it again with the new ID set in its
        /// configuration.
        /// </summary>
        public bool ReAssingDeviceID(byte oldID, byte newID)
        {
            if (!DeviceExist(oldID))
            {
                LogError($"Device ID {oldID} does not exist on this server");
                return false;
            }

            // Both IDs are checked before anything is removed, so a clash on the new ID leaves the
            // device where it was.
            if (DeviceExist(newID)) 
            {
                LogError($"New Device ID {newID} already in use on this server");
                return false;
            }

            // The device only moves, so it is taken out under its old ID without RemoveDevice,
            // which would dispose it (and stop its simulations) before it is added again.
            LannevexMbDevice dev = GetDevice(oldID);
            this.Config.RemoveDevice(dev.Config);
            if(!this.Devices.Remove(oldID)) 
            {
                LogError($"Failed to reassing device ID {oldID}");
                return false;
            }
            // The dictionary key comes from device.DeviceID, so the new ID has to be set before
            // the device is added again.
            dev.Config.DeviceID = newID;
            AddDevice(dev, true);

            return true;
        }
        public bool TransmitResponse(LannevexModbusFrame resFrame)
        {
            // The ADU is copied into a local variable because TransmitADU takes it by ref.
            ModbusADU adu = resFrame.ADU;
            bool success = TransmitADU(ref adu);

            // Invalidate TxRx Stamp on IModbusFrames, to trigger timestamp update on use! 
            resFrame.SetTxRxTimestamp(null);

            return success;
        }

        public LannevexModbusFrame ReceiveRequest(int timeout)
        {
            // Starts with an undefined function code; the received ADU fills in the real request.
            LannevexModbusFrame req = new LannevexModbusFrame(MbType, ModbusFunctionCode.FN_UNDEFINED, true, GetLogger());

            // No need to support response ADU from the Response Frame, because the class separates Response and Request Frames
            ModbusADU adu = req.ADU;
            // The result of ReceiveADU is not checked here, so callers have to look at the frame
            // contents themselves.
            ReceiveADU(ref adu, timeout);

            // Invalidate TxRx Stamp on IModbusFrames, to trigger timestamp update on use! 
            req.SetTxRxTimestamp(null);

            return req;
        }

        /// <summary>
        /// Setting the Runstate of the Server and if changed, trigger callback and all devices Runstate
        /// </summary>
        /// <param name="state">New Server Run State</param>
        protected virtual void SetRunState(ExecState state)
        {
            // The old state is read before assignment, so listeners receive both the previous and
            // the new value.
            ExecState oldState = RunState;
            runState = state;

            // The event fires on every assignment, including when the new state equals the old
            // one.
            TriggerRunStateChangeEvent(state, oldState);

            // Always trigger all devices for Runstate, even if Server Runstate hasn't changed
            SetDevicesRunState(state);
        }

        protected virtual void SetDevicesRunState(ExecState state)
        {
            foreach (var i in mbDevices)
            {
                i.Value.RunState = state;
            }
        }
        
        /// <summary>
        /// The server listens on the interface of its configuration.
        /// </summary>
        protected override ConfigInterface GetInterfaceConfig()
        {
            return this.Config.Interface;
        }

        protected override void SetInterfaceConfig(ConfigInterface config)
        {
            // The interface settings are stored in the server configuration before the base class
            // applies them.
            this.Config.Interface = config;
            base.SetInterfaceConfig(config);
        }

        /// <summary>
        /// Trigger Callback on Run State Change
        /// </summary>
        /// <param name="newState">New Run State</param>
        /// <param name="oldState">Previous Run State</param>
        protected virtual void TriggerRunStateChangeEvent(ExecState newState, ExecState oldState)
        {
            ModbusRunStateChangeArgs args = new ModbusRunStateChangeArgs(newState, oldState);
            // The handler is copied to a local before the null check, so an unsubscribe during the
            // call cannot null it between the check and the invoke.
            ModbusServerBase.OnRunStateChangeHandler eventHandler = this.OnRunStateChangeCallback;
            if (eventHandler != null)
            {
                eventHandler(this, args);
            }
        }
    }
}
