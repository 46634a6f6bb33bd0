using System.Text.Json;
using System.Text.Json.Serialization;
using lannevex_core_lib;

namespace dalvaria
{
    public class ConfigInterfaceTcp : lannevex_core_lib.ConfigBaseObject 
    {  
        public string LocalIP {get; set; }
        public string TargetIP {get; set;}
        public int Port {get; set;}
        public int MaxWaitingQueue {get; set;}
        /// <summary>
        /// Returned by ConfigInterface.InterFrameTimeout for every interface type except COM.
        /// </summary>
        public int InterFrameTimeout {get; set;}

        public ConfigInterfaceTcp(string name = "ConfigTcp")
            : base(name)
        {
            LocalIP = "0.0.0.0";
            TargetIP = "127.0.0.1";
            Port = 502;
            MaxWaitingQueue = 1;
            InterFrameTimeout = 0;
        }

        public override string GetUID()
        {
            return $"TCP{LocalIP},{TargetIP}P{Port}T{InterFrameTimeout}M{MaxWaitingQueue}";
        }

        public bool IsSameConfig(ConfigInterfaceTcp other)
        {
            if (other == null)
            {
                return false;
            }

            if (LocalIP != other.LocalIP)
            {
                return false;
            }
            
            if (TargetIP != other.TargetIP)
            {
                return false;
            }

            if( Port != other.Port)
            {
                return false;
            }

            if( InterFrameTimeout != other.InterFrameTimeout )
            {
                return false;
            }

            if (MaxWaitingQueue != other.MaxWaitingQueue)
            {
                return false;
            }

            return true;
        }

        public override string ToString()
        {
            // Only target and port are shown, so configs that differ in local address, queue size
            // or timeout print the same.
            return $"{TargetIP}:{Port}";
        }

        /// <summary>
        /// Conduct a shalow copy of this instance
        /// </summary>
        /// <returns>copy of this instance</returns>
        public ConfigInterfaceTcp ShallowCopy()
        {
            return ((ConfigInterfaceTcp)this.MemberwiseClone());
        }

        /// <summary>
        /// Conduct a shalow copy of this instance
        /// </summary>
        /// <returns>copy of this instance</returns>
        public ConfigInterfaceTcp DeepCopy()
        {
            // there are no reference type here, can use same shallow copy
            return ((ConfigInterfaceTcp)this.MemberwiseClone());
        }
    }
}
