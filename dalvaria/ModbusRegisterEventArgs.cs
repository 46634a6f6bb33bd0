using System;

namespace dalvaria
{
    /// <summary>
    /// Event args for modbus register events
    /// 
    /// Modbus has four types of data registers with access type (read/write) depending on context (Server or Client) 
    /// and the type of register
    /// 
    /// Registers access triggers OnAction() events on Server backend for latest register values
    /// </summary>
    public class ModbusRegisterEventArgs : ModbusEventArgs
    {
        /// <summary>
        /// RegisterType in question
        /// </summary>
        public ModbusRegisterType RegisterType { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="regType">The register type that requires OnAction()</param>
        public ModbusRegisterEventArgs(ModbusRegisterType regType)
        {
            // The register type tells a server-side handler which register set was accessed, so it
            // can act on the latest values.
            RegisterType = regType;
        }

        /// <summary>
        /// String representation of the event
        /// </summary>
        /// <returns>String representation of the event</returns>
        public override string ToString()
        {
            return $"[RegisterEventArgs] Reg. Type: {RegisterType}";
        }
    }
}
