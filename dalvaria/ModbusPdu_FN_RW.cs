/*
 * Shared base for Modbus read and write PDUs whose parameters are a MbPduFrameParamFnRW holding
 * separate read and write start addresses and quantities. The register setters copy one value into
 * both halves before forwarding to ModbusPdu. ToByteArray lays out the function code, the
 * big-endian address and quantity, and the register data; the response layout depends on
 * IsReadPdu. decodeRequestData and decodeResponseData switch on FnCode to parse the payload that
 * follows the function code. They update pdu_Param and return the remaining data bytes, with coil
 * bits unpacked to one byte per coil, or null when the input is empty or too short, or when there
 * is nothing to return.
 */
using lannevex_core_lib;
using System;
using System.Buffers.Binary;

namespace dalvaria
{
    public abstract class ModbusPdu_FN_RW : ModbusPdu
    {
        /// <summary>
        /// The request layout is the function code at byte 0, the start address at bytes 1-2 and
        /// the quantity at bytes 3-4. Write requests add a byte count at byte 5. Read responses
        /// place their byte count at byte 1.
        /// </summary>
        public const int IndexAddress = 1;
        public const int IndexQuantity = 3;
        public const int IndexWriteByteCount = 5;
        public const int IndexResponseByteCount = 1;


        public UInt16 ReadStartAddress { get { return ((MbPduFrameParamFnRW)pdu_Param).ReadStartAddress; } }

        public UInt16 ReadQuantity { get { return ((MbPduFrameParamFnRW)pdu_Param).ReadQuantity; } }

        public UInt16 WriteStartAddress { get { return ((MbPduFrameParamFnRW)pdu_Param).WriteStartAddress; } }

        public UInt16 WriteQuantity { get { return ((MbPduFrameParamFnRW)pdu_Param).WriteQuantity; } }

        /// <summary>
        /// Gives the byte length of the register data, or 0 when there is none; the cast to byte
        /// keeps only the low 8 bits of longer lengths.
        /// </summary>
        public byte ByteCount
        {
            get
            {
                return (byte)(pdu_RegData != null ? pdu_RegData.ByteLength : 0);
            }
        }

        public ModbusPdu_FN_RW(IMbPduFrameParam param, bool request, Logger log) : base(param, request, log) { }

        /// <summary>
        /// Stores the quantity as both the read and the write quantity. The cast to ushort wraps
        /// values above 65535, so 70000 becomes 4464.
        /// </summary>
        public override bool SetRegisterQuantity(int quantity)
        {
            LogTrace($"SetRegisterQuantity({quantity}) IsRequest: {IsRequestPdu}, IsWrite: {IsWritePdu}");

            ((MbPduFrameParamFnRW)pdu_Param).ReadQuantity = (ushort)quantity;
            ((MbPduFrameParamFnRW)pdu_Param).WriteQuantity = (ushort)quantity;

            // The base setter runs only for write requests and for every response. A read request
            // keeps the quantity in pdu_Param alone and returns false.
            return (IsRequestPdu && IsWritePdu) || !IsRequestPdu ? base.SetRegisterQuantity(quantity) : false;
        }

        /// <summary>
        /// Keeps the read and write start addresses equal, so a request frame built from
        /// ReadStartAddress also carries the write address set here.
        /// </summary>
        public override ushort SetRegisterStartAddress(ushort startAddress)
        {
            LogTrace($"SetRegisterStartAddress({startAddress}) IsRequest: {IsRequestPdu}, IsWrite: {IsWritePdu}");

            ((MbPduFrameParamFnRW)pdu_Param).ReadStartAddress = startAddress;
            ((MbPduFrameParamFnRW)pdu_Param).WriteStartAddress = startAddress;

            return base.SetRegisterStartAddress(startAddress);
        }

