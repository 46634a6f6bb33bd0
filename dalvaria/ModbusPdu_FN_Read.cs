/*
 * Abstract base for read-function PDUs. It takes all framing and decoding from ModbusPdu_FN_RW and
 * only narrows the accepted parameters to MbPduFrameParamFnRead or a subclass.
 */
using lannevex_core_lib;
using System;

namespace dalvaria
{
    public abstract class ModbusPdu_FN_Read : ModbusPdu_FN_RW
    {
        public ModbusPdu_FN_Read(IMbPduFrameParam param, bool request, Logger log) : base(param, request, log) { }

        protected override IMbPduFrameParam validateParamType(IMbPduFrameParam param)
        {
            if (!LannevexBase.IsSameOrSubclass(typeof(MbPduFrameParamFnRead), param.GetType()))
                throw new ArgumentException($"Invalid Parameter Object [{param}]! Base {GetType()}");

            return param;
        }
    }
}
