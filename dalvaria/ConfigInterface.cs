/*
 * Holds the settings for one Modbus link and keeps both a TCP and a serial sub-configuration
 * alive, so changing Type discards neither. Type picks which sub-configuration GetUID,
 * InterFrameTimeout and ToString read, while IsSameConfig compares both whatever Type is.
 * ShallowCopy shares the two sub-configurations with the source, and DeepCopy gives the copy its
 * own.
 */
using System;
using System.Text.Json.Serialization;
using lannevex_core_lib;

namespace dalvaria
{
    public enum ModbusInterfaceType
    {
        TCP, UDP, COM
    }

    public class ConfigInterface : lannevex_core_lib.ConfigBaseObject
    {
        public ModbusInterfaceType Type {get; set;}
        public ConfigInterfaceTcp Tcp { get; set; }
        public ConfigInterfaceCom Com { get; set; }

        /// <summary>
        /// Reply timeout is how long a client will wait for reply, in ms.
        /// </summary>
        public int IndicationTimeout { get; set; }
        /// <summary>
        /// Unlike IndicationTimeout, this value takes part in GetUID and IsSameConfig, so two
        /// configs that differ only here get different identifiers.
        /// </summary>
        public int ResponseTimeout { get; set; }

        /// <summary>
        /// Inter-character timeout.
        /// </summary>
        public int ByteTimeout { get; set; }

        /// <summary>
        /// Derived from the active sub-configuration, so it is kept out of JSON; a null Com or Tcp
        /// at this point throws.
        /// </summary>
        [JsonIgnore]
        public int InterFrameTimeout
        {
            get
            {
                // Any Type other than COM reads the TCP settings, UDP included.
                if (Type == ModbusInterfaceType.COM )
                {
                    return Com.InterFrameTimeout;
                }
                else
                {
                    return Tcp.InterFrameTimeout;
                }
            }
        }

        System.DateTime connectStatusModifiedTime = DateTime.Now;

        System.DateTime lastTxMsgTime = DateTime.Now;
        System.DateTime lastRxMsgTime = DateTime.Now;
        
        public ConfigInterface(ModbusInterfaceType type = ModbusInterfaceType.TCP, string name = "ConfigIntf")
            : base(name)
        {
            Type = type;
            Tcp = new ConfigInterfaceTcp("ConfigTcp");
            Com = new ConfigInterfaceCom("ConfigCom");

            ResponseTimeout = 1000;
            IndicationTimeout = 1000;
            ByteTimeout = 0;
        }

        public override string GetUID()
        {
            string sid;
            // The identifier is T, the response timeout, then the active sub-configuration's UID;
            // e.g. a COM config with ResponseTimeout 1000 yields "T1000COMCOM1B9600...". The
            // inactive sub-configuration is left out, so editing it does not change the UID.
            switch (Type){
                case ModbusInterfaceType.COM:
                    sid = $"T{ResponseTimeout}{Com.GetUID()}";
                    break;
                case ModbusInterfaceType.TCP:
                    sid = $"T{ResponseTimeout}{Tcp.GetUID()}";
                    break;
                // UDP lands here and throws, so a UDP interface can't be keyed by UID, as
                // ConfigMbClient.AddTarget does.
                default: // do not support UDP yet ! 
                    throw new Exception($"Invalid parameter setting for Type {Type}");
            }
            return sid;    
        }

        public bool IsSameConfig(ConfigInterface other)
        {
            if (other == null)
            {
                return false;
            }

            if (Type != other.Type)
            {
                return false;
            }

            // Both sub-configurations are compared even though only one is active, so two COM
            // configs that differ only in their unused TCP settings count as different.
            if (!Tcp.IsSameConfig(other.Tcp))
            {
                return false;
            }

            if (!Com.IsSameConfig(other.Com))
            {
                return false;
            }

            if (ResponseTimeout != other.ResponseTimeout)
            {
                return false;
            }

            if (ByteTimeout != other.ByteTimeout)
            {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            string str;
            switch (this.Type)
            {
                case ModbusInterfaceType.COM:
                    str = "COM ";
                    break;
                case ModbusInterfaceType.TCP:
                    str = "TCP ";
                    break;
                case ModbusInterfaceType.UDP:
                    str = "UDP ";
                    break;
                default:
                    str = "Undefined ";
                    break;
            }

            // UDP is printed with the TCP settings.
            if (Type == ModbusInterfaceType.TCP || Type == ModbusInterfaceType.UDP)
            {
                str = $"{str} [ {Tcp} ]";
            }
            else if (Type == ModbusInterfaceType.COM)
            {
                str = $"{str} [ {Com} ]";
            }
            else
            {
                // Reached only for a value outside the three named enum members, such as a cast
                // integer.
                str += "[( Unknown )]";
            }

            return str;
        }

        /// <summary>
        /// Conduct a shalow copy of this instance
        /// </summary>
        /// <returns>copy of this instance</returns>
        public ConfigInterface ShallowCopy()
        {
            // The copy shares the Tcp and Com objects with this instance, so edits to them through
            // either one show in both.
            return ((ConfigInterface)this.MemberwiseClone());
        }

        /// <summary>
        /// Conduct a deep copy of this instance
        /// </summary>
        /// <returns>copy of this instance</returns>
        public ConfigInterface DeepCopy()
        {
            // MemberwiseClone copies the values and timestamps; the two sub-configurations are
            // then replaced by independent copies.
            ConfigInterface cf = (ConfigInterface)this.MemberwiseClone();
            cf.Tcp = this.Tcp.DeepCopy();
            cf.Com = this.Com.DeepCopy();

            return cf;
        }

    }
}
