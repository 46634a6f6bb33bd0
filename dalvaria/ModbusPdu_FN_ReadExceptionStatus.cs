/*
 * Builds and parses read-exception-status PDUs. The request is only the function code, and the
 * response is the function code followed by the register data bytes. The parameters must be a
 * MbPduFrameParamFnReadExceptionStatus or a subclass. Decoding a request always yields an empty
 * array, while decoding a response returns the whole payload once it holds at least one byte.
 */
using lannevex_core_lib;
using System;

namespace dalvaria
{
    public class ModbusPdu_FN_ReadExceptionStatus : ModbusPdu
    {
        public ushort DataSize { get { return ((MbPduFrameParamFnReadExceptionStatus)pdu_Param).DataSize; } }

        public ModbusPdu_FN_ReadExceptionStatus(IMbPduFrameParam param, bool request, Logger log) : base(param, request, log)
        {
            pdu_Param.FnCode = ModbusFunctionCode.FN_READ_EXCEPTION_STATUS;
        }

        /// <summary>
        /// Adds nothing to the base behaviour; it returns false when the base rejects the
        /// parameters and true otherwise.
        /// </summary>
        public override bool SetFrameFnParam(IMbPduFrameParam param)
        {
            if (!base.SetFrameFnParam(param))
                return false;

            return true;
        }


        public override byte[] ToByteArray()
        {
            try
            {

                if (IsRequestPdu)
                {
                    // The frame is sized by GetPduSize, but only the function code byte is
                    // written, so any other bytes stay zero.
                    byte[] _frameData = new byte[GetPduSize()];

                    _frameData[IndexFnCode] = GetFnCode();

                    return _frameData;
                }

                byte[] frameData = new byte[GetPduSize()];

                frameData[IndexFnCode] = GetFnCode();

                if (PduDataLength > 0)
                {
                    byte[] dataBytes = pdu_RegData.GetMbFrameBytes();
                    Array.ConstrainedCopy(dataBytes, 0, frameData, PduHeaderLength, dataBytes.Length);
                }

                return frameData;
            }
            catch (Exception ex)
            {
                // Build failures are logged and turn into an empty array.
                LogException($"{GetType()}.ToByteArray() ", ex);
                return new byte[0];
            }
        }

        protected override byte[] decodeRequestData(byte[] data)
        {
            // A request carries no payload, so an empty array is returned whatever the input
            // holds.
            return new byte[0];
        }

        protected override byte[] decodeResponseData(byte[] data)
        {
            int startIndex;

            // fixed data length
            startIndex = 0;
            // At least one byte is required, and the whole payload is returned from index 0.
            responseByteCount = 1;

            // validate the data Length
            if (!validteRxDataMinLenght(data, responseByteCount))
            {
                LogError("Request Payload Data too short [" + DalvaRia.ToHexString(data) + "]");
                return null;
            }

            // The rest is the data
            return data[startIndex..data.Length];
        }

        protected override IMbPduFrameParam validateParamType(IMbPduFrameParam param)
        {
            if (!LannevexBase.IsSameOrSubclass(typeof(MbPduFrameParamFnReadExceptionStatus), param.GetType()))
                throw new ArgumentException($"Invalid Parameter Object [{param}]! Base {GetType()}");

            return param;
        }
    }
}
