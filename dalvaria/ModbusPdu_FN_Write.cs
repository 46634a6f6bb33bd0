/*
 * Abstract base for write-function PDUs. It accepts MbPduFrameParamFnWrite parameters and forwards
 * a request's non-zero WriteQuantity to SetRegisterQuantity once the base has taken the new
 * parameters.
 */
using lannevex_core_lib;
using System;

namespace dalvaria
{
    public abstract class ModbusPdu_FN_Write : ModbusPdu_FN_RW
    {
        public ModbusPdu_FN_Write(IMbPduFrameParam param, bool request, Logger log) : base(param, request, log) { }

        public override bool SetFrameFnParam(IMbPduFrameParam param)
        {
            if (!base.SetFrameFnParam(param))
                return false;

            // Responses and a zero quantity skip this call. The ModbusPdu_FN_RW override then
            // stores the quantity as both the read and the write quantity.
            if (IsRequestPdu && WriteQuantity > 0)
            {
                SetRegisterQuantity(WriteQuantity);
            }

            return true;
        }

        protected override IMbPduFrameParam validateParamType(IMbPduFrameParam param)
        {
            if (!LannevexBase.IsSameOrSubclass(typeof(MbPduFrameParamFnWrite), param.GetType()))
                throw new ArgumentException($"Invalid Parameter Object [{param}]! Base {GetType()}");

            return param;
        }
    }
}