        public override byte[] ToByteArray()
        {
            byte[] tAddressData;
            byte[] tQuantityData;
            byte[] tFrameData;
            byte[] tRetVal;

            try
            {

                if (IsRequestPdu)
                {
                    // 4 Bytes, Fn, Address (MSB, LSB) Quantity (MSB, LSB)
                    tAddressData = BitConverter.GetBytes(ReadStartAddress);
                    tQuantityData = BitConverter.GetBytes(ReadQuantity);

                    // Both values are written most significant byte first. Address 0x0010 with
                    // quantity 2 gives bytes 00 10 00 02 at indexes 1 to 4.
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(tAddressData);
                        Array.Reverse(tQuantityData);
                    }

                    tFrameData = new byte[GetPduSize()];

                    tFrameData[IndexFnCode] = GetFnCode();
                    Array.ConstrainedCopy(tAddressData, 0, tFrameData, IndexAddress, 2);
                    Array.ConstrainedCopy(tQuantityData, 0, tFrameData, IndexQuantity, 2);

                    // For write requests, byte 5 receives the data length, which is truncated to a
                    // byte. Read requests skip the byte count, and the data, if any, is copied at
                    // PduHeaderLength.
                    if (PduDataLength > 0)
                    {
                        tAddressData = pdu_RegData.GetMbFrameBytes();

                        if (!IsReadPdu)
                        {
                            tFrameData[IndexWriteByteCount] = (byte)tAddressData.Length;
                        }

                        Array.ConstrainedCopy(tAddressData, 0, tFrameData, PduHeaderLength, tAddressData.Length);
                    }

                    return tFrameData;
                }

                // A response frame has only the function code in common with a request frame; the
                // rest depends on whether this is a read or a write PDU.
                tFrameData = new byte[GetPduSize()];

                tFrameData[IndexFnCode] = GetFnCode();

                // A read response carries its byte count at index 1. When there is no register
                // data, responseByteCount keeps the value left by an earlier decode.
                if (IsReadPdu)
                {
                    if (PduDataLength > 0)
                    {
                        tAddressData = pdu_RegData.GetMbFrameBytes();
                        Array.ConstrainedCopy(tAddressData, 0, tFrameData, PduHeaderLength, tAddressData.Length);
                        responseByteCount = (byte)tAddressData.Length;
                    }

                    tFrameData[IndexResponseByteCount] = responseByteCount;
                }
                else
                {
                    // A write response echoes the write start address and quantity at the same
                    // offsets that a request uses, with no data bytes.
                    tAddressData = BitConverter.GetBytes(WriteStartAddress);
                    tQuantityData = BitConverter.GetBytes(WriteQuantity);

                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(tAddressData);
                        Array.Reverse(tQuantityData);
                    }

                    Array.ConstrainedCopy(tAddressData, 0, tFrameData, IndexAddress, 2);
                    Array.ConstrainedCopy(tQuantityData, 0, tFrameData, IndexQuantity, 2);
                }

                return tFrameData;
            }
            catch (Exception ex)
            {
                // Any exception is logged, and an empty array is returned instead of rethrowing.
                LogException($"{GetType()}.ToByteArray() ", ex);
                tRetVal = new byte[0];
            }

