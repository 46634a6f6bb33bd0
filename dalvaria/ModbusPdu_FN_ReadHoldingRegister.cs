using lannevex_core_lib;

namespace dalvaria
{
    /// <summary>
    /// Sets the read holding registers function code on the given parameter object.
    /// </summary>
    public class ModbusPdu_FN_ReadHoldingRegister : ModbusPdu_FN_Read
    {
        public ModbusPdu_FN_ReadHoldingRegister(IMbPduFrameParam param, bool request, Logger log) : base(param, request, log) 
        { 
            pdu_Param.FnCode = ModbusFunctionCode.FN_READ_HOLDING_REGISTER;
        }
    }
}
