/*
 * Describes one Modbus request: target interface, device, function code, register range, timing
 * and retry counts, register values and transaction identifiers. MbType is derived from the
 * target's interface type, not stored, so the framing follows the target. The transport and
 * counters are runtime-only and kept out of JSON. DeepCopy duplicates the target and register
 * values but gives the copy no transport and a new counters object.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace dalvaria
{
    /// <summary>
    /// Represents an Single Modbus Command config
    /// </summary>
    public class ConfigMbCommand : lannevex_core_lib.ConfigBaseObject
    {
        /// <summary>
        /// Gets or Sets wether this object is enabled / participate or not
        /// </summary>
        public bool Enable { get; set; }
        public ConfigInterface Target { get; set; }
        public byte DeviceID { get; set; }
        public ushort Timeout { get; set; }
        public ushort Retry { get; set; }
        public ushort Interval { get; set; }
        public ushort Iteration { get; set; }
        public ModbusFunctionCode FunctionCode { get; set; }
        public ushort RegisterAddress { get; set; }
        public ushort Quantity { get; set; }

        public ConfigMbRegValueSet RegValueSet { get; set; }

        public ModbusRegisterSwapType DefaultSwap { get; set; }
        public RegisterUnitType DefaultUnit { get; set; }

        public ushort TransactionID { get; set; }
        public ushort ProtocolID { get; set; }
        public bool AutoTransactionID { get; set; }

        private ITransport _transport;

        [JsonIgnore]
        public ITransport Transport { get { return _transport; } set { _transport = value; } }

        [JsonIgnore]
        public TransportCounters Counters { get; set; }

        [JsonIgnore]
        public ModbusType MbType
        {
            get
            {
                // COM maps to RTU and every other type, UDP included, to TCP; a null Target throws
                // here.
                if (this.Target.Type == ModbusInterfaceType.COM)
                {
                    return ModbusType.RTU;
                }
                else //TCP or UDP
                {
                    return ModbusType.TCP;
                }
            }
        }

        /// <summary>
        /// A call with no arguments binds here, not to the all-optional constructor below. The
        /// defaults match that constructor called with a TCP type.
        /// </summary>
        public ConfigMbCommand()
            : base("Command X")
        {
            this.Name = "Command X";
            this.Enable = true;
            this.Target = new ConfigInterface(DalvaRia.MapModbusTypeToInterfaceType(ModbusType.TCP), "ConfigIntf");

            this.FunctionCode = ModbusFunctionCode.FN_READ_HOLDING_REGISTER;
            this.RegValueSet = new ConfigMbRegValueSet();

            this.DefaultSwap = ModbusRegisterSwapType.NONE;
            this.DefaultUnit = RegisterUnitType.UINT16;

            this.DeviceID = 1;
            // Timeout, Retry, Interval, Iteration, address and quantity are ushort, so none of
            // them can hold a value above 65535.
            this.Timeout = 1000;
            this.Retry = 1;
            this.Interval = 1000;
            this.Iteration = 1;
            this.RegisterAddress = 0;
            this.Quantity = 1;
            this.AutoTransactionID = true;

            this.Counters = new TransportCounters();

        }

        /// <summary>
        /// Since every parameter is optional, this constructor runs only when at least one argument
        /// is passed.
        /// </summary>
        public ConfigMbCommand(string name = "Command X", ModbusType modbusType = ModbusType.TCP)
             : base(name)
        {

            this.Enable = true;
            this.Target = new ConfigInterface(DalvaRia.MapModbusTypeToInterfaceType(modbusType), "ConfigIntf");

            this.FunctionCode = ModbusFunctionCode.FN_READ_HOLDING_REGISTER;
            this.RegValueSet = new ConfigMbRegValueSet();

            this.DefaultSwap = ModbusRegisterSwapType.NONE;
            this.DefaultUnit = RegisterUnitType.UINT16;

            this.DeviceID = 1;
            this.Timeout = 1000;
            this.Retry = 1;
            this.Interval = 1000;
            this.Iteration = 1;
            this.RegisterAddress = 0;
            this.Quantity = 1;
            this.AutoTransactionID = true;

            this.Counters = new TransportCounters();
        }

        public bool SetValue(ConfigMbRegValue value)
        {
            return this.RegValueSet.SetValue(value);
        }

        public ConfigMbRegValue GetValue(ushort start_addr)
        {
            return this.RegValueSet.GetValue(start_addr, true);
        }

        /// <summary>
        /// Compares name, target, device, timeout, retry, interval, register range, transaction
        /// settings and protocol id. Function code, Enable, Iteration, register values and the
        /// default swap and unit are not compared.
        /// </summary>
        public bool IsSameConfig(ConfigMbCommand other)
        {
            if (other == null)
            {
                return false;
            }

            if (this.Name != other.Name)
            {
                return false;
            }

            if (this.Target.IsSameConfig(other.Target) == false)
            {
                return false;
            }

            if (this.DeviceID != other.DeviceID)
            {
                return false;
            }

            if (this.Timeout != other.Timeout)
            {
                return false;
            }

            if (this.Retry != other.Retry)
            {
                return false;
            }

            if (this.Interval != other.Interval)
            {
                return false;
            }

            if (this.RegisterAddress != other.RegisterAddress)
            {
                return false;
            }

            if (this.Quantity != other.Quantity)
            {
                return false;
            }

            if (this.AutoTransactionID != other.AutoTransactionID)
            {
                return false;
            }

            if (this.AutoTransactionID == false)
            {
                // only check transaction id if auto transaction id if OFF
                if (this.TransactionID != other.TransactionID)
                {
                    return false;
                }
            }

            if (this.ProtocolID != other.ProtocolID)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Conduct a shalow copy of this instance
        /// </summary>
        /// <returns>copy of this instance</returns>
        public ConfigMbCommand ShallowCopy()
        {
            return ((ConfigMbCommand)this.MemberwiseClone());
        }

        /// <summary>
        /// Conduct a deep copy of this instance
        /// </summary>
        /// <returns>copy of this instance</returns>
        public ConfigMbCommand DeepCopy()
        {
            // MemberwiseClone shares Target, RegValueSet, Transport and Counters with the source,
            // so each is replaced below to keep the copy independent.
            ConfigMbCommand cf = (ConfigMbCommand)this.MemberwiseClone();
            cf.Target = this.Target.DeepCopy();
            cf.RegValueSet = this.RegValueSet.DeepCopy();

            cf.Transport = null;
            cf.Counters = new TransportCounters();

            return cf;
        }

        public override string ToString()
        {
            // With the defaults this gives "Command X: T0: D1 FN_READ_HOLDING_REGISTER 0 1".
            return ($"{Name}: T{TransactionID}: D{DeviceID} {FunctionCode} {RegisterAddress} {Quantity}");
        }

    }
}