            return tRetVal;
        }

        public override string ToString()
        {
            // Used for logging; it shows the function code, the frame size, the parameters and the
            // register data.
            return $"FN[{GetFnCode()}]-Length[{GetPduSize()}]-[{pdu_Param}]:{pdu_RegData}";
        }

        protected override byte[] decodeResponseData(byte[] data)
        {
            int startIndex;

            // An empty payload is rejected before the switch, so the cases below can read data[0]
            // without going out of range.
            if (data.Length < 1)
            {
                LogWarning($"Nothing to decode. Data empty!");
                return null;
            }

            switch (FnCode)
            {
                // Single writes echo the address (bytes 0-1) and the value (bytes 2-3), so at
                // least 4 bytes are needed. An unexpected address only causes a warning and then
                // replaces the stored write address.
                case ModbusFunctionCode.FN_WRITE_SINGLE_COIL:
                case ModbusFunctionCode.FN_WRITE_SINGLE_REGISTER:
                case ModbusFunctionCode.FN_MASK_WRITE_REGISTER:
                    // fixed data length
                    responseByteCount = 4;
                    // start index for data
                    startIndex = 2;

                    // validate the data Length
                    if (!validteRxDataMinLenght(data, responseByteCount))
                        return null;

                    // write address
                    ushort startAddress = BinaryPrimitives.ReadUInt16BigEndian(data[0..2]);
                    if (startAddress != ((MbPduFrameParamFnRW)pdu_Param).WriteStartAddress)
                    {
                        LogWarning($"Response with unexpected Register address {startAddress} expected {((MbPduFrameParamFnRW)pdu_Param).WriteStartAddress}!");
                    }

                    ((MbPduFrameParamFnRW)pdu_Param).WriteStartAddress = startAddress;
                    ((MbPduFrameParamFnRW)pdu_Param).WriteQuantity = 1;

                    // For a coil, any non-zero value becomes 1 and zero becomes 0, so FF 00
                    // returns [1]. The register and mask cases break out of the switch and return
                    // the bytes from index 2.
                    if (FnCode == ModbusFunctionCode.FN_WRITE_SINGLE_COIL)
                    {
                        byte[] returnData = new byte[1];
                        if (BinaryPrimitives.ReadUInt16BigEndian(data[startIndex..data.Length]) > 0)
                        {
                            returnData[0] = 1;
                        }
                        else
                        {
                            returnData[0] = 0;
                        }

                        return returnData;
                    }

                    break;
                // Byte 0 gives the byte count, and count + 1 bytes must be present. Bits are
                // unpacked least significant bit first, up to ReadQuantity. With ReadQuantity 10
                // and the payload 02 05 01, the result is [1,0,1,0,0,0,0,0,1,0]. Surplus bits are
                // ignored, and when the data is short the trailing entries stay 0.
                case ModbusFunctionCode.FN_READ_COILS:
                case ModbusFunctionCode.FN_READ_DISCRETE_INPUTS:
                    // correct response byte count is at index 0
                    responseByteCount = data[0];
                    // start index for data
                    startIndex = 1;

                    // validate the data Length
                    if (!validteRxDataMinLenght(data, responseByteCount + startIndex))
                        return null;

                    byte[] responseData = new byte[((MbPduFrameParamFnRW)pdu_Param).ReadQuantity];
                    ushort readQuantity = 0;

                    for (int i = 0; i < responseByteCount; i++)
                    {
                        for (int j = 0; j < 8; j++)
                        {
                            if (readQuantity >= ((MbPduFrameParamFnRW)pdu_Param).ReadQuantity)
                                break;

                            if ((data[startIndex + i] & (1 << j)) == 0)
                            {
                                responseData[readQuantity] = 0;
                            }
                            else
                            {
                                responseData[readQuantity] = 1;
                            }

                            readQuantity++;
                        }
                    }

                    return responseData;
                // A multi-write response holds only the echoed address and quantity (4 bytes).
                // Mismatches cause a warning and are then stored, and null is returned because the
                // response carries no data.
                case ModbusFunctionCode.FN_WRITE_MULTI_COILS:
                case ModbusFunctionCode.FN_WRITE_MULTI_REGISTER:
                    // fixed data length
                    responseByteCount = 4;
                    // start index for data
                    startIndex = 0;

                    // validate the data Length
                    if (!validteRxDataMinLenght(data, responseByteCount))
                        return null;

                    // write fixed data no need for data field
                    ushort respAddress = BinaryPrimitives.ReadUInt16BigEndian(data[0..2]);
                    if (respAddress != ((MbPduFrameParamFnRW)pdu_Param).WriteStartAddress)
                    {
                        LogWarning($"Response with unexpected Register address {respAddress} expected {((MbPduFrameParamFnRW)pdu_Param).WriteStartAddress}!");
                    }
                    ((MbPduFrameParamFnRW)pdu_Param).WriteStartAddress = respAddress;

                    ushort respQuantity = BinaryPrimitives.ReadUInt16BigEndian(data[2..4]);

                    if (respQuantity != ((MbPduFrameParamFnRW)pdu_Param).WriteQuantity)
                    {
                        LogWarning($"Quantity with unexpected value {respQuantity} expected {((MbPduFrameParamFnRW)pdu_Param).WriteQuantity}!");
                    }
                    ((MbPduFrameParamFnRW)pdu_Param).WriteQuantity = respQuantity;

                    // no return data required
                    return null;
                // Diagnostic and encapsulated transport payloads are returned whole, and their
                // length, cast to a byte, becomes responseByteCount.
                case ModbusFunctionCode.FN_DIAGNOSE:
                case ModbusFunctionCode.FN_ENCAP_INTERFACE_TRANSPORT:
                    responseByteCount = (byte)data.Length;
                    startIndex = 0;
                    break;
                // Checks the byte count plus the leading count byte.
                default:
                    // correct response byte count is at index 0
                    responseByteCount = data[0];
                    // start index for data
                    startIndex = 1;

                    // validate the data Length
                    if (!validteRxDataMinLenght(data, responseByteCount + startIndex))
                        return null;

                    break;
            }

            // The rest is the data
            return data[startIndex..data.Length];
        }

        /// <summary>
        /// Parses a request payload that has no function code byte, writing its address and
        /// quantity fields into pdu_Param. It returns the data bytes, or null when the request
        /// carries none or is too short.
        /// </summary>
        protected override byte[] decodeRequestData(byte[] data)
        {
            int startIndex = 0;

            if (data.Length < 1)
            {
                LogWarning($"Nothing to decode. Data empty!");
                return null;
            }

            switch (FnCode)
            {
                // Single-write requests hold the address in bytes 0-1 and at least 2 more bytes.
                // The write quantity is fixed at 1. The register and mask cases return every byte
                // from index 2 onward.
                case ModbusFunctionCode.FN_WRITE_SINGLE_COIL:
                case ModbusFunctionCode.FN_WRITE_SINGLE_REGISTER:
                case ModbusFunctionCode.FN_MASK_WRITE_REGISTER:
                    // fixed data length
                    responseByteCount = 4;
                    // start index for data
                    startIndex = 2;

                    // validate the data Length
                    if (!validteRxDataMinLenght(data, responseByteCount))
                        return null;

                    // write address
                    ushort startAddress = BinaryPrimitives.ReadUInt16BigEndian(data[0..2]);
                    ((MbPduFrameParamFnRW)pdu_Param).WriteStartAddress = startAddress;
                    ((MbPduFrameParamFnRW)pdu_Param).WriteQuantity = 1;
                    // These calls go to the overrides above, so the read address and quantity are
                    // also set to the write values.
                    SetRegisterStartAddress(startAddress);
                    SetRegisterQuantity(((MbPduFrameParamFnRW)pdu_Param).WriteQuantity);

                    if (FnCode == ModbusFunctionCode.FN_WRITE_SINGLE_COIL)
                    {
                        // Coil value 0xFF 0x00 || 0x00 0x00

                        byte[] returnData = new byte[1];
                        if (BinaryPrimitives.ReadUInt16BigEndian(data[startIndex..data.Length]) > 0)
                        {
                            returnData[0] = 1;
                        }
                        else
                        {
                            returnData[0] = 0;
                        }

                        return returnData;
                    }

                    break;
                // The layout is the address (0-1), the quantity (2-3), the byte count (4) and the
                // data from byte 5. The length is checked twice: first for the 5-byte header, so
                // that byte 4 can be read, then for count + 5 bytes.
                case ModbusFunctionCode.FN_WRITE_MULTI_COILS:
                case ModbusFunctionCode.FN_WRITE_MULTI_REGISTER:

                    responseByteCount = 5;
                    // start index for data
                    startIndex = 5;

                    // validate the data Length
                    if (!validteRxDataMinLenght(data, responseByteCount))
                        return null;

                    responseByteCount = data[4];

                    // validate the data Length
                    if (!validteRxDataMinLenght(data, responseByteCount + startIndex))
                        return null;

                    ushort writeStartAddress = BinaryPrimitives.ReadUInt16BigEndian(data[0..2]);
                    ((MbPduFrameParamFnRW)pdu_Param).WriteStartAddress = writeStartAddress;

                    ushort writeQuantity = BinaryPrimitives.ReadUInt16BigEndian(data[2..4]);
                    ((MbPduFrameParamFnRW)pdu_Param).WriteQuantity = writeQuantity;

                    SetRegisterStartAddress(writeStartAddress);
                    SetRegisterQuantity(writeQuantity);

                    LogDebug($"Decoding: Byte Count {responseByteCount}; data.Length {data.Length} Quantity {writeQuantity}");

                    // Coils are unpacked least significant bit first, up to writeQuantity.
                    // Quantity 10 with data bytes CD 01 gives [1,0,1,1,0,0,1,1,1,0]. Register
                    // writes instead break out of the switch and return the raw bytes from index
                    // 5.
                    if (FnCode == ModbusFunctionCode.FN_WRITE_MULTI_COILS)
                    {
                        byte[] responseData = new byte[writeQuantity];
                        int readQuantity = 0;
                        byte currentBitValue = 1;

                        // reverse default bitfield to LSB to match ReadQuantity byte stream format
                        for (int i = 0; i < responseByteCount; i++)
                        {
                            for (int j = 0; j < 8; j++)
                            {
                                if (readQuantity >= responseData.Length)
                                    break;

                                currentBitValue = (byte)(1 << j);

                                // check if bit is set
                                if ((data[startIndex + i] & currentBitValue) > 0)
                                {
                                    LogDebug($"Set ({currentBitValue.ToString("X")}) RegIx {readQuantity} true, max {responseData.Length}");
                                    responseData[readQuantity] = 1;
                                }
                                else
                                {
                                    LogDebug($"Set ({currentBitValue.ToString("X")}) RegIx {readQuantity} false, max {responseData.Length}");
                                    responseData[readQuantity] = 0;
                                }

                                readQuantity++;
                            }
                        }

                        return responseData;
                    }
                    break;
                case ModbusFunctionCode.FN_READ_WRITE_REGISTER:
                    // start index for data
                    responseByteCount = 9;
                    startIndex = 9;

                    // validate the data Length
                    if (!validteRxDataMinLenght(data, responseByteCount))
                    {
                        LogError("Request Payload Data too short [" + DalvaRia.ToHexString(data) + "]");
                        return null;
                    }

                    // The layout is the read address (0-1), the read quantity (2-3), the write
                    // address (4-5), the write quantity (6-7) and the byte count (8), followed by
                    // the write data. The second check requires count + 9 bytes.
                    responseByteCount = data[8];

                    // validate the data Length
                    if (!validteRxDataMinLenght(data, responseByteCount + startIndex))
                    {
                        LogError("Request Payload Data too short [" + DalvaRia.ToHexString(data) + "]");
                        return null;
                    }

                    ((MbPduFrameParamFnRW)pdu_Param).ReadStartAddress = DalvaRia.ReverseEndiannessUInt16(data, 0);
                    ((MbPduFrameParamFnRW)pdu_Param).ReadQuantity = DalvaRia.ReverseEndiannessUInt16(data, 2);
                    ((MbPduFrameParamFnRW)pdu_Param).WriteStartAddress = DalvaRia.ReverseEndiannessUInt16(data, 4);
                    ((MbPduFrameParamFnRW)pdu_Param).WriteQuantity = DalvaRia.ReverseEndiannessUInt16(data, 6);

                    // Register data is sized for the write half, since that is the only data the
                    // request carries; the base setters leave the read range as decoded.
                    base.SetRegisterStartAddress(((MbPduFrameParamFnRW)pdu_Param).WriteStartAddress);
                    base.SetRegisterQuantity(((MbPduFrameParamFnRW)pdu_Param).WriteQuantity);

                    LogDebug($"Decoding: Byte Count {responseByteCount}; data.Length {data.Length} Quantity {((MbPduFrameParamFnRW)pdu_Param).WriteQuantity}");
                    break;
                // Diagnostic and encapsulated transport requests pass their whole payload through
                // without parsing.
                case ModbusFunctionCode.FN_DIAGNOSE:
                case ModbusFunctionCode.FN_ENCAP_INTERFACE_TRANSPORT:
                    responseByteCount = (byte)data.Length;
                    startIndex = 0;
                    break;
                // The read codes and any code not listed above share this branch. Only a 4-byte
                // address and quantity are parsed into the read fields, and null is returned.
                default:
                case ModbusFunctionCode.FN_READ_COILS:
                case ModbusFunctionCode.FN_READ_DISCRETE_INPUTS:
                case ModbusFunctionCode.FN_READ_HOLDING_REGISTER:
                case ModbusFunctionCode.FN_READ_INPUT_REGISTER:
                    // fixed length
                    responseByteCount = 4;

                    // validate the data Length
                    if (!validteRxDataMinLenght(data, responseByteCount))
                    {
                        LogError("Request Payload Data too short [" + DalvaRia.ToHexString(data) + "]");
                        return null;
                    }

                    ((MbPduFrameParamFnRW)pdu_Param).ReadStartAddress = DalvaRia.ReverseEndiannessUInt16(data, 0);
                    ((MbPduFrameParamFnRW)pdu_Param).ReadQuantity = DalvaRia.ReverseEndiannessUInt16(data, 2);

                    // No data is returned besides given start address and count
                    return null;
            }

            // The rest is the data
            return data[startIndex..data.Length];
        }

        /// <summary>
        /// Only MbPduFrameParamFnRW or a subclass is accepted, because every property and decoder
        /// here casts pdu_Param to that type.
        /// </summary>
        protected override IMbPduFrameParam validateParamType(IMbPduFrameParam param)
        {
            if (!LannevexBase.IsSameOrSubclass(typeof(MbPduFrameParamFnRW), param.GetType()))
                throw new ArgumentException($"Invalid Parameter Object [{param}]! Base {GetType()}");

            return param;
        }
    }
}
