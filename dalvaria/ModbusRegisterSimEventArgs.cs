using lannevex_core_lib;
using System;

namespace dalvaria
{
    /// <summary>
    /// Event args for modbus simulation register events
    /// 
    /// This implementation is for internal use ( LannevexModbus library) and it should not be changed by library users!
    /// 
    /// Backend action handling on this events MUST NOT BE SET BY LIBRARY USER!
    /// 
    /// This code is just an example on how to use it!
    /// 
    /// Modbus has four types of data registers with access type (read/write) depending on context (Server or Client) 
    /// and the type of register
    /// 
    /// Registers access triggers OnAction() events on Server backend for latest register values
    /// 
    /// To simplify the implemnetation, the accesss to registers is via C# events: ( Simulation, Write, WriteMultiple and Mask Write)
    /// - it  means that for read/write the register values have to be mirrored in LannevexModbus context
    /// - each event will trigger the approprriate OnAction() ( read, write, multiple write and mask write) to the library user
    /// - at the end of the callback processing chain, library user back logic (OnAction()) MUST update register values in the LannevexModbus (mirror) Register Set! 
    /// 
    /// |- - - - -|                                 |================|                    |- - - - - - - -| 
    /// | Client  |<--------------(Modbus)--------> |   Modbus       |<---( OnAction())-->| Library User  | 
    /// |         | OnReceived <-- Write/WriteMulti | Server/Simulator |  RegSimMirror    | Implementaion | 
    /// |         |(Modbus)--> *** CMD Request ***> | ( BackEnd      |     Values       |    OnAction()  |
    /// |         |OnDataReady <-- Response/Errors  |  RegisterSet   |                  |                |
    /// |_ _ _ _ _|                                 |================|                  | _ _ _ _ _ _ _ _|
    /// 
    /// </summary>
    public class ModbusRegisterSimEventArgs : ModbusRegisterEventArgs
    {
        /// <summary>
        /// Simulator run state ( Running, Paused, Halted)
        /// </summary>
        public ExecState RunState;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="regType">RegisterType on which the access was requested</param>
        /// <param name="state">Simulator running state: Running, Paused, Halted</param>
        public ModbusRegisterSimEventArgs(ModbusRegisterType regType, ExecState state) 
            : base(regType)
        {
            // The run state travels with the register type, so a handler can tell whether the
            // simulator is running, paused or halted when the access occurred.
            RunState = state;
        }

        /// <summary>
        /// String representation of the event
        /// </summary>
        /// <returns>String representation of the event</returns>
        public override string ToString()
        {
            // The text includes the run state, unlike the base class, so simulator events can be
            // told apart in logs.
            return $"[RegisterSimEventArgs] Reg. Type: {RegisterType}: ExecStatus {RunState}";
        }

    }
}
