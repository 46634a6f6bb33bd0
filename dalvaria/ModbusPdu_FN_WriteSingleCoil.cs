/*
 * Builds single-coil write PDUs: the function code, the big-endian coil address, then 0xFF00 for
 * on or 0x0000 for off. The quantity is capped at 1 and the data length is always 2 bytes.
 * Parameters must be a MbPduFrameParamFnWriteSingle or a subclass, and decoding is inherited from
 * ModbusPdu_FN_RW.
 */
using lannevex_core_lib;
using System;
using System.Buffers.Binary;

namespace dalvaria
{
    public class ModbusPdu_FN_WriteSingleCoil : ModbusPdu_FN_Write
    {
        public ModbusPdu_FN_WriteSingleCoil(IMbPduFrameParam param, bool request, Logger log) : base(param, request, log) 
        { 
            pdu_Param.FnCode = ModbusFunctionCode.FN_WRITE_SINGLE_COIL;
        }

        public override bool SetRegisterQuantity(int quantity)
        {
            // Quantities above 1 are reduced to 1, while 0 and negative values are passed on
            // unchanged.
            if (quantity > 1)
            {
                LogDebug($"SetRegisterQuantity({quantity})Single Register Write, force Quantity to 1!");
                quantity = 1;
            }

            return base.SetRegisterQuantity(quantity);
        }

        public override byte[] ToByteArray()
        {
            try
            {
                byte[] addressData = BitConverter.GetBytes(WriteStartAddress);
                // The coil state is looked up by WriteStartAddress, and any non-zero state is sent
                // as 0xFF00.
                UInt16 writeCoilValue = Convert.ToUInt16(pdu_RegData.GetRegValueByte(WriteStartAddress));

                // 0xFF 0x00 for coil true
                if (writeCoilValue != 0)
                    writeCoilValue = 0xFF00;

                // On little-endian hosts the value is byte-swapped so that BitConverter.GetBytes
                // below emits FF 00. A coil switched on at address 5 gives 00 05 FF 00 after the
                // function code.
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(addressData);
                    writeCoilValue = BinaryPrimitives.ReverseEndianness(writeCoilValue);
                }

                byte[] frameData = new byte[GetPduSize()];

                frameData[IndexFnCode] = GetFnCode();
                Array.ConstrainedCopy(addressData, 0, frameData, IndexAddress, 2);

                if (PduDataLength > 0)
                {
                    // Already little endian byte array
                    // converted to a uint16 in LSB but
                    // messagepack uint16 must be in MSB
                    // for request high byte is 0x00 or 0xFF
                    // see decoder
                    Array.ConstrainedCopy(BitConverter.GetBytes(writeCoilValue), 0, 
                                            frameData, PduHeaderLength, 
                                            PduDataLength);
                }
                    

                return frameData;
            }
            catch (Exception ex)
            {
                // Any failure, such as missing register data, is logged, and an empty array is
                // returned.
                LogException($"{GetType()}.ToByteArray() ", ex);
                return new byte[0];
            }
        }

        /// <summary>
        /// The data is always the 2-byte coil value, whatever the quantity.
        /// </summary>
        protected override int calcPduDataLength()
        {
            return 2; 
        }

        protected override IMbPduFrameParam validateParamType(IMbPduFrameParam param)
        {
            if (!LannevexBase.IsSameOrSubclass(typeof(MbPduFrameParamFnWriteSingle), param.GetType()))
                throw new ArgumentException($"Invalid Parameter Object [{param}]! Base {GetType()}");

            return param;
        }
    }
}
