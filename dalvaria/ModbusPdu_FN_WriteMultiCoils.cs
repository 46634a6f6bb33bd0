namespace dalvaria
{
    /// <summary>
    /// Write-family PDU that only fixes the function code; framing and decoding come from the write
    /// base class.
    /// </summary>
    public class ModbusPdu_FN_WriteMultiCoils : ModbusPdu_FN_Write
    {
        public ModbusPdu_FN_WriteMultiCoils(IMbPduFrameParam param, bool request, lannevex_core_lib.Logger log)
            : base(param, request, log)
        {
            pdu_Param.FnCode = ModbusFunctionCode.FN_WRITE_MULTI_COILS;
        }
    }
}
