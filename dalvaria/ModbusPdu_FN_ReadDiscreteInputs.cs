/*
 * Read-discrete-inputs PDU: ModbusPdu_FN_Read behaviour with the function code fixed to
 * FN_READ_DISCRETE_INPUTS.
 */
using lannevex_core_lib;

namespace dalvaria
{
    public class ModbusPdu_FN_ReadDiscreteInputs : ModbusPdu_FN_Read
    {
        public ModbusPdu_FN_ReadDiscreteInputs(IMbPduFrameParam param, bool request, Logger log) : base(param, request, log) 
        { 
            pdu_Param.FnCode = ModbusFunctionCode.FN_READ_DISCRETE_INPUTS;
        }
    }
}
