using System;

namespace dalvaria
{
    /// <summary>
    /// Encapsulated interface transport PDU; the constructor forces MEI type 0x0E, and decoding
    /// overwrites it with the received value.
    /// </summary>
    public class ModbusPdu_FN_EncapInterfaceTransport : ModbusPdu
    {
        public const int IndexMeiType = 1;
        public const int IndexIdCode = 2;
        public const int IndexObjectId = 3;

        /// <summary>
        /// These casts return null when pdu_Param is not MbPduFrameParamFnEIT, which would throw on
        /// access; validateParamType keeps that from happening.
        /// </summary>
        public byte MeiType { get { return (pdu_Param as MbPduFrameParamFnEIT).MeiType; } }
        public byte IdCode { get { return (pdu_Param as MbPduFrameParamFnEIT).IdCode; } }
        public byte ObjectId { get { return (pdu_Param as MbPduFrameParamFnEIT).ObjectId; } }
        public ushort DataSize { get { return (pdu_Param as MbPduFrameParamFnEIT).DataSize; } }

        public ModbusPdu_FN_EncapInterfaceTransport(IMbPduFrameParam param, bool request, lannevex_core_lib.Logger log)
            : base(param, request, log)
        {
            pdu_Param.FnCode = ModbusFunctionCode.FN_ENCAP_INTERFACE_TRANSPORT;
            (pdu_Param as MbPduFrameParamFnEIT).MeiType = 0x0E;
        }

        public override bool SetFrameFnParam(IMbPduFrameParam param)
        {
            if (!base.SetFrameFnParam(param)) { return false; }

            // For requests the register quantity tracks DataSize so that GetPduSize reserves room
            // for the payload.
            if (IsRequestPdu && DataSize > 0) { SetRegisterQuantity(DataSize); }

            return true;
        }

        public override byte[] ToByteArray()
        {
            byte[] retVal;

            try
            {
                if (IsRequestPdu)
                {
                    byte[] pduByteArr = new byte[GetPduSize()];
                    pduByteArr[IndexFnCode] = GetFnCode();
                    pduByteArr[IndexMeiType] = MeiType;
                    pduByteArr[IndexIdCode] = IdCode;
                    pduByteArr[IndexObjectId] = ObjectId;
                    if (PduDataLength > 0)
                    {
                        byte[] dataBytes = pdu_RegData.GetMbFrameBytes();
                        Array.ConstrainedCopy(dataBytes, 0, pduByteArr, PduHeaderLength, dataBytes.Length);
                    }

                    retVal = pduByteArr;
                }
                else
                {
                    // Responses place MEI type and ID code at indexes 1 and 2 but no object ID;
                    // the remaining response fields travel in the data block.
                    byte[] pduByteArr = new byte[GetPduSize()];
                    pduByteArr[IndexFnCode] = GetFnCode();
                    pduByteArr[IndexMeiType] = MeiType;
                    pduByteArr[IndexIdCode] = IdCode;
                    if (PduDataLength > 0)
                    {
                        byte[] dataBytes = pdu_RegData.GetMbFrameBytes();
                        Array.ConstrainedCopy(dataBytes, 0, pduByteArr, PduHeaderLength, dataBytes.Length);
                    }

                    retVal = pduByteArr;
                }
            }
            catch (Exception exc)
            {
                LogException($"{GetType()}.ToByteArray() ", exc, false);
                retVal = new byte[0];
            }

            return retVal;
        }

        protected override byte[] decodeRequestData(byte[] data) {
            // A request needs MEI type, ID code and object ID, so at least 3 bytes must arrive.
            int typePayloadLen = 3;
            responseByteCount = (byte)typePayloadLen;   // mei_type, id_code, object_id

            if (!validteRxDataMinLenght(data, responseByteCount))
            {
                LogError($"Request Payload Data too short [{DalvaRia.ToHexString(data)}]");
                return null;
            }

            (pdu_Param as MbPduFrameParamFnEIT).MeiType = data[0];
            (pdu_Param as MbPduFrameParamFnEIT).IdCode = data[1];
            (pdu_Param as MbPduFrameParamFnEIT).ObjectId = data[2];
            (pdu_Param as MbPduFrameParamFnEIT).DataSize = 0;
            // Requests carry no payload beyond the three header bytes, so the quantity is reset to
            // zero here.
            SetRegisterQuantity(DataSize);

            // Whatever follows the first three bytes is handed back as remaining data.
            return data[typePayloadLen..data.Length];
        }

        protected override byte[] decodeResponseData(byte[] data) {
            // Only MEI type and ID code are stripped from the front; the other four bytes of the
            // six-byte minimum stay in the returned data.
            int typePayloadLen = 2;
            // Six bytes is the minimum accepted; for example, 10 received bytes give a DataSize of
            // 8.
            responseByteCount = 6;    // mei_type, id_code, conf_level, more_fl, nxt_obj_id, num_obj in response

            if (!validteRxDataMinLenght(data, responseByteCount))
            {
                LogError($"Request Payload Data too short [{DalvaRia.ToHexString(data)}]");
                return null;
            }

            (pdu_Param as MbPduFrameParamFnEIT).MeiType = data[0];
            (pdu_Param as MbPduFrameParamFnEIT).IdCode = data[1];
            (pdu_Param as MbPduFrameParamFnEIT).DataSize = (ushort)(data.Length - 2);
            SetRegisterQuantity(DataSize);

            return data[typePayloadLen..data.Length];
        }

        protected override IMbPduFrameParam validateParamType(IMbPduFrameParam param)
        {
            if (!lannevex_core_lib.LannevexBase.IsSameOrSubclass(typeof(MbPduFrameParamFnEIT), param.GetType()))
            {
                throw new ArgumentException($"Invalid Parameter Object [{param}]! Base {GetType()}");
            }

            return param;
        }
    }
}
