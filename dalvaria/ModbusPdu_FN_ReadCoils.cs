/*
 * Read-coils PDU: ModbusPdu_FN_Read behaviour with the function code fixed to FN_READ_COILS.
 */
using lannevex_core_lib;

namespace dalvaria
{
    public class ModbusPdu_FN_ReadCoils : ModbusPdu_FN_Read
    {
        public ModbusPdu_FN_ReadCoils(IMbPduFrameParam param, bool request, Logger log) : base(param, request, log) 
        { 
            pdu_Param.FnCode = ModbusFunctionCode.FN_READ_COILS;
        }
    }
}
