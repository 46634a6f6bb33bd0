namespace dalvaria
{
    /// <summary>
    /// Write-family PDU for multiple registers; only the function code differs from the base class.
    /// </summary>
    public class ModbusPdu_FN_WriteMultiRegister : ModbusPdu_FN_Write
    {
        public ModbusPdu_FN_WriteMultiRegister(IMbPduFrameParam param, bool request, lannevex_core_lib.Logger log)
            : base(param, request, log)
        {
            pdu_Param.FnCode = ModbusFunctionCode.FN_WRITE_MULTI_REGISTER;
        }
    }
}
