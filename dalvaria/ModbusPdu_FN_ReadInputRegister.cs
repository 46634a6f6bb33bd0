using lannevex_core_lib;

namespace dalvaria
{
    /// <summary>
    /// Sets the read input registers function code on the given parameter object.
    /// </summary>
    public class ModbusPdu_FN_ReadInputRegister : ModbusPdu_FN_Read
    {
        public ModbusPdu_FN_ReadInputRegister(IMbPduFrameParam param, bool request, Logger log) : base(param, request, log) 
        { 
            pdu_Param.FnCode = ModbusFunctionCode.FN_READ_INPUT_REGISTER;
        }
    }
}
