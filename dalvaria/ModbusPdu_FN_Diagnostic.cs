/*
 * Builds and parses Modbus diagnostic PDUs: the constructor sets the function code to FN_DIAGNOSE,
 * and the payload is a 16-bit sub-function code followed by data. SubFnCode and DataSize are read
 * from the MbPduFrameParamFnDiagnostic held in pdu_Param, which validateParamType requires.
 * ToByteArray writes the function code, then the sub-function code most significant byte first,
 * then the register data bytes from PduHeaderLength. The two decode methods work the other way:
 * they store the received sub-function code and data size back into pdu_Param and return the bytes
 * that follow the sub-function code.
 */
using lannevex_core_lib;
using System;

namespace dalvaria
{
    public class ModbusPdu_FN_Diagnostic : ModbusPdu
    {
        /// <summary>
        /// The sub-function code takes bytes 1 and 2, right after the function code byte.
        /// </summary>
        public const int IndexSubFnCode = 1;
        /// <summary>
        /// The cast relies on pdu_Param being a MbPduFrameParamFnDiagnostic or a subclass, which is
        /// the only type validateParamType lets through.
        /// </summary>
        public UInt16 SubFnCode { get { return ((MbPduFrameParamFnDiagnostic)pdu_Param).SubFnCode; } }
        public UInt16 DataSize { get { return ((MbPduFrameParamFnDiagnostic)pdu_Param).DataSize; } }

        public ModbusPdu_FN_Diagnostic(IMbPduFrameParam param, bool request, Logger log) : base(param, request, log) 
        {
            pdu_Param.FnCode = ModbusFunctionCode.FN_DIAGNOSE;
        }

        public override bool SetFrameFnParam(IMbPduFrameParam param)
        {
            if (!base.SetFrameFnParam(param))
                return false;

            // Only requests with a non-zero DataSize pass it to SetRegisterQuantity; responses and
            // empty payloads leave the register quantity as it is.
            if (IsRequestPdu && DataSize > 0)
            {
                SetRegisterQuantity(DataSize);
            }

            return true;
        }

        public override byte[] ToByteArray()
        {
            try
            {

                if (IsRequestPdu)
                {
                    byte[] _frameData = new byte[GetPduSize()];

                    _frameData[IndexFnCode] = GetFnCode();

                    // BitConverter emits host byte order, so on little-endian hosts the two bytes
                    // are reversed to put the high byte first; SubFnCode 0x0102 lands as 01 02 at
                    // indexes 1 and 2.
                    byte[] subFnCodeData = BitConverter.GetBytes(SubFnCode);

                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(subFnCodeData);
                    }

                    Array.ConstrainedCopy(subFnCodeData, 0, _frameData, IndexSubFnCode, 2);

                    // The data starts at PduHeaderLength; the frame size comes from GetPduSize, so
                    // the data must fit after the header.
                    if (PduDataLength > 0)
                    {
                        byte[] dataBytes = pdu_RegData.GetMbFrameBytes();

                        Array.ConstrainedCopy(dataBytes, 0, _frameData, PduHeaderLength, dataBytes.Length);
                    }

                    return _frameData;
                }

                byte[] frameData = new byte[GetPduSize()];

                frameData[IndexFnCode] = GetFnCode();
                // The response echoes the sub-function code after the function code.
                frameData[IndexSubFnCode] = (byte)(SubFnCode >> 8);
                // For example, SubFnCode 0x000A gives 00 at index 1 and 0A at index 2, the same
                // byte order the request branch produces.
                frameData[2] = (byte)SubFnCode;

                // Both branches copy the register data in the same way, so read and non-read
                // responses share one layout.
                if (IsReadPdu)
                {
                    if (PduDataLength > 0)
                    {
                        byte[] dataBytes = pdu_RegData.GetMbFrameBytes();
                        Array.ConstrainedCopy(dataBytes, 0, frameData, PduHeaderLength, dataBytes.Length);
                    }
                }
                else
                {
                    if (PduDataLength > 0)
                    {
                        byte[] dataBytes = pdu_RegData.GetMbFrameBytes();
                        Array.ConstrainedCopy(dataBytes, 0, frameData, PduHeaderLength, dataBytes.Length);
                    }
                }

                return frameData;
            }
            catch (Exception ex)
            {
                // Any exception while building is logged and turned into an empty array, so a
                // caller gets a zero-length frame instead of an exception.
                LogException($"{GetType()}.ToByteArray() ", ex);
                return new byte[0];
            }
        }

        protected override byte[] decodeRequestData(byte[] data)
        {
            int startIndex;

            // The first two bytes are taken as the sub-function code, and at least 4 bytes are
            // required. A 6-byte payload gives DataSize 4 and returns bytes 2 to 5.
            if (FnCode == ModbusFunctionCode.FN_DIAGNOSE)
            {
                // fixed data length
                startIndex = 2;
                responseByteCount = 4;

                // validate the data Length
                if (!validteRxDataMinLenght(data, responseByteCount))
                {
                    LogError("Request Payload Data too short [" + DalvaRia.ToHexString(data) + "]");
                    return null;
                }

                ((MbPduFrameParamFnDiagnostic)pdu_Param).SubFnCode = DalvaRia.ReverseEndiannessUInt16(data, 0);
                ((MbPduFrameParamFnDiagnostic)pdu_Param).DataSize = (ushort)(data.Length - 2);

                // Force access to regSize
                SetRegisterQuantity(DataSize);
            }
            else
            {
                // start index for data
                startIndex = 1;
            }
            // The rest is the data
            return data[startIndex..data.Length];
        }

        protected override byte[] decodeResponseData(byte[] data)
        {
            int startIndex;

            // Parses the payload the same way as a request but does not call SetRegisterQuantity,
            // so a response leaves the register quantity untouched.
            if (FnCode == ModbusFunctionCode.FN_DIAGNOSE)
            {
                // fixed data length
                startIndex = 2;
                responseByteCount = 4;

                // validate the data Length
                if (!validteRxDataMinLenght(data, responseByteCount))
                {
                    LogError("Request Payload Data too short [" + DalvaRia.ToHexString(data) + "]");
                    return null;
                }

                ((MbPduFrameParamFnDiagnostic)pdu_Param).SubFnCode = DalvaRia.ReverseEndiannessUInt16(data, 0);
                ((MbPduFrameParamFnDiagnostic)pdu_Param).DataSize = (ushort)(data.Length - 2);
            }
            else
            {
                // correct response byte count is at index 0
                responseByteCount = data[0];
                // start index for data
                startIndex = 1;
            }

            // The rest is the data
            return data[startIndex..data.Length];
        }

        protected override IMbPduFrameParam validateParamType(IMbPduFrameParam param)
        {
            // Rejects any parameter object that is not a MbPduFrameParamFnDiagnostic or a
            // subclass, which keeps the casts in the properties and the decoders valid.
            if (!LannevexBase.IsSameOrSubclass(typeof(MbPduFrameParamFnDiagnostic), param.GetType()))
                throw new ArgumentException($"Invalid Parameter Object [{param}]! Base {GetType()}");

            return param;
        }
    }
}
