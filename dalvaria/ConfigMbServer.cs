using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using lannevex_core_lib;

namespace dalvaria
{
    /// <summary>
    /// Modbus Server Config Object
    /// </summary>
    public class ConfigMbServer : lannevex_core_lib.ConfigStorableObject
    {
        /// <summary>
        /// Interface used by this Server
        /// </summary>
        public ConfigInterface Interface { get; set; }

        /// <summary>
        /// Device(s) configured for this server
        /// </summary>
        public IDictionary<int, ConfigMbDevice> Devices { get; set; }


        /// <summary>
        /// Defaults to EX_NONE.
        /// </summary>
        public ModbusException ExceptionOnIllegalModbusID { get; set; }
        public ConfigMbServer(string name = "MBServerX")
            : base(name)
        {
            this.Context = "mb_server";

            // initialize this one
            this.Interface = new ConfigInterface(ModbusInterfaceType.TCP, "ConfigIntf");

            this.ExceptionOnIllegalModbusID = ModbusException.EX_NONE;
            // Keyed by DeviceID, so at most one device per ID.
            this.Devices = new Dictionary<int, ConfigMbDevice>();

            // The default device gets ID 1, so adding another device with ID 1 returns false.
            this.AddDevice(new ConfigMbDevice("Device"));
        }

        /// <summary>
        /// Check if the given device exist
        /// </summary>
        /// <param name="id">device id (not index)</param>
        /// <returns>true if this id exist</returns>
        public bool DeviceExists(int id)
        {
            return this.Devices.ContainsKey(id);
        }

        /// <summary>
        /// Index is a position in Devices, not a device ID; valid range is 0 to Count-1.
        /// </summary>
        public bool DeviceExistsByIndex(int index)
        {
            if(index < 0 || this.Devices.Count <= index){ return false; }
            return true;
        }

        /// <summary>
        /// Add a Device to the Server List
        /// </summary>
        /// <param name="device">Device info to add</param>
        /// <returns>True if successful</returns>
        public bool AddDevice(ConfigMbDevice device)
        {
            // A duplicate DeviceID is not added.
            if (this.DeviceExists(device.DeviceID)) { return false; }
            this.Devices.Add(device.DeviceID, device);
            return true;
        }

        /// <summary>
        /// Set an existing Device (with the given id) to the given value 
        /// </summary>
        /// <param name="device">Device Value</param>
        /// <returns>True if set success, False if not</returns>
        public bool SetDevice(ConfigMbDevice device)
        {
            // if it did not exist, return false 
            if (this.DeviceExists(device.DeviceID) == false) { return false; }

            // Replaces the stored object under the same key; the key is taken from the new device.
            this.Devices[device.DeviceID] = device;
            return true;
        }

        /// <summary>
        /// Remove a Device from within the Server 
        /// </summary>
        /// <param name="device">Device to remove</param>
        /// <returns>True on success, False if fail</returns>
        public bool RemoveDevice(ConfigMbDevice device)
        {
            // if it did not exist, return false
            if (this.DeviceExists(device.DeviceID) == false) { return false; }
            // Only the ID is used, so any device with a matching ID removes the stored one even if
            // it is a different object.
            return this.Devices.Remove(device.DeviceID);
        }

        public ConfigMbDevice GetDevice(int id)
        {
            if (this.DeviceExists(id))
            {
                return this.Devices[id];
            }
            return null;
        }
        public ConfigMbDevice GetDeviceByIndex(int index)
        {
            if (this.DeviceExistsByIndex(index) == false) { return null; }
            
            // ElementAt walks the dictionary in its enumeration order, which is not sorted by ID
            // and may change after removals.
            KeyValuePair<int, ConfigMbDevice> kv = this.Devices.ElementAt(index);
            if (kv.Value == null){ return null; }
            else { return kv.Value;}
        }

        public override string ToString()
        {
            return $"Mb Server {Name}; Devices {Devices.Count}";
        }

        public override string GetAsJsonString(bool withnull = false)
        {
            return JsonSerializer.Serialize<ConfigMbServer>(this, GetAsJsonStringOptions(withnull));
        }
    }
}
