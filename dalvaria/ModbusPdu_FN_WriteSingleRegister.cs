/*
 * Builds single-register write PDUs: the function code, the big-endian register address, then the
 * big-endian 16-bit value of the first register in pdu_RegData. The quantity is capped at 1.
 * Parameters must be a MbPduFrameParamFnWriteSingle or a subclass, and decoding is inherited from
 * ModbusPdu_FN_RW.
 */
using lannevex_core_lib;
using System;
using System.Buffers.Binary;

namespace dalvaria
{
    public class ModbusPdu_FN_WriteSingleRegister : ModbusPdu_FN_Write
    {
        public ModbusPdu_FN_WriteSingleRegister(IMbPduFrameParam param, bool request, Logger log) : base(param, request, log) 
        {
            pdu_Param.FnCode = ModbusFunctionCode.FN_WRITE_SINGLE_REGISTER;
        }

        public override bool SetRegisterQuantity(int quantity)
        {
            // Quantities above 1 are reduced to 1, so the register data never holds more than one
            // register through this setter.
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
                // The value is taken by index 0, not by address, so it is always the first stored
                // register.
                UInt16 writeValue = pdu_RegData.GetRegValueByIndex(0);

                // Both values are swapped on little-endian hosts so that they go out high byte
                // first. Address 0x0001 with value 0x0003 gives 00 01 00 03 after the function
                // code.
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(addressData);
                    writeValue = BinaryPrimitives.ReverseEndianness(writeValue);
                }

                byte[] frameData = new byte[GetPduSize()];

                frameData[IndexFnCode] = GetFnCode();
                Array.ConstrainedCopy(addressData, 0, frameData, IndexAddress, 2);

                if (PduDataLength > 0)
                {
                    Array.ConstrainedCopy(BitConverter.GetBytes(writeValue), 0, frameData, PduHeaderLength, 2);
                }

                return frameData;
            }
            catch (Exception ex)
            {
                // Build failures are logged, and an empty array is returned.
                LogException($"{GetType()}.ToByteArray() ", ex);
                return new byte[0];
            }
        }

        protected override IMbPduFrameParam validateParamType(IMbPduFrameParam param)
        {
            if (!LannevexBase.IsSameOrSubclass(typeof(MbPduFrameParamFnWriteSingle), param.GetType()))
                throw new ArgumentException($"Invalid Parameter Object [{param}]! Base {GetType()}");

            return param;
        }

    }
}
