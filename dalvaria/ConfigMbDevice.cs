/*
 * Describes one Modbus server device: its numeric ID, a response delay and a table of four
 * register databases for holding, input, coil and discrete registers. The constructor creates all
 * four, each starting at 0 with size 10. The typed Reg properties read and replace entries of that
 * table and are kept out of JSON, so only the table itself is serialized. The device ID is set
 * through a method that stores any value.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Collections.Generic;
using lannevex_core_lib;

namespace dalvaria
{
    /// <summary>
    /// Server info
    /// </summary>
    public class ConfigMbDevice : lannevex_core_lib.ConfigStorableObject
    {
        /// <summary>
        /// Device ID for this device
        /// </summary>
        private int deviceID;

        /// <summary>
        /// Keyed by register type. The Reg getters index it directly, so if a key is removed, that
        /// getter throws KeyNotFoundException.
        /// </summary>
        public Dictionary<ModbusRegisterType, ConfigRegisterDB> ConfigReg { get; set; } 

        public int DeviceID
        {
            get{return deviceID;}
            // Goes through SetDeviceID, which stores negative values too.
            set{this.SetDeviceID(value);}
        }

        /// <summary>
        /// Response delay.  How long to wait before giving response
        /// </summary>
        public int ResponseDelay { get; set; }

        [JsonIgnore]
        public ConfigRegisterDB RegHolding
        {
            get {return this.ConfigReg[ModbusRegisterType.HOLDING];}
            set {this.SetRegConfig(ModbusRegisterType.HOLDING, value);}
        }

        [JsonIgnore]
        public ConfigRegisterDB RegInput
        {
            get {return this.ConfigReg[ModbusRegisterType.INPUT];}
            set  {this.SetRegConfig(ModbusRegisterType.INPUT, value);}
        }

        [JsonIgnore]
        public ConfigRegisterDB RegCoil
        {
            get {return this.ConfigReg[ModbusRegisterType.COIL];}
            set {this.SetRegConfig(ModbusRegisterType.COIL, value);}
        }

        [JsonIgnore]
        public ConfigRegisterDB RegDiscrete
        {
            get {return this.ConfigReg[ModbusRegisterType.DISCRETE];}
            set {this.SetRegConfig(ModbusRegisterType.DISCRETE, value);}
        }

        public ConfigMbDevice(string name = "DeviceX")
            : base(name)
        {
            this.DeviceID = 1;
            this.ResponseDelay = 0;

            this.ConfigReg = new Dictionary<ModbusRegisterType, ConfigRegisterDB>();

            // Each database starts at number 0 with size 10, so its EndNumber is 10.
            this.ConfigReg[ModbusRegisterType.HOLDING] = new ConfigRegisterDB(ModbusRegisterType.HOLDING, 0, 10, "HRegDB");
            this.ConfigReg[ModbusRegisterType.INPUT] = new ConfigRegisterDB(ModbusRegisterType.INPUT, 0, 10, "IRegDB");
            this.ConfigReg[ModbusRegisterType.COIL]= new ConfigRegisterDB(ModbusRegisterType.COIL, 0, 10, "CRegDB");
            this.ConfigReg[ModbusRegisterType.DISCRETE] = new ConfigRegisterDB(ModbusRegisterType.DISCRETE, 0, 10, "DRegDB");
        }

        public override string GetFullName(bool space = true)
        {
            // E.g. Name "Device 2" with ID 5 gives "Device 2 ID[5]", or "Device_2_ID[5]" when
            // space is false.
            string fullName = $"{Name} ID[{this.DeviceID}]";

            if (space == true) { return fullName; }
            else {
                // default is to replace " " (space) with "_" (underscore)
                return fullName.Replace(" ", "_");
            }
        }

        protected int SetDeviceID(int devId)
        {
            // just set anything, no checking. it is OK even if it is 0
            this.deviceID = devId;
            return this.deviceID;
        }

        protected void SetRegConfig(ModbusRegisterType type, ConfigRegisterDB confReg)
        {
            // Only an existing key is replaced, so a Reg setter for a type missing from the table
            // is silently dropped.
            if (this.ConfigReg.ContainsKey(type) == false) { return; }
            this.ConfigReg[type] = confReg;
        }

        public override string GetAsJsonString(bool withnull = false)
        {
            return JsonSerializer.Serialize<ConfigMbDevice>(this, GetAsJsonStringOptions(withnull));
        }
    }

}
