namespace dalvaria
{
    /// <summary>
    /// Write-family PDU for mask write; request and response both carry the address and then the
    /// AND and OR masks as its two registers.
    /// </summary>
    public class ModbusPdu_FN_MaskWriteRegister : ModbusPdu_FN_Write
    {
        public ModbusPdu_FN_MaskWriteRegister(IMbPduFrameParam param, bool request, lannevex_core_lib.Logger log)
            : base(param, request, log)
        {
            pdu_Param.FnCode = ModbusFunctionCode.FN_MASK_WRITE_REGISTER;
        }

        public override byte[] ToByteArray()
        {
            byte[] frameData = base.ToByteArray();
            byte[] masks = pdu_RegData.GetMbFrameBytes();
            System.Array.ConstrainedCopy(masks, 0, frameData, PduHeaderLength, masks.Length);
            return frameData;
        }
    }
}
