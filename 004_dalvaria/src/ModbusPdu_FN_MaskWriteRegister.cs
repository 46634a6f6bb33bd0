namespace dalvaria
{
    /// <summary>
    /// Write-family PDU for mask write; the base class builds and decodes the frame, this class
    /// only sets the function code.
    /// </summary>
    public class ModbusPdu_FN_MaskWriteRegister : ModbusPdu_FN_Write
    {
        public ModbusPdu_FN_MaskWriteRegister(IMbPduFrameParam param, bool request, lannevex_core_lib.Logger log)
            : base(param, request, log)
        {
            pdu_Param.FnCode = ModbusFunctionCode.FN_MASK_WRITE_REGISTER;
        }
    }
}
