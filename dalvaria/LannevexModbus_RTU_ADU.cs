using lannevex_core_lib;
using System;

namespace dalvaria
{
    /// <summary>
    /// Modbus RTU frame implementation.
    /// Devices that communicate using Remote Terminal Unit (RTU) 
    /// encode data fields in binary format.
    /// </summary>
    public class LannevexModbus_RTU_ADU : ModbusADU, IModbusADU
    {
        //The fields of an RTU ADU include:
        //
        //        Device address(1 Byte [0])
        //        Function code(1 Byte [1])
        //        Data(PDU fields[2])
        //        CRC checksum(2 Bytes)
        //Retransmissions are made whenever data is corrupted during delivery, which is determined by computing a checksum

        /// <summary>
        /// Header length: 1B
        /// </summary>
        public const int IndexDeviceId = 0;
        /// <summary>
        /// Header length: 1B
        /// </summary>
        public const int IndexFnCode = 1;
        /// <summary>
        /// Crc checksum: 2B
        /// </summary>
        public const int CrcSize = 2;

        /// <summary>
        /// CRC-16 (Cyclical Redundancy Check) is a two bytes (16 bits) field that validates ADUs data 
        /// integrity in RTU transmission mode.This field will not be present when using ASCII transmission mode.
        /// </summary>
        /// <remarks>
        /// On calculation, the polynomial used is the most significant bit of the
        /// CRC,without the implicit here 1.For example:
        /// x16+ x15 + x2 + 1(common polynomial 0x8005) the bits in the generating polynomial are 1000000000000101.
        /// Then,the data_block is appended to the CRC register with the its lowest
        /// significant bit first.If the NB of data bits is not a multiple of 16,the data block is padded with the number of zero-value bits.
        /// </remarks>
        protected ushort rtu_crc;


        public LannevexModbus_RTU_ADU(ModbusFunctionCode fncode, bool request, Logger log) : base(fncode, request, log)
        {

        }

        public LannevexModbus_RTU_ADU(ModbusPdu custompdu, Logger log) : base(custompdu, log)
        {

            this.pdu = custompdu;
        }

        public override int GetMinReceiveLength()
        {
            // 5 bytes is the shortest RTU reply: device ID, function code, exception code and a
            // 2-byte CRC.
            return 5; //5 -> ErrorResponse(response)
        }

        public override int GetMaxReceiveLength()
        {
            return 256; // RTU frame limit, the most SetResponseData and SetRequestData accept
        }

        public override ModbusStatusCode SetResponseData(byte[] data)
        {
            // A frame must hold more than the 1-byte device ID plus the 2-byte CRC, and 256 bytes
            // is the RTU frame limit.
            if (data.Length <= GetHeaderLength() + CrcSize || data.Length > GetMaxReceiveLength())
            {
                SetStatusStr(ModbusStatusCode.FRAME_ERROR, $"Invalid Data Lenght {data.Length}! Expected Max {GetAduSize()}");
                LogError(_statusStr);
                return _status;
            }

            deviceID = data[IndexDeviceId];//get the device id

            //Check the CRC
            rtu_crc = ByteToUInt16(data[^CrcSize..], false);

            //Parse the PDU section
            _status = pdu.SetResponseData(data[GetHeaderLength()..^CrcSize]);
            SetStatusStr(pdu.GetStatus(), pdu.GetStatusStr());


            //Calculate CRC 
            ushort crc = DalvaRia.CalculateRtuCRC(data[..^CrcSize], (ushort)(data.Length - CrcSize));

            if (rtu_crc != crc)
            {
                SetStatusStr(ModbusStatusCode.FRAME_CRCERROR,
                            $"Invalid CRC! Recived: 0x{rtu_crc:X4}; Calc: 0x{crc:X4}");
                LogError(_statusStr);
                return _status;
            }

            return _status;
        }

        public override ModbusStatusCode SetRequestData(byte[] data)
        {
            if (data.Length <= GetHeaderLength() + CrcSize || data.Length > GetMaxReceiveLength())
            {
                SetStatusStr(ModbusStatusCode.FRAME_ERROR, $"Invalid Data Lenght {data.Length}! Expected Max {GetAduSize()}");
                LogError(_statusStr);
                return _status;
            }

            deviceID = data[IndexDeviceId];//get the device id
            var fncode = (ModbusFunctionCode)data[IndexFnCode];//get the function code


            //Check the CRC
            rtu_crc = ByteToUInt16(data[^CrcSize..], false);


            //Create the PDU section
            pdu.Dispose();
            pdu = DalvaRia.GetNewFnPdu(fncode, IsRequestPdu, GetLogger());
            _status = pdu.SetRequestData(data[GetHeaderLength()..^CrcSize]);
            SetStatusStr(pdu.GetStatus(), pdu.GetStatusStr());


            //Calculate CRC
            ushort crc = DalvaRia.CalculateRtuCRC(data[..^CrcSize], (ushort)(data.Length - CrcSize));

            if (rtu_crc != crc)
            {
                SetStatusStr(ModbusStatusCode.FRAME_CRCERROR,
                            $"Invalid CRC! Recived: 0x{rtu_crc:X4}; Calc: 0x{crc:X4}");
                LogError(_statusStr);
                return _status;
            }
           
            return _status;
        }

        public override ushort GetAduSize()
        {
            return (ushort)(pdu.GetPduSize() + GetHeaderLength() + CrcSize);
        }

        public override int GetHeaderLength()
        {
            // The header is only the device ID. IndexFnCode happens to equal 1, the PDU starting
            // with the function code.
            return IndexFnCode;//Header[SID] length 1 byte
        }

        public override ushort GetAduParamLength()
        {
            return (ushort)(pdu.GetPduSize() + CrcSize + 1);
        }

        /// <summary>
        /// Get the CRC for the RTU message
        /// </summary>
        public ushort GetCRC(bool recalc = false)
        {
            // A stored CRC of 0 is treated as not yet computed, so a genuine CRC of 0 is
            // recalculated on every call.
            if (recalc || rtu_crc == 0)
            {
                var msg = ToByteArrayAdu(true);
                rtu_crc = DalvaRia.CalculateRtuCRC(msg, msg.Length);
            }
            return rtu_crc;
        }

        /// <summary>
        /// Gets the RTU message byte array.
        /// </summary>
        public override byte[] ToByteArray()
        {
            return ToByteArrayAdu(false);
        }

        public override string ToString()
        {
            string info = "RTU";

            if (IsRequestPdu) info += "[TX]-";
            else info += "[RX]-";

            info += $"ID[{DeviceID}] ";

            return info + pdu.ToString();
        }

        protected virtual byte[] ToByteArrayAdu(bool wocrc)
        {
            var length = GetAduSize();

            // When wocrc is set, the buffer leaves out the CRC bytes; this is the input that
            // GetCRC checksums.
            if (wocrc) length -= CrcSize;

            byte[] buffer = new byte[length];

            buffer[IndexDeviceId] = DeviceID;

            pdu.ToByteArray().CopyTo(buffer, GetHeaderLength());

            if (!wocrc)
                BitConverter.GetBytes(GetCRC(recalc: true)).CopyTo(buffer, buffer.Length - CrcSize);

            return buffer;
        }
    }
}
