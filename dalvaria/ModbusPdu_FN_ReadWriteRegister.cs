using System;
using System.Linq;
using System.Text;

namespace dalvaria
{
    /// <summary>
    /// Combined read/write PDU: the request carries both a read range and a write range plus the
    /// write data.
    /// </summary>
    public class ModbusPdu_FN_ReadWriteRegister : ModbusPdu_FN_Write
    {
        /// <summary>
        /// Request byte offsets: function code at 0, read address 1-2, read quantity 3-4, then
        /// these write fields.
        /// </summary>
        public const int WriteIndexAddress = 5;
        public const int WriteIndexQuantity = 7;
        public const int WriteIndexWriteByteCount = 9;

        public ModbusPdu_FN_ReadWriteRegister(IMbPduFrameParam param, bool request, lannevex_core_lib.Logger log)
            : base(param, request, log)
        {
            pdu_Param.FnCode = ModbusFunctionCode.FN_READ_WRITE_REGISTER;
        }

        /// <summary>
        /// On a request the register quantity follows the write quantity, so the frame size matches
        /// the data being written; a zero write quantity leaves the quantity as set by the base
        /// class.
        /// </summary>
        public override bool SetFrameFnParam(IMbPduFrameParam param)
        {
            if (!base.SetFrameFnParam(param)) { return false; }
            if (IsRequestPdu && WriteQuantity > 0)
            {
                SetRegisterQuantity(WriteQuantity);
            }

            return true;
        }

        public override byte[] ToByteArray()
        {
            byte[] retVal;

            try
            {
                if (IsRequestPdu)
                {
                    // Addresses and quantities are ushort-sized values; only the first two bytes
                    // of each are copied below, in network (big-endian) order.
                    byte[] readAddrVal = BitConverter.GetBytes(ReadStartAddress);
                    byte[] readQntVal = BitConverter.GetBytes(ReadQuantity);
                    byte[] writeAddrVal = BitConverter.GetBytes(WriteStartAddress);
                    byte[] writeQntVal = BitConverter.GetBytes(WriteQuantity);

                    // Modbus sends 16-bit fields high byte first, so little-endian hosts reverse
                    // them; for example 0x0102 becomes bytes 01 02 on the wire.
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(readAddrVal);
                        Array.Reverse(readQntVal);
                        Array.Reverse(writeAddrVal);
                        Array.Reverse(writeQntVal);
                    }

                    byte[] pduByteArr = new byte[GetPduSize()];
                    pduByteArr[IndexFnCode] = GetFnCode();

                    Array.ConstrainedCopy(readAddrVal, 0, pduByteArr, IndexAddress, 2);
                    Array.ConstrainedCopy(readQntVal, 0, pduByteArr, IndexQuantity, 2);
                    Array.ConstrainedCopy(writeAddrVal, 0, pduByteArr, WriteIndexAddress, 2);
                    Array.ConstrainedCopy(writeQntVal, 0, pduByteArr, WriteIndexQuantity, 2);

                    if (PduDataLength > 0)
                    {
                        byte[] dataBytes = pdu_RegData.GetMbFrameBytes();
                        // The write byte count is taken from the actual data length, so a register
                        // count above 127 would not fit this single byte.
                        pduByteArr[WriteIndexWriteByteCount] = (byte)dataBytes.Length;
                        Array.ConstrainedCopy(dataBytes, 0, pduByteArr, PduHeaderLength, dataBytes.Length);
                    }

                    retVal = pduByteArr;
                }
                else
                {
                    byte[] pduByteArr = new byte[GetPduSize()];
                    pduByteArr[IndexFnCode] = GetFnCode();
                    if (IsReadPdu)
                    {
                        // Read responses carry a byte count at index 1, refreshed from the data
                        // actually copied when there is any.
                        pduByteArr[IndexResponseByteCount] = responseByteCount;
                        if (PduDataLength > 0)
                        {
                            byte[] dataBytes = pdu_RegData.GetMbFrameBytes();
                            Array.ConstrainedCopy(dataBytes, 0, pduByteArr, PduHeaderLength, dataBytes.Length);
                            responseByteCount = (byte)dataBytes.Length;
                            pduByteArr[IndexResponseByteCount] = responseByteCount;
                        }
                    }
                    else
                    {
                        // The write-only response echoes just the write address and quantity.
                        byte[] writeAddrVal = BitConverter.GetBytes(WriteStartAddress);
                        byte[] writeQntVal = BitConverter.GetBytes(WriteQuantity);

                        if (BitConverter.IsLittleEndian)
                        {
                            Array.Reverse(writeAddrVal);
                            Array.Reverse(writeQntVal);
                        }

                        Array.ConstrainedCopy(writeAddrVal, 0, pduByteArr, IndexAddress, 2);
                        Array.ConstrainedCopy(writeQntVal, 0, pduByteArr, IndexQuantity, 2);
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

        protected override IMbPduFrameParam validateParamType(IMbPduFrameParam param)
        {
            // Only MbPduFrameParamFnReadWrite or a subclass is accepted, since the properties used
            // above come from that type.
            if (!lannevex_core_lib.LannevexBase.IsSameOrSubclass(typeof(MbPduFrameParamFnReadWrite), param.GetType()))
            {
                throw new ArgumentException($"Invalid Parameter Object [{param}]! Base {GetType()}");
            }

            return param;
        }
    }
}
